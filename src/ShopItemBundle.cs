/*
 * Fills one bundle offer card from a shop row and starts its purchase. UpdateView sets the
 * localized title and ribbon text, bundle art, price and no-ads badge. It shows the first reward
 * as the main item and lays out the rest in a grid. OnBuyButtonClick follows the same
 * debug-or-store path as the other shop items and raises ShopItemBuyClick on success.
 */
using System;
using Assets.Scripts.Interfaces;
using Google2u;
using Lean.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class ShopItemBundle : MonoBehaviour        ,   IBlockClick
{
    public bool isBlockClick { get; set; }

    public delegate void OnShopItemBuyClick(ShopDataRow data);

    public event OnShopItemBuyClick ShopItemBuyClick;

    private ShopDataRow data;

    
    public RectTransform itemTemplate;
    public RectTransform itemContainerGrid;
    public Image mainItemIcon;
    public TextMeshProUGUI mainItemText;
    public Image ribbonBG;
    public TextMeshProUGUI ribbonText;
    public Image bundleImage;
    public GameObject noAds;
    public TextMeshProUGUI priceText;
    public TextMeshProUGUI titleText;

    private void Start()
    {
       
    }

    public void UpdateView(ShopDataRow data)
    {
        this.data = data;
        
        // The key is built from the lowercased name with spaces turned to underscores, so "Mega
        // Pack" looks up "shop_bundle_mega_pack".
        titleText.text = LeanLocalization.GetTranslationText("shop_bundle_" + data._Name.ToLower().Replace(' ', '_'));
        bundleImage.sprite = Core.Instance.windowAtlas[data._Id];
        priceText.text = Core.Instance.iapManager.GetProductLocalizedPrice(data._Id);
        ribbonBG.gameObject.SetActive(!string.IsNullOrEmpty(data._RibbonSprite));
        
        if (!string.IsNullOrEmpty(data._RibbonSprite))
        {
            ribbonBG.sprite = Core.Instance.windowAtlas[data._RibbonSprite];
        }

        // This runs even when there is no ribbon sprite, so _RibbonText must be non-null; "Best
        // Value!" becomes the key "ribbon_text_best_value".
        ribbonText.text = LeanLocalization.GetTranslationText("ribbon_text_" + data._RibbonText.Replace("!", String.Empty).Replace(" ", "_").ToLower());
                         
        noAds.SetActive(data._NOAds);
             
        
        var items = Utilities.ParseRegular(data._Items);
        mainItemIcon.sprite = Core.Instance.iconsAtlas[items[0].texture];
        mainItemText.text = items[0].amountString;
        // Rewards after the first go into the grid: reward i reuses grid child i - 1 if it exists,
        // else a new copy of itemTemplate is made. With four rewards and one existing child, child
        // 0 is reused and two copies are added. Children beyond items.Count - 1 are not removed or
        // hidden here.
        for (var i = 1; i < items.Count; i++)
        {
            RectTransform newItemTemplate;
            
            if (itemContainerGrid.childCount > i - 1)
            {
                newItemTemplate = itemContainerGrid.GetChild(i - 1).GetComponent<RectTransform>();
            }
            else
            {
                newItemTemplate = Instantiate(itemTemplate, itemContainerGrid);
            }
            
            newItemTemplate.GetComponentInChildren<Image>().sprite = Core.Instance.iconsAtlas[items[i].texture];
            newItemTemplate.GetComponentInChildren<TextMeshProUGUI>().text = items[i].amountString;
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
            // Replacing the callback leaves this card as the only receiver of the next success.
            Core.Instance.iapManager.OnProductPurchaseSuccess = null;
            Core.Instance.iapManager.OnProductPurchaseSuccess += PurchaseSuccess;
            Core.Instance.iapManager.BuyIAP(data._Id, this);
        }
    }

    private void PurchaseSuccess(ShopDataRow dataRow,bool alreadyPurchased)
    {
        if (ShopItemBuyClick != null)
        {
            ShopItemBuyClick.Invoke(dataRow);
        }
            
    
    }
}
