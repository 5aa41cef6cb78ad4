/*
 * A colored chip takes a hit when an adjacent simple chip of the same color is cleared by a match.
 * It takes a random color from the session's color mask on setup, or a stored color from level
 * data. Each time a match happens, ChangeColor moves it to the next color in the mask and
 * StartChangingColor fades its icon to that color. GenerationCondition lets new lanterns spawn
 * only while the collection goal still needs more than are alive.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using Yurowm.GameCore;

public class PaperLantern : IChip, IDestroyable, INeedToBeSetup, IColored, IGeneratedWithProbability, IGeneratedWithCondition {
    public int currentColorInt = 0;

    [HideInInspector] public Animation anim;

    public ItemColor currentColor = ItemColor.Unknown;
    [SerializeField] SpriteRenderer lightRenderer;
    [SerializeField] SpriteRenderer iconRenderer;
    LevelDesign design;
    
/// <summary>
/// Rebuilt from colorMask.Values on every access, so currentColorInt indexes whatever order that
/// collection gives at the time.
/// </summary>
public List<ItemColor> availableColor => SessionInfo.current.colorMask.Values.ToList();
public override void Initialize() {
        base.Initialize();
        anim = GetComponent<Animation>();
        Project.onSlotContentPrepareToDestroy.AddListener(OnChipDestroyed);
    }

    public override void OnKill() {
        Project.onSlotContentPrepareToDestroy.RemoveListener(OnChipDestroyed);
    }

    public int destroyReward => 3;

    public bool canDestroy => true;

    public ItemColor color {
        get { return currentColor; }
        set { currentColor = value; }
    }

    /// <summary>
    /// Ignores its own destruction, destruction while it is already being destroyed, non-match hits
    /// and other lanterns. Each qualifying adjacent chip calls HitAndScore separately.
    /// </summary>
    void OnChipDestroyed(ISlotContent content) {
        if (destroying)
            return;
        if (content == this)
            return;
        if (content.hitReason != HitReason.Matching)
            return;
        if (content is PaperLantern)
            return;
        if (content is SimpleChip && content.colored != null && content.colored.color == color &&
            slot.position.FourSideDistanceTo(content.slot.position) <= 1)
            slot.HitAndScore();
    }

    public override void Serialize(System.Xml.Linq.XElement xContent) {
        xContent.Add(new System.Xml.Linq.XAttribute("color", (int) currentColor));
    }

    public override void Deserialize(System.Xml.Linq.XElement xContent, SlotContent slotContent) {
        slotContent["color"].ItemColor = (ItemColor) int.Parse(xContent.Attribute("color").Value);
    }

    /// <summary>
    /// The index is looked up after Repaint. A color that is not in the list gives -1, and the next
    /// ChangeColor turns that into 0.
    /// </summary>
    public void OnSetup(Slot slot) {
        this.Repaint(availableColor.GetRandom());
        currentColorInt = availableColor.IndexOf(currentColor);
        StartCoroutine(ChangeLightSortingOrder());
    }

    /// <summary>
    /// Waits frame by frame until the icon's sorting order reaches 2, then puts the light one order
    /// above it.
    /// </summary>
    IEnumerator ChangeLightSortingOrder() {
        while (iconRenderer.sortingOrder < 2) yield return null;
        lightRenderer.sortingOrder = iconRenderer.sortingOrder + 1;
    }

    public IEnumerator Destroying() {
        sound.Play("Destroying");
        yield return animator.PlayAndWait("Destroying");
    }

    public void OnSetupByContentInfo(Slot slot, SlotContent info) {
        // A color that is already assigned is kept. The stored content info is used only while the
        // color is still Unknown.
        if (currentColor == ItemColor.Unknown)
            currentColor = info["color"].ItemColor;
        currentColorInt = availableColor.IndexOf(currentColor);
        this.Repaint(currentColor);
        lightRenderer.sortingOrder = iconRenderer.sortingOrder + 1;
    }

    /// <summary>
    /// Steps forward and wraps around. With 4 colors, index 3 becomes 4 % 4 = 0, the first color.
    /// Only the data changes here, and StartChangingColor updates the visuals.
    /// </summary>
    public void ChangeColor() {
        currentColorInt++;
        currentColorInt %= availableColor.Count;
        currentColor = availableColor[currentColorInt];
    }


    public void StartChangingColor(){
        StartCoroutine(StartChangingColorCor());
    }
    
    IEnumerator StartChangingColorCor(){
        var t = 0f;
        var duration = 0.2f;
        var _currentColor = iconRenderer.color;
        while(t < duration) {
            t += Time.deltaTime;
            // t is clamped so that the last frame's lerp factor is exactly 1 and the icon ends on
            // the target color.
            if (t > duration) t = duration;
            var perc = t / duration;
            iconRenderer.color = Color.Lerp(_currentColor, RealColors.Get(currentColor), perc);
            yield return null;
        }
        yield return null;
    }

    /// <summary>
    /// For example, if 3 lanterns are still needed and 2 are alive, 3 &gt; 2 allows one more. With
    /// 3 alive it returns false.
    /// </summary>
    public bool GenerationCondition() {
        var count = ILiveContent.Count<PaperLantern>();
        var needToCollect = SessionInfo.current.ChipCompleteTargetLeft<PaperLantern>();
        return needToCollect > count;
    }
}
