/*
 * Puts a copy of the placeholder template over each given UI rect and keeps the copies under a
 * fresh id. StopLoading destroys them by that id and ignores unknown ids.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Covers UI rects with a shimmering placeholder while their content loads. SetLoading returns the
/// id that StopLoading takes to remove them.
/// </summary>
public class LoadingPlaceholderManager : MonoBehaviour
{
    public LoadingPlaceholder placeholderTemplate;

    readonly Dictionary<string, List<GameObject>> placeholders = new Dictionary<string, List<GameObject>>();

    public string SetLoading(List<RectTransform> targets)
    {
        // Each call gets its own id, so overlapping loads can be stopped separately.
        string id = Guid.NewGuid().ToString("N");
        List<GameObject> covers = new List<GameObject>();
        foreach (RectTransform target in targets)
        {
            GameObject cover = Instantiate(placeholderTemplate.gameObject, target, false);
            RectTransform rect = cover.GetComponent<RectTransform>();
            // Stretched anchors with zero offsets make the cover fill its target exactly.
            rect.anchorMin = Vector2.zero;
            rect.anchorMax = Vector2.one;
            rect.offsetMin = rect.offsetMax = Vector2.zero;
            cover.SetActive(true);
            covers.Add(cover);
        }
        placeholders[id] = covers;
        return id;
    }

    public void StopLoading(string id)
    {
        if (placeholders.TryGetValue(id, out List<GameObject> covers))
        {
            foreach (GameObject cover in covers)
            {
                // A cover destroyed along with its target compares equal to null, so it is
                // skipped.
                if (cover != null) Destroy(cover);
            }
            placeholders.Remove(id);
        }
    }
}
