/// <summary>
/// Deep level goal: its direction and a change of deep index.
/// </summary>
public interface IDeepLevelGoal {
	DeepLevelDirection GetDirection();
	int ChangeDeepIndex();
}
