/*
 * Shows the progress a player stands to lose by giving up: tournament progress collected this
 * session, and, on normal levels, either the whoopee wednesday step count or the monday funday
 * step with before-and-after reward icons. UpdateView builds all of it from the managers' current
 * state. It runs on Start and on every enable, so the view is refreshed each time the window is
 * shown. The continue button returns to the previous UI page.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class WProgressLoseInfo : MonoBehaviour
{
    /// <summary>
    /// Set true on enable and false on disable.
    /// </summary>
    [HideInInspector]
    public bool IsShowing;
    [SerializeField] private TextMeshProUGUI tournamentProgressText;
    [SerializeField] private Image tournamentTargetImage;
    [SerializeField] private GameObject tournamentProgressContainer;
    [SerializeField] private TextMeshProUGUI whoopeeWednesdayProgressText;
    [SerializeField] private Image whoopeeWednesdayTargetImage;
    [SerializeField] private GameObject whoopeeWednesdayProgressContainer;
    [SerializeField] private TextMeshProUGUI mondayFundayProgressAfterText;
    [SerializeField] private TextMeshProUGUI mondayFundayProgressBeforeText;
    [SerializeField] private GameObject mondayFundayProgressContainer;
    [SerializeField] private List<GameObject> mondayFundayBeforeReward;
    [SerializeField] private List<GameObject> mondayFundayAfterReward;

    void Start ()
    {
        UpdateView();
    }

    private void UpdateView()
    {
        // Scans tournaments in order and shows the first ongoing one, with its own data, whose
        // session progress is above zero; the loop breaks there.
        List<TournamentData> datas = Core.Instance.tournamentManager.GetAllTournamentData();

        for (int i = 0; i < datas.Count; i++)
        {
            if (datas[i].IsTournamentOnGoing && datas[i].myTournamentData != null)
            {
                int currentProgress = 0;

                // The choice between requirement targets and regular targets is made from the
                // field's tournamentData, not from datas[i], so it is the same on every pass.
                // Requirement targets apply while that tournament is counting down, or running
                // without a room.
                if (MonoBehaviourAssistant<FieldAssistant>.main.tournamentData.IsTournamentInCountdown || 
                    MonoBehaviourAssistant<FieldAssistant>.main.tournamentData.IsTournamentOnGoing && string.IsNullOrEmpty(MonoBehaviourAssistant<FieldAssistant>.main.tournamentData.myTournamentData.room))
                {
                    // Only the first target's first condition is read. Its Status key indexes the
                    // session counters, and the same value is written to the text.
                    currentProgress = GameStatus.Instance.CurrentSessionStatus[datas[i].settings.tournamentRequirements.tournamentTargetRequirements[0].conditions[0].Status];
                    tournamentTargetImage.sprite = Core.Instance.iconsAtlas[datas[i].settings.tournamentRequirements.tournamentTargetRequirements[0].conditions[0].GetTargetSprite()];
                    tournamentProgressText.text = GameStatus.Instance.CurrentSessionStatus[datas[i].settings.tournamentRequirements.tournamentTargetRequirements[0].conditions[0].Status] + "";
                }
                else
                {
                    currentProgress = GameStatus.Instance.CurrentSessionStatus[datas[i].settings.targets[0].conditions[0].Status];
                    tournamentTargetImage.sprite = Core.Instance.iconsAtlas[datas[i].settings.targets[0].conditions[0].GetTargetSprite()];
                    tournamentProgressText.text = GameStatus.Instance.CurrentSessionStatus[datas[i].settings.targets[0].conditions[0].Status] + "";
                }

                // Image and text are overwritten by each examined tournament even at zero
                // progress; they stay visible only if the container ends up active.
                if (currentProgress > 0)
                {
                    tournamentProgressContainer.SetActive(true);
                    break;
                }
                else
                {
                    // The container is hidden only when the last entry is reached without a match.
                    // With an empty list the loop never runs, and the container keeps its previous
                    // state.
                    if (i == datas.Count - 1)
                    {
                        tournamentProgressContainer.SetActive(false);
                    }
                }
            }
            else
            {
                if (i == datas.Count - 1)
                {
                    tournamentProgressContainer.SetActive(false);
                }
            }
        }

        if (LevelData.Instance.CurrentLevelType == GameDetails.LevelType.Normal)
        {
            // Whoopee wednesday takes precedence: while its step is above zero the monday funday
            // row is hidden, and the text reads e.g. "3 / 5".
            if (Core.Instance.whoopeeWednesdayManager.CurrentStep > 0)
            {
                whoopeeWednesdayProgressContainer.SetActive(true);
                whoopeeWednesdayProgressText.text = Core.Instance.whoopeeWednesdayManager.CurrentStep + " / " + Core.Instance.whoopeeWednesdayManager.TotalStep;
                mondayFundayProgressContainer.SetActive(false);
            }
            else
            {
                // Step value before the loss; the after text shows one step lower, so step 4 reads
                // "4" then "3".
                int beforeReward = Core.Instance.mondayFundayManager.CurrentStep;
                whoopeeWednesdayProgressContainer.SetActive(false);
                if (Core.Instance.mondayFundayManager.CurrentStep > 0)
                {
                    mondayFundayProgressContainer.SetActive(true);
                    mondayFundayProgressBeforeText.text = beforeReward.ToString();
                    mondayFundayProgressAfterText.text = (beforeReward - 1).ToString();
                    foreach (GameObject reward in mondayFundayBeforeReward) reward.SetActive(false);
                    foreach (GameObject reward in mondayFundayAfterReward) reward.SetActive(false);
                    // Reward buckets: step 5 shows before index 2 and after index 3; 10 or more
                    // uses index 5 for both. Reward objects are cleared first, then activated here.
                    if (beforeReward == 1)
                    {
                        // Step 1 maps both sides to index 0. Each later bucket pairs two steps:
                        // step 2 gives before 1, after 1, and step 3 gives before 1, after 2. Both
                        // reward lists therefore need at least six entries.
                        mondayFundayBeforeReward[0].SetActive(true);
                        mondayFundayAfterReward[0].SetActive(true);
                    }
                    else if (beforeReward <= 3)
                    {
                        mondayFundayBeforeReward[1].SetActive(true);
                        if (beforeReward == 2)
                        {
                            mondayFundayAfterReward[1].SetActive(true);
                        }
                        else
                        {
                            mondayFundayAfterReward[2].SetActive(true);
                        }
                    }
                    else if (beforeReward <= 5)
                    {
                        mondayFundayBeforeReward[2].SetActive(true);
                        if (beforeReward == 4)
                        {
                            mondayFundayAfterReward[2].SetActive(true);
                        }
                        else
                        {
                            mondayFundayAfterReward[3].SetActive(true);
                        }
                    }
                    else if (beforeReward <= 7)
                    {
                        // Steps 6 and 7 use before index 3, with after index 3 or 4.
                        mondayFundayBeforeReward[3].SetActive(true);
                        if (beforeReward == 6)
                        {
                            mondayFundayAfterReward[3].SetActive(true);
                        }
                        else
                        {
                            mondayFundayAfterReward[4].SetActive(true);
                        }
                    }
                    else if (beforeReward <= 9)
                    {
                        // Steps 8 and 9 use before index 4, with after index 4 or 5.
                        mondayFundayBeforeReward[4].SetActive(true);
                        if (beforeReward == 8)
                        {
                            mondayFundayAfterReward[4].SetActive(true);
                        }
                        else
                        {
                            mondayFundayAfterReward[5].SetActive(true);
                        }
                    }
                    else
                    {
                        mondayFundayBeforeReward[5].SetActive(true);
                        mondayFundayAfterReward[5].SetActive(true);
                    }
                }
                else
                {
                    // A step of zero or less hides the monday funday row.
                    mondayFundayProgressContainer.SetActive(false);
                }
            }
        }
        else
        {
            // Levels other than normal show neither step event.
            mondayFundayProgressContainer.SetActive(false);
            whoopeeWednesdayProgressContainer.SetActive(false);
        }
    }

    void OnEnable()
    {
        // Unity calls OnEnable before Start, so on the first showing UpdateView runs twice; later
        // showings refresh only here.
        UpdateView();
        IsShowing = true;
    }

    void OnDisable()
    {
        IsShowing = false;    
    }

    public void OnButtonClick (string name)
    {
        switch (name)
        {
            case "continue":
                // "continue" is the only handled name; any other is ignored.
                MonoBehaviourAssistant<UIAssistant>.main.ShowPreviousPage();
                break;
        }
    }
}
