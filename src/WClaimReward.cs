/*
 * Shows a reward popup. InitWithData sets the title, clones one row per reward from a template and
 * passes the list to Utilities.AddRegular while the window opens, not on claim. The claim button
 * shows a floating summary, fires claimAction and closes the window; any close fires closedAction.
 * hasCloseButton is read inside InitWithData, so it must be set before that call.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System;


public class WClaimReward : WindowBase {
    public TextMeshProUGUI titleText;
    public Transform rewardContainer;
    public Transform rewardTemp;
    public Button closeButton;
    private List<RegularData> rewardList;
    public Action closedAction;
    public Action claimAction;
    public bool hasCloseButton;

    // Use this for initialization
    private void Start() {
    }

    // Update is called once per frame
    private void Update() {
    }

    public override void InitWithData(object data) {
        var temp = (WClaimRewardData)data;
        titleText.text = temp.title;
        rewardList = temp.rewardList;
        for (int i = 0; i < temp.rewardList.Count; i++) {
            RegularData regularData = temp.rewardList[i];
            Transform item = Instantiate(rewardTemp, rewardContainer).transform;
            // ReSharper disable once PossibleNullReferenceException
            item.Find("icon").GetComponent<Image>().sprite = Core.Instance.iconsAtlas[regularData.texture];
            item.Find("amount").GetComponent<TextMeshProUGUI>().text = regularData.amountString;
        }

        // The template is removed after cloning so it never shows as an empty row; a later
        // InitWithData call would find no template.
        DestroyImmediate(rewardTemp.gameObject);

        Utilities.AddRegular(temp.rewardList, false, default(Vector2));
        closeButton.gameObject.SetActive(hasCloseButton);
    }

    public void OnButtonClick(string name) {
        switch (name) {
            case "claim":
                var rewardString = string.Empty;

                // Builds one "+" line per reward (icon, then amount), with newlines only between
                // entries: two rewards give "+<icon>10\n+<icon>3".
                for (var i = 0; i < rewardList.Count; i++) {
                    rewardString += "+" + Utilities.GetIcon(rewardList[i].texture) + rewardList[i].amount;
                    if (i < rewardList.Count - 1) {
                        rewardString += "\n";
                    }
                }

                // The text is anchored at the screen position of the world origin.
                Core.Instance.tooltipManager.ShowGotSomethingText(rewardString, Camera.main.WorldToScreenPoint(new Vector2()),
                    Color.green, 72, 4, true, 500f);

                claimAction?.Invoke();

                gameObject.GetComponent<WindowController>().CloseWindow();
                break;
        }
    }

    public override void OnWindowClosed() {
        closedAction?.Invoke();
    }
}
