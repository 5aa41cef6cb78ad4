/*
 * Counts down a target number of matching pieces. It listens to a destroy event, which
 * HitCollectionGoal overrides, and to dropped items. Each match decrements count and refreshes the
 * counters through Control. OnKill must remove both listeners that SetInfo adds.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using UnityEngine.Events;

/// <summary>
/// Collect a number of one piece, of one colour when the level names one: each piece that starts
/// dying, or that drops out at the bottom, counts once (a piece replaced while dying is told again).
/// </summary>
public class CollectionGoal : ILevelGoal {
	public ISlotContent target;
	ItemColor color;
	int count;
	readonly List<ISlotContent> collected = new List<ISlotContent>();

	protected virtual UnityEvent<ISlotContent> source {
		get { return Project.onSlotContentPrepareToDestroy; }
	}

	public override void SetInfo(LevelGoalInfo info, SessionInfo session) {
		base.SetInfo(info, session);
		target = Content.GetPrefab<ISlotContent>(info["target"].String);
		color = info["color"].ItemColor;
		count = info["count"].Int;
		source.AddListener(OnCollect);
		Project.onDropItemCollected.AddListener(OnDrop);
	}

	public override void OnKill() {
		source.RemoveListener(OnCollect);
		Project.onDropItemCollected.RemoveListener(OnDrop);
	}

	void OnDrop(IChip chip) {
		OnCollect(chip);
	}

	void OnCollect(ISlotContent content) {
		// Counting stops at zero, so extra pieces never push the count negative.
		if (count <= 0 || !target.EqualContent(content)) return;
		// When the goal has a colour, uncoloured pieces and pieces of other colours are skipped.
		if (color != ItemColor.Unknown && (content.colored == null || content.colored.color != color)) return;
		// A dying piece is remembered, so a second report of the same piece is ignored. A piece
		// not marked destroying counts on every report.
		if (content.destroying) {
			if (collected.Contains(content)) return;
			collected.Add(content);
		}
		count--;
		Control();
	}

	TargetCounter EmitCounter() {
		// A coloured goal uses the colour counter and names it colour, a space, then the target
		// name.
		TargetCounter counter = Content.GetItem<TargetCounter>(color == ItemColor.Unknown ? "TargetCounter" : "TargetCounterColor");
		counter.name = (color == ItemColor.Unknown ? "" : color + " ") + target.name;
		if (counter is TargetCounterColor) ((TargetCounterColor) counter).color = color;
		counter.SetGoal(this);
		return counter;
	}

	public override List<TargetCounter> GetCurrentCounters(SessionInfo session) {
		return new List<TargetCounter>() { EmitCounter() };
	}

	public override List<TargetCounter> GetPreviewCounters(ILevelGoal goal, LevelDesign design, LevelGoalInfo info, PreviewType type) {
		TargetCounter counter = EmitCounter();
		if (type == PreviewType.Complete) counter.Complete();
		else if (type == PreviewType.Current) goal.ShowValue(counter);
		else counter.ShowValue(info["count"].Int.ToString());
		return new List<TargetCounter>() { counter };
	}

	public override int GetAssess(Slot slot) {
		// Scores a slot at 10 per content piece equal to the target, ignoring colour.
		return slot.Content().Count(c => target.EqualContent(c)) * 10;
	}

	public override UnityEvent GetControlEvent() {
		return null;
	}

	public override bool IsComplete() {
		return count <= 0;
	}

	public override bool IsFailed() {
		return false;
	}

	public override int GetCurrentTargetLeft() {
		return count;
	}

	public override void ShowValue(TargetCounter counter) {
		if (IsComplete()) counter.Complete();
		else counter.ShowValue(count.ToString());
	}

	public override void Serialize(XElement xml) {
		xml.Add(new XAttribute("target", target.name));
		xml.Add(new XAttribute("count", count));
		// The colour is written as its int value, and only when the goal has one.
		if (color != ItemColor.Unknown) xml.Add(new XAttribute("color", (int) color));
	}

	public override void Deserialize(XElement xml, LevelGoalInfo info) {
		info["target"].String = xml.Attribute("target").Value;
		info["count"].Int = int.Parse(xml.Attribute("count").Value);
		XAttribute aColor = xml.Attribute("color");
		// Without a colour attribute, the info's colour is left unchanged.
		if (aColor != null) info["color"].ItemColor = (ItemColor) int.Parse(aColor.Value);
	}
}
