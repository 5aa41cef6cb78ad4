/*
 * Shuffle tool. Logic switches control to click mode and checks every 0.1 s until the tapped slot
 * is an active one or the use is cancelled, then restores regular control. Unless the use was
 * cancelled, each distinct SimpleChip on an active slot gets a random colour from the session
 * mask.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using Yurowm.GameCore;

/// <summary>
/// Multiple-use tool that deals every simple tile's colour again once a slot is clicked.
/// </summary>
class ShuffleBooster : IMultipleUseBooster {
    Slot slot;

    public override string FirstMessage() {
        return MonoBehaviourAssistant<LocalizationAssistant>.main[FirstMessageLocalizedKey()];
    }

    public override void Initialize() {
        slot = null;
        base.Initialize();
    }

    void OnClick(Slot slot) {
        this.slot = slot;
        Core.Instance.dialogueManager.DialogueEvent.Invoke("booster_used");
    }

    public override IEnumerator Logic() {
        ControlAssistant.main.ChangeMode(ControlAssistant.ControlMode.Click);
        ControlAssistant.main.onClick += OnClick;

        var delay = new WaitForSeconds(0.1f);
        // A tap on a slot outside allActive keeps the wait going.
        while (!slot || !Slot.allActive.ContainsValue(slot)) {
            if (IsCanceled()) break;
            yield return delay;
        }
        MonoBehaviourAssistant<BoosterAssistant>.main.logicIsPlaying = true;
        ControlAssistant.main.ChangeMode(ControlAssistant.ControlMode.Regular);
        ControlAssistant.main.onClick -= OnClick;

        if (!IsCanceled()) {
            // OfType also takes StoneChip, which derives from SimpleChip, and Distinct keeps a
            // chip held by several slots from being repainted more than once.
            foreach (SimpleChip chip in Slot.allActive.Values.Select(x => x.chip).OfType<SimpleChip>().Distinct())
                ISlotContent.Repaint(chip, SessionInfo.current.colorMask.Values.GetRandom());
            SessionInfo.current.rule.matchDate++;
        }

        // Clearing the slot makes the next use wait for a fresh click.
        this.slot = null;
        MonoBehaviourAssistant<BoosterAssistant>.main.boosterMode = null;
    }
}
