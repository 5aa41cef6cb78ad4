/// <summary>
/// Four board directions, held through the Direction property of IDirection.
/// </summary>
public enum Direction {
	Top,
	Bottom,
	Left,
	Right
}
