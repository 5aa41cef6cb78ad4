// Stand-in for the FGL Enhance ad SDK: an ad is always ready; a rewarded ad logs its placement and reports the reward granted on the next frame; an interstitial logs that it was shown.
using System;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

public static class FGLEnhance
{
    public enum RewardType { }

    public static bool IsRewardedAdReady(string placement) => true;
    public static bool IsInterstitialReady(string placement) => true;

    public static void ShowRewardedAd(string placement, Action<RewardType, int> onRewardGranted, Action onRewardDeclined, Action onRewardUnavailable)
    {
        Debug.Log("Ads: rewarded ad " + placement + " shown");
        Task.Factory.StartNew(() => { try { onRewardGranted?.Invoke(default, 0); } catch (Exception e) { Debug.LogException(e); } }, CancellationToken.None, TaskCreationOptions.None, MainThreadTasks.Instance);
    }

    public static void ShowInterstitialAd(string placement) => Debug.Log("Ads: interstitial " + placement + " shown");
}
