/*
 * A layered obstacle loses one layer when a simple chip next to it is cleared by a match. Each
 * loss destroys the top layer objects, plays their effect, and switches slot gravity. The "layer"
 * value goes from XML into Deserialize, then into OnSetupByContentInfo, and it is written back out
 * by Serialize. Destroying runs the same layer logic with zero, which removes every layer object.
 */
using UnityEngine;
using System.Collections.Generic;
using Yurowm.GameCore;

public class PaintBucket : IChip, ILayered, IDestroyable, INeedToBeSetup {
    public GameObject[] layerObjects;
    public int destroyLayerCount;

    public override void Initialize() {
        base.Initialize();
        // The listener is added here and removed in OnKill, so a killed bucket stops reacting to
        // other content being destroyed.
        Project.onSlotContentPrepareToDestroy.AddListener(OnContentDestroyed);
    }

    public override void OnKill() {
        Project.onSlotContentPrepareToDestroy.RemoveListener(OnContentDestroyed);
    }

    public int layer { get; set; }
    /// <summary>
    /// Explicit interface property: it always reports true, and assignments to it are ignored.
    /// </summary>
    bool ILayered.hiddenLayer {
        get { return true; }
        set { }
    }

    public int destroyReward => 3;

    public int destroyLayerReward => 1;

    public bool canDestroy => true;

    /// <summary>
    /// Only matches count, and only a SimpleChip at four-side distance 1 or less. Saving matchDate
    /// in layerDecreasedDate means several adjacent chips cleared in the same match cost only one
    /// layer.
    /// </summary>
    void OnContentDestroyed(ISlotContent content) {
        if (content.hitReason != HitReason.Matching)
            return;
        if (content is SimpleChip && slot.position.FourSideDistanceTo(content.slot.position) <= 1 &&
            layerDecreasedDate != SessionInfo.current.rule.matchDate) {
            layerDecreasedDate = SessionInfo.current.rule.matchDate;
            slot.HitAndScore();
        }
    }

    public int GetLayerCount() => layerObjects.Length;

    /// <summary>
    /// Runs from the top index down. Indices at or above the new layer are destroyed, and of the
    /// rest only index layer-1 stays visible. For example, with 3 objects and layer 1, indices 2
    /// and 1 are destroyed and index 0 is shown. Gravity ends up false because a layer was
    /// destroyed and one still remains.
    /// </summary>
    public void OnChangeLayer(int layer) {
        sound.Play("LayerDown");
        animator.Play("LayerDown");
        for (int i = layerObjects.Length - 1; i >= 0; i--)
            if (i >= layer) {
                // Objects that were already destroyed test false here, so they are not counted
                // again in destroyLayerCount.
                if (layerObjects[i]) {
                    IEffect effect = layerObjects[i].GetComponentInChildren<IEffect>(true);
                    if (effect) {
                        effect.gameObject.SetActive(true);
                        // The effect is detached before its parent is destroyed, so it can keep
                        // playing after the layer object is gone.
                        effect.transform.SetParent(null);
                        effect.Play();
                    }
                    Object.Destroy(layerObjects[i]);
                    destroyLayerCount++;
                    slot.gravity = true;
                }
            } else {
                layerObjects[i].SetActive(i == layer - 1);
                if (destroyLayerCount > 0)
                    slot.gravity = false;
                else
                    slot.gravity = true;
            }
    }

    public System.Collections.IEnumerator Destroying() {
        OnChangeLayer(0);
        yield break;
    }

    public void OnSetupByContentInfo(Slot slot, SlotContent info) {
        // Setup starts at the stored "layer" value.
        layer = info["layer"].Int;
        for (int i = layerObjects.Length - 1; i >= 0; i--)
            if (i >= layer) {
                if (layerObjects[i])
                    Object.Destroy(layerObjects[i]);
            }
            else
                layerObjects[i].SetActive(i == layer - 1);
    }

    public override void Serialize(System.Xml.Linq.XElement xContent) {
        xContent.Add(new System.Xml.Linq.XAttribute("layer", layer));
    }

    /// <summary>
    /// If the "layer" attribute is missing, Attribute returns null and this line throws. If the
    /// value is not a number, int.Parse throws.
    /// </summary>
    public override void Deserialize(System.Xml.Linq.XElement xContent, SlotContent slotContent) {
        slotContent["layer"].Int = int.Parse(xContent.Attribute("layer").Value);
    }

    public void OnSetup(Slot slot) {
    }
}
