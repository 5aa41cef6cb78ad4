/*
 * Keeps a fixed table of eight fortune wheel rewards, each with a description, a sprite name, an
 * item list and a weight, and hands them out by row id. FortuneWheelRewardData builds its rows in
 * its private constructor when Instance is first read. Each FortuneWheelRewardDataRow trims its
 * text cells, splits its item cell and parses its weight. Lookups map a rowIds value or its name
 * to a list index, and they log and return null on failure.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;


namespace Google2u
{
	[Serializable()]
	public class FortuneWheelRewardDataRow : IGoogle2uRow
	{
		public string	       _Description	;
		public string	       _Sprite	;
		public List<string> 	_Item	;
		/// <summary>
		/// A whole-number weight; across the eight rows the values total 100
		/// (25+20+15+5+12+10+5+8).
		/// </summary>
		public int	       _Persen	;



		/// <summary>
		/// Description, sprite and item cells must be non-null since they are trimmed or split. A
		/// _Persen that fails to parse is logged and left at 0.
		/// </summary>
		public FortuneWheelRewardDataRow(string __STRING_ID, string __Description, string __Sprite, string __Item, string __Persen)
		{
			this._Description = __Description.Trim();
			this._Sprite = __Sprite.Trim();

			_Item = new List<string>();
			// The cell is split on '|' with empty pieces dropped and each piece trimmed, so "20
			// money" stays a single entry.
			string[] array_Item = __Item.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < array_Item.Length; i ++)
			{
				_Item.Add(array_Item[i].Trim());
			}

		int _PersenInt;
		if( int.TryParse(__Persen, NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out _PersenInt)) {_Persen = _PersenInt;}
		else {Debug.LogError("Failed To Convert _Persen string: " + __Persen + " to int");}

		}
		
		
		
		public int Length{
			get{ return 4 ;}
		}

		public string this[int i]{
			get{ return GetStringDataByIndex(i); }
		}

		/// <summary>
		/// Indices 0 to 3 follow the field order; any other index yields an empty string.
		/// </summary>
		public string GetStringDataByIndex(int index)
		{
			string tempString = string.Empty;
			switch(index)
			{
				case 0 : tempString = _Description.ToString(); break;
				case 1 : tempString = _Sprite.ToString(); break;
				case 2 : tempString = _Item.ToString(); break;
				case 3 : tempString = _Persen.ToString(); break;
			}
			
			return tempString;
		}

		/// <summary>
		/// Column names are matched case-sensitively; an unknown name yields an empty string.
		/// </summary>
		public string GetStringData(string colID)
		{
			string tempString = string.Empty;
			switch(colID)
			{
				case "Description" : tempString = _Description.ToString(); break;
				case "Sprite" : tempString = _Sprite.ToString(); break;
				case "Item" : tempString = _Item.ToString(); break;
				case "Persen" : tempString = _Persen.ToString(); break;
			}
			
			return tempString;
		}

		public override string ToString ()
		{
			string tempString = string.Empty;
			tempString += "{Description : " + _Description.ToString() + "} ";
			tempString += "{Sprite : " + _Sprite.ToString() + "} ";
			tempString += "{Item : " + _Item.ToString() + "} ";
			tempString += "{Persen : " + _Persen.ToString() + "} ";
			
			return tempString;
		}
	}


	public sealed class FortuneWheelRewardData : IGoogle2uDB
	{
		/// <summary>
		/// Names start at row1, and rowIds gives row1 the value 0, so row1 refers to Rows[0].
		/// </summary>
		public string[] rowNames = { 
			"row1", "row2", "row3", "row4", "row5", "row6", "row7", "row8", 
			};
		
		public List<FortuneWheelRewardDataRow> Rows = new List<FortuneWheelRewardDataRow>();
		private FortuneWheelRewardData()
		{
			Rows.Add( new FortuneWheelRewardDataRow("row1", "Infinite Lives 5 minutes", "infinite_life", "5 infinite_life", "25"));
			Rows.Add( new FortuneWheelRewardDataRow("row2", "Money", "money", "20 money", "20"));
			Rows.Add( new FortuneWheelRewardDataRow("row3", "Infinite Lives 10 minutes", "infinite_life", "10 infinite_life", "15"));
			Rows.Add( new FortuneWheelRewardDataRow("row4", "Gem", "gem", "2 gem", "5"));
			Rows.Add( new FortuneWheelRewardDataRow("row5", "Infinite Lives 15 minutes", "infinite_life", "15 infinite_life", "12"));
			Rows.Add( new FortuneWheelRewardDataRow("row6", "Money", "money", "35 money", "10"));
			// The sprite cell "-" is stored as it stands after trimming.
			Rows.Add( new FortuneWheelRewardDataRow("row7", "Boosters", "-", "1 booster", "5"));
			Rows.Add( new FortuneWheelRewardDataRow("row8", "Money", "money", "50 money", "8"));
			
		}
		
		public static FortuneWheelRewardData Instance{
			get{ 
				return NestedFortuneWheelRewardData.instance;
			}
		}
		
		
		
		/// <summary>
		/// Values are zero-based list indices: GetRow("row3") parses to 2 and returns the row for
		/// 10 minutes of infinite lives.
		/// </summary>
		public enum rowIds
		{
			row1 = 0 , 
			row2 = 1 , 
			row3 = 2 , 
			row4 = 3 , 
			row5 = 4 , 
			row6 = 5 , 
			row7 = 6 , 
			row8 = 7 , 
		}

		public IGoogle2uRow GetGenRow(string in_RowString)
		{
			IGoogle2uRow tempRow = null;
			try
			{
				// A case-sensitive name or a numeric string is accepted. An unknown name, null, or
				// an index past the end of Rows throws an ArgumentException subtype, which is
				// logged, leaving null.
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
		
		public FortuneWheelRewardDataRow GetRow(rowIds in_RowID)
		{
			FortuneWheelRewardDataRow tempRow = null;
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
		
		public FortuneWheelRewardDataRow GetRow(string in_RowString)
		{
			FortuneWheelRewardDataRow tempRow = null;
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
		/// Its empty static constructor delays creation of instance until the holder is first used,
		/// and the runtime runs that initialization once.
		/// </summary>
		class NestedFortuneWheelRewardData
		{
			static NestedFortuneWheelRewardData()
			{ }

			// the object must be assigned to a static field
			internal static readonly FortuneWheelRewardData instance = new FortuneWheelRewardData();
		}
	}
}
