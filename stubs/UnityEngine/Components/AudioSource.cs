// Stand-in for UnityEngine.AudioSource: no audio device; clips are accepted and nothing plays.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public bool mute { get; set; }
        public float volume { get; set; } = 1f;

        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }
}
