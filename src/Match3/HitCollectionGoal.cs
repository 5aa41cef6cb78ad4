using UnityEngine.Events;

/// <summary>
/// Collect a number of hits on a piece that a hit does not destroy (toasts from a toaster, loads of
/// a concrete mixer).
/// </summary>
public class HitCollectionGoal : CollectionGoal {
	protected override UnityEvent<ISlotContent> source {
		get { return Project.onUndestroyableContentHit; }
	}
}
