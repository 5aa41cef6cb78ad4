using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The match-3 UI pages: showing a page shows its panels and hides every other panel.
/// </summary>
public class UIAssistant : MonoBehaviourAssistant<UIAssistant> {
	[Serializable]
	public class Page {
		public string name;
		public List<CPanel> panels = new List<CPanel>();
		public List<string> tags = new List<string>();

		public bool HasTag(string tag) {
			return tags.Contains(tag);
		}
	}

	public static event Action<Page> onShowPage = delegate { };

	public List<Page> pages = new List<Page>();
	Page currentPage;
	Page previousPage;

	IEnumerable<CPanel> AllPanels() {
		return pages.SelectMany(x => x.panels).Where(x => x).Distinct();
	}

	public void ShowPage(string name) {
		Page page = pages.Find(x => x.name == name);
		if (page == null) return;
		if (page != currentPage) previousPage = currentPage;
		currentPage = page;
		foreach (CPanel panel in AllPanels())
			panel.SetVisible(page.panels.Contains(panel));
		onShowPage(page);
	}

	public void ShowPreviousPage() {
		if (previousPage != null) ShowPage(previousPage.name);
	}

	/// <summary>
	/// Hides the panels of the named page and keeps the others as they are.
	/// </summary>
	public void SetPanelVisible(string name) {
		Page page = pages.Find(x => x.name == name);
		if (page != null)
			foreach (CPanel panel in page.panels)
				if (panel) panel.SetVisible(false);
	}

	public void HideAll() {
		foreach (CPanel panel in AllPanels())
			panel.SetVisible(false);
	}
}
