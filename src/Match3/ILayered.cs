/// <summary>
/// Content with layers: a hit peels one layer off until the last, which destroys it.
/// </summary>
public interface ILayered {
	int layer { get; set; }
	bool hiddenLayer { get; set; }
	int destroyLayerReward { get; }
	int GetLayerCount();
	void OnChangeLayer(int newLayer);
}
