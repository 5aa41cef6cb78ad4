/*
 * Holds tutorial and dialogue rows. Init parses the built-in dialogue_data JSON into Rows. If
 * PlayerPrefs stores a path and hash whose exact version is already cached, Init also loads extra
 * rows from that bundle into ExtensionRows. AllRows returns base rows followed by extension rows.
 * OnComplete fires once, either after the bundle load finishes or immediately when no cached
 * extension exists.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// One dialogue step, with each field mapped to the JSON column named in its JsonProperty
/// attribute. A column missing from the JSON leaves its list field as the empty list it starts
/// with.
/// </summary>
public class DialogueDataRow {
  [JsonProperty(PropertyName = "No")]
  public int _No;

  [JsonProperty(PropertyName = "Tutorial")]
  public string _Tutorial;

  [JsonProperty(PropertyName = "Level")]
  public int _Level;

  [JsonProperty(PropertyName = "Platform")]
  public string _Platform;

  [JsonProperty(PropertyName = "Mode")]
  public string _Mode;

  [JsonProperty(PropertyName = "Char_1")]
  public string _Char_1;

  [JsonProperty(PropertyName = "Char_1_Exp")]
  public string _Char_1_Exp;

  [JsonProperty(PropertyName = "CharName")]
  public string _CharName;

  [JsonProperty(PropertyName = "ShowAction")]
  public string _ShowAction;

  [JsonProperty(PropertyName = "HideAction")]
  public string _HideAction;

  [JsonProperty(PropertyName = "Text_Key")]
  public string _Text_Key;

  [JsonProperty(PropertyName = "Text")]
  public string _Text;

  [JsonProperty(PropertyName = "ResponseButton")]
  public string _ResponseButton;

  [JsonProperty(PropertyName = "FillerText")]
  public string _FillerText;

  [JsonProperty(PropertyName = "AppearTrigger")]
  public string _AppearTrigger;

  [JsonProperty(PropertyName = "HideTrigger")]
  public string _HideTrigger;

  [JsonProperty(PropertyName = "Position")]
  public string _Position;

  [JsonProperty(PropertyName = "AboveWindow")]
  public bool _AboveWindow;

  [JsonProperty(PropertyName = "FlipDisplay")]
  public bool _FlipDisplay;

  [JsonProperty(PropertyName = "SFX")]
  public string _SFX;

  [JsonProperty(PropertyName = "ArrowDirection")]
  public string _ArrowDirection;

  [JsonProperty(PropertyName = "ArrowScale")]
  public string _ArrowScale;

  [JsonProperty(PropertyName = "FlipCharacter")]
  public bool _FlipCharacter;

  [JsonProperty(PropertyName = "Arrow")]
  public List<string> _Arrow = new List<string>();

  [JsonProperty(PropertyName = "ForceClickObject")]
  public List<string> _ForceClickObject = new List<string>();

  [JsonProperty(PropertyName = "Highlight")]
  public List<string> _Highlight = new List<string>();
}

public class DialogueData {
  /// <summary>
  /// These are the same key strings DialogueEventData reads, so both classes open the same stored
  /// bundle and pick different assets from it.
  /// </summary>
  public const string EXTENSION_ROW_KEY = "dialogue";
  public const string EXTENSION_ROW_HASH_KEY = "dialogue_hash";

  /// <summary>
  /// Static Variable
  /// </summary>
  private static DialogueData _instance;

  /// <summary>
  /// Variable
  /// </summary>
  public List<DialogueDataRow> Rows = new List<DialogueDataRow>();
  public List<DialogueDataRow> ExtensionRows = new List<DialogueDataRow>();

  /// <summary>
  /// Static Variable
  /// </summary>
  public static DialogueData Instance {
    get {
      if (_instance == null) {
        _instance = new DialogueData();
      }

      return _instance;
    }
  }

  public List<DialogueDataRow> AllRows {
    get {
      // Builds a new list on every read, base rows first, so changing it leaves Rows and
      // ExtensionRows untouched.
      List<DialogueDataRow> rows = new List<DialogueDataRow>();
      rows.AddRange(Rows);
      rows.AddRange(ExtensionRows);
      return rows;
    }
  }

  public void Init(System.Action OnComplete) {
    Rows = JsonConvert.DeserializeObject<List<DialogueDataRow>>(Resources.Load<TextAsset>("AllScene/data/dialogue_data").text);

    string extensionFilePath = PlayerPrefs.GetString(EXTENSION_ROW_KEY, null);
    string extensionFileHashString = PlayerPrefs.GetString(EXTENSION_ROW_HASH_KEY, null);
    // Only an already-cached version is used. ClearOtherCachedVersions then removes other cached
    // versions of the same bundle path.
    if (!string.IsNullOrEmpty(extensionFilePath) && !string.IsNullOrEmpty(extensionFileHashString) && Caching.IsVersionCached(extensionFilePath, Hash128.Parse(extensionFileHashString))) {
      Caching.ClearOtherCachedVersions(extensionFilePath, Hash128.Parse(extensionFileHashString));
      ABM.AssetBundleManager.Instance.DownloadBundle(extensionFilePath, Hash128.Parse(extensionFileHashString), (progress, bundle) => {
        if (progress == 1f) {
          if (bundle != null) {
            // Looks up the asset named dialogue_data. If the asset is missing or its text is
            // empty, ExtensionRows stays as it was.
            var row = bundle.LoadAsset<TextAsset>("dialogue_data");
            if (row != null && !string.IsNullOrEmpty(row.text)) {
              ExtensionRows = JsonConvert.DeserializeObject<List<DialogueDataRow>>(row.text);
            }

            // Unload(true) also destroys the loaded assets, which is fine here because the text
            // was parsed into ExtensionRows just before.
            bundle.Unload(true);
            if (OnComplete != null) {
              OnComplete();
            }
          } else {
            // A null bundle at progress 1 still completes, leaving only the built-in rows.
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
