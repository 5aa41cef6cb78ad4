/*
 * Closes jewellery boxes during match reactions. It scans every active slot holding a JewelleryBox
 * and closes a box only on the second pass in which its changeLayer flag is set. A box with its
 * destroyed flag set is skipped for one pass, and the flag is cleared.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class JewelReaction : Reaction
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
        var jewelSlots = Slot.allActive.Values.Where(x => x.GetCurrentContent() is JewelleryBox).ToList();

        foreach (var s in jewelSlots)
        {
            JewelleryBox jewelleryBox = s.GetCurrentContent() as JewelleryBox;

            if (jewelleryBox.destroyed)
            {
                // Clearing the flag means the box takes part again on the next pass.
                jewelleryBox.destroyed = false;
                continue;
            }

            if (jewelleryBox.changeLayer)
            {
                UnityEngine.Debug.Log("Slot:" + s.name + ";change:" + jewelleryBox.changeLayer + ";reactCount:" +jewelleryBox.reactCount);
                jewelleryBox.reactCount++;
                // Example: the first pass raises reactCount from 0 to 1 with no effect, and the
                // second raises it to 2 and closes the box.
                if (jewelleryBox.reactCount >= 2)
                {
                    SoundManager.PlaySFX("close_jewelbox");
                    jewelleryBox.layer = 2;
                    for (int i = 0; i < jewelleryBox.layerObjects.Length; i++)
                    {
                        // Only the object at index layer - 1, which is index 1, stays active.
                        jewelleryBox.layerObjects[i].SetActive(i == (jewelleryBox.layer - 1));
                    }

                    jewelleryBox.reactCount = 0;
                    jewelleryBox.changeLayer = false;
                }
            }
            
        }

        // Gravity is requested whether or not any box changed.
        yield return ReactionResult.Gravity;
    }
}
