/*
 * A chip that reacts to simple chips at distance 1 or less. A hit on such a chip that does not
 * destroy it plays the flash animation and sound. A matching destruction of such a chip does the
 * same and also hits the Toaster's own slot. Both handlers share layerDecreasedDate, so there is
 * at most one reaction per match date. For example, if a flash already happened this match, a
 * later destruction in the same match will not hit the slot.
 */
using System.Xml.Linq;
using UnityEngine;

public class Toaster : IChip, IAntiGravity
{
    public override void Initialize()
    {
        base.Initialize();
        Project.onUndestroyableContentHit.AddListener(OnContentHit);
        Project.onSlotContentPrepareToDestroy.AddListener(OnChipDestroyed);
    }

    public override void OnKill() {
        Project.onUndestroyableContentHit.RemoveListener(OnContentHit);
        Project.onSlotContentPrepareToDestroy.RemoveListener(OnChipDestroyed);
    }

    void OnContentHit(ISlotContent content)
    {
        // The Toaster's own hits and destructions are ignored.
        if (content == this) return;
        if (content is SimpleChip && slot.position.FourSideDistanceTo(content.slot.position) <= 1 && layerDecreasedDate != SessionInfo.current.rule.matchDate)
        {
            layerDecreasedDate = SessionInfo.current.rule.matchDate;
            GetComponent<Animation>().Play("Toaster");
            sound.Play("Flashing");
        }
    }

    void OnChipDestroyed(ISlotContent content)
    {
        if (content == this) return;
        if (content.hitReason != HitReason.Matching) return;
        if (!(content is SimpleChip)) return;
        if (slot.position.FourSideDistanceTo(content.slot.position) <= 1 && layerDecreasedDate != SessionInfo.current.rule.matchDate)
        {
            layerDecreasedDate = SessionInfo.current.rule.matchDate;
            GetComponent<Animation>().Play("Toaster");
            sound.Play("Flashing");
            slot.HitAndScore(HitReason.Unknown);
        }
    }

    /// <summary>
    /// The Toaster stores no data of its own in level XML.
    /// </summary>
    public override void Deserialize(XElement xContent, SlotContent slotContent)
    {
        
    }

    public override void Serialize(XElement xContent)
    {
        
    }
}
