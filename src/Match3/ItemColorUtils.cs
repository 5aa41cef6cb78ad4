/// <summary>
/// IsPhysicalColor holds for a colour that is not Unknown and is below 100, so Red through Cyan
/// qualify.
/// </summary>
public static class ItemColorUtils {
	public static bool IsPhysicalColor(this ItemColor color) {
		return color != ItemColor.Unknown && (int) color < 100;
	}
}
