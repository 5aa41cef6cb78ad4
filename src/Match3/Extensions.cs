/*
 * Shared helpers for collections, dictionaries, transforms and animations used by the board code.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Extensions {
	public static T GetRandom<T>(this IEnumerable<T> collection) {
		var list = collection as IList<T> ?? collection.ToList();
		// Empty input gives default instead of throwing.
		if (list.Count == 0) return default(T);
		return list[UnityEngine.Random.Range(0, list.Count)];
	}

	public static void ForEach<T>(this IEnumerable<T> collection, Action<T> action) {
		// The collection is copied to a list first, so action may change the source collection.
		foreach (T item in collection.ToList())
			action(item);
	}

	public static bool Contains<T>(this IEnumerable<T> collection, Func<T, bool> predicate) {
		return collection.Any(predicate);
	}

	public static T Get<T>(this IEnumerable<T> collection, int index) {
		return collection.ElementAtOrDefault(index);
	}

	public static T GetMax<T>(this IEnumerable<T> collection, Func<T, int> value) {
		T result = default(T);
		// Ties keep the first item. Empty input, or all values equal to int.MinValue, gives
		// default.
		int max = int.MinValue;
		foreach (T item in collection) {
			int v = value(item);
			if (v > max) {
				max = v;
				result = item;
			}
		}
		return result;
	}

	public static V Get<K, V>(this Dictionary<K, V> dictionary, K key) {
		V value;
		return dictionary.TryGetValue(key, out value) ? value : default(V);
	}

	public static Dictionary<K, V> RemoveAll<K, V>(this Dictionary<K, V> dictionary, Func<KeyValuePair<K, V>, bool> predicate) {
		// Matches are listed before removal, since a dictionary can't change while enumerated.
		foreach (var pair in dictionary.Where(predicate).ToList())
			dictionary.Remove(pair.Key);
		return dictionary;
	}

	public static void Reset(this Transform transform) {
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
		transform.localScale = Vector3.one;
	}

	public static List<Transform> AllChild(this Transform transform, bool recursive) {
		var result = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++) {
			Transform child = transform.GetChild(i);
			result.Add(child);
			// Depth-first: each child comes right before its own descendants.
			if (recursive) result.AddRange(child.AllChild(true));
		}
		return result;
	}

	public static IEnumerator PlayAndWait(this Animation animation, string clip) {
		animation.Play(clip);
		// Yields one frame at a time until the clip stops playing.
		while (animation.IsPlaying(clip))
			yield return null;
	}
}
