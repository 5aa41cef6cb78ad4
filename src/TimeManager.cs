/*
 * Keeps a running clock that other code reads through GetCurrentTime, and runs the once-per-day
 * login bookkeeping. Awake seeds serverTime from device UTC and starts a one-second repeating
 * tween that advances it. Start, and any resume after more than 300 seconds paused, fetches a
 * server reference: the HTTP Date header on Amazon, the Firebase server time offset elsewhere. A
 * successful fetch marks the time Available and raises willSetLoginInfo, which Update turns into a
 * SetLoginInfo coroutine; crossing midnight in TickTime starts the same coroutine. Until a fetch
 * succeeds, readers get device UTC instead of serverTime.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using DG.Tweening;
using FirebaseBackend;
using Firebase.Database;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Events;

public enum ServerTimeStatus
{
    NotAvailable,
    Fetcthing,
    Available
}

public class TimeManager : MonoBehaviour
{
    public ServerTimeStatus serverStatus;
    public DateTime serverTime;
    public bool willSetLoginInfo;
    public bool willTryGetServerTimeV2;
    public bool canUpdateLoginInfoToDB;
    public bool hasReceivedTimeOffset;
    public UnityAction OnDayChanged;

    // Firebase
    DatabaseReference dbRef;
    // Calculate time offset when pause
    DateTime pauseTime;

    void Awake()
    {
       serverTime = DateTime.UtcNow;
       UpdateTime();
    }

    void Start()
    {
        bool useFallbackMechanism = false;
        if (useFallbackMechanism)
        {
            serverStatus = ServerTimeStatus.Available;
        }
        else
        {
            if(Settings.targetPlatform == TargetPlatform.Amazon)
                StartCoroutine(GetGoogleServerTimeCor());
            else
                StartCoroutine(GetFirebaseServerTimeCor());
        }
    }

    void Update ()
    {
        if (willSetLoginInfo)
        {
            // Starting the coroutine here lets the fetch handlers request it just by setting a
            // flag, and clearing the flag makes each request run once.
            StartCoroutine(SetLoginInfo());
            willSetLoginInfo = false;
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus)
        {
            var passed = DateTime.Now.Subtract(pauseTime).TotalSeconds;
            Debug.Log("Passed:" + passed);
            // After more than 300 seconds away, serverTime is fetched again; shorter pauses keep
            // the ticked value.
            if (passed > 300)
            {
                if(Settings.targetPlatform == TargetPlatform.Amazon)
                    StartCoroutine(GetGoogleServerTimeCor());
                else
                    StartCoroutine(GetFirebaseServerTimeCor());
            }
        }
        else
        {
            pauseTime = DateTime.Now;
            Debug.Log("Pause:" + pauseTime);
        }
    }

    void UpdateTime()
    {
        // Calls TickTime every second with endless loops (-1). SetUpdate(true) makes it ignore
        // Time.timeScale, and the "global" id groups it with other tweens using that id.
        DOVirtual.DelayedCall(1, TickTime).SetLoops(-1).SetId("global").SetUpdate(true);
    }

    void TickTime()
    {
        // While Core.reInitializing is set the clock does not advance, so it lags by that interval
        // until the next fetch.
        if (Core.reInitializing) return;
        var theDay = serverTime.AddSeconds(1);
        bool dayChanged = false;
        // Comparing day-of-month catches every midnight crossing, e.g. 23:59:59 plus one second
        // gives 00:00:00 of the next day, and the Day values differ even across month ends.
        if (theDay.Day != serverTime.Day)
        {
            dayChanged = true;
        }
        serverTime = theDay;
        if (dayChanged)
        {
            StartCoroutine(SetLoginInfo());
        }
    }

    IEnumerator SetLoginInfo()
    {
        while (!canUpdateLoginInfoToDB)
        {
            yield return null;
        }
        // Truncated to midnight so lastTimePlayed is stored as a whole date and later differences
        // count calendar days.
        DateTime now = isServerTimeAvailable ? serverTime : DateTime.UtcNow;
        now = now.Date;
        DateTime lastLogin = SaveManager.playerData.publicData.lastTimePlayed;
        int daysPassed;
        // MinValue means no login has been saved, so it counts as a new day and records today as
        // the first day played.
        if (lastLogin == DateTime.MinValue)
        {
            daysPassed = 1;
            SaveManager.playerData.privateData.firstDayPlayed = now;
        }
        else
        {
            // Whole days between stored dates, e.g. today minus a date three days earlier gives 3.
            // The same date gives 0, and a clock earlier than the stored date gives a negative
            // value; both skip the reset below.
            daysPassed = now.Subtract(lastLogin).Days;
        }
        
        lastLogin = now;
        SaveManager.playerData.publicData.lastTimePlayed = lastLogin;

        // Daily reset: session count back to 1, new wheel rewards, every ad bonus counter zeroed,
        // and a storage backup when Firebase is initialized and a user is logged in. The writes
        // and save after this block run on every call, same-day ones included.
        if (daysPassed >= 1)
        {
            SaveManager.playerData.todayTotalSession = 1;
            FortuneWheel.Instance.GenerateNewRewards();
            for (int i = 0; i < SaveManager.playerData.privateData.limitAdsBonusCounter.Count; i++)
                SaveManager.playerData.privateData.limitAdsBonusCounter[i] = 0;
            if (FirebaseManager.IsInitialized && FirebaseManager.Instance.Auth.IsLoggedIn)
                FirebaseManager.Instance.BackupToStorage();
        }

        Dictionary<string, object> dataToSave = new Dictionary<string, object>();
        dataToSave.Add("private/ad", Utilities.ToUnixTimeStamp(SaveManager.playerData.privateData.firstDayPlayed));
        dataToSave.Add("public/d", Utilities.ToUnixTimeStamp(SaveManager.playerData.publicData.lastTimePlayed));
        Debug.Log("Update login info");
        FirebaseBackend.FirebaseManager.Instance.UpdatePlayerData(dataToSave, null, false, true);
        FirebaseBackend.FirebaseManager.Instance.UpdatePlayerDataRaw(new Dictionary<string, string>() { { "private/p", JsonConvert.SerializeObject(SaveManager.playerData.privateData.limitAdsBonusCounter) } }, null, false, true);
        SaveManager.SaveGame(true, false, true);

        if(OnDayChanged != null)
            OnDayChanged.Invoke();

        if (Debug.isDebugBuild)
        {
            Debug.Log("Total Days Played: " + GetTotalDaysPlayed());
        }

    }

    public int GetTotalDaysPlayed()
    {
        DateTime playerTime = isServerTimeAvailable ? serverTime : DateTime.UtcNow;
        playerTime = playerTime.Date;
        // Adding 1 makes the first day count as day 1, e.g. firstDayPlayed equal to today gives 0
        // + 1 = 1.
        return (int)playerTime.Subtract(SaveManager.playerData.privateData.firstDayPlayed).TotalDays + 1;
    }

    public bool isServerTimeAvailable
    {
        get
        {
            return serverStatus.Equals(ServerTimeStatus.Available);
        }
    }

    public DateTime GetCurrentTime()
    {
        DateTime now = isServerTimeAvailable ? serverTime : DateTime.UtcNow;
        return now;
    }

    #region Firebase

    IEnumerator GetFirebaseServerTimeCor()
    {
        while (!FirebaseBackend.FirebaseManager.IsInitialized)
        {
            yield return null;
        }
        serverStatus = ServerTimeStatus.Fetcthing;
        // This Realtime Database path holds the estimated difference between server and local time
        // in milliseconds.
        dbRef = Firebase.Database.FirebaseDatabase.DefaultInstance.GetReference(".info/serverTimeOffset");
        dbRef.ValueChanged += OnReceivedTimeOffset;
        
    }

    void OnReceivedTimeOffset(object sender, Firebase.Database.ValueChangedEventArgs e)
    {
        if (e.DatabaseError == null && e.Snapshot != null && e.Snapshot.Value != null)
        {
            // Unsubscribing on the first valid value means later offset changes don't move
            // serverTime; the tick tween carries it from here. E.g. an offset of 1500 puts
            // serverTime 1.5 seconds ahead of device UTC.
            dbRef.ValueChanged -= OnReceivedTimeOffset;
            var timeOffset = double.Parse(e.Snapshot.Value.ToString());
            serverTime = DateTime.UtcNow.AddMilliseconds(timeOffset);
            Debug.Log("Got Firebase serverTime " + serverTime);
            serverStatus = ServerTimeStatus.Available;
            willSetLoginInfo = true;
            hasReceivedTimeOffset = true;
        }
    }

    #endregion

    #region Google

    IEnumerator GetGoogleServerTimeCor()
    {
        serverStatus = ServerTimeStatus.Fetcthing;
        UnityWebRequest www = UnityWebRequest.Get("http://www.google.com");
        yield return www.SendWebRequest();
        if (www.isNetworkError)
        {
            Debug.Log(www.error);
            serverStatus = ServerTimeStatus.NotAvailable;
        }
        else
        {
            // Only a network error marks the time NotAvailable; any other response is read here.
            // The Date header uses RFC 1123 form and is parsed with the invariant culture,
            // treating it as universal time.
            DateTime dateTime = DateTime.ParseExact(www.GetResponseHeader("date"),
                                                 "ddd, dd MMM yyyy HH:mm:ss 'GMT'",
                                                 CultureInfo.InvariantCulture.DateTimeFormat,
                                                 DateTimeStyles.AssumeUniversal);
            // If the status became Available while the request was in flight, that value is kept
            // and this response is dropped.
            if (isServerTimeAvailable)
                yield break;
            serverTime = dateTime;
            serverStatus = ServerTimeStatus.Available;
            willSetLoginInfo = true;
            hasReceivedTimeOffset = true;
            Debug.Log("Get Google Server Time Succeed, Server Time: " + serverTime);
        }
    }

    #endregion

}
