/*
 * Displays one decor category as stacks of sprite renderers. Each position in the data row gets a
 * shadow and a decor sprite, and optional glowing line sprites mark a category that can still be
 * bought. SetData picks the row for the category and variant, Init grows the renderer lists to the
 * row's position counts, and UpdateView fills them with sprites, positions, sorting orders and
 * touch handlers, so they are called in that order. Touching a line or a sprite raises
 * DecorItemTouch with the category index.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class DecorItemsController : MonoBehaviour {
	/// <summary>
	/// Represent the variant of the decoration.<para>
	/// This, along with category variable, will define which sprite will be displayed.
	/// </para>
	/// </summary>
	private DecorDataRow decorData;
	public delegate void DecorItemTouchEvent(GameObject GO, int category);
	public DecorItemTouchEvent DecorItemTouch;

	int category;
	int variant;
	bool IsInitialized;
	List<SpriteRenderer> decorSpriteRenderers = new List<SpriteRenderer>();
	List<SpriteRenderer> shadowSpriteRenderers = new List<SpriteRenderer>();
	List<SpriteRenderer> lineSpriteRenderers = new List<SpriteRenderer>();

	public string CategoryName
	{
		get
		{
			return decorData._Category;
		}
	}

	public void SetData(int category, int variant) {
		this.category = category;
		this.variant = variant;

		// Find returns null when no row has this category and variant. Init and UpdateView then
		// fall back to the category's first row for sizing and lines, and the sprite pass is
		// skipped.
		decorData = DecorData.Instance.Data[SaveManager.playerData.publicData.currentRoom].Find(x => x._CategoryIdx == category && x._VariantIdx == variant);
	}

	public void HideLine()
	{
		for (int i = 0; i < lineSpriteRenderers.Count; i++)
		{
			lineSpriteRenderers[i].gameObject.SetActive(false);
		}
	}

	public void ShowLine() {
		for (int i = 0; i < lineSpriteRenderers.Count; i++)
		{
			if (Core.Instance.decorManager.IsCategoryUnlocked(SaveManager.playerData.publicData.currentRoom, category) && !Core.Instance.decorManager.IsOwned(SaveManager.playerData.publicData.currentRoom, category) && !Core.Instance.decorManager.IsDecorHasDefault(SaveManager.playerData.publicData.currentRoom, category))
			{
				lineSpriteRenderers[i].gameObject.SetActive(true);
			}
		}
	}

	public void UpdateView() {
		int currRoom = SaveManager.playerData.publicData.currentRoom;

		// Lines appear only for a category that is unlocked, not owned and has no default;
		// ShowLine applies the same test.
		if (Core.Instance.decorManager.IsCategoryUnlocked(currRoom, category) && !Core.Instance.decorManager.IsOwned(currRoom, category) && !Core.Instance.decorManager.IsDecorHasDefault(SaveManager.playerData.publicData.currentRoom, category)) {
			DecorDataRow decorDataToUse = decorData ?? DecorData.Instance.Data[currRoom].Find(x => x._CategoryIdx == category);

			for (int i = 0; i < decorDataToUse._LinePosition.Count; i++) {
				// Line positions are set in world space, while shadows and sprites use
				// localPosition relative to this object.
				lineSpriteRenderers[i].transform.position = decorDataToUse._LinePosition[i].ToVector2();

				// Each position reserves three sorting slots. With a sorting order of 4 the line
				// gets 12, the shadow 13 and the sprite 14, so the next position starts at 15 and
				// draws above all three.
				lineSpriteRenderers[i].sortingOrder = decorDataToUse._SortingOrder[i] * 3;

				lineSpriteRenderers[i].gameObject.SetActive(true);

				PointerEventDispatcher pointer = lineSpriteRenderers[i].GetComponent<PointerEventDispatcher>();
				if (pointer == null) {
					pointer = lineSpriteRenderers[i].gameObject.AddComponent<PointerEventDispatcher>();
				}

				// Assigning rather than adding replaces the handler on each UpdateView, so one
				// touch raises one event.
				pointer.PointerUp = (GO) => {
					if (DecorItemTouch != null) {
						DecorItemTouch(GO, category);
					}
				};
			}
		}

		if (decorData != null) {
			for (int i = 0; i < decorData._ShadowPosition.Count; i++) {
				string categoryPath = decorData._Category.ToLower().Replace(" ", "_");
				// Sprite names join the category, the variant and, when each position has its own
				// art, the position index. For example, "Side Table" variant 2 at position 1 gives
				// "side_table_2_1", and the shadow adds "_shadow".
				string path = categoryPath + "_" + decorData._VariantIdx;
				if(decorData._DifferentSprite) {
					path += "_" + i;
				}
				path += "_shadow";

				shadowSpriteRenderers[i].sprite = GetDecorSprite(categoryPath, path);
				shadowSpriteRenderers[i].transform.localPosition = decorData._ShadowPosition[i].ToVector2();

				shadowSpriteRenderers[i].sortingOrder = decorData._SortingOrder[i] * 3 + 1;

				shadowSpriteRenderers[i].gameObject.SetActive(true);
			}

			for (int i = 0; i < decorData._Position.Count; i++) {
				string categoryPath = decorData._Category.ToLower().Replace(" ", "_");
				string path = categoryPath + "_" + decorData._VariantIdx;
				if(decorData._DifferentSprite) {
					path += "_" + i;
				}

				decorSpriteRenderers[i].sprite = GetDecorSprite(categoryPath, path);
				decorSpriteRenderers[i].transform.localPosition = decorData._Position[i].ToVector2();

				decorSpriteRenderers[i].sortingOrder = decorData._SortingOrder[i] * 3 + 2;

				decorSpriteRenderers[i].gameObject.SetActive(true);

				PointerEventDispatcher pointer = decorSpriteRenderers[i].GetComponent<PointerEventDispatcher>();
				if (pointer == null) {
					pointer = decorSpriteRenderers[i].gameObject.AddComponent<PointerEventDispatcher>();
				}

				pointer.PointerUp = (GO) => {
					if (DecorItemTouch != null) {
						DecorItemTouch(GO, category);
					}
				};

				PolygonCollider2D poly = decorSpriteRenderers[i].GetComponent<PolygonCollider2D>();
				if(poly != null) {
					DestroyImmediate(poly);
				}

				// The collider is added after the sprite is set so its outline follows the current
				// sprite. The old one is removed immediately so only one collider stays on the
				// object.
				decorSpriteRenderers[i].gameObject.AddComponent<PolygonCollider2D>();
			}
		}
	}

	public void Init() {
		DecorSceneController sceneController = GameObject.FindGameObjectWithTag("GameController").GetComponent<DecorSceneController>();

		DecorDataRow decorDataToUse = decorData ?? DecorData.Instance.Data[SaveManager.playerData.publicData.currentRoom].Find(x => x._CategoryIdx == category);
		string lower = decorDataToUse._Category.ToLower().Replace(" ", "_");
		string path = lower + "_" + decorDataToUse._VariantIdx;

		// These lists only grow. A variant with fewer positions reuses the first renderers and
		// leaves the extras for HideDecors to switch off.
		while (shadowSpriteRenderers.Count < decorDataToUse._ShadowPosition.Count) {
			string pathShadowSprite = path;

			if (decorDataToUse._DifferentSprite)
			{
				pathShadowSprite += "_" + shadowSpriteRenderers.Count;
			}

			pathShadowSprite += "_shadow";
			GameObject shadowSprite = new GameObject(lower + "_shadow_" + shadowSpriteRenderers.Count);

			shadowSprite.transform.SetParent(transform);
			SpriteRenderer spriteRenderer = shadowSprite.AddComponent<SpriteRenderer>();
			shadowSpriteRenderers.Add(spriteRenderer);
		}

		while (decorSpriteRenderers.Count < decorDataToUse._Position.Count) {
			string pathDecorSprite = path;

			if (decorDataToUse._DifferentSprite) {
				pathDecorSprite += "_" + decorSpriteRenderers.Count;
			}

			GameObject decorSprite = new GameObject(lower + "_" + decorSpriteRenderers.Count);


			decorSprite.transform.SetParent(transform);
			SpriteRenderer spriteRenderer = decorSprite.AddComponent<SpriteRenderer>();
			decorSpriteRenderers.Add(spriteRenderer);
		}

		Shader spriteShader = Shader.Find("Sprites/Default");

		// Line renderers are built only for categories without a default, so ShowLine and
		// UpdateView find none for such categories.
		if(!Core.Instance.decorManager.IsDecorHasDefault(SaveManager.playerData.publicData.currentRoom, category)) {
			while(lineSpriteRenderers.Count < decorDataToUse._LinePosition.Count) {
				string pathLineSprite = lower;
				if (decorDataToUse._DifferentSprite)
				{
					// A per-index suffix is added only when there are several line positions; a
					// single line uses the plain category name plus "_line".
					pathLineSprite += decorDataToUse._LinePosition.Count > 1 ? ("_" + lineSpriteRenderers.Count) : string.Empty;
				}
				pathLineSprite += "_line";

				Debug.Log(pathLineSprite);

				SpriteRenderer lineSprite;
				// Rooms from 3 upward load the line prefab from the scene's asset bundle and reset
				// its shader to the built-in sprite shader. Lower rooms load it from Resources
				// under a folder per room.
				if (SaveManager.playerData.publicData.currentRoom >= 3)
				{
					lineSprite = Instantiate(sceneController.decorResourceBundle.LoadAsset<GameObject>(pathLineSprite)).GetComponent<SpriteRenderer>();
					lineSprite.material.shader = spriteShader;
				}
				else
				{
					lineSprite = Instantiate(Resources.Load<SpriteRenderer>("DecorScene/decor_" + SaveManager.playerData.publicData.currentRoom + "_line/" + pathLineSprite));
				}


				lineSprite.transform.SetParent(transform);
				lineSpriteRenderers.Add(lineSprite);

				// Lines start hidden, and UpdateView turns them on when the category qualifies.
				lineSprite.gameObject.SetActive(false);
			}
		}
	}

	public void HideDecors() {
		for (int i = 0; i < transform.childCount; i++) {
			transform.GetChild(i).gameObject.SetActive(false);
		}
	}

	Sprite GetDecorSprite(string categoryName, string spriteName) {
		DecorSceneController sceneController = GameObject.FindGameObjectWithTag("GameController").GetComponent<DecorSceneController>();

		// The scene atlas is checked first; otherwise the sprite loads from Resources under
		// DecorScene/decor_<room>/<category>/<name>.
		if (sceneController.decorSceneAtlas.ContainsKey(spriteName))
		{
			return sceneController.decorSceneAtlas[spriteName];
		}
		else {
			string path = "DecorScene/decor_" + SaveManager.playerData.publicData.currentRoom + "/" + categoryName + "/" + spriteName;
			return Resources.Load<Sprite>(path);
		}
	}

	public Vector3 GetSpritePosition() {
		// Uses the first decor renderer in world coordinates, so Init must have created at least
		// one renderer.
		Vector3 pos = decorSpriteRenderers[0].transform.position;
		return pos;
	}

	public void TweenFadeAnimation() {
		foreach(SpriteRenderer item in decorSpriteRenderers) {
			// Killing existing tweens first lets a repeat start cleanly from zero alpha. Each
			// renderer is then reset to white and fades in over 1.2 seconds.
			DOTween.Kill(item);

			item.color = new Color(1, 1, 1, 0);
			item.DOFade(1, 1.2f);
		}
		foreach(SpriteRenderer item in shadowSpriteRenderers) {
			DOTween.Kill(item);

			item.color = new Color(1, 1, 1, 0);
			item.DOFade(1, 1.2f);
		}
	}

	public void TweenScaleAnimation() {
		foreach(SpriteRenderer item in decorSpriteRenderers) {
			DOTween.Kill(item.transform);

			// Squashes each sprite to 90 percent height, then bounces it back to full size over
			// half a second.
			item.transform.localScale = new Vector3(1, 0.9f, 1);
			item.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBounce);
		}
	}
}
