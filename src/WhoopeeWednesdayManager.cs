using System.Collections.Generic;

/// <summary>
/// The Whoopee Wednesday quest: every normal level won puts cookies in the jar (one step), a level
/// lost empties it. The result of the last level is the saved quest status (1 won, -1 lost),
/// applied by UpdateStep. The step's rewards ("name:count") start the next levels. Core creates
/// the component with its other managers.
/// </summary>
public class WhoopeeWednesdayManager : QuestManager
{
    public WhoopeeWednesday activePrefab;

    public int CurrentStep
    {
        get { return SaveManager.playerData.privateData.whoopeeWednesdayStep; }
        set
        {
            SaveManager.playerData.privateData.whoopeeWednesdayStep = value;
            SaveManager.SaveGame();
        }
    }

    void Awake()
    {
        Rewards = new List<List<string>>
        {
            new List<string> { "moves:3" },
            new List<string> { "moves:3", "drill:1" },
            new List<string> { "moves:5", "bomb:1", "battery:1" }
        };
        TotalStep = Rewards.Count;
    }

    public void UpdateStep()
    {
        int status = SaveManager.playerData.privateData.questStatus;
        if (!isActive || status == 0) return;
        CurrentStep = status > 0 ? System.Math.Min(CurrentStep + 1, TotalStep) : 0;
        UpdateQuestStatus(0);
    }
}
