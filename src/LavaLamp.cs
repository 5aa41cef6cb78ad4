/*
 * A lava lamp chip that covers a 2x2 block of slots and holds one lamp object per layer. Setup
 * trims the lamps to the layer count, builds a color-to-sprite table from the session's color
 * mask, colors the lamps and starts their staggered idle animations. It listens for simple chips
 * destroyed by matching next to any covered slot. When the matched chip's color names a remaining
 * lamp, that lamp's index is recorded and the slot is hit, so the following layer change removes
 * that lamp. The static totalLamp sums the lamps left across all lava lamps and is broadcast after
 * each change.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;
using UnityEngine.Events;
using Yurowm.GameCore;

[AddComponentMenu("Scripts/Chips/Lava Lamp")]
public class LavaLamp : IChip, IDestroyable, IMultiSlot, ILayered, INeedToBeSetup, IAntiGravity, IColored
{
    public static List<ISlotContent> lavaLampList = new List<ISlotContent>();
    /// <summary>
    /// Shared by every LavaLamp: it grows by each lamp's layer count at setup, drops by one per
    /// removed lamp, and is sent through onChipDestroyLayer after both.
    /// </summary>
    public static int totalLamp = 0;
    private ItemColor _color;
    public List<GameObject> layerObjects;
    public List<Sprite> spriteList;

    private Dictionary<string, Sprite> spriteDic = new Dictionary<string, Sprite>();
    /// <summary>
    /// Index of the lamp the next OnChangeLayer removes; OnContentDestroyed sets it to the lamp
    /// whose name matches the matched chip's color.
    /// </summary>
    private int indexOfLayerObjects = 0;
    private List<Slot> slotList = new List<Slot>();
    private int lampCount = 0;
    private string colorName;
    /// <summary>
    /// Paired by index with spriteList in Initialize, so spriteList needs at least as many sprites
    /// as this list has entries.
    /// </summary>
    private List<string> hexColor = new List<string>() { "#28E72FFF", "#FCD128FF", "#FF1C1CFF","#28A0FFFF","#67D6EEFF","#D129FFFF" };
    private Dictionary<string, string> hexColorDic = new Dictionary<string, string>();

    public ItemColor color { get => _color; set => _color = value; }

    public override void Initialize()
    {
        base.Initialize();
        // The key is the sprite name up to its first underscore, lowercased; a sprite named
        // "x_lamp" maps key "x" to the hex string at the same index.
        for (int i = 0; i < hexColor.Count; i++)
            hexColorDic.Add(spriteList[i].name.Split('_')[0].ToLower(), hexColor[i]);
        // Registered here and removed in OnKill, so the listener lives exactly as long as the
        // chip.
        Project.onSlotContentPrepareToDestroy.AddListener(OnContentDestroyed);
    }

    public override void OnKill()
    {
        Project.onSlotContentPrepareToDestroy.RemoveListener(OnContentDestroyed);
    }

    #region Destroyable
    public bool canDestroy => true;

    public int destroyReward => 3;

    public IEnumerator Destroying()
    {
        // OnChangeLayer ignores its argument, so this removes one more lamp, chosen as in any
        // layer change, before the destroy animation plays.
        OnChangeLayer(0);
        sound.Play("Destroying");
        yield return animator.PlayAndWait("Destroying");
    }

    #endregion

    public override void Serialize(XElement xContent)
    {
        xContent.Add(new XAttribute("layer", layer));
        xContent.Add(new XAttribute("color", (int)_color));
    }

    public override void Deserialize(XElement xContent, SlotContent slotContent)
    {
        slotContent["layer"].Int = int.Parse(xContent.Attribute("layer").Value);
        slotContent["color"].ItemColor = (ItemColor)int.Parse(xContent.Attribute("color").Value);
        Debug.Log("Deserialize color: " + slotContent["color"].ItemColor);
    }

    #region IMultiSlot
    /// <summary>
    /// Returns the target slot and its right, bottom and bottom-right neighbours, and caches them
    /// in slotList; OnContentDestroyed scans that cache, which stays empty until this method runs.
    /// </summary>
    public List<Slot> GetFilledSlot(Slot targetSlot = null)
    {
        List<Slot> slots = new List<Slot>();
        if (targetSlot == null)
            targetSlot = slot;
        slots.Add(targetSlot);
        slots.Add(targetSlot.nearSlot[Side.Right]);
        slots.Add(targetSlot.nearSlot[Side.Bottom]);
        slots.Add(targetSlot.nearSlot[Side.BottomRight]);
        slotList = slots;
        return slots;
    }

    /// <summary>
    /// Each of the three sides extends one slot, matching the 2x2 footprint built by GetFilledSlot.
    /// </summary>
    public Dictionary<Side, int> GetFilledSide()
    {
        Dictionary<Side, int> sideLenght = new Dictionary<Side, int>();
        sideLenght.Add(Side.Right, 1);
        sideLenght.Add(Side.Bottom, 1);
        sideLenght.Add(Side.BottomRight, 1);
        return sideLenght;
    }

    public bool CountAsASlot() => true;
    #endregion

    #region ILayered
    public int layer { get; set; }
    public bool hiddenLayer { get; set; }
    public bool CanChangeLayer() => true;
    public int destroyLayerReward => 1;
    public int GetLayerCount() => layerObjects.Count;

    /// <summary>
    /// The layer argument is not read; the lamp to remove comes from indexOfLayerObjects. Stamping
    /// layerDecreasedDate with the current match date makes OnContentDestroyed ignore further
    /// matches during that match.
    /// </summary>
    public void OnChangeLayer(int layer)
    {
        // Update Layer
        layerDecreasedDate = SessionInfo.current.rule.matchDate;
        sound.Play("LayerDown");
        animator.Play("LayerDown");
        int index = indexOfLayerObjects;

        // A bomb hit, or a stored index past the end of the shrinking list, picks a random lamp
        // instead of the color-matched one.
        if (hitReason == HitReason.BombExplosion || index >= layerObjects.Count)
        {
            int randomIndex = Random.Range(0, layerObjects.Count - 1);
            index = layerObjects.IndexOf(layerObjects.Get(randomIndex));
        }
        // A destroyed Unity object compares as false, so a missing lamp skips removal and the
        // counter update.
        if (layerObjects[index])
        {
            var effect = layerObjects[index].GetComponentInChildren<IEffect>(true);
            if (effect)
            {
                effect.gameObject.SetActive(true);
                // Unparented so the effect keeps playing after its lamp is destroyed.
                effect.transform.SetParent(null);
                effect.Play();
            }
            Destroy(layerObjects[index]);
            // Removing the entry keeps GetLayerCount equal to the number of lamps left.
            layerObjects.RemoveAt(index);
            totalLamp -= 1;
            Project.onChipDestroyLayer.Invoke(totalLamp, "LavaLamp");
        }
    }
    #endregion

    #region INeedToBeSetup
    public void OnSetupByContentInfo(Slot slot, SlotContent info)
    {
        // The layer is set first because SetLampPosition and the trimming loop read it, and
        // spriteDic must be filled before SetupLampColor uses it.
        this.layer = info["layer"].Int;
        Repaint(this, info["color"].ItemColor);
        SetLampPosition();
        // Walks backwards so RemoveAt never shifts a lamp not yet visited; with layer 3 and six
        // lamps, indices 5, 4 and 3 are removed.
        for (int i = layerObjects.Count - 1; i >= 0; i--)
        {
            if (i >= layer)
            {
                Destroy(layerObjects[i]);
                layerObjects.RemoveAt(i);
            }
        }
        foreach (ItemColor clr in SessionInfo.current.colorMask.Values)
        {
            // One sprite per color in the mask, found by name containment; the value is null when
            // no sprite name matches, and Add throws if the same color appears twice.
            spriteDic.Add(clr.ToString().ToLower(), spriteList.Find(go => go.name.ToLower().Contains(clr.ToString().ToLower())));
        }

        foreach (KeyValuePair<string, Sprite> kvp in spriteDic)
        {
            Debug.Log("key: " + kvp.Key + " value:" + kvp.Value);
        }

        SetupLampColor();
        StartCoroutine(playIdleAnimation());
        totalLamp += layer;
        Project.onChipDestroyLayer.Invoke(totalLamp, "LavaLamp");
    }

    /// <summary>
    /// With fewer than five layers, shifts the upper half of the lamps 0.1 units alternately left
    /// and right. With layer 3, the loop runs from i=2 down to 3/2=1, so lamp 2 moves -0.1 and lamp
    /// 1 moves +0.1.
    /// </summary>
    private void SetLampPosition()
    {
        int side = -1;
        if (layer < 5)
        {
            for (int i = layer - 1; i >= Mathf.FloorToInt(layer / 2); i--)
            {
                Vector3 pos = layerObjects[i].transform.position;
                pos.x += side * .1f;
                layerObjects[i].transform.position = pos;
                side = side == 1 ? -1 : 1;
            }
        }
    }

    /// <summary>
    /// A known color is first mapped through the session's color mask. If the mapped color has a
    /// sprite, every lamp gets that sprite, name and bulb tint. Otherwise lamp i takes the i-th key
    /// and sprite of spriteDic, so the lamps show different colors.
    /// </summary>
    private void SetupLampColor()
    {
        if (color != ItemColor.Unknown)
        {
            color = SessionInfo.current.colorMask[color];
        }

        string colorName = color.ToString().ToLower();
        if (spriteDic.ContainsKey(colorName))
        {
            foreach (GameObject lamp in layerObjects)
            {
                lamp.GetComponent<SpriteRenderer>().sprite = spriteDic[colorName];
                // Lamp names are the color keys that OnContentDestroyed compares with the matched
                // chip's color.
                lamp.name = colorName;
                Transform maskBulb = lamp.transform.Find("mask");
                for (int i = 0; i < maskBulb.childCount; i++)
                {
                    Color color = Color.black;
                    ColorUtility.TryParseHtmlString(hexColorDic[colorName], out color);
                    maskBulb.GetChild(i).GetComponent<SpriteRenderer>().color = color;
                }
                var animLamp = maskBulb.GetComponent<Animation>();
                // Chooses a clip named "LavaLampIdle N", where N runs from 0 to the clip count
                // minus one, so the clips must be named in that pattern.
                animLamp.clip = animLamp.GetClip("LavaLampIdle " + Random.Range(0, animLamp.GetClipCount()));
            }
        }
        else
        {
            for (int i = 0; i < layerObjects.Count; i++)
            {
                // The same position i is read from Values and Keys, so each lamp's sprite and name
                // come from one dictionary entry.
                layerObjects[i].GetComponent<SpriteRenderer>().sprite = spriteDic.Values.Get(i);
                layerObjects[i].name = spriteDic.Keys.Get(i);
                Transform maskBulb = layerObjects[i].transform.Find("mask");
                for (int j = 0; j < maskBulb.childCount; j++)
                {
                    Color color = Color.black;
                    ColorUtility.TryParseHtmlString(hexColorDic[spriteDic.Keys.Get(i)], out color);
                    maskBulb.GetChild(j).GetComponent<SpriteRenderer>().color = color;
                }
                var animLamp = maskBulb.GetComponent<Animation>();
                animLamp.clip = animLamp.GetClip("LavaLampIdle " + Random.Range(0, animLamp.GetClipCount()));
            }
        }
    }

    /// <summary>
    /// Starts each lamp's mask animation one to two seconds after the previous one, so the lamps do
    /// not pulse in step.
    /// </summary>
    private IEnumerator playIdleAnimation()
    {
        for (int i = 0; i < layerObjects.Count; i++)
        {
            var anim = layerObjects[i].transform.Find("mask").GetComponent<Animation>();
            anim.Play();
            yield return new WaitForSeconds(Random.Range(1f,2f));
        }
        yield return null;
    }

    public void OnSetup(Slot slot)
    {

    }
    #endregion

    /// <summary>
    /// Only simple chips destroyed by matching count, within one four-side step of a covered slot,
    /// and only while the lamp has not lost a layer during the current match. On a color hit, the
    /// covered slot is hit with an unknown reason, which leads to OnChangeLayer removing the stored
    /// lamp. If no lamp has that color, nothing happens.
    /// </summary>
    private void OnContentDestroyed(ISlotContent content)
    {
        if (content.hitReason != HitReason.Matching)
            return;
       for (int i = 0; i < slotList.Count; i++)
        {
            if (content is SimpleChip && slotList[i].position.FourSideDistanceTo(content.slot.position) <= 1 && layerDecreasedDate != SessionInfo.current.rule.matchDate)
            {
                colorName = content.colored.color.ToString().ToLower();
                if (layerObjects.Contains(go => go.name == colorName))
                {
                    indexOfLayerObjects = layerObjects.IndexOf(layerObjects.Find(go=>go.name == colorName));
                    slotList[i].HitAndScore(HitReason.Unknown);
                }
            }
        }
    }
}
