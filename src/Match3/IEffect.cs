using UnityEngine;

/// <summary>
/// A one-shot effect: it plays its animation and is gone after its lifetime.
/// </summary>
public class IEffect : MonoBehaviour {
	public float lifetime = 1f;

	public void Play() {
		Animation animation = GetComponent<Animation>();
		if (animation) animation.Play();
		Destroy(gameObject, lifetime);
	}
}
