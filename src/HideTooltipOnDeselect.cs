/*
 * Logs a message when the UI event system deselects this object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class HideTooltipOnDeselect : MonoBehaviour, IDeselectHandler
{
	public void OnDeselect(BaseEventData data)
	{
		Debug.Log("Deselected");
	}
}
