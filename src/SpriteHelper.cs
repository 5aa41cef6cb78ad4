/*
 * Recolors a chip's sprite by swapping the color prefix in its sprite name and looking it up in
 * the session's sprite table, keeping an optional child glow one sorting step below it.
 */
using UnityEngine;
using Yurowm.GameCore;

public class SpriteHelper : MonoBehaviour
{
	public SpriteRenderer renderer;

	BombGlowAnim bombGlow;

	void Awake()
	{
		renderer = GetComponent<SpriteRenderer>();
	}

	void OnEnable()
	{
		// Once a glow is found, later enables skip this; if none is found, each enable searches
		// again.
		if (bombGlow)
			return;
		
		bombGlow = GetComponentInChildren<BombGlowAnim>(true);
		SetSorting(renderer.sortingOrder);
	}

	/// <summary>
	/// Set token sprite texture
	/// </summary>
	public void SetTexture(ISlotContent slot, Sprite texture)
	{
		if(slot.colored == null)
			return;
		
		// Color values of 100 or more leave the sprite unchanged.
		if((int)slot.colored.color >= 100)
			return;
		
		string colorName = slot.colored.color.ToString().ToLower();

		if (texture == null)
		{
			if(slot is SimpleChip)
				renderer.sprite = MonoBehaviourAssistant<SessionAssistant>.main.allSprite[colorName + "_tile"];
			return;
		}
		
		string textureName = texture.name;
		string[] texturePath = textureName.Split('_');
		// For example, texture "red_bomb" with a Blue color becomes "blue_bomb".
		texturePath[0] = colorName;
		textureName = string.Join("_", texturePath);
		
		
		renderer.sprite = MonoBehaviourAssistant<SessionAssistant>.main.allSprite[textureName];
	}

	public void SetSorting(int value)
	{
		renderer.sortingOrder = value;
		// The glow gets value minus one, so order 5 puts the glow at 4, behind the sprite.
		if(bombGlow)
			bombGlow.UpdateSorting(value - 1);
	}
}
