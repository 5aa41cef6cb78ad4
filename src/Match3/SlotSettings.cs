/*
 * Level-file placement of one cell: its position and the pieces on it.
 */
using System.Collections.Generic;

public class SlotSettings {
	public int2 position;
	public List<SlotContent> content = new List<SlotContent>();
}
