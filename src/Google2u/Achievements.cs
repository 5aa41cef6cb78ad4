/*
 * Holds seven achievement definitions as typed rows built from string cells, and shares them
 * through one Achievements instance. Each AchievementsRow constructor parses its raw text: Target
 * becomes a list of integer tiers and Reward becomes a list of trimmed reward strings. The
 * Achievements constructor fills Rows in the same order as rowNames and rowIds, so GetRow and
 * GetGenRow can turn an enum value or its name into a list index. A row also returns its values as
 * strings, looked up by column position or by column name.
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
	public class AchievementsRow : IGoogle2uRow
	{
		public string		_TextureName;
		/// <summary>
		/// One integer per tier, in sheet order; for example "100,500,1000,5000,10000" gives five
		/// tiers.
		/// </summary>
		public List<int>		_Target;
		/// <summary>
		/// Pipe-separated reward entries kept as text, such as "money:500"; in the shown data each
		/// row has as many rewards as Target tiers.
		/// </summary>
		public List<string>		_Reward;
		public string		_Description;

		/// <summary>
		/// Initializes a new instance of the <see cref="Google2u.AchievementsRow"/> class.
		/// </summary>
		public AchievementsRow
		(  
			string __STRING_ID  		
			, string			__TextureName
			, string		__Target
			, string		__Reward
			, string			__Description
		)
		{
			_Target = new List<int>();
			_Reward = new List<string>();


			_TextureName = __TextureName.Trim() ;

			// Empty pieces from a doubled or trailing comma are dropped before parsing, so "5,,10"
			// yields two entries.
			string[] _TargetArr = __Target.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries );
			for (int i = 0; i < _TargetArr.Length; ++i )
			{
				int _TargetElement;
				// NumberStyles.Any tolerates surrounding spaces, and InvariantCulture keeps
				// parsing independent of the device locale.
				if (int.TryParse( _TargetArr[i], NumberStyles.Any, CultureInfo.InvariantCulture, out _TargetElement ) )
				{
					_Target.Add( _TargetElement );
	            }
	            else
	            {
	                // A bad entry still adds 0, so later tiers keep their positions in the list.
	                _Target.Add( 0);
					Debug.LogError("Failed To Convert _Target string: " + _TargetArr[i] + " to int");
	            }
			}


			string[] _RewardArr = __Reward.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries );
			for (int i = 0; i < _RewardArr.Length; ++i )
			{
				_Reward.Add( _RewardArr[i].Trim() );
			}

			_Description = __Description.Trim() ;


		}

		/// <summary>
		/// Column count; it must match the cases 0 through 3 in GetStringDataByIndex, which returns
		/// an empty string for any other index.
		/// </summary>
		public int Length
		{
			get { return 4; }
		}

		public string this[int i]
		{
			get { return GetStringDataByIndex(i); }
		}

		public string GetStringDataByIndex (int index)
		{
			string data = string.Empty;
			switch (index)
			{
			case 0:
					data = _TextureName.ToString();
					break;
			case 1:
					data = _Target.ToString();
					break;
			case 2:
					data = _Reward.ToString();
					break;
			case 3:
					data = _Description.ToString();
					break;
			}
			return data;
		}

		/// <summary>
		/// Names are matched exactly and case-sensitively against the column names without the
		/// underscore; an unknown name yields an empty string.
		/// </summary>
		public string GetStringData (string colID)
		{
			string data = string.Empty;
			switch (colID)
			{
			case "TextureName":
					data = _TextureName.ToString();
					break;
			case "Target":
					data = _Target.ToString();
					break;
			case "Reward":
					data = _Reward.ToString();
					break;
			case "Description":
					data = _Description.ToString();
					break;
			}
			return data;
		}

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents the current <see cref="Google2u.AchievementsRow"/>.
		/// </summary>
		/// <returns>A <see cref="System.String"/> that represents the current <see cref="Google2u.AchievementsRow"/>.</returns>
		public override string ToString()
		{
			// Appends one "{Column : value} " group per column in constructor order, leaving a
			// trailing space after the last group.
			string data = string.Empty;
				data += "{TextureName : " + _TextureName.ToString() + "} " ;
				data += "{Target : " + _Target.ToString() + "} " ;
				data += "{Reward : " + _Reward.ToString() + "} " ;
				data += "{Description : " + _Description.ToString() + "} " ;
			return data;
		}
	}


#endregion

#region DB
	public sealed class Achievements : IGoogle2uDB
	{
		/// <summary>
		/// Must stay in the same order as rowIds and as the Rows.Add calls below, because lookups
		/// treat the enum value as the list position.
		/// </summary>
		public string[] rowNames = new string[] { "row1","row2","row3","row4","row5","row6","row7" };

		public enum rowIds
		{
			row1,
			row2,
			row3,
			row4,
			row5,
			row6,
			row7,
		}

		public List< AchievementsRow >  Rows = new List< AchievementsRow >();

		/// <summary>
		/// Private, so the only instance is the one created by NestedAchievements.
		/// </summary>
		private Achievements()
		{
			Rows.Add( new AchievementsRow( "row1", "Trusted Seller", "100,500,1000,5000,10000", "money:500|money:1000|money:1500|money:2000|money:2500", "Complete {0} Levels" ));
			Rows.Add( new AchievementsRow( "row2", "Master Trader", "2000,5000,15000,45000,100000", "gem:3|gem:5|gem:10|gem:20|gem:30", "Sell {0} items" ));
			Rows.Add( new AchievementsRow( "row3", "Golden Business", "10000,50000,100000,500000,1000000", "magnet:2|magnet:4|magnet:6|magnet:8|magnet:10", "Earn {0} money" ));
			Rows.Add( new AchievementsRow( "row4", "Stuff Sweeper", "5000,10000,35000,85000,150000", "binoculars:2|binoculars:4|binoculars:6|binoculars:8|binoculars:10", "Remove {0} items in Match-3 games" ));
			Rows.Add( new AchievementsRow( "row5", "Decor Collector", "50,100,150,200,250", "gem:3|gem:5|gem:10|gem:20|gem:30", "Own {0} Decor items" ));
			Rows.Add( new AchievementsRow( "row6", "Elvevan Fan", "50,150,300,500,1000", "money:500|money:1000|money:1500|money:2000|money:2500", "Find {0} Elvevan Logos" ));
			Rows.Add( new AchievementsRow( "row7", "Coin Collector", "100,300,500,1000,1500", "magnifier:2|magnifier:4|magnifier:6|magnifier:8|magnifier:10", "Find {0} Loose Coins" ));
		}
		public static Achievements Instance
		{
			get
			{
				return NestedAchievements.instance;
			}
		}

		public IGoogle2uRow GetGenRow (string in_RowString)
		{
			IGoogle2uRow row = null;
			try {
				// Enum.Parse is case-sensitive: "row3" parses to 2 and returns Rows[2], the Golden
				// Business row. An unknown name, or null, throws an ArgumentException type, which
				// is logged, and null is returned.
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
				// The enum value is cast straight to an index, so rowIds.row1 reads Rows[0].
				row = Rows[(int)in_RowID];
			}
			catch (KeyNotFoundException ex) {
				Debug.LogError(in_RowID+" not found: "+ex.Message);
			}
			return row;
		}

		public AchievementsRow GetRow (rowIds in_RowID)
		{
			AchievementsRow row = null;
			try {
				row = Rows[(int)in_RowID];
			}
			catch (KeyNotFoundException ex) {
				Debug.LogError(in_RowID+" not found: "+ex.Message);
			}
			return row;
		}
		public AchievementsRow GetRow (string in_RowString)
		{
			AchievementsRow row = null;
			try {
				row = Rows[(int)System.Enum.Parse (typeof(rowIds), in_RowString)];
			} catch (ArgumentException) {
				Debug.LogError(in_RowString+" is not a member of the rowIds enumeration.");
			}
			return row;
		}

		private class NestedAchievements
		{
			/// <summary>
			/// Built once by this static field initializer and then shared by every caller of
			/// Instance.
			/// </summary>
			internal static readonly Achievements instance = new Achievements ();
		}
	}

#endregion

}
