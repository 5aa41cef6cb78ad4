using System;
using TMPro;
using UnityEngine;

/// <summary>
/// Shows a value of the session (the moves left, the score); every counter refreshes on RefreshAll.
/// </summary>
public class ItemCounter : MonoBehaviour {
	public enum Item {
		Moves,
		Score
	}

	public static event Action refresh = delegate { };

	public Item item;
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
		if (SessionInfo.current == null) return;
		valueText.text = (item == Item.Moves ? SessionInfo.current.movesCount : SessionInfo.current.score).ToString();
	}
}
