/*
 * Content running a coroutine when the game's move count changes.
 */
using System.Collections;

public interface IGameMoveDependable {
	IEnumerator OnGameMovesChanged(int moves);
}
