/*
 * Records when Unity RemoteSettings reports an update and reads remote strings, returning the
 * given default when a key is missing.
 */
using UnityEngine;

public class RemoteSettingsController : MonoBehaviour {

	/// <summary>
	/// Set to true on the first Updated event and never reset here.
	/// </summary>
	public bool settingsFetched = false;

	void Awake(){
		RemoteSettings.Updated += OnSettingsUpdated;
	}

	void OnSettingsUpdated(){
		settingsFetched = true;

		Debug.Log("RemoteSettings:" + settingsFetched);
	}

    public string GetStringValue(string key, string defaultValue = null) {
        return RemoteSettings.GetString(key, defaultValue);
    }
}
