/*
 * Integer grid point used as the board key; equality compares both coordinates.
 */
using System;

[Serializable]
public struct int2 {
	public int x;
	public int y;

	public int2(int x, int y) {
		this.x = x;
		this.y = y;
	}

	/// <summary>
	/// Manhattan distance: from (0,0) to (2,3) it is 2 + 3 = 5.
	/// </summary>
	public int FourSideDistanceTo(int2 other) {
		return Math.Abs(x - other.x) + Math.Abs(y - other.y);
	}

	/// <summary>
	/// Chebyshev distance, where a diagonal step counts as one: from (0,0) to (2,3) it is 3.
	/// </summary>
	public int EightSideDistanceTo(int2 other) {
		return Math.Max(Math.Abs(x - other.x), Math.Abs(y - other.y));
	}

	public static int2 operator +(int2 a, int2 b) {
		return new int2(a.x + b.x, a.y + b.y);
	}

	public static bool operator ==(int2 a, int2 b) {
		return a.x == b.x && a.y == b.y;
	}

	public static bool operator !=(int2 a, int2 b) {
		return !(a == b);
	}

	public override bool Equals(object obj) {
		return obj is int2 && this == (int2) obj;
	}

	public override int GetHashCode() {
		// Points such as (1,0) and (0,1000) share a hash, but Equals still tells them apart.
		return x * 1000 + y;
	}

	public override string ToString() {
		return "(" + x + ", " + y + ")";
	}
}
