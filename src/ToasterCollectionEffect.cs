/*
 * Draws the icon on the SlotFront layer, plays the "OnAwake" clip for 0.4 seconds, then removes
 * the "OnAwake" and "OnDeath" clips before starting the base flight.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ToasterCollectionEffect : CollectionEffect
{
    public override void Launch()
    {
        icon.sortingLayerID = SortingLayer.NameToID("SlotFront");
        icon.sortingOrder = 1;
        StartCoroutine(PopOutToast());
    }

    IEnumerator PopOutToast()
    {
        if(animator) animator.Play("OnAwake");
        yield return new WaitForSeconds(0.4f);
        if (animator)
        {
            // Once the base launch begins, the animator no longer holds either clip.
            animator.RemoveClip("OnAwake");
            animator.RemoveClip("OnDeath");
        }
        base.Launch();
    }
}
