using System;

/// <summary>
/// Marks a field that refers to a prefab of the content registry.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class ContentSelectorAttribute : Attribute {
	public ContentSelectorAttribute() {
	}

	public ContentSelectorAttribute(Type type) {
	}
}
