/*
 * Chooses the CanvasScaler's width-or-height match from the screen aspect ratio at Start;
 * UpdateCanvas reapplies it.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Needs to compliment CanvasScaler
/// </summary>
[RequireComponent(typeof(CanvasScaler))]
public class CanvasMatchScreen : MonoBehaviour
{
	public bool invert;

	void Start()
	{
		// Example: at 1920x1080 the ratio is 1.78, above the threshold, so the scaler matches
		// height (1), or width (0) when inverted.
		GetComponent<CanvasScaler>().matchWidthOrHeight = (float)Screen.width / Screen.height > 1.7066667f ? invert ? 0f : 1f : invert ? 1f : 0f;
	}

	public void UpdateCanvas()
	{
		Start();
	}
}
