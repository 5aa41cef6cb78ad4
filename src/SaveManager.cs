/*
 * Keeps the single in-memory PlayerData, fills in missing fields, grows its lists to match the
 * game's data tables, and stores it on disk as JSON that is LZ4-compressed, Base64-encoded and
 * saved through ES2 with encryption. Init sets defaults with SetDefaultPlayerDataValue, pads lists
 * with ModifyLoadedVariables, and then stores a deep copy in playerDataNotReversible. SaveGame
 * writes at once or after a half-second DOTween delay, and each write can refresh that copy before
 * passing it to SavePerformed. LoadGame reverses the encoding, DeleteSaveGame resets to fresh data
 * through Init, and RevertSaveGame makes the stored copy live again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DG.Tweening;
using Newtonsoft.Json;
using UnityEngine;

public static class SaveManager
{
    /// <summary>
    /// Listeners get playerDataNotReversible rather than the live object; after a write made with
    /// copyFromPlayerData false, that is still the copy from an earlier Init or save.
    /// </summary>
    public delegate void SavePerformedHandler(PlayerData playerData);
    public static event SavePerformedHandler SavePerformed;
    
    private static PlayerData _playerData = null;
    /// <summary>
    /// Lazy access: when nothing is loaded yet it asks the Core singleton to initialise, then
    /// returns whatever _playerData holds afterwards, so callers depend on that initialisation
    /// having set it.
    /// </summary>
    public static PlayerData playerData
    {
        get
        {
            if (_playerData == null)
            {
                Singleton<Core>.Instance.Init(null);
            }
            return _playerData;
        }
    }
    
    public static PlayerData playerDataNotReversible;
    public static bool playerDataFetched;
    /// <summary>
    /// Pending delayed write from SaveGame; it is killed by the next SaveGame call and set back to
    /// null as soon as any write runs.
    /// </summary>
    private static Tween saveDelayedCall;

    public static bool forceLoadServerData = false;

    public static bool alreadyInit = false;
    public const string LOCAL_SAVE_TIME_KEY = "local_save_time";

    /// <summary>
    /// Runs only while alreadyInit is false; the passed data is completed, padded and made live,
    /// and its deep copy becomes the revert point.
    /// </summary>
    public static void Init(PlayerData playerData = null)
    {
        if (alreadyInit) return;

        // A null argument means starting over: a blank PlayerData is used and every PlayerPrefs
        // key is wiped, including the local save time that GetLocalSaveTime reads.
        if (playerData == null)
        {
            playerData = new PlayerData();
            PlayerPrefs.DeleteAll();
            PlayerPrefs.Save();
        }

        SetDefaultPlayerDataValue(playerData);
        // True when padding added entries the loaded data lacked, so the stored data no longer
        // matches what was loaded.
        shouldSyncData = ModifyLoadedVariables(playerData);

        _playerData = playerData;

        // Snapshot used by RevertSaveGame and handed to SavePerformed; edits to the live data do
        // not change it, but a save with copyFromPlayerData refreshes it.
        playerDataNotReversible = Utilities.DeepCopy(_playerData);
    }

    
    /// <summary>
    /// Skips saving entirely before Core is initialised or while a dialogue is open (any
    /// currentDialogueId other than -1).
    /// </summary>
    public static void SaveGame(bool copyFromPlayerData = true, bool forceSaveToCloud = false, bool writeImmediately = true)
    {
        if (!Core.alreadyInit) return;
        if (Singleton<Core>.Instance.dialogueManager.currentDialogueId != -1) return;
        // Killing the earlier pending call means a burst of delayed saves ends in one write with
        // the last call's flags.
        if (saveDelayedCall != null)
        {
            saveDelayedCall.Kill();
        }
        
        if (writeImmediately)
        {
            WriteSaveGameToDisk(copyFromPlayerData, forceSaveToCloud);
        }
        else
        {
            // The delay is 0.5 seconds; the tween is tagged "global" so DOTween calls that kill by
            // that id also cancel the pending write.
            saveDelayedCall = DOVirtual.DelayedCall(0.5f, () => { WriteSaveGameToDisk(copyFromPlayerData,
                forceSaveToCloud); }).SetId("global");
        }
    }

    public static bool shouldSyncData;

    /// <summary>
    /// Writes the live data through the getter, so an unloaded save is first brought in via Core
    /// before it is serialised.
    /// </summary>
    public static void WriteSaveGameToDisk(bool copyFromPlayerData = true, bool forceSaveToCloud = false)
    {
        if (UnityEngine.Debug.isDebugBuild) UnityEngine.Debug.Log("SAVE GAME!!");

        // Stamped on every write; LoadGame copies this back into
        // VersionManager.OnAppOpenedSavedGameVersion.
        playerData.privateData.gameVersion = Application.version;

        saveDelayedCall = null;

        var serPath = GetSavePath("playerData");

        string json = JsonConvert.SerializeObject(playerData);
        string json2 = CompressAndEncodeString(json);
        // The same path first gets the encoded text as plain content and then the ES2 encrypted
        // save, which LoadGame reads first and falls back from to the plain text if ES2 rejects
        // the file.
        File.WriteAllText(serPath, json2);
        
        try
        {
            ES2.Save(json2, serPath + "?encrypt=true");
        }
        catch (ES2InvalidDataException)
        {
            // assume the file is corrupted
            ES2.Delete(serPath);
            ES2.Save(json2, serPath + "?encrypt=true");
        }

        // Stored with the current culture's DateTime format, and GetLocalSaveTime parses it back
        // with the same culture.
        PlayerPrefs.SetString(LOCAL_SAVE_TIME_KEY, DateTime.Now.ToString());
        PlayerPrefs.Save();

        if (copyFromPlayerData)
        {
            playerDataNotReversible = Utilities.DeepCopy(playerData);
        }

        if (SavePerformed != null)
        {
            SavePerformed(playerDataNotReversible);
        }
    }

    /// <summary>
    /// Encoding order is UTF-8 bytes, LZ4 wrap, Base64; DecodeAndUncompressString undoes the steps
    /// in reverse order and the two must stay matched.
    /// </summary>
    public static string CompressAndEncodeString(string text)
    {
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(text);
        byte[] compressed = LZ4.LZ4Codec.Wrap(bytes);
        string encode = Convert.ToBase64String(compressed);
        
        return encode;
    }
    
    public static string DecodeAndUncompressString(string text)
    {
        byte[] bytes = Convert.FromBase64String(text);
        byte[] decompress = LZ4.LZ4Codec.Unwrap(bytes);
        string oriText = System.Text.Encoding.UTF8.GetString(decompress);
        return oriText;
    }
    
    /// <summary>
    /// Returns Utilities.TimeStampMinValue when no save has been recorded on this device, including
    /// right after Init wiped PlayerPrefs.
    /// </summary>
    public static DateTime GetLocalSaveTime()
    {
        if(PlayerPrefs.HasKey(LOCAL_SAVE_TIME_KEY))
        {
            var timeString = PlayerPrefs.GetString(LOCAL_SAVE_TIME_KEY);
            return DateTime.Parse(timeString);
        }

        return Utilities.TimeStampMinValue;
    }
    
    /// <summary>
    /// Returns null when no .sav file exists; a returned object has not yet been through
    /// SetDefaultPlayerDataValue or ModifyLoadedVariables, which Init applies.
    /// </summary>
    public static PlayerData LoadGame()
    {
        var deserPath = GetSavePath("playerData");

        if(!DoesSaveGameExist("playerData"))
        {
            if (UnityEngine.Debug.isDebugBuild) UnityEngine.Debug.Log("Save Game Not Exist");
            return null;
        }
        
        string json;

        // ES2 rejecting the data leads to reading the same file as plain text, which matches the
        // plain content WriteSaveGameToDisk writes before the ES2 save.
        try
        {
            json = ES2.Load<string>(deserPath + "?encrypt=true");
        }
        catch (ES2InvalidDataException)
        {
            json = File.ReadAllText(deserPath);
        }

        string json2 = DecodeAndUncompressString(json);
        
        PlayerData playerData = JsonConvert.DeserializeObject<PlayerData>(json2);
        
        // Null-checked because JsonConvert returns null for JSON such as the literal null.
        if(playerData != null)
		{
			VersionManager.OnAppOpenedSavedGameVersion = playerData.privateData.gameVersion;
		}
		
        return playerData;
    }

    /// <summary>
    /// On success the live data and the alreadyInit flag are reset and Init runs with no data, so
    /// the player restarts with a blank PlayerData and cleared PlayerPrefs; it returns false only
    /// when the fallback File.Delete also throws.
    /// </summary>
    public static bool DeleteSaveGame(string name)
    {
		try
		{
			ES2.Delete(GetSavePath(name));
		}
		catch (ES2InvalidDataException)
		{
			try
			{
                File.Delete(GetSavePath(name));
            }
		    catch (Exception e2)
		    {
		        UnityEngine.Debug.Log(e2.StackTrace);
		        return false;
		    }
		    
		}
        _playerData = null;
        alreadyInit = false;
        Init();
        return true;
    }
    

    public static bool DoesSaveGameExist(string name)
    {
        return File.Exists(GetSavePath(name));
    }

    /// <summary>
    /// For "playerData" this gives Core.internalAndroidPath combined with "playerData.sav".
    /// </summary>
    static string GetSavePath(string name)
    {
        return Path.Combine(Core.internalAndroidPath, name + ".sav");
    }

    /// <summary>
    /// Replaces each null container with an empty one and raises negative counters to zero;
    /// ModifyLoadedVariables indexes these lists, so this has to run before it.
    /// </summary>
    public static void SetDefaultPlayerDataValue(PlayerData playerData)
    {
        if(playerData.publicData == null)
        {
            playerData.publicData = new PublicData();
        }

        if(playerData.privateData == null)
        {
            playerData.privateData = new PrivateData();
        }

        if (playerData.socialData == null)
        {
            playerData.socialData = new SocialData();
        }

        if(playerData.privateData.dialogueShowed == null)
        {
            playerData.privateData.dialogueShowed = new List<bool>();
        }

        if (playerData.privateData.achievementState == null)
        {
            playerData.privateData.achievementState = new List<int>();
        }
        
        if (playerData.privateData.cooldowns == null)
        {
            playerData.privateData.cooldowns = new List<CooldownData>();
        }

        if (playerData.privateData.currentAmulet == null)
        {
            // New saves start with seven amulet values; ModifyLoadedVariables then appends zeros
            // until there is one per BoosterData row.
            playerData.privateData.currentAmulet = new List<int>() {4, 4, 4, 4, 3, 3, 3};
        }

        if (playerData.publicData.currentRoom < 0)
        {
            playerData.publicData.currentRoom = 0;
        }

        if (playerData.privateData.decorItemLevel == null)
        {
            playerData.privateData.decorItemLevel = new List<List<int>>();
        }

        if (playerData.privateData.decorItemBought == null)
        {
            playerData.privateData.decorItemBought = new List<List<int>>();
        }
        
        if (playerData.privateData.decorBoughtOrder == null)
        {
            playerData.privateData.decorBoughtOrder = new List<List<int>>();
        }

        if (playerData.privateData.decorItemUnlocked == null)
        {
            playerData.privateData.decorItemUnlocked = new List<List<int>>();
        }

        if (playerData.privateData.decorCategoryUnlocked == null)
        {
            playerData.privateData.decorCategoryUnlocked = new List<List<bool>>();
        }

        if (playerData.privateData.limitAdsBonusCounter == null)
        {
            playerData.privateData.limitAdsBonusCounter = new List<int>();
        }
        
        if(playerData.privateData.prestigePoint == null)
        {
            playerData.privateData.prestigePoint = new List<int>();
        }
        
        if(playerData.privateData.specialOffers == null)
        {
            playerData.privateData.specialOffers = new List<SpecialOffer>();
        }
        
        if(playerData.privateData.treasureChestOffer == null)
        {
            playerData.privateData.treasureChestOffer = new List<TreasureChestOffer>();
        }
        
        if(playerData.privateData.prestigeRewardClaimed == null)
        {
            playerData.privateData.prestigeRewardClaimed = new List<List<bool>>();
        }
        
        if(playerData.privateData.purchasedIAPs == null)
        {
            playerData.privateData.purchasedIAPs = new List<IAPPurchaseData>();
        }
        
        
        if (playerData.publicData.roomUnlocked == null)
        {
            // A fresh list marks only the first room unlocked; later rooms are appended as locked
            // by ModifyLoadedVariables.
            playerData.publicData.roomUnlocked = new List<bool>() {true};
        }

        if (playerData.privateData.fortuneWheelData == null)
        {
            playerData.privateData.fortuneWheelData = new FortuneWheelData()
            {
                claimCount = 0,
                LastSpin = Utilities.TimeStampMinValue,
                todayRewards = new List<string>()
            };
        }
        
        if (playerData.socialData.friends == null)
        {
            playerData.socialData.friends = new Dictionary<string, Friend>();
        }
        
        if (playerData.socialData.userMails == null)
        {
            playerData.socialData.userMails = new Dictionary<string, Mail>();
        }
        
        if (playerData.socialData.adminMails == null)
        {
            playerData.socialData.adminMails = new Dictionary<string, Mail>();
        }
        
        if (playerData.socialData.receivedAdminMails == null)
        {
            playerData.socialData.receivedAdminMails = new Dictionary<string, int>();
        }
        
        if (playerData.privateData.completedEventID == null)
        {
            playerData.privateData.completedEventID = new List<int>();
        }

        if (playerData.privateData.totalLoginDays < 0)
        {
            playerData.privateData.totalLoginDays = 0;
        }

        if (playerData.privateData.lastDayLoginBonusClaimed < 0)
        {
            playerData.privateData.lastDayLoginBonusClaimed = 0;
        }

        if (playerData.privateData.lastIndexLoginBonusClaimed < 0)
        {
            playerData.privateData.lastIndexLoginBonusClaimed = 0;
        }

        if (playerData.privateData.questStatus < 0)
        {
            playerData.privateData.questStatus = 0;
        }
        
        if (playerData.privateData.mondayFundayStep < 0)
        {
            playerData.privateData.mondayFundayStep = 0;
        }

        if (playerData.privateData.whoopeeWednesdayStep < 0)
        {
            playerData.privateData.whoopeeWednesdayStep = 0;
        }
        
        if (playerData.publicData.tournamentParticipated == null)
        {
            playerData.publicData.tournamentParticipated = new Dictionary<string, int>();
        }

        if (playerData.privateData.movesCollectorCurrentMovesCount < 0)
        {
            playerData.privateData.movesCollectorCurrentMovesCount = 0;
        }

        if (playerData.privateData.tournamentWinningCounts == null)
        {
            playerData.privateData.tournamentWinningCounts = new List<int>() {0, 0, 0};
        } 
        if (playerData.privateData.levelofthedayTierRewards < 0)
        {
            playerData.privateData.levelofthedayTierRewards = 0;
        }
    }
    

    /// <summary>
    /// The room count is bounded three ways: the highest prestige room plus one, the decor room
    /// count and the client room row count. Dialogue rooms are then counted up from 3. For example,
    /// prestige rooms 0 to 5 give 6, with 6 decor keys and 8 client rows the cap is 6, and if
    /// "room_3" and "room_4" exist but "room_5" does not, the result is 5.
    /// </summary>
    public static int AvailableRoomCount()
    {
        int count = 0;
            
        for (int j = 0; j < PrestigeRewardData.Instance.Rows.Count; j++)
        {
            count = Math.Max(count, PrestigeRewardData.Instance.Rows[j]._Room + 1);
        }

        var availableDecorRoom = Math.Min(DecorData.Instance.Data.Keys.Count, ClientRoomData.Instance.AllRows.Count);
        var availableRoom = Math.Min(count, availableDecorRoom);
        
        // The count never drops below 3 through this loop, even when availableRoom is smaller.
        int dialogueRoomCount = 3;
        for (; dialogueRoomCount < availableRoom; dialogueRoomCount++)
        {
            if (DialogueEventData.Instance.AvailableDialogueRoom.ContainsKey("room_" + dialogueRoomCount) == false)
            {
                break;
            }
        }

        // A room index missing from the decor data cuts the count to that index, so every index
        // below the result has decor rows, which the decor loop in ModifyLoadedVariables relies
        // on.
        for (int j = 0; j < dialogueRoomCount; j++)
        {
            if (!DecorData.Instance.Data.Keys.Contains(j))
            {
                return j;
            }
        }
        
        return dialogueRoomCount;
    }

    /// <summary>
    /// Appends default entries until each list matches the current tables (one per AdsTarget value,
    /// room, booster, dialogue and achievement) and never removes any. It returns whether anything
    /// was added, which Init stores in shouldSyncData.
    /// </summary>
    public static bool ModifyLoadedVariables(PlayerData playerData)
    {
        bool hasAnythingDifferent = false;
        
        int count = AvailableRoomCount();
        
        while(playerData.privateData.limitAdsBonusCounter.Count < Enum.GetValues(typeof(AdsTarget)).Length)
        {
            playerData.privateData.limitAdsBonusCounter.Add(0);
            hasAnythingDifferent = true;
        }

        while (playerData.publicData.roomUnlocked.Count < count)
        {
            playerData.publicData.roomUnlocked.Add(false);
            hasAnythingDifferent = true;
        }
        
        while (playerData.privateData.prestigePoint.Count < count)
        {
            playerData.privateData.prestigePoint.Add(0);
            hasAnythingDifferent = true;
        }
        
        while (playerData.privateData.decorBoughtOrder.Count < count)
        {
            playerData.privateData.decorBoughtOrder.Add(new List<int>());
            hasAnythingDifferent = true;
        }
        
        while (playerData.privateData.prestigeRewardClaimed.Count < count)
        {
            playerData.privateData.prestigeRewardClaimed.Add(new List<bool>());
        }

        // For each prestige row in a counted room, one false is appended when that room's list is
        // shorter than the row's _No, so rows in ascending _No order grow the list one entry per
        // row.
        for (int i = 0; i < PrestigeRewardData.Instance.Rows.Count; i++)
        {
            var target = PrestigeRewardData.Instance.Rows[i];
            
            if (target._Room >= count)
            {
                continue;
            }
            
            if (playerData.privateData.prestigeRewardClaimed[target._Room].Count < target._No)
            {
                playerData.privateData.prestigeRewardClaimed[target._Room].Add(false);
            }
        }
        
        while (playerData.privateData.currentAmulet.Count < Google2u.BoosterData.Instance.Rows.Count)
        {
            playerData.privateData.currentAmulet.Add(0);
            hasAnythingDifferent = true;
        }
        
        while (playerData.privateData.dialogueShowed.Count < DialogueEventData.Instance.AllRows.Count)
        {
            playerData.privateData.dialogueShowed.Add(false);
            hasAnythingDifferent = true;
        }

        while (playerData.privateData.achievementState.Count < Google2u.Achievements.Instance.Rows.Count)
        {
            playerData.privateData.achievementState.Add(0);
            hasAnythingDifferent = true;
        }

        // Until the first dialogue has been shown, the balance is set back to 55 coins, 0 gems and
        // 5 lives each time this runs.
        if (playerData.privateData.dialogueShowed.Count > 0 && !playerData.privateData.dialogueShowed[0])
        {
            playerData.privateData.totalCoins = 55;
            playerData.privateData.totalGems = 0;
            playerData.privateData.lives = 5;
        }

        // Dates at or below the minimum timestamp count as unset and are replaced with the current
        // UTC time.
        if (playerData.privateData.firstDayPlayed <= Utilities.TimeStampMinValue)
        {
            playerData.privateData.firstDayPlayed = DateTime.UtcNow;
            hasAnythingDifferent = true;
        }

        // Each pass adds at most one room list to each outer decor list while it is shorter than
        // count, so by room j there are at least j + 1 entries and indexing with [j] below is in
        // range.
        for (int j = 0; j < count; j++)
        {
            if (playerData.privateData.decorItemLevel.Count < count)
            {
                playerData.privateData.decorItemLevel.Add(new List<int>());
                hasAnythingDifferent = true;
            }
            
            if (playerData.privateData.decorItemBought.Count < count)
            {
                playerData.privateData.decorItemBought.Add(new List<int>());
                hasAnythingDifferent = true;
            }
            
            if (playerData.privateData.decorItemUnlocked.Count < count)
            {
                playerData.privateData.decorItemUnlocked.Add(new List<int>());
                hasAnythingDifferent = true;
            }
            
            if (playerData.privateData.decorCategoryUnlocked.Count < count)
            {
                playerData.privateData.decorCategoryUnlocked.Add(new List<bool>());
                hasAnythingDifferent = true;
            }
            
            DecorDataRow temp = null;
            // The category count is taken from the last decor row of the room, e.g. a last
            // _CategoryIdx of 4 means 5 categories, so the rows are expected to end with the
            // highest category.
            int j1 = DecorData.Instance.Data[j][DecorData.Instance.Data[j].Count - 1]._CategoryIdx + 1;

            while (playerData.privateData.decorItemBought[j].Count < j1)
            {
                // A new category starts as bought and unlocked only if it has a variant-0 row;
                // otherwise it gets 0.
                temp = DecorData.Instance.Data[j].Find(x => x._CategoryIdx == playerData.privateData.decorItemBought[j].Count && x._VariantIdx == 0);
                playerData.privateData.decorItemBought[j].Add(temp != null ? 1 : 0);
                hasAnythingDifferent = true;
            }
            
            while (playerData.privateData.decorItemUnlocked[j].Count < j1)
            {
                temp = DecorData.Instance.Data[j].Find(x => x._CategoryIdx == playerData.privateData.decorItemUnlocked[j].Count && x._VariantIdx == 0);
                playerData.privateData.decorItemUnlocked[j].Add(temp != null ? 1 : 0);
                hasAnythingDifferent = true;
            }

            while (playerData.privateData.decorItemLevel[j].Count < j1)
            {
                temp = DecorData.Instance.Data[j].Find(x => x._CategoryIdx == playerData.privateData.decorItemLevel[j].Count && x._VariantIdx == 0);
                // A category with a variant-0 row starts at level 0; one without gets -1.
                playerData.privateData.decorItemLevel[j].Add(temp != null ? 0 : -1);
                hasAnythingDifferent = true;
            }

            while (playerData.privateData.decorCategoryUnlocked[j].Count < j1)
            {
                playerData.privateData.decorCategoryUnlocked[j].Add(false);
                hasAnythingDifferent = true;
            }
        }

        return hasAnythingDifferent;
    }

    public static void RevertSaveGame()
    {
        // Restores the latest snapshot (from Init or the last copying save) and discards all changes made since.
        _playerData = Utilities.DeepCopy(playerDataNotReversible);
    }
}
