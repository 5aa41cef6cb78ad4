/*
 * A booster that waits for the player to click an active slot and then sweeps a saw across that
 * slot's row, hitting each slot in order. Input goes into click mode while it waits, and regular
 * mode with the click handler removed comes back whether or not it was cancelled. Afterwards it
 * clears the chosen slot and the booster mode.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Yurowm.GameCore;

internal class SawBooster : IMultipleUseBooster {
    Slot slot;
    public Animation sawAnim;

    public override string FirstMessage() {
        return MonoBehaviourAssistant<LocalizationAssistant>.main[FirstMessageLocalizedKey()];
    }

    /// <summary>
    /// The chosen slot is cleared first so that a slot left over from an earlier use cannot end the
    /// wait at once.
    /// </summary>
    public override void Initialize() {
        slot = null;
        base.Initialize();
    }

    /// <summary>
    /// Stores every clicked slot and fires the "booster_used" dialogue event. Logic accepts the
    /// slot only if it was active when the booster started.
    /// </summary>
    void OnClick(Slot slot) {
        this.slot = slot;
        Core.Instance.dialogueManager.DialogueEvent.Invoke("booster_used");
    }

    public override IEnumerator Logic() {
        List<Slot> targets = Slot.allActive.Values.ToList();

        ControlAssistant.main.ChangeMode(ControlAssistant.ControlMode.Click);
        ControlAssistant.main.onClick += OnClick;

        var delay = new WaitForSeconds(0.1f);
        // Checks every 0.1 seconds until a valid slot is chosen or the booster is cancelled.
        while (!slot || !targets.Contains(slot)) {
            if (IsCanceled()) break;
            yield return delay;
        }
        MonoBehaviourAssistant<BoosterAssistant>.main.logicIsPlaying = true;
        ControlAssistant.main.ChangeMode(ControlAssistant.ControlMode.Regular);
        ControlAssistant.main.onClick -= OnClick;

        if (!IsCanceled()) {
            // Keeps only the slots on the clicked slot's row, sorted by ascending x so they are
            // hit in sequence along the row.
            targets.RemoveAll(x => x.position.y != slot.position.y);
            targets.Sort((a, b) =>
            {
                if (a.x < b.x) return -1;
                else if (a.x > b.x) return 1;
                return 0;
            });

            transform.position = new Vector3(0, slot.transform.position.y, slot.transform.position.z);
            sawAnim.gameObject.SetActive(true);
            sawAnim.Play();
            SoundManager.PlaySFX("saw");
            // Waits one second so the saw animation can get under way before the first slot is
            // hit.
            yield return new WaitForSeconds(1f);

            delay = new WaitForSeconds(0.02f);
            foreach (Slot target in targets) {
                target.HitAndScore();
                yield return delay;
            }
            // Moving matchDate forward means the next real match counts as a new match date for
            // content that allows one reaction per match.
            SessionInfo.current.rule.matchDate++;
            while (sawAnim.isPlaying) {
                yield return null;
            }
            sawAnim.gameObject.SetActive(false);
        }

        this.slot = null;
        MonoBehaviourAssistant<BoosterAssistant>.main.boosterMode = null;
    }
}
