/*
 * Match reaction with priority 1 that flips every active coin safe between open and closed, plays
 * the animation for the new state, then requests gravity.
 */
using System.Collections;
using System.Collections.Generic;

public class CoinSafeReaction : Reaction {
	public override int GetPriority() {
		return 1;
	}

	public override ReactionType GetReactionType () {
		return ReactionType.Match;
	}
	
	public override IEnumerator React () {
		List<Slot> coinSlots = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Where(Slot.allActive.Values, x => x.GetCurrentContent() is CoinSafe));

		foreach (Slot s in coinSlots) {
			CoinSafe coinSafe = s.GetCurrentContent() as CoinSafe;
			
			if (coinSafe.mDestroyable)
				coinSafe.anim.Play("CloseCoinSafe");
			else 
				coinSafe.anim.Play("OpenCoinSafe");
			// Each safe therefore alternates between open and closed on successive match
			// reactions.
			coinSafe.mDestroyable = !coinSafe.mDestroyable;
		}
		
		yield return ReactionResult.Gravity;
	}
}
