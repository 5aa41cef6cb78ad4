/// <summary>
/// The rule's phase: Wait takes taps, Matching resolves the board, and Bonus follows a win.
/// </summary>
public enum PlayingMode {
	Wait,
	Matching,
	Bonus
}
