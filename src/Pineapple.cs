/*
 * A layered obstacle that loses a layer when an adjacent simple chip is cleared by a match, no
 * more than once per match. Its layers, XML "layer" attribute and destroy sequence work like the
 * paint bucket's. It does not touch slot gravity, and hiddenLayer is a plain settable property.
 */
using UnityEngine;
using System.Collections.Generic;
using Yurowm.GameCore;

public class Pineapple : IChip, ILayered, IDestroyable, INeedToBeSetup {
    public GameObject[] layerObjects;

    public override void Initialize() {
        base.Initialize();
        Project.onSlotContentPrepareToDestroy.AddListener(OnContentDestroyed);
    }

    public override void OnKill() {
        Project.onSlotContentPrepareToDestroy.RemoveListener(OnContentDestroyed);
    }

    public int layer { get; set; }
    public bool hiddenLayer { get; set; }

    public int destroyReward => 3;

    public int destroyLayerReward => 1;

    public bool canDestroy => true;

    /// <summary>
    /// Saving matchDate in layerDecreasedDate means one match removes at most one layer, however
    /// many adjacent chips it clears.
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
    /// Destroys objects from the top index down to the new layer and shows only index layer-1. With
    /// layer 0, for example, every object is destroyed and none is shown.
    /// </summary>
    public void OnChangeLayer(int layer) {
        sound.Play("LayerDown");
        animator.Play("LayerDown");
        for (int i = layerObjects.Length - 1; i >= 0; i--)
            if (i >= layer) {
                if (layerObjects[i]) {
                    // The effect is pulled out of the layer object and played before that object
                    // is destroyed, so the effect survives it.
                    IEffect effect = layerObjects[i].GetComponentInChildren<IEffect>(true);
                    if (effect) {
                        effect.gameObject.SetActive(true);
                        effect.transform.SetParent(null);
                        effect.Play();
                    }
                    Object.Destroy(layerObjects[i]);
                }
            }
            else
                layerObjects[i].SetActive(i == layer - 1);
    }

    public System.Collections.IEnumerator Destroying() {
        OnChangeLayer(0);
        yield break;
    }

    public void OnSetupByContentInfo(Slot slot, SlotContent info) {
        layer = info["layer"].Int;
        for (int i = layerObjects.Length - 1; i >= 0; i--)
            if (i >= layer) {
                if (layerObjects[i])
                    Object.Destroy(layerObjects[i]);
            } else
                layerObjects[i].SetActive(i == layer - 1);
    }

    public override void Serialize(System.Xml.Linq.XElement xContent) {
        xContent.Add(new System.Xml.Linq.XAttribute("layer", layer));
    }

    public override void Deserialize(System.Xml.Linq.XElement xContent, SlotContent slotContent) {
        slotContent["layer"].Int = int.Parse(xContent.Attribute("layer").Value);
    }

    public void OnSetup(Slot slot) {
    }
}
