/*
 * A level goal counts destructions of a target content type, either down to a configured count or,
 * with toDestroyAllTargets, until no non-destroying target remains live. On each
 * prepare-to-destroy event, realCount drops at once. count drops only when the optional collection
 * effect reaches the counter, or at once when there is no effect. The displayed value ignores both
 * counts and shows the number of active slots that still hold a Bubble. It reads as complete only
 * when every dependency counter is complete. GetCurrentCounters must run before any destruction
 * that uses a collection effect, because the effect flies to _counter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using UnityEngine.Events;
using Yurowm.GameCore;

public class SpongeBubbleGoal : ILevelGoal, IDeepLevelGoal, IDependable {
    public const string targetCount_parameter = "count";
    [ContentSelector()]
    public List<TargetCounter> dependency;
    [ContentSelector()]
    public TargetCounter counter;
    [ContentSelector()]
    public CollectionEffect collectionEffect;
    [ContentSelector(typeof(IDestroyable))]
    public ISlotContent target;
    public bool toDestroyAllTargets = false;

    /// <summary>
    /// count lags behind realCount while effects are in flight. It gates the handler, while
    /// realCount drives IsComplete and GetCurrentTargetLeft.
    /// </summary>
    int count;
    int realCount;

    TargetCounter _counter;

    public override void SetInfo(LevelGoalInfo info, SessionInfo session) {
        base.SetInfo(info, session);
        Project.onSlotContentPrepareToDestroy.AddListener(OnSlotContentPrepareToDestroy);
        // In all-targets mode count stays 0, and the guard in the handler is skipped by its first
        // condition.
        if (!toDestroyAllTargets) {
            count = info[targetCount_parameter].Int;
            realCount = count;
        }
    }

    void OnSlotContentPrepareToDestroy(ISlotContent content) {
        // Because count only falls when effects arrive, extra destructions can still pass here.
        // With count 2 and three targets destroyed together, all three pass and realCount ends at
        // -1.
        if (!toDestroyAllTargets && count <= 0) return;
        if (target.EqualContent(content)) {
            realCount--;
            if (collectionEffect) {
                CollectionEffect item = Content.Emit<CollectionEffect>(collectionEffect);
                item.transform.SetParent(MonoBehaviourAssistant<FieldAssistant>.main.sceneFolder);
                item.transform.Reset();
                item.transform.position = content.transform.position;
                item.SetItem(content, ItemColor.Unknown);
                item.SetTarget(_counter.nodeTarget.transform);
                item.onReach += () => {
                    count--;
                    Control();
                };
                item.Play();
            } else {
                count--;
                Control();
            }
        }
    }

    public override int GetAssess(Slot slot) {
        // Scores 10 per target in the slot plus the current content's destroy reward. One target
        // under a current content with reward 3 scores 13.
        int result = slot.Content().Count(c => target.EqualContent(c)) * 10;
        ISlotContent currentContent = slot.GetCurrentContent();
        if (currentContent != null && currentContent.destroyable != null) {
            result += currentContent.destroyable.destroyReward;
        }
        return result;
    }

    public override UnityEvent GetControlEvent() {
        return null;
    }

    public override List<TargetCounter> GetCurrentCounters(SessionInfo session) {
        _counter = Content.GetItem<TargetCounter>(counter.name);
        _counter.SetGoal(this);
        return new List<TargetCounter>() { _counter };
    }

    public override List<TargetCounter> GetPreviewCounters(ILevelGoal goal, LevelDesign design, LevelGoalInfo info, PreviewType type) {
        TargetCounter resultCounter = Content.GetItem<TargetCounter>(counter.name);
        switch (type) {
            case PreviewType.Complete:
                resultCounter.Complete();
                break;
            case PreviewType.Current:
                (goal as SpongeBubbleGoal).ShowValue(resultCounter);
                break;
            case PreviewType.Target: {
                    // Once the dependencies are done in all-targets mode, the target shown is the
                    // number of design slots holding content with the target's name. Otherwise it
                    // is the configured count.
                    if (toDestroyAllTargets && IsConditionComplete()) {
                        resultCounter.ShowValue(
                            design.slots.Count(x =>
                                x.content.FirstOrDefault(y => y.name == target.name) != null).ToString());
                    } else {
                        resultCounter.ShowValue(info[targetCount_parameter].Int.ToString());
                    }
                    break;
                }
        }
        return new List<TargetCounter>() { resultCounter };
    }

    public override bool IsComplete() {
        if (toDestroyAllTargets)
            return !ILiveContent.Contains<ISlotContent>(CheckTargets, target);
        return realCount <= 0;
    }

    public override bool IsFailed() {
        return false;
    }

    public override int GetCurrentTargetLeft() {
        return realCount;
    }

    public override void ShowValue(TargetCounter counter) {
        int bubblesLeft = Slot.allActive.Values.Where(x => x.Content().Contains(y => y is Bubble)).ToList().Count;
        if (IsConditionComplete() && bubblesLeft <= 0) {
            counter.Complete();
        } else {
            counter.ShowValue(bubblesLeft.ToString());
        }
    }

    bool CheckTargets(ISlotContent content) {
        return !content.destroying;
    }

    public override void Serialize(XElement xml) {
        if (!toDestroyAllTargets)
            xml.Add(new XAttribute(targetCount_parameter, count));
    }

    public override void Deserialize(XElement xml, LevelGoalInfo info) {
        if (!toDestroyAllTargets) {
            XAttribute aC = xml.Attribute(targetCount_parameter);
            if (aC != null)
                info[targetCount_parameter].Int = int.Parse(aC.Value);
        }
    }
    #region Deep control
    public DeepLevelDirection GetDirection() {
        return DeepLevelDirection.Down;
    }

    public int ChangeDeepIndex() {
        // This local count shadows the field. It returns 0 while any active target remains.
        // Otherwise it uses the highest target: with slot y 10 and deepIndex 5, it returns 3.
        int count = ILiveContent.Count<ISlotContent>(x => x.isActiveContent, target);
        if (count != 0) return 0;

        ISlotContent destroyable = ILiveContent.GetAll<ISlotContent>(null, target).GetMax(x => x.slot.y);

        return destroyable.slot.y - SessionInfo.current.deepIndex - 2;
    }
    #endregion
    public bool IsConditionComplete() {
        bool result = true;
        // An empty dependency list yields true.
        for (int i = 0; i < dependency.Count; i++) {
            if (!dependency[i].complete) {
                result = false;
                break;
            }
        }
        return result;
    }
}
