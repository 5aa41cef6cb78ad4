// Stand-in for the FGL Enhance ad SDK: no ad is ever ready; a rewarded ad reports unavailable.
using System;
using UnityEngine;

public static class FGLEnhance
{
    public enum RewardType { }

    public static bool IsRewardedAdReady(string placement) => false;
    public static bool IsInterstitialReady(string placement) => false;

    public static void ShowRewardedAd(string placement, Action<RewardType, int> onRewardGranted, Action onRewardDeclined, Action onRewardUnavailable)
    {
        Debug.Log("Ads: rewarded ad " + placement + " unavailable");
        onRewardUnavailable?.Invoke();
    }

    public static void ShowInterstitialAd(string placement) => Debug.Log("Ads: interstitial " + placement + " not ready");
}
