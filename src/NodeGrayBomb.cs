/*
 * A colored bomb whose targets depend on the chip it is combined with. Its color is saved to level
 * XML as an integer and is set when the slot is set up.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Linq;
using DG.Tweening;
using System;
using Yurowm.GameCore;

public class NodeGrayBomb : NodeBomb, IColored, INeedToBeSetup {

    public NodeGrayBomb() : base() { }

    public ItemColor color {
        get {
            return targetColor;
        }
        set {
            targetColor = value;
        }
    }

    /// <summary>
    /// With another NodeBomb, every active slot holding destroyable content is a target. Otherwise
    /// only slots of this color whose chip is exactly SimpleChip count, so subclasses are excluded.
    /// </summary>
    public override List<Slot> GetTargets(IChip secondChip) {
        if (secondChip is NodeBomb)
            return Slot.allActive.Values.Where(x => x.GetCurrentContent() is IDestroyable).ToList();
        else
            return Slot.allActive.Values.Where(x => x.color == targetColor && x.chip.GetType() == typeof(SimpleChip)).ToList();
    }
    
    public override void Serialize(XElement xContent) {
        xContent.Add(new XAttribute("color", (int) targetColor));
    }

    public override void Deserialize(XElement xContent, SlotContent slotContent) {
        slotContent["color"].ItemColor = (ItemColor) int.Parse(xContent.Attribute("color").Value);
    }
    
    public void OnSetup(Slot slot) {
        // A color that is not physical is replaced by a random one from the session color mask,
        // and the bomb is repainted.
        if (!ItemColorUtils.IsPhysicalColor(targetColor)) {
            targetColor = Yurowm.GameCore.Utils.GetRandom<ItemColor>(SessionInfo.current.colorMask.Values);
            ISlotContent.Repaint(this, targetColor);
        }
    }

    public void OnSetupByContentInfo(Slot slot, SlotContent info) {
        targetColor = info["color"].ItemColor;
        ISlotContent.Repaint(this, targetColor);
    }
    
}
