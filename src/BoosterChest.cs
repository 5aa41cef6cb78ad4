/*
 * A layered obstacle that loses one layer when a simple chip at distance 1 or less is destroyed by
 * matching, with at most one loss per match date, and spawns a random bomb in its own slot when
 * destroyed. The layer count comes from the "layer" content value, which Serialize and Deserialize
 * store as an XML attribute. layerObjects holds one visual per layer, and only the entry at index
 * layer - 1 stays visible. Initialize subscribes to the board's prepare-to-destroy event, and
 * OnKill unsubscribes.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;
public class BoosterChest : IChip, ILayered, IDestroyable, INeedToBeSetup
{
    
    
    /// <summary>
    /// One object per layer. Entries at index &gt;= layer are destroyed and the rest are hidden
    /// except index layer - 1, so the array length is the largest usable layer count.
    /// </summary>
    public GameObject[] layerObjects;
    IChip bombToGenerate;

    #region Parameters
    public int layer { get; set; }

    
    #endregion

    #region IDestroyable
    public int destroyReward { get { return 3; } }
    public int destroyLayerReward { get { return 1; } }

    public bool hiddenLayer { get; set; }

    public bool canDestroy { get { return true; } }
    #endregion

    public override void Initialize()
    {
        base.Initialize();
        Project.onSlotContentPrepareToDestroy.AddListener(OnContentDestroyed);
    }

    public override void OnKill()
    {
        Project.onSlotContentPrepareToDestroy.RemoveListener(OnContentDestroyed);
    }

    void OnContentDestroyed(ISlotContent content)
    {
        // Only matching destructions count; neighbours removed for any other hit reason are
        // ignored.
        if (content.hitReason != HitReason.Matching) return;
        if (content is SimpleChip)
        {
            // All chips cleared by one match share the same matchDate. If three adjacent chips go
            // in one match, the first sets layerDecreasedDate and the other two are skipped, so
            // the chest drops a single layer.
            if (slot.position.FourSideDistanceTo(content.slot.position) <= 1 && layerDecreasedDate != SessionInfo.current.rule.matchDate)
            {
                layerDecreasedDate = SessionInfo.current.rule.matchDate;

                slot.HitAndScore(HitReason.Unknown);
            }
        }
    }

    public int GetLayerCount()
    {
        return layerObjects.Length;
    }

    public void OnChangeLayer(int layer)
    {
        sound.Play("LayerDown");
        animator.Play("LayerDown");
        

        // Walks from the top layer down. With 3 objects and new layer 2, index 2 is destroyed,
        // index 1 is shown and index 0 is hidden.
        for (int i = layerObjects.Length - 1; i >= 0; i--)
        {
            if (i >= layer)
            {
                if (layerObjects[i])
                {
                    IEffect destroyEffect = layerObjects[i].GetComponentInChildren<IEffect>(true);
                    if (destroyEffect)
                    {
                        destroyEffect.gameObject.SetActive(true);
                        // Detaching the effect lets it keep playing after its parent layer object
                        // is destroyed on the next line.
                        destroyEffect.transform.SetParent(null);
                        destroyEffect.Play();
                    }
                    Destroy(layerObjects[i]);
                }

            }
            else
            {
                layerObjects[i].SetActive(i == layer - 1);
            }
        }

    }

    public IEnumerator Destroying()
    {

        // Passing 0 destroys every remaining layer object and plays each one's destroy effect.
        OnChangeLayer(0);

        string bombName = string.Empty;
        // The integer Random.Range excludes its upper bound, so this picks 1, 2 or 3. A rocket
        // therefore appears about 1/3 of the time, split evenly between horizontal and vertical.
        switch(Random.Range(1,4))
        {
            case 1:
                bombName = Random.Range(0, 2) == 0 ? "HorizontalRocket" : "VerticalRocket";
                break;
            case 2:
                bombName = "Bomb";
                break;
            case 3:
                bombName = "BatteryBomb";
                break;
        }

        bombToGenerate = Content.GetPrefab<IChip>(bombName);


        MonoBehaviourAssistant<FieldAssistant>.main.Add(bombToGenerate, slot);
        yield break;
    }

    public void OnSetupByContentInfo(Slot slot, SlotContent info)
    {
        layer = info["layer"].Int;

        // Applies the same rule as OnChangeLayer when the level is set up, but without sound or
        // effects.
        for (int i = layerObjects.Length - 1; i >= 0; i--)
        {
            if (i >= layer)
            {
                if (layerObjects[i])
                    Destroy(layerObjects[i]);
            }
            else
            {
                layerObjects[i].SetActive(i == layer - 1);
            }
        }
    }

    public override void Serialize(XElement xContent)
    {
        xContent.Add(new XAttribute("layer", layer));
    }

    public override void Deserialize(XElement xContent, SlotContent slotContent)
    {
        slotContent["layer"].Int = int.Parse(xContent.Attribute("layer").Value);
    }

    public void OnSetup(Slot slot) {
        
    }
}
