using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The prefab registry: every prefab under Resources/Content, found by component type and by name
/// (names are unique). Emit makes a live instance of a prefab.
/// </summary>
public static class Content {
	static List<GameObject> prefabs;

	static List<GameObject> Prefabs {
		get {
			if (prefabs == null) prefabs = Resources.LoadAll<GameObject>("Content").ToList();
			return prefabs;
		}
	}

	public static T GetPrefab<T>() where T : Component {
		return GetPrefabList<T>().FirstOrDefault();
	}

	public static T GetPrefab<T>(string name) where T : Component {
		GameObject prefab = Prefabs.FirstOrDefault(x => x.name == name);
		return prefab ? prefab.GetComponent<T>() : null;
	}

	public static List<T> GetPrefabList<T>() where T : Component {
		return Prefabs.Select(x => x.GetComponent<T>()).Where(x => x).ToList();
	}

	public static T Emit<T>(T prefab) where T : Component {
		if (!prefab) return null;
		T item = Object.Instantiate(prefab.gameObject).GetComponent<T>();
		item.name = prefab.name;
		ILiveContent content = item.GetComponent<ILiveContent>();
		if (content) content.Initialize();
		return item;
	}

	public static T GetItem<T>(string name) where T : Component {
		return Emit(GetPrefab<T>(name));
	}
}
