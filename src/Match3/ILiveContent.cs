using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Content emitted from a prefab of the registry. Live instances are tracked from Initialize until
/// Kill, so they can be queried by type and by the prefab they came from.
/// </summary>
public abstract class ILiveContent : MonoBehaviour {
	static List<ILiveContent> live = new List<ILiveContent>();

	public virtual void Initialize() {
		if (!live.Contains(this)) live.Add(this);
	}

	public virtual void OnKill() {
	}

	public virtual void Kill() {
		live.Remove(this);
		OnKill();
		if (this) Destroy(gameObject);
	}

	public static void KillEverything() {
		foreach (var item in live.ToList())
			item.Kill();
	}

	static IEnumerable<T> Query<T>(Func<T, bool> filter, T original) where T : ILiveContent {
		live.RemoveAll(x => !x);
		return live.OfType<T>().Where(x => (original == null || x.name == original.name) && (filter == null || filter(x)));
	}

	public static List<T> GetAll<T>(Func<T, bool> filter = null, T original = null) where T : ILiveContent {
		return Query(filter, original).ToList();
	}

	public static int Count<T>(Func<T, bool> filter = null, T original = null) where T : ILiveContent {
		return Query(filter, original).Count();
	}

	public static bool Contains<T>(Func<T, bool> filter, T original) where T : ILiveContent {
		return Query(filter, original).Any();
	}
}
