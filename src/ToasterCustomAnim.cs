/*
 * Switches the first child SpriteRenderer, including inactive ones, between the UI Canvas layer at
 * order 200 and the SlotFront layer at order 1. Order 200 lifts the sprite above other UI sprites
 * with lower orders.
 */
using UnityEngine;

public class ToasterCustomAnim : MonoBehaviour
{
    SpriteRenderer spriteRenderer;

    void Awake()
    {
        spriteRenderer = GetComponentInChildren<SpriteRenderer>(true);
    }

    public void SetToUI()
    {
        // Both setters do nothing if no renderer was found in Awake.
        if (spriteRenderer)
        {
            spriteRenderer.sortingLayerID = SortingLayer.NameToID("UI Canvas");
            spriteRenderer.sortingOrder = 200;
        }
    }

    public void SetToSlotFront()
    {
        if (spriteRenderer)
        {
            spriteRenderer.sortingLayerID = SortingLayer.NameToID("SlotFront");
            spriteRenderer.sortingOrder = 1;
        }
    }
}
