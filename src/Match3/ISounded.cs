/*
 * Implementers hand out their sound names through one enumerator that callers step through.
 */
using System.Collections;

public interface ISounded {
	IEnumerator GetSoundNames();
}
