using System.Collections;
using System.Linq;
using System.Xml.Linq;

/// <summary>
/// A bomb: when it goes off it hits every cell within two steps around it.
/// </summary>
public class GrayBomb : IChip, IBomb, IDestroyable {
	public int destroyReward { get { return 3; } }

	public bool canDestroy { get { return true; } }

	public IEnumerator Destroying() {
		sound.Play("Destroying");
		foreach (Slot target in Slot.allActive.Values.Where(x => x.position.EightSideDistanceTo(slot.position) <= 2)
			.OrderBy(x => x.position.EightSideDistanceTo(slot.position)).ToList())
			if (target.chip != this) target.HitAndScore(HitReason.BombExplosion);
		yield return animator.PlayAndWait("Destroying");
	}

	public override void Serialize(XElement xContent) {
	}

	public override void Deserialize(XElement xContent, SlotContent slotContent) {
	}
}
