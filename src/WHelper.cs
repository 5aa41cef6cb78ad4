/*
 * Offers an optional bonus, shown as an image and description, in exchange for watching a rewarded
 * ad. While enabled it listens for the ad wrapper's reward event. If the reward arrives, the
 * decline callback is cleared, the window closes and the accept callback runs. Any other close
 * runs the decline callback.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WHelper : WindowBase
{
	public Image itemImage;
	public TextMeshProUGUI descText;

	WHelperData data;

	void OnEnable()
	{
		WrapperClass.OnRewardGranted += OnBonusGranted;
	}

	void OnDisable()
	{
		if(Core.isQuitting) return;
		WrapperClass.OnRewardGranted -= OnBonusGranted;
	}

	public override void InitWithData(object data)
	{
		WHelperData helperData = (WHelperData)data;
		this.data = helperData;

		Sprite sprite;
		// The sprite name is looked up in the icons atlas first, then in the window atlas.
		if(Core.Instance.iconsAtlas.ContainsKey(this.data.spriteName)) 
			sprite = Core.Instance.iconsAtlas[this.data.spriteName];
		else 
			sprite = Core.Instance.windowAtlas[this.data.spriteName];
		this.itemImage.sprite = sprite;
		this.itemImage.SetNativeSize();
		this.itemImage.transform.localScale = Vector3.one * 1.5f;
		this.descText.text = this.data.description;
	}

	public void OnButtonClick(string btnName)
	{
        SoundManager.PlaySFX("button_click");

		switch(btnName)
		{
			case "close":
				Core.Instance.windowManager.CloseActiveWindow();
				break;
			case "watch":
				// The window stays open; OnBonusGranted closes it when the wrapper reports the
				// reward.
				WrapperClass.ShowAd (AdsID.Helper);
				break;
		}
	}

	public override void OnWindowClosed()
	{
		if(data.declinedAction != null) data.declinedAction();
	}

	void OnBonusGranted()
	{
		// Cleared before closing so that OnWindowClosed does not also report a decline.
		data.declinedAction = null;
		Core.Instance.windowManager.CloseWindow (GetComponent<WindowController> (), true);
		data.acceptedAction ();
    }

}
