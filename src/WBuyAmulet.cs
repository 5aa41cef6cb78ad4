/*
 * Runs a purchase window for one amulet, where a slider picks how many to buy with coins.
 * InitWithData reads the price and price type, works out how many the player can afford (capped at
 * 99), and sets up the slider, the labels and the button colour. It also pauses the game by
 * setting the time scale to zero. While the window is enabled it listens for coin balance changes
 * and re-runs InitWithData with the stored id, so the affordable maximum stays current. Buy spends
 * count × price and closes the window only when the subtraction succeeds. Closing the window
 * restores normal time.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;

public class WBuyAmulet : WindowBase
{
	public TextMeshProUGUI titleText, descText, ownedText, buyCountText, itemPriceText, currentMoneyText;
	public TextMeshProUGUI maxText, buyButtonText;
	public Image buyButtonImage;
	public Slider slider;
	/// <summary>
	/// Kept so that OnCurrencyUpdated can rebuild the window for the same amulet.
	/// </summary>
	AmuletID amuletId;
	int price = 0;
	string priceType;
	int maxBuy;

	void OnEnable()
	{
		Core.Instance.coinsManager.OnValueUpdated += OnCurrencyUpdated;
	}

	void OnDisable()
	{
		if(Core.isQuitting) return;
		// Skipped while the app quits, presumably because Core.Instance may no longer be usable
		// then.
		Core.Instance.coinsManager.OnValueUpdated -= OnCurrencyUpdated;
	}

	public override void InitWithData(object data)
	{
		AmuletID amuletId = (AmuletID)data;
		this.amuletId = amuletId;

		this.priceType = Core.Instance.amuletsManager.GetPriceType(amuletId);
		this.price = Core.Instance.amuletsManager.GetPrice(amuletId);
		// Only "money" prices set maxBuy; other price types keep whatever value maxBuy already
		// holds. Example: 250 coins at price 60 gives floor(4.16) = 4.
		if(priceType == "money")
			maxBuy = (int)Math.Floor((double)Core.Instance.coinsManager.GetValue() / price);
		// The cap keeps the slider at 99 or fewer items.
		maxBuy = Mathf.Min(99, maxBuy);
		slider.maxValue = maxBuy;
		slider.transform.Find("Handle Slide Area/Handle").gameObject.SetActive(true);
		slider.interactable = true;
		slider.wholeNumbers = true;
		// The label always shows at least 1, even when nothing is affordable, to match the
		// single-item slider set up below.
		maxText.SetText(Lean.Localization.LeanLocalization.GetTranslationText("max") + ":\n" + Mathf.Max(maxBuy, 1));

		titleText.SetText(Core.Instance.amuletsManager.GetName(amuletId));
		descText.SetText(Core.Instance.amuletsManager.GetDescription(amuletId));
		itemPriceText.SetText(Lean.Localization.LeanLocalization.GetTranslationText("item_price").Replace("{0}", Utilities.GetIcon(priceType) + price));
		if(priceType == "money")
			currentMoneyText.SetText(Lean.Localization.LeanLocalization.GetTranslationText("current_money").Replace("{0}", Utilities.GetIcon(priceType) + Core.Instance.coinsManager.GetValueText()));

		// Refreshes the count and cost labels from the slider before the single-item case below
		// changes the slider.
		OnSliderValueChange();
		// With a maximum of 0 or 1, the slider is made into a fixed display. A value of 1.4 fills
		// the bar and still rounds to 1 in Buy and OnSliderValueChange.
		if((int)slider.maxValue <= 1)
		{
			slider.transform.Find("Handle Slide Area/Handle").gameObject.SetActive(false);
			slider.maxValue = 1.4f;
			slider.wholeNumbers = false;
			slider.value = 1.4f;
			slider.interactable = false;
		}

		// A red button marks that not even one item is affordable. Buy still tries the purchase,
		// and it takes effect only if TrySubtract succeeds.
		buyButtonImage.sprite = Core.Instance.windowAtlas[maxBuy < 1 ? "btn_red" : "btn_blue"];

		Time.timeScale = 0;
	}

	public void OnButtonClick(string btnName)
	{
		SoundManager.PlaySFX("button_click");

		switch (btnName)
		{
			case "close":
				GetComponent<WindowController>().CloseWindow();
				break;
			case "buy":
				Buy();
			break;
		}
	}

	public void Buy()
	{
		// Rounding turns the fixed 1.4 single-item value into a count of 1.
		int count = Mathf.RoundToInt(slider.value);
		bool hasSaved = false;
		
		if(priceType == "money" && Core.Instance.coinsManager.TrySubtract (count * price))
			hasSaved = true;
		if(hasSaved)
		{
			Core.Instance.amuletsManager.IncreaseCurrentAmuletOwned(amuletId, count);
			Core.Instance.windowManager.CloseActiveWindow();
		}
	}

	public void OnSliderValueChange()
	{
		// Called by InitWithData and presumably by the slider's change event. The cost shown is
		// the rounded count × price, e.g. 3 × 60 = 180.
		buyCountText.SetText(Lean.Localization.LeanLocalization.GetTranslationText("buy_count").Replace("{0}", Mathf.RoundToInt(slider.value).ToString()));
		buyButtonText.SetText(Utilities.GetIcon(priceType) + (Mathf.RoundToInt(slider.value) * price));
	}

	public void OnCurrencyUpdated()
	{
		// Rebuilds the whole window from the stored amulet id, so the maximum, labels and button
		// colour follow the new balance.
		InitWithData(amuletId);
	}

	public override void OnWindowClosed()
	{
		// Undoes the pause set in InitWithData.
		Time.timeScale = 1;
	}
}
