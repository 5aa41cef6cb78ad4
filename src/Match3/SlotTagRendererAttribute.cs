using System;

/// <summary>
/// The tag a modifier shows on its slot in a level's text view.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class SlotTagRendererAttribute : Attribute {
	public SlotTagRendererAttribute(char tag, ConsoleColor foreground, ConsoleColor background, int order) {
	}
}
