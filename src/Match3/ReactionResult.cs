/// <summary>
/// Any value a reaction yields makes LevelRule.Resolving rerun Gravity before going on.
/// </summary>
public enum ReactionResult {
	Gravity
}
