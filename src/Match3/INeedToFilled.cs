using System.Collections;

/// <summary>
/// A collector that matched tiles fly into.
/// </summary>
public interface INeedToFilled {
	int Priority { get; set; }
	int MaxFill { get; set; }
	int CurrentFill { get; }
	bool CanFill(ISlotContent content);
	IEnumerator Fill(ISlotContent content);
	void SetCanvasSorting(int layerID, int order);
}
