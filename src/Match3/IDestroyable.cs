/*
 * Destroyable content: its reward, whether allowed, and its dying coroutine.
 */
using System.Collections;

public interface IDestroyable {
	int destroyReward { get; }
	bool canDestroy { get; }
	IEnumerator Destroying();
}
