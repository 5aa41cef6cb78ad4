/*
 * Runs as a match reaction with priority 1 that finds every active slot holding a CuckooClock.
 * Clocks flagged changeLayer count these reactions and, on reaching two, move to layer 2 and
 * replay "layer_up" while unpaused.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CuckooReaction : Reaction
{
    public override int GetPriority()
    {
        return 1;
    }

    public override ReactionType GetReactionType()
    {
        return ReactionType.Match;
    }

    public override IEnumerator React()
    {
        var jewelSlots = Slot.allActive.Values.Where(x => x.GetCurrentContent() is CuckooClock).ToList();
        foreach (var slot in jewelSlots)
        {
            var item = slot.GetCurrentContent() as CuckooClock;
            if (item.changeLayer) {
                item.reactCount++;
                // The count starts at zero after each reset, so the first reaction gives 1 and the
                // second gives 2, which passes.
                if (item.reactCount >= 2) {
                    item.layer = 2;
                    for (int i = 0; i < item.layerObjects.Length; i++)
                    {
                        item.GetComponent<Animation>().Play("layer_up");
                        item.pause = false;
                    }
                    item.reactCount = 0;
                    item.changeLayer = false;
                }
            }
        }
        // Gravity is yielded even when no clock changed.
        yield return ReactionResult.Gravity;
    }
}
