/*
 * Keeps the player's star total and star-box progress in the saved player data, reached through a
 * singleton created on first use. IncreaseCounter adds to the total, adds to box progress only
 * while it is below the current target, sends both values to the backend and sets a flag that an
 * earned-star animation is due. ShowStarAnim plays that animation and clears the flag.
 * DecreaseCounter lowers only the total.
 */
using FirebaseBackend;
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelStar
{
    /// <summary>
    /// Indexed by the saved boxTargetLevel, so valid levels are 0 to 6; level 2 needs 4 stars.
    /// </summary>
    public static readonly int[] BOX_TARGET = new int[] { 3, 3, 4, 5, 6, 7, 7 };

    static LevelStar _instance;
    bool _showEarnedStar;
    int amountAdded;
    public LevelStar()
    {
        _showEarnedStar = false;
    }
    public static LevelStar Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LevelStar();
            }
            return _instance;
        }
    }
    public bool ShouldShowStarAnim => _showEarnedStar;
    public int AmountAdded => amountAdded;
    EarnStarAnim anim;
    public bool IsAnimating
    {
        get
        {
            if (anim == null)
            {
                return false;
            }
            return anim.IsPlaying;
        }
    }
    public int CurrentStar
    {
        get
        {
            return SaveManager.playerData.privateData.totalStars;
        }
        set
        {
            SaveManager.playerData.privateData.totalStars = value;
        }
    }
    public int BoxProgress
    {
        get
        {
            return SaveManager.playerData.privateData.starBoxProgress;
        }
        set
        {
            SaveManager.playerData.privateData.starBoxProgress = value;
        }
    }

    public int BoxTarget
    {
        get
        {
            return BOX_TARGET[SaveManager.playerData.privateData.boxTargetLevel];
        }
    }

    public void IncreaseCounter(int value = 1)
    {
        // The check runs before adding, so progress can pass the target: with target 3, progress 2
        // and value 2, progress becomes 4.
        if (!HasReachedBoxTarget())
        {
            BoxProgress += value;
            _showEarnedStar = true;
        }

        CurrentStar += value;
        // Both values are read after the local update, so the backend gets the new numbers.
        FirebaseManager.Instance.UpdatePlayerData(new Dictionary<string, object>() {
            { "private/g", SaveManager.playerData.privateData.totalStars},
            { "private/h", SaveManager.playerData.privateData.starBoxProgress} });

        // Holds only the latest call's value, not a running sum.
        amountAdded = value;
    }

    public void DecreaseCounter(int value = 1)
    {
        CurrentStar -= value;
        // Box progress is left as it is; only the total is sent.
        FirebaseManager.Instance.UpdatePlayerData(new Dictionary<string, object>() { { "private/g", SaveManager.playerData.privateData.totalStars } });
    }

    public bool HasReachedBoxTarget() => BoxProgress >= BoxTarget;

    public void ShowDecreaseStarAnim(Vector2 position, int value = 1)
    {
        string textAmount = Utilities.GetIcon("star") + " -" + value;
        Core.Instance.tooltipManager.ShowGotSomethingText(textAmount, position, Color.red);
    }

    public void ShowStarAnim(GameObject effect, Transform sourcePos, Transform targetPos, Action OnComplete)
    {
        anim = effect.GetComponent<EarnStarAnim>();
        anim.Play(
            sourcePos,
            targetPos,
            OnComplete
        );
        // Clears the flag set by IncreaseCounter, so ShouldShowStarAnim stays false until the next
        // increase.
        _showEarnedStar = false;
    }

    public void ShowWindow(Action onComplete)
    {
        if (onComplete != null)
        {
            // The callback is subscribed before the window opens.
            WOpenStarBox.OnCloseAction += onComplete;
        }

        Core.Instance.windowManager.ShowWindow("Decor/WOpenStarBox");
    }
}
