/*
 * Defines seven boosters as typed rows built from string cells and shares them through one
 * BoosterData instance. Each BoosterDataRow constructor does four things: it trims the text
 * columns, parses Idx, Price and Amount as invariant-culture integers, parses HasCooldown as a
 * boolean, and splits the two requirement columns on "|". A cell that fails to parse is logged,
 * and its field keeps its default of 0 or false. BoosterData fills Rows in rowIds order, so GetRow
 * and GetGenRow turn an enum value or its name directly into a list index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using UnityEngine;


namespace Google2u
{
#region Row

	[System.Serializable]
	public class BoosterDataRow : IGoogle2uRow
	{
		public int		_Idx;
		public string		_Name;
		public string		_Sprite;
		public string		_Type;
		/// <summary>
		/// Parsed with bool.TryParse, which ignores letter case and surrounding spaces, so the
		/// sheet's "FALSE" becomes false.
		/// </summary>
		public bool		_HasCooldown;
		public string		_Description;
		public string		_UsageInfo;
		/// <summary>
		/// Price and Amount are whole numbers parsed below. Every shown row has Amount 3; the
		/// Amulet rows carry "gem" as PriceType, while the HeadStartBooster rows leave it empty.
		/// </summary>
		public int		_Price;
		public int		_Amount;
		public string		_PriceType;
		public List<string>		_ShopRequirement;
		/// <summary>
		/// Pipe-separated conditions kept as text, such as "game_level:&gt;= 7"; an empty cell
		/// gives an empty list rather than null.
		/// </summary>
		public List<string>		_Requirements;

		/// <summary>
		/// Initializes a new instance of the <see cref="Google2u.BoosterDataRow"/> class.
		/// </summary>
		public BoosterDataRow
		(  
			string __STRING_ID  		
			, string			__Idx
			, string			__Name
			, string			__Sprite
			, string			__Type
			, string			__HasCooldown
			, string			__Description
			, string			__UsageInfo
			, string			__Price
			, string			__Amount
			, string			__PriceType
			, string		__ShopRequirement
			, string		__Requirements
		)
		{
			// Both lists are created before parsing, so they exist even when their cells are
			// empty.
			_ShopRequirement = new List<string>();
			_Requirements = new List<string>();


			int _IdxValue;
			// On failure _Idx stays at 0, which is also the first real index, so a bad cell shows
			// up only through the logged error.
			if (int.TryParse(__Idx, NumberStyles.Any, CultureInfo.InvariantCulture, out _IdxValue ) )
			{
				_Idx = _IdxValue;
			}
			else
			{
				Debug.LogError("Failed To Convert _Idx string: " + __Idx + " to int");
			}



			_Name = __Name.Trim() ;


			_Sprite = __Sprite.Trim() ;


			_Type = __Type.Trim() ;

			bool _HasCooldownValue;
			// Only true or false in any letter case is accepted; a value like "1" or "yes" fails,
			// is logged, and leaves the field false.
			if ( bool.TryParse( __HasCooldown, out _HasCooldownValue ) )
			{
				_HasCooldown = _HasCooldownValue;
			}
			else
			{
				Debug.LogError("Failed To Convert _HasCooldown string: " + __HasCooldown + " to bool");
            }




			_Description = __Description.Trim() ;


			_UsageInfo = __UsageInfo.Trim() ;

			int _PriceValue;
			// As with Idx, an unparsable price or amount is logged and its field stays 0.
			if (int.TryParse(__Price, NumberStyles.Any, CultureInfo.InvariantCulture, out _PriceValue ) )
			{
				_Price = _PriceValue;
			}
			else
			{
				Debug.LogError("Failed To Convert _Price string: " + __Price + " to int");
			}

			int _AmountValue;
			if (int.TryParse(__Amount, NumberStyles.Any, CultureInfo.InvariantCulture, out _AmountValue ) )
			{
				_Amount = _AmountValue;
			}
			else
			{
				Debug.LogError("Failed To Convert _Amount string: " + __Amount + " to int");
			}

			_PriceType = __PriceType.Trim() ;



			// Split on "|" with empty pieces removed, then each piece is trimmed; for example "a |
			// b" gives the two entries "a" and "b".
			string[] _ShopRequirementArr = __ShopRequirement.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries );
			for (int i = 0; i < _ShopRequirementArr.Length; ++i )
			{
				_ShopRequirement.Add( _ShopRequirementArr[i].Trim() );
			}


			string[] _RequirementsArr = __Requirements.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries );
			for (int i = 0; i < _RequirementsArr.Length; ++i )
			{
				_Requirements.Add( _RequirementsArr[i].Trim() );
			}


		}

		/// <summary>
		/// Must equal the number of cases, 0 through 11, in GetStringDataByIndex, which the indexer
		/// below uses; any other index gives an empty string.
		/// </summary>
		public int Length
		{
			get { return 12; }
		}

		public string this[int i]
		{
			get { return GetStringDataByIndex(i); }
		}

		/// <summary>
		/// Positions follow the constructor's column order: for example 0 is Idx, 7 is Price and 11
		/// is Requirements.
		/// </summary>
		public string GetStringDataByIndex (int index)
		{
			string data = string.Empty;
			switch (index)
			{
			case 0:
					data = _Idx.ToString();
					break;
			case 1:
					data = _Name.ToString();
					break;
			case 2:
					data = _Sprite.ToString();
					break;
			case 3:
					data = _Type.ToString();
					break;
			case 4:
					data = _HasCooldown.ToString();
					break;
			case 5:
					data = _Description.ToString();
					break;
			case 6:
					data = _UsageInfo.ToString();
					break;
			case 7:
					data = _Price.ToString();
					break;
			case 8:
					data = _Amount.ToString();
					break;
			case 9:
					data = _PriceType.ToString();
					break;
			case 10:
					data = _ShopRequirement.ToString();
					break;
			case 11:
					data = _Requirements.ToString();
					break;
			}
			return data;
		}

		/// <summary>
		/// Names must match exactly and without the leading underscore, for example "Price" rather
		/// than "_Price"; an unknown name returns an empty string.
		/// </summary>
		public string GetStringData (string colID)
		{
			string data = string.Empty;
			switch (colID)
			{
			case "Idx":
					data = _Idx.ToString();
					break;
			case "Name":
					data = _Name.ToString();
					break;
			case "Sprite":
					data = _Sprite.ToString();
					break;
			case "Type":
					data = _Type.ToString();
					break;
			case "HasCooldown":
					data = _HasCooldown.ToString();
					break;
			case "Description":
					data = _Description.ToString();
					break;
			case "UsageInfo":
					data = _UsageInfo.ToString();
					break;
			case "Price":
					data = _Price.ToString();
					break;
			case "Amount":
					data = _Amount.ToString();
					break;
			case "PriceType":
					data = _PriceType.ToString();
					break;
			case "ShopRequirement":
					data = _ShopRequirement.ToString();
					break;
			case "Requirements":
					data = _Requirements.ToString();
					break;
			}
			return data;
		}

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents the current <see cref="Google2u.BoosterDataRow"/>.
		/// </summary>
		/// <returns>A <see cref="System.String"/> that represents the current <see cref="Google2u.BoosterDataRow"/>.</returns>
		public override string ToString()
		{
			// Concatenates one "{Column : value} " group per column in constructor order, leaving
			// a trailing space after the last group.
			string data = string.Empty;
				data += "{Idx : " + _Idx.ToString() + "} " ;
				data += "{Name : " + _Name.ToString() + "} " ;
				data += "{Sprite : " + _Sprite.ToString() + "} " ;
				data += "{Type : " + _Type.ToString() + "} " ;
				data += "{HasCooldown : " + _HasCooldown.ToString() + "} " ;
				data += "{Description : " + _Description.ToString() + "} " ;
				data += "{UsageInfo : " + _UsageInfo.ToString() + "} " ;
				data += "{Price : " + _Price.ToString() + "} " ;
				data += "{Amount : " + _Amount.ToString() + "} " ;
				data += "{PriceType : " + _PriceType.ToString() + "} " ;
				data += "{ShopRequirement : " + _ShopRequirement.ToString() + "} " ;
				data += "{Requirements : " + _Requirements.ToString() + "} " ;
			return data;
		}
	}


#endregion

#region DB
	public sealed class BoosterData : IGoogle2uDB
	{
		/// <summary>
		/// Names and enum members must stay in the same order as the Rows.Add calls, since the
		/// enum's integer value is used as the Rows index.
		/// </summary>
		public string[] rowNames = new string[] { "Hammer","Saw","Scraper","Shuffle","Double_Drill","Double_Bomb","Double_Battery" };

		public enum rowIds
		{
			Hammer,
			Saw,
			Scraper,
			Shuffle,
			Double_Drill,
			Double_Bomb,
			Double_Battery,
		}

		public List< BoosterDataRow >  Rows = new List< BoosterDataRow >();

		private BoosterData()
		{
			// In every row below, the Idx cell equals the row's position in Rows and its rowIds
			// value, from Hammer at 0 to Double_Battery at 6.
			Rows.Add( new BoosterDataRow( "Hammer", "0", "Hammer", "hammer", "Amulet", "FALSE", "Destroy a selected tile", "Tap a tile to destroy it", "36", "3", "gem", "", "game_level:>= 7" ));
			Rows.Add( new BoosterDataRow( "Saw", "1", "Saw", "saw", "Amulet", "FALSE", "Destroy all tiles in the row of the selected tile", "Tap a tile to destroy its entire row", "50", "3", "gem", "", "game_level:>= 13" ));
			Rows.Add( new BoosterDataRow( "Scraper", "2", "Scraper", "scraper", "Amulet", "FALSE", "Destroy all tiles in the column of the selected tile", "Tap a tile to destroy its entire column", "50", "3", "gem", "", "game_level:>= 17" ));
			Rows.Add( new BoosterDataRow( "Shuffle", "3", "Shuffle", "shuffle", "Amulet", "FALSE", "Shuffle all the tiles", "Tap a tile to shuffle all tiles", "60", "3", "gem", "", "game_level:>= 18" ));
			Rows.Add( new BoosterDataRow( "Double_Drill", "4", "Double_Drill", "double_drill", "HeadStartBooster", "FALSE", "Start the game with 2 drills", "", "30", "3", "", "", "game_level:>= 15" ));
			Rows.Add( new BoosterDataRow( "Double_Bomb", "5", "Double_Bomb", "double_bomb", "HeadStartBooster", "FALSE", "Start the game with 2 bombs", "", "40", "3", "", "", "game_level:>= 21" ));
			Rows.Add( new BoosterDataRow( "Double_Battery", "6", "Double_Battery", "double_battery", "HeadStartBooster", "FALSE", "Start the game with 2 batteries", "", "50", "3", "", "", "game_level:>= 27" ));
		}
		public static BoosterData Instance
		{
			get
			{
				return NestedBoosterData.instance;
			}
		}

		public IGoogle2uRow GetGenRow (string in_RowString)
		{
			IGoogle2uRow row = null;
			try {
				// Enum.Parse is case-sensitive, so "Saw" resolves to 1 and returns Rows[1]. A
				// numeric string such as "3" is also accepted and returns Rows[3], the Shuffle
				// row. "saw", null, or "9" all end in an ArgumentException type: "9" passes
				// Enum.Parse but fails at the list indexer. In each case the exception is logged
				// and null is returned.
				row = Rows[(int)System.Enum.Parse (typeof(rowIds), in_RowString)];
			} catch (ArgumentException) {
				Debug.LogError(in_RowString+" is not a member of the rowIds enumeration.");
			}
			return row;
		}

		public IGoogle2uRow GetGenRow (rowIds in_RowID)
		{
			IGoogle2uRow row = null;
			try {
				// The enum value is cast straight to an index, so rowIds.Double_Bomb reads
				// Rows[5].
				row = Rows[(int)in_RowID];
			}
			catch (KeyNotFoundException ex) {
				Debug.LogError(in_RowID+" not found: "+ex.Message);
			}
			return row;
		}

		public BoosterDataRow GetRow (rowIds in_RowID)
		{
			BoosterDataRow row = null;
			try {
				row = Rows[(int)in_RowID];
			}
			catch (KeyNotFoundException ex) {
				Debug.LogError(in_RowID+" not found: "+ex.Message);
			}
			return row;
		}
		public BoosterDataRow GetRow (string in_RowString)
		{
			BoosterDataRow row = null;
			try {
				row = Rows[(int)System.Enum.Parse (typeof(rowIds), in_RowString)];
			} catch (ArgumentException) {
				Debug.LogError(in_RowString+" is not a member of the rowIds enumeration.");
			}
			return row;
		}

		private class NestedBoosterData
		{
			/// <summary>
			/// Built once by this static field initializer; the private constructor keeps it the
			/// only BoosterData instance.
			/// </summary>
			internal static readonly BoosterData instance = new BoosterData ();
		}
	}

#endregion

}
