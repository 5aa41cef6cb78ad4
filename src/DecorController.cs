/*
 * Builds and drives the decor shown in the current room. InitDecors makes or reuses one child
 * object per category, named from the category text lowercased with spaces turned into
 * underscores. It gives each child a DecorItemsController and records it in a map keyed by
 * category index. UpdateView then loads the variant in use into each controller and subscribes to
 * its touch event. The other methods work through that map, so InitDecors must run first. Touches
 * are forwarded to the shop unless the scene is in observing mode.
 */
using System.Collections.Generic;
using UnityEngine;

public class DecorController : MonoBehaviour {
	DecorSceneController sceneController;
	public DecorShopManager decorShopManager;

	/// <summary>
	/// Key -> category idx
	/// </summary>
	public Dictionary<int, DecorItemsController> categoryIdxSpriteRenderersMap = new Dictionary<int, DecorItemsController>();

	void Awake() {

	}

	void OnDecorItemTouch(GameObject GO, int category) {
		//if user is in observing mode, ignore the touch function
		if(sceneController.observing) {
			return;
		}

		//User's touching the category
		decorShopManager.OnDecorShopItemClick(category);
	}

	public void InitDecors(DecorSceneController controller) {
		sceneController = controller;

		//Iterate through room's unlocked decor category idx
		for(int i = 0; i < SaveManager.playerData.privateData.decorItemLevel[SaveManager.playerData.publicData.currentRoom].Count; i++) {
			// Each index into the room's saved decor level list is treated as a category index, so
			// index 0 uses the rows whose _CategoryIdx is 0. Every such index needs at least one
			// data row, because the first row supplies the child's name.
			int variant = Core.Instance.decorManager.GetVariantInUse(i);
			var category = DecorData.Instance.Data[SaveManager.playerData.publicData.currentRoom].FindAll(x => x._CategoryIdx == i);
			//Name of the object
			string lower = category[0]._Category.ToLower().Replace(" ", "_");

			//Find if we already have this object
			Transform childTrans = transform.Find(lower);
			GameObject go;
			if(childTrans != null) {
				//Destroy anything inside its child
				go = childTrans.gameObject;
				foreach(Transform item in go.transform) {
					// The old children are removed so the new controller can rebuild shadows,
					// sprites and lines from empty lists.
					Destroy(item.gameObject);
				}
				DecorItemsController oldItems = go.GetComponent<DecorItemsController>();
				if(oldItems != null) {
					// DestroyImmediate is used rather than Destroy so the GetComponent call below
					// finds nothing and adds a fresh controller. A deferred Destroy would leave
					// the old controller visible to GetComponent during this frame.
					DestroyImmediate(oldItems);
				}
			}
			else {
				//Create the gameobject
				go = new GameObject(lower);
				go.transform.SetParent(transform);
			}

			go.transform.localPosition = Vector2.zero;

			//Get in and add DecorItemsController
			DecorItemsController items = go.GetComponent<DecorItemsController>();
			if(items == null) {
				items = go.AddComponent<DecorItemsController>();
			}

			//add this so we can know what category this item belongs to
			if(!categoryIdxSpriteRenderersMap.ContainsKey(category[0]._CategoryIdx)) {
				categoryIdxSpriteRenderersMap.Add(category[0]._CategoryIdx, items);
			}
			else {
				// On a re-run the entry is pointed at the new controller, since the old one was
				// destroyed above.
				categoryIdxSpriteRenderersMap[category[0]._CategoryIdx] = items;
			}
		}
		UpdateView();
	}

	public void UpdateView() {
		foreach(int category in categoryIdxSpriteRenderersMap.Keys) {
			categoryIdxSpriteRenderersMap[category].SetData(category, Core.Instance.decorManager.GetVariantInUse(category));
			categoryIdxSpriteRenderersMap[category].Init();
			categoryIdxSpriteRenderersMap[category].UpdateView();

			categoryIdxSpriteRenderersMap[category].gameObject.SetActive(true);

			// Removing before adding keeps one subscription per controller when UpdateView runs
			// more than once on the same controller.
			categoryIdxSpriteRenderersMap[category].DecorItemTouch -= OnDecorItemTouch;
			categoryIdxSpriteRenderersMap[category].DecorItemTouch += OnDecorItemTouch;
		}
	}

	//animations
	public void AnimateBoughtDecor(int category) {
		List<DecorDataRow> categoryList = DecorData.Instance.Data[SaveManager.playerData.publicData.currentRoom].FindAll(x => x._CategoryIdx == category);
		string decorCategory = categoryList[0]._Category.ToLower().Replace(" ", "_");
		// Wall and floor skip the fade, but every category gets the bought effect at its first
		// sprite's world position.
		if(decorCategory != "wall" && decorCategory != "floor") {
			categoryIdxSpriteRenderersMap[category].TweenFadeAnimation();
		}

		DecorBoughtEffect.Instance.Show(categoryIdxSpriteRenderersMap[category].GetSpritePosition());
	}

	public void ChangeDecorsToDefault() {
		foreach(int category in categoryIdxSpriteRenderersMap.Keys) {
			// Categories that have a default show variant 0; categories without one are hidden
			// entirely.
			if(Core.Instance.decorManager.IsDecorHasDefault(SaveManager.playerData.publicData.currentRoom, category)) {
				categoryIdxSpriteRenderersMap[category].SetData(category, 0);
				categoryIdxSpriteRenderersMap[category].Init();
				categoryIdxSpriteRenderersMap[category].UpdateView();

				categoryIdxSpriteRenderersMap[category].gameObject.SetActive(true);
			}
			else {
				categoryIdxSpriteRenderersMap[category].gameObject.SetActive(false);
			}
		}
	}

	public void HideAllGlowingDecorLines() {
		foreach (int category in categoryIdxSpriteRenderersMap.Keys)
		{
			categoryIdxSpriteRenderersMap[category].HideLine();
		}
	}

	public void ShowAllGlowingDecorLines()
	{
		foreach (int category in categoryIdxSpriteRenderersMap.Keys)
		{
			categoryIdxSpriteRenderersMap[category].ShowLine();
		}
	}

	public void ChangeDecor(int category, int variant, bool withAnim = false) {
		// Hiding every child first clears renderers left active by a variant with more positions
		// than the new one, because UpdateView only sets the first N renderers.
		HideDecor(category);

		categoryIdxSpriteRenderersMap[category].SetData(category, variant);
		categoryIdxSpriteRenderersMap[category].Init();
		categoryIdxSpriteRenderersMap[category].UpdateView();

		//so we just changed the decor variant to this one
		if(withAnim) {
			SoundManager.PlaySFX("choose_decor");

			List<DecorDataRow> decorDataList = DecorData.Instance.Data[SaveManager.playerData.publicData.currentRoom].FindAll(x => x._CategoryIdx == category);
			// Whether to bounce is decided by the category's first data row, not by the chosen
			// variant's row.
			if(decorDataList[0]._ScaleAnimation) {
				categoryIdxSpriteRenderersMap[category].TweenScaleAnimation();
            }
		}
	}

	public void HideDecor(int category) {
		if(categoryIdxSpriteRenderersMap.ContainsKey(category)) {
			categoryIdxSpriteRenderersMap[category].HideDecors();
		}
	}

	public DecorController Clone() {
		DecorController clone = Instantiate(this, transform.parent);

		foreach(int category in categoryIdxSpriteRenderersMap.Keys) {
			string catName = categoryIdxSpriteRenderersMap[category].CategoryName.ToLower().Replace(" ", "_");
			// The clone's map is filled by finding the clone's own child with the same name, so
			// its entries point at the clone's children rather than at this object's.
			clone.categoryIdxSpriteRenderersMap.Add(category, clone.transform.Find(catName).GetComponent<DecorItemsController>());
		}

		clone.sceneController = sceneController;
		clone.decorShopManager = decorShopManager;

		return clone;
	}
}
