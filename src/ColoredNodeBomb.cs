/*
 * A bomb chip that carries an item color: the color is read from level content info and repainted
 * at once, stored in XML as an integer attribute and parsed back into the content info.
 */
using System.Xml.Linq;
using UnityEngine;
using UnityEngine.Events;
using Yurowm.GameCore;

[AddComponentMenu("Scripts/Chips/Colored Bomb")]
public class ColoredNodeBomb : NodeBomb, IColored, INeedToBeSetup
{
    #region INeedToBeSetup
    public void OnSetupByContentInfo(Slot slot, SlotContent info)
    {
        color = info["color"].ItemColor;
        Repaint(this, color);
    }

    public override void Serialize(XElement xContent)
    {
        xContent.Add(new XAttribute("color", (int)color));
    }

    public override void Deserialize(XElement xContent, SlotContent slotContent)
    {
        slotContent["color"].ItemColor = (ItemColor)int.Parse(xContent.Attribute("color").Value);
    }

    /// <summary>
    /// If the stored color is not a physical color, a random color from the session's color mask is
    /// painted instead; the color property is not assigned here.
    /// </summary>
    public void OnSetup(Slot slot)
    {
        Repaint(this, ItemColorUtils.IsPhysicalColor(color) ? color : SessionInfo.current.colorMask.Values.GetRandom());
    }
    #endregion

    public ItemColor color { get; set; }
}
