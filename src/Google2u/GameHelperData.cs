/*
 * Keeps a fixed table of in-game helper tips and hands rows out by row id. Each tip ties an
 * obstacle id to a sprite name, a help text and a key string. GameHelperData fills Rows in its
 * private constructor on the first read of Instance. Each row stores its four cells trimmed, with
 * no parsing. Lookups map a rowIds value or its name to a list index. An out-of-range index or an
 * unknown name is logged, and the lookup returns null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace Google2u
{
	[Serializable()]
	public class GameHelperDataRow : IGoogle2uRow
	{
		/// <summary>
		/// All four columns are plain strings, so no cell can fail conversion.
		/// </summary>
		public string	       _Id	;
		public string	       _Sprite	;
		public string	       _Description	;
		public string	       _Key	;



		/// <summary>
		/// All four cells must be non-null since each is trimmed. Nothing else is checked, so empty
		/// or duplicate values are kept as given.
		/// </summary>
		public GameHelperDataRow(string __STRING_ID, string __Id, string __Sprite, string __Description, string __Key)
		{
			this._Id = __Id.Trim();
			this._Sprite = __Sprite.Trim();
			this._Description = __Description.Trim();
			this._Key = __Key.Trim();
		}
		
		
		
		/// <summary>
		/// The column count, matching cases 0 to 3 of GetStringDataByIndex.
		/// </summary>
		public int Length{
			get{ return 4 ;}
		}

		public string this[int i]{
			get{ return GetStringDataByIndex(i); }
		}

		/// <summary>
		/// Any index outside 0 to 3 falls through the switch and returns an empty string.
		/// </summary>
		public string GetStringDataByIndex(int index)
		{
			string tempString = string.Empty;
			switch(index)
			{
				case 0 : tempString = _Id.ToString(); break;
				case 1 : tempString = _Sprite.ToString(); break;
				case 2 : tempString = _Description.ToString(); break;
				case 3 : tempString = _Key.ToString(); break;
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
				case "Id" : tempString = _Id.ToString(); break;
				case "Sprite" : tempString = _Sprite.ToString(); break;
				case "Description" : tempString = _Description.ToString(); break;
				case "Key" : tempString = _Key.ToString(); break;
			}
			
			return tempString;
		}

		public override string ToString ()
		{
			string tempString = string.Empty;
			tempString += "{Id : " + _Id.ToString() + "} ";
			tempString += "{Sprite : " + _Sprite.ToString() + "} ";
			tempString += "{Description : " + _Description.ToString() + "} ";
			tempString += "{Key : " + _Key.ToString() + "} ";
			
			return tempString;
		}
	}


	public sealed class GameHelperData : IGoogle2uDB
	{
		/// <summary>
		/// Names are one-based while rowIds values are zero-based, so "row1" refers to Rows[0].
		/// </summary>
		public string[] rowNames = { 
			"row1", "row2", "row3", "row4", "row5", "row6", "row7", "row8", "row9", "row10", "row11", "row12", "row13", "row14", "row15", "row16", "row17", "row18", "row19", "row20", "row21", "row22", "row23", "row24", "row25", "row26", "row27", "row28", "row29", "row30", "row31", 
			};
		
		/// <summary>
		/// The order of the Add calls below sets which row each rowIds value reaches.
		/// </summary>
		public List<GameHelperDataRow> Rows = new List<GameHelperDataRow>();
		private GameHelperData()
		{
			// Example: GetRow(rowIds.row1) casts to index 0 and returns this row, whose _Key is
			// "bigcactus_helper".
			Rows.Add( new GameHelperDataRow("row1", "BigCactus", "big_cactus", "To collect decorative BIG CACTUS such as this one, bring it to the bottom!", "bigcactus_helper"));
			Rows.Add( new GameHelperDataRow("row2", "Cactus", "small_cactus", "To collect decorative CACTUS such as this one, bring it to the bottom!", "cactus_helper"));
			Rows.Add( new GameHelperDataRow("row3", "Crate", "crate_1", "Tap tiles around a CRATE to break it!", "crate_helper"));
			Rows.Add( new GameHelperDataRow("row4", "Toaster", "toaster", "Tap tiles around a TOASTER to collect Toast! Yum!", "toaster_helper"));
			Rows.Add( new GameHelperDataRow("row5", "ColorCrate", "red_crate", "Make a color match next to a COLORED CRATE to collect it!", "colorcrate_helper"));
			Rows.Add( new GameHelperDataRow("row6", "IronCrate", "iron_crate", "You can only remove a IRON CRATE with a Drill or Bomb!", "ironcrate_helper"));
			Rows.Add( new GameHelperDataRow("row7", "GiftBox", "gift_box", "Tap tiles next to a GIFT BOX to collect it", "giftbox_helper"));
			Rows.Add( new GameHelperDataRow("row8", "ColorGiftBox", "red_gift_box", "Make a color match next to a COLORED GIFTBOX to collect it!", "colorgiftbox_helper"));
			Rows.Add( new GameHelperDataRow("row9", "LightBulb", "light_bulb_on", "Make 2 matches around a LIGHT BULB to collect it!", "lightbulb_helper"));
			Rows.Add( new GameHelperDataRow("row10", "PiggyBank", "piggy_bank", "You can only remove a PIGGYBANK with a Drill or Bomb!", "piggybank_helper"));
			Rows.Add( new GameHelperDataRow("row11", "GiantPiggyBank", "giant_piggy_bank_3", "Hit GIANT PIGGYBANK with a Drill or Bomb 3 times to remove it!", "giantpiggybank_helper"));
			Rows.Add( new GameHelperDataRow("row12", "Foam", "foam_tile", "Tap tiles around FOAM before it spreads!", "foam_helper"));
			Rows.Add( new GameHelperDataRow("row13", "Cup", "cup", "Tap tiles around CUPS knock them down!", "cup_helper"));
			Rows.Add( new GameHelperDataRow("row14", "Vase", "white_vase", "Tap tiles around a VASE to paint it and then make a color match!", "vase_helper"));
			Rows.Add( new GameHelperDataRow("row15", "Bubble", "bubble", "Tap tiles in BUBBLE to collect them", "bubble_helper"));
			Rows.Add( new GameHelperDataRow("row16", "Cage", "cage", "Tap tiles around a CAGE to break it!", "cage_helper"));
			Rows.Add( new GameHelperDataRow("row17", "JewelleryBox", "jewelry_box_1", "Hit JEWELLERY BOX 2 times in a row to remove it!", "jewellerybox_helper"));
			Rows.Add( new GameHelperDataRow("row18", "LavaLamp", "lava_lamp_icon", "Make a color match for each LAVA LAMP to remove it!", "lavalamp_helper"));
			Rows.Add( new GameHelperDataRow("row19", "VacuumCleaner", "vacuum_cleaner_red", "Tap same color tiles to activate VACUUM CLEANER!", "vacuumcleaner_helper"));
			Rows.Add( new GameHelperDataRow("row20", "CoinSafe", "safe_coin", "Hit COIN SAFE when it is open to collect its coin!", "coinsafe_helper"));
			Rows.Add( new GameHelperDataRow("row21", "Sponge", "sponge", "Hit SPONGE to generate 9 Bubbles!", "sponge_helper"));
			Rows.Add( new GameHelperDataRow("row22", "PaintBucket", "paint_bucket", "Hit PAINT BUCKET to open it up!", "paintbucket_helper"));
			Rows.Add( new GameHelperDataRow("row23", "Pineapple", "pineapple_3", "Hit PINEAPPLE 3 times to break it open!", "pineapple_helper"));
			
		}
		
		/// <summary>
		/// The first read triggers construction of the whole table through the nested holder.
		/// </summary>
		public static GameHelperData Instance{
			get{ 
				return NestedGameHelperData.instance;
			}
		}
		
		
		
		/// <summary>
		/// Each value is used directly as a list index. A value at or past Rows.Count makes the
		/// indexer throw ArgumentOutOfRangeException, which the lookups below catch.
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
			row9 = 8 , 
			row10 = 9 , 
			row11 = 10 , 
			row12 = 11 , 
			row13 = 12 , 
			row14 = 13 , 
			row15 = 14 , 
			row16 = 15 , 
			row17 = 16 , 
			row18 = 17 , 
			row19 = 18 , 
			row20 = 19 , 
			row21 = 20 , 
			row22 = 21 , 
			row23 = 22 , 
			row24 = 23 , 
			row25 = 24 , 
			row26 = 25 , 
			row27 = 26 , 
			row28 = 27 , 
			row29 = 28 , 
			row30 = 29 , 
			row31 = 30 , 
		}

		public IGoogle2uRow GetGenRow(string in_RowString)
		{
			IGoogle2uRow tempRow = null;
			try
			{
				// Enum.Parse takes a case-sensitive name or a numeric string. An unknown name
				// raises ArgumentException, and an index past the end raises its subtype
				// ArgumentOutOfRangeException; both are caught here.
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
				// An index past the end is caught as ArgumentOutOfRangeException and logged, and
				// null is returned.
				tempRow = Rows[(int)in_RowID];
			}
			catch(ArgumentOutOfRangeException e)
			{
				Debug.LogError(in_RowID + " not found: " + e.Message);
			}
			return tempRow;
		}
		
		public GameHelperDataRow GetRow(rowIds in_RowID)
		{
			GameHelperDataRow tempRow = null;
			try
			{
				// Same index rule as GetGenRow, but the result is typed as GameHelperDataRow.
				tempRow = Rows[(int)in_RowID];
			}
			catch(ArgumentOutOfRangeException e)
			{
				Debug.LogError(in_RowID + " not found: " + e.Message);
			}
			return tempRow;
		}
		
		public GameHelperDataRow GetRow(string in_RowString)
		{
			GameHelperDataRow tempRow = null;
			try
			{
				// A name that parses but has no row behind it is caught as an ArgumentException
				// subtype, so the method returns null.
				tempRow = Rows[(int)System.Enum.Parse(typeof(rowIds), in_RowString)];
			}
			catch(System.ArgumentException)
			{
				Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
			}
			return tempRow;
		}

		/// <summary>
		/// Its empty static constructor delays creating instance until the holder is first touched,
		/// and the runtime does that only once.
		/// </summary>
		class NestedGameHelperData
		{
			static NestedGameHelperData()
			{ }

			// the object must be assigned to a static field
			internal static readonly GameHelperData instance = new GameHelperData();
		}
	}
}
