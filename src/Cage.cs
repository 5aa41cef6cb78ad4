/*
 * Cage block that breaks when a simple chip next to it is cleared by a match. It raises the static
 * crushed flag, which CageReaction reads and clears before requesting gravity.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;
using Yurowm.GameCore;

public class Cage : IBlock, IDestroyable, INeedToBeSetup {

	public int destroyReward { get { return 1; }}
	public bool canDestroy { get { return true; } }

	[ContentSelector]
	public static bool crushed = false;

	public override void Initialize() {
		base.Initialize();
		Project.onSlotContentPrepareToDestroy.AddListener(OnChipDestroyed);
	}

	public override void OnKill() {
		Project.onSlotContentPrepareToDestroy.RemoveListener(OnChipDestroyed);
	}

	public IEnumerator Destroying () {
		crushed = true;
		sound.Play("Destroying");
		yield return crushed;
	}
	
	void OnChipDestroyed (ISlotContent content) {
		if (destroying) return;
		if (content == (this as ISlotContent)) return;
		if (content.hitReason != HitReason.Matching) return;
		if (content is StoneChip) return;
		// A distance of 1 or less covers the four orthogonal neighbours; stone chips and clears
		// other than matches are ignored.
		if ((content is SimpleChip) && this.slot.position.FourSideDistanceTo(content.slot.position) <= 1) {
			this.slot.HitAndScore (HitReason.Unknown);
		}
	}

	public override bool CanItContainChip() {
		return true;
	}

	public override void Deserialize(XElement xContent, SlotContent slotContent) {
	}
	
	public override void Serialize(XElement xContent) {
		
	}

	void EmitRenderer () {
	}

	void Rebuild () {
	}
	
	public void OnSetup(Slot slot) {
		// Sorting order grows by 5 per step of fieldSize.x plus row. For example, fieldSize.x 9
		// and row 2 give 5 * (9 + 2) + 1 = 56.
		base.GetComponentInChildren<SpriteHelper>(true).SetSorting(5 * ((LevelDesign.selected.fieldSize.x + slot.position.y)) + 1);
	}
	
	public void OnSetupByContentInfo(Slot slot, SlotContent info) {
		base.GetComponentInChildren<SpriteHelper>(true).SetSorting(5 * ((LevelDesign.selected.fieldSize.x + slot.position.y)) + 1);
	}
}
