/*
 * Implements a slot modifier, drawn with tag 'D', that collects chips. ItemCollected plays a
 * sound, clears this slot's chip and detaches and hides the chip. It then raises
 * onDropItemCollected and kills the chip. Setup and serialization do nothing.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using Yurowm.GameCore;

[SlotTagRendererAttribute('D', ConsoleColor.Cyan, ConsoleColor.Black, 0)]
public class DropSlot : ISlotModifier, INeedToBeSetup {
	float lastTime = -10f;
	float delay = 0.15f;

	/// <summary>
	/// Returns true when any content entry of the slot settings is named "DropSlot".
	/// </summary>
	public static bool IsTagVisible(SlotSettings slot) {
		return slot.content.FirstOrDefault(x => x.name == "DropSlot") != null;
	}

	public void ItemCollected(IChip chip) {
		if (!chip.slot)
			return;

		if (chip != null) {
			SoundManager.PlaySFX("cactus_collect");
			slot.chip = null;
			chip.transform.parent = null;
			chip.gameObject.SetActive(false);
			// The event is raised before Kill, so listeners receive the chip before it is killed.
			Project.onDropItemCollected.Invoke(chip);
			chip.Kill();
		}
	}

	public void OnSetupByContentInfo(Slot slot, SlotContent info) {

	}

	public void OnSetup(Slot slot) {

	}

	public override void Serialize(XElement xContent) {
	}

	public override void Deserialize(XElement xContent, SlotContent slotContent) {
	}
}
