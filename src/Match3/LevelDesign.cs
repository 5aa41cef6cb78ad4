using System.Collections.Generic;

/// <summary>
/// One level as its file describes it: board size, moves, colours, star scores, slots with their
/// pieces, goals.
/// </summary>
public class LevelDesign {
	public static LevelDesign selected;

	public int number;
	public int width;
	public int height;
	public int movesCount;
	public int colorCount;
	public bool sBoostersEnable = true;
	public bool mBoostersEnable = true;
	public int[] starScores = new int[3];
	public List<SlotSettings> slots = new List<SlotSettings>();
	public List<LevelGoalInfo> goals = new List<LevelGoalInfo>();
	public List<ExtensionInfo> extensions = new List<ExtensionInfo>();

	public int2 fieldSize {
		get { return new int2(width, height); }
	}
}
