/*
 * Maps each physical tile colour to a fixed RGB tint.
 */
using UnityEngine;

public static class RealColors {
	public static Color Get(ItemColor color) {
		switch (color) {
			case ItemColor.Red: return new Color(1f, 0.11f, 0.11f);
			case ItemColor.Green: return new Color(0.16f, 0.91f, 0.18f);
			case ItemColor.Blue: return new Color(0.16f, 0.63f, 1f);
			case ItemColor.Yellow: return new Color(0.99f, 0.82f, 0.16f);
			case ItemColor.Purple: return new Color(0.82f, 0.16f, 1f);
			case ItemColor.Cyan: return new Color(0.4f, 0.84f, 0.93f);
		}
		// Unknown and any value of 100 or more get white.
		return Color.white;
	}
}
