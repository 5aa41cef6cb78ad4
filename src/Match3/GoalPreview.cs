using UnityEngine;

/// <summary>
/// The goal preview shown before a level.
/// </summary>
public class GoalPreview : MonoBehaviour {
}
