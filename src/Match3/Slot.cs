/*
 * Tracks every board cell in static maps keyed by position, and links each cell to its neighbours
 * once all cells exist. InitializeAll must run after every slot is in all: it builds each slot's
 * SideMap from the offset table, marks the slot active and sets generator. Hits and taps go
 * through the current content, so a block is hit before the chip under it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// One board cell ("Slot_XxY"). It holds a chip, a block over it and any modifiers; a multi-slot
/// chip is held by every cell it covers. Hits go to the block first.
/// </summary>
public class Slot : MonoBehaviour {
	public static Dictionary<int2, Slot> all = new Dictionary<int2, Slot>();
	public static Dictionary<int2, Slot> allActive = new Dictionary<int2, Slot>();

	/// <summary>
	/// Offsets count y upward, so Top adds 1 to y; a cell at (2,5) takes its TopLeft from (1,6).
	/// </summary>
	static readonly Dictionary<Side, int2> offsets = new Dictionary<Side, int2>() {
		{ Side.Top, new int2(0, 1) }, { Side.Bottom, new int2(0, -1) },
		{ Side.Left, new int2(-1, 0) }, { Side.Right, new int2(1, 0) },
		{ Side.TopLeft, new int2(-1, 1) }, { Side.TopRight, new int2(1, 1) },
		{ Side.BottomLeft, new int2(-1, -1) }, { Side.BottomRight, new int2(1, -1) }
	};

	public int2 position { get; set; }
	public int x { get { return position.x; } }
	public int y { get { return position.y; } }

	public IChip chip { get; set; }
	public IBlock block { get; set; }
	public List<ISlotModifier> modifiers = new List<ISlotModifier>();

	public bool gravity { get; set; } = true;
	public bool isActiveSlot { get; private set; }
	/// <summary>
	/// A generator is the top cell of its column: new chips enter the board there.
	/// </summary>
	public bool generator { get; private set; }
	public SideMap nearSlot { get; private set; } = new SideMap();

	public Slot this[Side side] {
		get { return nearSlot[side]; }
	}

	public ItemColor color {
		get { return chip && chip.colored != null ? chip.colored.color : ItemColor.Unknown; }
	}

	public static void InitializeAll() {
		// allActive starts as a copy, so removing a slot from it leaves all unchanged.
		allActive = new Dictionary<int2, Slot>(all);
		foreach (Slot slot in all.Values) {
			slot.nearSlot = new SideMap();
			foreach (var offset in offsets) {
				Slot near = all.Get(slot.position + offset.Value);
				if (near) slot.nearSlot.Add(offset.Key, near);
			}
			slot.isActiveSlot = true;
			// Any cell with no slot directly above is a generator, so a gap in a column makes the
			// cell below the gap one too.
			slot.generator = slot.nearSlot[Side.Top] == null;
		}
	}

	public ISlotContent GetCurrentContent() {
		if (block) return block;
		return chip;
	}

	public IEnumerable<ISlotContent> Content() {
		foreach (var modifier in modifiers)
			if (modifier) yield return modifier;
		if (chip) yield return chip;
		if (block) yield return block;
	}

	public void AttachContent(ISlotContent content) {
		if (content is IChip) chip = (IChip) content;
		else if (content is IBlock) block = (IBlock) content;
		else if (content is ISlotModifier) modifiers.Add((ISlotModifier) content);
		content.slot = this;
		// Each covered slot gets this same chip, so one chip can be reached through several slots.
		if (content is IMultiSlot)
			foreach (Slot covered in ((IMultiSlot) content).GetFilledSlot(this))
				if (covered) covered.chip = (IChip) content;
	}

	public bool CheckModifier(Func<ISlotModifier, bool> predicate) {
		return modifiers.Any(x => x && predicate(x));
	}

	public int Hit(HitReason reason) {
		ISlotContent content = GetCurrentContent();
		// An empty cell scores 0.
		return content ? content.Hit(reason) : 0;
	}

	void OnMouseDown() {
		if (ControlAssistant.main) ControlAssistant.main.Tap(this);
	}

	public int HitAndScore(HitReason reason = HitReason.Unknown) {
		int score = Hit(reason);
		if (SessionInfo.current != null) SessionInfo.current.AddScorePoint(score);
		return score;
	}
}
