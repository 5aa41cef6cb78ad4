using System.Reflection;
using UnityEngine;

/// <summary>
/// Persistent singleton component. Instance returns the live one, or creates it on a new object kept
/// across scene loads; the first time an instance is taken, its OnSingletonCreated runs.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();
                if (_instance == null)
                {
                    GameObject go = new GameObject(typeof(T).Name);
                    DontDestroyOnLoad(go);
                    _instance = go.AddComponent<T>();
                }
                typeof(T).GetMethod("OnSingletonCreated", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(_instance, null);
            }
            return _instance;
        }
    }
}
