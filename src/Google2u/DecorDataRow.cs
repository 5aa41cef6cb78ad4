/*
 * The constructor builds a typed row from the raw sheet strings. Numbers parse with the invariant
 * culture through ParseInt or TryParse, list cells go through Split, and single text cells are
 * trimmed as they are.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Google2u
{
	/// <summary>
	/// One decor row from the sheet, with the columns of the JSON DecorDataRow. List cells split on
	/// '|' (SortingOrder on ','), empty pieces dropped, so an empty cell gives an empty list. A cell
	/// that fails to parse is logged, and its field keeps its default.
	/// </summary>
	[Serializable]
	public class DecorDataRow : IGoogle2uRow
	{
		public int _CategoryIdx;
		public int _VariantIdx;
		public string _Category;
		public string _Class;
		public int _UnlockStar;
		public float _Price;
		public List<string> _Requirements;
		public int _RoomIdx;
		public List<string> _Position;
		public bool _DifferentSprite;
		/// <summary>
		/// Starts non-null because the constructor appends to it; the other lists are replaced by
		/// the list Split returns.
		/// </summary>
		public List<int> _SortingOrder = new List<int>();
		public string _IconPosition;
		public List<string> _LinePosition;
		public string _IconDirection;
		public List<string> _ShadowPosition;
		public string _ShopPanelPosition;

		public DecorDataRow(string __STRING_ID, string __CategoryIdx, string __VariantIdx, string __Category, string __Class, string __UnlockStar, string __Price, string __Requirements, string __RoomIdx, string __Position, string __DifferentSprite, string __SortingOrder, string __IconPosition, string __LinePosition, string __IconDirection, string __ShadowPosition, string __ShopPanelPosition)
		{
			_CategoryIdx = ParseInt(__CategoryIdx, "_CategoryIdx");
			_VariantIdx = ParseInt(__VariantIdx, "_VariantIdx");
			// Text cells are trimmed directly, so each of these arguments must be non-null.
			_Category = __Category.Trim();
			_Class = __Class.Trim();
			_UnlockStar = ParseInt(__UnlockStar, "_UnlockStar");
			// The invariant culture with NumberStyles.Any reads "2.5" the same on any device
			// locale; on failure _Price stays 0.
			if (!float.TryParse(__Price, NumberStyles.Any, CultureInfo.InvariantCulture, out _Price))
			{
				Debug.LogError("Failed To Convert _Price string: " + __Price + " to float");
			}
			_Requirements = Split(__Requirements, '|');
			_RoomIdx = ParseInt(__RoomIdx, "_RoomIdx");
			_Position = Split(__Position, '|');
			// bool.TryParse takes "true" or "FALSE" in any letter case but not "1" or "yes"; on
			// failure the field stays false.
			if (!bool.TryParse(__DifferentSprite, out _DifferentSprite))
			{
				Debug.LogError("Failed To Convert _DifferentSprite string: " + __DifferentSprite + " to bool");
			}
			// A bad piece is not skipped: "3,x,5" logs once and gives [3, 0, 5].
			foreach (string order in Split(__SortingOrder, ','))
			{
				_SortingOrder.Add(ParseInt(order, "_SortingOrder"));
			}
			_IconPosition = __IconPosition.Trim();
			_LinePosition = Split(__LinePosition, '|');
			_IconDirection = __IconDirection.Trim();
			_ShadowPosition = Split(__ShadowPosition, '|');
			_ShopPanelPosition = __ShopPanelPosition.Trim();
		}

		/// <summary>
		/// Returns 0 on failure, since TryParse zeroes its out value; field only labels the log
		/// line.
		/// </summary>
		private static int ParseInt(string cell, string field)
		{
			int value;
			if (!int.TryParse(cell, NumberStyles.Any, CultureInfo.InvariantCulture, out value))
			{
				Debug.LogError("Failed To Convert " + field + " string: " + cell + " to int");
			}
			return value;
		}

		private static List<string> Split(string cell, char separator)
		{
			List<string> list = new List<string>();
			// Empty pieces are removed before trimming, so a blank piece survives: "a| |b" gives
			// ["a", "", "b"].
			foreach (string piece in cell.Split(new[] { separator }, StringSplitOptions.RemoveEmptyEntries))
			{
				list.Add(piece.Trim());
			}
			return list;
		}
	}
}
