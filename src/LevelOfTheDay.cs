/*
 * Holds the daily challenge as a singleton that survives scene loads. Init parses the event list
 * once, picks the active event, derives today's session index and parses the rewards.
 * GetCurrentDesign later reads that index through Instance, so Init must run first. Lose count,
 * completion and the played flag live in SaveManager's private data: PlayLevel only saves locally,
 * while FailLevel and ResetEvent also push the lose count and completion to Firebase through
 * SaveProgress.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using FirebaseBackend;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The daily challenge level. Events come from the remote setting "leveloftheday_data" (a JSON
/// array), or from StreamingAssets/LevelOfTheDayTesting.txt in testing mode; the earliest unexpired
/// one is active. Its levels are the sessions of an XML leveling, one for each day since the
/// start. Three loses fail the day until it is reset.
/// </summary>
public class LevelOfTheDay : MonoBehaviour
{
    [Serializable]
    public class LevelOfTheDayEvent
    {
        public int id;
        [JsonConverter(typeof(MicrosecondEpochConverter))]
        public DateTime startDate;
        [JsonConverter(typeof(MicrosecondEpochConverter))]
        public DateTime endDate;
        /// <summary>
        /// XML text: &lt;leveling&gt;&lt;session&gt;...&lt;/session&gt;...&lt;/leveling&gt;.
        /// </summary>
        public string levels;
        public List<string> rewards;

        /// <summary>
        /// Cached on first read, so the XML text is parsed once for each event object.
        /// </summary>
        XDocument _levelXML;
        [JsonIgnore]
        public XDocument levelXML
        {
            get { return _levelXML ?? (_levelXML = XDocument.Parse(levels)); }
        }

        [JsonIgnore]
        public EventStatus Status
        {
            get
            {
                DateTime now = Core.Instance.timeManager.GetCurrentTime();
                // Worked case: start 09:00, end 18:00. At 08:00 it is Countdown, at 12:00
                // OnProgress and at 19:00 Expired; at exactly 09:00 it is still Countdown.
                if (endDate < now) return EventStatus.Expired;
                return startDate < now ? EventStatus.OnProgress : EventStatus.Countdown;
            }
        }

        public double GetEventTimeLeft()
        {
            // -1 marks an expired event; otherwise this is the number of seconds left.
            return Status == EventStatus.Expired ? -1 : (endDate - Core.Instance.timeManager.GetCurrentTime()).TotalSeconds;
        }

        public LevelDesign GetCurrentDesign()
        {
            // The index comes from the singleton, so this assumes the event is currentActiveEvent
            // and that Init has set currentLevelElement.
            return LevelData.Instance.ParseDesign(levelXML.Element("leveling").Elements("session").ElementAt(Instance.currentLevelElement));
        }
    }

    public const int MAX_LOSE = 3;
    private const int UNLOCK_LEVEL = 30;
    public static readonly bool TESTING_MODE = false;

    static LevelOfTheDay _instance;
    public static LevelOfTheDay Instance
    {
        get
        {
            if (_instance == null)
            {
                // Created on first access and kept across scene loads, so all scenes share one
                // instance.
                _instance = new GameObject("LevelOfTheDay").AddComponent<LevelOfTheDay>();
                DontDestroyOnLoad(_instance);
            }
            return _instance;
        }
    }

    public LevelOfTheDayEvent currentActiveEvent;
    public int currentLevelElement;
    public List<RegularData> rewardsList = new List<RegularData>();

    public bool Initialized { get; private set; }

    public void Init(string testingData = null)
    {
        // Later calls are ignored, so testing data only takes effect if it arrives before the
        // normal Init.
        if (Initialized) return;
        string data = testingData ?? Core.Instance.remoteSettingsController.GetStringValue("leveloftheday_data", "[]");
        DateTime now = Core.Instance.timeManager.GetCurrentTime();
        // Drops events that ended before now and takes the earliest start, which may be an event
        // still counting down.
        currentActiveEvent = JsonConvert.DeserializeObject<List<LevelOfTheDayEvent>>(data)
            .Where(x => x.endDate >= now).OrderBy(x => x.startDate).FirstOrDefault();
        if (currentActiveEvent != null)
        {
            int sessions = currentActiveEvent.levelXML.Element("leveling").Elements("session").Count();
            // Counts whole days between the dates, ignoring time of day. With a start on the 10th,
            // today the 16th and 5 sessions, this gives 6 % 5 = 1; before the start, the negative
            // count clamps to 0.
            currentLevelElement = Math.Max(0, (int)(now.Date - currentActiveEvent.startDate.Date).TotalDays) % sessions;
            rewardsList = currentActiveEvent.rewards.ParseRegular();
        }
        Initialized = true;
    }

    public void InitTestingMode()
    {
        StartCoroutine(LoadTestingData());
    }

    IEnumerator LoadTestingData()
    {
        string path = Path.Combine(Application.streamingAssetsPath, "LevelOfTheDayTesting.txt");
        if (path.Contains("://"))
        {
            WWW www = new WWW(path);
            while (!www.isDone) yield return null;
            Init(www.text);
        }
        else
        {
            Init(File.ReadAllText(path));
        }
    }

    public bool IsAnyEventAvailable()
    {
        return currentActiveEvent != null;
    }

    public bool HasUnlocked()
    {
        return SaveManager.playerData.publicData.currentLevelPlayed >= UNLOCK_LEVEL;
    }

    public int GetLevelLoseCount()
    {
        return SaveManager.playerData.privateData.levelofthedayLoseCounter;
    }

    public bool IsFail()
    {
        return GetLevelLoseCount() >= MAX_LOSE;
    }

    public bool IsComplete()
    {
        return SaveManager.playerData.privateData.levelofthedayComplete;
    }

    public void PlayLevel()
    {
        SaveManager.playerData.privateData.levelofthedayHasPlayedGame = true;
        SaveManager.SaveGame();
    }

    public void FailLevel()
    {
        // The counter keeps rising past MAX_LOSE; IsFail only checks for a count of 3 or more.
        SaveManager.playerData.privateData.levelofthedayLoseCounter++;
        SaveProgress();
    }

    /// <summary>
    /// A new day, or a paid or cheat reset: no loses, not complete, not played.
    /// </summary>
    public void ResetEvent()
    {
        SaveManager.playerData.privateData.levelofthedayLoseCounter = 0;
        SaveManager.playerData.privateData.levelofthedayComplete = false;
        SaveManager.playerData.privateData.levelofthedayHasPlayedGame = false;
        SaveProgress();
    }

    void SaveProgress()
    {
        SaveManager.SaveGame();
        // The local save comes first, so the device copy is written before the Firebase update is
        // attempted.
        FirebaseManager.Instance.UpdatePlayerData(new Dictionary<string, object>
        {
            { "private/bl", SaveManager.playerData.privateData.levelofthedayLoseCounter },
            { "private/bp", SaveManager.playerData.privateData.levelofthedayComplete }
        });
    }
}
