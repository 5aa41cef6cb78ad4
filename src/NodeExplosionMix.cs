/*
 * A mix of two chips that waits one second, calls IChip.Explode at its own position, and then hits
 * slots in rings of growing eight-side distance from the emit position. Rings are hit one every
 * tenth of a second, out to the larger board dimension. Prepare stores both chips, their combined
 * destroy reward and the first chip's color.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Yurowm.GameCore;

[AddComponentMenu("Scripts/Chips/Node Colored Explosion")]
public class NodeExplosionMix : IChipMix, ISounded
{
    int2 position;
    int score;
    ItemColor color = ItemColor.Unknown;
    IChip first, second;

    public override void Prepare(IChip firstChip, IChip secondChip)
    {
        first = firstChip;
        second = secondChip;
        position = secondChip.slot.position;
        // The total accumulates with +=, so a repeated Prepare adds to the earlier score.
        score += firstChip.destroyable.destroyReward;
        score += secondChip.destroyable.destroyReward;
        if (firstChip.colored != null)
            color = firstChip.colored.color;
    }

    /// <summary>
    /// Replaces the position taken from the second chip in Prepare.
    /// </summary>
    public override void SetEmitPosition(int2 pos)
    {
        position = pos;
    }

    public override IEnumerator Destroying()
    {
        yield return new WaitForSeconds(1);
        IChip.Explode(transform.position, 8, 60f);

        // Slots
        var slotsToCheck = new List<Slot>();
        var slotsToDestroy = new List<Slot>();
        var hashSlot = new HashSet<Slot>(); 
        var chipHitted = new List<IChip>(); 
        var sides = System.Enum.GetValues(typeof(Side)).Cast<Side>().ToList();
        sides.Remove(Side.Unknown);
        var maxDistance = Mathf.Max(SessionInfo.current.design.width, SessionInfo.current.design.height);
        var delay = new WaitForSeconds(.1f);
        // Distance starts at 1, so the slot at the emit position itself is not hit by this loop.
        for (var distance = 1; distance <= maxDistance; distance++)
        {
            //Find Chip
            foreach (var slot in Slot.allActive.Values)
                if (slot.position.EightSideDistanceTo(position) == distance)
                {
                    // A multi-slot chip is recorded after its first hit, so its other slots, in
                    // the same or a later ring, do not hit it again.
                    if (!chipHitted.Contains(slot.chip))
                    {
                        slot.HitAndScore(HitReason.BombExplosion);
                    }
                    if(slot.chip is IMultiSlot && ((IMultiSlot)slot.chip).CountAsASlot())
                        chipHitted.Add(slot.chip);
                }

            yield return delay;
        }
    }

    public IEnumerator GetSoundNames()
    {
        yield return "OnAwake";
        yield return "OnDeath";
    }
}
