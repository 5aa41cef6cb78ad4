/*
 * Loads timed quest events and hands them to mondayFundayManager and whoopeeWednesdayManager.
 * Start waits until whoopeeWednesdayManager exists, reads a bundled testing file and calls Init
 * once. Init takes event JSON from remote settings (or from that file in testing mode), files each
 * event as expired or unexpired under the manager its name selects, and makes the
 * earliest-starting unexpired one current. isActive and UpdateQuestStatus then read these events
 * and the managers' flags.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class QuestManager : MonoBehaviour
{
    /// <summary>
    /// One quest event window; its dates are read from JSON through MicrosecondEpochConverter.
    /// </summary>
    [Serializable]
    public class QuestEvent
    {
        public int id;

        [JsonConverter(typeof(MicrosecondEpochConverter))]
        public DateTime startDate;

        [JsonConverter(typeof(MicrosecondEpochConverter))]
        public DateTime endDate;

        public string eventName;

        public QuestEvent(int _id, DateTime _startDate, DateTime _endDate, string _eventName)
        {
            id = _id;
            startDate = _startDate;
            endDate = _endDate;
            eventName = _eventName;
        }

        public QuestEvent()
        {
        }

        /// <summary>
        /// Expired once endDate is at or before the current game time, so an event ending exactly
        /// now counts as expired.
        /// </summary>
        public bool HasExpired()
        {
            var compareResult = endDate.CompareTo(Singleton<Core>.Instance.timeManager.GetCurrentTime());
            if (compareResult <= 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    /// <summary>
    /// When true, Init reads the bundled testing file instead of remote settings.
    /// </summary>
    public static readonly bool TESTING_MODE = false;

    /// <summary>
    /// Static, so Init runs at most once per process across all QuestManager instances.
    /// </summary>
    private static bool hasInit = false;
    public List<QuestEvent> questEventList;
    public QuestEvent currentActiveEvent;

    /// <summary>
    /// Active only when an event is set, started strictly before now, and not yet expired.
    /// </summary>
    public bool isActive
    {
        get { return currentActiveEvent != null && currentActiveEvent.startDate < Core.Instance.timeManager.GetCurrentTime() && !currentActiveEvent.HasExpired(); }
    }
    public Dictionary<int, QuestEvent> unexpiredEvent = new Dictionary<int, QuestEvent>();
    public Dictionary<int, QuestEvent> expiredEvent = new Dictionary<int, QuestEvent>();

    private int totalStep;

    private int startLevel;

    private List<List<string>> rewards = new List<List<string>>();

    private bool hasShowPopUp = false;
    public List<List<string>> Rewards { get => rewards; protected set => rewards = value; }
    public int TotalStep { get => totalStep; protected set => totalStep = value; }
    public bool HasShowPopUp { get => hasShowPopUp; set => hasShowPopUp = value; }
    public int StartLevel { get => startLevel; set => startLevel = value; }

    /// <summary>
    /// Saves and uploads value under private/bk only while at least one of the two event managers
    /// exists and reports active, and only if it differs from the saved status.
    /// </summary>
    public void UpdateQuestStatus(int value = 0)
    {
        bool isActive = false;
        if (Singleton<Core>.Instance.mondayFundayManager != null ||
            Singleton<Core>.Instance.whoopeeWednesdayManager != null)
        {
            if (Singleton<Core>.Instance.mondayFundayManager != null && Singleton<Core>.Instance.mondayFundayManager.isActive)
            {
                isActive = true;
            }
            if (Singleton<Core>.Instance.whoopeeWednesdayManager != null && Singleton<Core>.Instance.whoopeeWednesdayManager.isActive)
            {
                isActive = true;
            }


            if (isActive && SaveManager.playerData.privateData.questStatus != value)
            {
                SaveManager.playerData.privateData.questStatus = value;
                SaveManager.SaveGame(true, false, true);
                FirebaseBackend.FirebaseManager.Instance.UpdatePlayerData(
                    new Dictionary<string, object>() {
                    { "private/bk", SaveManager.playerData.privateData.questStatus }
                        }, null, false, true);
            }
        }


    }

    private void Start()
    {
        StartCoroutine(LoadTestingData());
    }

    IEnumerator LoadTestingData()
    {
        // Waits a frame at a time until whoopeeWednesdayManager exists, because Init writes into
        // it.
        while (Singleton<Core>.Instance.whoopeeWednesdayManager == null)
            yield return null;

        string path = Path.Combine(Application.streamingAssetsPath, "QuestEventTesting.txt");

        // A path containing a URL scheme is loaded through WWW; a plain file path is read
        // directly.
        if (path.Contains("://"))
        {
            WWW www = new WWW(path);
            while (!www.isDone)
            {
                yield return null;
            }
            Init(www.text);
        }
        else
        {
            Init(File.ReadAllText(path));
        }
    }

    private void Init(string testingData = null)
    {
        if (hasInit)
        {
            return;
        }

        var questEventJson = Singleton<Core>.Instance.remoteSettingsController.GetStringValue("quest_data", "[]");

        // hasInit is set before the empty check, so an empty remote list is not retried and
        // questEventList stays unset.
        hasInit = true;

        if (!TESTING_MODE && questEventJson == "[]")
        {
            return;
        }

        questEventList = new List<QuestEvent>();

        QuestEvent[] arrayQuestEvent = null;
        if (!TESTING_MODE)
        {
            arrayQuestEvent = JsonConvert.DeserializeObject<QuestEvent[]>(questEventJson);
        }
        else
        {
            arrayQuestEvent = JsonConvert.DeserializeObject<QuestEvent[]>(testingData);
        }

        questEventList = arrayQuestEvent.ToList();

        DateTime currentActiveEventTime = DateTime.MinValue;

        foreach (var questEvent in questEventList)
        {
            // A name containing monday, ignoring case, goes to mondayFundayManager; every other
            // name goes to whoopeeWednesdayManager.
            bool isMondayFunday = questEvent.eventName.ToLower().Contains("monday");
            if (!questEvent.HasExpired())
            {
                Debug.Log("Available event:" + questEvent.eventName);
                if (isMondayFunday)
                {
                    // Dictionary.Add throws if the same id appears twice for one manager.
                    Singleton<Core>.Instance.mondayFundayManager.unexpiredEvent.Add(questEvent.id, questEvent);
                } else
                {
                    Singleton<Core>.Instance.whoopeeWednesdayManager.unexpiredEvent.Add(questEvent.id, questEvent);
                }
                
                // currentActiveEventTime is the earliest start seen so far across both kinds; each
                // event that beats it becomes current in its own manager. Starts 5 then 3 of
                // different kinds leave both managers with an event.
                if (currentActiveEventTime == DateTime.MinValue)
                {
                    currentActiveEventTime = questEvent.startDate;
                    if (isMondayFunday)
                    {
                        Singleton<Core>.Instance.mondayFundayManager.currentActiveEvent = questEvent;
                    }
                    else
                    {
                        Singleton<Core>.Instance.whoopeeWednesdayManager.currentActiveEvent = questEvent;
                    }
                }
                else if (currentActiveEventTime.CompareTo(questEvent.startDate) > 0)
                {
                    currentActiveEventTime = questEvent.startDate;
                    if (isMondayFunday)
                    {
                        Singleton<Core>.Instance.mondayFundayManager.currentActiveEvent = questEvent;
                    }
                    else
                    {
                        Singleton<Core>.Instance.whoopeeWednesdayManager.currentActiveEvent = questEvent;
                    }
                    
                }
            }
            else
            {
                if (isMondayFunday)
                {
                    Singleton<Core>.Instance.mondayFundayManager.expiredEvent.Add(questEvent.id, questEvent);
                } else
                {
                    Singleton<Core>.Instance.whoopeeWednesdayManager.expiredEvent.Add(questEvent.id, questEvent);
                }
                
            }
        }
    }

    
}
