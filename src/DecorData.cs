/*
 * Loads per-room decor rows into Data, keyed by room index. Rooms 0–2 come from built-in Resources
 * JSON, and higher rooms come from cached extension bundles whose path and hash PlayerPrefs holds
 * under keys numbered from 3. Init reads ClientRoomData.Instance.AllRows.Count to decide how many
 * extension rooms to check, so ClientRoomData must be initialized first. A counter tracks rooms
 * that are settled, and OnComplete fires when it reaches that count.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Newtonsoft.Json;

/// <summary>
/// One decor variant as it appears in the room JSON. Each field maps to the column named in its
/// JsonProperty attribute.
/// </summary>
public class DecorDataRow {
  [JsonProperty(PropertyName = "CategoryIdx")]
  public int _CategoryIdx;

  [JsonProperty(PropertyName = "VariantIdx")]
  public int _VariantIdx;

  [JsonProperty(PropertyName = "Category")]
  public string _Category;

  [JsonProperty(PropertyName = "Class")]
  public string _Class;

  [JsonProperty(PropertyName = "UnlockStar")]
  public int _UnlockStar;

  [JsonProperty(PropertyName = "Price")]
  public float _Price;

  [JsonProperty(PropertyName = "RoomIdx")]
  public int _RoomIdx;

  [JsonProperty(PropertyName = "DifferentSprite")]
  public bool _DifferentSprite;

  [JsonProperty(PropertyName = "Requirements")]
  public List<string> _Requirements = new List<string>();

  [JsonProperty(PropertyName = "Position")]
  public List<string> _Position = new List<string>();

  [JsonProperty(PropertyName = "IconPosition")]
  public string _IconPosition;

  [JsonProperty(PropertyName = "IconDirection")]
  public string _IconDirection;

  [JsonProperty(PropertyName = "SortingOrder")]
  public List<int> _SortingOrder = new List<int>();

  [JsonProperty(PropertyName = "LinePosition")]
  public List<string> _LinePosition = new List<string>();

  [JsonProperty(PropertyName = "ShadowPosition")]
  public List<string> _ShadowPosition = new List<string>();

  [JsonProperty(PropertyName = "ShopPanelPosition")]
  public string _ShopPanelPosition;

  [JsonProperty(PropertyName = "ScaleAnimation")]
  public bool _ScaleAnimation;
}

public class DecorData {
  public const int DEFAULT_DECOR_ROOM_COUNT = 3;

  public const string EXTENSION_RESOURCE_KEY = "decor";
  public const string EXTENSION_RESOURCE_HASH_KEY = "decor_hash";
  public const string EXTENSION_ROW_KEY = "decor_data";
  public const string EXTENSION_ROW_HASH_KEY = "decor_data_hash";

  /// <summary>
  /// Static Variable
  /// </summary>
  private static DecorData _instance;

  /// <summary>
  /// Variable
  /// </summary>
  public Dictionary<int, List<DecorDataRow>> Data = new Dictionary<int, List<DecorDataRow>>();

  /// <summary>
  /// Static Variable
  /// </summary>
  public static DecorData Instance {
    get {
      if (_instance == null) {
        _instance = new DecorData();
      }

      return _instance;
    }
  }

  public void Init(Action OnComplete) {
    for (int i = 0; i < DEFAULT_DECOR_ROOM_COUNT; i++) {
      // Dictionary.Add throws if the key already exists, so a second call to Init fails at key 0.
      Data.Add(i, JsonConvert.DeserializeObject<List<DecorDataRow>>(Resources.Load<TextAsset>("DecorScene/data/decor_data_" + i).text));
    }

    // Counts rooms that are settled, whether skipped, loaded or not downloaded. OnComplete fires
    // when this reaches the AllRows count.
    int loadedData = 0;
    // Loop index i checks the prefs keys decor_data_(3+i) and decor_data_hash_(3+i). For example,
    // i = 1 reads decor_data_4.
    for (int i = 0; i < ClientRoomData.Instance.AllRows.Count; i++) {
      string extensionFilePath = PlayerPrefs.GetString(EXTENSION_ROW_KEY + "_" + (DEFAULT_DECOR_ROOM_COUNT + i), null);
      string extensionFileHashString = PlayerPrefs.GetString(EXTENSION_ROW_HASH_KEY + "_" + (DEFAULT_DECOR_ROOM_COUNT + i), null);
      if (!string.IsNullOrEmpty(extensionFilePath) && !string.IsNullOrEmpty(extensionFileHashString)) {

        // A room whose stored version is not cached counts as settled at once and keeps any data
        // it already has.
        if (!Caching.IsVersionCached(extensionFilePath, Hash128.Parse(extensionFileHashString))) {
          loadedData++;
          continue;
        }

        Caching.ClearOtherCachedVersions(extensionFilePath, Hash128.Parse(extensionFileHashString));

        ABM.AssetBundleManager.Instance.DownloadBundle(extensionFilePath, Hash128.Parse(extensionFileHashString), (progress, bundle) => {
          if (progress == 1f) {
            if (bundle != null) {
              // The room key is the third underscore-separated part of the bundle name, so
              // decor_data_5 gives 5. The bundle name, not the loop index, decides which entry is
              // replaced or added.
              int dataKey = int.Parse(bundle.name.Split('_')[2]);
              var row = bundle.LoadAsset<TextAsset>(bundle.GetAllAssetNames()[0]);
              Data[dataKey] = JsonConvert.DeserializeObject<List<DecorDataRow>>(row.text);

              bundle.Unload(false);
            }

            // Counted even when the bundle is null, so a failed load still lets OnComplete fire.
            loadedData++;
            if (loadedData == ClientRoomData.Instance.AllRows.Count) {
              if (OnComplete != null) {
                OnComplete();
              }
            }
          }
        });
      } else {
        loadedData++;
      }
    }

    // If every room was skipped, including when AllRows is empty, no callback is pending and
    // OnComplete fires here synchronously.
    if (loadedData == ClientRoomData.Instance.AllRows.Count) {
      if (OnComplete != null) {
        OnComplete();
      }
    }
  }
}
