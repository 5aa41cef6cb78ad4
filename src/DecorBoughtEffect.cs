using UnityEngine;

/// <summary>
/// The sparkle of the decor scene that plays where a decor item was just bought. The scene holds
/// one; it registers itself when it wakes.
/// </summary>
public class DecorBoughtEffect : MonoBehaviour
{
    public static DecorBoughtEffect Instance { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    public void Show(Vector3 position)
    {
        transform.position = position;
        foreach (ParticleSystem particles in GetComponentsInChildren<ParticleSystem>(true))
        {
            particles.Play();
        }
    }
}
