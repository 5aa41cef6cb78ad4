using UnityEngine;

/// <summary>
/// A panel of the match-3 UI that pages show and hide. uiAnimation counts the panels that are
/// animating; the plain panels here switch at once.
/// </summary>
public class CPanel : MonoBehaviour {
	public static int uiAnimation = 0;

	public void SetVisible(bool visible) {
		gameObject.SetActive(visible);
	}
}
