/*
 * Shows a room's prestige progress as a fill bar with one clickable reward marker per reward tier,
 * and lets the player claim tiers they have reached. Start reads the room's prestige points,
 * decoration total, tier table and claimed flags. It places a marker at each tier's fraction of
 * the bar and styles it as claimed, claimable or not yet reached. It then animates the bar from
 * empty up to the current fraction, and wires the close button only after that animation's
 * duration. A marker click saves the claim locally and to the backend, grants the rewards and runs
 * ClaimReward's swap-in animation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using FirebaseBackend;

public class WPrestige : MonoBehaviour
{
    /// <summary>
    /// Prestige bar; its value runs as a fraction of the room's decorations, so 0 means none and 1
    /// means all of them.
    /// </summary>
    public Slider fillBar;
    GameObject closeBtn;
    GameObject[] reward;
    float[] rewardPositionPercentage;
    /// <summary>
    /// Parallel to reward and rewardPositionPercentage: entry i belongs to tier i of the current
    /// room's reward table.
    /// </summary>
    List<int> decorCollectedRequirements = new List<int>();
    List<bool> decorCollectedClaimed = new List<bool>();
    float durationTime = 0f;
    /// <summary>
    /// Handle of the running fill animation, kept so a second start can stop the first.
    /// </summary>
    Coroutine prestigeAnimation;

    Sprite rewardCanBeCollectedIMG;
    Sprite rewardHasBeenCollectedIMG;
    Sprite rewardAlreadyBeCollectedIMG;

    float barWidth;
    float currentPrestigePercentage;
    float currentPrestigeProgress;
    float currentTotalDecoration;

    List<List<RegularData>> rewardList;
    int currentRoom;

    private void Start()
    {
        currentRoom = SaveManager.playerData.publicData.currentRoom;
        rewardList = new List<List<RegularData>>();
        barWidth = fillBar.gameObject.GetComponent<RectTransform>().sizeDelta.x;
        currentTotalDecoration = Core.Instance.decorManager.GetTotalCategoryInRoom(currentRoom);
        currentPrestigeProgress = SaveManager.playerData.privateData.prestigePoint[currentRoom];
        // Progress as a fraction of the room's total, for example 10 points out of 40 decorations
        // gives 0.25.
        currentPrestigePercentage = currentPrestigeProgress / currentTotalDecoration;
        int rewardCount = Core.Instance.prestigeManager.rewardsAndRequirements[currentRoom].Count;
        GameObject rewardAsset = Resources.Load<GameObject>("DecorScene/BoosterTarget");
        rewardCanBeCollectedIMG = Core.Instance.windowAtlas["bg_claimed"];
        rewardAlreadyBeCollectedIMG = Core.Instance.windowAtlas["bg_target"];
        rewardHasBeenCollectedIMG = Core.Instance.windowAtlas["clear_icon"];
        reward = new GameObject[rewardCount];
        rewardPositionPercentage = new float[rewardCount];

        // The fill animation lasts as many seconds as the fraction reached, so 0.25 takes a
        // quarter second and a full bar takes one second.
        durationTime = currentPrestigeProgress / currentTotalDecoration;

        for (int i = 0; i < rewardCount; i++)
        {
            rewardList.Add(Utilities.ParseRegular(Core.Instance.prestigeManager.rewardsAndRequirements[currentRoom][i].rewards, ParseRegularFormat.NormalWithAmount));
            decorCollectedRequirements.Add(Core.Instance.prestigeManager.rewardsAndRequirements[currentRoom][i].reqPoint);
            decorCollectedClaimed.Add(SaveManager.playerData.privateData.prestigeRewardClaimed[currentRoom][i]);
            // Horizontal offset of the tier's marker, using float division because the total is a
            // float: requirement 20 of 40 on a 400-wide bar gives 200.
            float barPosition = (decorCollectedRequirements[i] / currentTotalDecoration * barWidth);
            reward[i] = Instantiate(rewardAsset, fillBar.transform);

            //Set Position
            reward[i].GetComponent<RectTransform>().anchorMax = new Vector2(0, 0.5f);
            reward[i].GetComponent<RectTransform>().anchorMin = new Vector2(0, 0.5f);
            reward[i].GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
            reward[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(barPosition, 22);

            // Same fraction as the bar value; UpdatePrestigeValue compares against it to light
            // markers as the fill passes them.
            rewardPositionPercentage[i] = decorCollectedRequirements[i] / currentTotalDecoration;
            // Reparenting keeps the world position just set, and moves the marker out from under
            // the bar to the bar's parent.
            reward[i].transform.SetParent(fillBar.transform.parent);
            // Per-iteration copy so each click listener keeps its own index instead of the shared
            // loop variable.
            var tempI = i;
            reward[tempI].transform.Find("Booster/Notif").gameObject.SetActive(false);

            // Claimed tiers show the cleared icon with no amount and a disabled button that gets
            // no click listener.
            if (SaveManager.playerData.privateData.prestigeRewardClaimed[currentRoom][tempI])
            {
                reward[tempI].transform.Find("Booster/Image").gameObject.GetComponent<Image>().sprite = rewardHasBeenCollectedIMG;
                reward[tempI].transform.Find("Booster/Image/Text").gameObject.GetComponent<TextMeshProUGUI>().text = string.Empty;
                reward[tempI].GetComponent<Button>().enabled = false;

            }
            else
            {
                // A reached but unclaimed tier gets the claimable background and its notification
                // badge. A tier not yet reached gets the target background.
                if (SaveManager.playerData.privateData.prestigePoint[currentRoom] >= Core.Instance.prestigeManager.rewardsAndRequirements[currentRoom][tempI].reqPoint)
                {
                    reward[tempI].transform.Find("Booster").gameObject.GetComponent<Image>().sprite = rewardCanBeCollectedIMG;
                    reward[tempI].transform.Find("Booster/Notif").gameObject.SetActive(true);
                }
                else
                {
                    reward[tempI].transform.Find("Booster").gameObject.GetComponent<Image>().sprite = rewardAlreadyBeCollectedIMG;
                }

                // Only the first parsed item of the tier's reward list is pictured, with its
                // amount text.
                reward[tempI].transform.Find("Booster/Image").gameObject.GetComponent<Image>().sprite = Core.Instance.iconsAtlas[rewardList[i][0].texture];
                reward[tempI].transform.Find("Booster/Image/Text").gameObject.GetComponent<TextMeshProUGUI>().text = rewardList[i][0].amountString;

                reward[tempI].GetComponent<Button>().onClick.AddListener(() => OnRewardClick(tempI, decorCollectedRequirements[tempI]));
            }

            reward[tempI].transform.Find("Prestige Target").GetComponent<TextMeshProUGUI>().text = Core.Instance.prestigeManager.rewardsAndRequirements[currentRoom][tempI].reqPoint + string.Empty;
        }


        if (prestigeAnimation != null) StopCoroutine(prestigeAnimation);
        prestigeAnimation = StartCoroutine(UpdatePrestigeValue(0f, currentPrestigePercentage, durationTime));
        // With ignoreTimeScale set, the close button is wired once the fill animation's duration
        // has passed, so the window cannot be closed by that button before then.
        DOVirtual.DelayedCall(durationTime, () =>
        {
            closeBtn = transform.Find("Close Button").gameObject;
            closeBtn.GetComponent<Button>().onClick.AddListener(delegate
            {
                SoundManager.PlaySFX("button_click");
                Core.Instance.windowManager.CloseActiveWindow(true);
            });
        }, true);
    }

    /// <summary>
    /// Claims one tier if the progress read at Start meets its requirement; clicks below the
    /// requirement only play the sound.
    /// </summary>
    public void OnRewardClick(int index, int requirements)
    {
        SoundManager.PlaySFX("button_click");
        if (currentPrestigeProgress >= requirements)
        {
            RoomRewardAndRequirement reqRow = Core.Instance.prestigeManager.rewardsAndRequirements[currentRoom][index];
            // The claimed flag is stored at the row's number minus one; for example, row number 3
            // writes slot 2, and that same slot is sent to the backend under the room's key.
            SaveManager.playerData.privateData.prestigeRewardClaimed[currentRoom][reqRow.no - 1] = true;
            SaveManager.SaveGame();
            FirebaseManager.Instance.UpdatePlayerData(new Dictionary<string, object> { { "private/r/" + currentRoom + "/" + (reqRow.no - 1), SaveManager.playerData.privateData.prestigeRewardClaimed[currentRoom][reqRow.no - 1]} }, null, false, true);
            // Marks the tier claimed locally so the fill animation stops treating it as claimable.
            decorCollectedClaimed[index] = true;
            Utilities.AddRegular(Utilities.ParseRegular(Core.Instance.prestigeManager.rewardsAndRequirements[currentRoom][index].rewards, ParseRegularFormat.NormalWithAmount)
                        , true);
            // Refreshes the scene's prestige panel so it reflects the claim.
            GameObject.FindGameObjectWithTag("GameController").GetComponent<DecorSceneController>().prestigePanel.UpdateView();
            StartCoroutine(ClaimReward(index));

            WrapperClass.LogEvent("Claim Prestige Reward", new Dictionary<string, object> { { "Room", SaveManager.playerData.publicData.currentRoom } });
        }
    }

    /// <summary>
    /// Swaps the marker to the claimed look: the icon is hidden, transparent and enlarged, then
    /// after 0.1 seconds fades in over 0.5 seconds while shrinking to normal size with an overshoot
    /// ease.
    /// </summary>
    IEnumerator ClaimReward(int index)
    {
        reward[index].transform.Find("Booster").gameObject.GetComponent<Image>().sprite = rewardAlreadyBeCollectedIMG;
        reward[index].transform.Find("Booster/Image/Text").gameObject.SetActive(false);
        reward[index].transform.Find("Booster/Notif").gameObject.SetActive(false);
        reward[index].GetComponent<Button>().enabled = false;
        Image icon = reward[index].transform.Find("Booster/Image").gameObject.GetComponent<Image>();
        icon.gameObject.SetActive(false);
        icon.color = new Color(1f, 1f, 1f, 0);
        icon.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        icon.sprite = rewardHasBeenCollectedIMG;

        yield return new WaitForSeconds(0.1f);

        icon.gameObject.SetActive(true);
        icon.DOFade(1f, 0.5f);
        icon.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);

    }

    /// <summary>
    /// Markers were reparented out from under the bar, so they are destroyed here explicitly along
    /// with the close button's listeners.
    /// </summary>
    private void OnDestroy()
    {
        closeBtn.GetComponent<Button>().onClick.RemoveAllListeners();
        for (int i = 0; i < reward.Length; i++)
        {
            DestroyImmediate(reward[i]);
        }
    }


    /// <summary>
    /// Animates the bar from startValue to startValue + endValue over duration, one step per frame.
    /// Mathf.Lerp clamps the factor at 1, so the last frame lands on the end value.
    /// </summary>
    public IEnumerator UpdatePrestigeValue(float startValue, float endValue, float duration)
    {
        float elapseTime = 0;
        bool complete = true;
        int rewardItemNo = 0;
        while (complete)
        {
            elapseTime += Time.deltaTime;
            float factor = elapseTime / duration;
            // With a zero duration the factor is elapsed divided by zero, which Lerp clamps to the
            // end value, so the loop exits after one frame.
            float currentValue = Mathf.Lerp(startValue, startValue + endValue, factor);
            fillBar.value = currentValue;
            // Markers are checked in table order; one whose fraction the bar has passed gets the
            // claimable background if it is unclaimed.
            if (rewardItemNo < rewardPositionPercentage.Length && fillBar.value >= rewardPositionPercentage[rewardItemNo])
            {
                if (!decorCollectedClaimed[rewardItemNo])
                {
                    reward[rewardItemNo].transform.Find("Booster").gameObject.GetComponent<Image>().sprite = rewardCanBeCollectedIMG;
                    rewardItemNo++;
                }
            }
            if (elapseTime >= duration)
            {
                complete = false;
            }
            yield return null;
        }
        // Pins the exact end value after the loop.
        fillBar.value = startValue + endValue;
    }
}
