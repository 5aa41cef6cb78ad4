/*
 * A gift chip that is hit when a simple chip beside it is cleared by a match.
 */
using System.Collections;
using System.Xml.Linq;

/// <summary>
/// A gift: a match beside it collects it.
/// </summary>
public class GiftBox : IChip, IDestroyable {
	public int destroyReward { get { return 1; } }

	public bool canDestroy { get { return true; } }

	public override void Initialize() {
		base.Initialize();
		Project.onSlotContentPrepareToDestroy.AddListener(OnChipDestroyed);
	}

	public override void OnKill() {
		Project.onSlotContentPrepareToDestroy.RemoveListener(OnChipDestroyed);
	}

	void OnChipDestroyed(ISlotContent content) {
		// Skips its own destruction, and any event while it is already dying, so it isn't hit
		// twice.
		if (destroying || content == this) return;
		if (content.hitReason != HitReason.Matching) return;
		// Only simple chips within four-side distance 1 trigger it. Other hit reasons, such as
		// explosions, were already filtered out.
		if (content is SimpleChip && slot.position.FourSideDistanceTo(content.slot.position) <= 1)
			slot.HitAndScore(HitReason.Unknown);
	}

	public IEnumerator Destroying() {
		sound.Play("Destroying");
		yield return animator.PlayAndWait("Destroying");
	}

	public override void Serialize(XElement xContent) {
	}

	public override void Deserialize(XElement xContent, SlotContent slotContent) {
	}
}
