/*
 * Coin safe chip that can be destroyed only while open. While open, it is hit by any adjacent
 * simple chip cleared by a match. Its open state is set from the saved open attribute at setup and
 * flipped after each match by CoinSafeReaction, with an animation for each state.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;
using System.Collections;
using Yurowm.GameCore;


public class CoinSafe : IChip, IDestroyable, INeedToBeSetup, IGameMoveDependable {

	public bool mDestroyable;
	public Animation anim;

	public override void Initialize() {
		base.Initialize();
		
		anim = GetComponent<Animation>();
		
		Project.onSlotContentPrepareToDestroy.AddListener(OnChipDestroyed);
	}
	
	public override void OnKill() {
		Project.onSlotContentPrepareToDestroy.RemoveListener(OnChipDestroyed);
	}

	public int destroyReward { get { return 1; }}

	public bool canDestroy { get { return mDestroyable; }}

	public IEnumerator Destroying () {
		slot.gravity = true;
		sound.Play("Destroying");
		yield return animator.PlayAndWait("Destroying");
	}
	
	void OnChipDestroyed (ISlotContent content) {
		if (destroying) return;
		if (content == (this as ISlotContent)) return;
		// A closed safe ignores neighbouring matches entirely.
		if (mDestroyable == false) return;
		if (content.hitReason != HitReason.Matching) return;
		if (content is CoinSafe) return;
		if ((content is SimpleChip) && slot.position.FourSideDistanceTo(content.slot.position) <= 1) {
			slot.HitAndScore (HitReason.Unknown);
		}
	}

	public override void Serialize(XElement xContent) {
		xContent.Add(new XAttribute("open", mDestroyable));
	}

	public override void Deserialize(XElement xContent, SlotContent slotContent) {
		slotContent["open"].Bool = bool.Parse(xContent.Attribute("open").Value);
	}
	
	public void OnSetupByContentInfo(Slot slot, SlotContent info) {
		// The safe closes when its current state equals the saved flag. With the default false, a
		// saved false closes the safe and a saved true opens it.
		if (this.mDestroyable == info["open"].Bool) {
			anim.Play("CloseCoinSafe");
			mDestroyable = false;
		}
		else {
			anim.Play("OpenCoinSafe");
			mDestroyable = true;
		}
	}

	public void OnSetup(Slot slot) {
			
	}

	public IEnumerator OnGameMovesChanged(int moves) {
		yield return null;
	}
}
