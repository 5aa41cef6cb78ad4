using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A piece's picture flying from the board to a target (a goal counter, a slot); onReach runs when
/// it lands, then it is gone.
/// </summary>
public class CollectionEffect : MonoBehaviour {
	public SpriteRenderer icon;
	public Animation animator;
	public float duration = 0.5f;
	public Action onReach;
	Transform target;

	public void SetItem(ISlotContent item, ItemColor color) {
		SpriteRenderer source = item.GetComponentInChildren<SpriteRenderer>(true);
		if (source) icon.sprite = source.sprite;
		if (color != ItemColor.Unknown) icon.color = RealColors.Get(color);
	}

	public void SetTarget(Transform target) {
		this.target = target;
	}

	public void SetOrder(int order) {
		icon.sortingOrder = order;
	}

	public void Play() {
		Launch();
	}

	public virtual void Launch() {
		StartCoroutine(Flying());
	}

	IEnumerator Flying() {
		Vector3 start = transform.position;
		for (float t = 0; t < duration; t += Time.deltaTime) {
			if (target) transform.position = start + (target.position - start) * (t / duration);
			yield return null;
		}
		if (onReach != null) onReach();
		Destroy(gameObject);
	}
}
