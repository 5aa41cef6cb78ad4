/*
 * Bubble block that sits over a chip and bursts when it is vacuumed, or when the chip under it is
 * hit as a simple chip or a bomb.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Linq;
using Yurowm.GameCore;

public class Bubble : IBlock, IDestroyable, IClickableBlock, IPassableBlock {

	public int destroyReward { get { return 1; }}

	public bool canDestroy { get { return true; } }

	public int Busted (HitReason reason) {
		StartCoroutine(_Destroying(false));
		// The reward is 1 for the bubble plus what hitting the chip beneath returns, or 0 with no
		// chip.
		return destroyReward + (slot.chip != null ? slot.chip.Hit(reason) : 0);
	}

	public override int Hit(HitReason reason) {
		if (reason == HitReason.Vacuum) return Busted(reason);
		if (slot.chip == null) return 0;

		if (slot.chip != null && slot.chip is IDestroyable && (slot.chip as IDestroyable).canDestroy) {
			if (slot.chip as SimpleChip != null || slot.chip is IBomb) {
				return Busted(reason);
			}
			else return slot.chip.Hit(reason);
		}
		
		return destroyReward;
	}

	public IEnumerator Destroying () {
		slot.block = null;
		slot.gravity = true;
		sound.Play("Destroying");
		Core.Instance.dialogueManager.DialogueEvent.Invoke("bubble_destroyed");
		yield return animator.PlayAndWait("Destroying");
	}

	public override bool CanItContainChip() {
		return true;
	}
	
	public override void Serialize (XElement xContent) {
		
	}

	public override void Deserialize (XElement xContent, SlotContent slotContent) {
		
	}
}
