/*
 * Shows a cashback voucher offer. InitWithData takes the voucher's shop row and finds, through
 * _CashbackFrom, the row it is earned from. It then fills the icon, the old and new price, and a
 * localized description, and logs the display. The ok button closes the window and then opens the
 * shop, or only logs an event if the shop window is already active.
 */
using Lean.Localization;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;


public class WCashbackOffer : WindowBase
{
    public Image iconImage;
    public TMPro.TextMeshProUGUI priceBefore;
    public TMPro.TextMeshProUGUI priceAfter;
    public TMPro.TextMeshProUGUI descText;
    private Google2u.ShopDataRow currentOffer;

    public override void InitWithData(object data)
    {
        Google2u.ShopDataRow row = (Google2u.ShopDataRow)data;
        currentOffer = row;

        Google2u.ShopDataRow fromData = Google2u.ShopData.Instance.Rows.FirstOrDefault(x => x._Id == row._CashbackFrom);

        // A custom sprite name overrides the default icon, which is looked up by the offer id.
        if (!string.IsNullOrEmpty(currentOffer._CustomSprite))
        {
            iconImage.sprite = Core.Instance.windowAtlas[currentOffer._CustomSprite];
        }
        else
        {
            iconImage.sprite = Core.Instance.windowAtlas[currentOffer._Id];
        }
        priceAfter.text = "$ " + currentOffer._Price;
        priceBefore.text = "$ " + currentOffer._Value;

        // The truncated price difference picks the template: value 6 and price 5 give 1 and the
        // first template, while value 10 and price 5 give 5 and the _2 template. Both receive the
        // source offer's name, its price rounded up (4.99 becomes 5) and this offer's name.
        if ((int)(currentOffer._Value - currentOffer._Price) == 1f)
        {
            descText.text = string.Format(LeanLocalization.GetTranslationText("cashback_voucher_info"), LeanLocalization.GetTranslationText(row._CashbackFrom + "_name"), Mathf.CeilToInt(fromData._Price), LeanLocalization.GetTranslationText(row._Id + "_name"));
        }
        else
        {
            descText.text = string.Format(LeanLocalization.GetTranslationText("cashback_voucher_info_2"), LeanLocalization.GetTranslationText(row._CashbackFrom + "_name"), Mathf.CeilToInt(fromData._Price), LeanLocalization.GetTranslationText(row._Id + "_name"));
        }
        WrapperClass.LogEvent("Show CashbackOffer", new Dictionary<string, object>()
        {
            {"Offer",currentOffer._Id }
        });
    }

    public void OnButtonClicked(string btnName)
    {
        switch (btnName)
        {
            case "ok":
                Core.Instance.windowManager.CloseActiveWindow(true, () =>
                {
                    if (!Core.Instance.windowManager.IsWindowCurrentlyActive("WShop"))
                        Core.Instance.windowManager.ShowWindow("Decor/WShop");
                    else
                        WrapperClass.LogEvent("Show Window Shop");
                });
                break;
        }
    }
}
