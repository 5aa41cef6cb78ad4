/*
 * Describes one login bonus row, made of a day number, a prize name and a quantity. The row is
 * parsed from raw cell strings and can be read back as strings by column index or by name.
 */
using System;
using System.Globalization;
using UnityEngine;


namespace Google2u
{
	[Serializable()]
	public class LoginBonusDataRow : IGoogle2uRow
	{
		public int	       _Day	;
		public string	       _Prize	;
		public int	       _Qty	;



		/// <summary>
		/// Day and quantity go through int.TryParse with the invariant culture. A failure is logged
		/// and leaves the field at 0. The prize is trimmed, so it must be non-null.
		/// </summary>
		public LoginBonusDataRow(string __STRING_ID, string __Day, string __Prize, string __Qty)
		{
		int _DayInt;
		if( int.TryParse(__Day, NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out _DayInt)) {_Day = _DayInt;}
		else {Debug.LogError("Failed To Convert _Day string: " + __Day + " to int");}

			this._Prize = __Prize.Trim();

		int _QtyInt;
		if( int.TryParse(__Qty, NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out _QtyInt)) {_Qty = _QtyInt;}
		else {Debug.LogError("Failed To Convert _Qty string: " + __Qty + " to int");}

		}
		
		
		
		/// <summary>
		/// The column count, matching cases 0 to 2 below.
		/// </summary>
		public int Length{
			get{ return 3 ;}
		}

		public string this[int i]{
			get{ return GetStringDataByIndex(i); }
		}

		/// <summary>
		/// Indices 0 to 2 follow the field order; any other index returns an empty string.
		/// </summary>
		public string GetStringDataByIndex(int index)
		{
			string tempString = string.Empty;
			switch(index)
			{
				case 0 : tempString = _Day.ToString(); break;
				case 1 : tempString = _Prize.ToString(); break;
				case 2 : tempString = _Qty.ToString(); break;
			}
			
			return tempString;
		}

		/// <summary>
		/// Column names are matched case-sensitively; an unknown one returns an empty string.
		/// </summary>
		public string GetStringData(string colID)
		{
			string tempString = string.Empty;
			switch(colID)
			{
				case "Day" : tempString = _Day.ToString(); break;
				case "Prize" : tempString = _Prize.ToString(); break;
				case "Qty" : tempString = _Qty.ToString(); break;
			}
			
			return tempString;
		}

		public override string ToString ()
		{
			string tempString = string.Empty;
			tempString += "{Day : " + _Day.ToString() + "} ";
			tempString += "{Prize : " + _Prize.ToString() + "} ";
			tempString += "{Qty : " + _Qty.ToString() + "} ";
			
			return tempString;
		}
	}
}
