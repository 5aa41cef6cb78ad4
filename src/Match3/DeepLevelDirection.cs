/// <summary>
/// Direction of a deep level; Down is the only value.
/// </summary>
public enum DeepLevelDirection {
	Down
}
