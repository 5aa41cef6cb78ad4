/*
 * Acts as the coin panel, whose Awake sets its type to Coin, and reads the balance straight from
 * the saved totalCoins. Adding plays the coin sound only when animated, then hands on to the base
 * panel and logs "Own Coins" with the saved balance; subtracting hands on first and then logs the
 * amount spent. A short balance sends TrySubtract to ShowBuyShop, which opens the Decor/WShop
 * window.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The coin balance lives in SaveManager totalCoins.
/// </summary>
public class CoinsManager : GlobalPanelBase
{
    void Awake()
    {
        type = GlobalPanelType.Coin;
    }

    public override void Add(double amount, bool useAnimation = true, Vector2 fromPosition = default(Vector2))
    {
        if (useAnimation)
        {
            SoundManager.PlaySFX(SoundManager.LoadFromGroup("coin"));
        }
        base.Add(amount, useAnimation, fromPosition);
        WrapperClass.LogEvent("Own Coins", new Dictionary<string, object>() { { "Value", SaveManager.playerData.privateData.totalCoins } }, true);
    }

    public double GetValue()
    {
        return SaveManager.playerData.privateData.totalCoins;
    }

    public string GetValueText()
    {
        // The cast to int drops the fraction before AddCommas, e.g. 1234.7 becomes 1234.
        return ((int)SaveManager.playerData.privateData.totalCoins).AddCommas();
    }

    /// <summary>
    /// When the balance is short, it opens the shop and returns false without subtracting.
    /// </summary>
    public bool TrySubtract(double amount, bool useAnimation = true)
    {
        if (GetValue() >= amount)
        {
            Subtract(amount, useAnimation);
            return true;
        }
        ShowBuyShop();
        return false;
    }

    public override void Subtract(double amount, bool useAnimation = true)
    {
        base.Subtract(amount, useAnimation);
        WrapperClass.LogEvent("Spend Coins", new Dictionary<string, object>() { { "Amount", amount } }, true);
    }

    public void ShowBuyShop(float iapMultiplier = 1f)
    {
        Core.Instance.windowManager.ShowWindow("Decor/WShop");
    }
}
