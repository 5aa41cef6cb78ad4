/*
 * A box chip that gravity leaves in place and that takes two hits. When a matched simple chip
 * beside it starts to be destroyed, the box is hit. The first hit peels a layer for 1 point, and
 * the next destroys it for 3. It listens to the prepare-to-destroy event from Initialize until
 * OnKill.
 */
using System.Collections;
using System.Xml.Linq;
using UnityEngine;

/// <summary>
/// A jewellery box: a match beside it opens it, a second hit while open breaks it. Left open for two
/// matches, it closes again (JewelReaction).
/// </summary>
public class JewelleryBox : IChip, ILayered, IDestroyable, IAntiGravity {
	public GameObject[] layerObjects;
	public bool destroyed;
	public bool changeLayer;
	public int reactCount;

	public int layer { get; set; } = 2;
	public bool hiddenLayer { get; set; }

	public int destroyReward { get { return 3; } }

	public int destroyLayerReward { get { return 1; } }

	public bool canDestroy { get { return true; } }

	public override void Initialize() {
		base.Initialize();
		// Activates only the child for the current layer, so layer 2 shows index 1.
		for (int i = 0; i < layerObjects.Length; i++)
			layerObjects[i].SetActive(i == layer - 1);
		Project.onSlotContentPrepareToDestroy.AddListener(OnContentDestroyed);
	}

	public override void OnKill() {
		Project.onSlotContentPrepareToDestroy.RemoveListener(OnContentDestroyed);
	}

	void OnContentDestroyed(ISlotContent content) {
		if (content.hitReason != HitReason.Matching || !(content is SimpleChip)) return;
		// The tile must be at a distance of one or less by FourSideDistanceTo. Stamping matchDate
		// makes several matched tiles beside it in one match step count as a single hit.
		if (slot.position.FourSideDistanceTo(content.slot.position) <= 1 && layerDecreasedDate != SessionInfo.current.rule.matchDate) {
			layerDecreasedDate = SessionInfo.current.rule.matchDate;
			slot.HitAndScore(HitReason.Unknown);
		}
	}

	public int GetLayerCount() {
		return layerObjects.Length;
	}

	public void OnChangeLayer(int newLayer) {
		sound.Play("LayerDown");
		destroyed = true;
		changeLayer = true;
		reactCount = 0;
		for (int i = 0; i < layerObjects.Length; i++)
			layerObjects[i].SetActive(i == newLayer - 1);
	}

	public IEnumerator Destroying() {
		sound.Play("Destroying");
		yield return animator.PlayAndWait("Destroying");
	}

	public override void Serialize(XElement xContent) {
	}

	public override void Deserialize(XElement xContent, SlotContent slotContent) {
	}
}
