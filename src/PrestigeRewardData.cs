/*
 * Holds prestige reward rows, one per room and prestige level, each with a reward list. Init
 * parses the built-in JSON. If PlayerPrefs names an extension bundle whose exact version is
 * already cached, Init replaces Rows with that bundle's data. OnComplete fires once, either when
 * loading finishes or immediately when no cached version exists.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Newtonsoft.Json;

public class PrestigeRewardDataRow {
  [JsonProperty(PropertyName = "No")]
  public int _No;

  [JsonProperty(PropertyName = "Room")]
  public int _Room;

  [JsonProperty(PropertyName = "Prestige")]
  public int _Prestige;

  [JsonProperty(PropertyName = "Reward")]
  public List<string> _Reward;
}

public class PrestigeRewardData {
  public const int DEFAULT_DECOR_ROOM_COUNT = 3;

  public const string EXTENSION_ROW_KEY = "prestige_reward_data";
  public const string EXTENSION_ROW_HASH_KEY = "prestige_reward_data_hash";

  /// <summary>
  /// Static Variable
  /// </summary>
  private static PrestigeRewardData _instance;

  /// <summary>
  /// Variable
  /// </summary>
  public List<PrestigeRewardDataRow> Rows = new List<PrestigeRewardDataRow>();

  /// <summary>
  /// Static Variable
  /// </summary>
  public static PrestigeRewardData Instance {
    get {
      if (_instance == null) {
        _instance = new PrestigeRewardData();
      }

      return _instance;
    }
  }

  public void Init(Action OnComplete) {
    Rows = JsonConvert.DeserializeObject<List<PrestigeRewardDataRow>>(Resources.Load<TextAsset>("DecorScene/data/prestige_reward_data").text);

    string extensionFilePath = PlayerPrefs.GetString(EXTENSION_ROW_KEY, null);
    string extensionFileHashString = PlayerPrefs.GetString(EXTENSION_ROW_HASH_KEY, null);
    // Requires both prefs to be non-empty and that version to be already cached. Otherwise the
    // built-in rows stay and OnComplete runs synchronously.
    if (!string.IsNullOrEmpty(extensionFilePath) && !string.IsNullOrEmpty(extensionFileHashString) && Caching.IsVersionCached(extensionFilePath, Hash128.Parse(extensionFileHashString))) {
      Caching.ClearOtherCachedVersions(extensionFilePath, Hash128.Parse(extensionFileHashString));
      ABM.AssetBundleManager.Instance.DownloadBundle(extensionFilePath, Hash128.Parse(extensionFileHashString), (progress, bundle) => {
        if (progress == 1f) {
          if (bundle != null) {
            // Unlike the other loaders, the bundle's first asset replaces Rows outright rather
            // than filling a separate extension list.
            var row = bundle.LoadAsset<TextAsset>(bundle.GetAllAssetNames()[0]);
            Rows = JsonConvert.DeserializeObject<List<PrestigeRewardDataRow>>(row.text);

            bundle.Unload(false);
          }

          // Runs even when the bundle is null, in which case the built-in rows stay in place.
          if (OnComplete != null) {
            OnComplete();
          }
        }
      });
    }else if(OnComplete != null){
      OnComplete();
    }
  }
}
