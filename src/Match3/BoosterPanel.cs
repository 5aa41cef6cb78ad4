using UnityEngine;

/// <summary>
/// The in-level booster bar: a button for each in-level booster of the registry, named after its
/// item.
/// </summary>
public class BoosterPanel : MonoBehaviour {
	public BoosterButton buttonTemplate;

	void Start() {
		foreach (IMultipleUseBooster booster in Content.GetPrefabList<IMultipleUseBooster>()) {
			BoosterButton button = Instantiate(buttonTemplate, transform);
			button.name = booster.itemID.ToString();
			button.SetPrefab(booster);
		}
		buttonTemplate.gameObject.SetActive(false);
	}
}
