/// <summary>
/// Level extension entry: the ILevelExtension prefab to create.
/// </summary>
public class ExtensionInfo {
	public ILevelExtension prefab;
}
