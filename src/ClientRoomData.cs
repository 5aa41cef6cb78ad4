/*
 * Holds the room client rows and their sprites. Init parses the built-in list from Resources. If
 * PlayerPrefs stores a path and hash for an extension bundle and that exact version is already
 * cached, Init also loads extension rows from that bundle. Once those rows arrive, Init calls
 * OnComplete and then LoadExtensionAsset, which fetches one sprite bundle per extension row and
 * merges its sprites into ClientSprites by name. AllRows joins base and extension rows, and other
 * loaders size their work from its count, so Init has to run before them.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class ClientRoomData {
  /// <summary>
  /// Extension rows are numbered from this value, so extension row 0 uses the PlayerPrefs keys
  /// client_3 and client_hash_3.
  /// </summary>
  public const int DEFAULT_DECOR_ROOM_COUNT = 3;

  public const string EXTENSION_RESOURCE_KEY = "client";
  public const string EXTENSION_RESOURCE_HASH_KEY = "client_hash";
  public const string EXTENSION_ROW_KEY = "client_data";
  public const string EXTENSION_ROW_HASH_KEY = "client_data_hash";

  /// <summary>
  /// Static Variable
  /// </summary>
  private static ClientRoomData _instance;

  /// <summary>
  /// Variable
  /// </summary>
  public List<ClientRoomDataRow> Rows = new List<ClientRoomDataRow>();
  public List<ClientRoomDataRow> ExtensionRows = new List<ClientRoomDataRow>();
  /// <summary>
  /// Keyed by sprite name. A later bundle holding a sprite with the same name replaces the earlier
  /// entry.
  /// </summary>
  public Dictionary<string, Sprite> ClientSprites = new Dictionary<string, Sprite>();

  /// <summary>
  /// All Rows Data is Rows + ExtensionRows
  /// </summary>
  public List<ClientRoomDataRow> AllRows {
    get {
      // Builds a new list on each read, base rows first, so callers may change it without
      // affecting Rows or ExtensionRows, at the cost of an allocation per read.
      List<ClientRoomDataRow> rows = new List<ClientRoomDataRow>();
      rows.AddRange(Rows);
      rows.AddRange(ExtensionRows);
      return rows;
    }
  }

  /// <summary>
  /// Static Variable
  /// </summary>
  public static ClientRoomData Instance {
    get {
      if (_instance == null) {
        _instance = new ClientRoomData();
      }

      return _instance;
    }
  }

  public void Init(System.Action OnComplete) {

    Rows = JsonConvert.DeserializeObject<List<ClientRoomDataRow>>(Resources.Load<TextAsset>("DecorScene/data/client_data").text);

    string extensionFilePath = PlayerPrefs.GetString(EXTENSION_ROW_KEY, null);
    string extensionFileHashString = PlayerPrefs.GetString(EXTENSION_ROW_HASH_KEY, null);
    // The extension is used only when both prefs are non-empty and that exact version is already
    // in the cache, so Init never fetches row data that was not cached before.
    // ClearOtherCachedVersions then drops other cached versions of the same bundle path.
    if (!string.IsNullOrEmpty(extensionFilePath) && !string.IsNullOrEmpty(extensionFileHashString) && Caching.IsVersionCached(extensionFilePath, Hash128.Parse(extensionFileHashString))) {
      Caching.ClearOtherCachedVersions(extensionFilePath, Hash128.Parse(extensionFileHashString));
      ABM.AssetBundleManager.Instance.DownloadBundle(extensionFilePath, Hash128.Parse(extensionFileHashString), (progress, bundle) => {
        // Only the call reporting progress 1 acts and earlier progress reports are ignored.
        // OnComplete fires here once, whether or not a bundle came back.
        if (progress == 1f) {
          if (bundle != null) {
            // Reads the first asset in the bundle as the row JSON. Unload(false) afterwards frees
            // the bundle but keeps the loaded TextAsset.
            var row = bundle.LoadAsset<TextAsset>(bundle.GetAllAssetNames()[0]);
            ExtensionRows = JsonConvert.DeserializeObject<List<ClientRoomDataRow>>(row.text);
            bundle.Unload(false);

            // OnComplete runs before LoadExtensionAsset starts, so ClientSprites may still be
            // filling after callers continue.
            if (OnComplete != null) {
              OnComplete();
            }

            LoadExtensionAsset();
          } else if (OnComplete != null) {
            OnComplete();
          }
        }
      });
    }else if(OnComplete != null){
      OnComplete();
    }
  }

  public void LoadExtensionAsset() {
    for (int i = 0; i < ExtensionRows.Count; i++) {
      // A for-loop variable is shared by every closure created in the loop, so each callback gets
      // its own copy of the index here.
      int captureI = i;

      string clientBundlePath = PlayerPrefs.GetString(EXTENSION_RESOURCE_KEY + "_" + (DEFAULT_DECOR_ROOM_COUNT + captureI), null);
      string clientBundleHashString = PlayerPrefs.GetString(EXTENSION_RESOURCE_HASH_KEY + "_" + (DEFAULT_DECOR_ROOM_COUNT + captureI), null);
      // Without a ready manifest, a row's sprites load only from a bundle already cached under the
      // stored path and hash. Otherwise nothing is loaded for that row.
      if (!ABM.AssetBundleManager.Instance.isInitialized || ABM.AssetBundleManager.Instance.Manifest == null) {
        if (!string.IsNullOrEmpty(clientBundlePath) && !string.IsNullOrEmpty(clientBundleHashString) && Caching.IsVersionCached(clientBundlePath, Hash128.Parse(clientBundleHashString))) {
          ABM.AssetBundleManager.Instance.DownloadBundle(clientBundlePath, Hash128.Parse(clientBundleHashString), (progress, bundle) => {
            if (progress == 1f) {
              if (bundle != null) {
                var assets = bundle.LoadAllAssets<Sprite>();
                for (int j = 0; j < assets.Length; j++) {
                  if (!ClientSprites.ContainsKey(assets[j].name)) {
                    ClientSprites.Add(assets[j].name, assets[j]);
                  } else {
                    ClientSprites[assets[j].name] = assets[j];
                  }
                }

                bundle.Unload(false);
              }
            }
          });
        }
      }else{
        // With a manifest, the current hash comes from it. The bundle is then fetched through a
        // download URI from Firebase on Google Play, or from the local bundle path on other
        // platforms.
        var hash = ABM.AssetBundleManager.Instance.Manifest.GetAssetBundleHash(EXTENSION_RESOURCE_KEY + "_" + (DEFAULT_DECOR_ROOM_COUNT + captureI));
        if(Settings.targetPlatform == TargetPlatform.GooglePlay) {
        FirebaseBackend.FirebaseManager.Instance.GetAssetBundleDownloadUri(EXTENSION_RESOURCE_KEY + "_" + (DEFAULT_DECOR_ROOM_COUNT + captureI), (uriString) => {
          ABM.AssetBundleManager.Instance.DownloadBundle(uriString, hash, (progress, bundle) => {
            if (progress == 1f) {
              if (bundle != null) {
                var assets = bundle.LoadAllAssets<Sprite>();
                for (int j = 0; j < assets.Length; j++) {
                  if (!ClientSprites.ContainsKey(assets[j].name)) {
                    ClientSprites.Add(assets[j].name, assets[j]);
                  } else {
                    ClientSprites[assets[j].name] = assets[j];
                  }
                }

                // On Google Play the URI and hash are saved only after a bundle loads, so the
                // no-manifest branch above can find that version in the cache next time.
                PlayerPrefs.SetString(EXTENSION_RESOURCE_KEY + "_" + (DEFAULT_DECOR_ROOM_COUNT + captureI), uriString);
                PlayerPrefs.SetString(EXTENSION_RESOURCE_HASH_KEY + "_" + (DEFAULT_DECOR_ROOM_COUNT + captureI), hash.ToString());
                PlayerPrefs.Save();
                bundle.Unload(false);
              }
            }
          });
        });
        }else{
          ABM.AssetBundleManager.Instance.DownloadBundle(Utilities.GetBundleLocalPath(EXTENSION_RESOURCE_KEY + "_" + (DEFAULT_DECOR_ROOM_COUNT + captureI)), hash, (progress, bundle) => {
            if (progress == 1f) {
              if (bundle != null) {
                var assets = bundle.LoadAllAssets<Sprite>();
                for (int j = 0; j < assets.Length; j++) {
                  if (!ClientSprites.ContainsKey(assets[j].name)) {
                    ClientSprites.Add(assets[j].name, assets[j]);
                  } else {
                    ClientSprites[assets[j].name] = assets[j];
                  }
                }

                bundle.Unload(false);
              }
            }
          });
          // On this path the local path and hash are written right after the download starts,
          // without waiting for its result.
          PlayerPrefs.SetString(EXTENSION_RESOURCE_KEY + "_" + (DEFAULT_DECOR_ROOM_COUNT + captureI), Utilities.GetBundleLocalPath(EXTENSION_RESOURCE_KEY + "_" + (DEFAULT_DECOR_ROOM_COUNT + captureI)));
          PlayerPrefs.SetString(EXTENSION_RESOURCE_HASH_KEY + "_" + (DEFAULT_DECOR_ROOM_COUNT + captureI), hash.ToString());
          PlayerPrefs.Save();
        }
      }
    }
  }
}
