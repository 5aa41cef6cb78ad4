/*
 * Builds the shop window's item list and handles purchase outcomes. UpdateView empties the
 * container, then keeps the ShopData rows marked for the shop that pass the current room's
 * requirements. It sorts them into active cashback promos, bundles, and other items paired two to
 * a row, then instantiates promos, bundles and pairs in that order. A buy click opens the
 * purchase-success window with a completion callback that grants the items and the no-ads flag.
 * The gems panel is pointed at this window while it is open and handed back to the scene's panel
 * on close.
 */
using Google2u;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WShop : WindowBase
{
    public GameObject shopItemBundleTemplate;
    public GameObject shopItemTemplate;
    public GameObject shopItemPromoTemplate;
    public RectTransform itemContainer;
    public RectTransform viewportRT;
    public GemsPanelController gemsPanel;
    public ScrollRect scrollRect;

    private void Start()
    {
        UpdateView();
    }

    private void Awake()
    {
        // Makes gem updates show on this window's own panel while the shop is open.
        Core.Instance.gemsManager.SetPanel(gemsPanel.gameObject);
        WrapperClass.LogEvent("Show Window Shop");
    }

    public void UpdateView()
    {
        // Children are removed from the end and detached before Destroy; Destroy is deferred to
        // the end of the frame, so detaching is what lowers childCount and ends the loop.
        while (itemContainer.childCount > 0)
        {
            Transform rectOfChild = itemContainer.GetChild(itemContainer.childCount - 1);
            rectOfChild.SetParent(null);
            Destroy(rectOfChild.gameObject);
        }

        List<ShopDataRow> bundleShopData = new List<ShopDataRow>();//Only 1 bundle shop item per row
        List<ShopDataRow> singleShopData = new List<ShopDataRow>();
        List<PairData<ShopDataRow>> pairShopData = new List<PairData<ShopDataRow>>();//Only 2 single shop item per row

        for (int i = 0; i < ShopData.Instance.Rows.Count; i++)
        {
            if (!ShopData.Instance.Rows[i]._ShowInShop) continue;
            if (!Utilities.CheckRequirements(SaveManager.playerData.publicData.currentRoom, ShopData.Instance.Rows[i]._Requirement)) continue;
            ShopDataRow shopDataRow = ShopData.Instance.Rows[i];
            if ((ShopType)Enum.Parse(typeof(ShopType), shopDataRow._Type) == ShopType.Bundle) bundleShopData.Add(shopDataRow);
            else if ((ShopType)Enum.Parse(typeof(ShopType), shopDataRow._Type) == ShopType.CashbackPromo)
            {
                // Cashback promos are listed only while their offer is active and go into the
                // single-item list that the promo template renders.
                if (CashbackOffer.Instance.OfferIsCurrentlyActive(shopDataRow._Id)) singleShopData.Add(shopDataRow);
            }
            else
            {
                // Every other type is paired in order: the last pair is reused while it has an
                // empty slot, otherwise a new pair is appended. Rows A, B, C yield (A, B) and (C,
                // empty).
                PairData<ShopDataRow> tempStorage = (pairShopData.Count > 0 && (pairShopData[pairShopData.Count - 1].first == null || pairShopData[pairShopData.Count - 1].second == null)) 
                    ? pairShopData[pairShopData.Count - 1] : new PairData<ShopDataRow>();
                if(pairShopData.Count > 0 && (pairShopData[pairShopData.Count - 1].first == null || pairShopData[pairShopData.Count - 1].second == null))
                {
                    tempStorage = pairShopData[pairShopData.Count - 1];
                }
                else
                {
                    tempStorage = new PairData<ShopDataRow>();
                    pairShopData.Add(tempStorage);
                }
                if (pairShopData[pairShopData.Count - 1].first == null) pairShopData[pairShopData.Count - 1].first = shopDataRow;
                else if (pairShopData[pairShopData.Count - 1].second == null) pairShopData[pairShopData.Count - 1].second = shopDataRow;
            }
        }

        for (int i = 0; i < singleShopData.Count; i++)
        {
            GameObject itemGO = Instantiate(shopItemPromoTemplate, itemContainer);
            ShopItemPromo itemScript = itemGO.GetComponent<ShopItemPromo>();
            // Removing before adding keeps exactly one subscription of this handler on the item's
            // event.
            itemScript.ShopItemBuyClick -= OnShopItemBuyClick;
            itemScript.ShopItemBuyClick += OnShopItemBuyClick;
            itemScript.UpdateView(singleShopData[i]);
        }

        for (int i = 0; i < bundleShopData.Count; i++)
        {
            GameObject itemGO = Instantiate(shopItemBundleTemplate, itemContainer);
            ShopItemBundle itemScript = itemGO.GetComponent<ShopItemBundle>();
            itemScript.ShopItemBuyClick -= OnShopItemBuyClick;
            itemScript.ShopItemBuyClick += OnShopItemBuyClick;
            itemScript.UpdateView(bundleShopData[i]);
        }

        for(int i = 0; i < pairShopData.Count; i++)
        {
            GameObject itemGO = Instantiate(shopItemTemplate, itemContainer);
            ShopItem itemScript = itemGO.GetComponent<ShopItem>();
            itemScript.ShopItemBuyClick -= OnShopItemBuyClick;
            itemScript.ShopItemBuyClick += OnShopItemBuyClick;
            itemScript.UpdateView(pairShopData[i]);
        }

        // Scales the whole list so one paired-row template fills the viewport's height; for
        // example, a 900 viewport and a 600 row give scale 1.5.
        float itemHeight = shopItemTemplate.GetComponent<RectTransform>().rect.height;
        float scale = viewportRT.rect.height / itemHeight;
        itemContainer.localScale = new Vector2(scale, scale);
    }

    private void OnShopItemBuyClick(ShopDataRow data)
    {
        Core.Instance.windowManager.ShowWindow("Decor/WPurchaseSuccess", new Windows.Decor.WPurchaseSuccessData()
        {
            shopData = data,
            wShop = this,
            PurchaseComplete = () => OnPurchaseComplete(data)
        });
    }

    private void OnPurchaseComplete(ShopDataRow data)
    {
        // A no-ads purchase sets the flag and pushes it to the backend before the bought items are
        // granted.
        if (data._NOAds)
        {
            SaveManager.playerData.privateData.noAdsStatus = true;
            FirebaseBackend.FirebaseManager.Instance.UpdatePlayerData(new Dictionary<string, object> { { "private/an", SaveManager.playerData.privateData.noAdsStatus } });
        }
        Utilities.AddRegular(Utilities.ParseRegular(data._Items, ParseRegularFormat.NormalWithAmount), true);
        // Saved after both the flag and the granted items are applied so they persist together.
        SaveManager.SaveGame();
    }

    public override void OnWindowClosed()
    {
        // Hands the gems panel back to the scene controller's panel in build index 3, or to
        // FieldAssistant's panel in build index 0 when one exists.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 3)
        {
            DecorSceneController gamecontroller = GameObject.FindGameObjectWithTag("GameController").GetComponent<DecorSceneController>();
            Core.Instance.gemsManager.SetPanel(gamecontroller.gemsPanel.gameObject);
        }
        else if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 0 &&
            FieldAssistant.main != null && FieldAssistant.main.gemsPanelController)
        {
            Core.Instance.gemsManager.SetPanel(FieldAssistant.main.gemsPanelController.gameObject);
        }
        // Refreshes an open booster-purchase window, if any.
        var boosterPanel = FindObjectOfType<Windows.Decor.WBuyBoosters>();
        if (boosterPanel != null) boosterPanel.UpdateView();
    }
}
