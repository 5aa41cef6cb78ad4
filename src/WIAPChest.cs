/*
 * Window for a progress-based chest offer. It reads the active offer and its progress from
 * IAPChest and draws a progress bar with markers at half and full target. The buy button is
 * enabled once progress reaches half the target. Opening animates the markers, top panel and close
 * button into view. isBlockClick ignores clicks until the half marker finishes growing, and again
 * from the moment closing starts. A successful purchase runs the close sequence first and only
 * then shows the chest-opening view.
 */
using System;
using System.Collections;
using Assets.Scripts.Interfaces;
using DG.Tweening;
using Google2u;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WIAPChest : WindowBase, IBlockClick
{
    #region Text Mesh Pro
    [Header("TextMeshPro")]
    public TextMeshProUGUI currentCollectedText;
    public TextMeshProUGUI minText;
    public TextMeshProUGUI maxText;
    public TextMeshProUGUI descText;
    public TextMeshProUGUI infoText;
    #endregion

    #region Sprites
    [Header("Images")]
    public Image minCheck;
    public Image maxCheck;
    public Image progressFill;
    #endregion

    #region Buttons
    [Header("Buttons")]
    public Button buyButton;
    #endregion

    #region GameObjects
    [Header("GameObjects")]
    public GameObject minPoint;
    public GameObject maxPoint;
    public GameObject contentContainer;
    #endregion

    #region RectTransform
    [Header("RectTransform")]
    public RectTransform topPanel;
    public RectTransform closeButton;
    #endregion

    #region Animations
    public Animation contentAnimation;
    #endregion

    private TreasureChestRow currentOffer;
    private int currentTarget;
    /// <summary>
    /// Set at Start and while closing. OnPayClick and OnButtonClicked return early while it is
    /// true.
    /// </summary>
    public bool isBlockClick { get; set; }
    /// <summary>
    /// Full height of the fill image as laid out in the scene, read once so the fill can be scaled
    /// from it.
    /// </summary>
    private float progressBarHeight;
    private float progressPercentage;

    private void Start()
    {
        isBlockClick = true;
        var current = IAPChest.Instance.CurrentOfferProgress();

        currentOffer = IAPChest.Instance.currentActiveOffer;
        progressBarHeight = progressFill.rectTransform.sizeDelta.y;

        currentTarget = currentOffer._Target;
        // Multiplying by 1f forces float division. For example, 60 collected of a 100 target gives
        // 0.6, so the fill is 60 percent of its full height.
        progressPercentage = 1f * current / currentTarget;

        // Place Points depeding on the progress bar.
        minPoint.transform.SetParent(progressFill.gameObject.transform.parent);
        maxPoint.transform.SetParent(progressFill.gameObject.transform.parent);

        descText.text = Lean.Localization.LeanLocalization.GetTranslationText("treasure_chest_info");
        // The half target uses integer division, so a target of 101 shows 50 and its check lights
        // at 50 collected.
        minText.text  = "" + (currentTarget / 2);
        maxText.text  = "" + currentTarget;

        currentCollectedText.text = current + "";

        minCheck.gameObject.SetActive(current >= currentTarget / 2);
        maxCheck.gameObject.SetActive(current >= currentTarget);

        progressFill.rectTransform.sizeDelta =
            new Vector2(progressFill.rectTransform.sizeDelta.x, progressBarHeight * progressPercentage);

        // The label is the open text, a line break, then the store's localized price for the offer
        // id.
        buyButton.GetComponentInChildren<TextMeshProUGUI>().text =
            Lean.Localization.LeanLocalization.GetTranslationText("open") + "\n";
        buyButton.GetComponentInChildren<TextMeshProUGUI>().text += Core.Instance.iapManager.GetProductLocalizedPrice(currentOffer._Id);

        // With a target of 100: at 49 the button is greyed, disabled and red; from 50 it is
        // enabled with the min text; at 100 it shows the max text.
        if (current >= currentTarget / 2)
        {
            buyButton.interactable = true;
            buyButton.image.sprite = Core.Instance.windowAtlas["green_button"];
            
            if (current >= currentTarget)
            {
                infoText.text = Lean.Localization.LeanLocalization.GetTranslationText("treasure_chest_max");
            }
            else
            {
                infoText.text = Lean.Localization.LeanLocalization.GetTranslationText("treasure_chest_min");
            }
        }
        else
        {
            Utilities.AddGrayscaleEffect(buyButton.gameObject);
            buyButton.interactable = false;
            buyButton.image.sprite = Core.Instance.windowAtlas["red_button"];
            infoText.text = Lean.Localization.LeanLocalization.GetTranslationText("treasure_chest_notenough");
        }

        SetInitialStatus();
    }

    /// <summary>
    /// Hides the markers and panels. It also raises the top panel and close button by their own
    /// height, so OnWindowOpen can slide them down into view.
    /// </summary>
    private void SetInitialStatus()
    {
        minPoint.transform.localScale = Vector3.zero;
        maxPoint.transform.localScale = Vector3.zero;

        topPanel.gameObject.SetActive(false);
        closeButton.gameObject.SetActive(false);

        topPanel.anchoredPosition = new Vector2(topPanel.anchoredPosition.x, 1.0f * topPanel.rect.height);
        closeButton.anchoredPosition = new Vector2(closeButton.anchoredPosition.x, 1.0f * closeButton.rect.height);
    }

    /// <summary>
    /// Only the half marker's tween clears isBlockClick, after a 1 s delay and 0.3 s of growth.
    /// Clicks therefore start working 1.3 s after the window opens.
    /// </summary>
    public override void OnWindowOpen()
    {
        contentContainer.gameObject.SetActive(true);
        minPoint.transform.DOScale(Vector3.one, 0.3f).SetDelay(1.0f).SetEase(Ease.OutBack).OnComplete(() => {
            isBlockClick = false;
        });
        maxPoint.transform.DOScale(Vector3.one, 0.5f).SetDelay(1.0f).SetEase(Ease.OutBack);

        topPanel.gameObject.SetActive(true);
        closeButton.gameObject.SetActive(true);

        // -82 and -49 are the resting anchored heights the two panels slide to over 0.5 s.
        topPanel.DOAnchorPos(new Vector2(topPanel.anchoredPosition.x, -82f), 0.5f);
        closeButton.DOAnchorPos(new Vector2(closeButton.anchoredPosition.x, -49f), 0.5f);
    }

    private void OnPurchaseSuccess(ShopDataRow obj, bool alreadyPurchased)
    {
        StartCoroutine(CloseWindow(() => IAPChest.Instance.ShowChestOpen()));
    }

    /// <summary>
    /// Debug builds skip the store and call the success handler with the shop row whose id matches
    /// the offer. Other builds first reset the success callback to this handler alone, so no
    /// earlier handler runs, and then start the purchase.
    /// </summary>
    public void OnPayClick()
    {
        if (isBlockClick) return;

        if (Debug.isDebugBuild)
        {
            var item = Google2u.ShopData.Instance.Rows.Find((x) =>
            {
                return x._Id == currentOffer._Id;
            });
            OnPurchaseSuccess(item, false);
        }
        else
        {
            Singleton<Core>.Instance.iapManager.OnProductPurchaseSuccess = null;
            Singleton<Core>.Instance.iapManager.OnProductPurchaseSuccess += OnPurchaseSuccess;
            Singleton<Core>.Instance.iapManager.BuyIAP(currentOffer._Id, this);
        }
    }

    public void OnButtonClicked(string btnName)
    {
        if (isBlockClick) return;

        switch (btnName)
        {
            case "close":
                StartCoroutine(CloseWindow());
                break;
        }
    }

    /// <summary>
    /// Blocks clicks and reverses the open tweens, then waits for the close animation to finish and
    /// hides the parts. After the end of the frame it closes the active window and only then runs
    /// onComplete.
    /// </summary>
    private IEnumerator CloseWindow(Action onComplete = null)
    {
        isBlockClick = true;
        topPanel.DOAnchorPos(new Vector2(topPanel.anchoredPosition.x, 1.0f * topPanel.rect.height), 0.5f);
        closeButton.DOAnchorPos(new Vector2(closeButton.anchoredPosition.x, 1.0f * closeButton.rect.height), 0.5f);

        minPoint.transform.DOScale(Vector3.zero, 0.2f).SetEase(Ease.InBack);
        maxPoint.transform.DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack);

        contentAnimation.Play("IAPChestWindowClose");

        while (contentAnimation.isPlaying)
            yield return null;

        contentContainer.gameObject.SetActive(false);
        topPanel.gameObject.SetActive(false);
        closeButton.gameObject.SetActive(false);

        yield return new WaitForEndOfFrame();
        Core.Instance.windowManager.CloseActiveWindow();

        if (onComplete != null) onComplete();
    }
}
