/*
 * Thin wrappers over shared helpers, plus a test for the four straight sides.
 */
using System.Collections.Generic;
using System.Linq;

namespace Yurowm.GameCore {
	public static class Utils {
		public static T GetRandom<T>(IEnumerable<T> collection) {
			return collection.GetRandom();
		}

		public static bool IsNullOrEmpty(string text) {
			return string.IsNullOrEmpty(text);
		}

		/// <summary>
		/// Diagonals and Unknown give false.
		/// </summary>
		public static bool IsStraight(Side side) {
			return side == Side.Top || side == Side.Bottom || side == Side.Left || side == Side.Right;
		}
	}
}
