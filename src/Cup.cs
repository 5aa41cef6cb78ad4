/*
 * Implements a nine-layer chip that covers its own slot and the three slots below it: BottomLeft,
 * Bottom and BottomRight. A matched SimpleChip within four-side distance 1 of any covered slot
 * hits the cup's slot. Each layer change destroys the layer objects at or above the new layer and
 * plays random tremble clips on the rest. It also decrements the static totalCups shared by every
 * cup and broadcasts it through onChipDestroyLayer. Hits depend on slotList, which stays empty
 * until GetFilledSlot runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using UnityEngine.Events;
using Yurowm.GameCore;

public class Cup : IChip, IDestroyable, IMultiSlot, ILayered, INeedToBeSetup, IAntiGravity {
	public GameObject[] layerObjects;
	public GameObject woodenAnimateGO;
	private List<Slot> slotList = new List<Slot>();
	private List<Slot> listCup = new List<Slot>();
	public static int totalCups = 0;
	void Awake() {

	}

	public override void Initialize() {
		base.Initialize();
		Project.onSlotContentPrepareToDestroy.AddListener(OnContentDestroyed);
		// Takes a snapshot of the cups already on the field when this one initializes;
		// OnSetupByContentInfo uses its count.
		listCup = Slot.allActive.Values
			.Where(x => x.GetCurrentContent() is Cup)
			.ToList();
	}

	public override void OnKill() {
		Project.onSlotContentPrepareToDestroy.RemoveListener(OnContentDestroyed);
	}

	public bool canDestroy {
		get { return true; }
	}

	public int destroyReward {
		get { return 3; }
	}

	public IEnumerator Destroying() {
		OnChangeLayer(0);
		sound.Play("Destroying");
		yield return animator.PlayAndWait("Destroying");
	}

	public override void Serialize(XElement xContent) {
		xContent.Add(new XAttribute("layer", layer));
	}

	public override void Deserialize(XElement xContent, SlotContent slotContent) {
		slotContent["layer"].Int = int.Parse(xContent.Attribute("layer").Value);
	}

	public List<Slot> GetFilledSlot(Slot targetSlot = null) {
		List<Slot> temporarySlotList = new List<Slot>();

		if (targetSlot == null)
			targetSlot = slot;

		temporarySlotList.Add(targetSlot);
		temporarySlotList.Add(targetSlot.nearSlot[Side.BottomLeft]);
		temporarySlotList.Add(targetSlot.nearSlot[Side.Bottom]);
		temporarySlotList.Add(targetSlot.nearSlot[Side.BottomRight]);
		// Keeps the covered slots in slotList, the list OnContentDestroyed checks distances
		// against.
		slotList = temporarySlotList;

		return temporarySlotList;
	}

	/// <summary>
	/// Marks each of the three lower sides with 1, matching the neighbours that GetFilledSlot adds.
	/// </summary>
	public Dictionary<Side, int> GetFilledSide() {
		Dictionary<Side, int> temporarySideList = new Dictionary<Side, int>();
		temporarySideList.Add(Side.BottomLeft, 1);
		temporarySideList.Add(Side.Bottom, 1);
		temporarySideList.Add(Side.BottomRight, 1);

		return temporarySideList;
	}

	public bool CanChangeLayer() {
		return true;
	}

	public bool CountAsASlot() {
		return false;
	}

	public int layer { get; set; }
	public bool hiddenLayer { get { return true; } set { } }

	public int destroyLayerReward {
		get { return 1; }
	}

	public int GetLayerCount() {
		return layerObjects.Length;
	}

	public void OnChangeLayer(int layer) {
		layerDecreasedDate = SessionInfo.current.rule.matchDate;
		sound.Play("LayerDown");
		animator.Play("LayerDown");
		bool firstLayerArrangement = false;
		// For indices at or above the new layer, only the first destroyed object with an effect
		// plays it, and only while layer is above 1. The effect is detached first so it outlives
		// the Destroy call.
		for (int i = layerObjects.Length - 1; i >= 0; i--) {
			if (i >= layer) {
				if (layerObjects[i]) {
					IEffect effect = layerObjects[i].GetComponentInChildren<IEffect>(true);
					if (effect && !firstLayerArrangement && layer > 1) {
						effect.gameObject.SetActive(true);
						effect.transform.SetParent(null);
						effect.Play();
						firstLayerArrangement = true;
					}
					UnityEngine.Object.Destroy(layerObjects[i]);
				}
			} else {
				layerObjects[i].SetActive(i <= layer - 1);
			}
			// When layer reaches 0 or below, the wooden effect is detached from its parent and
			// played.
			if (layer <= 0) {
				IEffect eff = woodenAnimateGO.GetComponentInChildren<IEffect>(true);
				if (eff) {
					eff.gameObject.SetActive(true);
					eff.transform.SetParent(null);
					eff.Play();
				}
			}
		}
		for (int i = 0; i <= layer - 1; i++) {
			// Random.Range with int bounds excludes the top value, so the clip is CupTremble1, 2
			// or 3.
			layerObjects[i].GetComponent<Animation>().clip = layerObjects[i].GetComponent<Animation>().GetClip("CupTremble" + UnityEngine.Random.Range(1, 4));
			layerObjects[i].GetComponent<Animation>().Play();
		}

		// totalCups drops by one per call, however many layer objects were removed.
		totalCups--;
		Project.onChipDestroyLayer.Invoke(totalCups, "Cup");
	}

	public void OnSetupByContentInfo(Slot slot, SlotContent info) {
		layer = 9;
		// Integer division: 4 cups found gives (1+1)*9 = 18, and 0 to 3 cups give 9.
		totalCups = (listCup.Count / 4 + 1) * 9;//3*3
		Project.onChipDestroyLayer.Invoke(totalCups, "Cup");
		for (int i = layerObjects.Length - 1; i >= 0; i--) {
			if (i >= layer && layerObjects[i]) {
				UnityEngine.Object.Destroy(layerObjects[i]);
			}
		}
	}

	public void OnSetup(Slot slot) {

	}

	void OnContentDestroyed(ISlotContent content) {
		if (content.hitReason != HitReason.Matching)
			return;
		// Hits once for each covered slot in range, so a chip next to two covered slots gives two
		// hits.
		for (int i = 0; i < slotList.Count; i++) {
			if (content is SimpleChip && slotList[i].position.FourSideDistanceTo(content.slot.position) <= 1) {
				slot.HitAndScore(HitReason.Unknown);
			}
		}
	}
}
