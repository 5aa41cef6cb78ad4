using System.Collections.Generic;

/// <summary>
/// The Monday Funday quest: every normal level won climbs one step and every level lost drops one.
/// The result of the last level is the saved quest status (1 won, -1 lost), applied by UpdateStep.
/// The step's rewards ("name:count") start the next levels. Core creates the component with
/// its other managers.
/// </summary>
public class MondayFundayManager : QuestManager
{
    public MondayFunday activePrefab;

    public int CurrentStep
    {
        get { return SaveManager.playerData.privateData.mondayFundayStep; }
        set
        {
            SaveManager.playerData.privateData.mondayFundayStep = value;
            SaveManager.SaveGame();
        }
    }

    void Awake()
    {
        List<string>[] rewardsByBucket =
        {
            new List<string> { "drill:1" },
            new List<string> { "bomb:1" },
            new List<string> { "drill:1", "bomb:1" },
            new List<string> { "battery:1" },
            new List<string> { "drill:1", "battery:1" },
            new List<string> { "drill:1", "bomb:1", "battery:1" }
        };
        // Steps 1, 2-3, 4-5, 6-7, 8-9 and 10 share a reward, as the lose info shows them.
        Rewards = new List<List<string>>();
        for (int step = 1; step <= 10; step++)
        {
            Rewards.Add(rewardsByBucket[step == 1 ? 0 : step / 2]);
        }
        TotalStep = Rewards.Count;
    }

    public void UpdateStep()
    {
        int status = SaveManager.playerData.privateData.questStatus;
        if (!isActive || status == 0) return;
        CurrentStep = status > 0 ? System.Math.Min(CurrentStep + 1, TotalStep) : System.Math.Max(CurrentStep - 1, 0);
        UpdateQuestStatus(0);
    }
}
