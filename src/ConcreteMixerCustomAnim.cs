/*
 * Moves the first child sprite, found even when inactive, to the UI layer at order 200 or the slot
 * front layer at order 1. Both calls do nothing when no sprite was found.
 */
using UnityEngine;

public class ConcreteMixerCustomAnim : MonoBehaviour {
	SpriteRenderer spriteRenderer;

	void Awake()
	{
		spriteRenderer = GetComponentInChildren<SpriteRenderer>(true);
	}

	public void SetToUI()
	{
		if (spriteRenderer)
		{
			spriteRenderer.sortingLayerID = SortingLayer.NameToID("UI");
			spriteRenderer.sortingOrder = 200;
		}
	}

	public void SetToSlotFront()
	{
		if (spriteRenderer)
		{
			spriteRenderer.sortingLayerID = SortingLayer.NameToID("SlotFront");
			spriteRenderer.sortingOrder = 1;
		}
	}
}
