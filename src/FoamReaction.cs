/*
 * Runs as a move reaction that spreads foam. If a foam was just crushed, it clears the flag and
 * skips spreading. Otherwise it gathers the straight neighbours of every foam and picks one at
 * random. There it adds content from the first foam, reports the foam count and plays Multiply.
 * Every path yields Gravity.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Yurowm.GameCore;

public class FoamReaction : Reaction {
	public CollectionGoal foamCollectionGoal;

	public override int GetPriority() {
		return 1;
	}

	public override ReactionType GetReactionType() {
		return ReactionType.Move;
	}

	public override System.Collections.IEnumerator React() {
		if (Foam.crushed) {
			Foam.crushed = false;
			yield return ReactionResult.Gravity;
			yield break;
		}
		List<Slot> foamedSlots = Slot.allActive.Values
			.Where(x => x.GetCurrentContent() is Foam)
			.ToList();
		if (foamedSlots.Count == 0) {
			yield return ReactionResult.Gravity;
			yield break;
		}
		// Targets must be active, hold no Cage, have no chip or a chip with an empty shortName,
		// and not already be foamed; Distinct removes neighbours shared by two foams.
		List<Slot> targets = foamedSlots
			.SelectMany(x => x.nearSlot.Where(y => Utils.IsStraight(y.Key)).Select(z => z.Value))
			.Distinct()
			.Where(x => x != null && x.isActiveSlot && !(x.GetCurrentContent() is Cage) && (!x.chip || x.chip.shortName == string.Empty) && !foamedSlots.Contains(x))
			.ToList();
		if (targets.Count == 0) {
			yield return ReactionResult.Gravity;
			yield break;
		}

		Slot target = targets.GetRandom();
		ISlotContent targetContent = FieldAssistant.main.Add(foamedSlots[0].GetCurrentContent(), target, ItemColor.Unknown);
		if (targetContent is Foam)
			foamedSlots.Add(target);

		// The count includes the new slot only when Add returned a Foam.
		Project.onChipMultiply.Invoke(foamedSlots.Count);
		Foam foam = target.GetCurrentContent() as Foam;
		foam.cAnimation.clip = foam.cAnimation.GetClip("Multiply");
		foam.cAnimation.Play();
		SoundManager.PlaySFX("foam_generate");
		yield return ReactionResult.Gravity;
	}
}
