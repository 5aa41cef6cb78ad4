/*
 * Holds a fixed table of eight daily bonus entries as typed rows and hands them out by row id.
 * DailyBonus builds its rows once, in its private constructor, when Instance is first read. Each
 * DailyBonusRow parses its raw cell strings into ints and string or int lists as it is built.
 * Lookups turn a rowIds value or its name into a list index, and they log and return null when
 * that fails. Rows can also be read back as strings by column index or by column name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;


namespace Google2u
{
	/// <summary>
	/// One bonus entry; _Item, _Sprite and _ItemPercentage hold one entry per item in the same
	/// order, as in row7, where each of the three has two entries.
	/// </summary>
	[Serializable()]
	public class DailyBonusRow : IGoogle2uRow
	{
		public int	       _No	;
		public List<string> 	_Item	;
		public List<string> 	_Sprite	;
		public List<int> 	_ItemPercentage	;
		public int	       _Percentage	;



		/// <summary>
		/// Item, sprite and item-percentage cells must be non-null because Split is called on them.
		/// A number that fails to parse is logged and its field keeps its default of 0. Example:
		/// row7 yields _Item {"50 money","2 gem"}, _Sprite {"money","gem"}, _ItemPercentage {65,35}
		/// and _Percentage 16.
		/// </summary>
		public DailyBonusRow(string __STRING_ID, string __No, string __Item, string __Sprite, string __ItemPercentage, string __Percentage)
		{
		int _NoInt;
		// NumberStyles.Any with the invariant culture lets surrounding spaces and a sign through,
		// and the result does not depend on the device locale.
		if( int.TryParse(__No, NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out _NoInt)) {_No = _NoInt;}
		else {Debug.LogError("Failed To Convert _No string: " + __No + " to int");}

			_Item = new List<string>();
			// The cell is split on '|' with empty pieces dropped, so "a||b" yields two entries and
			// an empty cell gives an empty list; each piece is trimmed.
			string[] array_Item = __Item.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < array_Item.Length; i ++)
			{
				_Item.Add(array_Item[i].Trim());
			}

			_Sprite = new List<string>();
			string[] array_Sprite = __Sprite.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < array_Sprite.Length; i ++)
			{
				_Sprite.Add(array_Sprite[i].Trim());
			}

			_ItemPercentage = new List<int>();
			int _ItemPercentageInt;
			// Percentages use ',' as the separator, unlike the '|' used for _Item and _Sprite.
			string[] array_ItemPercentage = __ItemPercentage.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < array_ItemPercentage.Length; i ++)
			{
				if(int.TryParse(array_ItemPercentage[i], NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out _ItemPercentageInt)) {_ItemPercentage.Add(_ItemPercentageInt);}
				else
				{
					// Adding 0 keeps this list as long as the split input, so its positions still
					// line up with _Item.
					_ItemPercentage.Add(0);
					Debug.LogError("Failed To Convert _ItemPercentage string: " + array_ItemPercentage[i] + " to int");
				}
			}
			
			int _PercentageInt;
			if( int.TryParse(__Percentage, NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out _PercentageInt)) {_Percentage = _PercentageInt;}
			else {Debug.LogError("Failed To Convert _Percentage string: " + __Percentage + " to int");}

		}
		
		
		
		/// <summary>
		/// The column count, matching cases 0 to 4 of GetStringDataByIndex.
		/// </summary>
		public int Length{
			get{ return 5 ;}
		}

		public string this[int i]{
			get{ return GetStringDataByIndex(i); }
		}

		/// <summary>
		/// Any index outside 0 to 4 falls through the switch and returns an empty string.
		/// </summary>
		public string GetStringDataByIndex(int index)
		{
			string tempString = string.Empty;
			switch(index)
			{
				case 0 : tempString = _No.ToString(); break;
				case 1 : tempString = _Item.ToString(); break;
				case 2 : tempString = _Sprite.ToString(); break;
				case 3 : tempString = _ItemPercentage.ToString(); break;
				case 4 : tempString = _Percentage.ToString(); break;
			}
			
			return tempString;
		}

		/// <summary>
		/// Column names are matched case-sensitively; an unknown name returns an empty string.
		/// </summary>
		public string GetStringData(string colID)
		{
			string tempString = string.Empty;
			switch(colID)
			{
				case "No" : tempString = _No.ToString(); break;
				case "Item" : tempString = _Item.ToString(); break;
				case "Sprite" : tempString = _Sprite.ToString(); break;
				case "ItemPercentage" : tempString = _ItemPercentage.ToString(); break;
				case "Percentage" : tempString = _Percentage.ToString(); break;
			}
			
			return tempString;
		}

		public override string ToString ()
		{
			string tempString = string.Empty;
			tempString += "{No : " + _No.ToString() + "} ";
			tempString += "{Item : " + _Item.ToString() + "} ";
			tempString += "{Sprite : " + _Sprite.ToString() + "} ";
			tempString += "{ItemPercentage : " + _ItemPercentage.ToString() + "} ";
			tempString += "{Percentage : " + _Percentage.ToString() + "} ";
			
			return tempString;
		}
	}


	public sealed class DailyBonus : IGoogle2uDB
	{
		public string[] rowNames = { 
			"row0", "row1", "row2", "row3", "row4", "row5", "row6", "row7", 
			};
		
		public List<DailyBonusRow> Rows = new List<DailyBonusRow>();
		/// <summary>
		/// Runs once, through NestedDailyBonus, so the table is built on the first use of Instance.
		/// </summary>
		private DailyBonus()
		{
			Rows.Add( new DailyBonusRow("row0", "1", "1 double_drill", "double_drill", "100", "12"));
			Rows.Add( new DailyBonusRow("row1", "2", "1 double_bomb", "double_bomb", "100", "12"));
			Rows.Add( new DailyBonusRow("row2", "3", "1 double_battery", "double_battery", "100", "12"));
			Rows.Add( new DailyBonusRow("row3", "4", "1 hammer", "hammer", "100", "12"));
			Rows.Add( new DailyBonusRow("row4", "5", "1 saw", "saw", "100", "12"));
			Rows.Add( new DailyBonusRow("row5", "6", "1 scraper", "scraper", "100", "12"));
			Rows.Add( new DailyBonusRow("row6", "7", "1 shuffle", "shuffle", "100", "12"));
			// The _Percentage values of all eight rows add up to 100 (seven times 12, plus 16).
			Rows.Add( new DailyBonusRow("row7", "8", "50 money|2 gem", "money|gem", "65,35", "16"));
			
		}
		
		public static DailyBonus Instance{
			get{ 
				return NestedDailyBonus.instance;
			}
		}
		
		
		
		/// <summary>
		/// Each member's value is the index of its row in Rows, so row3 selects the fourth row
		/// added in the constructor.
		/// </summary>
		public enum rowIds
		{
			row0 = 0 , 
			row1 = 1 , 
			row2 = 2 , 
			row3 = 3 , 
			row4 = 4 , 
			row5 = 5 , 
			row6 = 6 , 
			row7 = 7 , 
		}

		public IGoogle2uRow GetGenRow(string in_RowString)
		{
			IGoogle2uRow tempRow = null;
			try
			{
				// Enum.Parse is case-sensitive and also accepts a numeric string such as "3". An
				// unknown name, null, or a number past the end of Rows raises ArgumentException or
				// one of its subtypes, which is logged, leaving null.
				tempRow = Rows[(int)System.Enum.Parse(typeof(rowIds), in_RowString)];
			}
			catch(System.ArgumentException)
			{
				Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
			}
			return tempRow;
		}

		public IGoogle2uRow GetGenRow(rowIds in_RowID)
		{
			IGoogle2uRow tempRow = null;
			try
			{
				tempRow = Rows[(int)in_RowID];
			}
			catch(KeyNotFoundException e)
			{
				Debug.LogError(in_RowID + " not found: " + e.Message);
			}
			return tempRow;
		}
		
		public DailyBonusRow GetRow(rowIds in_RowID)
		{
			DailyBonusRow tempRow = null;
			try
			{
				tempRow = Rows[(int)in_RowID];
			}
			catch(KeyNotFoundException e)
			{
				Debug.LogError(in_RowID + " not found: " + e.Message);
			}
			return tempRow;
		}
		
		public DailyBonusRow GetRow(string in_RowString)
		{
			DailyBonusRow tempRow = null;
			try
			{
				tempRow = Rows[(int)System.Enum.Parse(typeof(rowIds), in_RowString)];
			}
			catch(System.ArgumentException)
			{
				Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
			}
			return tempRow;
		}

		/// <summary>
		/// Holder for the single instance; its empty static constructor keeps the runtime from
		/// creating instance before the holder is first touched, so the table is built lazily and
		/// only once.
		/// </summary>
		class NestedDailyBonus
		{
			static NestedDailyBonus()
			{ }

			// the object must be assigned to a static field
			internal static readonly DailyBonus instance = new DailyBonus();
		}
	}
}
