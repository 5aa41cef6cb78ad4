using System.Collections;
using UnityEngine;

/// <summary>
/// The blast of two bombs combined.
/// </summary>
public abstract class IChipMix : MonoBehaviour {
	public abstract void Prepare(IChip first, IChip second);

	public abstract void SetEmitPosition(int2 pos);

	public abstract IEnumerator Destroying();
}
