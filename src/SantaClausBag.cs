/*
 * An anti-gravity chip that fires gift boxes into the field. It fires when it is hit directly, or
 * when a simple chip next to it is cleared by a match, no more than once per move. Every bag
 * shares the static lists of bags and targeted slots, so bags do not aim at the same slot while a
 * gift is in flight. Once the gift-box goal is covered, DisableAll stops every bag. Direction and
 * the multicolor flag come from XML and are applied in OnSetupByContentInfo.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using Yurowm.GameCore;
using Random = UnityEngine.Random;

public class SantaClausBag : IChip, IAntiGravity, INeedToBeSetup, IDirection, IMultiColored {
    [SerializeField] SpriteRenderer santaGift;
    [SerializeField] SpriteRenderer santaBag;
    Direction _direction;
    bool CanMultiColored;
    public Direction Direction {
        get { return _direction; }
        set { _direction = value; }
    }
    public bool canMultiColored {
        get { return CanMultiColored; }
        set { CanMultiColored = value; }
    }

    /// <summary>
    /// Static, so it is shared by every bag. Initialize creates it lazily on first use.
    /// </summary>
    static List<SantaClausBag> activeContents;
    /// <summary>
    /// Slots that have been chosen as targets but have not yet received their gift. Entries are
    /// removed when the gift lands.
    /// </summary>
    static List<Slot> targetedSlot;

    [ContentSelector] public CollectionEffect bubbleEffect;

    bool disabled;

    public static void DisableAll() {
        for (int i = 0; i < activeContents.Count; i++) {
            if (activeContents[i] != null) {
                activeContents[i].DisableShooting();
            }
        }
    }

    public override void Initialize() {
        base.Initialize();
        if (activeContents == null)
            activeContents = new List<SantaClausBag>();
        if (targetedSlot == null)
            targetedSlot = new List<Slot>();
        activeContents.Add(this);
        Project.onUndestroyableContentHit.AddListener(OnContentHit);
        Project.onSlotContentDestroyed.AddListener(OnChipDestroyed);
    }

    public override void OnKill() {
        Project.onUndestroyableContentHit.RemoveListener(OnContentHit);
        Project.onSlotContentDestroyed.RemoveListener(OnChipDestroyed);
    }

    /// <summary>
    /// Reacts only to hits on this bag. It saves moveDate so that an adjacent match in the same
    /// move does not fire a second gift.
    /// </summary>
    void OnContentHit(ISlotContent content) {
        if (disabled)
            return;
        if (content == this) {
            layerDecreasedDate = SessionInfo.current.rule.moveDate;
            GenerateGiftBox();
            Debug.LogWarning("Santa OnContentHit!!!");
        }
    }

    void OnChipDestroyed(ISlotContent content) {
        if (disabled)
            return;
        if (content == this)
            return;
        if (!(content is SimpleChip))
            return;
        if (content.hitReason != HitReason.Matching)
            return;
        // Comparing against moveDate rather than matchDate limits this to one gift per player
        // move, even when a move causes several matches.
        if (slot.position.FourSideDistanceTo(content.slot.position) <= 1 &&
            layerDecreasedDate != SessionInfo.current.rule.moveDate) {
            layerDecreasedDate = SessionInfo.current.rule.moveDate;
            Debug.LogWarning("Santa OnChipDestroyed!!!");
            GenerateGiftBox();
        }
    }

    public void GenerateGiftBox() {
        if (disabled) return;
        StartCoroutine(ShootAGift());
    }

    /// <summary>
    /// Waits until the end of the frame, then sorts slots. Slots that already hold the target gift
    /// type are counted as landed, and occupied slots are kept only if they hold a plain simple
    /// chip.
    /// </summary>
    IEnumerator ShootAGift() {
        yield return new WaitForEndOfFrame();
        GetComponent<Animation>().Play("SantaShoot");
        var bubbleActive = 0;
        var availableSlots = new List<Slot>();
        foreach (var s in Slot.all.Values) {
            var contents = s.Content();
            var isCompleted =
                canMultiColored
                    ? contents.Contains(x => x is ColorGiftBox)
                    : contents.Contains(x => x is GiftBox);
            if (isCompleted) {
                bubbleActive++;
                continue;
            }

            if (s.GetCurrentContent() != null) {
                var isMultiSlot = s.chip is IMultiSlot;
                if (isMultiSlot) {
                    continue;
                }

                var isSimple = s.GetCurrentContent() is SimpleChip;
                if (!isSimple) {
                    continue;
                }
            }
            else if (s.GetCurrentContent() == null) {
                // An empty slot is a candidate only when no active slot holds a SimpleChip.
                var _simpleChip = Slot.allActive.Values.Where(x => x.GetCurrentContent() is SimpleChip).ToList();
                if (_simpleChip.Count > 0) {
                    continue;
                }
            }
            
            if (targetedSlot.Contains(s))
                continue;
            availableSlots.Add(s);
        }
        
        var currentTarget = canMultiColored
            ? SessionInfo.current.ChipCompleteTargetLeft<ColorGiftBox>()
            : SessionInfo.current.ChipCompleteTargetLeft<GiftBox>();
        // The 1 counts the gift about to be fired. For example, with 3 still needed, 1 on the
        // board and 1 in flight, the sum is 3, so every bag is disabled but this last gift is
        // still fired. With only 2 needed, it stops without firing.
        if (currentTarget <= bubbleActive + 1 + targetedSlot.Count) {
            DisableAll();
            // The disabled flag is checked only before the coroutine starts, so this shot
            // continues after DisableAll when the counts are equal.
            if(currentTarget < bubbleActive + 1 + targetedSlot.Count)
                yield break;
        }

        if (availableSlots.Count <= 0)
            yield break;

        int rand = Random.Range(0, availableSlots.Count);
        targetedSlot.Add(availableSlots[rand]);

        if (bubbleEffect) {
            CollectionEffect effect = Content.Emit(bubbleEffect);
            effect.transform.SetParent(MonoBehaviourAssistant<FieldAssistant>.main.sceneFolder);
            effect.transform.Reset();
            // The effect starts from the content of this bag's own slot, which is the bag itself.
            effect.transform.position = slot.GetCurrentContent().transform.position;

            var clr = SessionInfo.current.colorMask.Values.GetRandom();
            if (canMultiColored) {
                var slotToRemove = availableSlots[rand];
                // An invisible placeholder takes the target slot so nothing else fills it while
                // the effect is flying. When the effect arrives, the gift is added to the
                // placeholder's slot.
                ISlotContent temp = MonoBehaviourAssistant<FieldAssistant>.main.Add(Content.GetPrefab<InvisibleChip>(), availableSlots[rand], ItemColor.Unknown, true, true, true);
                var giftBox = Content.GetPrefab<ColorGiftBox>();
                effect.SetItem(giftBox, clr);
                effect.SetTarget(temp.transform);
                effect.onReach += delegate {
                    effect.SetOrder(10);
                    MonoBehaviourAssistant<FieldAssistant>.main.Add(giftBox, temp.slot, clr, true, true, true);
                    // The target is released only when the gift lands, so it stays reserved for
                    // other bags until then.
                    targetedSlot.Remove(slotToRemove);
                };
            }
            else {
                var slotToRemove = availableSlots[rand];
                ISlotContent temp = MonoBehaviourAssistant<FieldAssistant>.main.Add(Content.GetPrefab<InvisibleChip>(), availableSlots[rand], ItemColor.Unknown, true, true, true);
                var giftBox = Content.GetPrefab<GiftBox>();
                effect.SetItem(giftBox, ItemColor.Unknown);
                effect.SetTarget(temp.transform);
                effect.onReach += delegate {
                    effect.SetOrder(10);
                    MonoBehaviourAssistant<FieldAssistant>.main.Add(giftBox, temp.slot, clr, true, true, true);
                    targetedSlot.Remove(slotToRemove);
                };
            }
            effect.Play();
        }
        else {
            // With no effect assigned, the gift is placed at once and the slot is released
            // straight away.
            MonoBehaviourAssistant<FieldAssistant>.main.Add(canMultiColored ? (ISlotContent) Content.GetPrefab<ColorGiftBox>() : Content.GetPrefab<GiftBox>(),
                availableSlots[rand], ItemColor.Unknown, true, true, true);
            targetedSlot.Remove(availableSlots[rand]);
        }
    }

    public void DisableShooting() {
        disabled = true;

        GetComponent<Animation>().Play("SantaDisable");
    }

    public override void Serialize(System.Xml.Linq.XElement xContent) {
        xContent.Add(new System.Xml.Linq.XAttribute("direction", (int) Direction));
        xContent.Add(new System.Xml.Linq.XAttribute("CanMultiColored", CanMultiColored));
    }

    public override void Deserialize(System.Xml.Linq.XElement xContent, SlotContent slotContent) {
        slotContent["direction"].Direction = (Direction) int.Parse(xContent.Attribute("direction").Value);
        slotContent["CanMultiColored"].Bool = bool.Parse(xContent.Attribute("CanMultiColored").Value);
    }

    /// <summary>
    /// The gift sprite is drawn one sorting order above the bag.
    /// </summary>
    public void OnSetupByContentInfo(Slot slot, SlotContent info) {
        Direction = info["direction"].Direction;
        canMultiColored = info["CanMultiColored"].Bool;
        santaGift.sortingOrder = santaBag.sortingOrder + 1;
    }

    public void OnSetup(Slot slot) {
    }
}
