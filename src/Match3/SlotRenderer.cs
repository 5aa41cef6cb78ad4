using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The board's background under the given cells.
/// </summary>
public class SlotRenderer : MonoBehaviour {
	public List<int2> cells = new List<int2>();

	public void Rebuild(List<int2> positions) {
		cells = positions;
	}
}
