/*
 * Offers to restart the level with chosen headstart boosters, or to quit. Start makes one button
 * per "HeadStartBooster" row sorted by _Idx, reads each row's unlock level from its requirements,
 * and sets the title and icons for the level type. UpdateView redraws those buttons from
 * selectedBoosters and the owned amulet counts. BoosterClick edits selectedBoosters or opens a buy
 * window whose close action is UpdateView. On play the chosen amulets are spent and the list is
 * handed to LevelData before the restart.
 */
using Google2u;
using Lean.Localization;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class WRetryLevel : WindowBase {
    public TextMeshProUGUI titleText;

    public RectTransform boosterItemTemplate;
    public Image lifeIcon;
    public Image loseIconTempleteLOTD;

    /// <summary>
    /// Set only when Start played the MondayFunday animation; OnButtonClick calls it first, so the
    /// spawned container is removed before any button action.
    /// </summary>
    private System.Action destroyMondayFunday = null;
        
    /// <summary>
    /// Starts from LevelData.usedBoosterID and is handed back to LevelData on play.
    /// </summary>
    List<BoosterDataRow> selectedBoosters = new List<BoosterDataRow>();
    /// <summary>
    /// Filled in _Idx order; UpdateView indexes it in step with its own sorted list, so both sorts
    /// must match.
    /// </summary>
    List<RectTransform> boosterItems = new List<RectTransform>();

    private void DestroyMondayFunday() {
        // The container is looked up under this window's grandparent; if it is missing nothing
        // happens.
        var mondayFundayField = transform.parent.parent.Find("MondayFunday Container(Clone)");
        if (mondayFundayField != null)
            Destroy(mondayFundayField.gameObject);
    }

    void Start() {
        if (Core.Instance.mondayFundayManager.CurrentStep > 0 && LevelData.Instance.CurrentLevelType == GameDetails.LevelType.Normal) {
            StartCoroutine(FieldAssistant.main.AnimateMondayFunday(transform.parent.parent, false));
            destroyMondayFunday = DestroyMondayFunday;
        }
        if (LevelData.Instance.usedBoosterID.Count > 0) {
            // Boosters chosen for the last attempt, or added by the use-booster offer, start out
            // selected.
            selectedBoosters.InsertRange(0, LevelData.Instance.usedBoosterID);
        }
        List<BoosterDataRow> boosters = BoosterData.Instance.Rows.FindAll(x => x._Type == "HeadStartBooster");
        boosters.Sort((a, b) => a._Idx.CompareTo(b._Idx));
        for (int i = 0; i < boosters.Count; i++) {
            RectTransform RT;

            // The first row reuses the template itself; with three rows there are the template
            // plus two clones.
            if (i == 0) {
                RT = boosterItemTemplate;
            }
            else {
                RT = Instantiate(boosterItemTemplate, boosterItemTemplate.parent);
            }

            RT.GetComponent<Button>().onClick.RemoveAllListeners();

            RT.gameObject.name = "Booster " + boosters[i]._Name.Replace("_", " ");
            var index = i; //must have this so it doesn't start from boosters.Count
            int unlockAtLevel = 0;
            // Each requirement is "type:body", with body "criteria amount". For example
            // "Game_Level:x 5" gives type game_level and amount 5, so unlockAtLevel becomes 5.
            // Only the first game_level entry counts, and an entry without a colon throws.
            foreach (var req in boosters[i]._Requirements) {
                var reqSplit = req.Split(':');
                var reqType = reqSplit[0].ToLower();
                var reqBody = reqSplit[1];
                int reqAmount = 0;
                var reqDetails = reqBody.Split(' ');

                string reqCriteria = string.Empty;
                if (reqDetails.Length == 2) {
                    reqCriteria = reqDetails[0];
                    // A body that is not exactly two words, or an amount that does not parse,
                    // leaves the amount at 0.
                    int.TryParse(reqDetails[1], out reqAmount);
                }

                if (reqType == "game_level") {
                    unlockAtLevel = reqAmount;
                    break;
                }
            }
            RT.GetComponent<Button>().onClick.AddListener(delegate {
                SoundManager.PlaySFX("button_click");
                // The button's world position is passed so a tooltip can be placed above it.
                BoosterClick(boosters[index], unlockAtLevel, RT.gameObject.transform.position);
            });
            boosterItems.Add(RT);
        }

        if (LevelData.Instance.CurrentLevelType == GameDetails.LevelType.Normal) {
            lifeIcon.sprite = Core.Instance.windowAtlas["broken_heart"];
            if (LevelData.Instance.HasPassedNormalLeveling) {
                // Level numbers are stored zero-based: a stored 4 shows as 5.
                titleText.text = LeanLocalization.GetTranslationText("challenge") + " " + (SaveManager.playerData.privateData.currentChallengingLevel + 1);
                titleText.color = new Color(1f, 0.19f, 0.19f, 1);
			}
			else {
                titleText.text = LeanLocalization.GetTranslationText("level") + " " + (SaveManager.playerData.publicData.currentLevelPlayed + 1);
			}
		}
		else if (LevelData.Instance.CurrentLevelType == GameDetails.LevelType.WeeklyEvent) {
			lifeIcon.sprite = Core.Instance.windowAtlas[ "broken_bypass"];
			titleText.text = LeanLocalization.GetTranslationText("stage") + " " + (SaveManager.playerData.privateData.weeklyEventProgress.currentLevel + 1);
		}
		else if (LevelData.Instance.CurrentLevelType == GameDetails.LevelType.LevelOfTheDay) {
			// Level Of The Day has no life count, so both the icon and its Amount child are
			// hidden.
			lifeIcon.gameObject.SetActive(false);
			lifeIcon.transform.Find("Amount").gameObject.SetActive(false);
			titleText.text = Utilities.GetTranslationText("special_level", "Special Level");

            // Builds three lose slots from the loss count. With two losses, slot 0 shows lose_icon
            // at once, slot 1 starts empty and animates in, and slot 2 stays empty. With no losses
            // all stay empty; above three all are filled and none animates.
            for (int i = 0; i < 3; i++) {
                Transform loseIcon = Instantiate(loseIconTempleteLOTD.gameObject, loseIconTempleteLOTD.transform.parent).transform;
                Sprite sprite = Core.Instance.windowAtlas["lose_empty_icon"];

                if (i < LevelOfTheDay.Instance.GetLevelLoseCount()) {
                    if (i == LevelOfTheDay.Instance.GetLevelLoseCount() - 1) {
                        StartCoroutine(LoseAnim(loseIcon.Find("ImageAnim"), () => {
                            loseIcon.Find("Image").GetComponent<Image>().sprite = Core.Instance.windowAtlas["lose_icon"];
                        }));
                    }
                    else {
                        sprite = Core.Instance.windowAtlas["lose_icon"];
                    }
                }

                // For the animated slot this empty sprite is replaced when LoseAnim completes.
                loseIcon.Find("Image").GetComponent<Image>().sprite = sprite;
            }
        }

        // Hidden for every level type, after any clones were made from it.
        loseIconTempleteLOTD.gameObject.SetActive(false);
        
		UpdateView();
    }

    /// <summary>
    /// Waits 0.8 s, then shows the overlay at 1.6 scale while fading it in over 0.5 s. After
    /// another 0.4 s it bounces to scale 1 over 0.5 s, runs onComplete, and hides the overlay
    /// again.
    /// </summary>
    IEnumerator LoseAnim(Transform tr, System.Action onComplete = null) {
        yield return new WaitForSeconds(0.8f);

        tr.gameObject.SetActive(true);
        tr.localScale = new Vector3(1.6f, 1.6f, 1f);
        tr.GetComponent<Image>().DOFade(1, 0.5f);

        yield return new WaitForSeconds(0.4f);

        tr.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBounce).OnComplete(() => {
            onComplete?.Invoke();
            tr.gameObject.SetActive(false);
        });

    }
    
    /// <summary>
    /// Each button shows one of four states. Unmet requirements give a grey icon with a lock;
    /// selected gives a confirm sprite with no count; owned above zero gives red with the count;
    /// none owned gives the green add sprite.
    /// </summary>
    void UpdateView() {
        List<BoosterDataRow> boosters = BoosterData.Instance.Rows.FindAll(x => x._Type == "HeadStartBooster");
        boosters.Sort((a, b) => {
            if (a._Idx > b._Idx)
                return 1;

            if (a._Idx < b._Idx)
                return -1;

            return 0;
        });

        for (int i = 0; i < boosters.Count; i++) {
            int pos = i;
            BoosterDataRow dataRow = boosters[i];
            Image boosterIcon = boosterItems[pos].Find("Booster Image").GetComponent<Image>();
            boosterIcon.sprite = Core.Instance.iconsAtlas[dataRow._Sprite];

            Image countBG = boosterItems[pos].Find("Count BG").GetComponent<Image>();
            Image countLockIcon = countBG.transform.Find("Locked Icon").GetComponent<Image>();
            TextMeshProUGUI count = countBG.transform.Find("Count Text").GetComponent<TextMeshProUGUI>();
            // The lock shown here comes from the requirement check against the current room, while
            // clicks are gated by the parsed unlock level.
            if (Utilities.CheckRequirements(SaveManager.playerData.publicData.currentRoom, dataRow._Requirements)) {
                count.gameObject.SetActive(true);
                countLockIcon.gameObject.SetActive(false);
                boosterItems[pos].GetComponent<Image>().sprite = Core.Instance.windowAtlas["blue_round_btn_on"];
                if (selectedBoosters.Contains(boosters[pos])) {
                    count.gameObject.SetActive(false);
                    countBG.sprite = Core.Instance.windowAtlas["confirm_button_on"];
                }
                else {
                    // currentAmulet is indexed by the booster's _Idx.
                    if (SaveManager.playerData.privateData.currentAmulet[boosters[pos]._Idx] > 0) {
                        countBG.sprite = Core.Instance.windowAtlas["red_round_btn_on"];
                        count.text = SaveManager.playerData.privateData.currentAmulet[boosters[pos]._Idx] + string.Empty;
                        count.gameObject.SetActive(true);
                    }
                    else {
                        countBG.sprite = Core.Instance.windowAtlas["green_add_button"];
                        count.gameObject.SetActive(false);
                    }
                }

                boosterIcon.gameObject.RemoveGrayscaleEffect();
            }
            else {
                countBG.sprite = Core.Instance.windowAtlas["icon_bg"];
                count.gameObject.SetActive(false);
                countLockIcon.gameObject.SetActive(true);
                boosterItems[pos].GetComponent<Image>().sprite = Core.Instance.windowAtlas["icon_bg"];
                boosterIcon.gameObject.AddGrayscaleEffect();
            }
        }
    }

    /// <summary>
    /// Unlocked when currentLevelPlayed is at least unlockAt. With unlockAt 5 a player on 4 sees a
    /// tooltip ending in 6; a player on 5 can toggle the booster.
    /// </summary>
    public void BoosterClick(BoosterDataRow boosterData, int unlockAt, Vector3 pos) {
        if (SaveManager.playerData.publicData.currentLevelPlayed >= unlockAt) {
            if (!selectedBoosters.Contains(boosterData)) {
                // An unowned booster is not selected; the buy window opens, and its close action
                // refreshes the counts.
                if (SaveManager.playerData.privateData.currentAmulet[boosterData._Idx] <= 0) {
                    Core.Instance.windowManager.ShowWindow("Decor/WBuyBoosters",
                        new Windows.Decor.BuyBoosterData() { dataRow = boosterData, closeAction = UpdateView });
                    return;
                }

                selectedBoosters.Add(boosterData);
            }
            else {
                // Deselecting needs no count check.
                selectedBoosters.Remove(boosterData);
            }
            UpdateView();
        }
        else {
            // The tooltip is placed 150 units above the clicked button.
            Core.Instance.tooltipManager.ShowTooltip(string.Empty, LeanLocalization.GetTranslationText("unlock_at_game_level") + (unlockAt + 1),
                pos + new Vector3(0, 150, 0), TooltipArrow.BOTTOM);
        }
    }

    public override void OnWindowClosed() {
        // Keeps an open booster tooltip from outliving the window.
        Core.Instance.tooltipManager.HideTooltipImmediately();
    }

    public void OnButtonClick(string name) {
        destroyMondayFunday?.Invoke();

        switch (name) {
            case "play":
                // Amulets are spent only here; selecting a booster earlier spends nothing.
                for (int i = 0; i < selectedBoosters.Count; i++) {
                    Core.Instance.amuletsManager.DecreaseCurrentAmuletOwned((AmuletID) selectedBoosters[i]._Idx);
                    WrapperClass.LogEvent("Use Headstart Boosters", new Dictionary<string, object> { { "Boosters", selectedBoosters[i]._Name }, { "af_level", SaveManager.playerData.publicData.currentLevelPlayed } }, true);
                }
                GetComponent<WindowController>().CloseWindow(true, true, () => {
                    LevelData.Instance.usedBoosterID.Clear();
                    // LevelData now holds this list object, so the next retry window starts with
                    // this selection.
                    LevelData.Instance.usedBoosterID = selectedBoosters;
                    SessionAssistant.main.RestartLevel();
                });
                break;
            case "quit":
                SessionAssistant.main.Quit();
                break;
        }
    }
}
