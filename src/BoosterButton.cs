/*
 * A UI button for one booster that shows its lock state, how many the player owns and its
 * localized text, and that on click either selects the booster for use or opens the store. Refresh
 * runs when SetPrefab is called, on enable, and whenever ItemCounter.refresh fires while the
 * button is enabled. Refresh sets isLocked and unlockAtLevel, which OnClick later reads.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Google2u;
using TMPro;
using System;
using Yurowm.GameCore;
using Lean.Localization;

[RequireComponent(typeof(Button))]
public class BoosterButton : MonoBehaviour {

    Button button;
    public TextMeshProUGUI counter;
    public Image buttonImg;
    public Image icon;
    public Image lockIcon;
    public Text title;
    public Text description;

    /// <summary>
    /// Stays null until SetPrefab is called, and Refresh does nothing while it is null.
    /// </summary>
    IBooster prefab;
    bool isLocked;
    BoosterDataRow dataRow;
    /// <summary>
    /// Comes from the first game_level requirement. It is shown plus one in the tooltip, and it
    /// keeps its old value if no such requirement is found.
    /// </summary>
    int unlockAtLevel;

    public void SetPrefab(IBooster prefab) {
        this.prefab = prefab;
        Refresh();
    }

    void Awake() {
        button = GetComponent<Button>();
        button.onClick.AddListener(OnClick);
    }

    void OnEnable() {
        // Subscribing here and unsubscribing in OnDisable means only enabled buttons react to
        // count changes.
        ItemCounter.refresh += Refresh;
        Refresh();
    }

    void OnDisable() {
        ItemCounter.refresh -= Refresh;
    }

    void Refresh() {

        if (prefab == null)
            return;

        // Matches the item id to a row name with both sides lower-cased, so case differences are
        // ignored.
        dataRow = BoosterData.Instance.Rows.Find(x => prefab.itemID.ToString().ToLower() == x._Name.ToLower());

        if (!Utilities.CheckRequirements(SaveManager.playerData.publicData.currentRoom, dataRow._Requirements))
        {
            foreach (string item in dataRow._Requirements)
            {
                // Each requirement is read as "type:id value": a name of exactly two
                // space-separated parts gives a parsed value, and any other shape leaves the value
                // at 0.
                string[] objects = item.Split(':');
                string objectType = objects[0].ToLower();
                string objectName = objects[1];
                int value = 0;
                string[] nameParts = objectName.Split(' ');
                string objectId = string.Empty;
                if (nameParts.Length == 2)
                {
                    objectId = nameParts[0];
                    int.TryParse(nameParts[1], out value);
                }

                if (objectType == "game_level")
                {
                    unlockAtLevel = value;
                    break;
                }
            }

            // When locked, the count is cleared and the background changes to the icon_bg sprite.
            lockIcon.gameObject.SetActive(true);
            counter.text = string.Empty;
            buttonImg.sprite = Core.Instance.windowAtlas["icon_bg"];
            isLocked = true;
        }
        else {
            isLocked = false;
            lockIcon.gameObject.SetActive(false);

            buttonImg.sprite = Core.Instance.windowAtlas["blue_round_btn_on"];
            // Shows the owned count, or "+" when none are owned, because a click then leads to
            // buying.
            if (Core.Instance.amuletsManager.GetCurrentAmuletOwned(prefab.itemID) > 0) {
                counter.text = Core.Instance.amuletsManager.GetCurrentAmuletOwned(prefab.itemID).ToString();
            } else {
                counter.text = "+";
            }
            // Title and description are optional; localized boosters read keys built from the item
            // id.
            if (title) {
                title.text = prefab.localized ? LocalizationAssistant.main[
                    string.Format("booster/item/{0}/title", prefab.itemID)]
                    : prefab.title;
            }
            if (description) {
                description.text = prefab.localized ? LocalizationAssistant.main[
                    string.Format("booster/item/{0}/description", prefab.itemID)]
                    : prefab.description;
            }
        }
    }

    void OnClick() {
        // A click is ignored if this kind of booster is turned off in the session settings, if
        // play is not in Wait mode, or while a head-start booster is being added.
        if (!SessionInfo.current.settings.sBoostersEnable && prefab is ISingleUseBooster)
            return;
        if (!SessionInfo.current.settings.mBoostersEnable && prefab is IMultipleUseBooster)
            return;
        if (SessionInfo.current.rule.GetMode() != PlayingMode.Wait)
            return;
        if (FieldAssistant.main.isAddingHeadStartBooster)
            return;

        SoundManager.PlaySFX( "button_click", false, 0, float.MaxValue, float.MaxValue, new Vector3() );
        // The tooltip is placed half a unit left of and below the button and converted to screen
        // space; with unlockAtLevel 4 it shows 5.
        if (isLocked) {
            var screenPos = transform.position;
            var position = new Vector3(screenPos.x - 0.5f, transform.position.y - 0.5f, transform.position.z);
            Core.Instance.tooltipManager.ShowTooltip(string.Empty, LeanLocalization.GetTranslationText("unlock_booster_game_level") + " " + (unlockAtLevel + 1), Core.Instance.cameraMain.WorldToScreenPoint(position));
            return;
        }

        // When the player owns the booster, it becomes the session's selected booster and a
        // "<id>_booster_clicked" dialogue event fires.
        if (Core.Instance.amuletsManager.GetCurrentAmuletOwned(prefab.itemID) > 0) {
            Core.Instance.dialogueManager.DialogueEvent.Invoke(prefab.itemID.ToString().ToLower() + "_booster_clicked");
            SessionInfo.current.mBooster = prefab;
            SessionInfo.current.boosterSelected = true;
            // The cancel button is handed over at the end of the frame.
            StartCoroutine(SetCancelBtnCor());
        } else {

            // When none are owned, the buy window is filled, and the field and its needed chips
            // move to the UI Canvas layer at order -1 before the Store page opens.
            FieldAssistant.main.wBuyBoosters.UpdateData(prefab, false);
            FieldAssistant.main.sortingGroup.sortingLayerID = SortingLayer.NameToID("UI Canvas");
            FieldAssistant.main.sortingGroup.sortingOrder = -1;

            foreach (var chip in SessionInfo.current.rule.NeedToFilledChips) {
                chip.SetCanvasSorting(SortingLayer.NameToID("UI Canvas"), -1);
            }

            UIAssistant.main.ShowPage("Store");
        }
    }

    IEnumerator SetCancelBtnCor() {
        yield return  new WaitForEndOfFrame();
        BoosterUI.main.SetCancelBtn(button);
    }

    public AmuletID GetItemID() {
        return prefab.itemID;
    }

}
