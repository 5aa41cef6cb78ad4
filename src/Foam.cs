/*
 * Implements a one-hit chip that takes a hit when a SimpleChip is matched at four-side distance 1
 * or less. It ignores its own destruction, stones and hits that are not matches. Destroying sets
 * the static crushed flag, which FoamReaction reads to skip spreading once. Both setup paths set
 * sorting from the field width and row.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;
using Yurowm.GameCore;

public class Foam : IChip, IDestroyable, INeedToBeSetup, IAntiGravity {
	public Animation cAnimation;

	[ContentSelector]
	public static bool crushed = false;

	public override void Initialize() {
		base.Initialize();
		Project.onSlotContentPrepareToDestroy.AddListener(OnChipDestroyed);
	}

	public override void OnKill() {
		Project.onSlotContentPrepareToDestroy.RemoveListener(OnChipDestroyed);
	}

	public int destroyReward {
		get { return 1; }
	}

	public bool canDestroy {
		get { return true; }
	}

	public IEnumerator Destroying() {
		crushed = true;
		sound.Play("Destroying");
		yield return crushed;
	}

	void OnChipDestroyed(ISlotContent content) {
		// A foam already being destroyed ignores further events, so it is not hit again.
		if (destroying)
			return;
		if (content == this)
			return;
		if (content.hitReason != HitReason.Matching)
			return;
		if (content is StoneChip)
			return;
		if (content is SimpleChip && slot.position.FourSideDistanceTo(content.slot.position) <= 1) {
			slot.HitAndScore(HitReason.Unknown);
		}
	}

	public override void Deserialize(XElement xContent, SlotContent slotContent) {
	}

	public override void Serialize(XElement xContent) {
	}

	public void OnSetup(Slot slot) {
		// Sorting is 5*(fieldSize.x + row), so with width 9 a foam in row 3 gets 60 and lower rows
		// draw beneath it.
		GetComponentInChildren<SpriteHelper>(true).SetSorting(5 * (LevelDesign.selected.fieldSize.x + slot.position.y));
	}

	public void OnSetupByContentInfo(Slot slot, SlotContent info) {
		GetComponentInChildren<SpriteHelper>(true).SetSorting(5 * (LevelDesign.selected.fieldSize.x + slot.position.y));
	}
}
