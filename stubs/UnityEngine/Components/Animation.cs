// Stand-in for UnityEngine.Animation: clips and states are named placeholders with no keys, so a played clip ends at once.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
    }

    public class AnimationState
    {
        public float time { get; set; }
        public float length => 0f;
        public float speed { get; set; } = 1f;
        public float normalizedSpeed { get; set; } = 1f;
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationClip clip { get; set; }
        public bool isPlaying => false;

        public AnimationState this[string name] => states.TryGetValue(name, out var s) ? s : states[name] = new AnimationState();

        public bool Play() => clip != null;
        public bool Play(string animation) { clip = GetClip(animation); return true; }
        public bool IsPlaying(string name) => false;
        public void Stop() { }
        public void Sample() { }
        public int GetClipCount() => clips.Count;

        public void RemoveClip(string clipName) { clips.Remove(clipName); states.Remove(clipName); }

        /// <summary>
        /// An unknown name gets a new clip, and the indexer a new state, where Unity returns null;
        /// Play(string) so always returns true.
        /// </summary>
        public AnimationClip GetClip(string name)
        {
            if (!clips.TryGetValue(name, out var c)) clips[name] = c = new AnimationClip { name = name };
            return c;
        }
    }
}
