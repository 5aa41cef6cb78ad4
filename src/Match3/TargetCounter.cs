using TMPro;
using UnityEngine;

/// <summary>
/// A goal's counter on the target panel: the number left, or done.
/// </summary>
public class TargetCounter : MonoBehaviour {
	public TextMeshProUGUI valueText;
	public GameObject nodeTarget;
	public bool complete { get; private set; }
	ILevelGoal goal;

	public void SetGoal(ILevelGoal goal) {
		this.goal = goal;
	}

	public void ShowValue(string value) {
		complete = false;
		valueText.text = value;
	}

	public void Complete() {
		complete = true;
		valueText.text = "0";
	}
}
