using System.Collections.Generic;

/// <summary>
/// A chip covering several cells; every covered slot holds it as its chip.
/// </summary>
public interface IMultiSlot {
	List<Slot> GetFilledSlot(Slot targetSlot = null);
	Dictionary<Side, int> GetFilledSide();
	bool CanChangeLayer();
	bool CountAsASlot();
}
