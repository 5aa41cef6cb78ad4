using System.Xml.Linq;

/// <summary>
/// A board fixture that is neither hit nor moved.
/// </summary>
public class WoodConveyor : IChip, IAntiGravity, INonClickable {
	public override void Serialize(XElement xContent) {
	}

	public override void Deserialize(XElement xContent, SlotContent slotContent) {
	}
}
