/*
 * Presents the out-of-moves offer. On each enable it reads how many continues the player has
 * bought this session, picks a tier from 0 to 3, and shows that tier's bonus boosters and gem
 * price; it also records those boosters on the level data. OnButtonClicked handles the two
 * choices. Buying spends gems, adds five moves and resumes play. Giving up goes to a free-moves ad
 * window, or by level type to a lives, event or level-of-the-day screen, a booster offer, or a
 * retry window. A blockClick flag, cleared on each enable, lets only one action run per showing.
 */
using Lean.Localization;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Google2u;
using TMPro;

public class WLevelFailed : MonoBehaviour
{
    [HideInInspector]
    public bool isShowing;
    public GameObject plusText;
    public Transform boostersParent;
    public GameObject boosterTemplate;
    public Button playOnBtn;
    public TextMeshProUGUI playOnText;
    public GameObject weeklyEventWarning;
    /// <summary>
    /// Pool of booster slots reused across showings; Start seeds it with the template itself, so
    /// slot 0 is the template and only extra slots are instantiated.
    /// </summary>
    List<GameObject> boostersAr;
    /// <summary>
    /// Index into both boosterList and costList for the current showing, from 0 to 3.
    /// </summary>
    int tier;
    /// <summary>
    /// Set once an action starts, so repeated taps during tweens or scene loads are ignored; only
    /// OnEnable clears it.
    /// </summary>
    bool blockClick = false;

    /// <summary>
    /// Comma-separated booster names per tier. Entry 0 is empty and never split, because tier 0
    /// skips the booster section. Tier 2, for example, gives two slots: Double_Drill and
    /// Double_Bomb.
    /// </summary>
    readonly List<string> boosterList = new List<string>
    {
        string.Empty,
        "Double_Drill",
        "Double_Drill,Double_Bomb",
        "Double_Drill,Double_Bomb,Double_Battery"
    };
    /// <summary>
    /// Gem price of a continue per tier: a first continue costs 18, and the fourth and later ones
    /// cost 80.
    /// </summary>
    readonly List<int> costList = new List<int>
    {
        18,
        30,
        50,
        80
    };

    void Start ()
    {
        boostersAr = new List<GameObject>();
        boostersAr.Add(boosterTemplate);
        Core.Instance.gemsManager.SetPanel(MonoBehaviourAssistant<FieldAssistant>.main.gemsPanelController.gameObject, false, true);

        // The warning is only switched on here, in Start, so it is decided once for this window
        // instance. It appears on weekly event levels when the bypass count is exactly zero.
        if (LevelData.Instance.CurrentLevelType == GameDetails.LevelType.WeeklyEvent && EventBypass.Instance.CurrentBypass == 0)
        {
            weeklyEventWarning.gameObject.SetActive(true);
        }
    }

    void OnEnable()
    {
        blockClick = false;
        MonoBehaviourAssistant<FieldAssistant>.main.gemsPanelController.GetComponent<PanelController>().TweenIn();
        boostersParent.gameObject.SetActive(false);
        plusText.gameObject.SetActive(false);
        isShowing = true;
        // The count is read before a purchase increments it, so the tier reflects continues
        // already bought. With playOnCount 0 the tier is 0 (18 gems, no boosters); with 1 it is 1
        // (30 gems, one drill); any count of 3 or more stays at tier 3.
        tier = Mathf.Min(SessionInfo.current.playOnCount, 3);
        if (tier > 0)
        {
            List<string> splitAr = boosterList[tier].Split(',').ToList();
            for (int i = 0; i < splitAr.Count; i++)
            {
                GameObject item;
                // Slots beyond the pool are instantiated under boostersParent and kept, so a later
                // showing reuses them; OnDisable deactivates every slot, the template included.
                if (i >= boostersAr.Count)
                {
                    item = Instantiate(boosterTemplate, boostersParent);
                    boostersAr.Add(item);
                }
                else
                    item = boostersAr[i];
                item.SetActive(true);

                Image img = item.transform.Find("Icon").GetComponent<Image>();
                // Atlas keys are the lowercased booster names, e.g. "double_drill".
                img.sprite = Core.Instance.iconsAtlas[splitAr[i].ToLower()];

                BoosterDataRow row = BoosterData.Instance.Rows.Find(x => x._Name == splitAr[i]);
                // Each booster shown is also added to the level's used-booster list, matched by
                // its exact name in the booster table.
                LevelData.Instance.usedBoosterID.Add(row);
            }
            boostersParent.gameObject.SetActive(true);
            plusText.gameObject.SetActive(true);
            // Forces a layout pass so the slots just activated are laid out before the spacing
            // below is set.
            Canvas.ForceUpdateCanvases();

            HorizontalLayoutGroup boosterHorizontalLayout = boostersParent.GetComponent<HorizontalLayoutGroup>();
            if (boosterHorizontalLayout != null)
            {
                // Even tier 2 gets zero spacing; odd tiers 1 and 3 get 0.01.
                if (tier % 2 == 0)
                {
                    boosterHorizontalLayout.spacing = 0f;
                }
                else
                {
                    boosterHorizontalLayout.spacing = 0.01f;
                }
            }
        }

        // Built even at tier 0, where the button shows the 18-gem price with no boosters.
        playOnText.text = LeanLocalization.GetTranslationText("play_on") + " " + Utilities.GetIcon("gem") + costList[tier];

        
    }

    void OnDisable ()
    {
        isShowing = false;

        foreach (GameObject item in boostersAr)
            item.SetActive(false);
    }

    public void OnButtonClicked (string btnName)
    {
        if (blockClick)
            return;

        switch (btnName)
        {
            case "play":
                // Charges the price shown for this tier. If the gems cannot be subtracted, nothing
                // else happens and the window stays clickable.
                if (Core.Instance.gemsManager.TrySubtract(costList[tier]))
                {
                    blockClick = true;
                    // Incrementing here moves the offer on the next failure up one tier.
                    SessionInfo.current.playOnCount++;
                    SessionInfo.current.AddMoves(5);
                    MonoBehaviourAssistant<SessionAssistant>.main.Continue();
                    MonoBehaviourAssistant<FieldAssistant>.main.gemsPanelController.GetComponent<PanelController>().TweenOut();

                    // Analytics event for the purchase. "Level Type" is the enum name lowercased
                    // with spaces turned into underscores, and "PlayOn Count" is the value after
                    // the increment.
                    string eventName = "Buy Moves";
                    Dictionary<string, object> valuePairs = new Dictionary<string, object>
                    {
                        { "Level", MonoBehaviourAssistant<FieldAssistant>.main.levelText.text },
                        { "Level Type", LevelData.Instance.CurrentLevelType.ToString().ToLower().Replace(' ', '_')},
                        { "Gems Left", SaveManager.playerData.privateData.totalGems },
                        { "Purchases Made", SaveManager.playerData.privateData.moneySpent },
                        { "Days Played", Core.Instance.timeManager.GetTotalDaysPlayed() },
                        { "PlayOn Count", SessionInfo.current.playOnCount },
                        { "Sessions Today", SaveManager.playerData.todayTotalSession }
                    };

                    WrapperClass.LogEvent(eventName, valuePairs);
                }
                break;
            case "giveup":
                // Locked before any branch, so the window takes no further clicks until it is
                // enabled again.
                blockClick = true;
                // The free-moves ad is offered only on normal levels, only once per session, and
                // only when an ad is ready; otherwise the level is treated as failed.
                if (WrapperClass.IsAdReady(AdsID.Helper, AdsTarget.LevelFailed)
                    && !SessionInfo.current.alreadyWatchAdsForMoves && LevelData.Instance.CurrentLevelType == GameDetails.LevelType.Normal )
                {
                    MonoBehaviourAssistant<FieldAssistant>.main.gemsPanelController.GetComponent<PanelController>().TweenOut();
                    MonoBehaviourAssistant<UIAssistant>.main.SetPanelVisible("Lose");
                    Core.Instance.windowManager.ShowWindow("Game/WFreeMoves");
                }
                else
                {
                    MonoBehaviourAssistant<UIAssistant>.main.HideAll();

                    if (LevelData.Instance.CurrentLevelType == GameDetails.LevelType.Normal)
                    {
                        LevelData.Instance.currentLevelFailCount++;
                        SaveManager.playerData.consecutiveFailCount++;
                        SaveManager.SaveGame(true, false);

                        // Being out of lives without infinite life sends the player to the decor
                        // scene, where the more-lives window opens after loading. Both fail
                        // counters are raised and saved before this.
                        if (LifeManager.Instance.CurrentLives <= 0 && !LifeManager.Instance.IsInfiniteLife)
                        {
                            Core.Instance.LoadScene(SceneID.DecorScene, onLoadCompleteAction: x => Core.Instance.windowManager.ShowWindow("Decor/WMoreLives"));
                        }
                        else
                        {
                            // When lives remain, a booster offer takes priority over the plain
                            // retry window.
                            BoosterDataRow item = LevelData.Instance.CheckUseBoosterOffer();
                            if (item != null)
                            {
                                Core.Instance.windowManager.ShowWindow("Game/WUseBoosterOffer", item);
                            }
                            else
                            {
                                Core.Instance.windowManager.ShowWindow("Game/WRetryLevel");
                            }
                        }
                    }
                    else if (LevelData.Instance.CurrentLevelType == GameDetails.LevelType.WeeklyEvent)
                    {
                        WeeklyEvent.Instance.FailLevel();

                        // With no bypasses left, the player returns to the weekly event window in
                        // the decor scene; otherwise the same offer-or-retry choice as for normal
                        // levels applies.
                        if (EventBypass.Instance.CurrentBypass <= 0)
                        {
                            Core.Instance.LoadScene(SceneID.DecorScene, onLoadCompleteAction: x => { Core.Instance.windowManager.ShowWindow("AllScene/WWeeklyEvent"); });
                        }
                        else
                        {
                            BoosterDataRow item = LevelData.Instance.CheckUseBoosterOffer();
                            if (item != null)
                            {
                                Core.Instance.windowManager.ShowWindow("Game/WUseBoosterOffer", item);
                            }
                            else
                            {
                                Core.Instance.windowManager.ShowWindow("Game/WRetryLevel");
                            }
                        }
                    }
                    else if (LevelData.Instance.CurrentLevelType == GameDetails.LevelType.LevelOfTheDay)
                    {
                        LevelOfTheDay.Instance.FailLevel();

                        // IsFail is checked after FailLevel has recorded this loss. If it reports
                        // failure, the decor scene's panels are tweened out before the
                        // level-of-the-day window opens.
                        if (LevelOfTheDay.Instance.IsFail())
                        {
                            Core.Instance.LoadScene(SceneID.DecorScene, onLoadCompleteAction: x => {
                                GameObject.FindGameObjectWithTag("GameController").GetComponent<DecorSceneController>().TweenOutAllPanel();
                                Core.Instance.windowManager.ShowWindow("Decor/WLevelOfTheDay");
                            });
                        }
                        else
                        {
                            BoosterDataRow item = LevelData.Instance.CheckUseBoosterOffer();
                            if (item != null)
                            {
                                Core.Instance.windowManager.ShowWindow("Game/WUseBoosterOffer", item);
                            }
                            else
                            {
                                Core.Instance.windowManager.ShowWindow("Game/WRetryLevel");
                            }
                        }
                    }
                }
                break;
        }
    }
}
