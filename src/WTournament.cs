/*
 * Drives a tournament window that shows one tournament's countdown, its entry requirements, the
 * live room leaderboard, or the prize claim, looked up by id from the tournament manager.
 * InitWithData maps the tournament's flags to a private status, draws the view and starts a
 * one-second repeating tween that calls UpdateTimer. UpdateTimer refreshes the countdown text and
 * calls UpdateView whenever the derived status changes. UpdateView rebuilds the layout and may
 * start asynchronous loads whose callbacks call it again. OnButtonClick handles entering (a
 * version gate, participant, progress and cost checks, then a server join), claiming, sharing, the
 * prize panel toggle and closing.
 */
using System;
using System.Collections.Generic;
using TMPro;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Lean.Localization;

using Elvevan.UI.LoadingSpinner;

using FirebaseBackend;

/// <summary>
/// Window component whose visible state is rebuilt from TournamentData each time UpdateView runs;
/// the fields below are scene references plus a few flags that persist between those rebuilds.
/// </summary>
public class WTournament : WindowBase
{
    /// <summary>
    /// InitWithData turns on blueRibbon for the "regular" type and for any unrecognised type, and
    /// purpleRibbon for "designer".
    /// </summary>
    public GameObject blueRibbon;
    public GameObject redRibbon;
    public GameObject purpleRibbon;

    public TextMeshProUGUI titleText;
    public TextMeshProUGUI tournamentTimeText;

    /// <summary>
    /// Row that shows firstRankTournamentData above the scrolling leaderboard.
    /// </summary>
    public TournamentListItem playerFirstRank;

    public GameObject prizeBG;
    public GameObject tournamentBGGem;
    public GameObject tournamentBGMoney;
    public GameObject grandPrize;
    /// <summary>
    /// Leaderboard list; UpdateView sets its totalCount and refills it from index 0 whenever the
    /// room data is shown.
    /// </summary>
    public LoopVerticalScrollRect loopVerticalScrollRect;
    public Button enterButton;
    public Button claimButton;
    public Button closeButton;

    public Image lockIcon;

    public TextMeshProUGUI descText;
    public GameObject boosterContainer;
    public RectTransform requirementProgressFill;
    public TextMeshProUGUI requirementProgressText;

    /// <summary>
    /// Each spinner is shown with isLoading set to true while its request runs, and is hidden again
    /// in that request's callback.
    /// </summary>
    public LoadingSpinnerController enterLoadingSpinner;
    public LoadingSpinnerController claimLoadingSpinner;
    public LoadingSpinnerController playersDataFetchLoadingSpinner;
    public LoadingSpinnerController limitedInfoLoadingSpinner;

    /// <summary>
    /// Set from the InitWithData argument and used for every GetTournamentData lookup and for the
    /// claim path written to the backend.
    /// </summary>
    public string tournamentID;

    public Image tournamentTargetImage;
    /// <summary>
    /// Indexed by the integer value of the requirement's Status enum, so it needs an entry at every
    /// index up to the highest Status the tournament settings can use.
    /// </summary>
    public List<Sprite> tournamentTargetSprite = new List<Sprite>();

    public GameObject prizesContainer;
    public List<GameObject> prizesItemList;

    public GameObject confetti;
    public GameObject sparklingPS;
    public GameObject rewardPS;
    public GameObject tournamentProgressBar;

    /// <summary>
    /// Guards the three-tier prize build so that InitRewardGrandPrize runs at most once for this
    /// window instance.
    /// </summary>
    private bool hasInitRewards;
    /// <summary>
    /// Result of the last cost check in UpdateView; the enter handler reads it instead of checking
    /// the balances again.
    /// </summary>
    private bool hasEnoughItemRequirements;
    /// <summary>
    /// Becomes true after LoadMyProgressInThisTournament has called back, which lets UpdateView
    /// move from the loading layout to the leaderboard.
    /// </summary>
    private bool hasFetchedData;
    /// <summary>
    /// Read before adding or removing grayscale on the enter button; no line in this class sets it.
    /// </summary>
    private bool isGrayscaleMode;
    /// <summary>
    /// Scratch lists used while building the prize tiers in the ongoing branch of UpdateView.
    /// </summary>
    private List<RegularData> regularDatas = new List<RegularData>();
    private List<TournamentReward.TournamentRewardPrize> rewards = new List<TournamentReward.TournamentRewardPrize>();
    private List<Sprite> sprites = new List<Sprite>();
    private List<string> amountStringList = new List<string>();

    /// <summary>
    /// Panel that shows remaining slots versus the maximum for tournaments with a participant cap
    /// that the player has not joined.
    /// </summary>
    public GameObject limitedInfoGO;
    public TextMeshProUGUI limitedText;

    /// <summary>
    /// Resets the prize-build guard so a newly created window builds the grand prize panel on its
    /// first UpdateView.
    /// </summary>
    private void Awake()
    {
        hasInitRewards = false;
    }

    /// <summary>
    /// Must run before anything else, because every other method looks up the tournament through
    /// tournamentID. It picks the ribbon, sets the first status, draws the view and the timer text,
    /// then starts the per-second timer loop.
    /// </summary>
    public override void InitWithData (object data)
    {
        // String concatenation turns the object into its string form; a null argument gives an
        // empty id.
        this.tournamentID = "" + data;
        TournamentData tournamentData = Singleton<Core>.Instance.tournamentManager.GetTournamentData (this.tournamentID);

        titleText.text = Utilities.ToSentenceCase(tournamentData.settings.name.ToString());

        // Only the "designer" type also turns on the progress bar.
        switch (tournamentData.settings.type)
        {
            case "regular" :
                {
                    blueRibbon.SetActive(true);
                    break;
                }
            case "designer" :
                {
                    purpleRibbon.SetActive(true);
                    tournamentProgressBar.SetActive(true);
                    break;
                }
            default :
                {
                    blueRibbon.SetActive(true);
                    break;
                }
        }

        // The first matching flag wins. If none of the three is true, the status keeps its default
        // value None. An ended tournament goes to HasDeterminedRanks when rank is 0 or more and to
        // ClaimPrize when rank is negative.
        if (tournamentData.IsTournamentOnGoing)
        {
            this.tournamentStatus = TournamentStatus.TournamentIsOnGoing;
        }
        else if (tournamentData.IsTournamentInCountdown)
        {
            this.tournamentStatus = TournamentStatus.TournamentIsInCountdown;
        }
        else if (tournamentData.IsTournamentEnded)
        {
            // UpdateTimer then reclassifies a rank of -1 as TournamentIsEnded on its first call,
            // which triggers one more UpdateView.
            if (tournamentData.myTournamentData.rank >= 0)
            {
                this.tournamentStatus = TournamentStatus.TournamentHasDeterminedRanks;
            }
            else
            {
                this.tournamentStatus = TournamentStatus.TournamentClaimPrize;
            }
        }

        // Drawing before the first timer tick avoids a one-second wait with an empty header.
        this.UpdateView ();
        this.UpdateTimer ();

        // DelayedCall with ignoreTimeScale true and SetUpdate(true) keeps ticking while the game
        // is paused. SetLoops(-1) repeats it forever, and the "WTournament" id is what OnDestroy
        // kills.
        DOVirtual.DelayedCall(1f, UpdateTimer, true).SetLoops(-1).SetId("WTournament").SetUpdate(true);

        // Subscribes to the "TournamentStart" notification topic each time the window is
        // initialised.
        Singleton<Core>.Instance.localNotificationManager.SubscribeTopic("TournamentStart");
    }

    /// <summary>
    /// Redraws only when the participant cap has been exceeded, so the enter button can switch to
    /// "FULL".
    /// </summary>
    private void OnTournamentParticipantChanged (TournamentData tournamentData)
    {
        if (tournamentData.IsMaxParticipantExceeded)
        {
            UpdateView();
        }
    }

    /// <summary>
    /// Runs once from InitWithData and then every second. In each state it calls UpdateView only
    /// when the stored status differs from the state it finds, then writes the header text and
    /// stores the new status. The status is updated after UpdateView, so UpdateView still sees the
    /// previous status during that redraw.
    /// </summary>
    private void UpdateTimer ()
    {
        TournamentData tournamentData = Singleton<Core>.Instance.tournamentManager.GetTournamentData (this.tournamentID);
        double timeLeft;
        if (tournamentData.IsTournamentOnGoing)
        {
            if (this.tournamentStatus != TournamentStatus.TournamentIsOnGoing)
            {
                // Unity overloads == for objects, so this is false once the component has been
                // destroyed, even though the tween may still call in.
                if (this != null)
                {
                    this.UpdateView ();
                }
            }

            timeLeft = tournamentData.TournamentTimeLeft;
            tournamentTimeText.text = Utilities.GetTranslationText("tournament_ends_in", "Tournament ends in") + " : " + Singleton<Core>.Instance.cooldownManager.GetCooldownTextFromTimeLeft(timeLeft, true);

            // Storing the status here means later ticks in the same state only refresh the time
            // text and do not rebuild the layout.
            this.tournamentStatus = TournamentStatus.TournamentIsOnGoing;
        }
        else if (tournamentData.IsTournamentInCountdown)
        {
            if (this.tournamentStatus != TournamentStatus.TournamentIsInCountdown)
            {
                if (this != null)
                {
                    this.UpdateView ();
                }
            }

            timeLeft = tournamentData.CountdownTournamentTimeLeft;
            tournamentTimeText.text = Utilities.GetTranslationText("tournament_starts_in", "Tournament starts in") + " : " + Singleton<Core>.Instance.cooldownManager.GetCooldownTextFromTimeLeft(timeLeft, true);

            this.tournamentStatus = TournamentStatus.TournamentIsInCountdown;
        }
        else if (tournamentData.IsTournamentEnded)
        {
            #region normal
            // A rank of -1 means results are still being processed: the window shows the over
            // message, sparkles and no reward particles.
            if (tournamentData.myTournamentData.rank == -1) // not yet determined
            {
                if (this.tournamentStatus != TournamentStatus.TournamentIsEnded)
                {
                    if (this != null)
                    {
                        this.UpdateView();
                    }
                }
                tournamentTimeText.text = Utilities.GetTranslationText("tournament_over", "This tournament is over!");
                this.tournamentStatus = TournamentStatus.TournamentIsEnded;

                sparklingPS.SetActive(true);
                rewardPS.SetActive(false);
            }
            else
            {
                // Reached only when InitWithData or an earlier tick has already set
                // HasDeterminedRanks; in that case the view is left as drawn and only the header
                // text is set.
                if (this.tournamentStatus == TournamentStatus.TournamentHasDeterminedRanks)
                {
                    if (this.tournamentStatus != TournamentStatus.TournamentHasDeterminedRanks)
                    {
                        if (this != null)
                        {
                            this.UpdateView();
                        }
                    }
                    tournamentTimeText.text = Utilities.GetTranslationText("tournament_over", "This tournament is over!");
                    this.tournamentStatus = TournamentStatus.TournamentHasDeterminedRanks;
                }
                else
                {
                    // Any other known rank moves to ClaimPrize, redrawing once on the first tick
                    // that sees it, and swaps the sparkle effect for the reward effect.
                    if (this.tournamentStatus != TournamentStatus.TournamentClaimPrize)
                    {
                        if (this != null)
                        {
                            this.UpdateView();
                        }
                    }
                    this.tournamentStatus = TournamentStatus.TournamentClaimPrize;
                    
                    sparklingPS.SetActive(false);
                    rewardPS.SetActive(true);
                }
            }
            #endregion
        }
    }

    /// <summary>
    /// Status derived from TournamentData by InitWithData and UpdateTimer. UpdateView reads it to
    /// decide whether the ended-with-ranks layout applies.
    /// </summary>
    private TournamentStatus tournamentStatus; 

    /// <summary>
    /// None is the default until InitWithData matches one of the tournament flags.
    /// </summary>
    private enum TournamentStatus
    {
        None,
        TournamentIsInCountdown,
        TournamentIsOnGoing,
        TournamentIsEnded,
        TournamentHasDeterminedRanks,
        TournamentClaimPrize
    }

    /// <summary>
    /// Rebuilds the whole layout from the current TournamentData. The ongoing-or-ranked branch
    /// shows either the join requirements (no room yet) or the leaderboard. The countdown branch
    /// shows the locked prize preview. The remaining branch covers ended tournaments, with a
    /// processing message when the rank is -1. Some paths start a fetch whose callback calls
    /// UpdateView again.
    /// </summary>
    private void UpdateView ()
    {

        TournamentData tournamentData = Singleton<Core>.Instance.tournamentManager.GetTournamentData (this.tournamentID);
        // Picks which background to show from the first prize tier. The last prize string
        // containing "gem" gives 0 and the last containing "money" gives 1. With neither, the
        // value stays 0, so a tier of ["100 money", "5 gem"] ends at 0 because the gem entry comes
        // last.
        int selectedGrandPrize = 0;
        
        for (int i = 0; i < tournamentData.settings.tournamentPrizes[0].prizes.Count; i++)
        {
            if (tournamentData.settings.tournamentPrizes[0].prizes[i].Contains("gem") == true)
            {
                selectedGrandPrize = 0;
            }
            else if (tournamentData.settings.tournamentPrizes[0].prizes[i].Contains("money") == true)
            {
                selectedGrandPrize = 1;
            }
        }

        limitedInfoGO.SetActive(false);
        // A maxParticipant of -1 means no cap. The slot counter is shown only for capped
        // tournaments the player has not joined, with its text hidden until the count arrives.
        if(tournamentData.settings.maxParticipant > -1 && !tournamentData.myTournamentData.hasJoined)
        {
            limitedInfoGO.SetActive(true);
            limitedInfoLoadingSpinner.isLoading = true;
            limitedInfoLoadingSpinner.gameObject.SetActive(true);
            limitedText.gameObject.SetActive(false);

            tournamentData.FetchParticipantsCount(delegate ()
            {
                // Shows remaining slots over the cap; for example, a cap of 100 and 37
                // participants display "63 / 100".
                limitedText.text = (tournamentData.settings.maxParticipant - tournamentData.TournamentParticipantCount) + " / " + tournamentData.settings.maxParticipant;
                limitedText.gameObject.SetActive(true);
                limitedInfoLoadingSpinner.isLoading = false;
                limitedInfoLoadingSpinner.gameObject.SetActive(false);
            });
        }

        // The ranked-ended case shares this branch so that it reuses the leaderboard layout,
        // including the claim button further down.
        if (tournamentData.IsTournamentOnGoing || this.tournamentStatus == TournamentStatus.TournamentHasDeterminedRanks)
        {
            lockIcon.gameObject.SetActive(false);
            prizesContainer.SetActive(false);
            closeButton.gameObject.SetActive(true);

            // An empty room together with any status other than HasDeterminedRanks is the
            // not-yet-joined state, which shows the requirement, the cost and the prize preview
            // instead of the leaderboard.
            if (string.IsNullOrEmpty(tournamentData.myTournamentData.room) && this.tournamentStatus != TournamentStatus.TournamentHasDeterminedRanks)
            {
                if (tournamentData.settings.progressRequiredToJoin > 0)
                {
                    boosterContainer.SetActive(true);
                    // The booster icon comes from the first condition of the first target
                    // requirement, looked up by name in the shared icons atlas.
                    boosterContainer.transform.Find("Icon BG/Booster").GetComponent<Image>().sprite = Singleton<Core>.Instance.iconsAtlas[tournamentData.settings.tournamentRequirements.tournamentTargetRequirements[0].conditions[0].GetTargetSprite()];
                }
                playerFirstRank.gameObject.SetActive (false);

                // Only the first condition of the first requirement drives the description text
                // and the target image. A Status without a case here leaves descText with whatever
                // it held before.
                Status targetRequirement = tournamentData.settings.tournamentRequirements.tournamentTargetRequirements[0].conditions[0].Status;
                switch (targetRequirement)
                {
                    case Status.generate_battery:
                        this.descText.text = string.Format (Utilities.GetTranslationText ("tournament_battery_requirement_text", "Create {0} batteries to participate in the Tournament"), tournamentData.settings.progressRequiredToJoin);
                        break;
                    case Status.generate_bomb:
                        this.descText.text = string.Format (Utilities.GetTranslationText ("tournament_bomb_requirement_text", "Create {0} bombs to participate in the Tournament"), tournamentData.settings.progressRequiredToJoin);
                        break;
                    case Status.generate_drill:
                        this.descText.text = string.Format (Utilities.GetTranslationText ("tournament_drill_requirement_text", "Create {0} drills to participate in the Tournament"), tournamentData.settings.progressRequiredToJoin);
                        break;
                    case Status.destroy_tile_red:
                        this.descText.text = string.Format (Utilities.GetTranslationText ("tournament_tile_red_requirement_text", "Destroy {0} red tiles to participate in the Tournament"), tournamentData.settings.progressRequiredToJoin);
                        break;
                    case Status.destroy_tile_yellow:
                        this.descText.text = string.Format (Utilities.GetTranslationText ("tournament_tile_yellow_requirement_text", "Destroy {0} yellow tiles to participate in the Tournament"), tournamentData.settings.progressRequiredToJoin);
                        break;
                    case Status.destroy_tile_blue:
                        this.descText.text = string.Format (Utilities.GetTranslationText ("tournament_tile_blue_requirement_text", "Destroy {0} blue tiles to participate in the Tournament"), tournamentData.settings.progressRequiredToJoin);
                        break;
                    case Status.destroy_tile_green:
                        this.descText.text = string.Format (Utilities.GetTranslationText ("tournament_tile_green_requirement_text", "Destroy {0} green tiles to participate in the Tournament"), tournamentData.settings.progressRequiredToJoin);
                        break;
                    case Status.destroy_tile_purple:
                        this.descText.text = string.Format (Utilities.GetTranslationText ("tournament_tile_purple_requirement_text", "Destroy {0} purple tiles to participate in the Tournament"), tournamentData.settings.progressRequiredToJoin);
                        break;
                    case Status.destroy_tile_cyan:
                        this.descText.text = string.Format (Utilities.GetTranslationText ("tournament_tile_cyan_requirement_text", "Destroy {0} cyan tiles to participate in the Tournament"), tournamentData.settings.progressRequiredToJoin);
                        break;
                    case Status.earn_points:
                        this.descText.text = string.Format (Utilities.GetTranslationText ("tournament_earn_points_requirement_text", "Win matches and earn {0} points to participate in the Tournament"), tournamentData.settings.progressRequiredToJoin);
                        break;
                }

                prizeBG.SetActive (true);
                descText.gameObject.SetActive (true);
                enterButton.gameObject.SetActive (true);

                // The enter button is grayed when progress is below the join minimum. The cost
                // check below can gray it as well.
                if (tournamentData.myTournamentData.progress < tournamentData.MinimumProgressToJoin)
                {
                    if(!this.isGrayscaleMode)
                    {
                        Utilities.AddGrayScaleToAllChild(enterButton.gameObject);
                    }
                }
                else if (this.isGrayscaleMode)
                {
                    Utilities.RemoveGrayScaleToAllChild(enterButton.gameObject);
                }

                TextMeshProUGUI enterButtonText = enterButton.GetComponentInChildren<TextMeshProUGUI>();
                // "FULL" takes priority in the label. The click handler rechecks the cap and shows
                // a tooltip instead of joining.
                enterButtonText.text = tournamentData.IsMaxParticipantExceeded ? "FULL" : "ENTER";
                if (tournamentData.settings.tournamentRequirements.CostData != null)
                {
                    RectTransform requirementCostButtonRT = this.enterButton.GetComponent<RectTransform>();
                    // Starts true and becomes false if any Money or Gem cost entry exceeds the
                    // player's coins or gems. Other cost types are not checked here.
                    this.hasEnoughItemRequirements = true;

                    foreach (RegularData data in tournamentData.settings.tournamentRequirements.CostData)
                    {
                        switch (data.type)
                        {
                            #region check requirement
                            case RegularType.Money:
                                if (SaveManager.playerData.privateData.totalCoins < data.amount)
                                {
                                    this.hasEnoughItemRequirements = false;
                                }
                                break;
                            case RegularType.Gem:
                                if (SaveManager.playerData.privateData.totalGems < data.amount)
                                {
                                    this.hasEnoughItemRequirements = false;
                                }
                                break;
                            default:
                                break;
                                #endregion
                        }
                    }

                    if (!this.hasEnoughItemRequirements)
                    {
                        if(!this.isGrayscaleMode)
                        {
                            Utilities.AddGrayScaleToAllChild(enterButton.gameObject);
                        }
                    }
                    else if (this.isGrayscaleMode)
                    {
                        Utilities.RemoveGrayScaleToAllChild(enterButton.gameObject);
                    }
                }

                if (tournamentData.settings.tournamentRequirements.CostData != null)
                {
                    // Only the first cost entry is shown, appended as its amount string followed
                    // by a TextMeshPro inline sprite tag named after that entry's texture.
                    enterButtonText.text += " - " + tournamentData.settings.tournamentRequirements.CostData[0].amountString + " <sprite name=\"" + tournamentData.settings.tournamentRequirements.CostData[0].texture + "\">";
                }

                this.tournamentTargetImage.gameObject.SetActive(true);
                this.tournamentTargetImage.sprite = this.tournamentTargetSprite[(int)targetRequirement];

                // Shows raw progress against the minimum, for example "30 / 60".
                this.requirementProgressText.text = tournamentData.myTournamentData.progress + " / " + tournamentData.MinimumProgressToJoin;

                loopVerticalScrollRect.gameObject.SetActive (false);
                grandPrize.SetActive (true);
                // Resets the prize panel to y 245 with the arrow unflipped; the grand_prize click
                // handler tests for exactly this y value to decide which way to slide.
                grandPrize.transform.Find("Rewards/Button/Arrow").GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                grandPrize.transform.Find("Rewards").GetComponent<RectTransform>().anchoredPosition = new Vector2(250, 245);
                if (!hasInitRewards)
                {
                    regularDatas = new List<RegularData>();
                    rewards = new List<TournamentReward.TournamentRewardPrize>();
                    sprites = new List<Sprite>();
                    amountStringList = new List<string>();

                    // Builds one reward entry per tier from tournamentPrizes[0..2], so the
                    // settings need at least three tiers. Fresh sprite and amount lists are
                    // created for each tier so that the tiers do not share list instances.
                    for (int i = 0; i < 3; i++)
                    {
                        regularDatas = Utilities.ParseRegular(tournamentData.settings.tournamentPrizes[i].prizes, ParseRegularFormat.NormalWithAmount);
                        sprites = new List<Sprite>();
                        amountStringList = new List<string>();
                        for (int j = 0; j < regularDatas.Count; j++)
                        {
                            sprites.Add(Singleton<Core>.Instance.iconsAtlas[regularDatas[j].texture]);
                            amountStringList.Add(regularDatas[j].amountString);
                        }
                        rewards.Add(new TournamentReward.TournamentRewardPrize { rewardCount = regularDatas.Count, sprList = sprites, amountList = amountStringList });
                    }
                    hasInitRewards = true;
                    grandPrize.GetComponent<TournamentReward>().InitRewardGrandPrize(rewards);
                }

                RectTransform requirementProgressFillParent = this.requirementProgressFill.parent.GetComponent<RectTransform>();
                // The fill width is progress divided by the minimum, times the parent's width. For
                // example, 30 of 60 inside a 400-wide parent gives a width of 200. Progress above
                // the minimum makes the fill wider than the parent.
                this.requirementProgressFill.sizeDelta = new Vector2(((float)tournamentData.myTournamentData.progress / (float)tournamentData.MinimumProgressToJoin) * requirementProgressFillParent.sizeDelta.x, this.requirementProgressFill.sizeDelta.y);
            }
            else
            {
                #region enter tournament, expired
                // Until this window has fetched data and the player is marked joined, only the
                // list area and the loading spinner are shown.
                if (!this.hasFetchedData || !tournamentData.myTournamentData.hasJoined)
                {
                    boosterContainer.SetActive(false);
                    prizeBG.SetActive(false);
                    descText.gameObject.SetActive(false);
                    enterButton.gameObject.SetActive(false);
                    this.tournamentTargetImage.gameObject.SetActive(false);
                    loopVerticalScrollRect.gameObject.SetActive(true);
                    grandPrize.SetActive(false);

                    playersDataFetchLoadingSpinner.isLoading = true;
                    playersDataFetchLoadingSpinner.gameObject.SetActive(true);
                    // Hides close while ranked results load, so the window can only be left after
                    // the claim path is shown.
                    if (this.tournamentStatus == TournamentStatus.TournamentHasDeterminedRanks)
                    {
                        closeButton.gameObject.SetActive(false);
                    }

                    // The callback sets hasFetchedData and calls UpdateView again, which takes the
                    // leaderboard path once hasJoined is true.
                    tournamentData.LoadMyProgressInThisTournament (delegate ()
                    {
                        this.hasFetchedData = true;
                        this.UpdateView ();

                        playersDataFetchLoadingSpinner.isLoading = false;
                        playersDataFetchLoadingSpinner.gameObject.SetActive(false);
                    });
                }
                else
                {
                    boosterContainer.SetActive(false);
                    descText.gameObject.SetActive(false);
                    enterButton.gameObject.SetActive(false);
                    this.tournamentTargetImage.gameObject.SetActive(false);
                    loopVerticalScrollRect.gameObject.SetActive(true);

                    // The list gets one fewer row than RoomParticipantCount and is shown alongside
                    // playerFirstRank, which is filled from firstRankTournamentData.
                    loopVerticalScrollRect.totalCount = tournamentData.RoomParticipantCount - 1;
                    loopVerticalScrollRect.RefillCells (0);

                    grandPrize.SetActive (false);
                    prizeBG.SetActive (false);

                    playerFirstRank.gameObject.SetActive (true);

                    // Both are coroutines on the row, started from this window so that they run on
                    // its MonoBehaviour.
                    StartCoroutine (playerFirstRank.UpdateView (-1, tournamentData.firstRankTournamentData));
                    StartCoroutine (playerFirstRank.UpdateRank (tournamentData.firstRankTournamentData));

                    // In the ranked-ended state the backgrounds are hidden, confetti plays for
                    // ranks 1 to 3, and claim replaces close.
                    if (this.tournamentStatus == TournamentStatus.TournamentHasDeterminedRanks)
                    {
                        tournamentBGGem.SetActive(false);
                        tournamentBGMoney.SetActive(false);
                        if (tournamentData.myTournamentData.rank == 1 || tournamentData.myTournamentData.rank == 2 || tournamentData.myTournamentData.rank == 3)
                        {
                            confetti.SetActive(true);
                        }

                        claimButton.gameObject.SetActive(true);
                        closeButton.gameObject.SetActive(false);
                    }
                }
                #endregion
            }
        }
        else if (tournamentData.IsTournamentInCountdown)
        {
            // Countdown layout: locked, the leaderboard hidden, and the grand prize panel shown
            // with its arrow flipped.
            closeButton.gameObject.SetActive(true);
            prizesContainer.SetActive(false);
            boosterContainer.SetActive(false);
            descText.text = Utilities.GetTranslationText ("tournament_countdown_text", "Join, Compete and win special prize in tournament!");
            descText.gameObject.SetActive (true);

            lockIcon.gameObject.SetActive (true);

            loopVerticalScrollRect.gameObject.SetActive (false);

            // selectedGrandPrize 0 shows the gem background and anything else shows the money one.
            if (selectedGrandPrize == 0)
            {
                tournamentBGGem.SetActive(true);
                tournamentBGMoney.SetActive(false);
            }
            else
            {
                tournamentBGMoney.SetActive(true);
                tournamentBGGem.SetActive(false);
            }
            grandPrize.SetActive (true);
            grandPrize.transform.Find("Rewards/Button/Arrow").GetComponent<RectTransform>().localScale = new Vector3(1, -1, 1);
            grandPrize.transform.Find("Rewards").GetComponent<RectTransform>().anchoredPosition = new Vector2(250, 245);

            // Same three-tier prize build as in the ongoing branch, using local lists; it is
            // skipped if an earlier UpdateView already built the panel.
            if (!hasInitRewards)
            {
                List<RegularData> regularDatas = new List<RegularData>();
                List<TournamentReward.TournamentRewardPrize> rewards = new List<TournamentReward.TournamentRewardPrize>();
                List<Sprite> sprites = new List<Sprite>();
                List<string> amountStringList = new List<string>();
                for (int i = 0; i < 3; i++)
                {
                    regularDatas = Utilities.ParseRegular(tournamentData.settings.tournamentPrizes[i].prizes, ParseRegularFormat.NormalWithAmount);
                    sprites = new List<Sprite>();
                    amountStringList = new List<string>();
                    for (int j = 0; j < regularDatas.Count; j++)
                    {
                        sprites.Add(Singleton<Core>.Instance.iconsAtlas[regularDatas[j].texture]);
                        amountStringList.Add(regularDatas[j].amountString);
                    }
                    rewards.Add(new TournamentReward.TournamentRewardPrize { rewardCount = regularDatas.Count, sprList = sprites, amountList = amountStringList });
                }
                hasInitRewards = true;
                grandPrize.GetComponent<TournamentReward>().InitRewardGrandPrize(rewards);
            }

            sparklingPS.SetActive (true);
            this.tournamentTargetImage.gameObject.SetActive(false);
        }
        else
        {
            #region claim prize
            loopVerticalScrollRect.gameObject.SetActive (false);
            this.tournamentTargetImage.gameObject.SetActive(false);

            // A rank of -1 shows the processing message with close enabled. Any other rank goes to
            // the claim layout, which hides close and loads data first like the ongoing branch.
            if (tournamentData.myTournamentData.rank == -1) // not yet determined
            {
                this.closeButton.gameObject.SetActive(true);
                if (selectedGrandPrize == 0)
                {
                    tournamentBGGem.SetActive(true);
                    tournamentBGMoney.SetActive(false);
                }
                else
                {
                    tournamentBGMoney.SetActive(true);
                    tournamentBGGem.SetActive(false);
                }
                grandPrize.SetActive (true);
                grandPrize.transform.Find("Rewards/Button/Arrow").GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                grandPrize.transform.Find("Rewards").GetComponent<RectTransform>().anchoredPosition = new Vector2(250, 245);

                if (!hasInitRewards)
                {
                    List<RegularData> regularDatas = new List<RegularData>();
                    List<TournamentReward.TournamentRewardPrize> rewards = new List<TournamentReward.TournamentRewardPrize>();
                    List<Sprite> sprites = new List<Sprite>();
                    List<string> amountStringList = new List<string>();
                    for (int i = 0; i < 3; i++)
                    {
                        regularDatas = Utilities.ParseRegular(tournamentData.settings.tournamentPrizes[i].prizes, ParseRegularFormat.NormalWithAmount);
                        sprites = new List<Sprite>();
                        amountStringList = new List<string>();
                        for (int j = 0; j < regularDatas.Count; j++)
                        {
                            sprites.Add(Singleton<Core>.Instance.iconsAtlas[regularDatas[j].texture]);
                            amountStringList.Add(regularDatas[j].amountString);
                        }
                        rewards.Add(new TournamentReward.TournamentRewardPrize { rewardCount = regularDatas.Count, sprList = sprites, amountList = amountStringList });
                    }
                    hasInitRewards = true;
                    grandPrize.GetComponent<TournamentReward>().InitRewardGrandPrize(rewards);
                }
                
                sparklingPS.SetActive (true);
                claimButton.gameObject.SetActive (false);

                lockIcon.gameObject.SetActive (false);
                enterButton.gameObject.SetActive (false);
                descText.gameObject.SetActive (true);
                // Zeroes the x offset and centers the text so that the processing message sits in
                // the middle of the window.
                descText.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2 (0, descText.gameObject.GetComponent<RectTransform>().anchoredPosition.y);
                descText.alignment = TextAlignmentOptions.Center;
                descText.text = Utilities.GetTranslationText("determining_tournament_rank", "We will need a moment to process the results. Thank you!");
                boosterContainer.SetActive(false);
                prizesContainer.SetActive(false);
                playerFirstRank.gameObject.SetActive (false);
            }
            else
            {
                // Close stays hidden for the whole claim path, so the player leaves through the
                // claim button.
                closeButton.gameObject.SetActive(false);
                #region claim prize, expired
                if (!this.hasFetchedData || !tournamentData.myTournamentData.hasJoined)
                {
                    boosterContainer.SetActive(false);
                    prizeBG.SetActive(false);
                    descText.gameObject.SetActive(false);
                    enterButton.gameObject.SetActive(false);
                    this.tournamentTargetImage.gameObject.SetActive(false);
                    loopVerticalScrollRect.gameObject.SetActive(true);
                    grandPrize.SetActive(false);

                    playersDataFetchLoadingSpinner.isLoading = true;
                    playersDataFetchLoadingSpinner.gameObject.SetActive(true);

                    // Same reload-then-redraw pattern as the ongoing branch; the claim button is
                    // shown only after this has completed and the player is marked joined.
                    tournamentData.LoadMyProgressInThisTournament (delegate ()
                    {
                        this.hasFetchedData = true;
                        this.UpdateView ();

                        playersDataFetchLoadingSpinner.isLoading = false;
                        playersDataFetchLoadingSpinner.gameObject.SetActive(false);
                    });
                }
                else
                {
                    boosterContainer.SetActive(false);
                    descText.gameObject.SetActive(false);
                    enterButton.gameObject.SetActive(false);
                    this.tournamentTargetImage.gameObject.SetActive(false);
                    loopVerticalScrollRect.gameObject.SetActive(true);

                    // The leaderboard is built the same way as in the ongoing branch; confetti
                    // again covers ranks 1 to 3.
                    loopVerticalScrollRect.totalCount = tournamentData.RoomParticipantCount - 1;
                    loopVerticalScrollRect.RefillCells (0);

                    grandPrize.SetActive (false);
                    prizeBG.SetActive (false);

                    playerFirstRank.gameObject.SetActive (true);

                    StartCoroutine (playerFirstRank.UpdateView (-1, tournamentData.firstRankTournamentData));
                    StartCoroutine (playerFirstRank.UpdateRank (tournamentData.firstRankTournamentData));

                    tournamentBGGem.SetActive(false);
                    tournamentBGMoney.SetActive(false);
                    if (tournamentData.myTournamentData.rank == 1 || tournamentData.myTournamentData.rank == 2 || tournamentData.myTournamentData.rank == 3)
                    {
                        confetti.SetActive(true);
                    }
                    claimButton.gameObject.SetActive(true);
                }
                #endregion
            }
            #endregion
        }
    }

    /// <summary>
    /// Redraws on room changes unless the component is already destroyed; the index argument is
    /// ignored.
    /// </summary>
    private void OnRoomParticipantChanged (int index)
    {
        if (this != null)
        {
            this.UpdateView ();
        }
    }

    /// <summary>
    /// While the app is quitting it returns early and skips all cleanup. Otherwise it hides any
    /// tooltip and kills the timer loop and the tweens with the "tournament_prize_light" id.
    /// </summary>
    private void OnDestroy ()
    {
        if (Core.isQuitting){
            return;
        }
        if (Singleton<Core>.Instance.tooltipManager.IsShowing)
        {
            Singleton<Core>.Instance.tooltipManager.HideTooltipImmediately();
        }

        DOTween.Kill ("WTournament");
        DOTween.Kill ("tournament_prize_light");

        // Removes the join listener in case the window is destroyed before the join callback runs;
        // removing a handler that was never added has no effect.
        TournamentData tournamentData = Singleton<Core>.Instance.tournamentManager.GetTournamentData (this.tournamentID);
        if (tournamentData != null)
        {
            tournamentData.TournamentUserDataFetched -= this.OnTournamentDataFetched;
        }
    }

    /// <summary>
    /// Set while a join is in flight. It blocks repeat enter clicks and the close button until the
    /// join request returns or is abandoned.
    /// </summary>
    private bool isEnteringTournament;
    /// <summary>
    /// Entry point for the window's buttons, keyed by a string name. Unknown names do nothing
    /// except hide a showing tooltip.
    /// </summary>
    public void OnButtonClick (string name)
    {
        if (Singleton<Core>.Instance.tooltipManager.IsShowing)
        {
            Singleton<Core>.Instance.tooltipManager.HideTooltipImmediately();
        }

        TournamentData tournamentData = Singleton<Core>.Instance.tournamentManager.GetTournamentData (this.tournamentID);
        switch (name)
        {
            case "enter" :
                // Amazon builds read remote setting keys with the "_amazon" suffix.
                string platform = "";
                if(Settings.targetPlatform == TargetPlatform.Amazon)
                {
                    platform = "_amazon";
                }

                // Version strings are parsed with System.Version, which throws if a value is not
                // in dotted-number form.
                System.Version currentVersion = new System.Version(Singleton<Core>.Instance.remoteSettingsController.GetStringValue("current_version"+platform, Application.version));
                System.Version minimumTournamentVersion = new System.Version(Singleton<Core>.Instance.remoteSettingsController.GetStringValue("min_tournament_version" + platform, Application.version));
                Debug.Log("Current:"+ Application.version.ToString() + ";Minimum:" + minimumTournamentVersion.ToString());
                // Compares the remote minimum with the running app version. For example, a minimum
                // of 2.3.0 against an app at 2.2.5 gives a positive result and opens the update
                // window instead of joining.
                int result = minimumTournamentVersion.CompareTo(new System.Version(Application.version));

                if (result > 0)
                {
                    WUpdateApp wUpdateApp = Instantiate(Resources.Load<WUpdateApp>("Windows/AllScene/WUpdateApp"));
                    WindowController updateWindowController = wUpdateApp.GetComponent<WindowController>();
                    Singleton<Core>.Instance.windowManager.ShowWindow(updateWindowController, new Vector2());
                    wUpdateApp.UpdateText(Lean.Localization.LeanLocalization.GetTranslationText("newest_version_tournament"));
                }
                else
                {
                    // Each tooltip is anchored at the button's position plus one scaled button
                    // height, with the arrow pointing down at the button.
                    if (tournamentData.IsMaxParticipantExceeded)
                    {
                        RectTransform clickPos = enterButton.GetComponent<RectTransform>();
                        Singleton<Core>.Instance.tooltipManager.ShowTooltip(string.Empty, Utilities.GetTranslationText("tournament_already_full", "Tournament already full"), new Vector2(clickPos.position.x, clickPos.position.y + clickPos.rect.height * clickPos.lossyScale.y), TooltipArrow.BOTTOM, 300, 0.5f, 4);

                        UpdateView();
                        return;
                    }

                    // Checked before the cost, so a player short on progress is never charged.
                    if (tournamentData.myTournamentData.progress < tournamentData.MinimumProgressToJoin)
                    {
                        RectTransform clickPos = enterButton.GetComponent<RectTransform>();
                        Singleton<Core>.Instance.tooltipManager.ShowTooltip(string.Empty, Utilities.GetTranslationText("complete_tournament_requirement", "Please complete tournament requirement"), new Vector2(clickPos.position.x, clickPos.position.y + clickPos.rect.height * clickPos.lossyScale.y), TooltipArrow.BOTTOM, 300, 0.5f, 4);
                        return;
                    }

                    // The flag is tested here, after the tooltip checks, so a second click while a
                    // join is pending returns silently.
                    if (this.isEnteringTournament)
                    {
                        return;
                    }

                    // Uses hasEnoughItemRequirements as computed by the last UpdateView. If the
                    // cost can be paid it is deducted now, before the server request; the failure
                    // paths below add it back.
                    if (tournamentData.settings.tournamentRequirements.CostData != null)
                    {
                        RectTransform clickPos = enterButton.GetComponent<RectTransform>();

                        if (!this.hasEnoughItemRequirements)
                        {
                            Singleton<Core>.Instance.tooltipManager.ShowTooltip(string.Empty, Utilities.GetTranslationText("complete_tournament_requirement_cost", "You don't have enough requirements item to join"), new Vector2(clickPos.position.x, clickPos.position.y + clickPos.rect.height * clickPos.lossyScale.y), TooltipArrow.BOTTOM, 300, 0.5f, 4);

                            return;
                        }
                        else
                        {
                            Utilities.SubtractRegular(tournamentData.settings.tournamentRequirements.CostData);
                        }
                    }

                    // Shows the spinner in place of the button label until the join callback or
                    // the full-room path restores it.
                    this.isEnteringTournament = true;
                    enterLoadingSpinner.gameObject.SetActive(true);
                    this.enterLoadingSpinner.isLoading = true;
                    enterButton.GetComponentInChildren<TextMeshProUGUI>(true).gameObject.SetActive(false);

                    // The join request is sent only when the player has no room yet. It first
                    // refetches the participant count and joins only if the cap is still not
                    // exceeded.
                    if (string.IsNullOrEmpty(tournamentData.myTournamentData.room))
                    {
                        // fetch participants count again if not in any room for maximum parti precheck
                        tournamentData.FetchTournamentParticipantsCount(delegate ()
                        {
                            //if still not exceeded then join
                            if (!tournamentData.IsMaxParticipantExceeded)
                            {
                                //Join Tournament
                                tournamentData.TournamentUserDataFetched += this.OnTournamentDataFetched;
                                // Listens for TournamentUserDataFetched before the request so that
                                // OnTournamentDataFetched can redraw once the user data arrives.
                                FirebaseManager.Instance.JoinTournament(this.tournamentID, (WebRequestResponse<UserTournamentData> webReq) =>
                                {
                                    // Room bands are 50 levels wide. For example, level 137 gives
                                    // band 2 and "100-149". With a limit of 300, level 320 gives
                                    // "250-*", because the start is capped at limit minus 50 and
                                    // bands at or past the limit end in "*".
                                    int roomNum = Mathf.RoundToInt(Mathf.Floor(SaveManager.playerData.publicData.currentLevelPlayed / 50));
                                    string roomString = Mathf.Min(Singleton<Core>.Instance.tournamentManager.tournamentLevelLimit - 50, roomNum * 50)
                                        + "-" + (roomNum * 50 >= Singleton<Core>.Instance.tournamentManager.tournamentLevelLimit ? "*" : (roomNum * 50 + 49) + "");

                                    // The entering flag and the spinner are reset before checking
                                    // success, so both outcomes re-enable the button.
                                    this.isEnteringTournament = false;
                                    this.enterLoadingSpinner.gameObject.SetActive(false);
                                    this.enterLoadingSpinner.isLoading = false;
                                    enterButton.GetComponentInChildren<TextMeshProUGUI>(true).gameObject.SetActive(true);
                                    if (webReq.success)
                                    {
                                        Debug.Log("Join Tournament Success");
                                        // Grants the regular item parsed from the literal "30
                                        // infinite_life" on a successful join.
                                        Utilities.AddRegular(Utilities.ParseRegular("30 infinite_life", ParseRegularFormat.NormalWithAmount), true, new Vector2());

                                        // The server response replaces the local player data, then
                                        // the user id and hasJoined are filled in locally.
                                        tournamentData.myTournamentData = webReq.data;
                                        tournamentData.myTournamentData.userId = FirebaseManager.Instance.Auth.GetFirebaseUser().UserId;
                                        tournamentData.UpdateMyTournamentPlayerData("hasJoined", true);

                                        // When the join requirement's target differs from the
                                        // scoring target, progress made to qualify does not carry
                                        // over. It is reset to 0 locally and at the room path
                                        // built from roomString and the room id.
                                        if(tournamentData.settings.tournamentRequirements.tournamentTargetRequirements[0].conditions[0].target != tournamentData.settings.targets[0].conditions[0].target)
                                        {
                                            tournamentData.myTournamentData.progress = 0;
                                            tournamentData.UpdateMyTournamentPlayerData("progress", 0);
                                            FirebaseManager.Instance.UpdateData(new Dictionary<string, object>() { { "tournament/" + tournamentData.settings.id + "/rooms//" + roomString + "/roomIds/" + tournamentData.myTournamentData.room + "/players/" + tournamentData.myTournamentData.userId + "/progress/", 0 } });
                                        }
                                        // For tournaments flagged to save, the id is added to the
                                        // local participation dictionary once and mirrored to the
                                        // player's public data.
                                        if(tournamentData.settings.saveToPlayerData)
                                        {
                                            if (!SaveManager.playerData.publicData.tournamentParticipated.ContainsKey(tournamentData.settings.id))
                                            {
                                                SaveManager.playerData.publicData.tournamentParticipated.Add(tournamentData.settings.id, 1);
                                            }

                                            FirebaseManager.Instance.UpdatePlayerData(new Dictionary<string, object>() { { "public/h/" + tournamentData.settings.id, 1 } }, null, true, true);
                                        }

                                        this.UpdateView();

                                        WrapperClass.LogEvent("Join Tournament");
                                        // The rank topic is the room id with "|" removed, followed
                                        // by "-" and the current language code.
                                        Singleton<Core>.Instance.localNotificationManager.SubscribeTopic("TournamentRank", tournamentData.myTournamentData.room.Replace("|", string.Empty) + "-" + Lean.Localization.LeanLocalization.CurrentLanguage);
                                    }
                                    else
                                    {
                                        // When the join fails, any cost deducted above is returned
                                        // before the error window is shown.
                                        if (tournamentData.settings.tournamentRequirements.CostData != null)
                                        {
                                            Utilities.AddRegular(tournamentData.settings.tournamentRequirements.CostData, true, new Vector2());
                                        }
                                        // else show error message window
                                        Singleton<Core>.Instance.windowManager.ShowInfo(webReq.message, Utilities.GetTranslationText("fail_join_tournament", "Fail to join tournament"), null);
                                    }
                                });
                            }
                            else
                            {
                                // If the room became full between the click and the recount, the
                                // cost is refunded and the tournament data is reloaded before
                                // redrawing.
                                this.isEnteringTournament = false;
                                this.enterLoadingSpinner.gameObject.SetActive(false);
                                this.enterLoadingSpinner.isLoading = false;
                                enterButton.GetComponentInChildren<TextMeshProUGUI>(true).gameObject.SetActive(true);
                                if (tournamentData.settings.tournamentRequirements.CostData != null)
                                {
                                    Utilities.AddRegular(tournamentData.settings.tournamentRequirements.CostData, true, new Vector2());
                                }
                                // else update the UI (as in the UI is not up to date to true error)
                                tournamentData.LoadMyProgressInThisTournament(delegate () {
                                    this.UpdateView();
                                });
                            }
                        });
                    }
                }
                break;
            case "claim" :
                // Takes the prizes of the first tier whose range contains the player's rank. If no
                // tier matches, the list stays empty and claiming grants nothing.
                Dictionary<string, object> claimPrizeAddress = new Dictionary<string, object> ();
                List<RegularData> rewards = new List<RegularData>();
                for (int i=0; i<tournamentData.settings.tournamentPrizes.Count; i++)
                {
                    if (tournamentData.settings.tournamentPrizes[i].IsPrizeInRange(tournamentData.myTournamentData.rank))
                    {
                        rewards = Utilities.ParseRegular(tournamentData.settings.tournamentPrizes[i].prizes, ParseRegularFormat.NormalWithAmount);
                        break;
                    }
                }

                claimLoadingSpinner.gameObject.SetActive(true);
                this.claimLoadingSpinner.isLoading = true;
                claimButton.GetComponentInChildren<TextMeshProUGUI>(true).gameObject.SetActive(false);

                // For ranks 1 to 3, the win counter at index rank minus 1 is incremented and
                // saved. For example, rank 2 updates index 1 locally and at "private/k/1". This
                // runs before the claim write and does not depend on its result.
                if (tournamentData.myTournamentData.rank == 1 || tournamentData.myTournamentData.rank == 2 || tournamentData.myTournamentData.rank == 3)
                {
                    SaveManager.playerData.privateData.tournamentWinningCounts[tournamentData.myTournamentData.rank - 1]++;
                    SaveManager.SaveGame(true, false, true);

                    FirebaseManager.Instance.UpdatePlayerData(new Dictionary<string, object> { { "private/k/" + (tournamentData.myTournamentData.rank - 1), SaveManager.playerData.privateData.tournamentWinningCounts[tournamentData.myTournamentData.rank - 1] } }, null, false, true);
                }

                string userId = FirebaseManager.Instance.Auth.GetFirebaseUser().UserId;
                // Marks the claim under the tournament's players node for the signed-in user.
                claimPrizeAddress.Add ("tournament/" + this.tournamentID + "/players/" + userId + "/hasClaimed", true);
                FirebaseManager.Instance.UpdateData (claimPrizeAddress, delegate (AggregateException ag)
                {
                    claimButton.GetComponentInChildren<TextMeshProUGUI>(true).gameObject.SetActive(true);
                    claimLoadingSpinner.gameObject.SetActive(false);
                    this.claimLoadingSpinner.isLoading = false;

                    // A null exception means the write succeeded. Only then are rewards granted,
                    // the window closed, the room topic unsubscribed and the tournament data
                    // removed; on failure only the spinner and label are restored.
                    if (ag == null)
                    {               
                        Utilities.AddRegular (rewards, true, new Vector2());
                        this.GetComponent<WindowController> ().CloseWindow ();
                        Singleton<Core>.Instance.localNotificationManager.UnsubscribeTopic(string.Empty + tournamentData.myTournamentData.room);
                        Singleton<Core>.Instance.tournamentManager.RemoveTournamentData (tournamentData);
                    }
                });

                // Logged when the claim is sent, not when the write completes.
                WrapperClass.LogEvent("Claim Tournament Reward");
                break;
            case "share":
                // Takes a screenshot first; the callback receives the file path to share.
                Singleton<Core>.Instance.screenshot.TakeScreenshot(
                    (string path) =>
                    {
                        if (UniAndroidPermission.IsPermitted(AndroidPermission.WRITE_EXTERNAL_STORAGE))
                        {
                            string textToShare = LeanLocalization.GetTranslationText("tournament_share_message");

                            // The invite URL is cached in a static field, so it is generated only
                            // the first time and reused by later shares.
                            if (string.IsNullOrEmpty(FirebaseManager.inviteURL))
                            {
                                FirebaseManager.Instance.GenerateInvitationURI(delegate (string generatedURL)
                                {
                                    Debug.Log(generatedURL);
                                    FirebaseManager.inviteURL = generatedURL;

                                    Singleton<Core>.Instance.screenshot.SaveScreenshot(delegate
                                    {
                                        this.GetComponent<ShareApp>().ShareImage(path, Application.productName, textToShare + FirebaseManager.inviteURL);

                                    });
                                });
                            }
                            else
                            {
                                Singleton<Core>.Instance.screenshot.SaveScreenshot(delegate
                                {
                                    this.GetComponent<ShareApp>().ShareImage(path, Application.productName, textToShare + FirebaseManager.inviteURL);
                                });
                            }
                        }
                        else
                        {
                            // Without storage permission it asks for it. The callback queues a
                            // full rerun of the share case on the Unity main thread, which takes a
                            // new screenshot and checks the permission again.
                            UniAndroidPermission.RequestPermission(AndroidPermission.WRITE_EXTERNAL_STORAGE, delegate {

                                UnityMainThreadDispatcher.Instance().Enqueue(delegate {

                                    OnButtonClick("share");

                                });
                            });
                        }
                    }
                );
                break;
            case "grand_prize":
                Vector2 grandPrizeAnchorPos = grandPrize.transform.Find("Rewards").GetComponent<RectTransform>().anchoredPosition;

                // Exact comparison with 245, the position the views set. At 245 the panel slides
                // to -300 and the arrow is unflipped. At any other y, including partway through a
                // slide, it slides back to 245 with the arrow flipped.
                if (grandPrizeAnchorPos.y == 245)
                {
                    grandPrize.transform.Find("Rewards").GetComponent<RectTransform>().DOAnchorPosY(-300,0.5f, false);
                    grandPrize.transform.Find("Rewards/Button/Arrow").GetComponent<RectTransform>().localScale = new Vector3(1,1,1);
                }
                else
                {
                    grandPrize.transform.Find("Rewards").GetComponent<RectTransform>().DOAnchorPosY(245, 0.5f, false);
                    grandPrize.transform.Find("Rewards/Button/Arrow").GetComponent<RectTransform>().localScale = new Vector3(1, -1, 1);
                }

                break;
            case "close":
                // Closing is blocked while a join request is in flight, so its callback does not
                // run against a closed window.
                if(this.isEnteringTournament)
                {
                    return;
                }
                Singleton<Core>.Instance.windowManager.CloseActiveWindow();
                break;
        }
    }

    /// <summary>
    /// One-shot handler: it unsubscribes itself before redrawing, so each join adds at most one
    /// redraw from this event.
    /// </summary>
    private void OnTournamentDataFetched (TournamentData tournamentData)
    {
        tournamentData.TournamentUserDataFetched -= this.OnTournamentDataFetched;
        this.UpdateView ();
    }
}
