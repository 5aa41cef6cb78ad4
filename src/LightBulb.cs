/*
 * A light bulb chip that loses a layer when a simple chip is matched on or next to its slot, at
 * most once per match date. On each layer change, the layer objects at or above the new layer are
 * destroyed after releasing their effects, and only the top remaining object stays active. Setup
 * always starts at two layers.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;
using UnityEngine.Events;
using Yurowm.GameCore;

[AddComponentMenu("Scripts/Chips/Light Bulb")]
public class LightBulb : IChip, ILayered, IDestroyable, INeedToBeSetup
{
    public GameObject[] layerObjects;
    #region ILayered
    public int layer { get; set; }
    /// <summary>
    /// Always reports hidden; assignments are ignored.
    /// </summary>
    public bool hiddenLayer { get => true; set { } }

    public override void Initialize()
    {
        base.Initialize();

        Project.onSlotContentPrepareToDestroy.AddListener(OnContentDestroyed);
    }

    public override void OnKill()
    {
        Project.onSlotContentPrepareToDestroy.RemoveListener(OnContentDestroyed);
    }
    #endregion

    #region Destroyable
    public int destroyReward => 3;

    public int destroyLayerReward => 1;

    public bool canDestroy => true;
    #endregion

    private void OnContentDestroyed(ISlotContent content)
    {
        if (content.hitReason != HitReason.Matching)
            return;
        // A four-side distance of at most one means the same slot or an orthogonal neighbour; the
        // date stamp blocks a second hit within the same match.
        if (content is SimpleChip && slot.position.FourSideDistanceTo(content.slot.position) <= 1 && layerDecreasedDate != SessionInfo.current.rule.matchDate)
        {
            layerDecreasedDate = SessionInfo.current.rule.matchDate;
            slot.HitAndScore(HitReason.Unknown);
        }
    }

    public int GetLayerCount() => layerObjects.Length;

    /// <summary>
    /// The new layer 1 destroys every object from index 1 up and leaves object 0 active, and layer
    /// 0 destroys them all.
    /// </summary>
    public void OnChangeLayer(int layer)
    {
        sound.Play("LayerDown");
        animator.Play("LayerDown");

        for (var i = layerObjects.Length - 1; i >= 0; i--)
            if (i >= layer)
            {
                if (layerObjects[i])
                {
                    var effect = layerObjects[i].GetComponentInChildren<IEffect>(true);
                    if (effect)
                    {
                        effect.gameObject.SetActive(true);
                        effect.transform.SetParent(null);
                        // Detached so the effect outlives the destroyed layer object.
                        effect.Play();
                    }
                    Destroy(layerObjects[i]);
                }
            }
            else layerObjects[i].SetActive(i == layer - 1);
    }

    public IEnumerator Destroying()
    {
        // Layer 0 removes every remaining layer object and plays its effects.
        OnChangeLayer(0);
        yield break;
    }

    public void OnSetupByContentInfo(Slot slot, SlotContent info)
    {
        // The layer from content info is not read; setup always starts at two.
        layer = 2;

        for (var i = layerObjects.Length - 1; i >= 0; i--)
            if (i >= layer)
            {
                if (layerObjects[i])
                    Destroy(layerObjects[i]);
            }
            else layerObjects[i].SetActive(i == layer - 1);
    }

    public override void Serialize(XElement xContent)
    {
        xContent.Add(new XAttribute("layer", layer));
    }

    public override void Deserialize(XElement xContent, SlotContent slotContent)
    {
        slotContent["layer"].Int = int.Parse(xContent.Attribute("layer").Value);
    }

    public void OnSetup(Slot slot)
    {

    }
}
