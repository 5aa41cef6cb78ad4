using System.Collections;
using System.Linq;
using System.Xml.Linq;

/// <summary>
/// A rocket (the drill): when it goes off it hits its whole row, or its whole column, from itself
/// outwards.
/// </summary>
public class CrossGrayBomb : IChip, IBomb, IDestroyable {
	public bool horizontal;

	public int destroyReward { get { return 3; } }

	public bool canDestroy { get { return true; } }

	public IEnumerator Destroying() {
		sound.Play("Destroying");
		foreach (Slot target in Slot.allActive.Values.Where(x => horizontal ? x.y == slot.y : x.x == slot.x)
			.OrderBy(x => x.position.FourSideDistanceTo(slot.position)).ToList())
			if (target.chip != this) target.HitAndScore(HitReason.BombExplosion);
		yield return animator.PlayAndWait("Destroying");
	}

	public override void Serialize(XElement xContent) {
	}

	public override void Deserialize(XElement xContent, SlotContent slotContent) {
	}
}
