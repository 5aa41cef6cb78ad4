/*
 * Builds and refreshes the weekly event window: a level progress bar with numbered points, reward
 * chests, two checkpoint markers, a limited purchase offer and a play button that spends event
 * tokens. Start lays everything out once from the saved progress and the active event, then
 * repeats UpdateView every second to refresh what changes with time, tokens and purchases. Button
 * presses arrive by name through OnButtonClicked; a purchase ends in OnPurchaseSuccess, which
 * grants items, saves and syncs the progress, then refreshes the view. Closing the window brings
 * the decor scene UI back in.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class WeeklyEventWindow : WindowBase, Assets.Scripts.Interfaces.IBlockClick
{
    public bool isBlockClick { get; set; }
    [Header("TextMeshPro")]
    public TMPro.TextMeshProUGUI titleText;
    public TMPro.TextMeshProUGUI timeLeftText;
    public TMPro.TextMeshProUGUI iapLeftText;
    public TMPro.TextMeshProUGUI rechargeCostText;
    public TMPro.TextMeshProUGUI purchaseText;

    [Header("GameObjects")]
    public GameObject progressPointGO;
    private List<GameObject> progressPoints;
    public List<GameObject> rewardGO;
    public GameObject bypassBar;
    public GameObject rechargeInfo;
    public GameObject fallbackDescGO;
    public GameObject iapPurchaseGO;
    public GameObject purchaseItemTemplate;

    [Header("Images")]
    public Image characterImg;
    public Image progressFill;
    public Image firstCheckPoint;
    public Image secondCheckPoint;
    public Image purchaseBtnImg;
    public Image lockIcon;

    [Header("Button")]
    public Button playButton;

    [Header("Sprites")]
    [SerializeField]
    private Sprite completedDotSprite;

    [SerializeField]
    private List<Sprite> boxOpenedSprites;

    private WeeklyEvent.Event currentEvent;
    /// <summary>
    /// Offer that is shown and bought; chosen once in Start and used for the price text and the
    /// purchase.
    /// </summary>
    private Google2u.ShopDataRow currentOffer;
    /// <summary>
    /// Full width of the fill image as laid out, read before the fill is resized to the current
    /// progress.
    /// </summary>
    private float progressBarWidth;
    private float progressPercentage;
    /// <summary>
    /// Tracks whether grayscale is applied to the purchase button, so UpdateView adds or removes it
    /// only when the purchased state changes rather than every second.
    /// </summary>
    private bool isGrayscaleMode;
    private const int IAP_PURCHASE_LIMIT = 1;
    private const string IAP_PURCHASE_ID = "weekend_deal_399";

    void Start()
    {
        LevelData.Instance.CurrentLevelType = GameDetails.LevelType.WeeklyEvent;
        // Default offer; replaced below only when remote config names an id that matches a shop
        // row, so an empty or unknown value keeps this one.
        currentOffer = Google2u.ShopData.Instance.Rows.FirstOrDefault(x => x._Id == IAP_PURCHASE_ID);

        if(FirebaseBackend.FirebaseManager.IsInitialized)
        {
            string fetchedVariant = Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue("weekend_deal_id").StringValue;
            if(!string.IsNullOrEmpty(fetchedVariant))
            {
                Google2u.ShopDataRow offer = Google2u.ShopData.Instance.Rows.FirstOrDefault(data => data._Id == fetchedVariant);
                if(offer != null)
                {
                    currentOffer = offer;
                }
            }
        }

        currentEvent = WeeklyEvent.Instance.currentActiveEvent;
        progressBarWidth = progressFill.rectTransform.sizeDelta.x;
        // 1f forces float division; for example level 3 of 10 gives 0.3, so the fill below is 30
        // percent of the bar width.
        progressPercentage = 1f * SaveManager.playerData.privateData.weeklyEventProgress.currentLevel / WeeklyEvent.Instance.currentActiveEvent.TotalLeveling;
        titleText.text = Lean.Localization.LeanLocalization.GetTranslationText("weeklyevent_title");
        progressPoints = new List<GameObject>();

        progressFill.rectTransform.sizeDelta = new Vector2(progressBarWidth * progressPercentage, progressFill.rectTransform.sizeDelta.y);

        // Adds one numbered point per level at the right end of that level's share of the bar;
        // with 10 levels and an 800 wide bar, i = 4 lands at x = 400, measured from the left edge
        // because of the anchors.
        for(int i = 0; i < WeeklyEvent.Instance.currentActiveEvent.TotalLeveling; i++)
        {
            float percent = 1f * (i + 1) / WeeklyEvent.Instance.currentActiveEvent.TotalLeveling * progressBarWidth;
            GameObject go = Instantiate(progressPointGO, progressPointGO.transform.parent);
            go.SetActive(true);
            RectTransform rt = go.GetComponent<RectTransform>();
            rt.anchorMax = new Vector2(0, 1);
            rt.anchorMin = new Vector2(0, 1);
            rt.pivot = new Vector2(0.5f, 0.5f);
            rt.anchoredPosition = new Vector2(percent, -30f);

            TMPro.TextMeshProUGUI levelIndexText = go.transform.GetComponentInChildren<TMPro.TextMeshProUGUI>();
            levelIndexText.text = (i + 1) + string.Empty;

            // Levels up to and including the saved level are drawn as completed.
            if(SaveManager.playerData.privateData.weeklyEventProgress.currentLevel >= i + 1)
            {
                Image img = go.transform.Find("Level").GetComponent<Image>();
                img.sprite = completedDotSprite;
                levelIndexText.color = new Color(0.5f, 0.21f, 0.02f);
            }

            progressPoints.Add(go);
        }

        // Points are moved to the fill's parent only after being placed; SetParent keeps their
        // world position, so they stay where they were laid out.
        foreach(GameObject go in progressPoints)
        {
            go.transform.SetParent(progressFill.transform.parent);
        }

        // Reward i is drawn into rewardGO[i], so there must be at least as many chest objects as
        // rewards; indexes 0, 1 and 2 are the small, medium and large chest.
        for(int i = 0; i < currentEvent.rewards.Count; i++)
        {
            GameObject tooltip = rewardGO[i].transform.Find("Tooltip").gameObject;
            Image iconImg = rewardGO[i].transform.Find("Icon").gameObject.GetComponent<Image>();
            TMPro.TextMeshProUGUI txt = tooltip.transform.Find("Text").GetComponent<TMPro.TextMeshProUGUI>();
            List<RegularData> rewardList = currentEvent.rewards[i].GetRewardsData();

            if(i == 2)
            {
                txt.text = Utilities.GetTranslationText("large_chest", "Large Chest");
            }
            else if(i == 1)
            {
                txt.text = Utilities.GetTranslationText("medium_chest", "Medium Chest");
            }
            else
            {
                txt.text = Utilities.GetTranslationText("small_chest", "Small Chest");
            }

            // Every chest lists its first reward item; the large chest at index 2 also lists a
            // second, so its reward data must hold at least two entries.
            txt.text += "\n+ " + Utilities.GetIcon(rewardList[0].texture) + " " + rewardList[0].amountString;
            if(i == 2)
            {
                txt.text += " " + Utilities.GetIcon(rewardList[1].texture) + " " + rewardList[1].amountString;
            }

            TMPro.TextMeshProUGUI targetText = rewardGO[i].transform.Find("Plate/Dark BG/Text").GetComponent<TMPro.TextMeshProUGUI>();
            targetText.text = Lean.Localization.LeanLocalization.GetTranslationText("stage") + " " + currentEvent.rewards[i].target;

            // A chest shows as opened once the level reaches its target or its reward is saved as
            // claimed, and its tooltip is hidden.
            if(WeeklyEvent.Instance.currentActiveEvent.CurrentLevel >= currentEvent.rewards[i].target || SaveManager.playerData.privateData.weeklyEventProgress.rewardClaimed[i])
            {
                tooltip.SetActive(false);
                iconImg.sprite = boxOpenedSprites[i];
                iconImg.SetNativeSize();
                // Fits the opened sprite into 285 by 300 after SetNativeSize, then anchors it to
                // stretch vertically at the horizontal centre with no vertical offset.
                Utilities.FitImageIntoRect(iconImg, 285, 300);
                var rect = iconImg.GetComponent<RectTransform>();
                rect.anchorMin = new Vector2(0.5f, 0f);
                rect.anchorMax = new Vector2(0.5f, 1f);
                rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, 0);
            }
        }

        // The markers sit over points 2 and 6, which are the points for levels 3 and 7, so the
        // event needs at least seven levels.
        int currentLevel = WeeklyEvent.Instance.currentActiveEvent.CurrentCheckPoint;
        firstCheckPoint.transform.position = new Vector3(progressPoints[2].transform.position.x, firstCheckPoint.transform.position.y, firstCheckPoint.transform.position.z);
        secondCheckPoint.transform.position = new Vector3(progressPoints[6].transform.position.x, secondCheckPoint.transform.position.y, secondCheckPoint.transform.position.z);
        firstCheckPoint.gameObject.SetActive(true);
        secondCheckPoint.gameObject.SetActive(true);
        // Moved to the end of their sibling list so they draw after their earlier siblings.
        firstCheckPoint.transform.SetAsLastSibling();
        secondCheckPoint.transform.SetAsLastSibling();

        firstCheckPoint.sprite = Core.Instance.iconsAtlas["next_checkpoint"];
        secondCheckPoint.sprite = Core.Instance.iconsAtlas["next_checkpoint"];
        // Example: checkpoint 7 or higher hides the first marker and marks the second as current;
        // 3 to 6 marks the first as current; below 3 both show as next.
        if(currentLevel >= 7)
        {
            firstCheckPoint.gameObject.SetActive(false);
            secondCheckPoint.sprite = Core.Instance.iconsAtlas["current_checkpoint"];
        }
        else if(currentLevel >= 3)
        {
            firstCheckPoint.sprite = Core.Instance.iconsAtlas["current_checkpoint"];
        }

        List<RegularData> offerRegularList = Utilities.ParseRegular(currentOffer._Items);
        // The first item reuses the template itself and each further item clones it into the same
        // parent, so a one-item offer creates no copy.
        for(int i = 0; i < offerRegularList.Count; i++)
        {
            RectTransform itemTemplateRt;
            if(i == 0)
            {
                itemTemplateRt = purchaseItemTemplate.GetComponent<RectTransform>();
            }
            else
            {
                itemTemplateRt = Instantiate(purchaseItemTemplate, purchaseItemTemplate.transform.parent).GetComponent<RectTransform>();
            }
            itemTemplateRt.gameObject.name = "Items " + i;
            itemTemplateRt.gameObject.SetActive(true);

            // Takes the first Image and text found under the item, so the template's hierarchy
            // decides which ones are filled.
            Image itemIndicatorImg = itemTemplateRt.GetComponentInChildren<Image>();
            TMPro.TextMeshProUGUI itemAmountText = itemTemplateRt.GetComponentInChildren<TMPro.TextMeshProUGUI>();
            itemIndicatorImg.sprite = Core.Instance.iconsAtlas[offerRegularList[i].texture];
            itemAmountText.text = offerRegularList[i].amountString;
        }

        // Runs UpdateView at once and then every second.
        InvokeRepeating(nameof(UpdateView), 0f, 1f);
    }

    /// <summary>
    /// Recomputes what can change while the window is open: offer visibility, lock icon, play
    /// button look, time text and the purchase counter. The event counts as playable only while its
    /// status is OnProgress and it is not complete.
    /// </summary>
    public void UpdateView()
    {
        iapPurchaseGO.SetActive(WeeklyEvent.Instance.currentActiveEvent.Status == EventStatus.OnProgress && !WeeklyEvent.Instance.currentActiveEvent.IsComplete());
        // Exactly one of the offer and the fallback description is shown; the lock icon below uses
        // the same condition inverted.
        fallbackDescGO.SetActive(!iapPurchaseGO.activeSelf);

        rechargeCostText.text = "- " + EventBypass.REFILL_COST + Utilities.GetIcon("gem");
        lockIcon.gameObject.SetActive(WeeklyEvent.Instance.currentActiveEvent.Status != EventStatus.OnProgress || WeeklyEvent.Instance.currentActiveEvent.IsComplete());

        SpriteState playSpriteState = playButton.spriteState;
        // Playable with tokens left: the play button takes its active sprites and the recharge
        // prompt is hidden.
        if((WeeklyEvent.Instance.currentActiveEvent.Status == EventStatus.OnProgress && !WeeklyEvent.Instance.currentActiveEvent.IsComplete()) && EventBypass.Instance.CurrentBypass > 0)
        {
            playSpriteState.pressedSprite = Core.Instance.windowAtlas["hard_button_off"];
            playButton.spriteState = playSpriteState;
            playButton.image.sprite = Core.Instance.windowAtlas["hard_button_on"];
            rechargeCostText.gameObject.SetActive(false);
            rechargeInfo.gameObject.SetActive(false);
        }
        else
        {
            // Otherwise the button looks inactive; the recharge cost shows only when tokens are at
            // zero or below, so a completed event with tokens left shows no recharge prompt.
            playSpriteState.pressedSprite = Core.Instance.windowAtlas["icon_bg"];
            playButton.spriteState = playSpriteState;
            playButton.image.sprite = Core.Instance.windowAtlas["icon_bg"];
            rechargeCostText.gameObject.SetActive(EventBypass.Instance.CurrentBypass <= 0);
            rechargeInfo.gameObject.SetActive(EventBypass.Instance.CurrentBypass <= 0);
        }

        // Three states: remaining time or a completion message while in progress, time until start
        // during countdown, and an expired message for any other status.
        if(WeeklyEvent.Instance.currentActiveEvent.Status == EventStatus.OnProgress)
        {
            if(WeeklyEvent.Instance.currentActiveEvent.IsComplete())
            {
                timeLeftText.text = Lean.Localization.LeanLocalization.GetTranslationText("event_complete_desc");
            }
            else
            {
                timeLeftText.text = Lean.Localization.LeanLocalization.GetTranslationText("time_left") + " : " + Core.Instance.cooldownManager.GetCooldownTextFromTimeLeft(WeeklyEvent.Instance.currentActiveEvent.GetEventTimeLeft());
            }
        }
        else if(WeeklyEvent.Instance.currentActiveEvent.Status == EventStatus.Countdown)
        {
            timeLeftText.text = Lean.Localization.LeanLocalization.GetTranslationText("start_in") + " : " + Core.Instance.cooldownManager.GetCooldownTextFromTimeLeft(WeeklyEvent.Instance.currentActiveEvent.GetCountdownTimeLeft());
        }
        else
        {
            timeLeftText.text = Lean.Localization.LeanLocalization.GetTranslationText("event_expired_desc");
        }

        // With a limit of 1, a count of 0 reads 1 / 1 and a count of 1 reads 0 / 1.
        iapLeftText.text = Lean.Localization.LeanLocalization.GetTranslationText("purchase_available") + " : " + (IAP_PURCHASE_LIMIT - SaveManager.playerData.privateData.weeklyEventProgress.iapPurchaseCount) + " / " + IAP_PURCHASE_LIMIT;
        if(SaveManager.playerData.privateData.weeklyEventProgress.iapPurchaseCount >= IAP_PURCHASE_LIMIT)
        {
            if(!isGrayscaleMode)
            {
                Utilities.AddGrayScaleToAllChild(purchaseBtnImg.gameObject);
                isGrayscaleMode = true;
            }
            purchaseText.text = Lean.Localization.LeanLocalization.GetTranslationText("purchased");
        }
        else
        {
            if(isGrayscaleMode)
            {
                Utilities.RemoveGrayScaleToAllChild(purchaseBtnImg.gameObject);
                isGrayscaleMode = false;
            }
            purchaseText.text = Core.Instance.iapManager.GetProductLocalizedPrice(currentOffer._Id);
        }
    }

    /// <summary>
    /// If the saved level equals the next reward's target, opens the box window and refreshes this
    /// one; with no next reward it does nothing.
    /// </summary>
    public override void OnWindowOpen()
    {
        int currLvl = SaveManager.playerData.privateData.weeklyEventProgress.currentLevel;
        WeeklyEvent.Reward reward = WeeklyEvent.Instance.currentActiveEvent.GetNextReward();
        if(reward == null)
        {
            return;
        }

        if(currLvl == reward.target)
        {
            Core.Instance.windowManager.ShowWindow("Decor/WOpenEventBox");
            UpdateView();
        }
    }

    public void OnButtonClicked(string btnName)
    {
        // Every button is ignored while isBlockClick is set, and any open tooltip is hidden before
        // a press is handled.
        if(isBlockClick)
        {
            return;
        }

        Core.Instance.tooltipManager.HideTooltipImmediately();
        switch(btnName)
        {
            case "play":
                {
                    // Play does nothing unless the event is playable. With no tokens it tries to
                    // buy a full recharge with gems and refreshes only when the gems were taken;
                    // with tokens it closes this window and opens the booster window from the
                    // close callback, after this one has closed.
                    if(WeeklyEvent.Instance.currentActiveEvent.Status == EventStatus.OnProgress && !WeeklyEvent.Instance.currentActiveEvent.IsComplete())
                    {
                        if(EventBypass.Instance.CurrentBypass <= 0)
                        {
                            if(Core.Instance.gemsManager.TrySubtract(EventBypass.REFILL_COST))
                            {
                                EventBypass.Instance.RechargeBypass(EventBypass.Instance.MaxBypass);
                                UpdateView();
                                WrapperClass.LogEvent("Recharge Bypass");
                            }
                        }
                        else
                        {
                            Core.Instance.windowManager.CloseActiveWindow(true, () =>
                            {
                                Core.Instance.windowManager.ShowWindow("Decor/WHeadStartBooster");
                            });
                        }
                    }
                }
                break;

            case "close":
                {
                    Core.Instance.windowManager.CloseActiveWindow();
                }
                break;

            case "help":
                {
                    Core.Instance.windowManager.ShowWindow("Decor/WWeeklyEventHelp", null, true, null);
                }
                break;

            // The empty-token tooltip is narrower and sits closer to the bar than the normal
            // description.
            case "event_bypass":
                {
                    if(EventBypass.Instance.CurrentBypass == 0)
                    {
                        Core.Instance.tooltipManager.ShowTooltip(Lean.Localization.LeanLocalization.GetTranslationText("token"), Lean.Localization.LeanLocalization.GetTranslationText("token_empty_desc"), bypassBar.transform.position + new Vector3(0, -120f, 0), TooltipArrow.TOP, 300f, 0.5f, 4f, TooltipTheme.Black);
                    }
                    else
                    {
                        Core.Instance.tooltipManager.ShowTooltip(Lean.Localization.LeanLocalization.GetTranslationText("token"), Lean.Localization.LeanLocalization.GetTranslationText("token_desc"), bypassBar.transform.position + new Vector3(0, -250f, 0), TooltipArrow.TOP, 600f, 0.5f, 4f, TooltipTheme.Black);
                    }
                }
                break;

            case "purchase":
                {
                    // No purchase once the limit is reached, matching the grayscale button.
                    if(SaveManager.playerData.privateData.weeklyEventProgress.iapPurchaseCount >= IAP_PURCHASE_LIMIT)
                    {
                        return;
                    }

                    // Development builds grant the offer directly without going through the store.
                    if(Debug.isDebugBuild)
                    {
                        OnPurchaseSuccess(currentOffer, false);
                        return;
                    }

                    Core.Instance.iapManager.OnProductPurchaseSuccess = null;          // Remove any previous delegate first to prevent duplication
                    Core.Instance.iapManager.OnProductPurchaseSuccess += OnPurchaseSuccess;
                    // The grant and count increase are done by OnPurchaseSuccess, subscribed
                    // above.
                    Core.Instance.iapManager.BuyIAP(currentOffer._Id, this);
                }
                break;
        }
    }

    /// <summary>
    /// Grants the offer's items, counts the purchase and saves before refreshing, so the counter
    /// and grayscale state update at once; the whole weekly progress is then serialized to JSON and
    /// sent to the backend under the key shown, and the purchase is logged with the offer id.
    /// </summary>
    private void OnPurchaseSuccess(Google2u.ShopDataRow obj, bool alreadyPurchased)
    {
        Utilities.AddRegular(Utilities.ParseRegular(obj._Items));
        SaveManager.playerData.privateData.weeklyEventProgress.iapPurchaseCount += 1;
        SaveManager.SaveGame(true, false, true);
        UpdateView();

        Dictionary<string, string> updatePlayerData = new Dictionary<string, string>
        {
            { "private/ax", Newtonsoft.Json.JsonConvert.SerializeObject(SaveManager.playerData.privateData.weeklyEventProgress) }
        };

        FirebaseBackend.FirebaseManager.Instance.UpdatePlayerDataRaw(updatePlayerData, null, false);
        string logKey = "buy_weekend_deal";
        Dictionary<string, object> logValues = new Dictionary<string, object>
        {
            { "Id", obj._Id }
        };
        WrapperClass.LogEvent(logKey, logValues);
    }

    /// <summary>
    /// Brings the decor scene UI back, matching the TweenOutAllUI call WeeklyEventButton makes
    /// before it opens the event window.
    /// </summary>
    public override void OnWindowClosed()
    {
        DecorSceneController decorSceneController = GameObject.FindGameObjectWithTag("GameController").GetComponent<DecorSceneController>();
        if(decorSceneController != null)
        {
            decorSceneController.TweenInAllUI();
        }
    }
}
