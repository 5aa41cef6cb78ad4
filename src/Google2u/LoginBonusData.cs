/*
 * Holds a fixed table of login-bonus rows that the private constructor builds once and a shared
 * singleton hands out. Lookups turn a row name or enum value into a position in Rows. The enum
 * order, the rowNames order and the order rows are added must all agree, because the enum's
 * integer value is used directly as the list index.
 */
using System; // Enum.Parse
using System.Collections.Generic;
using UnityEngine;
namespace Google2u{
public sealed class LoginBonusData: IGoogle2uDB
{
	public string[] rowNames = {
					 "Day1",
					 "Day2",
					 "Day3",
					 "Day4",
					 "Day5",
					 "Day6",
					 "Day7",
					 "Day10",
					 "Day15",
					 "Day20",
					 "Day25",
					 "Day30",
					 "Day35",
					 "Day40",
					 "Day45",
					 "Day50",
					 "Day55",
					 "Day60",
					 "Day65",
					 "Day70",
					 "Day75",
	};
	/// <summary>
	/// Each member's integer value (Day1 = 0 up to Day75 = 20) is the index of its row in Rows, so
	/// Day10 is index 7. Adding a member means adding a row at the same position.
	/// </summary>
	public enum rowIds // declare an enumerated type
	{
		Day1,
		Day2,
		Day3,
		Day4,
		Day5,
		Day6,
		Day7,
		Day10,
		Day15,
		Day20,
		Day25,
		Day30,
		Day35,
		Day40,
		Day45,
		Day50,
		Day55,
		Day60,
		Day65,
		Day70,
		Day75,
	}
	/// <summary>
	/// The nested class's static initializer creates the only instance, so the private constructor
	/// runs once and every Instance call returns the same object.
	/// </summary>
	private static class NestedLoginBonusData
	{
		internal static readonly LoginBonusData instance = new LoginBonusData();
	}
	public static LoginBonusData Instance{
		get{ return NestedLoginBonusData.instance;}
	}

	public List<LoginBonusDataRow>Rows = new List<LoginBonusDataRow>();
	/// <summary>
	/// Adds 21 rows in enum order; each LoginBonusDataRow gets the row name first, then three
	/// column strings.
	/// </summary>
	private LoginBonusData(){
		Rows.Add ( new LoginBonusDataRow("Day1", "1", "money", "100"));
		Rows.Add ( new LoginBonusDataRow("Day2", "2", "infinite_life", "10"));
		Rows.Add ( new LoginBonusDataRow("Day3", "3", "gem", "5"));
		Rows.Add ( new LoginBonusDataRow("Day4", "4", "infinite_life", "10"));
		Rows.Add ( new LoginBonusDataRow("Day5", "5", "money", "200"));
		Rows.Add ( new LoginBonusDataRow("Day6", "6", "infinite_life", "10"));
		Rows.Add ( new LoginBonusDataRow("Day7", "7", "gem", "20"));
		Rows.Add ( new LoginBonusDataRow("Day10", "10", "money", "150"));
		Rows.Add ( new LoginBonusDataRow("Day15", "15", "infinite_life", "15"));
		Rows.Add ( new LoginBonusDataRow("Day20", "20", "gem", "10"));
		Rows.Add ( new LoginBonusDataRow("Day25", "25", "infinite_life", "15"));
		Rows.Add ( new LoginBonusDataRow("Day30", "30", "money", "250"));
		Rows.Add ( new LoginBonusDataRow("Day35", "35", "infinite_life", "15"));
		Rows.Add ( new LoginBonusDataRow("Day40", "40", "gem", "25"));
		Rows.Add ( new LoginBonusDataRow("Day45", "45", "money", "200"));
		Rows.Add ( new LoginBonusDataRow("Day50", "50", "infinite_life", "20"));
		Rows.Add ( new LoginBonusDataRow("Day55", "55", "gem", "15"));
		Rows.Add ( new LoginBonusDataRow("Day60", "60", "infinite_life", "20"));
		Rows.Add ( new LoginBonusDataRow("Day65", "65", "money", "300"));
		Rows.Add ( new LoginBonusDataRow("Day70", "70", "infinite_life", "20"));
		Rows.Add ( new LoginBonusDataRow("Day75", "75", "gem", "30"));
	}
	
	public IGoogle2uRow GetGenRow (string in_RowString)
	{
		IGoogle2uRow retVal = null;
		try{
			// Enum.Parse is case-sensitive and also accepts numeric text. "Day10" gives 7 and
			// returns Rows[7], and "3" returns the Day4 row. "day1", null or a number past 20
			// raise ArgumentException-derived errors, which are logged here and leave the result
			// null.
			retVal = Rows [(int)Enum.Parse (typeof(rowIds), in_RowString)];
		}catch(ArgumentException){
			Debug.LogError (in_RowString + " is not a member of the rowIds enumeration.");
		}

		return retVal;
	}
	public IGoogle2uRow GetGenRow (rowIds in_RowID) {
		IGoogle2uRow retVal = null;
		try {
			retVal = Rows[ (int)in_RowID ];
		}catch(KeyNotFoundException error){
			Debug.LogError( in_RowID + " not found: "+error.Message);
		}
		
		return retVal;
	}
	/// <summary>
	/// Typed counterpart of GetGenRow(rowIds): it reads Rows at the enum's integer value and
	/// returns a LoginBonusDataRow.
	/// </summary>
	public LoginBonusDataRow GetRow (rowIds in_RowID) {
		LoginBonusDataRow retVal = null;
		try {
			retVal = Rows[ (int)in_RowID ];
		}catch(KeyNotFoundException error){
			Debug.LogError( in_RowID + " not found: "+error.Message);
		}
		
		return retVal;
	}

	public LoginBonusDataRow GetRow (string in_RowString) {
		LoginBonusDataRow retVal = null;
		try{
			retVal = Rows [(int)Enum.Parse(typeof(rowIds), in_RowString)];
		}catch(ArgumentException){
			Debug.LogError (in_RowString + " is not a member of the rowIds enumeration.");
		}
		return retVal;
	}
}
}
