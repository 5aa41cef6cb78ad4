/*
 * Shooter chip that spawns Bubble blocks onto random free slots when it is hit itself or when an
 * adjacent simple chip is cleared by a match. Each shot runs as a coroutine that picks a slot and
 * reserves it in the shared targetedSlot list while a flying effect travels there. The Bubble is
 * placed when the effect arrives. All shooters register in a shared static list. Once the
 * remaining Bubble goal is covered by bubbles on the field and in flight, every shooter is
 * disabled together.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Linq;
using System.Linq;
using Yurowm.GameCore;

public class BubbleShooter : IChip, IAntiGravity, INeedToBeSetup, IDirection {
	
	/// <summary>
	/// Shared by all instances and created by the first Initialize. targetedSlot holds slots with a
	/// bubble on the way, and later shots skip them.
	/// </summary>
	private static List<BubbleShooter> activeContents;
	private static List<Slot> targetedSlot;

	[ContentSelector]
	public CollectionEffect bubbleEffect;

	bool disabled = false;
	
	Direction _direction;

	public Direction Direction
	{
		get { return _direction; }
		// Left keeps the default scale and Right mirrors the sprite horizontally; any other value
		// changes only the stored field.
		set {
			_direction = value;
			if (value == Direction.Left) {
				transform.localScale = new Vector3(1, 1, 1);
				return;
			}
			if (value == Direction.Right) transform.localScale = new Vector3(-1, 1, 1);
		}
	}
	
	public static void DisableAll () {
		foreach (BubbleShooter bubbleShooter in activeContents)
			if (bubbleShooter != null)
				bubbleShooter.DisableShooting();
	}
	
	public override void Initialize () {
		base.Initialize();

		if (activeContents == null) activeContents = new List<BubbleShooter>();
		if (targetedSlot == null) targetedSlot = new List<Slot>();
		
		activeContents.Add(this);

		Project.onUndestroyableContentHit.AddListener(OnContentHit);
		Project.onSlotContentPrepareToDestroy.AddListener(OnChipDestroyed);
		
	}

	public override void OnKill() {
		Project.onUndestroyableContentHit.RemoveListener(OnContentHit);
		Project.onSlotContentPrepareToDestroy.RemoveListener(OnChipDestroyed);
	}

	void OnContentHit (ISlotContent content) {
		if (disabled) return;
		if (content == (this as ISlotContent)) {
			layerDecreasedDate = SessionInfo.current.rule.matchDate;
			GetComponent<Animation>().Play("Shoot");
			GenerateBubble();
		}
	}

	void OnChipDestroyed (ISlotContent content) {
		if (disabled) return;
		if (content == (this as ISlotContent)) return;
		if (!(content is SimpleChip)) return;
		if (content.hitReason != HitReason.Matching) return;
		// Stamping layerDecreasedDate with the current match date limits adjacent matches to one
		// shot per match step, however many neighbours are cleared.
		if (slot.position.FourSideDistanceTo(content.slot.position) <= 1 && layerDecreasedDate != SessionInfo.current.rule.matchDate) {
			layerDecreasedDate = SessionInfo.current.rule.matchDate;
			GetComponent<Animation>().Play("Shoot");
			GenerateBubble();
		}
	}

	void GenerateBubble() {
		if (disabled) return;
		StartCoroutine(ShootABubble());
	}

	IEnumerator ShootABubble () {
		yield return new WaitForEndOfFrame();

		int bubbleActive = 0;
		List<Slot> availableSlots = new List<Slot>();
		// A slot that already holds a Bubble is counted, not offered. An occupied slot is offered
		// only if its content is destroyable and is not a multi-slot chip, concrete mixer, block
		// or wood conveyor.
		foreach (Slot s in Slot.all.Values) {

			IEnumerable<ISlotContent> content = s.Content();
			if (content.Contains (x => x is Bubble)) {
				bubbleActive ++;
				continue;
			}
			if (s.GetCurrentContent() != null) {
				IMultiSlot ims = s.chip as IMultiSlot;
				if (ims != null) continue;
				if (!(s.GetCurrentContent() is IDestroyable)) continue;
				if (s.GetCurrentContent() is ConcreteMixer) continue;
				if (s.GetCurrentContent() is IBlock) continue;
				if (s.GetCurrentContent() is WoodConveyor) continue;
			}
			
			if (targetedSlot.Contains(s))continue;
			availableSlots.Add(s);
		}

		int currentTarget = SessionInfo.current.ChipCompleteTargetLeft<Bubble>();

		// The +1 counts this shot. With 5 bubbles still needed, 3 on the field and 1 in flight, 5
		// <= 5 disables every shooter but still fires this last one. With 4 needed, 4 < 5 disables
		// them and fires nothing.
		if (currentTarget <= bubbleActive + 1 + targetedSlot.Count) {
			DisableAll();
			if (currentTarget < bubbleActive + 1 + targetedSlot.Count) yield break;
		}
		
		if (availableSlots.Count <= 0) {
			yield break;
		}

		int rand = Random.Range(0, availableSlots.Count);
		targetedSlot.Add(availableSlots[rand]);

		// With an effect, the slot stays reserved until the effect reaches it; without one, the
		// bubble is added at once and the reservation is dropped right away.
		if (bubbleEffect) {
			Slot slotToRemove = availableSlots[rand];

			CollectionEffect e = Content.Emit(bubbleEffect);
			e.transform.SetParent(MonoBehaviourAssistant<FieldAssistant>.main.sceneFolder);
			e.transform.Reset();
			e.transform.position = slot.GetCurrentContent().transform.position;
			e.SetItem(Content.GetPrefab<Bubble>(), ItemColor.Unknown);
			e.SetTarget(slotToRemove.transform);
			e.onReach += () => {
				MonoBehaviourAssistant<FieldAssistant>.main.Add(Content.GetPrefab<Bubble>(), slotToRemove, ItemColor.Unknown, true);
				targetedSlot.Remove(slotToRemove);
			};
			e.Play();
		}
		else {
			MonoBehaviourAssistant<FieldAssistant>.main.Add(Content.GetPrefab<Bubble>(), availableSlots[rand], ItemColor.Unknown, true);
			targetedSlot.Remove(availableSlots[rand]);
		} 
	}

	public void DisableShooting () {
		disabled = true;
		GetComponent<Animation>().Play("Disable");
	}

	public override void Serialize(XElement xContent) {
		// Direction is saved as its integer value in the direction attribute and parsed back the
		// same way.
		xContent.Add(new XAttribute("direction", (int) Direction));
	}

	public override void Deserialize(XElement xContent, SlotContent slotContent) {
		slotContent["direction"].Direction =  (Direction)int.Parse(xContent.Attribute("direction").Value);
	}

	public void OnSetupByContentInfo(Slot slot, SlotContent info) {
		Direction = info["direction"].Direction;
	}

	public void OnSetup(Slot slot) {
	}
}
