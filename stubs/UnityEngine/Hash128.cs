// Stand-in for UnityEngine.Hash128: a 128-bit hash kept as its 32 hex digits; anything unparsable is the zero hash.
using System;
using System.Linq;

namespace UnityEngine
{
    public struct Hash128
    {
        string hex;

        public static Hash128 Parse(string hashString)
        {
            string s = (hashString ?? "").Trim().ToLowerInvariant();
            return new Hash128 { hex = s.Length == 32 && s.All(Uri.IsHexDigit) ? s : null };
        }

        public override string ToString() => hex ?? new string('0', 32);
    }
}
