/*
 * An obstacle that takes a hit when a matched simple chip of its own color is destroyed in its
 * slot or an orthogonally adjacent one. Its color comes from stored content info or, on plain
 * setup, is picked at random from the session's color mask. It is written to and read back from
 * XML as an integer attribute. Initialize adds the destroy listener and OnKill removes it, so the
 * two calls must stay paired.
 */
using UnityEngine;
using System.Collections;
using System;
using Yurowm.GameCore;
using System.Xml.Linq;

public class ColorCrate : IChip, IColored, IDestroyable, INeedToBeSetup, INonClickable, IAntiGravity {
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
		Project.onSlotContentPrepareToDestroy.AddListener(OnContentDestroyed);
	}

	public override void OnKill ()
	{
		Project.onSlotContentPrepareToDestroy.RemoveListener(OnContentDestroyed);
	}

	public int destroyReward {
		get {
			return 3;
		}
	}

    public bool canDestroy
	{
		get
		{
			return true;
		}
	}

	void OnContentDestroyed(ISlotContent content) {
		// Only match destructions count; other hit reasons are ignored.
		if (content.hitReason != HitReason.Matching) return;
		if (content is SimpleChip && content.colored != null) {
			// A four-side distance of 0 or 1 means the same slot or an orthogonal neighbour;
			// diagonal slots are 2 away and do not count.
			if (content.colored.color == this.color && slot.position.FourSideDistanceTo (content.slot.position) <= 1) {
                slot.HitAndScore(HitReason.Unknown);
				return;
			}
		}
	}	
	public IEnumerator Destroying() {
        sound.Play("Destroying");
        animator.Play ("Destroying");
        while (animator.IsPlaying ("Destroying"))
            yield return null;
	}

    #region INeedToBeSetup implementation

    public void OnSetupByContentInfo(Slot slot, SlotContent info)
    {
		ISlotContent.Repaint(this, info["color"].ItemColor);
    }

	public void OnSetup(Slot slot) {
		ISlotContent.Repaint(this, SessionInfo.current.colorMask.Values.GetRandom ());
	}

    #endregion

    public override void Serialize(XElement xContent)
    {
        xContent.Add(new XAttribute("color", (int)_color));
    }

    public override void Deserialize(XElement xContent, SlotContent slotContent)
    {
        slotContent["color"].ItemColor = (ItemColor)int.Parse(xContent.Attribute("color").Value);
    }
}
