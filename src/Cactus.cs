/*
 * Chip marked as a drop item that saves and loads no data.
 */
using UnityEngine;
using System.Xml.Linq;

public class Cactus : IChip, IDropItem {

	public override void Deserialize(XElement xContent, SlotContent slotContent) {
	}

	public override void Serialize(XElement xContent) {
	}
}
