/*
 * A board piece that calls HitAndScore on its own slot when an orthogonally adjacent SimpleChip is
 * destroyed by matching. When its destruction ends, it adds a Bubble to its own slot and to
 * neighbours that are empty or hold destroyable single-slot content, then reports the board-wide
 * Bubble count. The listener added in Initialize is removed in OnKill.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Sponge : IChip, IDestroyable {
    public Sponge() : base() { }

    public override void Initialize() {
        base.Initialize();
        Project.onSlotContentPrepareToDestroy.AddListener(OnChipDestroyed);
    }

    public override void OnKill() {
        Project.onSlotContentPrepareToDestroy.RemoveListener(OnChipDestroyed);
    }
    
    public int destroyReward => 1;

    public bool canDestroy => true;

    void OnChipDestroyed(ISlotContent content) {
        // Once this sponge is itself being destroyed, further destruction events are ignored.
        if (destroying) return;
        if (content == this) return;
        if (content.hitReason != HitReason.Matching) return;
        if (content is Sponge) return;
        if (content is SimpleChip && slot.position.FourSideDistanceTo(content.slot.position) <= 1)
                slot.HitAndScore();
    }
    
    public override void Deserialize(System.Xml.Linq.XElement xContent, SlotContent slotContent) { }

    public IEnumerator Destroying() {
        sound.Play("Destroying");
        animator.Play("Destroying");
        while (animator.IsPlaying("Destroying"))
            yield return null;
    }

    public override void OnEndDestroying() {
        List<Slot> affected = new List<Slot>();

        // Covers every Side value except the last declared one; casting i relies on Side values
        // being consecutive from zero.
        for (int i = 0; i < System.Enum.GetValues(typeof(Side)).Length - 1; i++) {
            Side side = (Side)i;
            Slot near = slot.nearSlot[side];
            if (near != null) {
                var content = near.GetCurrentContent();
                if (content != null) {
                    if (!(content is IDestroyable) || content is IMultiSlot || content is WoodConveyor || content is ConcreteMixer)
                        continue;
                    affected.Add(near);
                } else affected.Add(near);
            }
        }
        // The sponge's own slot is always included, whatever it holds.
        affected.Add(slot);

        // Inactive or blocked slots receive no Bubble.
        for (int i = 0; i < affected.Count; i++)
            if (affected[i].isActiveSlot && !affected[i].block)
                MonoBehaviourAssistant<FieldAssistant>.main.Add(Content.GetPrefab<Bubble>(), affected[i]);

        affected = new List<Slot>();
        // Counts every active slot holding a Bubble, including Bubbles placed earlier, not only
        // those just added.
        affected = Slot
            .allActive.Values
            .Where(x => x.Content().Contains(y => y is Bubble))
            .ToList();
        Project.onChipDestroyLayer.Invoke(affected.Count, "Bubble");
    }

    public override void Serialize(System.Xml.Linq.XElement xContent) { }
}
