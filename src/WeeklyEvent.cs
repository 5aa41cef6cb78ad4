/*
 * Loads weekly event definitions from remote-settings JSON or a test file. Expired and unexpired
 * events are split apart, and the unexpired event with the earliest start becomes
 * currentActiveEvent. Its levels come either from a list of local level indices or from XML inside
 * a downloaded asset bundle. SyncProgress must follow Init: it creates or resets the player's
 * progress record when the active event changes, and applies the checkpoint rollback after the
 * last bypass is spent. It then starts EventBypass with the event's lives and cooldown.
 * CompleteLevel, FailLevel and Event.ClaimReward change the shared SaveManager progress, and most
 * of them also push it to Firebase.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;

public class WeeklyEvent : MonoBehaviour
{
    [Serializable]
    public class Event
    {
        /// <summary>
        /// Checkpoint levels; CurrentCheckPoint returns the highest one the player has reached.
        /// </summary>
        public const int FIRST_CHECKPOINT = 3;
        public const int SECOND_CHECKPOINT = 7;

        public int id;
        public string eventName;
        [JsonConverter(typeof(MicrosecondEpochConverter))]
        public DateTime startDate;
        [JsonConverter(typeof(MicrosecondEpochConverter))]
        public DateTime endDate;
        public string description;
        public Leveling leveling;
        public LifeSystem lifeSystem;
        public Countdown countdown;
        public List<Reward> rewards;

        [JsonIgnore]
        public EventStatus Status
        {
            get
            {
                if (HasExpired())
                {
                    return EventStatus.Expired;
                }
                else if (IsReady())
                {
                    return EventStatus.OnProgress;
                }
                else if (ShouldShowCountdown())
                {
                    return EventStatus.Countdown;
                }
                else
                {
                    return EventStatus.NotReady;
                }
            }
        }

        [JsonIgnore]
        public int TotalLeveling => leveling.TotalLevels;
        [JsonIgnore]
        public int CurrentLevel => SaveManager.playerData.privateData.weeklyEventProgress.currentLevel;

        [JsonIgnore]
        public int CurrentCheckPoint
        {
            get
            {
                if (CurrentLevel >= SECOND_CHECKPOINT)
                {
                    return SECOND_CHECKPOINT;
                }
                else if (CurrentLevel >= FIRST_CHECKPOINT)
                {
                    return FIRST_CHECKPOINT;
                }
                else
                {
                    return 0;
                }
            }
        }

        [JsonIgnore]
        public int CurrentLevelSet => leveling.LevelSet;

        /// <summary>
        /// The comparison is strict: at the exact end date the event is not yet expired. HasStart
        /// is likewise false at the exact start date.
        /// </summary>
        public bool HasExpired()
        {
            var result = endDate.CompareTo(Core.Instance.timeManager.GetCurrentTime());
            return result < 0;
        }

        public bool HasStart()
        {
            var result = startDate.CompareTo(Core.Instance.timeManager.GetCurrentTime());
            return result < 0;
        }

        public double GetEventTimeLeft()
        {
            // -1 means the event has expired.
            if (HasExpired())
            {
                return -1;
            }

            return endDate.Subtract(Core.Instance.timeManager.GetCurrentTime()).TotalSeconds;
        }

        public double GetCountdownTimeLeft()
        {
            if (!ShouldShowCountdown())
            {
                return -1;
            }

            return startDate.Subtract(Core.Instance.timeManager.GetCurrentTime()).TotalSeconds;
        }

        public bool ShouldShowCountdown()
        {
            // True between countdown.startDate and the event's own startDate.
            return countdown.ShouldShow() && !HasStart();
        }

        public bool IsReady()
        {
            return HasStart() && !HasExpired() && leveling.IsReady();
        }

        public bool IsComplete()
        {
            // Without a progress record the event counts as not complete.
            if (SaveManager.playerData.privateData.weeklyEventProgress == null)
            {
                return false;
            }

            return CurrentLevel >= TotalLeveling;
        }

        public LevelDesign GetCurrentLevelDesign()
        {
            return leveling.GetCurrentDesign();
        }

        /// <summary>
        /// Returns the first reward, in list order, whose target is at least the current level and
        /// which is not yet claimed. rewardClaimed is indexed in step with rewards. For example,
        /// targets 3, 7 and 10 at level 5 with nothing claimed return the reward with target 7.
        /// Returns null when none match.
        /// </summary>
        public Reward GetNextReward()
        {
            int playerProgress = SaveManager.playerData.privateData.weeklyEventProgress.currentLevel;

            for (int i = 0; i < rewards.Count; i++)
            {
                if (playerProgress <= rewards[i].target && !SaveManager.playerData.privateData.weeklyEventProgress.rewardClaimed[i])
                {
                    return rewards[i];
                }
            }

            return null;
        }

        public void ClaimReward()
        {
            var nextReward = GetNextReward();
            var index = rewards.IndexOf(nextReward);
            // Claiming the reward at index 2 is what marks the event completed and adds its id to
            // completedEventID.
            var isComplete = index == 2;

            SaveManager.playerData.privateData.weeklyEventProgress.rewardClaimed[index] = true;

            if (isComplete)
            {
                SaveManager.playerData.privateData.completedEventID.Add(id);
            }

            // Saves locally first, then pushes the whole progress record and the completed-id list
            // as JSON strings.
            SaveManager.SaveGame(true, false, true);
            FirebaseBackend.FirebaseManager.Instance.UpdatePlayerDataRaw(
                new Dictionary<string, string>()
                {
                    { "private/ax", JsonConvert.SerializeObject(SaveManager.playerData.privateData.weeklyEventProgress) },
                    { "private/bd", JsonConvert.SerializeObject(SaveManager.playerData.privateData.completedEventID) },
                }
            , null, false, true);

            if (isComplete)
            {
                WrapperClass.LogEvent("Complete WeeklyEvent", null, true);
            }

            WrapperClass.LogEvent("Claim WeeklyEvent Reward", new Dictionary<string, object>()
            {
                { "No", index}
            }, true);
        }

        /// <summary>
        /// When the last bypass was spent (lastByPassOnHold), the level drops back to the active
        /// event's checkpoint and the flag is cleared. It saves and pushes even when nothing
        /// changed.
        /// </summary>
        public void CheckForResetLevel()
        {
            if (SaveManager.playerData.privateData.weeklyEventProgress == null)
            {
                return;
            }

            if (SaveManager.playerData.privateData.weeklyEventProgress.lastByPassOnHold)
            {
                // CurrentCheckPoint is computed from the level before it is overwritten. For
                // example, level 5 becomes 3.
                SaveManager.playerData.privateData.weeklyEventProgress.currentLevel = WeeklyEvent.Instance.currentActiveEvent.CurrentCheckPoint;
                SaveManager.playerData.privateData.weeklyEventProgress.lastByPassOnHold = false;
            }

            SaveManager.SaveGame(true, false, true);

            FirebaseBackend.FirebaseManager.Instance.UpdatePlayerDataRaw(new Dictionary<string, string>()
            {
                { "private/ax", JsonConvert.SerializeObject(SaveManager.playerData.privateData.weeklyEventProgress) }
            }, null, false, true);
        }
    }

    [Serializable]
    public class Leveling
    {
        /// <summary>
        /// With a non-empty bundleName, levels are &lt;session&gt; elements of an XML file inside
        /// that bundle. Otherwise levelIndex lists the local level numbers.
        /// </summary>
        public string fileName;
        public string bundleName;
        public List<int> levelIndex;

        [JsonIgnore]
        private bool isReady;
        [JsonIgnore]
        private XDocument levelXML;
        [JsonIgnore]
        private int levelCount;
        [JsonIgnore]
        private int levelSet;

        public bool FromLocalLeveling => string.IsNullOrEmpty(bundleName);

        [JsonIgnore]
        public int TotalLevels => levelCount;
        [JsonIgnore]
        public int LevelSet => levelSet;

        [JsonIgnore]
        public string FileName
        {
            // When fileName is absent, it is built from the third underscore-separated part of
            // bundleName, which also sets levelSet. For example, "a_b_4" gives levelSet 4 and
            // "eventlevel_4". With fewer parts or a non-number, Split indexing or int.Parse
            // throws. levelSet stays 0 when fileName comes from the JSON.
            get
            {
                if (string.IsNullOrEmpty(fileName))
                {
                    var parts = bundleName.Split('_');
                    levelSet = int.Parse(parts[2]);
                    fileName = "eventlevel_" + levelSet;
                }

                return fileName;
            }
        }

        /// <summary>
        /// Only this method sets isReady and levelCount, so before it runs the event cannot be
        /// OnProgress and TotalLevels is 0.
        /// </summary>
        public void Init(string levelText = null)
        {
            if (!FromLocalLeveling)
            {
                levelXML = XDocument.Parse(levelText);
                levelCount = levelXML.Element("leveling").Elements("session").Count();
                isReady = true;
            }
            else
            {
                levelCount = levelIndex.Count;
                isReady = true;
            }

            if (SaveManager.playerData.weeklyEventFailCount != null)
            {
                // Pads the per-level fail counts with zeros up to the level count, and never
                // shrinks the list. This fills a list that SyncProgress created empty while the
                // level count was still 0.
                while (SaveManager.playerData.weeklyEventFailCount.Count < TotalLevels)
                {
                    SaveManager.playerData.weeklyEventFailCount.Add(0);
                }
            }
        }

        public bool IsReady()
        {
            return isReady;
        }

        public LevelDesign GetCurrentDesign()
        {
            // The saved current level is a zero-based index into the sessions or levelIndex. An
            // out-of-range value makes ElementAt or the list indexer throw.
            var currentLevel = SaveManager.playerData.privateData.weeklyEventProgress.currentLevel;

            if (!FromLocalLeveling)
            {
                var currentLevelDesign = levelXML
                .Element("leveling")
                .Elements("session")
                .ElementAt(currentLevel);

                var level = LevelData.Instance.ParseDesign(currentLevelDesign);
                return level;
            }
            else
            {
                return LevelData.Instance.LoadLevel(levelIndex[currentLevel], false);
            }
        }
    }

    [Serializable]
    public class LifeSystem
    {
        public int maxLives;
        public float lifeCooldown;

        /// <summary>
        /// Default lives: 5, with a cooldown of 9000 seconds (150 minutes).
        /// </summary>
        public static LifeSystem GetDefaultValue()
        {
            return new LifeSystem()
            {
                maxLives = 5,
                lifeCooldown = 60 * 150,
            };
        }
    }

    [Serializable]
    public class Countdown
    {
        [JsonConverter(typeof(MicrosecondEpochConverter))]
        public DateTime startDate;
        public string description;

        public bool ShouldShow()
        {
            var result = Core.Instance.timeManager.GetCurrentTime().CompareTo(startDate);
            // True only strictly after the countdown start time.
            return result > 0;
        }
    }

    [Serializable]
    public class Reward
    {
        public int target;
        public string rewardString;

        [JsonIgnore]
        private List<RewardChance.PairList> rewardChancePair;
        [JsonIgnore]
        private bool alreadyInit;

        /// <summary>
        /// Splits rewardString on '|' into groups, then each group on ',' into reward strings, each
        /// paired with an empty chance list. For example, "x,y|z" gives [x,y] and [z]. alreadyInit
        /// makes later calls reuse the parsed list.
        /// </summary>
        private void Init()
        {
            var rewards = rewardString.Split('|').ToList();
            rewardChancePair = new List<RewardChance.PairList>();

            foreach (var item in rewards)
            {
                rewardChancePair.Add(new RewardChance.PairList()
                {
                    rewardStr = item.Split(',').ToList(),
                    chance = new List<int>()
                });
            }

            alreadyInit = true;
        }

        public List<RegularData> GetRewardsData()
        {
            if (!alreadyInit)
            {
                Init();
            }

            return RewardChance.GenerateRewards(rewardChancePair);
        }
    }

    private static WeeklyEvent _instance;
    /// <summary>
    /// PlayerPrefs keys holding the location and manifest hash of the last leveling bundle, so
    /// DownloadLeveling can tell whether to fetch again.
    /// </summary>
    public static readonly string LEVELING_KEY = "weeklyevent_level";
    public static readonly string LEVELING_HASH_KEY = "weeklyevent_level_hash";

    public static WeeklyEvent Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameObject("WeeklyEvent").AddComponent<WeeklyEvent>();
                DontDestroyOnLoad(_instance);
            }

            return _instance;
        }
    }

    public bool Initialized { get; set; }

    /// <summary>
    /// When true, bundle-based leveling reads EventLevel.xml from StreamingAssets instead of
    /// downloading.
    /// </summary>
    public static readonly bool TESTING_MODE = false;

    public delegate void LevelingDownloadEvent(float progress, AssetBundle assetbundle);
    /// <summary>
    /// Set by Init and invoked by DownloadLeveling with progress 1 and the loaded bundle, or with a
    /// null bundle when no download URL is obtained.
    /// </summary>
    public LevelingDownloadEvent LevelingDownload;

    public List<Event> eventList;
    public Dictionary<int, Event> unexpiredEvent;
    public Dictionary<int, Event> expiredEvent;
    public Event currentActiveEvent;

    /// <summary>
    /// Written into a level's fail-count slot when that level is completed.
    /// </summary>
    public static readonly int FAIL_COUNT_DEFAULT = 8;

    /// <summary>
    /// Runs once; Initialized makes repeat calls return at once. The remote default "[]" yields no
    /// events and leaves currentActiveEvent null.
    /// </summary>
    public void Init(string testingData = null)
    {
        if (Initialized)
        {
            return;
        }

        currentActiveEvent = null;
        eventList = new List<Event>();
        expiredEvent = new Dictionary<int, Event>();
        unexpiredEvent = new Dictionary<int, Event>();

        Event[] events;

        if (string.IsNullOrEmpty(testingData))
        {
            events = JsonConvert.DeserializeObject<Event[]>(Core.Instance.remoteSettingsController.GetStringValue("weekly_data", "[]"));
        }
        else
        {
            events = JsonConvert.DeserializeObject<Event[]>(testingData);
        }

        eventList = events.ToList();
        var nearestDate = DateTime.MinValue;
        foreach (var evt in eventList)
        {
            if (evt.lifeSystem == null)
            {
                evt.lifeSystem = LifeSystem.GetDefaultValue();
            }

            if (!evt.HasExpired())
            {
                Debug.Log("Available event:" + evt.eventName + ";" + evt.ShouldShowCountdown());
                // Dictionary.Add throws if two definitions share an id.
                unexpiredEvent.Add(evt.id, evt);

                if (nearestDate == DateTime.MinValue)
                {
                    nearestDate = evt.startDate;
                    currentActiveEvent = evt;
                }
                else if (nearestDate.CompareTo(evt.startDate) > 0)
                {
                    nearestDate = evt.startDate;
                    currentActiveEvent = evt;
                }
            }
            else
            {
                expiredEvent.Add(evt.id, evt);
            }
        }

        if (currentActiveEvent != null)
        {
            Debug.Log("Active event:" + currentActiveEvent.eventName + ";" + currentActiveEvent.id + ";" + currentActiveEvent.Status + ";" + currentActiveEvent.startDate + ";" + currentActiveEvent.endDate);

            if (currentActiveEvent.leveling.FromLocalLeveling)
            {
                currentActiveEvent.leveling.Init();

            }
            else if (TESTING_MODE)
            {
                StartCoroutine(LoadLevelText());
            }
            else
            {
                // The handler loads the TextAsset named by FileName, initializes leveling from its
                // text, then unloads the bundle and its loaded assets. On a null bundle, leveling
                // stays not ready, so the event never reaches OnProgress.
                LevelingDownload = (float progress, AssetBundle asset) =>
                {
                    if (asset == null)
                    {
                        return;
                    }

                    Debug.Log(string.Join(";", asset.GetAllAssetNames()));
                    var textAsset = asset.LoadAsset<TextAsset>(currentActiveEvent.leveling.FileName);
                    currentActiveEvent.leveling.Init(textAsset.text);

                    if (asset != null)
                    {
                        asset.Unload(true);
                    }
                };

                DownloadLeveling();
            }
        }

        // Set even while a download is still pending. needToSyncData lets the next SyncProgress
        // call do its work once.
        Initialized = true;
        needToSyncData = true;
    }

    public void InitTestingMode()
    {
        StartCoroutine(LoadTestingData());
    }

    private IEnumerator LoadTestingData()
    {
        string filePath = Path.Combine(Application.streamingAssetsPath, "EventTesting.txt");

        // Paths that are URLs must be read through WWW, polled once per frame. Plain paths are
        // read straight from disk.
        if (filePath.Contains("://"))
        {
            WWW www = new WWW(filePath);

            while (!www.isDone)
            {
                yield return null;
            }

            Init(www.text);
        }
        else
        {
            Init(File.ReadAllText(filePath));
        }
    }


    private IEnumerator LoadLevelText()
    {
        string filePath = Path.Combine(Application.streamingAssetsPath, "EventLevel.xml");

        if (filePath.Contains("://"))
        {
            WWW www = new WWW(filePath);

            while (!www.isDone)
            {
                yield return null;
            }

            currentActiveEvent.leveling.Init(www.text);
        }
        else
        {
            currentActiveEvent.leveling.Init(File.ReadAllText(filePath));
        }
    }

    public void DownloadLeveling()
    {
        // Downloads when no bundle location is stored or the stored hash differs from the
        // manifest. Otherwise the bundle is loaded again from the stored location and hash.
        var currentLevelingBundle = PlayerPrefs.GetString(LEVELING_KEY, null);
        var levelingHash = PlayerPrefs.GetString(LEVELING_HASH_KEY, null);
        var manifestHash = ABM.AssetBundleManager.Instance.Manifest.GetAssetBundleHash(currentActiveEvent.leveling.bundleName).ToString();

        if (string.IsNullOrEmpty(currentLevelingBundle) || levelingHash != manifestHash)
        {
            if (string.IsNullOrEmpty(currentLevelingBundle))
            {
                Debug.Log("PlayerPref is null, will download level");
            }
            else
            {
                Debug.Log("Hash is different, will download level");
            }

            if (Settings.targetPlatform == TargetPlatform.GooglePlay)
            {
                // On Google Play the URL comes from Firebase, and the prefs are written only after
                // the download completes.
                FirebaseBackend.FirebaseManager.Instance.GetAssetBundleDownloadUri(currentActiveEvent.leveling.bundleName, (url) =>
                {
                    if (string.IsNullOrEmpty(url))
                    {
                        Debug.Log("Download Failed!");
                        LevelingDownload?.Invoke(1, null);
                        return;
                    }

                    ABM.AssetBundleManager.Instance.DownloadBundle(url, Hash128.Parse(manifestHash), (progress, bundle) =>
                    {
                        // Only completion is forwarded; intermediate progress values are ignored.
                        if (progress == 1)
                        {
                            LevelingDownload?.Invoke(progress, bundle);

                            PlayerPrefs.SetString(LEVELING_HASH_KEY, manifestHash);
                            PlayerPrefs.SetString(LEVELING_KEY, url);
                            PlayerPrefs.Save();
                        }
                    });
                });
            }
            else
            {
                ABM.AssetBundleManager.Instance.DownloadBundle(Utilities.GetBundleLocalPath(currentActiveEvent.leveling.bundleName), Hash128.Parse(manifestHash), (progress, bundle) =>
                {
                    if (progress == 1)
                    {
                        LevelingDownload?.Invoke(progress, bundle);
                    }
                });

                // Here the prefs are written right after the download starts, before it finishes.
                PlayerPrefs.SetString(LEVELING_HASH_KEY, manifestHash);
                PlayerPrefs.SetString(LEVELING_KEY, Utilities.GetBundleLocalPath(currentActiveEvent.leveling.bundleName));
                PlayerPrefs.Save();
            }
        }
        else
        {
            Debug.Log("Hash is same, getting level");
            ABM.AssetBundleManager.Instance.DownloadBundle(currentLevelingBundle, Hash128.Parse(levelingHash), (progress, bundle) =>
            {
                if (progress == 1)
                {
                    LevelingDownload?.Invoke(progress, bundle);
                }
            });
        }
    }

    /// <summary>
    /// Set by Init and cleared by SyncProgress, so SyncProgress does its work once after each
    /// successful Init.
    /// </summary>
    bool needToSyncData;

    public bool ProgressSynced { get; set; }

    public void SyncProgress()
    {
        // The fail-count log runs before the guards, on every call.
        if (SaveManager.playerData.weeklyEventFailCount != null)
        {
            string textLog = string.Empty;
            foreach (var item in SaveManager.playerData.weeklyEventFailCount)
            {
                textLog += item + ",";
            }
            Debug.Log("WeeklyEventFailCount:" + textLog);
        }

        if (!Initialized)
        {
            return;
        }

        if (!needToSyncData)
        {
            return;
        }

        if (!IsAnyEventAvailable())
        {
            // With no event available, only the expired event matching the player's progress is
            // kept, and only while its reward is unclaimed. Otherwise all expired events are
            // dropped.
            if (SaveManager.playerData.privateData.weeklyEventProgress != null
                && SaveManager.playerData.privateData.weeklyEventProgress.hasUnclaimedReward)
            {
                foreach (var item in expiredEvent.Values.ToList())
                {
                    if (item.id != SaveManager.playerData.privateData.weeklyEventProgress.eventID)
                    {
                        expiredEvent.Remove(item.id);
                    }
                }

            }
            else
            {
                expiredEvent.Clear();
            }

            return;
        }

        // A missing record or a different event id starts fresh progress: full lives, the charge
        // clock at now, every reward unclaimed and zero fail counts. TotalLevels is still 0 while
        // a bundle download is pending, so that list may start empty.
        if (SaveManager.playerData.privateData.weeklyEventProgress == null
          || SaveManager.playerData.privateData.weeklyEventProgress.eventID != currentActiveEvent.id)
        {
            SaveManager.playerData.privateData.weeklyEventProgress = new WeeklyEventProgress();
            SaveManager.playerData.privateData.weeklyEventProgress.eventID = currentActiveEvent.id;
            SaveManager.playerData.privateData.weeklyEventProgress.currentBypass = currentActiveEvent.lifeSystem.maxLives;
            SaveManager.playerData.privateData.weeklyEventProgress.lastTimeCharged = Core.Instance.timeManager.GetCurrentTime();
            SaveManager.playerData.privateData.weeklyEventProgress.rewardClaimed = new List<bool>();
            while (SaveManager.playerData.privateData.weeklyEventProgress.rewardClaimed.Count < currentActiveEvent.rewards.Count)
            {
                SaveManager.playerData.privateData.weeklyEventProgress.rewardClaimed.Add(false);
            }

            SaveManager.playerData.weeklyEventFailCount = new List<int>();
            while (SaveManager.playerData.weeklyEventFailCount.Count < currentActiveEvent.leveling.TotalLevels)
            {
                SaveManager.playerData.weeklyEventFailCount.Add(0);
            }

            SaveManager.SaveGame(true, false, true);

            FirebaseBackend.FirebaseManager.Instance.UpdatePlayerDataRaw(new Dictionary<string, string>()
            {
                { "private/ax", JsonConvert.SerializeObject(SaveManager.playerData.privateData.weeklyEventProgress) }
            }, null, false, true);
        }
        else
        {
            if (SaveManager.playerData.weeklyEventFailCount == null)
            {
                SaveManager.playerData.weeklyEventFailCount = new List<int>();
                while (SaveManager.playerData.weeklyEventFailCount.Count < currentActiveEvent.leveling.TotalLevels)
                {
                    SaveManager.playerData.weeklyEventFailCount.Add(0);
                }
            }

            // Same rollback as Event.CheckForResetLevel: a spent last bypass returns the player to
            // the checkpoint.
            if (SaveManager.playerData.privateData.weeklyEventProgress.lastByPassOnHold)
            {
                SaveManager.playerData.privateData.weeklyEventProgress.currentLevel = WeeklyEvent.Instance.currentActiveEvent.CurrentCheckPoint;
                SaveManager.playerData.privateData.weeklyEventProgress.lastByPassOnHold = false;
            }

            SaveManager.SaveGame(true, false, true);

            FirebaseBackend.FirebaseManager.Instance.UpdatePlayerDataRaw(new Dictionary<string, string>()
            {
                { "private/ax", JsonConvert.SerializeObject(SaveManager.playerData.privateData.weeklyEventProgress) }
            }, null, false, true);
        }

        var progress = SaveManager.playerData.privateData.weeklyEventProgress;
        // lifeCooldown becomes the bypass cooldown in seconds, and maxLives becomes the pool size.
        EventBypass.Instance.Init(progress.currentBypass, progress.lastTimeCharged, currentActiveEvent.lifeSystem.lifeCooldown, currentActiveEvent.lifeSystem.maxLives);
        needToSyncData = false;
        ProgressSynced = true;
    }

    public void CompleteLevel()
    {
        // The slot is indexed by the level before the increment. For example, level 2 sets slot 2
        // to 8, then the level becomes 3. Only the level field is pushed remotely.
        SaveManager.playerData.weeklyEventFailCount[SaveManager.playerData.privateData.weeklyEventProgress.currentLevel] = FAIL_COUNT_DEFAULT;
        SaveManager.playerData.privateData.weeklyEventProgress.currentLevel++;
        SaveManager.SaveGame(true, false, true);

        FirebaseBackend.FirebaseManager.Instance.UpdatePlayerData(new Dictionary<string, object>() {
            { "private/ax/a", SaveManager.playerData.privateData.weeklyEventProgress.currentLevel }
        }, null, false, true);
    }

    public void FailLevel()
    {
        // Fail counts are saved locally only.
        SaveManager.playerData.weeklyEventFailCount[SaveManager.playerData.privateData.weeklyEventProgress.currentLevel] += 1;
        SaveManager.SaveGame(true, false, true);
    }

    public double GetActiveEventTimeLeft()
    {
        if (!Initialized)
        {
            return 0;
        }

        if (!IsAnyEventAvailable())
        {
            return 0;
        }

        // This can be negative once the end date passes after Init, because the active event is
        // chosen only at Init.
        return currentActiveEvent.endDate.Subtract(Core.Instance.timeManager.GetCurrentTime()).TotalSeconds;
    }

    public bool IsAnyEventAvailable()
    {
        return currentActiveEvent != null;
    }

    public bool HasUnlocked()
    {
        // The event unlocks once the player has reached a played level of at least 27.
        return SaveManager.playerData.publicData.currentLevelPlayed >= 27;
    }
}
