using UnityEngine;

/// <summary>
/// An optional add-on of a level, made when the board is built.
/// </summary>
public abstract class ILevelExtension : MonoBehaviour {
	public ExtensionInfo info { get; set; }

	public abstract void Setup(ExtensionInfo info);
}
