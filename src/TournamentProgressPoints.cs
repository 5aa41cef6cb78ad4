/*
 * Declares an empty MonoBehaviour that has no fields or methods.
 */
using Firebase.Analytics;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TournamentProgressPoints : MonoBehaviour
{
}
