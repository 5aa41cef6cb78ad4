/// <summary>
/// Content set up from its level entry when the board is built, or by OnSetup when made during
/// play.
/// </summary>
public interface INeedToBeSetup {
	void OnSetup(Slot slot);
	void OnSetupByContentInfo(Slot slot, SlotContent info);
}
