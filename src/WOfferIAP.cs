/*
 * Fills a limited-time in-app purchase offer window from a shop row and handles its purchase.
 * InitWithData may swap the row for a variant chosen by the special offer manager, keeping the
 * original row in currentVariantFrom. Every second UpdateView refreshes the countdown from the
 * original offer, and closes the window once time runs out. A purchase grants the shown row's
 * items and marks the original offer as bought. Closing the window stops the countdown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Google2u;
using Lean.Localization;
using Assets.Scripts.Interfaces;
using System.Linq;

public class WOfferIAP : WindowBase, IBlockClick
{
    public TextMeshProUGUI offerEndText;

    public TextMeshProUGUI itemNameText;
    public Image iapImage;

    public Image mainItemIcon;
    public TextMeshProUGUI mainItemText;
    public RectTransform itemContainer;
    public GameObject itemTemplate;

    public TextMeshProUGUI priceText;
    public TextMeshProUGUI valueText;
    public TextMeshProUGUI ribbonText;

    private Dictionary<string, Sprite> iapSprites;
    private List<GameObject> itemsAr;

    public bool isBlockClick { get; set; }

    private ShopDataRow currentOffer;
    private ShopDataRow currentVariantFrom;
    public override void InitWithData(object data)
    {
        ShopDataRow offer = (ShopDataRow)data;
        currentOffer = offer;

        // The master row is looked up by the requested id so its variant list can be checked.
        ShopDataRow masterOffer = ShopData.Instance.Rows.FirstOrDefault(x => x._Id == currentOffer._Id);

        if (FirebaseBackend.FirebaseManager.IsInitialized)
        {
            var fetchedVariant = Singleton<Core>.Instance.specialOfferManager.GetVariantId();
            if (!string.IsNullOrEmpty(fetchedVariant))
            {
                // A fetched variant id is used only if the master row lists it and a row with that
                // id exists; otherwise the requested offer is shown.
                if (masterOffer._VariantId.Contains(fetchedVariant))
                {
                    var variantOffer = ShopData.Instance.Rows.FirstOrDefault(x => x._Id == fetchedVariant);
                    if (variantOffer != null)
                    {
                        currentOffer = variantOffer;
                        currentVariantFrom = offer;
                    }
                }
            }
        }

        itemsAr = new List<GameObject>();

        itemNameText.text = LeanLocalization.GetTranslationText("shop_bundle_" + currentOffer._Name.ToLower().Replace(" ", "_"));

        if (!string.IsNullOrEmpty(currentOffer._CustomSprite))
            iapImage.sprite = Singleton<Core>.Instance.windowAtlas[currentOffer._CustomSprite];
        else
            iapImage.sprite = Singleton<Core>.Instance.windowAtlas[currentOffer._Id];

        // The first parsed entry becomes the large main item; entries after it fill the small item
        // slots.
        List<RegularData> itemsData = Utilities.ParseRegular(currentOffer._Items, ParseRegularFormat.NormalWithAmount);

        mainItemIcon.sprite = Singleton<Core>.Instance.iconsAtlas[itemsData[0].texture];
        mainItemText.text = itemsData[0].amountString;

        // The template itself serves as the first slot, so extra entries reuse it before any
        // clones are made.
        itemsAr.Add(itemTemplate);

        for (int j = 1; j < itemsData.Count; j++)
        {
            GameObject obj;
            // For example, with four parsed entries, j=1 reuses the template at index 0, while j=2
            // and j=3 each clone a new slot.
            if (j - 1 >= itemsAr.Count)
            {
                obj = Instantiate(itemTemplate, itemContainer);
                itemsAr.Add(obj);
            }
            else
            {
                obj = itemsAr[j - 1];
            }
            obj.SetActive(true);

            Image icon = obj.transform.Find("Content Icon").GetComponent<Image>();
            icon.sprite = Singleton<Core>.Instance.iconsAtlas[itemsData[j].texture];

            TextMeshProUGUI text = obj.transform.Find("Content Text").GetComponent<TextMeshProUGUI>();
            text.text = itemsData[j].amountString;
        }

        priceText.text = Singleton<Core>.Instance.iapManager.GetProductLocalizedPrice(currentOffer._Id);
        // The value text shows the store price of the referenced product, beside the offer's own
        // price.
        valueText.text = Singleton<Core>.Instance.iapManager.GetProductLocalizedPrice(currentOffer._ValueReference);
        ribbonText.text = currentOffer._RibbonText;

        // Runs UpdateView right away and then once a second until OnWindowClosed or OfferEnded
        // cancels it.
        InvokeRepeating("UpdateView", 0, 1f);
    }

    public override void OnWindowClosed()
    {
        CancelInvoke("UpdateView");
    }

    void UpdateView()
    {
        var offerTimeLeft = 0d;
        // When a variant is shown, the countdown is taken from the offer the window was opened
        // with.
        if (currentVariantFrom != null)
        {
            offerTimeLeft = Singleton<Core>.Instance.specialOfferManager.GetOfferTimeLeft(currentVariantFrom);
        }
        else
        {
            offerTimeLeft = Singleton<Core>.Instance.specialOfferManager.GetOfferTimeLeft(currentOffer);
        }

        // A negative time left means the offer has expired, so the countdown stops and the window
        // closes.
        if (offerTimeLeft < 0)
        {
            OfferEnded();
        }

        offerEndText.text = LeanLocalization.GetTranslationText("offer_ends") + " " + Singleton<Core>.Instance.cooldownManager.GetCooldownTextFromTimeLeft(offerTimeLeft, true);
    }

    public void OfferEnded()
    {
        CancelInvoke("UpdateView");
        Singleton<Core>.Instance.windowManager.CloseActiveWindow();
    }

    private void OnPurchaseSuccess(ShopDataRow obj, bool alreadyPurchased)
    {
        Utilities.AddRegular(Utilities.ParseRegular(obj._Items, ParseRegularFormat.NormalWithAmount));

        // Marks the originally requested offer as bought, not the variant row whose items were
        // granted.
        Singleton<Core>.Instance.specialOfferManager.BoughtOffer(currentVariantFrom == null ? currentOffer : currentVariantFrom);
        Singleton<Core>.Instance.windowManager.CloseActiveWindow();
    }

    public void OnPayClick()
    {
        if (isBlockClick)
            return;

        // Debug builds grant the items directly without going through the store.
        if (Debug.isDebugBuild)
        {
            OnPurchaseSuccess(currentOffer, false);
            return;
        }

        // Clearing the callback first leaves this window's handler as the only one subscribed.
        Singleton<Core>.Instance.iapManager.OnProductPurchaseSuccess = null;
        Singleton<Core>.Instance.iapManager.OnProductPurchaseSuccess += OnPurchaseSuccess;
        Singleton<Core>.Instance.iapManager.BuyIAP(currentOffer._Id, this);
    }
}
