/*
 * A layered vase blocker that loses layers when nearby chips are destroyed by a match. Initialize
 * subscribes OnContentDestroyed to the global pre-destroy event, and OnKill unsubscribes it. A hit
 * then runs OnChangeLayer, which plays an animation per layer object and, through Transforming's
 * callback, removes or shows layers and repaints in the colour that caused the hit.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Xml.Linq;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Yurowm.GameCore;

public class Vase : IChip, IColored, ILayered, IDestroyable, INeedToBeSetup
{
    ItemColor _color;
    /// <summary>
    /// getHitBy is the pending hit colour chosen in response to events; _getHitBy is the colour
    /// Transforming hands over just before each callback.
    /// </summary>
    ItemColor getHitBy;

    int currentPivot;
    ItemColor _getHitBy;

    public GameObject[] layerObjects;

    public ItemColor color
    {
        get
        {
            return _color;
        }

        set
        {
            _color = value;
        }
    }
    public override void Initialize()
    {
        base.Initialize();
        getHitBy = Utils.GetRandom(SessionInfo.current.colorMask.Values);
        Project.onSlotContentPrepareToDestroy.AddListener(OnContentDestroyed);
        
    }

    public override void OnKill()
    {
        Project.onSlotContentPrepareToDestroy.RemoveListener(OnContentDestroyed);
    }

    public int layer { get; set; }
    public bool hiddenLayer { get { return true; } set { } }
    public int destroyReward { get { return 3; } }
    public int destroyLayerReward { get { return 1; } }
    public bool canDestroy { get { return true; } }

    public int GetLayerCount()
    {
        return layerObjects.Length;
    }

    void OnContentDestroyed(ISlotContent content)
    {
        if (content.hitReason != HitReason.Matching)
            return;

        // Branch order matters. A match touching any adjacent chip takes the second branch while
        // layer is above 1, so the same-colour branch is reached only at layer 1 or after this
        // match date was already used. layerDecreasedDate limits the vase to one layer loss per
        // match.
        if (content is IBomb && layer > 1) {
            layerDecreasedDate = SessionInfo.current.rule.matchDate;
            getHitBy = Utils.GetRandom(SessionInfo.current.colorMask.Values);
        } else if (content is IChip && slot.position.FourSideDistanceTo(content.slot.position) <= 1 &&
                layerDecreasedDate != SessionInfo.current.rule.matchDate && layer > 1) {
            layerDecreasedDate = SessionInfo.current.rule.matchDate;
            // The hit colour comes from the matched chip when it is coloured, otherwise it is
            // random.
            if (content.colored == null) {
                getHitBy = Utils.GetRandom(SessionInfo.current.colorMask.Values);
            } else {
                getHitBy = content.colored.color;
            }
            slot.Hit(HitReason.Unknown);
        } else if (content is SimpleChip
            && content.colored != null
              && content.colored.color == color
              && slot.position.FourSideDistanceTo(content.slot.position) <= 1
              && layerDecreasedDate != SessionInfo.current.rule.matchDate) {
            slot.HitAndScore(HitReason.Unknown);
        }
    }

    /// <summary>
    /// Starts one Transforming coroutine per layer object, from the last index down. Each callback
    /// reads the shared currentPivot, which Transforming sets just before invoking it.
    /// </summary>
    public void OnChangeLayer(int layer)
    {
        if (layer == 0)
            sound.Play("Destroying");
        else
            sound.Play("LayerDown");

        int _layer = layer;
        for (int i = layerObjects.Length - 1; i >= 0; i--) {
            int pivot = i;
            StartCoroutine(Transforming(pivot, getHitBy, () => {

                // Objects at or above the new layer are destroyed. Their effect is detached from
                // the parent first so it can keep playing, and at layer 0 it is tinted with the
                // hit colour.
                if (currentPivot >= _layer) {
                    if (layerObjects[currentPivot]) {
                        IEffect effect = layerObjects[currentPivot].GetComponentInChildren<IEffect>(true);

                        if (_layer == 0 && effect != null)
                            effect.GetComponent<SetSpriteColor>().SetColor(_getHitBy, true);

                        if (effect) {

                            effect.gameObject.SetActive(true);
                            effect.transform.SetParent(null);
                            effect.Play();
                        }

                        

                        Destroy(layerObjects[currentPivot]);
                    }
                } else {
                    // Of the remaining objects, only the one at index layer minus 1 stays visible.
                    layerObjects[currentPivot].SetActive(currentPivot == _layer - 1);
                    this.Repaint(_getHitBy);
                }



            }));

        }
    }

    public IEnumerator Destroying()
    {
        OnChangeLayer(0);
        yield break;
    }

    /// <summary>
    /// Waits for the LayerDown animation to finish, then stores the colour and pivot into fields
    /// before calling OnComplete.
    /// </summary>
    public IEnumerator Transforming(int pivot, ItemColor colorHit, Action OnComplete)
    {
        animator.Play("LayerDown");
        while (animator.IsPlaying("LayerDown"))
            yield return null;

        if (OnComplete != null) {
            _getHitBy = colorHit;
            currentPivot = pivot;
            OnComplete();
        }
    }

    public void OnSetupByContentInfo(Slot slot, SlotContent info)
    {
        // The starting layer is set to 2 here, whatever the content info holds. Objects at index 2
        // and above are destroyed, and only index 1 is shown.
        layer = 2;

        for (int i = layerObjects.Length - 1; i >= 0; i--) {
            if (i >= layer) {
                if (layerObjects[i])
                    Destroy(layerObjects[i]);
            } else {
                layerObjects[i].SetActive(i == layer - 1);
                this.Repaint(getHitBy);
            }
        }

    }

    /// <summary>
    /// Only the layer count is stored; Deserialize reads it back as an integer.
    /// </summary>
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
