/*
 * Mixers share static state: a list of live instances and destroy and collect flags that apply to
 * all mixers at once. A mixer reacts to a hit on itself when it cannot be destroyed. It also
 * reacts, at most once per match, when a matched simple chip is destroyed next to it. After either
 * reaction, if the mixer hit-collection goal has no targets left, destroying is turned on,
 * collecting is turned off, and every listed mixer is destroyed together. Initialize registers the
 * mixer and finds that goal, and OnKill unregisters it.
 */
using UnityEngine;
using System.Collections;
using Yurowm.GameCore;
using System.Collections.Generic;
using System.Xml.Linq;

public class ConcreteMixer : IChip, IAntiGravity, IDestroyable, IHitCollectDestroyable {
	
	public static bool _canDestroy = false;
	public static bool _canCollect = false;
	public bool canDestroy {
		get {
			return _canDestroy;
		}
	}

	public bool canCollect {
		get {
			return _canCollect;
		}
		set {
			ConcreteMixer._canCollect = value;
		}
	}

	public int destroyReward {
		get {
			return 3;
		}
	}
	
	static List<ConcreteMixer> activeContents = null;

	ILevelGoal goal;
	public override void Initialize () {
		base.Initialize();
		// The list is created on first use. When it is empty, the mixer being registered resets
		// destroying to off for all mixers.
		if (activeContents == null)
			activeContents = new List<ConcreteMixer>();
		if (activeContents.Count == 0)
			_canDestroy = false;
		activeContents.Add(this);
		this.canCollect = true;
		Project.onUndestroyableContentHit.AddListener(OnContentHit);
		Project.onSlotContentPrepareToDestroy.AddListener(OnChipDestroyed);
		// If several goals target mixers, the last one found is used.
		foreach (var i in SessionInfo.current.GetGoals()) {
			if ((i is HitCollectionGoal) && (i as HitCollectionGoal).target is ConcreteMixer) {
				goal = i as HitCollectionGoal;
			}
		}

		
	}

	public override void OnKill () {
		if (activeContents != null)
			activeContents.Remove(this);
		Project.onUndestroyableContentHit.RemoveListener(OnContentHit);
		Project.onSlotContentPrepareToDestroy.RemoveListener(OnChipDestroyed);
	}

	int GetTargetCount () {
		return goal.GetCurrentTargetLeft();
	}

	void OnContentHit(ISlotContent content) {
		if (content == this) {
			GetComponent<Animation>().Play("MixerShoot");
			
			
			bool conditionsMet = GetTargetCount() <= 0;
			
			if (conditionsMet) {
				_canDestroy = true;
				this.canCollect = false;
				DestroyAll();
			}
		}
	}
	void OnChipDestroyed(ISlotContent content) {
		if (content == this)
			return;
		if (content.hitReason != HitReason.Matching)
			return;
		if (!(content is SimpleChip))
			return;
		// Comparing layerDecreasedDate with the current match date allows one hit per match, even
		// when several adjacent chips are destroyed in it.
		if (slot.position.FourSideDistanceTo (content.slot.position) <= 1 && layerDecreasedDate != SessionInfo.current.rule.matchDate) {
			layerDecreasedDate = SessionInfo.current.rule.matchDate;
			GetComponent<Animation>().Play("MixerShoot");
			slot.HitAndScore(HitReason.Unknown);
			
			bool conditionsMet = GetTargetCount() <= 0;
			
			if (conditionsMet) {
				_canDestroy = true;
				this.canCollect = false;
				DestroyAll();
				return;
			}
		}
	}

	public static void DestroyAll() {
		// Iterates over a copy because destroying a mixer may remove it from activeContents
		// through OnKill.
		foreach (var i in activeContents.ToArray())
			i.mixerDestroying();
	}

	public void mixerDestroying () {
		StartCoroutine(_Destroying (false));
	}

	public override void Deserialize(XElement xContent, SlotContent slotContent)
	{
	}

	public override void Serialize(XElement xContent)
	{
	}

	public IEnumerator Destroying() {
		Debug.Log("Destroying");
		yield return animator.PlayAndWait ("Destroying");
	}
}
