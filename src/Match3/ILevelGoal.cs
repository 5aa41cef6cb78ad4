/*
 * Base class for session goals. SetInfo stores the goal entry and the session, and counters
 * register through SubsribeToUpdate. Control, called by a subclass after progress, redraws every
 * registered counter, then fires the control event when the subclass returns one.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine.Events;

/// <summary>
/// A goal of the session, made from the level's goal entry. Its counters show its progress; Control
/// refreshes them when the goal changes.
/// </summary>
public abstract class ILevelGoal : ILiveContent {
	protected LevelGoalInfo info;
	protected SessionInfo session;
	List<TargetCounter> counters = new List<TargetCounter>();

	public virtual void SetInfo(LevelGoalInfo info, SessionInfo session) {
		this.info = info;
		this.session = session;
	}

	public abstract List<TargetCounter> GetCurrentCounters(SessionInfo session);

	public abstract List<TargetCounter> GetPreviewCounters(ILevelGoal goal, LevelDesign design, LevelGoalInfo info, PreviewType type);

	public void SubsribeToUpdate(TargetCounter counter) {
		// Registering the same counter twice keeps a single entry.
		if (!counters.Contains(counter)) counters.Add(counter);
	}

	public void ForceUpdateCounters() {
		// Destroyed counters are dropped first, so ShowValue never gets a destroyed object.
		counters.RemoveAll(x => !x);
		foreach (TargetCounter counter in counters)
			ShowValue(counter);
	}

	protected void Control() {
		ForceUpdateCounters();
		UnityEvent controlEvent = GetControlEvent();
		// A null event, as CollectionGoal returns, means nothing else is notified.
		if (controlEvent != null) controlEvent.Invoke();
	}

	public abstract int GetAssess(Slot slot);

	public abstract UnityEvent GetControlEvent();

	public abstract bool IsComplete();

	public abstract bool IsFailed();

	public abstract int GetCurrentTargetLeft();

	public abstract void ShowValue(TargetCounter counter);

	public abstract void Serialize(XElement xml);

	public abstract void Deserialize(XElement xml, LevelGoalInfo info);
}
