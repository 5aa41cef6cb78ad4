using UnityEngine;

/// <summary>
/// The glow behind a bomb piece; it draws just under the piece's sprite.
/// </summary>
public class BombGlowAnim : MonoBehaviour
{
    public void UpdateSorting(int sortingOrder)
    {
        foreach (SpriteRenderer glow in GetComponentsInChildren<SpriteRenderer>(true))
        {
            glow.sortingOrder = sortingOrder;
        }
    }
}
