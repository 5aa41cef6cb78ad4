/*
 * Runs as a coroutine. It puts input into click mode and polls every 0.1 seconds until a clicked
 * slot is active or the booster is cancelled. It then restores regular input, hits the slot unless
 * cancelled and increments the rule's matchDate.
 */
using System.Collections;
using UnityEngine;
using Yurowm.GameCore;

/// <summary>
/// Single-use tool that hits the clicked slot only.
/// </summary>
class HammerBooster : IMultipleUseBooster {
    Slot slot;

    public override string FirstMessage() {
        return MonoBehaviourAssistant<LocalizationAssistant>.main[FirstMessageLocalizedKey()];
    }

    public override void Initialize() {
        // Clears any slot left from an earlier use so the wait loop does not end at once.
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
        while (!slot || !Slot.allActive.ContainsValue(slot)) {
            if (IsCanceled()) break;
            yield return delay;
        }
        MonoBehaviourAssistant<BoosterAssistant>.main.logicIsPlaying = true;
        ControlAssistant.main.ChangeMode(ControlAssistant.ControlMode.Regular);
        ControlAssistant.main.onClick -= OnClick;

        if (!IsCanceled()) {
            slot.HitAndScore();
            SessionInfo.current.rule.matchDate++;
        }

        // Clearing slot and boosterMode ends the booster whether it was used or cancelled.
        this.slot = null;
        MonoBehaviourAssistant<BoosterAssistant>.main.boosterMode = null;
    }
}
