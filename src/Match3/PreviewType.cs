/// <summary>
/// Names three preview kinds, Complete, Current and Target, with no behaviour here.
/// </summary>
public enum PreviewType {
	Complete,
	Current,
	Target
}
