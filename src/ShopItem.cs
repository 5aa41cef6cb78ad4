/*
 * Shows up to two shop offers side by side and starts their purchases. UpdateView stores a pair of
 * shop rows and fills each slot's art, localized price and first reward, hiding any slot whose row
 * is null. OnBuyButtonClick picks the slot by name and buys it. In debug builds it reports success
 * at once; otherwise it hands the product to the IAP manager, with PurchaseSuccess as the
 * callback. PurchaseSuccess raises ShopItemBuyClick with the bought row.
 */
using Assets.Scripts.Interfaces;
using Google2u;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ShopItem : MonoBehaviour    ,   IBlockClick
{
    /// <summary>
    /// When true, OnBuyButtonClick ignores every click.
    /// </summary>
    public bool isBlockClick { get; set; }

    public delegate void OnShopItemBuyClick(ShopDataRow data);

    public event OnShopItemBuyClick ShopItemBuyClick;

    /// <summary>
    /// Set by UpdateView; the buy handler reads first or second from it, so UpdateView must run
    /// before any click.
    /// </summary>
    private PairData<ShopDataRow> data;

    public GameObject shopItem1;
    public GameObject shopItem2;

    public Image mainImage1;
    public Image mainImage2;
    public TextMeshProUGUI amountText1;
    public TextMeshProUGUI amountText2;
    public Image amountIcon1;
    public Image amountIcon2;
    public TextMeshProUGUI priceText1;
    public TextMeshProUGUI priceText2;
    
    private void Start()
    {
                
    }

    public void UpdateView(PairData<ShopDataRow> data)
    {
        this.data = data;
   
        shopItem1.SetActive(data.first != null);
        shopItem2.SetActive(data.second != null);
        
        if (data.first != null)
        {
            mainImage1.sprite = Core.Instance.windowAtlas[data.first._Id];
            priceText1.text = Core.Instance.iapManager.GetProductLocalizedPrice(data.first._Id);
            
            // Only the first parsed reward is shown, so the row's item string must yield at least
            // one entry.
            var firstData = Utilities.ParseRegular(data.first._Items);
            amountText1.text = firstData[0].amountString;
            amountIcon1.sprite = Core.Instance.iconsAtlas[firstData[0].texture];
            mainImage1.rectTransform.anchoredPosition = data.first._SpritePosition;
        }

        if (data.second != null)
        {
            mainImage2.sprite = Core.Instance.windowAtlas[data.second._Id];
            priceText2.text = Core.Instance.iapManager.GetProductLocalizedPrice(data.second._Id);
            
            var firstData = Utilities.ParseRegular(data.second._Items);
            amountText2.text = firstData[0].amountString;
            amountIcon2.sprite = Core.Instance.iconsAtlas[firstData[0].texture];
            mainImage2.rectTransform.anchoredPosition = data.second._SpritePosition;
        }   
    }

    public void OnBuyButtonClick(string name)
    {
        if (isBlockClick)
        {
            return; 
        }
        
        // Names other than "first" and "second" fall through and do nothing.
        switch (name)
        {
            case "first":        
                // Debug builds skip the store and report success straight away, with
                // alreadyPurchased false.
                if (Debug.isDebugBuild)
                {
                    PurchaseSuccess(data.first, false);
                }
                else
                {
                    // Assigning null first drops any handler another shop item registered, so only
                    // this item hears the next success.
                    Core.Instance.iapManager.OnProductPurchaseSuccess = null;
                    Core.Instance.iapManager.OnProductPurchaseSuccess += PurchaseSuccess;
                    Core.Instance.iapManager.BuyIAP(data.first._Id, this);
                }
                break;
            
            case "second":        
                if (Debug.isDebugBuild)
                {
                    PurchaseSuccess(data.second, false);
                }
                else
                {
                    Core.Instance.iapManager.OnProductPurchaseSuccess = null;
                    Core.Instance.iapManager.OnProductPurchaseSuccess += PurchaseSuccess;
                    Core.Instance.iapManager.BuyIAP(data.second._Id, this);
                }
                break;
        }
    }
    
    /// <summary>
    /// alreadyPurchased is not used, and the row is passed on unchanged; with no subscribers
    /// nothing happens.
    /// </summary>
    private void PurchaseSuccess(ShopDataRow dataRow, bool alreadyPurchased)
    {
        if (ShopItemBuyClick != null)
        {
            ShopItemBuyClick.Invoke(dataRow);
        }
    }
}
