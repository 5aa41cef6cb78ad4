/*
 * The icon starts on the chips layer and plays the awake animation. After 0.1 s it moves in front
 * of the slots, and a second later its clips are removed and the base effect runs.
 */
using UnityEngine;
using System.Collections;

public class ConcreteMixerCollectionEffect : CollectionEffect {


	public override void Launch () {
		icon.sortingLayerID = SortingLayer.NameToID("Chips");
		icon.sortingOrder = 0;
		StartCoroutine (PopOutConcrete());
	}

	IEnumerator PopOutConcrete()
	{
		if (animator)
		{
			animator.Play("OnAwake");
		}
		yield return new WaitForSeconds(0.1f);
		icon.sortingLayerID = SortingLayer.NameToID("SlotFront");
		icon.sortingOrder = 1;
		yield return new WaitForSeconds(1f);
		if (animator)
		{
			animator.RemoveClip("OnAwake");
			animator.RemoveClip("OnDeath");
		}

		base.Launch();
	}
}
