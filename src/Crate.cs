/*
 * A layered obstacle that loses a layer when a matched simple chip is destroyed in or beside its
 * slot, at most once per match. layerObjects holds one visual per layer. On a change, objects at
 * or above the new layer are destroyed, and any child effect they hold is detached and played.
 * Only the object at layer minus one stays active. The starting layer comes from content info or
 * XML, and Destroying strips every layer.
 */
using UnityEngine;
using System.Collections;
using System;
using Yurowm.GameCore;
using System.Collections.Generic;
using System.Xml.Linq;

public class Crate : IChip, ILayered, IDestroyable, INeedToBeSetup, IAntiGravity {

	public GameObject[] layerObjects;
	public int layer {get;set;}
	public bool hiddenLayer {get; set;}

	public override void Initialize ()
	{
		base.Initialize ();
		Project.onSlotContentPrepareToDestroy.AddListener(OnContentDestroyed);
	}

	public override void OnKill () {
		Project.onSlotContentPrepareToDestroy.RemoveListener(OnContentDestroyed);
	}

	public int destroyReward {
		get {
			return 3;
		}
	}
	
	public int destroyLayerReward {
		get {
			return 1;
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
		if (content.hitReason != HitReason.Matching) return;
		if (content is SimpleChip) {
			// The match-date check limits the crate to one layer per match, however many adjacent
			// chips are destroyed.
			if (slot.position.FourSideDistanceTo (content.slot.position) <= 1 && layerDecreasedDate != SessionInfo.current.rule.matchDate) {
				layerDecreasedDate = SessionInfo.current.rule.matchDate;
				slot.HitAndScore(HitReason.Unknown);
			}
		}
	}	

	public int GetLayerCount()
    {
		return layerObjects.Length;
	}
	
	public void OnChangeLayer(int layer) {
		sound.Play("LayerDown");
        animator.Play("LayerDown");
        // Example: with 3 objects and layer 1, indices 2 and 1 are destroyed and index 0 is shown.
        // With layer 0, all three are destroyed.
        for (int i = layerObjects.Length - 1; i >= 0; i--)
			if (i >= layer) {
				if (layerObjects [i]) {
					IEffect effect = layerObjects [i].GetComponentInChildren<IEffect> (true);
					if (effect) {
						effect.gameObject.SetActive (true);
						// The effect is unparented before its layer object is destroyed so that it
						// survives and plays.
						effect.transform.SetParent (null);
						effect.Play ();
					}
					Destroy (layerObjects [i]);
				}
			} else
				layerObjects [i].SetActive (i == layer - 1);
	}
	
	public IEnumerator Destroying() {
		// Passing layer 0 destroys every layer object and plays their effects.
		OnChangeLayer (0);
		sound.Play("Destroying");
		yield break;
	}

    #region INeedToBeSetup implementation

    public void OnSetupByContentInfo(Slot slot, SlotContent info)
    {
        this.layer = info["layer"].Int;
		// This loop is the same as in OnChangeLayer but plays no sound, animation or effects,
		// since it only sets the initial look.
		for (int i = layerObjects.Length - 1; i >= 0; i--)
			if (i >= layer) {
				if (layerObjects [i]) {
					Destroy (layerObjects [i]);
				}
			} else
				layerObjects [i].SetActive (i == layer - 1);
    }

    public override void Serialize(XElement xContent)
    {
        xContent.Add(new XAttribute("layer", this.layer));
    }

    public override void Deserialize(XElement xContent, SlotContent slotContent)
    {
        slotContent["layer"].Int = int.Parse(xContent.Attribute("layer").Value);
    }

	public void OnSetup (Slot slot)
	{
	}

    #endregion
}
