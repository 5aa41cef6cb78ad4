/*
 * Tracks lives in the save and refills them over time. Tick runs every second: below the maximum
 * it turns the minutes since lastTimeLivesChanged into whole lives, and it reports the time to the
 * next life. Every change goes through SetLives, which writes the save and pushes lives and
 * timestamp to the backend.
 */
using System;
using System.Collections.Generic;
using FirebaseBackend;

/// <summary>
/// Lives, kept in the save (lives, lastTimeLivesChanged). Below the maximum one life comes back
/// every LIFE_RECOVERY_MINUTES after the last change; while infinite life lasts, playing costs none.
/// </summary>
public class LifeManager : Singleton<LifeManager>
{
    public const int LIFE_RECOVERY_MINUTES = 30;

    public event Action<int, int> LivesAdded;
    public event Action<int, int> LivesReduced;
    public event Action<TimeSpan> TimeUpdated;

    public int MaxLives
    {
        get { return 5; }
    }

    public int CurrentLives
    {
        get { return SaveManager.playerData.privateData.lives; }
    }

    public DateTime LastTimeLifeChanged
    {
        get { return SaveManager.playerData.privateData.lastTimeLivesChanged; }
    }

    public bool IsFull
    {
        get { return CurrentLives >= MaxLives; }
    }

    public bool IsInfiniteLife
    {
        get { return GetInfiniteLiveTimeLeft() > 0; }
    }

    DateTime Now
    {
        get { return Core.Instance.timeManager.GetCurrentTime(); }
    }

    void Start()
    {
        // Tick runs at once, then every second.
        InvokeRepeating("Tick", 0f, 1f);
    }

    void Tick()
    {
        if (!IsFull)
        {
            // The cast truncates the minutes before the integer division, so 70 minutes / 30 gives
            // 2 lives.
            int recovered = (int)(Now - LastTimeLifeChanged).TotalMinutes / LIFE_RECOVERY_MINUTES;
            if (recovered > 0)
            {
                recovered = Math.Min(recovered, MaxLives - CurrentLives);
                // Capped so lives never pass MaxLives. The timestamp moves forward by whole
                // periods only, so leftover minutes count toward the next life. With 3 lives and
                // 70 minutes elapsed, 2 lives come back and the timestamp advances by 60 minutes.
                SetLives(CurrentLives + recovered, IsFull ? Now : LastTimeLifeChanged.AddMinutes(recovered * LIFE_RECOVERY_MINUTES));
                LivesAdded?.Invoke(CurrentLives, recovered);
            }
        }
        TimeUpdated?.Invoke(TimeSpan.FromSeconds(GetNextLiveTimeLeft()));
    }

    public void AddLives(int amount)
    {
        // Capped at MaxLives, and the recovery timer restarts from now. The event reports the
        // amount asked for.
        SetLives(Math.Min(CurrentLives + amount, MaxLives), Now);
        LivesAdded?.Invoke(CurrentLives, amount);
    }

    public void ReducesLives(int amount)
    {
        if (IsInfiniteLife) return;
        // From full, the timer starts now; otherwise the running timer keeps its progress.
        // SetLives floors lives at 0.
        SetLives(CurrentLives - amount, IsFull ? Now : LastTimeLifeChanged);
        LivesReduced?.Invoke(CurrentLives, -amount);
    }

    public void AddInfiniteLife(int minutes)
    {
        DateTime end = SaveManager.playerData.privateData.infiniteLifeEndDate;
        // Time stacks on any unexpired period: 10 minutes left plus 60 gives 70. An expired period
        // restarts from now.
        SaveManager.playerData.privateData.infiniteLifeEndDate = (end > Now ? end : Now).AddMinutes(minutes);
        SaveManager.SaveGame();
    }

    /// <summary>
    /// Seconds until the next life comes back; 0 when full.
    /// </summary>
    public double GetNextLiveTimeLeft()
    {
        // 1800 seconds minus the elapsed time: after 10 minutes, 1200 remain. Clamped at 0 until
        // Tick grants the life.
        return IsFull ? 0 : Math.Max(0, LIFE_RECOVERY_MINUTES * 60 - (Now - LastTimeLifeChanged).TotalSeconds);
    }

    public double GetInfiniteLiveTimeLeft()
    {
        return Math.Max(0, (SaveManager.playerData.privateData.infiniteLifeEndDate - Now).TotalSeconds);
    }

    public string GetInfiniteLifeDurationText(int minutes)
    {
        return Core.Instance.cooldownManager.GetCooldownTextFromTimeLeft(minutes * 60.0);
    }

    void SetLives(int lives, DateTime changed)
    {
        SaveManager.playerData.privateData.lives = Math.Max(0, lives);
        SaveManager.playerData.privateData.lastTimeLivesChanged = changed;
        SaveManager.SaveGame();
        // The save is written first. Then the timestamp (through ToUnixTimeStamp) and the lives go
        // to the backend player data.
        FirebaseManager.Instance.UpdatePlayerData(new Dictionary<string, object>
        {
            { "private/af", changed.ToUnixTimeStamp() },
            { "private/ag", SaveManager.playerData.privateData.lives }
        });
    }
}
