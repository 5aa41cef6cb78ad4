/// <summary>
/// Match reactions run only after a move that matched; Move reactions run after every move.
/// </summary>
public enum ReactionType {
	Match,
	Move
}
