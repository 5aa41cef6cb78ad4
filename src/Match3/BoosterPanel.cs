using UnityEngine;

/// <summary>
/// The in-level booster bar.
/// </summary>
public class BoosterPanel : MonoBehaviour {
}
