/// <summary>
/// Tile colours. Unknown is the default of a fresh piece; values of 100 or more are special and keep
/// their own sprite.
/// </summary>
public enum ItemColor {
	Unknown,
	Red,
	Green,
	Blue,
	Yellow,
	Purple,
	Cyan
}
