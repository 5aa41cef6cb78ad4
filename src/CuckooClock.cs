/*
 * Implements a layered chip that loses a layer when a matched chip next to it is destroyed, and
 * never more than once per match. OnContentDestroyed catches those matches through the shared
 * destroy event and hits the clock's own slot. The layer drop goes through OnChangeLayer, which
 * pauses the hands, plays layer_down and sets changeLayer. CuckooClockReaction reads changeLayer
 * to lift the clock back up. Initialize subscribes to the event and OnKill unsubscribes, so the
 * two calls must stay paired.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;
using UnityEngine.Events;

public class CuckooClock : IChip, ILayered, IDestroyable, INeedToBeSetup, IAntiGravity {
	public GameObject[] layerObjects;
	public bool changeLayer;

	public List<Transform> clockwiseList;

	public int reactCount;
	public bool pause = false;

	public int layer { get; set; }
	public bool hiddenLayer { get { return true; } set { } }

	public override void Initialize() {
		base.Initialize();
		Project.onSlotContentPrepareToDestroy.AddListener(OnContentDestroyed);
	}

	public override void OnKill() {
		Project.onSlotContentPrepareToDestroy.RemoveListener(OnContentDestroyed);
	}

	public int destroyReward {
		get { return 3; }
	}

	public int destroyLayerReward {
		get { return 1; }
	}

	public bool canDestroy {
		get { return true; }
	}

	void OnContentDestroyed(ISlotContent content) {
		if (content.hitReason != HitReason.Matching)
			return;
		// Only matched, non-bomb chips at a FourSideDistanceTo of at most 1 count. Comparing
		// layerDecreasedDate with the current matchDate means several neighbours destroyed by one
		// match give a single hit.
		if (content is IChip && !(content is IBomb) && slot.position.FourSideDistanceTo(content.slot.position) <= 1 && layerDecreasedDate != SessionInfo.current.rule.matchDate) {
			layerDecreasedDate = SessionInfo.current.rule.matchDate;
			slot.HitAndScore(HitReason.Unknown);
		}
	}

	public int GetLayerCount() {
		return layerObjects.Length;
	}

	public void OnChangeLayer(int layer) {
		sound.Play("LayerDown");
		pause = true;
		GetComponent<Animation>().Play("layer_down");
		changeLayer = true;
		// Walks down from the top index and plays the effect of each layer object at or above the
		// new layer. The effect object is switched on only for the Play call, because
		// GetComponentInChildren(true) can return an inactive one.
		for (int i = layerObjects.Length - 1; i >= 0; i--)
			if (i >= layer && layerObjects[i]) {
				IEffect effect = layerObjects[i].GetComponentInChildren<IEffect>(true);

				if (effect) {
					effect.gameObject.SetActive(true);
					effect.Play();
					effect.gameObject.SetActive(false);
				}
			}
	}

	public IEnumerator Destroying() {
		// Passing 0 makes every index qualify in OnChangeLayer, so the effect of every layer
		// object plays.
		OnChangeLayer(0);
		yield break;
	}

	/// <summary>
	/// Counts entries whose own activeSelf flag is set, so the active state of their parents does
	/// not matter.
	/// </summary>
	int CheckActive(GameObject[] goAr) {
		int totalActive = 0;
		foreach (GameObject go in goAr) {
			if (go.activeSelf) {
				totalActive++;
			}
		}
		return totalActive;
	}

	public void OnSetupByContentInfo(Slot slot, SlotContent info) {
		// The layer is always set to 2 whatever info holds, and only the last layer object is
		// shown.
		layer = 2;
		layerObjects[layerObjects.Length - 1].SetActive(true);
		StartCoroutine(ClockAnimation());
	}

	public override void Serialize(XElement xContent) {
		xContent.Add(new XAttribute("layer", layer));
	}

	public override void Deserialize(XElement xContent, SlotContent slotContent) {
		slotContent["layer"].Int = int.Parse(xContent.Attribute("layer").Value);
	}

	public void OnSetup(Slot slot) {

	}

	IEnumerator ClockAnimation() {
		WaitForSeconds delay = new WaitForSeconds(0.1f);
		while (true) {
			yield return delay;
			if (!pause) {
				for (int i = 0; i < clockwiseList.Count; i++) {
					// Each hand i turns by -0.1*(1+11i) degrees on z every 0.1 s tick, so i=0
					// turns -0.1, i=1 turns -1.2 and i=2 turns -2.3.
					clockwiseList[i].Rotate(0f, 0f, -0.1f * (1 + (i * 11)));
				}
			}
		}
	}
}
