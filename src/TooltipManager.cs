/*
 * Provides two overlays on Core's top-layer canvas: short floating texts drawn from a pool, and a
 * single reusable tooltip. Start builds the text template and pool and instantiates the tooltip
 * widget from Resources, caching its parts, so it must run before either Show method. Floating
 * texts rise or fall by 100 units and then hide themselves, and a visible count stacks the
 * default-placed ones. ShowTooltip fills and sizes the widget, picks an arrow side, places the box
 * beside the given point and fades it in and out. The "tooltip" tween id lets
 * HideTooltipImmediately cancel it.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using EZObjectPools;

public enum TooltipArrow
{
    AUTO, TOP_LEFT, TOP_RIGHT, TOP, BOTTOM_LEFT, BOTTOM_RIGHT, BOTTOM,
    LEFT_TOP, LEFT_BOTTOM, LEFT, RIGHT_TOP, RIGHT_BOTTOM, RIGHT
}
public enum TooltipTheme
{
    White, Black
}

public class TooltipManager : MonoBehaviour
{
    public EZObjectPool textPool;
    public float gotSomethingTextDuration = 2;
    public GameObject tooltipWidget;
    RectTransform tooltipRectTransform, tooltipArrowRectTransform, tooltipDescRectTransform;
    TextMeshProUGUI tooltipTitle, tooltipDescription;
    CanvasGroup tooltipCG;

    /// <summary>
    /// Texts currently shown. Each ShowGotSomethingText raises it and each completed move tween
    /// lowers it, never below zero.
    /// </summary>
    int totalGotSomethingTextVisible;
	
    void Start()
    {
        // Got yourself something text
        GameObject gotSomethingTextGO = new GameObject("Got Something Text Info");
        TextMeshProUGUI gotSomethingTextComp = gotSomethingTextGO.AddComponent<TextMeshProUGUI>();
        gotSomethingTextComp.transform.SetParent(Core.Instance.topLayerCanvasGO.transform, false);
        gotSomethingTextComp.transform.SetAsFirstSibling();

        gotSomethingTextComp.fontSize = 72;
        gotSomethingTextComp.fontSizeMax = 72;
        gotSomethingTextComp.fontSizeMin = 60;
        gotSomethingTextComp.enableAutoSizing = true;
        gotSomethingTextComp.rectTransform.sizeDelta = new Vector2(350, 120);
        gotSomethingTextComp.alignment = TextAlignmentOptions.Midline;
        gotSomethingTextComp.raycastTarget = false;
        gotSomethingTextComp.font = Core.Instance.outlineFont;

        // The pool is built from the template with 20 objects, and the template itself is hidden
        // just after.
        textPool = EZObjectPool.CreateObjectPool(gotSomethingTextGO, "Got Something Text Pool", 20, true, true, true);
        textPool.transform.SetParent(Core.Instance.topLayerCanvasGO.transform, false);
        textPool.transform.SetAsFirstSibling();
        gotSomethingTextGO.SetActive(false);

        // Tooltip
        tooltipWidget = Instantiate(Resources.Load<GameObject>("AllScene/Tooltip Widget"), Core.Instance.topLayerCanvasGO.transform, false);
        tooltipWidget.transform.SetAsFirstSibling();
        tooltipWidget.SetActive(false);
        tooltipArrowRectTransform = tooltipWidget.transform.Find("Tooltip Arrow").GetComponent<RectTransform>();
        tooltipTitle = tooltipWidget.transform.Find("Tooltip Title Text").GetComponent<TextMeshProUGUI>();
        tooltipDescription = tooltipWidget.transform.Find("Tooltip Text").GetComponent<TextMeshProUGUI>();
        tooltipDescRectTransform = tooltipDescription.gameObject.GetComponent<RectTransform>();
        tooltipRectTransform = tooltipWidget.GetComponent<RectTransform>();
        tooltipCG = tooltipWidget.GetComponent<CanvasGroup>();
    }

    public void ShowGotSomethingText(string text, Vector2 position = default(Vector2), Color color = default(Color), int fontSize = 72, float showDuration = 2, bool top = true, float width = 500)
    {
        GameObject gotSomethingTextGO;
        // Converted from world space into the pool's local space before it is used as a local
        // position. When TryGetNextObject yields no object, nothing is shown.
        position = textPool.transform.InverseTransformPoint(position);
        if (textPool.TryGetNextObject(position, Quaternion.identity, out gotSomethingTextGO))
        {
            TextMeshProUGUI gotSomethingTextComp = gotSomethingTextGO.GetComponent<TextMeshProUGUI>();

            // Stacking tests the converted point, so it applies when the given point maps to the
            // pool's local origin: with 0 texts visible y is 50, with 2 it is -10.
            if (position == Vector2.zero)
            {
                position = new Vector2(0, 50 - totalGotSomethingTextVisible * 30);
            }
            gotSomethingTextComp.rectTransform.localPosition = position;
            gotSomethingTextComp.rectTransform.sizeDelta = new Vector2(width, 100);
            gotSomethingTextComp.fontSize = fontSize;
            gotSomethingTextComp.SetText(text);
            // The default Color parameter is (0,0,0,0), which equals Color.clear, so leaving out
            // color gives white text.
            if (color.Equals(Color.clear))
                gotSomethingTextComp.color = Color.white;
            else
                gotSomethingTextComp.color = color;

            gotSomethingTextGO.SetActive(true);
            // Moves 100 units up, or down when top is false, over showDuration with an OutExpo
            // ease, ignoring Time.timeScale. Completion hides the text and frees its stack slot.
            gotSomethingTextComp.rectTransform.DOLocalMoveY(position.y + (top ? 100 : -100), showDuration).SetEase(Ease.OutExpo).SetId("global").OnComplete(() =>
            {
                gotSomethingTextGO.SetActive(false);
                if (totalGotSomethingTextVisible > 0) totalGotSomethingTextVisible--;
            }).SetUpdate(true);
            totalGotSomethingTextVisible++;
        }
    }

    public void KillAllTweenAndDeactive()
    {
        foreach (Transform child in textPool.transform)
        {
            // Killing by the child transform stops the move tweens, whose target is that
            // transform, without running their OnComplete, so the count is reset by hand.
            DOTween.Kill(child);
            child.gameObject.SetActive(false);
        }
        totalGotSomethingTextVisible = 0;
    }

    public void ShowTooltip(string title = "", string desc = "", Vector2 position = default(Vector2), TooltipArrow tooltipArrow = TooltipArrow.AUTO, float width = 200, float tooltipOffset = 0.5f, float tooltipDuration = 4, TooltipTheme theme = TooltipTheme.White)
    {
        // Stops the previous call's fades on the canvas group, so a pending fade-out can't hide
        // this new tooltip.
        DOTween.Kill(tooltipCG);
        tooltipTitle.SetText(title);
        tooltipDescription.SetText(desc);
        tooltipRectTransform.sizeDelta = new Vector2(width, tooltipRectTransform.sizeDelta.y);

        tooltipWidget.SetActive(true);
        tooltipTitle.gameObject.SetActive(!string.IsNullOrEmpty(title));
        tooltipDescRectTransform.gameObject.SetActive(!string.IsNullOrEmpty(desc));


        // Forces the layout to apply the new width and text now, so the sizeDelta read next holds
        // the final height.
        LayoutRebuilder.ForceRebuildLayoutImmediate(tooltipRectTransform);
        var size = tooltipRectTransform.sizeDelta;

        if (theme == TooltipTheme.White)
        {
            tooltipWidget.GetComponent<Image>().color = Color.white;
            tooltipArrowRectTransform.gameObject.GetComponent<Image>().color = Color.white;
            tooltipDescription.color = Color.black;
            tooltipTitle.color = Color.red;
        }
        else if (theme == TooltipTheme.Black)
        {
            tooltipWidget.GetComponent<Image>().color = Color.black;
            tooltipArrowRectTransform.gameObject.GetComponent<Image>().color = Color.black;
            tooltipDescription.color = Color.white;
            tooltipTitle.color = Color.yellow;
        }

        if (tooltipArrow == TooltipArrow.AUTO)
        {
            // AUTO picks a TOP arrow for points above y = 0 and a BOTTOM arrow otherwise. It
            // switches to the left or right variant within 2 units of the edge given by
            // Core.halfScreenWidth / 100; if that were 5.4, x below -3.4 picks the left variant.
            if (position.y > 0)
            {
                if (position.x < -Core.halfScreenWidth / 100 + 2) tooltipArrow = TooltipArrow.TOP_LEFT;
                else if (position.x > Core.halfScreenWidth / 100 - 2) tooltipArrow = TooltipArrow.TOP_RIGHT;
                else tooltipArrow = TooltipArrow.TOP;
            }
            else
            {
                if (position.x < -Core.halfScreenWidth / 100 + 2) tooltipArrow = TooltipArrow.BOTTOM_LEFT;
                else if (position.x > Core.halfScreenWidth / 100 - 2) tooltipArrow = TooltipArrow.BOTTOM_RIGHT;
                else tooltipArrow = TooltipArrow.BOTTOM;
            }
        }

        float xAnchor, yAnchor, xOffset, yOffset;
        // Horizontal placement. LEFT arrows sit on the box's right edge and shift the box left of
        // the point, and corner variants put the arrow at 10% or 90% of the width. The final
        // branch covers RIGHT, RIGHT_TOP and RIGHT_BOTTOM.
        if (tooltipArrow == TooltipArrow.LEFT || tooltipArrow == TooltipArrow.LEFT_BOTTOM || tooltipArrow == TooltipArrow.LEFT_TOP)
        {
            xAnchor = 1;
            xOffset = -size.x * 0.005f - tooltipOffset;
        }
        else if (tooltipArrow == TooltipArrow.BOTTOM_LEFT || tooltipArrow == TooltipArrow.TOP_LEFT)
        {
            xAnchor = 0.1f;
            xOffset = size.x * 0.004f;
        }
        else if (tooltipArrow == TooltipArrow.TOP || tooltipArrow == TooltipArrow.BOTTOM)
        {
            xAnchor = 0.5f;
            xOffset = 0;
        }
        else if (tooltipArrow == TooltipArrow.BOTTOM_RIGHT || tooltipArrow == TooltipArrow.TOP_RIGHT)
        {
            xAnchor = 0.9f;
            xOffset = -size.x * 0.004f;
        }
        else
        {
            xAnchor = 0;
            // E.g. width 200 and the default offset 0.5 give xOffset 200 * 0.005 + 0.5 = 1.5.
            xOffset = size.x * 0.005f + tooltipOffset;
        }

        // Vertical placement mirrors this. BOTTOM arrows sit on the lower edge and lift the box
        // above the point, and the final branch covers TOP, TOP_LEFT and TOP_RIGHT, placing the
        // box below the point.
        if (tooltipArrow == TooltipArrow.BOTTOM || tooltipArrow == TooltipArrow.BOTTOM_LEFT || tooltipArrow == TooltipArrow.BOTTOM_RIGHT)
        {
            yAnchor = 0;
            yOffset = size.y * 0.005f + tooltipOffset;
        }
        else if (tooltipArrow == TooltipArrow.LEFT_BOTTOM || tooltipArrow == TooltipArrow.RIGHT_BOTTOM)
        {
            yAnchor = 0.2f;
            yOffset = size.y * 0.003f;
        }
        else if (tooltipArrow == TooltipArrow.RIGHT || tooltipArrow == TooltipArrow.LEFT)
        {
            yAnchor = 0.5f;
            yOffset = 0;
        }
        else if (tooltipArrow == TooltipArrow.LEFT_TOP || tooltipArrow == TooltipArrow.RIGHT_TOP)
        {
            yAnchor = 0.8f;
            yOffset = -size.y * 0.003f;
        }
        else
        {
            yAnchor = 1;
            yOffset = -size.y * 0.005f - tooltipOffset;
        }

        tooltipArrowRectTransform.anchorMin = tooltipArrowRectTransform.anchorMax = new Vector2(xAnchor, yAnchor);
        tooltipRectTransform.position = position + new Vector2(xOffset, yOffset);

        // Rotation follows the edge chosen above: 180 degrees on the top edge, 0 on the bottom, 90
        // for LEFT arrows on the right edge, and -90 for the rest.
        if (tooltipArrow == TooltipArrow.TOP || tooltipArrow == TooltipArrow.TOP_LEFT || tooltipArrow == TooltipArrow.TOP_RIGHT)
        {
            tooltipArrowRectTransform.rotation = Quaternion.Euler(new Vector3(0, 0, 180));
        }
        else if (tooltipArrow == TooltipArrow.BOTTOM || tooltipArrow == TooltipArrow.BOTTOM_LEFT || tooltipArrow == TooltipArrow.BOTTOM_RIGHT)
        {
            tooltipArrowRectTransform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
        }
        else if (tooltipArrow == TooltipArrow.LEFT || tooltipArrow == TooltipArrow.LEFT_BOTTOM || tooltipArrow == TooltipArrow.LEFT_TOP)
        {
            tooltipArrowRectTransform.rotation = Quaternion.Euler(new Vector3(0, 0, 90));
        }
        else
        {
            tooltipArrowRectTransform.rotation = Quaternion.Euler(new Vector3(0, 0, -90));
        }

        // The fade-out delay counts from this call, not from the end of the fade-in. With the
        // default 4 seconds the tooltip is fully shown from 0.5 s, starts fading at 4 s and is
        // deactivated at 4.5 s. These tweens lack SetUpdate(true), so they follow Time.timeScale.
        tooltipCG.alpha = 0;
        tooltipCG.DOFade(1f, 0.5f).SetId("tooltip");
        tooltipCG.DOFade(0, 0.5f).SetDelay(tooltipDuration).OnComplete(OnFadeTooltipComplete).SetId("tooltip");
        Core.globalTweens.Add("tooltip");
    }

    public bool IsShowing
    {
        get
        {
            // Stays true during the fade-out, until OnFadeTooltipComplete deactivates the widget.
            return tooltipWidget.activeInHierarchy;
        }
    }

    public void HideTooltipImmediately()
    {
        // Returns when the widget doesn't exist, e.g. before Start has run or after it was
        // destroyed.
        if (!tooltipWidget) return;
        // Killing by id cancels both fades without running OnFadeTooltipComplete, so the widget is
        // deactivated and its alpha reset here.
        DOTween.Kill("tooltip");
        tooltipWidget.SetActive(false);
        tooltipCG.alpha = 0;
    }

    void OnFadeTooltipComplete()
    {
        tooltipWidget.SetActive(false);
    }
}
