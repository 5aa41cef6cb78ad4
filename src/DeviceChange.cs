using System;
using UnityEngine;

/// <summary>
/// Raises OnResolutionChange when the screen size changes, e.g. on rotation or a window resize.
/// </summary>
public class DeviceChange : MonoBehaviour
{
    public static event Action OnResolutionChange;

    Vector2 resolution;

    void Awake()
    {
        resolution = new Vector2(Screen.width, Screen.height);
    }

    void Update()
    {
        Vector2 current = new Vector2(Screen.width, Screen.height);
        if (current != resolution)
        {
            resolution = current;
            OnResolutionChange?.Invoke();
        }
    }
}
