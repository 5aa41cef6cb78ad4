/*
 * Shows a time-limited offer card with a current price, an earlier price and a live countdown.
 * UpdateView fills it from a shop row. From Start, UpdateCountdownText runs every second,
 * refreshing the countdown and hiding the card once CashbackOffer reports the offer inactive. A
 * purchase, real or simulated in debug builds, raises ShopItemBuyClick and then lets CashbackOffer
 * decide whether to end the offer.
 */
using Assets.Scripts.Interfaces;
using Google2u;
using Lean.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ShopItemPromo : MonoBehaviour
                            ,IBlockClick
{
    public bool isBlockClick { get; set; }


    public delegate void OnShopItemBuyClick(ShopDataRow data);

    public event OnShopItemBuyClick ShopItemBuyClick;

    private ShopDataRow data;

    public Image itemIcon;
    public TextMeshProUGUI itemText;
    public Image ribbonBG;
    public TextMeshProUGUI ribbonText;
    public Image rewardIcon;
    public TextMeshProUGUI rewardText;
    public TextMeshProUGUI priceText;
    public TextMeshProUGUI priceBeforeText;
    public TextMeshProUGUI countdownText;

    
    
    private void Start()
    {
        // The first tick comes with no delay and the rest follow each second; every tick reads
        // data, so UpdateView should have run by then.
        InvokeRepeating("UpdateCountdownText", 0, 1);
    }

    public void UpdateView(ShopDataRow data)
    {
        this.data = data;
        
        // A custom sprite name overrides the default art keyed by the product id.
        if (!string.IsNullOrEmpty(data._CustomSprite))
        {
            itemIcon.sprite = Core.Instance.windowAtlas[data._CustomSprite];
        }
        else
        {
            itemIcon.sprite = Core.Instance.windowAtlas[data._Id];
        }
        
        itemText.text = data._Name;
        
        ribbonBG.sprite = Core.Instance.windowAtlas[data._RibbonSprite];
        ribbonText.text = data._RibbonText;
        
                
        var items = Utilities.ParseRegular(data._Items);

        rewardIcon.sprite = Core.Instance.iconsAtlas[items[0].texture];
        rewardText.text = items[0].amountString;
        
        priceText.text = Core.Instance.iapManager.GetProductLocalizedPrice(data._Id);
        // The earlier price is the store price of the product named by _ValueReference.
        priceBeforeText.text = Core.Instance.iapManager.GetProductLocalizedPrice(data._ValueReference);
    }

    private void UpdateCountdownText()
    {
        // Once the offer is no longer active, the card hides itself instead of updating the text.
        if (!CashbackOffer.Instance.OfferIsCurrentlyActive(data._Id))
        {
            gameObject.SetActive(false);
        }
        else
        {
            countdownText.text = $"{LeanLocalization.GetTranslationText("offer_ends_in")} {CashbackOffer.Instance.GetCountdownText(data._Id)}";
        }
    }
    
    public void OnBuyButtonClick()
    {
        if (isBlockClick)
        {
            return;    
        }
        
        if (Debug.isDebugBuild)
        {
            PurchaseSuccess(data, false);
        }
        else
        {
            Core.Instance.iapManager.OnProductPurchaseSuccess = null;
            Core.Instance.iapManager.OnProductPurchaseSuccess += PurchaseSuccess;
            Core.Instance.iapManager.BuyIAP(data._Id, this);
        }

       
    }
    
    private void PurchaseSuccess(ShopDataRow dataRow, bool alreadyPurchased)
    {
        if (ShopItemBuyClick != null)
        {
            ShopItemBuyClick.Invoke(dataRow);
        }
        
        // This runs after the listeners, and on the debug path as well.
        CashbackOffer.Instance.CheckToDeactivateOffer(dataRow);
    }
}
