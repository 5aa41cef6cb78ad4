/*
 * Loads dialogue event rows, and reads the same cached extension bundle that DialogueData uses for
 * extra events, a room availability map and localization text. Init parses the built-in
 * dialogue_event_data into Rows, then walks each asset in the cached bundle and routes it by file
 * name. Event rows go into ExtensionRows, the detail map goes into AvailableDialogueRoom, and each
 * localization file goes into a new loader component on Core's leanLocalization object. OnComplete
 * fires once when the load finishes, or at once when no cached version exists.
 */
using System.Collections.Generic;
using System.IO;
using Lean.Localization;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// One dialogue event as read from JSON. Requirement stays an empty list when its column is absent.
/// </summary>
public class DialogueEventDataRow {
  [JsonProperty(PropertyName = "Id")]
  public int _Id;

  [JsonProperty(PropertyName = "Events")]
  public string _Events;

  [JsonProperty(PropertyName = "DialogueStart")]
  public int _DialogueStart;

  [JsonProperty(PropertyName = "DialogueEnd")]
  public int _DialogueEnd;

  [JsonProperty(PropertyName = "Skippable")]
  public bool _Skippable;

  [JsonProperty(PropertyName = "IgnoreChallenge")]
  public bool _IgnoreChallenge;

  [JsonProperty(PropertyName = "Requirement")]
  public List<string> _Requirement = new List<string>();
}

public class DialogueEventData {
  public const string EXTENSION_ROW_KEY = "dialogue";
  public const string EXTENSION_ROW_HASH_KEY = "dialogue_hash";

  /// <summary>
  /// Static Variable
  /// </summary>
  private static DialogueEventData _instance;

  /// <summary>
  /// Variable
  /// </summary>
  public List<DialogueEventDataRow> Rows = new List<DialogueEventDataRow>();
  public List<DialogueEventDataRow> ExtensionRows = new List<DialogueEventDataRow>();
  /// <summary>
  /// Filled only from the dialogue_detail_data asset, so it stays empty when the bundle lacks that
  /// asset.
  /// </summary>
  public Dictionary<string, bool> AvailableDialogueRoom = new Dictionary<string, bool>();

  /// <summary>
  /// Static Variable
  /// </summary>
  public static DialogueEventData Instance {
    get {
      if (_instance == null) {
        _instance = new DialogueEventData();
      }

      return _instance;
    }
  }

  public List<DialogueEventDataRow> AllRows {
    get {
      List<DialogueEventDataRow> rows = new List<DialogueEventDataRow>();
      rows.AddRange(Rows);
      rows.AddRange(ExtensionRows);
      return rows;
    }
  }

  public void Init(System.Action OnComplete) {
    Rows = JsonConvert.DeserializeObject<List<DialogueEventDataRow>>(Resources.Load<TextAsset>("AllScene/data/dialogue_event_data").text);

    string extensionFilePath = PlayerPrefs.GetString(EXTENSION_ROW_KEY, null);
    string extensionFileHashString = PlayerPrefs.GetString(EXTENSION_ROW_HASH_KEY, null);
    if (!string.IsNullOrEmpty(extensionFilePath) && !string.IsNullOrEmpty(extensionFileHashString) && Caching.IsVersionCached(extensionFilePath, Hash128.Parse(extensionFileHashString))) {
      Caching.ClearOtherCachedVersions(extensionFilePath, Hash128.Parse(extensionFileHashString));
      ABM.AssetBundleManager.Instance.DownloadBundle(extensionFilePath, Hash128.Parse(extensionFileHashString), (progress, bundle) => {
        if (progress == 1f) {
          if (bundle != null) {
            foreach (var assetName in bundle.GetAllAssetNames()) {
              // Strips the directory and extension so the comparison uses the bare name. For
              // example, x/y/dialogue_event_data.txt becomes dialogue_event_data.
              string assetFileName = Path.GetFileNameWithoutExtension(assetName);

              if (assetFileName == "dialogue_event_data") {
                var row = bundle.LoadAsset<TextAsset>(assetFileName);
                if (row != null && !string.IsNullOrEmpty(row.text)) {
                  ExtensionRows = JsonConvert.DeserializeObject<List<DialogueEventDataRow>>(row.text);
                }
              } else if (assetFileName == "dialogue_detail_data") {
                var detail = bundle.LoadAsset<TextAsset>(assetFileName);
                if (detail != null && !string.IsNullOrEmpty(detail.text)) {
                  Instance.AvailableDialogueRoom = JsonConvert.DeserializeObject<Dictionary<string, bool>>(detail.text);
                }
              } else if (assetFileName.Contains("localization_data")) {
                var row = bundle.LoadAsset<TextAsset>(assetFileName);
                // The language code is the text before the first underscore, upper-cased, so
                // en_localization_data gives EN.
                string lang = assetFileName.Split('_')[0].ToUpper();
                // Each localization asset adds another loader component, so a bundle with three
                // language files adds three loaders.
                LeanLocalizationLoaderTweaked loader = Core.Instance.leanLocalization.AddComponent<LeanLocalizationLoaderTweaked>();
                loader.Source = row;
                loader.SourceLanguage = lang;
                loader.Separator = " = ";
                loader.NewLine = @"\n";
                loader.Comment = " // ";
                loader.LoadFromSource();
              }
            }

            // Unload(false) keeps the loaded TextAssets alive, and the loaders still hold them as
            // their Source.
            bundle.Unload(false);

            if (OnComplete != null) {
              OnComplete();
            }
          } else {
            if (OnComplete != null) {
              OnComplete();
            }
          }
        }
      });
    }else if(OnComplete != null){
      OnComplete();
    }
  }
}
