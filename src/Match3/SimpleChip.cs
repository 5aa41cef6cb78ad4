/*
 * Gives a plain tile its colour from the session's colour mask. At initialization it takes a
 * random mask value; when set up from a level entry, it takes the value the mask maps that entry's
 * colour to. Only physical colours are written back to level XML.
 */
using System.Collections;
using System.Xml.Linq;
using Yurowm.GameCore;

/// <summary>
/// The plain coloured tile. A new tile takes a random colour of the session, or the colour its level
/// entry names.
/// </summary>
public class SimpleChip : IChip, IColored, IDestroyable, IDefaultSlotContent, INeedToBeSetup {
	public ItemColor color { get; set; }

	public int destroyReward { get { return 1; } }

	public bool canDestroy { get { return true; } }

	public override void Initialize() {
		base.Initialize();
		// A chip whose colour is already physical keeps it, and with no session nothing is
		// painted.
		if (SessionInfo.current != null && !color.IsPhysicalColor())
			Repaint(this, Utils.GetRandom(SessionInfo.current.colorMask.Values));
	}

	public IEnumerator Destroying() {
		sound.Play("Destroying");
		yield return animator.PlayAndWait("Destroying");
	}

	public void OnSetup(Slot slot) {
	}

	public void OnSetupByContentInfo(Slot slot, SlotContent info) {
		ItemColor levelColor = info["color"].ItemColor;
		// A level colour that is absent from the mask leaves the chip as Initialize painted it.
		if (SessionInfo.current.colorMask.ContainsKey(levelColor))
			Repaint(this, SessionInfo.current.colorMask[levelColor]);
	}

	public override void Serialize(XElement xContent) {
		if (color.IsPhysicalColor()) xContent.Add(new XAttribute("color", (int) color));
	}

	public override void Deserialize(XElement xContent, SlotContent slotContent) {
		XAttribute aColor = xContent.Attribute("color");
		// The attribute holds the enum's integer value, and int.Parse throws on any other text.
		if (aColor != null) slotContent["color"].ItemColor = (ItemColor) int.Parse(aColor.Value);
	}
}
