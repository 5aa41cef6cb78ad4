/*
 * A chip that plays a destroy sound and animation and gives a reward of 1 when destroyed. It
 * subscribes to content destruction while alive. Serialize and Deserialize read and write no
 * attributes, so its level data holds only its presence.
 */
using System.Collections.Generic;
using UnityEngine;
using Yurowm.GameCore;

public class PiggyBank : IChip, IDestroyable {
    public override void Initialize() {
        base.Initialize();
        Project.onSlotContentPrepareToDestroy.AddListener(OnChipDestroyed);
    }

    public override void OnKill() {
        Project.onSlotContentPrepareToDestroy.RemoveListener(OnChipDestroyed);
    }

    public bool canDestroy => true;

    public int destroyReward => 1;

    public System.Collections.IEnumerator Destroying() {
        sound.Play("Destroying");
        yield return animator.PlayAndWait("Destroying");
    }

    /// <summary>
    /// Returns early for its own destruction, while it is being destroyed, for non-match hits and
    /// for other piggy banks.
    /// </summary>
    void OnChipDestroyed(ISlotContent content) {
        if (destroying)
            return;
        if (content == this)
            return;
        if (content.hitReason != HitReason.Matching)
            return;
        if (content is PiggyBank)
            return;
    }

    public override void Serialize(System.Xml.Linq.XElement xContent) {
    }

    public override void Deserialize(System.Xml.Linq.XElement xContent, SlotContent slotContent) {
    }
}
