/*
 * Tracks prestige points per room and the rewards they unlock. InitReward must run first: it
 * builds rewardsAndRequirements from the reward data table for unlocked rooms, grows the saved
 * claimed-flag table to fit, and resets each room's saved points to the decor bought there,
 * uploading the list if any count changed. The query methods then read these structures by room
 * index.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One reward row: its number within the room (claimed flags use no - 1), the points needed, and
/// the reward strings.
/// </summary>
public struct RoomRewardAndRequirement
{
    public int no { get; set; }
    public int reqPoint { get; set; }
    public List<string> rewards { get; set; }
}

public class PrestigeManager : GlobalPanelBase
{
    public Dictionary<int, List<RoomRewardAndRequirement>> rewardsAndRequirements = new Dictionary<int, List<RoomRewardAndRequirement>>();

    private string currentDecorRoom;

    private void Awake()
    {
        type = GlobalPanelType.Prestige;
    }

    public void InitReward()
    {
        rewardsAndRequirements = new Dictionary<int, List<RoomRewardAndRequirement>>();

        int availableMaxRoom = SaveManager.AvailableRoomCount();
        foreach (PrestigeRewardDataRow row in PrestigeRewardData.Instance.Rows)
        {
            // Rooms at or beyond the available count are skipped; with 3 available rooms only rows
            // for rooms 0 to 2 are kept.
            if (row._Room >= availableMaxRoom) continue;

            var reward = new RoomRewardAndRequirement()
            {
                no = row._No,
                reqPoint = row._Prestige,
                rewards = row._Reward
            };

            if (!rewardsAndRequirements.ContainsKey(row._Room))
            {
                rewardsAndRequirements.Add(row._Room, new List<RoomRewardAndRequirement>());
            }
            rewardsAndRequirements[row._Room].Add(reward);

            // Adds at most one list per row when the table is too short to index this room; a
            // table of 2 lists grows to 3 for a room-2 row.
            if (SaveManager.playerData.privateData.prestigeRewardClaimed.Count <= row._Room)
            {
                SaveManager.playerData.privateData.prestigeRewardClaimed.Add(new List<bool>());
            }
            // A row numbered 3 needs a third flag; one false is added when the room's list is
            // shorter.
            if (SaveManager.playerData.privateData.prestigeRewardClaimed[row._Room].Count < row._No)
            {
                SaveManager.playerData.privateData.prestigeRewardClaimed[row._Room].Add(false);
            }
        }

        // Update max value
        bool changed = false;
        // Each unlocked room's points are set to the count GetCategoryDecorBoughtCount returns.
        for (int i = 0; i < SaveManager.playerData.privateData.prestigePoint.Count; i++)
        {
            if (i >= availableMaxRoom) continue;

            int max = Singleton<Core>.Instance.decorManager.GetCategoryDecorBoughtCount(i);
            if (max != SaveManager.playerData.privateData.prestigePoint[i])
            {
                SaveManager.playerData.privateData.prestigePoint[i] = max;
                changed = true;
            }
        }
        // The whole point list goes up as one JSON string, and only when some value changed.
        if (changed)
        {
            FirebaseBackend.FirebaseManager.Instance.UpdatePlayerDataRaw(
             new Dictionary<string, string>() { { "private/q", JsonConvert.SerializeObject(SaveManager.playerData.privateData.prestigePoint) } },
             null, false, true
             );
        }
    }

    /// <summary>
    /// Needs InitReward to have built an entry for the current room. True at the first unclaimed
    /// reward whose requirement the room's points meet.
    /// </summary>
    public bool CanClaimReward()
    {
        Debug.Log("Current room " + SaveManager.playerData.publicData.currentRoom);
        for (int i = 0; i < rewardsAndRequirements[SaveManager.playerData.publicData.currentRoom].Count; i++)
        {
            var reward = rewardsAndRequirements[SaveManager.playerData.publicData.currentRoom][i];
            if (!SaveManager.playerData.privateData.prestigeRewardClaimed[SaveManager.playerData.publicData.currentRoom][reward.no - 1] &&
                reward.reqPoint <= SaveManager.playerData.privateData.prestigePoint[SaveManager.playerData.publicData.currentRoom])
            {
                return true;
            }
        }
        return false;
    }

   

    /// <summary>
    /// Plays the collect sound only for animated adds, then defers to the base panel.
    /// </summary>
    public override void Add(double amount, bool useAnimation = false, Vector2 fromPosition = default(Vector2))
    {
        if (useAnimation) SoundManager.PlayCappedSFX(SoundManager.LoadFromGroup("collect_exp"), "got_item", float.MaxValue, float.MaxValue, default(Vector3));
        base.Add(amount, useAnimation, fromPosition);
    }

    public int GetMaxPoints(int room)
    {
        return Singleton<Core>.Instance.decorManager.GetTotalCategoryInRoom(room);
    }

    /// <summary>
    /// True once the saved points reach the room's category total.
    /// </summary>
    public bool IsMaxPoints(int room)
    {
        
        return SaveManager.playerData.privateData.prestigePoint[room] >= GetMaxPoints(room);
        
    }

    public int GetValue(int room)
    {
        
        return  SaveManager.playerData.privateData.prestigePoint[room];
        
    }

    
}
