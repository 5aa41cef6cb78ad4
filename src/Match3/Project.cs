/*
 * Holds the board's slot spacing and, as static UnityEvents, the hooks that pieces, goals and the
 * rule use to report destruction, undestroyable hits and collected drops.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Board settings and the events that pieces, goals and the rule exchange.
/// </summary>
public class Project : MonoBehaviourAssistant<Project> {
	public float slot_offset = 1f;

	/// <summary>
	/// Raised as _Destroying begins, before the piece's animation; JewelleryBox listens here.
	/// </summary>
	public static UnityEvent<ISlotContent> onSlotContentPrepareToDestroy = new UnityEvent<ISlotContent>();
	public static UnityEvent<ISlotContent> onSlotContentDestroyed = new UnityEvent<ISlotContent>();
	public static UnityEvent<ISlotContent> onUndestroyableContentHit = new UnityEvent<ISlotContent>();
	public static UnityEvent<int> onChipMultiply = new UnityEvent<int>();
	public static UnityEvent<int, string> onChipDestroyLayer = new UnityEvent<int, string>();
	public static UnityEvent<IChip> onDropItemCollected = new UnityEvent<IChip>();

	/// <summary>
	/// Swaps in new events instead of clearing them, which drops every listener at once.
	/// </summary>
	public static void ClearDelegates() {
		onSlotContentPrepareToDestroy = new UnityEvent<ISlotContent>();
		onSlotContentDestroyed = new UnityEvent<ISlotContent>();
		onUndestroyableContentHit = new UnityEvent<ISlotContent>();
		onChipMultiply = new UnityEvent<int>();
		onChipDestroyLayer = new UnityEvent<int, string>();
		onDropItemCollected = new UnityEvent<IChip>();
	}
}
