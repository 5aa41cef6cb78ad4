using UnityEngine;
using Yurowm.GameCore;
using UnityEngine.UI;
using System.Collections.Generic;
using TMPro;
using DG.Tweening;

public class TargetPanel : MonoBehaviour{

	/// <summary>
	/// Counters built on the last enable, in goal order. HideCounters and ShowCounters walk this
	/// list, so they need OnEnable to have run first.
	/// </summary>
	private List<TargetCounter> counters;
	/// <summary>
	/// Maps each goal to the counters it emitted. OnEnable searches all these lists when it
	/// re-resolves goal dependencies.
	/// </summary>
	private Dictionary<ILevelGoal, List<TargetCounter>> allCounter = new Dictionary<ILevelGoal, List<TargetCounter>>();

	private void OnEnable()
	{		
		// Clears the counters from any earlier enable before the new ones are parented here.
		transform.AllChild(false).ForEach(x => Destroy(x.gameObject));
		counters = EmitCounters();
		foreach (TargetCounter counter in counters)
		{
			counter.transform.SetParent(transform);
			counter.transform.localPosition = Vector3.zero;
			counter.transform.localScale = Vector3.one;
		}
		foreach (KeyValuePair<ILevelGoal, List<TargetCounter>> counter in allCounter)
		{
			if (counter.Key is IDependable)
			{
				List<TargetCounter> resolved = new List<TargetCounter>();
				List<TargetCounter> val = (counter.Key as SpongeBubbleGoal).dependency;
				// Keeps, in their order, only the dependency entries that are the same instances
				// as a counter emitted by some goal. Any other entry is dropped.
				foreach (TargetCounter dependentCounter in val)
				{
					bool found = false;
					foreach (List<TargetCounter> countersToCheck in allCounter.Values)
					{
						foreach (TargetCounter counterCheck in countersToCheck)
						{
							if (counterCheck == dependentCounter)
							{
								resolved.Add(counterCheck);
								found = true;
								break;
							}
						}
						if (found)
							break;
					}
				}
				(counter.Key as SpongeBubbleGoal).dependency = resolved;
			}
		}
	}

	public virtual List<TargetCounter> EmitCounters()
	{
		List<TargetCounter> created = new List<TargetCounter>();
		foreach (ILevelGoal goal in SessionInfo.current.GetGoals())
		{
			List<TargetCounter> counters = goal.GetCurrentCounters(SessionInfo.current);
			foreach (TargetCounter counter in counters)
			{
				// Subscribing happens before ForceUpdateCounters, so every counter is already
				// registered when the goal is forced to update.
				goal.SubsribeToUpdate(counter);
			}
			created.AddRange(counters);
			allCounter[goal] = counters;
			goal.ForceUpdateCounters();
		}
		return created;
	}

	public void HideCounters(bool immediate = true)
	{
		foreach (TargetCounter counter in counters)
		{
			CanvasGroup group = counter.GetComponent<CanvasGroup>();
			if (group == null)
			{
				// Adds a CanvasGroup on first use so the fade has an alpha to drive.
				group = counter.gameObject.AddComponent<CanvasGroup>();
			}
			if (immediate)
			{
				group.alpha = 0;
			}
			else
			{
				group.DOFade(0, 0.6f).SetEase(Ease.OutBack);
			}
		}
	}

	public void ShowCounters()
	{
		int num = 0;
		foreach (TargetCounter counter in counters)
		{
			CanvasGroup group = counter.GetComponent<CanvasGroup>();
			if (group == null)
			{
				group = counter.gameObject.AddComponent<CanvasGroup>();
			}
			// Staggers the fades by counter index. For example, the third counter (num 2) starts
			// after 0.4 s.
			group.DOFade(1, 1.5f).SetEase(Ease.OutBack).SetDelay(0.2f * num);
			num++;
		}
	}
}
