using System.Collections;
using UnityEngine;

/// <summary>
/// A board reaction that the rule runs after each move (Move) or after each move with a match
/// (Match), by priority. React yields ReactionResult.Gravity when the board should settle again.
/// </summary>
public abstract class Reaction : MonoBehaviour {
	public abstract int GetPriority();

	public abstract ReactionType GetReactionType();

	public abstract IEnumerator React();
}
