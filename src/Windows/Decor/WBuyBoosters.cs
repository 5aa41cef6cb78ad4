/*
 * Window that offers one booster for gems. For the booster with index 0, when an ad is ready and
 * the offer is on, it offers a rewarded ad instead. InitWithData and UpdateData fill the same view
 * from a data package or a selected booster. UpdateView refreshes only the button color, and
 * OnButtonClicked grants the booster through the amulets manager.
 */
using System;
using System.Collections.Generic;
using Google2u;
using TMPro;
using UnityEngine.SceneManagement;
using Lean.Localization;
using UnityEngine.UI;

namespace Windows.Decor
{
	public class WBuyBoosters : WindowBase
	{
		public Image icon;

		public TextMeshProUGUI titleText;

		public TextMeshProUGUI amountText;

		public TextMeshProUGUI descText;

		public TextMeshProUGUI buttonText;

		public Button buyBtn;

		public Image adsIcon;

		private BoosterDataRow boosterData;

		/// <summary>
		/// Action supplied through BuyBoosterData and invoked from OnWindowClosed when set.
		/// </summary>
		private Action windowCloseAction;

		/// <summary>
		/// Whether this window shows the ad offer. The close button can reopen the window with it
		/// set to true.
		/// </summary>
		private bool showAdsOffer;

		public override void InitWithData(object data)
		{
			BuyBoosterData buyBoosterData = (BuyBoosterData)data;
			showAdsOffer = buyBoosterData.showAds;
			windowCloseAction = buyBoosterData.closeAction;
			boosterData = buyBoosterData.dataRow;
			icon.sprite = Core.Instance.iconsAtlas[boosterData._Sprite];
			titleText.text = LeanLocalization.GetTranslationText("booster_" + boosterData._Name.ToLower());
			// The ad branch needs a ready helper ad, booster index 0 and showAdsOffer. It shows an
			// amount of 1 and a yellow watch button instead of the price.
			if (WrapperClass.IsAdReady(AdsID.Helper, AdsTarget.HammerBooster) && boosterData._Idx == 0 && showAdsOffer)
			{
				amountText.text = string.Empty + 1;
				buyBtn.image.sprite = Core.Instance.windowAtlas["yellow_button"];
				buttonText.text = LeanLocalization.GetTranslationText("watch");
				adsIcon.gameObject.SetActive(true);
				descText.text = LeanLocalization.GetTranslationText("watch_short_ad") + " " + LeanLocalization.GetTranslationText("booster_" + boosterData._Name.ToLower()) + "?";
			}
			else
			{
				descText.text = LeanLocalization.GetTranslationText("booster_" + boosterData._Name.ToLower() + "_desc");
				adsIcon.gameObject.SetActive(false);
				amountText.text = string.Empty + boosterData._Amount;
				// The button is green when the gem balance covers the price and red otherwise.
				// TrySubtract decides the actual purchase.
				buyBtn.image.sprite = Core.Instance.windowAtlas[Core.Instance.gemsManager.HasAmount(boosterData._Price) ? "green_button" : "red_button"];
				buttonText.text = LeanLocalization.GetTranslationText("buy") + " " + Utilities.GetIcon("gem") + " " + boosterData._Price;
			}
		}

		public void UpdateData(IBooster selected, bool adsOffer)
		{
			showAdsOffer = adsOffer;
			// Matches the row whose name equals the selected item id, ignoring case.
			boosterData = BoosterData.Instance.Rows.Find((BoosterDataRow x) => selected.itemID.ToString().ToLower() == x._Name.ToLower());
			icon.sprite = Core.Instance.iconsAtlas[boosterData._Sprite];
			titleText.text = LeanLocalization.GetTranslationText("booster_" + boosterData._Name.ToLower());
			if (WrapperClass.IsAdReady(AdsID.Helper, AdsTarget.HammerBooster) && boosterData._Idx == 0 && showAdsOffer)
			{
				amountText.text = string.Empty + 1;
				buyBtn.image.sprite = Core.Instance.windowAtlas["yellow_button"];
				buttonText.text = LeanLocalization.GetTranslationText("watch");
				adsIcon.gameObject.SetActive(true);
				descText.text = LeanLocalization.GetTranslationText("watch_short_ad") + " " + LeanLocalization.GetTranslationText("booster_" + boosterData._Name.ToLower()) + "?";
			}
			else
			{
				descText.text = LeanLocalization.GetTranslationText("booster_" + boosterData._Name.ToLower() + "_desc");
				adsIcon.gameObject.SetActive(false);
				amountText.text = string.Empty + boosterData._Amount;
				buttonText.text = LeanLocalization.GetTranslationText("buy") + " " + Utilities.GetIcon("gem") + " " + boosterData._Price;
				buyBtn.image.sprite = Core.Instance.windowAtlas[Core.Instance.gemsManager.HasAmount(boosterData._Price) ? "green_button" : "red_button"];
			}
		}

		public void UpdateView()
		{
			buyBtn.image.sprite = Core.Instance.windowAtlas[Core.Instance.gemsManager.HasAmount(boosterData._Price) ? "green_button" : "red_button"];
		}

		public void OnButtonClicked(string btnName)
		{
			if (btnName == "close")
			{
				MonoBehaviourAssistant<SessionAssistant>.main.Continue();
				// Closing a gem-only offer for booster index 0 while an ad is ready reopens this
				// window with the ad offer on and no close action.
				if (WrapperClass.IsAdReady(AdsID.Helper, AdsTarget.HammerBooster) && boosterData._Idx == 0 && !showAdsOffer)
				{
					Core.Instance.windowManager.ShowWindow("Decor/WBuyBoosters", new BuyBoosterData
					{
						dataRow = boosterData,
						showAds = true
					});
				}
			}
			else
			{
				if (!(btnName == "buy"))
				{
					return;
				}
				// The same three conditions as the display choose between showing the ad and
				// spending gems.
				if (WrapperClass.IsAdReady(AdsID.Helper, AdsTarget.HammerBooster) && boosterData._Idx == 0 && showAdsOffer)
				{
					WrapperClass.OnRewardGranted = new Action(OnAdsWatched);
					WrapperClass.ShowAd(AdsID.Helper, AdsTarget.HammerBooster);
				}
				else if (Core.Instance.gemsManager.TrySubtract(boosterData._Price))
				{
					// Runs only when TrySubtract took the price. The booster index is used as the
					// AmuletID, and the row's amount is added.
					Core.Instance.amuletsManager.IncreaseCurrentAmuletOwned((AmuletID)boosterData._Idx, boosterData._Amount);
					// In the scene with build index 0, counters refresh and the session continues
					// without closing the window. In other scenes the active window closes.
					if (SceneManager.GetActiveScene().buildIndex == 0)
					{
						ItemCounter.RefreshAll();
						MonoBehaviourAssistant<SessionAssistant>.main.Continue();
					}
					else
					{
						Core.Instance.windowManager.CloseActiveWindow();
					}
					string name = "Buy Boosters";
					Dictionary<string, object> dictionary = new Dictionary<string, object>();
					dictionary.Add("Boosters", boosterData._Name);
					WrapperClass.LogEvent(name, dictionary);
				}
			}
		}

		/// <summary>
		/// Grants one unit of the booster and refreshes counters in the build-index-0 scene. It
		/// closes this window if a WindowController is attached.
		/// </summary>
		private void OnAdsWatched()
		{
			WindowController component = GetComponent<WindowController>();
			Core.Instance.amuletsManager.IncreaseCurrentAmuletOwned((AmuletID)boosterData._Idx, 1);
			if (SceneManager.GetActiveScene().buildIndex == 0)
			{
				ItemCounter.RefreshAll();
				MonoBehaviourAssistant<SessionAssistant>.main.Continue();
			}
			if (component != null)
			{
				Core.Instance.windowManager.CloseWindow(component);
			}
			WrapperClass.LogEvent("Watch Ads BoosterHammer");
		}

		public override void OnWindowClosed()
		{
			if (windowCloseAction != null)
			{
				windowCloseAction();
			}
		}
	}
}
