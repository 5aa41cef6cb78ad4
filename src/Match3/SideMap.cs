using System.Collections.Generic;

/// <summary>
/// A slot's neighbours by side; a side with no neighbour gives null.
/// </summary>
public class SideMap : Dictionary<Side, Slot> {
	public new Slot this[Side side] {
		get {
			Slot slot;
			return TryGetValue(side, out slot) ? slot : null;
		}
	}
}
