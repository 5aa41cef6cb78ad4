// Stand-in for UnityEngine.Animator: records the state played and the triggers set; states have no clips, so each is finished as soon as it starts.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal int hash;

        public int shortNameHash => hash;
        public float normalizedTime => 1f;
        public bool IsName(string name) => Animator.StringToHash(name) == hash;
    }

    public class Animator : Behaviour
    {
        int state;
        readonly HashSet<string> triggers = new HashSet<string>();

        public float speed { get; set; } = 1f;

        public void Play(string stateName) => state = StringToHash(stateName);
        /// <summary>
        /// Layer and start time are ignored, and triggers never move the state, unlike Unity's
        /// state machine.
        /// </summary>
        public void Play(int stateNameHash, int layer, float normalizedTime) => state = stateNameHash;
        public void SetTrigger(string name) => triggers.Add(name);
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { hash = state };

        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
            }
            return (int)~crc;
        }
    }
}
