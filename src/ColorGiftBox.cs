/*
 * An obstacle that takes a hit when a matched simple chip of its color is destroyed in or beside
 * its slot. It ignores its own destruction, gift boxes, and any event that arrives while it is
 * already destroying. Setup keeps an existing physical color and otherwise repaints from the
 * session's color mask. Nothing is serialized. GenerationCondition lets new boxes spawn only while
 * fewer are on the board than remain in the completion target.
 */
using UnityEngine;
using System.Collections;
using Yurowm.GameCore;
using System;
using System.Collections.Generic;
using System.Xml.Linq;

public class ColorGiftBox : IChip, IDestroyable, IColored, INeedToBeSetup, IGeneratedWithProbability, IGeneratedWithCondition
{
    ItemColor _color;
	public ItemColor color {
		get {
			return _color;
		}
		set {
			_color = value;
		}
	}

	public override void Initialize ()
	{
		base.Initialize ();
		Project.onSlotContentPrepareToDestroy.AddListener (OnChipDestroyed);
	}

	public override void OnKill ()
	{
		Project.onSlotContentPrepareToDestroy.RemoveListener (OnChipDestroyed);
	}
	public bool canDestroy
	{
		get
		{
			return true;
		}
	}

	public int destroyReward {
		get {
			return 1;
		}
	}
	
	public IEnumerator Destroying() {
		sound.Play ("Destroying");
		yield return animator.PlayAndWait ("Destroying");
	}
	
	void OnChipDestroyed(ISlotContent content) {
		// Without this check, a chain of destructions could hit a box that is already being
		// removed.
		if (destroying)
			return;
		if (content == this)
			return;
		if (content.hitReason != HitReason.Matching)
			return;
		if (content is GiftBox)
			return;
		if (content is SimpleChip && content.colored != null) {
			if (content.colored.color == this.color && slot.position.FourSideDistanceTo (content.slot.position) <= 1) {
				slot.HitAndScore(HitReason.Unknown);
				return;
			}
		}
	}

    #region INeedToBeSetup implementation

    public void OnSetupByContentInfo (Slot slot, SlotContent info)
	{
		ISlotContent.Repaint (this, info ["color"].ItemColor);
	}

	public void OnSetup (Slot slot)
	{
		// A color already set to a physical color is kept; only a non-physical color gets a random
		// one.
		if (!colored.color.IsPhysicalColor ())
            ISlotContent.Repaint (this, SessionInfo.current.colorMask.Values.GetRandom ());
    }

	public override void Serialize (System.Xml.Linq.XElement xContent)
    {
    }

    public override void Deserialize(System.Xml.Linq.XElement xContent, SlotContent slotContent)
    {
    }

    #endregion

    public bool GenerationCondition ()
    {
        int count = ILiveContent.Count<ColorGiftBox>();
        int target = SessionInfo.current.ChipCompleteTargetLeft<ColorGiftBox>();
        // Example: with 3 targets left and 2 boxes live, it returns true; with 3 live, it returns
        // false.
        return target > count;
    }
}
