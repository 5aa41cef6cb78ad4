/*
 * A vacuum-cleaner chip that spans two slots and is filled by same-coloured simple chips. Fill
 * flies each chip into it, destroys the chip and animates the fill bar toward CurrentFill over
 * MaxFill. Once full, canDestroy turns true and Destroying runs LaunchVacuum. LaunchVacuum scores,
 * plays the explosion, hits every active slot on its facing side of the row or column, then slides
 * the cleaner off screen. Direction is loaded from level data in OnSetupByContentInfo and
 * GetFilledSlot, and it drives the transform, the occupied slots, the hit line and the exit path.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Xml.Linq;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Yurowm.GameCore;

public class VacuumCleaner : IChip, IColored, INeedToFilled, IMultiSlot, IDirection, INonClickable, INeedToBeSetup, IDestroyable, IAntiGravity
{
    [SerializeField] Canvas _fillCanvas;

    /// <summary>
    /// Backing fields are filled from level data by OnSetupByContentInfo and written back by
    /// Serialize.
    /// </summary>
    ItemColor _color;
    int _maxFill;
    int _priority;
    /// <summary>
    /// Counts the chips taken in so far; Fill increments it once per chip, and CanFill stops
    /// accepting at MaxFill.
    /// </summary>
    int currentFill;
    Direction _direction;

    [SerializeField]
    Image fillBarImage;

    [SerializeField]
    GameObject explosionGO;
    
    /// <summary>
    /// Holds the running fill-bar animation so a later Fill can stop it before starting a new one.
    /// </summary>
    Coroutine fillCoroutine;

    public int CurrentFill
    {
        get
        {
            return currentFill;
        }
    }
    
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

    public int GetMaxFill()
    {
        return 50;
    }

    public int MaxFill
    {
        get
        {
            return _maxFill;
        }

        set
        {
            _maxFill = value;
        }
    }

    public int Priority
    {
        get
        {
            return _priority;
        }

        set
        {
            _priority = value;
        }
    }

    public Direction Direction
    {
        get
        {
            return _direction;
        }

        // Assigning also reorients the transform. Left mirrors the sprite with a negative x scale,
        // Top rotates +90 degrees and Bottom rotates -90 degrees.
        set
        {
            _direction = value;

            if(value == Direction.Left) {
                transform.eulerAngles = new Vector3(0, 0, 0);
                transform.localScale = new Vector3(-1, 1, 1);
            } else if(value == Direction.Right) {
                transform.eulerAngles = new Vector3(0, 0, 0);
                transform.localScale = new Vector3(1, 1, 1);
            } else if(value == Direction.Top) {
                transform.localScale = new Vector3(1, 1, 1);
                transform.eulerAngles = new Vector3(0, 0, 90);
            } else if(value == Direction.Bottom) {
                transform.localScale = new Vector3(1, 1, 1);
                transform.eulerAngles = new Vector3(0, 0, -90);
            }
        }
    }

    /// <summary>
    /// Accepts only a SimpleChip of the same colour and only while there is room. For example, with
    /// MaxFill 3 and currentFill 3 it returns false.
    /// </summary>
    public bool CanFill(ISlotContent content)
    {
        return content as SimpleChip != null && content.colored.color == color && CurrentFill < MaxFill;
    }

    /// <summary>
    /// The counter is raised before the flight animation, so CanFill sees the reserved place at
    /// once.
    /// </summary>
    public IEnumerator Fill(ISlotContent content)
    {
        currentFill++;
        bool isAnimating = true;

        // When the flight finishes, the content's Destroying coroutine is started and then the
        // content is killed.
        StartCoroutine(AnimateContentToFill(content, () => {
            isAnimating = false;
            if (content is IBomb || content is INeedToFilled) {
                StartCoroutine((content as IDestroyable).Destroying());
            } else {   
                StartCoroutine((content as IDestroyable).Destroying());             
            }
            content.Kill();
        }));

        yield return new WaitWhile(() => isAnimating == true);

        // Stopping the previous bar animation keeps two FillBar coroutines from writing fillAmount
        // at once.
        if (fillCoroutine != null) {
            StopCoroutine(fillCoroutine);
            fillCoroutine = null;
        }
        isAnimating = true;
        float fill = CurrentFill;
        fillCoroutine = StartCoroutine(FillBar(1f, fill));
        if(currentFill == MaxFill) {
            yield return new WaitWhile(() => fillBarImage.fillAmount >= fill/MaxFill);
        }
    }

    /// <summary>
    /// Each frame it lerps from the current fillAmount toward fill/MaxFill by the elapsed fraction,
    /// so the bar eases in and reaches the target exactly when totalTime equals time. For example,
    /// fill 3 with MaxFill 4 ends at 0.75.
    /// </summary>
    private IEnumerator FillBar(float time, float fill)
    {
        float endValue = (float)fill / MaxFill;
        float totalTime = 0;

        // totalTime is clamped to time below, so Approximately eventually succeeds and the loop
        // ends.
        while (!Mathf.Approximately(totalTime, time)) {
            totalTime += Time.deltaTime;
            totalTime = Mathf.Min(totalTime, time);

            fillBarImage.fillAmount = Mathf.Lerp(fillBarImage.fillAmount, endValue, totalTime);

            yield return null;
        }
    }

    /// <summary>
    /// Runs two 0.5-second phases in sequence: a linear move from the content's start position to
    /// the cleaner's position, then a shrink toward zero scale. After both, it invokes OnComplete.
    /// </summary>
    public IEnumerator AnimateContentToFill(ISlotContent content, Action OnComplete)
    {        
        float time = 0.5f;
        float diffX = 1;
        float diffY = 1;
        float startX = 1;
        float startY = 1;

        if (content != null) {
            diffX = transform.position.x - content.transform.position.x;
            diffY = transform.position.y - content.transform.position.y;
            startX = content.transform.position.x;
            startY = content.transform.position.y;
        }

        float totalTime = 0;

        // Moving every child sprite to the SlotFront sorting layer keeps the flying chip drawn
        // above the board.
        var images = content.GetComponentsInChildren<SpriteRenderer>();
        for (var i = 0; i < images.Length; i++)
            images[i].sortingLayerID = SortingLayer.NameToID("SlotFront");

        while (!Mathf.Approximately(totalTime, time))
        {
            totalTime += Time.deltaTime;
            totalTime = Mathf.Min(totalTime, time);

            if (content != null) {
                // The position is start plus the elapsed fraction of the offset, and the content's
                // own z is kept.
                content.transform.position = new Vector3(startX + (totalTime/time)*diffX, startY + (totalTime/time)*diffY, content.transform.position.z);
            }
            yield return null;
        }
        totalTime = 0;
        time = 0.5f;
        while (!Mathf.Approximately(totalTime, time))
        {
            totalTime += Time.deltaTime;
            totalTime = Mathf.Min(totalTime, time);

            if (content != null) {
                // Lerping from the current scale with a growing fraction shrinks faster toward the
                // end and reaches zero at fraction 1.
                content.transform.localScale = Vector3.Lerp(content.transform.localScale, Vector3.zero, totalTime/time);
            }
            yield return null;
        }

        if(OnComplete != null)
            OnComplete();
    }

    /// <summary>
    /// Waits until LaunchVacuum reports completion through its callback.
    /// </summary>
    public IEnumerator Destroying()
    {
        bool isAnimating = true;
        StartCoroutine(LaunchVacuum(()=> {
            isAnimating = false;
        }));

        yield return new WaitWhile(() => isAnimating == true);
    }

    /// <summary>
    /// The end position lies just outside the screen edge the cleaner faces. The screen corners are
    /// converted to world space and then pushed out by half a renderer's size.
    /// </summary>
    private IEnumerator LaunchVacuum(Action OnComplete)
    {
        float time = 0.5f;
        float totalTime = 0;
        var spriteRenderer = transform.Find("Icon").GetComponent<SpriteRenderer>();
        var mesh = MonoBehaviourAssistant<FieldAssistant>.main.sceneFolder.GetComponentInChildren<MeshRenderer>();
        var endPos = Vector3.zero;
        var camera = Singleton<Core>.Instance.cameraMain;
        var topRightScreen = camera.ScreenToWorldPoint(
                                    new Vector3(
                                        Screen.width,
                                        Screen.height,
                                        0));
        var botLeftScreen = camera.ScreenToWorldPoint(
                            new Vector3(
                                        0,
                                        0,
                                        0));

        switch(Direction) {
            case Direction.Top:
               endPos = new Vector3(spriteRenderer.transform.position.x, topRightScreen.y + spriteRenderer.bounds.size.y / 2f, spriteRenderer.transform.position.z);
                break;
            case Direction.Bottom:
                endPos = new Vector3(spriteRenderer.transform.position.x, botLeftScreen.y - spriteRenderer.bounds.size.y / 2f, spriteRenderer.transform.position.z);
                break;
            case Direction.Left:
                // The Left case offsets by the scene folder's MeshRenderer width, not the icon
                // sprite's width.
                endPos = new Vector3(botLeftScreen.x - mesh.bounds.size.x / 2f, spriteRenderer.transform.position.y, spriteRenderer.transform.position.z);
                break;
            case Direction.Right:
                endPos = new Vector3(topRightScreen.x + spriteRenderer.bounds.size.x / 2f, spriteRenderer.transform.position.y, spriteRenderer.transform.position.z);
                break;
        }
        
        // The score point is added and the explosion shown before any slot is hit, and the
        // half-second wait delays the hits.
        SessionInfo.current.AddScorePoint(1);
        explosionGO.gameObject.SetActive(true);
        explosionGO.GetComponentInChildren<ParticleSystem>().Play();
        yield return new WaitForSeconds(0.5f);
        explosionGO.GetComponentInChildren<ParticleSystem>().Stop();
        totalTime = 0;
        bool isHorizontal = false;
        bool isRight = false;
        bool isTop = false;
        var slotToCheck = slot;
        switch (Direction) {
            case Direction.Right:
            isHorizontal = true;
            isRight = true;
            break;
            case Direction.Left:
            isHorizontal = true;
            break;
            case Direction.Top:
            isTop = true;
            break;
            case Direction.Bottom:
            break;
        }
        // Keeps the active slots on the cleaner's row (horizontal) or column (vertical) from its
        // own slot outward in the facing direction. The comparison is inclusive, so the cleaner's
        // own slot is kept. For example, facing Right from (2,5) keeps (2,5), (3,5), (4,5) and so
        // on.
        var emptySlots = Slot.allActive.Values.Where(slot => {
                if (isHorizontal == true) {
                    return slot.y == slotToCheck.y && (isRight ? slot.x >= slotToCheck.x : slot.x <= slotToCheck.x);
                } else {
                    return slot.x == slotToCheck.x && (isTop ? slot.y >= slotToCheck.y : slot.y <= slotToCheck.y);
                }
            }).ToList();

        foreach( var item in emptySlots) {
            if(item != null) {
                // Only active slots holding an IDestroyable chip are hit, with reason Vacuum.
                if(item.isActiveSlot && item.chip != null && item.chip as IDestroyable != null) {
                    item.Hit(HitReason.Vacuum);              
                }
            }
        }
        while (!Mathf.Approximately(totalTime, time))
        {
            totalTime += Time.deltaTime;
            totalTime = Mathf.Min(totalTime, time);


            // Lerps from the current position with a growing fraction, so the move accelerates and
            // lands on endPos at fraction 1.
            transform.position = Vector3.Lerp(transform.position, endPos, totalTime/time);
            
            yield return null;
        }
        OnComplete();
    }


    /// <summary>
    /// Returns the given slot, or the cleaner's own slot, plus its neighbour on the facing side.
    /// Before that, it refreshes Direction from the level design entry named VacuumCleaner at this
    /// slot's position. If no such entry exists there, the dictionary lookup throws.
    /// </summary>
    public List<Slot> GetFilledSlot( Slot slot = null )
    {
        LevelDesign design = SessionInfo.current.design;
        var dictionary = design.slots.ToDictionary(x => x.position, x => x.content.FirstOrDefault(y => y.name == "VacuumCleaner")).RemoveAll(x => x.Value == null);

        SlotContent content = dictionary[this.slot.position];

        Direction = content["direction"].Direction;

        List<Slot> slots = new List<Slot>();

        if (slot == null) 
            slot = this.slot;
        
        slots.Add(slot);
        
        switch(Direction) {
            case Direction.Bottom:
             slots.Add(slot[Side.bottom]);
            break;
            case Direction.Top:
             slots.Add(slot[Side.top]);
            break;
            case Direction.Left:
             slots.Add(slot[Side.left]);
            break;
            case Direction.Right:
             slots.Add(slot[Side.right]);
            break;
        }  

        return slots;
    }


    /// <summary>
    /// Writes colour and direction as enum integers, and fill and priority as plain integers;
    /// Deserialize reads the same four attribute names back.
    /// </summary>
    public override void Serialize(XElement xContent)
    {
        xContent.Add(new XAttribute("color", (int) _color));
        xContent.Add(new XAttribute("direction", (int) _direction));
        xContent.Add(new XAttribute("fill", _maxFill));
        xContent.Add(new XAttribute("priority", _priority));
	}

    /// <summary>
    /// Every attribute must be present and numeric, or the parse fails.
    /// </summary>
    public override void Deserialize(XElement xContent, SlotContent slotContent)
    {
        slotContent["color"].ItemColor = (ItemColor) int.Parse(xContent.Attribute("color").Value);
        slotContent["direction"].Direction = (Direction) int.Parse(xContent.Attribute("direction").Value);
        slotContent["fill"].Int = int.Parse(xContent.Attribute("fill").Value);
        slotContent["priority"].Int = int.Parse(xContent.Attribute("priority").Value);
    }

    /// <summary>
    /// Applies the level-data values and empties the fill bar. Setting Direction here also orients
    /// the transform.
    /// </summary>
    public void OnSetupByContentInfo(Slot slot, SlotContent info)
    {
        this.Repaint(info["color"].ItemColor);
        Direction = info["direction"].Direction;
        MaxFill = info["fill"].Int;
        Priority = info["priority"].Int;
        fillBarImage.fillAmount = 0;
    }

    public void OnSetup(Slot slot)
    {
        // Without level data the colour is picked at random from the session's colour mask.
        // Reassigning Direction reapplies its transform orientation.
        this.Repaint(Utils.GetRandom(SessionInfo.current.colorMask.Values));
        Direction = _direction;
        MaxFill = _maxFill;
        Priority = _priority;
    }

    /// <summary>
    /// Maps the facing direction to its side with value 1, and falls back to the right side.
    /// </summary>
    public Dictionary<Side, int> GetFilledSide()
    {
        switch(Direction) {
            case Direction.Bottom:
                return new Dictionary<Side, int>() { { Side.bottom, 1 } };
            case Direction.Top:
                return new Dictionary<Side, int>() { { Side.top, 1 } };
            case Direction.Left:
                return new Dictionary<Side, int>() { { Side.left, 1 } };
            case Direction.Right:
                return new Dictionary<Side, int>() { { Side.right, 1 } };
        }

        return new Dictionary<Side, int>() { { Side.right, 1 } };
    }
    public bool CanChangeLayer()
    {
        return false;
    }

    public bool CountAsASlot()
    {
        return true;
    }

    public void SetCanvasSorting(int layerID, int sortOrder)
    {
        fillCanvas.sortingLayerID = layerID;
        fillCanvas.sortingOrder = sortOrder;
    }


    public Canvas fillCanvas { get { return _fillCanvas; } }
    public int destroyReward { get { return 1; } }
    /// <summary>
    /// The cleaner may be destroyed only once it is exactly full.
    /// </summary>
    public bool canDestroy { get { return CurrentFill == MaxFill; } }
}
