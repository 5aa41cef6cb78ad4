/*
 * Runs the level-of-the-day window. Start marks the level type, picks the client portrait, clones
 * three lose markers and one reward entry per reward from template children, then calls UpdateView
 * once a second. UpdateView starts a new event day when the saved start date is on an earlier
 * server day. It then sets the lock, the play button sprites, the recharge cost and the status
 * text from the event status and its complete or failed state. UpdateLoseIndicator fills one
 * marker per recorded loss. OnButtonClick handles play, which is either a gem-paid reset after a
 * failure or a move to the booster window, and the cheat steps through level elements, wrapping at
 * the session count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using FirebaseBackend;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Google2u;

public class WLevelOfTheDay : WindowBase
{
    /// <summary>
    /// Gem price for clearing the lose counter after the event is failed; shown on the recharge
    /// label and charged in OnButtonClick.
    /// </summary>
    private const int RESET_GEM = 50;

    private List<BoosterDataRow> selectedBoosters = new List<BoosterDataRow>();

    /// <summary>
    /// Cloned three times in Start and then destroyed, so this field is null for the rest of the
    /// window's life.
    /// </summary>
    public RectTransform loseIndicatorTemplate;
    /// <summary>
    /// Cloned once per entry in rewardsList and then destroyed; each clone must have
    /// "transform/Icon" and "transform/text" children.
    /// </summary>
    public RectTransform rewardItemTemplate;

    public TextMeshProUGUI timeLeftText;

    public GameObject rechargeInfo;
    public TextMeshProUGUI rechargeCostText;

    public Button playButton;

    public Image characterImage;
    public Image lockIcon;

    private List<RectTransform> boosterItems = new List<RectTransform>();
    /// <summary>
    /// The clones made from loseIndicatorTemplate; marker i counts as lost when i is below the lose
    /// count, and each one needs "Image" and "ImageAnim" children.
    /// </summary>
    private List<Transform> loseIconList = new List<Transform>();

    /// <summary>
    /// When true, the newest lost marker plays LoseAnim instead of switching at once; Start sets it
    /// once the player has played an event game.
    /// </summary>
    public bool useLoseAnim;

    #region CHEAT
    public TextMeshProUGUI cheatElementText;
    #endregion

    private void Start()
    {
        // Set before anything else, so whatever reads CurrentLevelType after this window sees the
        // level-of-the-day mode.
        LevelData.Instance.CurrentLevelType = GameDetails.LevelType.LevelOfTheDay;

        SetCharacterImage();

        if (SaveManager.playerData.privateData.levelofthedayHasPlayedGame)
            this.useLoseAnim = true;

        // Exactly three markers are made, and UpdateLoseIndicator loops only over these, so at
        // most three losses can be shown.
        foreach(int i in Enumerable.Range(0,3))
        {
            var icon = Instantiate(loseIndicatorTemplate.gameObject, loseIndicatorTemplate.transform.parent);
            loseIconList.Add(icon.transform);
        }
        // The template is removed after cloning so it does not show up as a fourth marker; the
        // clones already share its parent.
        DestroyImmediate(this.loseIndicatorTemplate.gameObject);

        for (var i = 0; i < LevelOfTheDay.Instance.rewardsList.Count; i++)
        {
            var reward = LevelOfTheDay.Instance.rewardsList[i];
            Debug.LogWarning("reward name: " + reward.texture);

            // Each clone is placed under the template's parent, so the rewards keep the list order
            // and layout.
            var item = GameObject.Instantiate(this.rewardItemTemplate.gameObject, this.rewardItemTemplate.transform.parent);
            item.transform.Find("transform/Icon").GetComponent<Image>().sprite = Core.Instance.iconsAtlas[reward.texture];
            item.transform.Find("transform/text").GetComponent<TextMeshProUGUI>().text = reward.amountString;
        }
        DestroyImmediate(this.rewardItemTemplate.gameObject);

        // Invoked by method name with zero delay, so UpdateView runs right away and then every
        // second; renaming UpdateView breaks this silently.
        this.InvokeRepeating("UpdateView", 0f, 1f);

        // Runs after the markers exist; the animation branch depends on useLoseAnim, which was set
        // above.
        this.UpdateLoseIndicator();

        #region CHEAT
        // The cheat panel is the label's parent, and it is shown only when Settings.cheatActivate
        // is on.
        this.cheatElementText.transform.parent.gameObject.SetActive(Settings.cheatActivate);
        this.cheatElementText.text = LevelOfTheDay.Instance.currentLevelElement.ToString();
        #endregion
    }

    void SetCharacterImage()
    {
        // Looks up the room row whose _RoomIdx matches the player's current room; its
        // _ClientSprite names the portrait.
        var room = ClientRoomData.Instance.AllRows.Find(x => x._RoomIdx == SaveManager.playerData.publicData.currentRoom);
        // Rooms below 3 load the sprite from Resources under AllScene/Character; other rooms read
        // it from the preloaded ClientSprites collection.
        if (SaveManager.playerData.publicData.currentRoom < 3) // ada di game
            characterImage.sprite = Resources.Load<Sprite>("AllScene/Character/" + room._ClientSprite);
        else
            characterImage.sprite = ClientRoomData.Instance.ClientSprites[room._ClientSprite];

        var imgRect = characterImage.GetComponent<RectTransform>();
        // Both anchors go to the parent's bottom-left corner and the pivot to bottom-centre, so
        // the portrait stands on its bottom edge at its anchored position.
        imgRect.anchorMax = new Vector2(.0f, .0f);
        imgRect.anchorMin = new Vector2(.0f, .0f);
        imgRect.pivot = new Vector2(.5f, .0f);
    }

    public override void OnWindowClosed()
    {
        // The portrait is destroyed first, and then the decor scene's UI is tweened back in
        // through the controller on the GameController-tagged object.
        DestroyImmediate(this.characterImage.gameObject);
        var decorController = GameObject.FindGameObjectWithTag("GameController").GetComponent<DecorSceneController>();
        if (decorController != null)
            decorController.TweenInAllUI();
    }

    void UpdateLoseIndicator()
    {
        for (var i = 0; i < this.loseIconList.Count; i++)
        {
            // Every marker starts as the empty sprite; only the markers for losses already
            // recorded are switched below.
            var sprite = Core.Instance.windowAtlas["lose_empty_icon"];
            // With a lose count of 2, markers 0 and 1 are filled and marker 2 stays empty; with
            // useLoseAnim on, marker 1 keeps the empty sprite until its animation ends.
            if (i < LevelOfTheDay.Instance.GetLevelLoseCount())
            {
                if (this.useLoseAnim && i == LevelOfTheDay.Instance.GetLevelLoseCount() - 1)
                {
                    StartCoroutine(LoseAnim(this.loseIconList[i].Find("ImageAnim"), () => {
                        // The callback reads the lose count again when the tween finishes, so it
                        // fills the marker that matches the count at that time.
                        this.loseIconList[LevelOfTheDay.Instance.GetLevelLoseCount() - 1].Find("Image").GetComponent<Image>().sprite = Core.Instance.windowAtlas["lose_icon"];
                        return;
                    }));
                }
                else
                {
                    sprite = Core.Instance.windowAtlas["lose_icon"];
                }
            }
            // This runs for every marker, including the animated one, which is why that marker
            // shows empty until the callback swaps it.
            loseIconList[i].Find("Image").GetComponent<Image>().sprite = sprite;
        }
    }

    /// <summary>
    /// Waits 0.8 s, then shows the overlay at 1.6x scale and fades it in over 0.5 s. After another
    /// 0.4 s it shrinks the overlay to 1x with OutBack over 0.5 s, runs onComplete and hides the
    /// overlay again.
    /// </summary>
    IEnumerator LoseAnim(Transform tr, Action onComplete = null)
    {
        yield return new WaitForSeconds(0.8f);
        tr.gameObject.SetActive(true);
        tr.localScale = new Vector3(1.6f, 1.6f, 1f);
        tr.GetComponent<Image>().DOFade(1f, 0.5f);
        yield return new WaitForSeconds(0.4f);
        tr.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).OnComplete(() =>
        {
            if (onComplete != null)
                onComplete();
            tr.gameObject.SetActive(false);
        });

    }

    void UpdateView()
    {
        // Resets only when the saved start falls on a different calendar day and is earlier than
        // server time. For example, a start at 23:00 followed by a server time of 00:01 the next
        // day stores the new time and calls ResetEvent. A start date later than the server time
        // never triggers a reset.
        if (SaveManager.playerData.privateData.levelofthedayStartEventDate.Date != Core.Instance.timeManager.serverTime.Date && SaveManager.playerData.privateData.levelofthedayStartEventDate < Core.Instance.timeManager.serverTime)
        {
            SaveManager.playerData.privateData.levelofthedayStartEventDate = Core.Instance.timeManager.serverTime;
            LevelOfTheDay.Instance.ResetEvent();
        }

        // spriteState is a struct, so a copy is edited and then assigned back to the button.
        var state = playButton.spriteState;
        // The default look is icon_bg; only the playable, unfinished branch below swaps in the
        // hard button sprites.
        state.pressedSprite = Core.Instance.windowAtlas["icon_bg"];
        playButton.spriteState = state;
        playButton.image.sprite = Core.Instance.windowAtlas["icon_bg"];

        // The lock shows unless the event is OnProgress and not complete. A failed run stays
        // unlocked so that play can pay for the reset, and interactable simply mirrors the lock.
        lockIcon.gameObject.SetActive(!(LevelOfTheDay.Instance.currentActiveEvent.Status == EventStatus.OnProgress && !LevelOfTheDay.Instance.IsComplete()));
        playButton.interactable = !lockIcon.gameObject.activeSelf;

        // Hidden on each tick, then shown again only in the failed branch.
        rechargeCostText.gameObject.SetActive(false);
        rechargeInfo.SetActive(false);

        if (LevelOfTheDay.Instance.currentActiveEvent.Status == EventStatus.OnProgress)
        {
            if (LevelOfTheDay.Instance.IsComplete())
            {
                timeLeftText.text = Utilities.GetTranslationText("event_complete_desc", "You have completed this event");
            }
            else
            {
                // Failed state: shows the remaining time and the recharge cost, for example "- 50"
                // followed by the gem icon text.
                if (LevelOfTheDay.Instance.IsFail())
                {
                    this.timeLeftText.text = Utilities.GetTranslationText("time_left", "Time Left") + " : " + Core.Instance.cooldownManager.GetCooldownTextFromTimeLeft(LevelOfTheDay.Instance.currentActiveEvent.GetEventTimeLeft());

                    state.pressedSprite = Core.Instance.windowAtlas["icon_bg"];
                    playButton.spriteState = state;
                    playButton.image.sprite = Core.Instance.windowAtlas["icon_bg"];

                    rechargeCostText.gameObject.SetActive(true);
                    rechargeInfo.SetActive(true);
                    rechargeCostText.text = "- " + RESET_GEM + Utilities.GetIcon("gem");
                }
                else
                {
                    this.timeLeftText.text = Utilities.GetTranslationText("time_left", "Time Left") + " : " + Core.Instance.cooldownManager.GetCooldownTextFromTimeLeft(LevelOfTheDay.Instance.currentActiveEvent.GetEventTimeLeft());

                    // Playable state: uses the hard button sprites, with the off sprite while
                    // pressed.
                    state.pressedSprite = Core.Instance.windowAtlas["hard_button_off"];
                    playButton.spriteState = state;
                    playButton.image.sprite = Core.Instance.windowAtlas["hard_button_on"];
                }
            }
        }
        else if (LevelOfTheDay.Instance.currentActiveEvent.Status == EventStatus.Countdown)
        {
            // no operation
        }
        else
        {
            // Any status other than OnProgress or Countdown shows the expired text; Countdown
            // leaves the text as it was.
            timeLeftText.text = Utilities.GetTranslationText("event_expired_desc", "This event is over");
        }
    }

    /// <summary>
    /// The button name comes from the UI binding: "play", "cheatPlus" or "cheatMin".
    /// </summary>
    public void OnButtonClick(string name)
    {
        // Highest valid element index, which is the number of session elements under leveling
        // minus one; five sessions give 4. It is computed before any branch runs.
        var eventLevelCount = LevelOfTheDay.Instance.currentActiveEvent.levelXML.Element("leveling").Elements("session").ToList().Count - 1;

        switch (name)
        {
            case "play":
                {
                    // A completed event ignores play and returns before the wrap-around and
                    // indicator refresh below.
                    if (LevelOfTheDay.Instance.IsComplete())
                        return;

                    if (LevelOfTheDay.Instance.IsFail())
                    {
                        // Charges RESET_GEM. Only on success are the lose counter and the complete
                        // flag cleared, the markers redrawn, the game saved, and both fields
                        // pushed to the backend.
                        var ok = Core.Instance.gemsManager.TrySubtract(RESET_GEM, true);
                        if (ok)
                        {
                            SaveManager.playerData.privateData.levelofthedayLoseCounter = 0;
                            SaveManager.playerData.privateData.levelofthedayComplete = false;
                            UpdateLoseIndicator();
                            SaveManager.SaveGame();
                            FirebaseManager.Instance.UpdatePlayerData(new Dictionary<string, object>()
                            {
                                { "private/bl", SaveManager.playerData.privateData.levelofthedayLoseCounter },
                                { "private/bp", SaveManager.playerData.privateData.levelofthedayComplete }
                            }, null);
                            WrapperClass.LogEvent("Reset Level of The Day");
                        }

                        // Returns whether or not the charge succeeded, so the window stays open;
                        // the next UpdateView tick shows the unlocked play state.
                        return;
                    }

                    // Closes this window first, and opens the head-start booster window only in
                    // the close callback.
                    Core.Instance.windowManager.CloseActiveWindow(true, () =>
                    {
                        Core.Instance.windowManager.ShowWindow("Decor/WHeadStartBooster");
                    });
                }
                break;

            #region CHEAT
            // The cheats step the level element and call ResetEvent; range wrapping happens after
            // the switch.
            case "cheatPlus":
                {
                    LevelOfTheDay.Instance.currentLevelElement++;
                    LevelOfTheDay.Instance.ResetEvent();
                }
                break;

            case "cheatMin":
                {
                    LevelOfTheDay.Instance.currentLevelElement--;
                    LevelOfTheDay.Instance.ResetEvent();
                }
                break;
                #endregion
        }

        // Wraps the element index around both ends: with eventLevelCount 4, a value of 5 becomes 0
        // and a value of -1 becomes 4.
        if (LevelOfTheDay.Instance.currentLevelElement > eventLevelCount)
        {
            LevelOfTheDay.Instance.currentLevelElement = 0;
        }
        else if (LevelOfTheDay.Instance.currentLevelElement < 0)
        {
            LevelOfTheDay.Instance.currentLevelElement = eventLevelCount;
        }

        #region CHEAT
        this.cheatElementText.text = LevelOfTheDay.Instance.currentLevelElement.ToString();
        #endregion

        // Redraws the markers after any branch that did not return early.
        this.UpdateLoseIndicator();
    }

}
