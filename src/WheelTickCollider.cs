using UnityEngine;

/// <summary>
/// Plays a wheel tick sound on 2D collisions, at most once per second.
/// </summary>
public class WheelTickCollider : MonoBehaviour
{
    float lastTick;
    readonly float DELAY = 1f;

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (Time.time - lastTick < DELAY)
            return;

        lastTick = Time.time;
        SoundManager.PlaySFX("wheel_tick", false);
    }
}
