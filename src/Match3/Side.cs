/// <summary>
/// Straight and diagonal board directions; the lowercase names alias the straight four.
/// </summary>
public enum Side {
	Top,
	Bottom,
	Left,
	Right,
	TopLeft,
	TopRight,
	BottomLeft,
	BottomRight,
	Unknown,
	top = Top,
	bottom = Bottom,
	left = Left,
	right = Right
}
