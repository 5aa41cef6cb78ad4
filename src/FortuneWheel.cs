/*
 * Holds the state of a timed reward wheel as a lazy singleton. Claim count, last spin time and the
 * ad flag live in the saved fortuneWheelData, so the properties read and write save data directly.
 * The constructor restores the saved reward list or builds a new one from the reward table,
 * scaling money by level. RandomSpinReward then picks a slot index by weight from CHANCE_LIST.
 * Spins are limited by a cooldown counted from the last spin, and the box becomes claimable once
 * the claim count reaches BOX_TARGET.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FortuneWheel
{
    static FortuneWheel _instance;

    /// <summary>
    /// Measured in minutes, since GetNextSpinTime passes it to AddMinutes.
    /// </summary>
    public static readonly float SPIN_COOLDOWN = 10f;
    public static readonly int BOX_TARGET = 5;
    /// <summary>
    /// Weights for RandomSpinReward. GenerateNewRewards replaces them with the table's percentages,
    /// one per reward; otherwise these eight values stand.
    /// </summary>
    public static List<float> CHANCE_LIST = new List<float>() { 25, 20, 15, 5, 12, 10, 5, 8 };
    public static readonly List<string> BOX_REWARD_LIST = new List<string>()
    { "30 infinite_life", "75-100 money", "4-6 gem", "1 double_drill", "1 double_bomb", "1 double_battery", "1 hammer", "1 saw", "1 scraper", "1 shuffle" };
    public static readonly List<float> BOX_CHANCE_LIST = new List<float>() { 5, 14, 5, 12, 10, 10, 12, 10, 10, 12 };

    public List<RegularData> currentRewards;

    public FortuneWheelController wheelController;

    public static FortuneWheel Instance
    {
        get
        {
            if(_instance == null)
            {
                _instance = new FortuneWheel();
            }
            return _instance;
        }
    }

    public bool IsShowingWindow { get; set; }

    public int CurrentClaimCount
    {
        get => SaveManager.playerData.privateData.fortuneWheelData.claimCount;
        set => SaveManager.playerData.privateData.fortuneWheelData.claimCount = value;
    }

    public DateTime LastSpin
    {
        get => SaveManager.playerData.privateData.fortuneWheelData.LastSpin;
        set => SaveManager.playerData.privateData.fortuneWheelData.LastSpin = value;
    }

    public bool HasWatchedAds
    {
        get => SaveManager.playerData.privateData.fortuneWheelData.hasWatchedAds;
        set => SaveManager.playerData.privateData.fortuneWheelData.hasWatchedAds = value;
    }

    /// <summary>
    /// Needs both the cooldown to be over and the ad flag to be set.
    /// </summary>
    public bool WheelIsReady => GetNextSpinTime() <= 0 && HasWatchedAds;

    public bool WheelCooldownIsOver => GetNextSpinTime() <= 0;

    public bool BoxCanClaim => CurrentClaimCount >= BOX_TARGET;

    public bool IsShowing => wheelController != null;

    public FortuneWheel()
    {
        IsShowingWindow = false;
        currentRewards = new List<RegularData>();
        if (SaveManager.playerData.privateData.fortuneWheelData.todayRewards != null && SaveManager.playerData.privateData.fortuneWheelData.todayRewards.Count > 0)
        {
            List<RegularData> temp = Utilities.ParseRegular(SaveManager.playerData.privateData.fortuneWheelData.todayRewards, ParseRegularFormat.NormalWithAmount);
            foreach (var item in SaveManager.playerData.privateData.fortuneWheelData.todayRewards)
            {
                // Each saved string is parsed on its own, and its first result becomes the reward
                // for that slot, keeping the saved order.
                currentRewards.Add(Utilities.ParseRegular(item, ParseRegularFormat.NormalWithAmount)[0]);
            }
        }
        else
        {
            GenerateNewRewards();
        }
    }

    public void GenerateNewRewards()
    {
        CHANCE_LIST = new List<float>();
        currentRewards = new List<RegularData>();
        SaveManager.playerData.privateData.fortuneWheelData.todayRewards = new List<string>();
        // Integer division gives one extra copy of each money amount per 100 levels. At level 250,
        // mult is 2, so 100 money becomes 300.
        int mult = SaveManager.playerData.publicData.currentLevelPlayed / 100;
        foreach (var item in Google2u.FortuneWheelRewardData.Instance.Rows)
        {
            RegularData parsedItem = Utilities.ParseRegular(item._Item[0],ParseRegularFormat.NormalWithAmount)[0];

            if(parsedItem.type == RegularType.Money)
            {
                parsedItem.UpdateAmount(parsedItem.amount + (mult * parsedItem.amount));
            }

            // Stored as "amount texture" so the constructor can parse it back after a restart.
            SaveManager.playerData.privateData.fortuneWheelData.todayRewards.Add(parsedItem.amount + " " + parsedItem.texture);
            currentRewards.Add(parsedItem);
            CHANCE_LIST.Add(item._Persen);
        }

        SaveManager.SaveGame(true, false, true);
    }

    public void OnSpinComplete()
    {
        // The count stops at BOX_TARGET; further spins do not raise it until ClaimWheelBox resets
        // it to zero.
        if (!BoxCanClaim)
            CurrentClaimCount++;

        // Uses the local clock, as GetNextSpinTime does.
        LastSpin = DateTime.Now;
        SaveManager.SaveGame(true, false, true);
    }

    public void ClaimWheelBox()
    {
        CurrentClaimCount = 0;
        SaveManager.SaveGame(true, false, true);
    }

    public double GetNextSpinTime()
    {
        DateTime targetDate = LastSpin.AddMinutes(SPIN_COOLDOWN);
        // Returns the seconds still to wait, or zero or less when a spin is allowed; a spin 4
        // minutes ago leaves 360 seconds.
        return targetDate.Subtract(DateTime.Now).TotalSeconds;
    }

    public void ShowSpinWheel()
    {
        IsShowingWindow = true;
        // The prefab is loaded from Resources, and its controller is kept in wheelController,
        // which IsShowing checks.
        GameObject tempController = (GameObject)GameObject.Instantiate(Resources.Load("DecorScene/fortunewheel/FortuneWheel"), Vector3.zero, Quaternion.identity);
        tempController.transform.localScale = Vector3.one;
        wheelController = tempController.GetComponent<FortuneWheelController>();
        wheelController.Show();
    }

    public void HideSpinWheel()
    {
        wheelController.Hide();
        wheelController = null;
        IsShowingWindow = false;
    }

    public int RandomSpinReward()
    {
        List<int> weight = new List<int>();
        CHANCE_LIST.ForEach(x =>
        {
            // Each chance becomes an integer weight of ten times its truncated value. The default
            // list gives 250, 200, 150, 50, 120, 100, 50 and 80, for a total of 1000.
            weight.Add((int)x * 10);
        });

        int totalWeight = weight.Sum();
        int rndWeight = UnityEngine.Random.Range(0, totalWeight);
        int idx = 0;
        // Walks forward, subtracting weights until the remainder fits. A roll of 300 passes slot 0
        // (300 > 250, leaving 50) and stops at slot 1 (50 ≤ 200).
        for (; rndWeight > weight[idx]; rndWeight -= weight[idx++])
            ;
        return idx;
    }

    public int RandomBoxReward()
    {
        return 0;
    }
}
