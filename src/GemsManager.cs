/*
 * Gem currency panel built on GlobalPanelBase; the balance lives in the saved private data. Add
 * and TrySubtract record the old balance and let the base class change it. They then raise
 * ValueChanged with the new and previous values and log the resulting total. When the balance is
 * short, TrySubtract opens the shop window instead of spending.
 */
using UnityEngine;

public class GemsManager : GlobalPanelBase
{
	public delegate void ValueChangedHandler (object sender, int newValue, int prevValue);

	public event ValueChangedHandler ValueChanged;

	void Awake()
	{
		// Tags this panel as the gem type for the base class.
		type = GlobalPanelType.Gem;
	}

	public override void Add(double amount, bool useAnimation = true, Vector2 fromPosition = default(Vector2))
	{
		int prevValue = SaveManager.playerData.privateData.totalGems;
		if (useAnimation) {
			SoundManager.PlaySFX(SoundManager.LoadFromGroup("coin"));
		}
		// The amount is truncated to an int, so 2.9 adds 2.
		base.Add ((int)amount, useAnimation, fromPosition);
		if (ValueChanged != null) {
			ValueChanged (this, SaveManager.playerData.privateData.totalGems, prevValue);
		}
		WrapperClass.LogEvent("Own Gems", new System.Collections.Generic.Dictionary<string, object>() { { "Value", SaveManager.playerData.privateData.totalGems } }, true);
	}

	public int GetValue()
	{
		return SaveManager.playerData.privateData.totalGems;
	}

	public string GetValueText()
	{
		return SaveManager.playerData.privateData.totalGems.AddCommas();
	}

	public bool HasAmount (int amount)
	{
		return GetValue() >= amount;
	}

	public bool TrySubtract (int amount, bool useAnimation = true)
	{
		if (HasAmount(amount)) {
			int prevValue = SaveManager.playerData.privateData.totalGems;
			// This calls the override below, so a successful spend logs both "Spend Gems" and "Own
			// Gems".
			Subtract (amount, useAnimation);
			if (ValueChanged != null) {
				ValueChanged (this, SaveManager.playerData.privateData.totalGems, prevValue);
			}
			WrapperClass.LogEvent("Own Gems", new System.Collections.Generic.Dictionary<string, object>() { { "Value", SaveManager.playerData.privateData.totalGems } }, true);
			return true;
		}
		// Failing the check changes nothing and opens the shop window.
		Core.Instance.windowManager.ShowWindow("Decor/WShop");
		return false;
	}

	public override void Subtract (double amount, bool useAnimation = true)
	{
		base.Subtract (amount, useAnimation);
		WrapperClass.LogEvent("Spend Gems", new System.Collections.Generic.Dictionary<string, object>() { { "Amount", amount } }, true);
	}

	public void ShowBuyShop (float iapMultiplier = 1f)
	{
	}
}
