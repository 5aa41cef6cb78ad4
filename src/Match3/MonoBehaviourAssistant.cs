using UnityEngine;

/// <summary>
/// Scene singleton: main is the active instance of T, looked up on first use and again once that
/// instance is destroyed; null when the scene has none.
/// </summary>
public abstract class MonoBehaviourAssistant<T> : MonoBehaviour where T : MonoBehaviour {
	static T _main;

	public static T main {
		get {
			if (!_main) _main = FindObjectOfType<T>();
			return _main;
		}
	}
}
