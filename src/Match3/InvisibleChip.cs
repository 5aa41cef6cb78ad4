using System.Xml.Linq;

/// <summary>
/// Holds a slot while a piece is flying to it.
/// </summary>
public class InvisibleChip : IChip, IAntiGravity {
	public override void Serialize(XElement xContent) {
	}

	public override void Deserialize(XElement xContent, SlotContent slotContent) {
	}
}
