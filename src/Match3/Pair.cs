/*
 * An unordered pair compared by value: == accepts both orderings, and the hash XORs both element
 * hashes so (a, b) and (b, a) hash alike. This keeps Equals and GetHashCode consistent, letting
 * LevelRule find a bomb mix in either tap order.
 */
using System.Collections.Generic;

/// <summary>
/// An unordered pair: (a, b) equals (b, a).
/// </summary>
public class Pair<T> {
	public T a;
	public T b;

	public Pair(T a, T b) {
		this.a = a;
		this.b = b;
	}

	static bool Same(T x, T y) {
		return EqualityComparer<T>.Default.Equals(x, y);
	}

	public static bool operator ==(Pair<T> x, Pair<T> y) {
		// Two null pairs are equal; only one null is not.
		if (ReferenceEquals(x, y)) return true;
		if (ReferenceEquals(x, null) || ReferenceEquals(y, null)) return false;
		return (Same(x.a, y.a) && Same(x.b, y.b)) || (Same(x.a, y.b) && Same(x.b, y.a));
	}

	public static bool operator !=(Pair<T> x, Pair<T> y) {
		return !(x == y);
	}

	public override bool Equals(object obj) {
		return obj is Pair<T> && this == (Pair<T>) obj;
	}

	public override int GetHashCode() {
		return EqualityComparer<T>.Default.GetHashCode(a) ^ EqualityComparer<T>.Default.GetHashCode(b);
	}
}
