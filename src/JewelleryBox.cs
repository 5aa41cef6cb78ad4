using System.Collections;
using System.Xml.Linq;
using UnityEngine;

/// <summary>
/// A box that a match beside it opens; hit again while open, it is collected. JewelReaction closes
/// it again when it is left open.
/// </summary>
public class JewelleryBox : IChip, ILayered, IDestroyable, INeedToBeSetup {
	public GameObject[] layerObjects;
	public bool changeLayer;
	public bool destroyed;
	public int reactCount;

	public int layer { get; set; }
	public bool hiddenLayer { get { return true; } set { } }

	public int destroyReward { get { return 3; } }

	public int destroyLayerReward { get { return 1; } }

	public bool canDestroy { get { return true; } }

	public override void Initialize() {
		base.Initialize();
		Project.onSlotContentPrepareToDestroy.AddListener(OnContentDestroyed);
	}

	public override void OnKill() {
		Project.onSlotContentPrepareToDestroy.RemoveListener(OnContentDestroyed);
	}

	void OnContentDestroyed(ISlotContent content) {
		if (content.hitReason != HitReason.Matching)
			return;
		if (content is IChip && !(content is IBomb) && slot.position.FourSideDistanceTo(content.slot.position) <= 1 && layerDecreasedDate != SessionInfo.current.rule.matchDate) {
			layerDecreasedDate = SessionInfo.current.rule.matchDate;
			destroyed = true;
			slot.HitAndScore(HitReason.Unknown);
		}
	}

	public int GetLayerCount() {
		return layerObjects.Length;
	}

	public void OnChangeLayer(int layer) {
		sound.Play("LayerDown");
		changeLayer = true;
		reactCount = 0;
		for (int i = 0; i < layerObjects.Length; i++)
			layerObjects[i].SetActive(i == layer - 1);
	}

	public IEnumerator Destroying() {
		sound.Play("Destroying");
		yield return animator.PlayAndWait("Destroying");
	}

	public void OnSetupByContentInfo(Slot slot, SlotContent info) {
		layer = 2;
		for (int i = 0; i < layerObjects.Length; i++)
			layerObjects[i].SetActive(i == layer - 1);
	}

	public void OnSetup(Slot slot) {
	}

	public override void Serialize(XElement xContent) {
	}

	public override void Deserialize(XElement xContent, SlotContent slotContent) {
	}
}
