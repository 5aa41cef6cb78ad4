/*
 * A booster that waits for the player to click an active slot. It then plays a trowel animation
 * over that slot's column and hits every active slot sharing its x position. Logic turns on click
 * mode and hooks OnClick, then polls every 0.1 seconds until a valid slot is chosen or the booster
 * is cancelled. It restores regular mode and unhooks OnClick in both cases. slot is cleared in
 * Initialize and at the end, so each use starts with no selection.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

class TrowelBooster : IMultipleUseBooster
{
    Slot slot;
    public Animation trowelAnim;

    public override string FirstMessage() {
        return MonoBehaviourAssistant<LocalizationAssistant>.main[FirstMessageLocalizedKey()];
    }

    public override void Initialize()
    {
        slot = null;
        base.Initialize();
    }

    void OnClick(Slot slot)
    {
        this.slot = slot;
        Core.Instance.dialogueManager.DialogueEvent.Invoke("booster_used");
    }

    public override IEnumerator Logic()
    {
        List<Slot> targets = Slot.allActive.Values.ToList();
        ControlAssistant.main.ChangeMode(ControlAssistant.ControlMode.Click);
        ControlAssistant.main.onClick += OnClick;

        var delay = new WaitForSeconds(0.1f);
        // The clicked slot must be in the active-slot snapshot taken at the start, otherwise
        // polling continues.
        while ((!slot || !targets.Contains(slot)) && !IsCanceled())
            yield return delay;

        MonoBehaviourAssistant<BoosterAssistant>.main.logicIsPlaying = true;
        ControlAssistant.main.ChangeMode(ControlAssistant.ControlMode.Regular);
        ControlAssistant.main.onClick -= OnClick;
        if (!IsCanceled())
        {
            // Keeps only the slots whose x position matches the clicked slot, which is a full
            // column.
            targets.RemoveAll(x => x.position.x != slot.position.x);

            gameObject.transform.position = new Vector3(slot.transform.position.x, 0, slot.transform.position.z);
            trowelAnim.gameObject.SetActive(true);
            trowelAnim.Play();
            yield return new WaitForSeconds(0.5f);
            SoundManager.PlaySFX("scraper");
            yield return new WaitForSeconds(1f);
            foreach (var tar in targets)
            {
                tar.HitAndScore();
            }

            // Advancing the match date after the hits lets once-per-match checks, like those in
            // BoosterChest and Toaster, fire again on the next match.
            SessionInfo.current.rule.matchDate++;

            while (trowelAnim.isPlaying) yield return null;


            trowelAnim.gameObject.SetActive(false);
        }
        slot = null;
        MonoBehaviourAssistant<BoosterAssistant>.main.boosterMode = null;
    }
}
