/*
 * Hides the dropdown whenever the left mouse button is held outside this active object's rect,
 * checked every frame against the main camera.
 */
using UnityEngine;
using TMPro;

public class AutoHideDropdownIfClickOutside : MonoBehaviour
{
	public TMP_Dropdown dropdown;
	
	void Update()
	{
		if (Input.GetMouseButton(0) && gameObject.activeSelf && !RectTransformUtility.RectangleContainsScreenPoint(GetComponent<RectTransform>(), Input.mousePosition, Singleton<Core>.Instance.cameraMain))
		{
			dropdown.Hide();
		}
	}
}
