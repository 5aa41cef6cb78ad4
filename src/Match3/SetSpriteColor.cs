using UnityEngine;

/// <summary>
/// Tints the sprite beside it with an item colour.
/// </summary>
public class SetSpriteColor : MonoBehaviour {
	public void SetColor(ItemColor color, bool immediate) {
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		if (spriteRenderer) spriteRenderer.color = RealColors.Get(color);
	}
}
