/*
 * Runs as a match reaction with priority 1. For each cuckoo clock whose changeLayer is set, it
 * counts reaction passes, and on the second pass it restores layer 2, plays layer_up and restarts
 * the hands. It then clears the counter and the flag. Every pass yields Gravity.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CuckooClockReaction : Reaction {
	public override int GetPriority() {
		return 1;
	}

	public override ReactionType GetReactionType() {
		return ReactionType.Match;
	}

	public override IEnumerator React() {
		List<Slot> jewelSlots = Slot.allActive.Values
			.Where(x => x.GetCurrentContent() is CuckooClock)
			.ToList();

		foreach (Slot slot in jewelSlots) {
			CuckooClock cuckooClock = slot.GetCurrentContent() as CuckooClock;

			if (!cuckooClock.changeLayer)
				continue;
			cuckooClock.reactCount++;
			// A threshold of 2 keeps a lowered clock down through one whole match reaction before
			// it rises again.
			if (cuckooClock.reactCount >= 2) {
				cuckooClock.layer = 2;
				for (int i = 0; i < cuckooClock.layerObjects.Length; i++) {
					cuckooClock.GetComponent<Animation>().Play("layer_up");
					cuckooClock.pause = false;
				}
				cuckooClock.reactCount = 0;
				cuckooClock.changeLayer = false;
			}
		}
		yield return ReactionResult.Gravity;
	}
}
