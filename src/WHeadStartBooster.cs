/*
 * Shows the head-start booster picker before a match-3 level. It builds one button per
 * HeadStartBooster row from a template, titles the window by level type and lets the player toggle
 * boosters on and off. Start wires each button to BoosterClick with that booster's game_level
 * unlock value. UpdateView repaints every button from the same _Idx-sorted list, so
 * boosterItems[i] and sorted row i must stay aligned. Choosing a booster the player owns none of
 * opens a buy window instead. Play spends one of each selected booster, hands the list to
 * LevelData and starts the level once this window or an open event popup has closed.
 */
using Google2u;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WHeadStartBooster : WindowBase
{
    public TMPro.TextMeshProUGUI titleText;
    public RectTransform boosterItemTemplate;
    public Button playButton;

    /// <summary>
    /// Found by the "GameController" tag. Its UI is tweened out when this window starts and back in
    /// when the player leaves with close.
    /// </summary>
    private DecorSceneController decorSceneController;
    /// <summary>
    /// Rows the player has toggled on. On play, this same list object becomes LevelData's
    /// usedBoosterID.
    /// </summary>
    private List<Google2u.BoosterDataRow> selectedBoosters = new List<BoosterDataRow>();
    private List<RectTransform> boosterItems = new List<RectTransform>();
    /// <summary>
    /// Set by play, after which every button press is ignored, so repeated taps during the close
    /// animation cannot spend boosters twice.
    /// </summary>
    private bool blockClick = false;

    private void Start()
    {
        EventPanel.Instance.TweenInItem();

        this.decorSceneController = GameObject.FindGameObjectWithTag("GameController").GetComponent<DecorSceneController>();
        this.decorSceneController.TweenOutAllUI();

        // Items are created in the _Idx order that UpdateView fills them in, so each button's click
        // and picture refer to the same booster.
        var boosters = BoosterData.Instance.Rows.FindAll(x => x._Type == "HeadStartBooster");
        boosters.Sort((a, b) => a._Idx.CompareTo(b._Idx));

        for (int i = 0; i < boosters.Count; i++)
        {
            RectTransform rect;
            // The template itself becomes item 0, and every other item is a clone under the same
            // parent, so no spare template stays visible.
            if (i == 0)
            {
                rect = boosterItemTemplate;
            }
            else
            {
                //duplicate
                rect = GameObject.Instantiate(boosterItemTemplate, boosterItemTemplate.parent);
            }

            //remove all listener
            rect.GetComponent<Button>().onClick.RemoveAllListeners();

            // Underscores in the row name become spaces in the object's name.
            rect.gameObject.name = "Booster " + boosters[i]._Name.Replace("_", " ");
            // A per-iteration copy so each listener keeps its own booster index.
            var index = i;

            int unlockAtLevel = 0;


            // A requirement such as "game_level:x 4" lowercases the part before the colon and
            // parses the second space-separated token, giving an unlock level of 4. Only the first
            // game_level entry counts. A missing entry or a failed parse leaves 0, which
            // BoosterClick treats as always available.
            foreach (var req in boosters[i]._Requirements)
            {
                string[] reqSplit = req.Split(':');
                string reqName = reqSplit[0].ToLower();
                string reqString = reqSplit[1];
                int val = 0;

                string[] temp = reqString.Split(' ');

                if (temp.Length == 2)
                {
                    int.TryParse(temp[1], out val);
                }

                if (reqName == "game_level")
                {
                    unlockAtLevel = val;
                    break;
                }
            }

            // The listener captures this iteration's index, unlock level and rect, and passes the
            // button's world position on for the tooltip.
            rect.GetComponent<Button>().onClick.AddListener(() =>
            {
                SoundManager.PlaySFX("button_click");
                BoosterClick(boosters[index], unlockAtLevel, rect.gameObject.transform.position);
            });

            boosterItems.Add(rect);
        }

        // Titles add 1 to zero-based progress counters. A player past normal leveling sees a
        // challenge title in red, weekly events show their stage, and the level of the day uses a
        // fixed translated label.
        if (LevelData.Instance.CurrentLevelType == global::GameDetails.LevelType.Normal)
        {
            //switch challengedLevel
            if (LevelData.Instance.HasPassedNormalLeveling)
            {
                this.titleText.text = Lean.Localization.LeanLocalization.GetTranslationText("challenge") + " " + (SaveManager.playerData.privateData.currentChallengingLevel + 1);
                this.titleText.color = new Color(1, 0.19f, 0.19f);
            }
            else
            {
                this.titleText.text = Lean.Localization.LeanLocalization.GetTranslationText("level") + " " + (SaveManager.playerData.publicData.currentLevelPlayed + 1);
            }
        }
        else if (LevelData.Instance.CurrentLevelType == global::GameDetails.LevelType.WeeklyEvent)
        {
            this.titleText.text = Lean.Localization.LeanLocalization.GetTranslationText("stage") + " " + (SaveManager.playerData.privateData.weeklyEventProgress.currentLevel + 1);
        }
        else if (LevelData.Instance.CurrentLevelType == global::GameDetails.LevelType.LevelOfTheDay)
        {
            this.titleText.text = Utilities.GetTranslationText("special_level", "Special Level");
        }

        // Runs after all items exist, so every index UpdateView reads is filled.
        this.UpdateView();
    }

    //update view based on user amulet
    private void UpdateView()
    {
        // Applies the same filter and _Idx order as Start, which keeps row i matched to
        // boosterItems[i].
        var boosters = BoosterData.Instance.Rows.FindAll(x => x._Type == "HeadStartBooster");

        //Sort by Idx
        boosters.Sort((a, b) =>
        {
            if (a._Idx > b._Idx)
                return 1;
            else if (a._Idx < b._Idx)
                return -1;
            else
                return 0;
        });

        for (int i = 0; i < boosters.Count; i++)
        {
            var row = boosters[i];

            // Relies on the child names "Booster Image", "Count BG", "Locked Icon" and "Count
            // Text" in the template.
            var image = this.boosterItems[i].Find("Booster Image").GetComponent<Image>();
            image.sprite = Core.Instance.iconsAtlas[row._Sprite];

            //show amulet count
            var stateBg = this.boosterItems[i].Find("Count BG").GetComponent<Image>();
            var lockedIcon = stateBg.transform.Find("Locked Icon").GetComponent<Image>();
            var stateText = stateBg.transform.Find("Count Text").GetComponent<TMPro.TextMeshProUGUI>();

            // Whether a booster is unlocked here depends on Utilities.CheckRequirements with the
            // current room. BoosterClick instead compares the played level against the game_level
            // value.
            if (Utilities.CheckRequirements(SaveManager.playerData.publicData.currentRoom, row._Requirements))
            {
                stateText.gameObject.SetActive(true);
                lockedIcon.gameObject.SetActive(false);
                this.boosterItems[i].GetComponent<Image>().sprite = Core.Instance.windowAtlas["blue_round_btn_on"];

                // Selected boosters show a confirm mark. Owned boosters show their count on red,
                // and boosters with zero count show a green add sign.
                if (selectedBoosters.Contains(boosters[i]))
                {
                    stateText.gameObject.SetActive(false);
                    stateBg.sprite = Core.Instance.windowAtlas["confirm_button_on"];
                }
                //If have amulet, show amount
                else if (SaveManager.playerData.privateData.currentAmulet[boosters[i]._Idx] > 0)
                {
                    stateBg.sprite = Core.Instance.windowAtlas["red_round_btn_on"];
                    stateText.text = SaveManager.playerData.privateData.currentAmulet[boosters[i]._Idx] + string.Empty;
                    stateText.gameObject.SetActive(true);
                }
                else
                {
                    stateBg.sprite = Core.Instance.windowAtlas["green_add_button"];
                    stateText.gameObject.SetActive(false);
                }

                Utilities.RemoveGrayscaleEffect(image.gameObject);
            }
            else
            {
                // Locked boosters get the plain background, a lock icon and a grayscale icon.
                stateBg.sprite = Core.Instance.windowAtlas["icon_bg"];
                stateText.gameObject.SetActive(false);
                lockedIcon.gameObject.SetActive(true);

                this.boosterItems[i].GetComponent<Image>().sprite = Core.Instance.windowAtlas["icon_bg"];
                Utilities.AddGrayscaleEffect(image.gameObject);
            }
        }
    }

    #region window

    // Override OnWindowOpen
    public override void OnWindowOpen()
    {
        if (Core.Instance.dialogueManager.IsDialogueShown(DialogueID.DoubleDrill_Tutorial) == false)
        {
            Core.Instance.dialogueManager.ShowDialogueIfMetRequirement(DialogueID.DoubleDrill_Tutorial);
        }
        else if (Core.Instance.dialogueManager.IsDialogueShown(DialogueID.DoubleBomb_Tutorial) == false)
        {
            Core.Instance.dialogueManager.ShowDialogueIfMetRequirement(DialogueID.DoubleBomb_Tutorial);
        }
        else if (Core.Instance.dialogueManager.IsDialogueShown(DialogueID.DoubleBattery_Tutorial) == false)
        {
            Core.Instance.dialogueManager.ShowDialogueIfMetRequirement(DialogueID.DoubleBattery_Tutorial);
        }
    }

    #endregion window

    /// <summary>
    /// Clicking on booster
    /// </summary>
    public void BoosterClick(BoosterDataRow boosterData, int unlockAt, Vector3 pos)
    {
        //is available
        if (SaveManager.playerData.publicData.currentLevelPlayed >= unlockAt)
        {
            // Every click on an available booster raises this dialogue event, including
            // deselecting and clicks that open the buy window.
            Core.Instance.dialogueManager.DialogueEvent.Invoke("headstart_booster_selected");

            //add to selected
            if (selectedBoosters.Contains(boosterData) == false)
            {
                //if the user doesn't have the booster yet, popup buy booster menu
                if (SaveManager.playerData.privateData.currentAmulet[boosterData._Idx] <= 0)
                {
                    // Owning none opens the buy window instead of selecting. Its close action
                    // repaints counts, but the booster stays unselected until clicked again.
                    Core.Instance.windowManager.ShowWindow("Decor/WBuyBoosters", new Windows.Decor.BuyBoosterData()
                    {
                        dataRow = boosterData,
                        closeAction = this.UpdateView,
                    });
                    return;
                }

                selectedBoosters.Add(boosterData);
            }
            else
            {
                // A second click on a selected booster deselects it without touching its count.
                selectedBoosters.Remove(boosterData);
            }

            UpdateView();
        }
        else
        {
            // Locked boosters show a tooltip 150 units above the button with the display level
            // unlockAt + 1.
            Core.Instance.tooltipManager.ShowTooltip(string.Empty,
                                                Lean.Localization.LeanLocalization.GetTranslationText("unlock_at_game_level") + " " + (unlockAt + 1),
                                                pos + new Vector3(0, 150, 0), TooltipArrow.BOTTOM, 350, 0.5f, 4, TooltipTheme.Black);
        }
    }

    //on window closed, just close the any tooltip if opened
    public override void OnWindowClosed()
    {
        // Hides any unlock tooltip so it does not outlive the window.
        Core.Instance.tooltipManager.HideTooltipImmediately();
    }

    #region button_click
    //Play button clicked
    public void OnButtonClick(string name)
    {
        if (blockClick)
            return;

        // An open event popup, checked in this order, is closed in place of this window.
        WhoopeeWednesday whoopee = FindObjectOfType<WhoopeeWednesday>();
        MondayFunday feverttime = FindObjectOfType<MondayFunday>();

        switch (name)
        {
            case "play":
                this.blockClick = true;

                EventPanel.Instance.TweenOutItem();

                //consume all selected regulars
                for (int i = 0; i < selectedBoosters.Count; i++)
                {
                    // Each selected booster is spent by casting its _Idx to AmuletID, and its use
                    // is logged with the current level.
                    Core.Instance.amuletsManager.DecreaseCurrentAmuletOwned((AmuletID)selectedBoosters[i]._Idx);

                    string key = "Use Boosters";
                    Dictionary<string, object> param = new Dictionary<string, object>();
                    param.Add("Boosters", selectedBoosters[i]._Name);
                    param.Add("af_level", SaveManager.playerData.publicData.currentLevelPlayed);
                    WrapperClass.LogEvent(key, param);
                }

                // A level of the day always closes this window directly and ignores event popups.
                if (LevelData.Instance.CurrentLevelType == GameDetails.LevelType.LevelOfTheDay)
                {
                    this.GetComponent<WindowController>().CloseWindow(true, true, () =>
                    {
                        // The previous list is cleared before it is replaced, and the level starts
                        // only in the close callback, after the animation ends.
                        LevelData.Instance.usedBoosterID.Clear();
                        LevelData.Instance.usedBoosterID = selectedBoosters;

                        this.decorSceneController.PlayM3();
                    });
                }
                else
                {
                    if (whoopee != null)
                    {
                        whoopee.CloseThis(() =>
                        {
                            LevelData.Instance.usedBoosterID.Clear();
                            LevelData.Instance.usedBoosterID = selectedBoosters;

                            this.decorSceneController.PlayM3();
                        });
                    }
                    else if (feverttime != null)
                    {
                        feverttime.CloseThis(() =>
                        {
                            LevelData.Instance.usedBoosterID.Clear();
                            LevelData.Instance.usedBoosterID = selectedBoosters;

                            this.decorSceneController.PlayM3();
                        });
                    }
                    else
                    {
                        this.GetComponent<WindowController>().CloseWindow(true, true, () =>
                        {
                            LevelData.Instance.usedBoosterID.Clear();
                            LevelData.Instance.usedBoosterID = selectedBoosters;

                            this.decorSceneController.PlayM3();
                        });
                    }
                }
                

                break;

            //exit the popup
            case "close":
                // Closing follows the same popup priority, then hides the event panel and restores
                // the scene UI.
                if (whoopee != null)
                {
                    whoopee.CloseThis();
                }
                else if (feverttime != null)
                {
                    feverttime.CloseThis();
                }
                else
                {
                    this.GetComponent<WindowController>().CloseWindow();
                }

                EventPanel.Instance.TweenOutItem();
                this.decorSceneController.TweenInAllUI();
                break;
        }
    }
    #endregion button_click
}
