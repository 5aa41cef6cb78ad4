/*
 * A bomb chip that, when destroyed, hits every simple chip on the active board of its colour, then
 * plays its destroy animation.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// A battery: when it goes off it hits every tile of its colour.
/// </summary>
public abstract class NodeBomb : IChip, IBomb, IDestroyable {
	protected ItemColor targetColor;

	public NodeBomb() {
	}

	public int destroyReward { get { return 3; } }

	public bool canDestroy { get { return true; } }

	public virtual List<Slot> GetTargets(IChip secondChip) {
		// Takes its own colour when the chip is coloured, otherwise the protected targetColor.
		ItemColor color = colored != null ? colored.color : targetColor;
		return Slot.allActive.Values.Where(x => x.chip is SimpleChip && x.color == color).ToList();
	}

	public IEnumerator Destroying() {
		sound.Play("Destroying");
		foreach (Slot target in GetTargets(null))
			if (target.chip != this) target.HitAndScore(HitReason.BombExplosion);
		yield return animator.PlayAndWait("Destroying");
	}
}
