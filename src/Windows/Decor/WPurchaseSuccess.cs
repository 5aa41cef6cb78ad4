/*
 * Shows the result of a shop purchase and reports it back to the shop when closed. InitWithData
 * picks the icon and message from the purchased row, shows the no-ads badge for no-ads items, and
 * asks CashbackOffer whether this purchase activates an offer. OnWindowClosed then runs the
 * purchase callback, rebuilds and rewinds the shop, and opens the cashback window when an offer
 * was activated.
 */
using System;
using Google2u;
using TMPro;
using UnityEngine.UI;

namespace Windows.Decor
{
    public class WPurchaseSuccess : WindowBase
    {
        public Image icon;
        public Image noAdsIcon;
        public TextMeshProUGUI descText;
        public TextMeshProUGUI plusText;

        Action OnPurchaseComplete;
        ShopDataRow cashbackOfferActivated;
        WPurchaseSuccessData purchaseData;

        public override void InitWithData(object data)
        {
            purchaseData = (WPurchaseSuccessData)data;
            OnPurchaseComplete = purchaseData.PurchaseComplete;

            // A custom sprite name, when set, overrides the item id as the atlas key.
            if (!string.IsNullOrEmpty(purchaseData.shopData._CustomSprite))
            {
                icon.sprite = Core.Instance.windowAtlas[purchaseData.shopData._CustomSprite];
            }
            else
            {
                icon.sprite = Core.Instance.windowAtlas[purchaseData.shopData._Id];
            }

            if (purchaseData.alreadyPurchased)
            {
                descText.text = Lean.Localization.LeanLocalization.GetTranslationText("already_bought");
            }
            else if (string.IsNullOrEmpty(purchaseData.shopData._Name))
            {
                // Unnamed rows list their items joined with commas, for example items A and B read
                // as the success phrase followed by "A, B!".
                descText.text = Lean.Localization.LeanLocalization.GetTranslationText("successfully_purchased") + " " + String.Join(", ", purchaseData.shopData._Items.ToArray()) + "!";
            }
            else
            {
                descText.text = Lean.Localization.LeanLocalization.GetTranslationText("successfully_purchased") + " " + purchaseData.shopData._Name + "!";
            }

            plusText.gameObject.SetActive(purchaseData.shopData._NOAds);
            noAdsIcon.gameObject.SetActive(purchaseData.shopData._NOAds);

            // Kept until close; a non-null row means an offer was activated and its window follows
            // this one.
            cashbackOfferActivated = CashbackOffer.Instance.CheckToActivateOffer(purchaseData.shopData._Id);
        }

        public void OnButtonClicked(string btnName)
        {
            switch (btnName)
            {
                case "claim":
                    GetComponent<WindowController>().CloseWindow();
                    break;
            }
        }

        public override void OnWindowClosed()
        {
            // The callback runs before the shop rebuild, so the grant is applied and saved when
            // the shop lists its rows again.
            if (OnPurchaseComplete != null) OnPurchaseComplete();

            purchaseData.wShop.UpdateView();
            // Scrolls the rebuilt list back to its start.
            purchaseData.wShop.scrollRect.horizontalNormalizedPosition = 0f;

            if (cashbackOfferActivated != null)
            {
                Core.Instance.windowManager.ShowWindow("Decor/WCashbackOffer", cashbackOfferActivated);
            }
        }
    }
}
