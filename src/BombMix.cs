/*
 * Records which two bomb chips combine into which mix. Mixes are compared and hashed by the names
 * of their two bombs rather than by object reference.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Yurowm.GameCore;

[Serializable]
public class BombMix {
    public IChip firstBomb;
    public IChip secondBomb;
    public IChipMix mix;

    public Pair<string> pair => new Pair<string>(firstBomb.name, secondBomb.name);
    public Pair<IChip> refPair => new Pair<IChip>(firstBomb, secondBomb);

    /// <summary>
    /// Lets hash-based collections treat two mixes whose bombs have the same pair of names as the
    /// same entry, even when they are different objects.
    /// </summary>
    public class Comparer : IEqualityComparer<BombMix> {
        public bool Equals(BombMix x, BombMix y) => x.pair == y.pair;

        public int GetHashCode(BombMix obj) => obj.pair.GetHashCode();
    }
}
