/*
 * Wraps the ad provider and the analytics services behind static calls. ShowAd applies the
 * interstitial gates (level, no-ads purchase and cooldown), records the target and hands off to
 * CallShowAd. Rewarded ads set isWatchingAds until one of the three handlers clears it, and while
 * it is set every further ShowAd call is blocked. The grant handler counts the reward against that
 * target's cap and saves. LogEvent sends one event to Unity Analytics, Facebook, AppsFlyer and
 * Firebase.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Analytics;
using System;
using Firebase.Analytics;
using Facebook.Unity;


/// <summary>
/// only for ads and analytics wrapper
/// </summary>
public static class WrapperClass {
    public const int NO_ADS_VIP_LEVEL = 1;
    public const int ADS_STARTING_LEVEL = 10;
    /// <summary>
    /// Indexed by the numeric value of AdsTarget. int.MaxValue leaves a target effectively
    /// uncapped, while 10 and 3 cap how many rewarded ads that target may grant.
    /// </summary>
    public static readonly List<int> ADS_BONUS_LIMIT = new List<int> { int.MaxValue, 10, int.MaxValue, 3, 3, int.MaxValue };

    public static AdsTarget currentlyShowAdsTarget = AdsTarget.None;

    public static Action OnRewardGranted;
    public static Action OnRewardDeclined;
    public static Action OnRewardUnavailable;

    static bool _disableAllAds = false;
    public static bool disableAllAds {
        get { return _disableAllAds; }
    }

    public static bool isWatchingAds = false;

    public static int AdsAvailableCount(AdsTarget target = AdsTarget.None)
    {
        // The remaining count is the cap minus the saved counter, so a cap of 10 with 4 granted
        // gives 6. Uncapped entries return a value near int.MaxValue.
        return ADS_BONUS_LIMIT[(int)target] - SaveManager.playerData.privateData.limitAdsBonusCounter[(int)target];
    }

    public static bool IsAdReady(AdsID id, AdsTarget target = AdsTarget.None) {
        if(disableAllAds) {
            return false;
        }
        if(target != AdsTarget.None)
        {
            // Reaching the cap makes the ad report unready even when the provider has one loaded.
            if(SaveManager.playerData.privateData.limitAdsBonusCounter[(int)target] >= ADS_BONUS_LIMIT[(int)target])
            {
                //false if limit
                Debug.Log("Ads passed limit!");
                return false;
            }
        }

        bool value = false;
        CallIsAdReady(id, out value);

        return value;
    }

    public static void ShowAd(AdsID id, AdsTarget target = AdsTarget.None) {
        if(disableAllAds) {
            return;
        }

        if(id == AdsID.Interstitial) {
            // Interstitials are suppressed before level 10 and after the no-ads purchase.
            if(SaveManager.playerData.publicData.currentLevelPlayed < ADS_STARTING_LEVEL || SaveManager.playerData.privateData.noAdsStatus) {
                return;
            }

            // Levels 10 to 30 need 5 minutes since the last interstitial, and later levels need 3.
            // An interstitial shown 4 minutes ago blocks a new one at level 20 but not at level
            // 40. Server time is used when available, otherwise UTC.
            if(SaveManager.playerData.publicData.currentLevelPlayed >= ADS_STARTING_LEVEL && SaveManager.playerData.publicData.currentLevelPlayed <= 30) {
				DateTime now = Core.Instance.timeManager.isServerTimeAvailable ? Core.Instance.timeManager.serverTime : DateTime.UtcNow;
				//only show ads if the time interval is pass 5 minutes
				if((now - SaveManager.playerData.lastShowInterstitial).TotalMinutes < 5) {
                    return;
                }
            }
            else {
                //Adjust your interstitial ads frequency to every 3 minutes
                DateTime now = Core.Instance.timeManager.isServerTimeAvailable ? Core.Instance.timeManager.serverTime : DateTime.UtcNow;
                //only show ads if the time interval is pass 3 minutes
                if ((now - SaveManager.playerData.lastShowInterstitial).TotalMinutes < 3)
                {
                    return;
                }
            }
        }

        // This guard runs after the interstitial checks and blocks every ad type while a rewarded
        // ad is open.
        if(isWatchingAds) {
            Debug.Log("Is watching ads!");
            return;
        }

        Debug.Log("Show Ad: " + id);

        // Readiness is read before the ad is shown, so the counter, timestamp and watched event
        // are recorded only when an interstitial was available.
        bool flag = FGLEnhance.IsInterstitialReady("default");

        // Stored before the ad opens so the grant handler knows which cap counter to raise.
        currentlyShowAdsTarget = target;

        CallShowAd(id);

        if(id == AdsID.Interstitial) {
            if(flag) {
                SaveManager.playerData.privateData.adsViewed++;
                SaveManager.playerData.lastShowInterstitial = Core.Instance.timeManager.isServerTimeAvailable ? Core.Instance.timeManager.serverTime : DateTime.UtcNow;

                string eventName = "ad_interstitial_watched";
                Dictionary<string, object> eventData = new Dictionary<string, object>();
                eventData.Add("af_content_id", "ad");
                eventData.Add("af_content_type", "interstitial");
                eventData.Add("af_revenue", "0.01");
                eventData.Add("af_currency", "USD");

                LogEvent(eventName, eventData);
                DecorSceneController.justShowedInterstitialAds = true;
            }
            else {
                LogEvent("ad_interstitial_notavailable", null);
            }
        }
        else {
            // Only rewarded ads set this flag; an interstitial never does. The reward handlers
            // below clear it.
            isWatchingAds = true;
        }
    }

    static void OnRewardGrantedHandler(AdsID id) {
        Debug.Log("Reward Granted!");

        // Interstitials and untargeted rewards do not count toward any cap.
        if(id != AdsID.Interstitial && currentlyShowAdsTarget != AdsTarget.None)
        {
            Debug.Log("Limit Ads Count : " + currentlyShowAdsTarget + "," + SaveManager.playerData.privateData.limitAdsBonusCounter[(int)currentlyShowAdsTarget]);
            
            SaveManager.playerData.privateData.limitAdsBonusCounter[(int)currentlyShowAdsTarget]++;
            
            SaveManager.SaveGame(true, false, true);
        }

        string eventName = "ad_rewarded_video_complete";
        Dictionary<string, object> eventData = new Dictionary<string, object>();
        eventData.Add("af_content_id", "ad");
        eventData.Add("af_content_type", "reward_video");
        eventData.Add("af_revenue", "0.015");
        eventData.Add("af_currency", "USD");

        LogEvent(eventName, eventData);

        isWatchingAds = false;

        // Listeners run after the flag is cleared, so a listener can start another ad.
        if(OnRewardGranted != null) {
            OnRewardGranted();
        }
    }

    static void OnRewardDeclinedHandler() {
        Debug.Log("Reward declined");

        Core.Instance.windowManager.ShowInfo(Lean.Localization.LeanLocalization.GetTranslationText("wait_ads_until_complete"));

        isWatchingAds = false;

        if(OnRewardDeclined != null) {
            OnRewardDeclined();
        }
    }

    static void OnRewardUnavailableHandler() {
        Debug.Log("Reward unavailable");

        Core.Instance.windowManager.ShowInfo(Lean.Localization.LeanLocalization.GetTranslationText("no_ads_available"));
        isWatchingAds = false;

        if(OnRewardUnavailable != null) {
            OnRewardUnavailable();
        }
    }

    public static void LogEvent(string eventName, Dictionary<string, object> eventData = null, bool passToAppsFlyer = true) {
        // Nothing is sent in cheat mode or in debug builds.
        if(Settings.cheatActivate || Debug.isDebugBuild)
            return;

        Analytics.CustomEvent(eventName, eventData);

        if(FB.IsInitialized) {
            FB.LogAppEvent(eventName, null, eventData);
        }

        if(passToAppsFlyer) {
            Dictionary<string, string> eventDataString = new Dictionary<string, string>();

            if(eventData != null) {
                foreach(KeyValuePair<string, object> item in eventData) {
                    // AppsFlyer takes string values, so each value is converted with ToString.
                    eventDataString[item.Key] = item.Value.ToString();
                }
            }

            AppsFlyer.trackRichEvent(eventName, eventDataString);
        }

        if(FirebaseBackend.FirebaseManager.IsInitialized) {
            // Firebase receives the event only when data is attached. Events without data, such as
            // the unavailable-interstitial event, go only to the other services.
            if(eventData != null) {
                Firebase.Analytics.Parameter[] parameters = new Firebase.Analytics.Parameter[0];
                parameters = new Firebase.Analytics.Parameter[eventData.Count];

                int i = 0;
                foreach(KeyValuePair<string, object> item in eventData) {
                    // Boxed long and double values keep their numeric type. Anything else,
                    // including int and the string revenue values above, is sent as text under a
                    // key lowercased with spaces turned into underscores.
                    if(item.Value is long) {
                        parameters[i] = new Firebase.Analytics.Parameter(item.Key.ToLower().Replace(" ", "_"), (long)item.Value);
                    }
                    else if(item.Value is double) {
                        parameters[i] = new Firebase.Analytics.Parameter(item.Key.ToLower().Replace(" ", "_"), (double)item.Value);
                    }
                    else {
                        parameters[i] = new Firebase.Analytics.Parameter(item.Key.ToLower().Replace(" ", "_"), item.Value.ToString());
                    }
                    i++;
                }

                FirebaseAnalytics.LogEvent(eventName.ToLower().Replace(" ", "_"), parameters);
            }
        }
    }

    public static void IsGDPRRequired(Action OnGDPRRequired, Action OnGDPRNotRequired) {
        CallIsGDPRRequired(OnGDPRRequired, OnGDPRNotRequired);
    }

    public static void AcceptGDPROptIn() {
        CallAcceptGDPROptIn();
    }

    static void CallIsAdReady(AdsID id, out bool value) {
        value = false;
        switch(id) {
            case AdsID.SuccessLevelComplete:
                value = FGLEnhance.IsRewardedAdReady("SUCCESS");
                break;
            case AdsID.Helper:
                value = FGLEnhance.IsRewardedAdReady("HELPER");
                break;
            case AdsID.Neutral:
                value = FGLEnhance.IsRewardedAdReady("NEUTRAL");
                break;
            case AdsID.Interstitial:
                value = FGLEnhance.IsInterstitialReady("default");
                break;
        }
    }

    /// <summary>
    /// Remembers the last id shown so the provider's reward callback, which carries a reward type
    /// and value but no id, can be routed to the id-based handler.
    /// </summary>
    public static AdsID AdID;
    static void CallShowAd(AdsID id) {
        switch(id) {
            case AdsID.SuccessLevelComplete:
                FGLEnhance.ShowRewardedAd("SUCCESS", OnRewardGrantedHandler, OnRewardDeclinedHandler, OnRewardUnavailableHandler);
                break;
            case AdsID.Helper:
                FGLEnhance.ShowRewardedAd("HELPER", OnRewardGrantedHandler, OnRewardDeclinedHandler, OnRewardUnavailableHandler);
                break;
            case AdsID.Neutral:
                FGLEnhance.ShowRewardedAd("NEUTRAL", OnRewardGrantedHandler, OnRewardDeclinedHandler, OnRewardUnavailableHandler);
                break;
            case AdsID.Interstitial:
                FGLEnhance.ShowInterstitialAd("default");
                break;
        }
        AdID = id;
    }

    /// <summary>
    /// The reward type and value are ignored; only AdID decides which limit and event apply.
    /// </summary>
    static void OnRewardGrantedHandler(FGLEnhance.RewardType rewardType, int rewardValue) {
        OnRewardGrantedHandler(AdID);
    }

    static void CallIsGDPRRequired(Action OnGDPRRequired, Action OnGDPRNotRequired) {
        Enhance.RequiresDataConsentOptIn(OnGDPRRequired, OnGDPRNotRequired);
    }

    static void CallAcceptGDPROptIn() {
        Enhance.ServiceTermsOptIn();
    }
}
