using UnityEngine;

/// <summary>
/// A booster of the level: its item, its names and its icon.
/// </summary>
public abstract class IBooster : ILiveContent {
	public AmuletID itemID;
	public bool localized;
	public string title;
	public string description;
	public Sprite icon;
}
