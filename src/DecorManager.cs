/*
 * Answers decor questions per room and category from the static DecorData table and saved player
 * data, where bought and unlocked variants are one integer bit field per room and category,
 * indexed by variant. The unlock queries also record unlocks when requirements are met, while Use
 * and Build write to the current room and save.
 */
using System.Linq;
using UnityEngine;

public class DecorManager
{
    /// <summary>
    /// A table row with variant 0 marks a category with a default item, which the bought counts
    /// leave out.
    /// </summary>
    public bool IsDecorHasDefault(int roomIdx, int category)
    {
        return DecorData.Instance.Data[roomIdx].Find(x => x._CategoryIdx == category && x._VariantIdx == 0) != null;
    }

    public bool IsOwned(int roomIdx, int category, int variant)
    {
        return Utilities.TestBinaryIntValue(SaveManager.playerData.privateData.decorItemBought[roomIdx][category], variant);
    }

    public bool IsOwned(int roomIdx, int category)
    {
        if (IsDecorHasDefault(roomIdx, category))
        {
            // The default's bit is subtracted; e.g. bits 0 and 2 set give BitCount 2, so one
            // bought item, and owning only the default is false.
            return Utilities.BitCount(SaveManager.playerData.privateData.decorItemBought[roomIdx][category]) - 1 > 0;
        }

        return Utilities.BitCount(SaveManager.playerData.privateData.decorItemBought[roomIdx][category]) > 0;
    }

    /// <summary>
    /// Uses the requirements of the first non-default row in the category; once met, the unlocked
    /// flag is set and stays set even if later checks fail. No save happens here.
    /// </summary>
    public bool IsCategoryUnlocked(int roomIdx, int category)
    {
        if (Settings.unlockAllFeatures)
        {
            return true;
        }

        var dataRow = DecorData.Instance.Data[roomIdx].FirstOrDefault(data =>
            data._CategoryIdx == category && data._VariantIdx != 0);

        if (Utilities.CheckRequirements(roomIdx, dataRow._Requirements))
        {
            SaveManager.playerData.privateData.decorCategoryUnlocked[roomIdx][category] = true;
        }

        return SaveManager.playerData.privateData.decorCategoryUnlocked[roomIdx][category];
    }

    public bool IsUnlocked(int roomIdx, int category, int variant)
    {
        if (Settings.unlockAllFeatures)
        {
            return true;
        }

        var dataRow = DecorData.Instance.Data[roomIdx].FirstOrDefault(data =>
            data._CategoryIdx == category && data._VariantIdx == variant);

        // A stored bit wins without rechecking requirements.
        if (Utilities.TestBinaryIntValue(SaveManager.playerData.privateData.decorItemUnlocked[roomIdx][category],
            variant))
        {
            return true;
        }

        // Meeting the requirements records the unlock, so this query changes saved state.
        if (Utilities.CheckRequirements(roomIdx, dataRow._Requirements))
        {
            if (Debug.isDebugBuild)
            {
                Debug.Log("Decor Item Unlocked! category, variant: " + category + ", " + variant);
            }

            UnlockDecor(roomIdx, category, variant);

            return true;
        }

        return false;
    }

    public void UnlockDecor(int roomIdx, int category, int variant)
    {
        SaveManager.playerData.privateData.decorItemUnlocked[roomIdx][category] =
            Utilities.SetBinaryIntValue(SaveManager.playerData.privateData.decorItemUnlocked[roomIdx][category],
                variant);
    }

    public void UnlockCategory(int roomIdx, int category)
    {
        SaveManager.playerData.privateData.decorCategoryUnlocked[roomIdx][category] = true;
    }

    public int GetBoughtDecorCount(int room, int category)
    {
        if (IsDecorHasDefault(room, category))
        {
            return Utilities.BitCount(SaveManager.playerData.privateData.decorItemBought[room][category]) - 1;
        }

        return Utilities.BitCount(SaveManager.playerData.privateData.decorItemBought[room][category]);
    }

    public int GetCategoryDecorBoughtCount(int room)
    {
        var boughtCount = 0;

        // The length of the room's category-unlock list serves as the category count; each
        // category with a non-default bought item adds one.
        for (var i = 0; i < SaveManager.playerData.privateData.decorCategoryUnlocked[room].Count; i++)
        {
            if (IsOwned(room, i))
            {
                ++boughtCount;
            }
        }

        return boughtCount;
    }

    public int GetTotalCategoryInRoom(int room)
    {
        // Relies on the room's rows being ordered by category with zero-based indices; e.g. a last
        // row of category 4 gives 5 categories.
        return DecorData.Instance.Data[room][DecorData.Instance.Data[room].Count - 1]._CategoryIdx + 1;
    }

    public int GetBoughtDecorCount(int room)
    {
        var boughtCount = 0;

        for (var i = 0; i < SaveManager.playerData.privateData.decorCategoryUnlocked[room].Count; i++)
        {
            boughtCount += GetBoughtDecorCount(room, i);
        }

        return boughtCount;
    }

    /// <summary>
    /// Stores the variant as the one in use for that category in the current room, then saves.
    /// </summary>
    public void Use(int category, int variant)
    {
        SaveManager.playerData.privateData.decorItemLevel[SaveManager.playerData.publicData.currentRoom][category] =
            variant;
        SaveManager.SaveGame();
    }

    public int GetVariantInUse(int category)
    {
        return SaveManager.playerData.privateData.decorItemLevel[SaveManager.playerData.publicData.currentRoom][
            category];
    }

    /// <summary>
    /// Sets the variant's bought bit in the current room and saves; the result is always true.
    /// </summary>
    public bool Build(int category, int variant)
    {
        var playerDataItemBought =
            SaveManager.playerData.privateData.decorItemBought[SaveManager.playerData.publicData.currentRoom][category];
        var result = Utilities.SetBinaryIntValue(playerDataItemBought, variant);

        SaveManager.playerData.privateData.decorItemBought[SaveManager.playerData.publicData.currentRoom][category] =
            result;
        SaveManager.SaveGame();

        return true;
    }
}
