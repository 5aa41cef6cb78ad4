using System;
using TMPro;
using UnityEngine;

/// <summary>
/// Shows the moves left in the session; every counter refreshes on RefreshAll.
/// </summary>
public class ItemCounter : MonoBehaviour {
	public static event Action refresh = delegate { };

	public TextMeshProUGUI valueText;

	public static void RefreshAll() {
		refresh();
	}

	void OnEnable() {
		refresh += Refresh;
		Refresh();
	}

	void OnDisable() {
		refresh -= Refresh;
	}

	void Refresh() {
		if (SessionInfo.current != null) valueText.text = SessionInfo.current.movesCount.ToString();
	}
}
