/*
 * A match reaction with priority 1 that moves every lantern on an active slot to its next color,
 * starts its color fade, and then asks for gravity.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using Yurowm.GameCore;
using Random = UnityEngine.Random;

public class PaperLanternReaction : Reaction {
    
    public override int GetPriority() {
        return 1;
    }

    public override ReactionType GetReactionType() {
        return ReactionType.Match;
    }

    public override IEnumerator React() {
        // The lantern slots are collected into a list before any of them is changed.
        var paperSlots = Slot.allActive.Values.Where(x => x.GetCurrentContent() is PaperLantern).ToList();
        foreach (var slot in paperSlots) {
            var currentContent = slot.GetCurrentContent() as PaperLantern;
            currentContent.ChangeColor();
            currentContent.StartChangingColor();
        }
        yield return ReactionResult.Gravity;
    }
}
