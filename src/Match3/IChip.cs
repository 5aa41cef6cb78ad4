using UnityEngine;

/// <summary>
/// The chip layer of a slot: the piece that gravity moves and matches collect.
/// </summary>
public abstract class IChip : ISlotContent {
	/// <summary>
	/// The shock wave of a big explosion: a visual shake of the chips around the centre, which the
	/// stand-in engine does not draw.
	/// </summary>
	public static void Explode(Vector3 center, float radius, float force) {
	}
}
