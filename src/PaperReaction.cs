/*
 * Recolors every paper lantern in the active slots to one shared color, then yields a gravity
 * result. The first lantern found picks the new color, and all of them, itself included, repaint
 * to match.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PaperReaction :Reaction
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
        var paperSlots = Slot.allActive.Values.Where(x => x.GetCurrentContent() is PaperLantern).ToList();
        // With no lanterns, the loop does nothing and only gravity is yielded.
        if (paperSlots.Count > 0)
        {
            var first = paperSlots[0].GetCurrentContent() as PaperLantern;
            first.ChangeColor();
        }
        foreach (var slot in paperSlots)
        {
            var paper = slot.GetCurrentContent() as PaperLantern;
            paper.anim.clip = paper.anim.GetClip("Fadeout");
            paper.anim.Play();
            // Reads the first lantern's color, already changed above, so every lantern ends up the
            // same.
            paper.Repaint((paperSlots[0].GetCurrentContent() as PaperLantern).currentColor);
            paper.anim.clip = paper.anim.GetClip("Fadein");
            paper.anim.Play();
        }
        yield return ReactionResult.Gravity;
    }
}
