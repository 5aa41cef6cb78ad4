using System;
using System.Collections.Generic;

/// <summary>
/// The developer panel's actions, by title.
/// </summary>
public static class DebugPanel {
	public static Dictionary<string, Action> delegates = new Dictionary<string, Action>();

	public static void AddDelegate(string title, Action action) {
		delegates[title] = action;
	}
}
