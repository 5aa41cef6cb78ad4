using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// One play of a level: its design, its rule instance, moves, score, colours and goals.
/// </summary>
public class SessionInfo {
	public static SessionInfo current;

	static readonly ItemColor[] physicalColors = {
		ItemColor.Red, ItemColor.Green, ItemColor.Blue, ItemColor.Yellow, ItemColor.Purple, ItemColor.Cyan
	};

	public LevelDesign design;
	public LevelRule rule;
	public bool isPlaying { get; set; }
	public bool bonusSkipped;
	public bool boosterSelected;
	public IBooster mBooster;
	public int playOnCount;
	public bool alreadyWatchAdsForMoves;
	public int deepIndex;
	public int movesCount;
	public int score;
	/// <summary>
	/// The level's colours and the colour each is shown as in this session: the first colorCount
	/// colours, each as itself.
	/// </summary>
	public Dictionary<ItemColor, ItemColor> colorMask = new Dictionary<ItemColor, ItemColor>();
	List<ILevelGoal> goals;

	public LevelDesign settings {
		get { return design; }
	}

	public SessionInfo(LevelDesign design) {
		this.design = design;
		movesCount = design.movesCount;
		foreach (ItemColor color in physicalColors.Take(Mathf.Clamp(design.colorCount, 1, physicalColors.Length)))
			colorMask.Add(color, color);
		rule = Content.Emit(Content.GetPrefab<LevelRule>());
	}

	/// <summary>
	/// The goals are made from the design on first use, before any piece can be collected.
	/// </summary>
	public IEnumerable<ILevelGoal> GetGoals() {
		if (goals == null) {
			goals = new List<ILevelGoal>();
			foreach (LevelGoalInfo info in design.goals) {
				ILevelGoal goal = Content.GetItem<ILevelGoal>(info.name);
				goal.SetInfo(info, this);
				goals.Add(goal);
			}
		}
		return goals;
	}

	public bool IsCompleteTarget() {
		return GetGoals().All(x => x.IsComplete());
	}

	public int ChipCompleteTargetLeft<T>() where T : ISlotContent {
		return GetGoals().Where(x => TargetOf(x) is T).Sum(x => x.GetCurrentTargetLeft());
	}

	static ISlotContent TargetOf(ILevelGoal goal) {
		if (goal is SpongeBubbleGoal) return ((SpongeBubbleGoal) goal).target;
		if (goal is CollectionGoal) return ((CollectionGoal) goal).target;
		return null;
	}

	public void AddMoves(int count) {
		movesCount += count;
		ItemCounter.RefreshAll();
	}

	public void AddScorePoint(int points) {
		score += points;
		ItemCounter.RefreshAll();
	}

	public void ReachTheThiedStar() {
		AddScorePoint(Mathf.Max(0, design.starScores[2] - score));
	}

	public static void RemoveSavedSession() {
	}
}
