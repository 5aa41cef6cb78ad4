/*
 * Move reaction with priority 1 that always requests gravity, and first clears Cage.crushed if a
 * cage has broken.
 */
using System.Collections;
using System.Collections.Generic;

public class CageReaction : Reaction {
	public override int GetPriority() {
		return 1;
	}

	public override ReactionType GetReactionType () {
		return ReactionType.Move;
	}
	
	public override IEnumerator React () {

		if (Cage.crushed) {
			Cage.crushed = false;
			yield return ReactionResult.Gravity;
			yield break;
		}
		yield return ReactionResult.Gravity;
	}
}
