/*
 * Drives a two-state switch graphic from a Toggle. It applies the current state on start and again
 * on each value change, moving yellowButton and showing the matching on or off label.
 */
using Elvevan.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Elvevan.UI
{
  [RequireComponent(typeof(Toggle))]
  public class ToggleController : MonoBehaviour
  {
    public Toggle toggle;
    public GameObject yellowButton;
    public GameObject offText;
    public GameObject onText;
    // Start is called before the first frame update
    void Start()
    {
      if (toggle == null)
      {
        toggle = GetComponent<Toggle>();
      }
      // Sets the visuals for the starting value before listening, since only later changes raise
      // onValueChanged.
      GetComponent<ToggleController>().handleToggle(toggle.isOn);
      toggle.onValueChanged.AddListener(handleToggle);
    }

    public void handleToggle(bool isOn)
    {
      float toggleWidth = GetComponent<RectTransform>().sizeDelta.x;
      float yellowButtonWidth = yellowButton.GetComponent<RectTransform>().sizeDelta.x;
      if (!isOn)
      {
        yellowButton.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        offText.SetActive(true);
        onText.SetActive(false);
      }
      else
      {
        // Shifts offsetMin.x by toggle width minus button width, e.g. 120 − 50 = 70.
        yellowButton.GetComponent<RectTransform>().offsetMin = new Vector2(toggleWidth - yellowButtonWidth, 0);
        offText.SetActive(false);
        onText.SetActive(true);
      }

    }

  }
}
