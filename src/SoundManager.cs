using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sound effects and music of the persistent AllScene/SoundManager object. Clips load from
/// Resources/AllScene/Sounds/&lt;name&gt;; a group is a folder there, and LoadFromGroup picks one of its
/// clips. A volume or pitch of float.MaxValue means the default.
/// </summary>
public class SoundManager : MonoBehaviour
{
    const string SOUND_PATH = "AllScene/Sounds/";

    public AudioSource musicSource;
    public AudioSource sfxSource;

    static SoundManager instance;
    static bool sfxMuted;
    static readonly Dictionary<string, int> cappedFrames = new Dictionary<string, int>();

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public static void PlaySFX(string clipName, bool looping = false, float delay = 0f, float volume = float.MaxValue, float pitch = float.MaxValue, Vector3 location = default(Vector3), Action runOnEndFunction = null, SoundDuckingSetting duckingSetting = SoundDuckingSetting.DoNotDuck, float duckVolume = 0f, float duckPitch = 1f)
    {
        PlaySFX(Resources.Load<AudioClip>(SOUND_PATH + clipName), looping, delay, volume, pitch, location);
    }

    public static void PlaySFX(AudioClip clip, bool looping = false, float delay = 0f, float volume = float.MaxValue, float pitch = float.MaxValue, Vector3 location = default(Vector3))
    {
        if (instance == null || sfxMuted || clip == null) return;
        instance.sfxSource.PlayOneShot(clip, volume == float.MaxValue ? 1f : volume);
    }

    /// <summary>
    /// Plays the clip at most once a frame for each cappedID, so a burst of collects makes one sound.
    /// </summary>
    public static void PlayCappedSFX(AudioClip clip, string cappedID, float volume = float.MaxValue, float pitch = float.MaxValue, Vector3 location = default(Vector3))
    {
        if (cappedFrames.TryGetValue(cappedID, out int frame) && frame == Time.frameCount) return;
        cappedFrames[cappedID] = Time.frameCount;
        PlaySFX(clip, false, 0f, volume, pitch, location);
    }

    public static AudioClip LoadFromGroup(string groupName)
    {
        AudioClip[] clips = Resources.LoadAll<AudioClip>(SOUND_PATH + groupName);
        return clips.Length > 0 ? clips[UnityEngine.Random.Range(0, clips.Length)] : null;
    }

    public static void MuteMusic(bool mute)
    {
        if (instance != null) instance.musicSource.mute = mute;
    }

    public static void MuteSFX(bool mute)
    {
        sfxMuted = mute;
    }

    public static void SetVolumeMusic(float volume)
    {
        if (instance != null) instance.musicSource.volume = volume;
    }
}
