/*
 * Holds a fixed table of dialogue event rows and gives lookup by row name or enum value. The row
 * constructor parses each cell from text into typed fields, and the GetStringData methods turn
 * those fields back into text. The outer class is a lazily built singleton whose private
 * constructor fills Rows in order. Each row's position in Rows must equal its rowIds value,
 * because every lookup uses the enum value as the list index. Failed parses and failed lookups are
 * written to the Unity log instead of being thrown to the caller.
 */
namespace Google2u
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using UnityEngine;
	/// <summary>
	/// One parsed record of the table, built once from eight strings. Fields stay public and
	/// mutable, so code holding a row can change them after construction.
	/// </summary>
	[Serializable]
	public class DialogueEventDataRow : IGoogle2uRow
	{
		/// <summary>
		/// Parsed from the Id cell; stays 0 if parsing fails. In the data as listed it always
		/// equals the row's position in Rows.
		/// </summary>
		public int _Id;
		public string _Events;	//Events
		/// <summary>
		/// The Requirement cell split on "|", one trimmed entry per item, kept as raw text. Empty
		/// when the cell is empty.
		/// </summary>
		public System.Collections.Generic.List<System.String> _Requirement;	//Requirement
		/// <summary>
		/// Parsed ints; stay 0 on a failed parse. In the data as listed each row has start ≤ end,
		/// and each row's start is one past the previous row's end (1–18, 19–21, 22–30, …).
		/// </summary>
		public int _DialogueStart;	//DialogueStart
		public int _DialogueEnd;	//DialogueEnd
		/// <summary>
		/// Both bools fall back to false when their cell cannot be parsed.
		/// </summary>
		public bool _Skippable;	//Skippable
		public bool _IgnoreChallenge;	//IgnoreChallenge
		/// <summary>
		/// Parses the cells in field order. A bad number or bool is logged and that field keeps its
		/// default, so a row is always built. __Events and __Requirement must not be null, because
		/// Trim and Split are called on them directly. The first argument is accepted but not read
		/// here.
		/// </summary>
		public DialogueEventDataRow(string __STRING_ID, string __Id, string __Events, string __Requirement, string __DialogueStart, string __DialogueEnd, string __Skippable, string __IgnoreChallenge)
		{
			// Created before any parsing, so _Requirement is never null even if a later step
			// throws.
			this._Requirement = new System.Collections.Generic.List<System.String>();
			int __IntParsed = 0;
			// NumberStyles.Any with the invariant culture accepts padded or signed text, e.g. " 18
			// " or "+18" gives 18, whatever the device locale is.
			if (Int32.TryParse(__Id, NumberStyles.Any, CultureInfo.InvariantCulture, out __IntParsed) == true)
			{
				this._Id = __IntParsed;
			}
			else
			{
				// The error is logged and construction continues; _Id stays 0, so it can clash
				// with row0's real Id of 0.
				Debug.LogError("Failed To Convert _Id string: " + __Id + " to int");
			};
			this._Events = __Events.Trim();
			// RemoveEmptyEntries drops empty pieces: "game_level:= 0|CurrentScene:M3Scene" gives
			// two entries, "a||b" also gives two, and "" gives none.
			string[] Requirements = __Requirement.Split("|".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries); 
			for (int i = 0; i < Requirements.Length; ++i)
			{
				// Trimming happens after the split, so a piece made only of spaces, such as the
				// middle of "a| |b", is kept as an empty string.
				this._Requirement.Add(Requirements[i].Trim());
			}
			int __IntParsed2 = 0;
			if (Int32.TryParse(__DialogueStart, NumberStyles.Any, CultureInfo.InvariantCulture, out __IntParsed2) == true)
			{
				this._DialogueStart = __IntParsed2;
			}
			else
			{
				Debug.LogError("Failed To Convert _DialogueStart string: " + __DialogueStart + " to int");
			};
			int __IntParsed3 = 0;
			if (Int32.TryParse(__DialogueEnd, NumberStyles.Any, CultureInfo.InvariantCulture, out __IntParsed3) == true)
			{
				this._DialogueEnd = __IntParsed3;
			}
			else
			{
				Debug.LogError("Failed To Convert _DialogueEnd string: " + __DialogueEnd + " to int");
			};
			bool __BoolParsed = new bool();
			// Boolean.TryParse ignores case and surrounding whitespace, so the table's "FALSE" and
			// "TRUE" parse to false and true. "0", "1" and "yes" fail and leave the field false.
			if (Boolean.TryParse(__Skippable, out __BoolParsed) == true)
			{
				this._Skippable = __BoolParsed;
			}
			else
			{
				Debug.LogError("Failed To Convert _Skippable string: " + __Skippable + " to bool");
			};
			bool __BoolParsed2 = new bool();
			if (Boolean.TryParse(__IgnoreChallenge, out __BoolParsed2) == true)
			{
				this._IgnoreChallenge = __BoolParsed2;
			}
			else
			{
				Debug.LogError("Failed To Convert _IgnoreChallenge string: " + __IgnoreChallenge + " to bool");
			};
		}
		private static Dictionary<string, int> columnNameIndex;
		/// <summary>
		/// Column count, matching the seven cases (0–6) in GetStringDataByIndex. Keep both in step
		/// if a column is added.
		/// </summary>
		public int Length
		{
			get
			{
				return 7;
			}
		}
		/// <summary>
		/// Read-only positional access, the same as GetStringDataByIndex(i).
		/// </summary>
		public string this[int i]
		{
			get 
			{
				return GetStringDataByIndex(i);
			}
		}
		/// <summary>
		/// Maps a column position to its text form in table order: Id, Events, Requirement,
		/// DialogueStart, DialogueEnd, Skippable, IgnoreChallenge. An index outside 0–6 returns an
		/// empty string and does not throw.
		/// </summary>
		public string GetStringDataByIndex(int index)
		{
			string returnString = string.Empty;
			switch(index)
			{
				case 0:
					returnString = _Id.ToString();break;
				
				case 1:
					returnString = _Events.ToString();break;
				
				case 2:
					// Rebuilds the cell by joining with "|". Spaces trimmed during parsing and
					// empty pieces do not come back: " a || b " returns "a|b".
					returnString = string.Join("|", _Requirement.ToArray());break;
				
				case 3:
					returnString = _DialogueStart.ToString();break;
				
				case 4:
					returnString = _DialogueEnd.ToString();break;
				
				case 5:
					// bool.ToString gives "True"/"False", so a cell read as "FALSE" comes back as
					// "False".
					returnString = _Skippable.ToString();break;
				
				case 6:
					returnString = _IgnoreChallenge.ToString();break;
			}
			return returnString;
		}
		/// <summary>
		/// Same values as GetStringDataByIndex, keyed by column header. Matching is exact and
		/// case-sensitive; any other name, e.g. "id", returns an empty string.
		/// </summary>
		public string GetStringData(string colID)
		{
			string returnString = string.Empty;
			switch(colID)
			{
				case "Id":	//numeric
					returnString = _Id.ToString();break;
				
				case "Events":	//alpha
					returnString = _Events.ToString();break;
				
				case "Requirement":	//alpha
					returnString = string.Join("|", _Requirement.ToArray());break;
				
				case "DialogueStart":	//numeric
					returnString = _DialogueStart.ToString();break;
				
				case "DialogueEnd":	//numeric
					returnString = _DialogueEnd.ToString();break;
				
				case "Skippable":	//alpha
					returnString = _Skippable.ToString();break;
				
				case "IgnoreChallenge":	//alpha
					returnString = _IgnoreChallenge.ToString();break;
			}
			return returnString;
		}
		/// <summary>
		/// Debug text listing every field as "{Name : value} ". The Requirement entry uses
		/// List.ToString rather than the joined entries, so it shows the list type, not its
		/// contents.
		/// </summary>
		public override string ToString()
		{
			string returnString = string.Empty;
			returnString += "{Id : " + _Id.ToString() + "} ";
			returnString += "{Events : " + _Events.ToString() + "} ";
			returnString += "{Requirement : " + _Requirement.ToString() + "} ";
			returnString += "{DialogueStart : " + _DialogueStart.ToString() + "} ";
			returnString += "{DialogueEnd : " + _DialogueEnd.ToString() + "} ";
			returnString += "{Skippable : " + _Skippable.ToString() + "} ";
			returnString += "{IgnoreChallenge : " + _IgnoreChallenge.ToString() + "} ";
			return returnString;
		}
	}
	/// <summary>
	/// Read-only access point for the dialogue event table. Only one instance exists, reached
	/// through Instance, because the constructor is private.
	/// </summary>
	public sealed class DialogueEventData : IGoogle2uDB
	{
		/// <summary>
		/// Holder for the singleton. Its field is created the first time Instance is read, not when
		/// DialogueEventData itself is first touched. The runtime runs that type initializer once,
		/// so every caller gets the same object.
		/// </summary>
		class NestedDialogueEventData
		{
			/// <summary>
			/// An explicit static constructor stops the type from being marked beforefieldinit.
			/// This keeps the runtime from building the instance early.
			/// </summary>
			static NestedDialogueEventData() {}
			internal static readonly DialogueEventData instance = new DialogueEventData();
		}
		/// <summary>
		/// Row names in table order: rowNames[i] is "row" + i, from row0 to row85 (86 entries).
		/// This must match the order of rowIds and Rows.
		/// </summary>
		public string[] rowNames = new string[] 
		{
			"row0",
			"row1",
			"row2",
			"row3",
			"row4",
			"row5",
			"row6",
			"row7",
			"row8",
			"row9",
			"row10",
			"row11",
			"row12",
			"row13",
			"row14",
			"row15",
			"row16",
			"row17",
			"row18",
			"row19",
			"row20",
			"row21",
			"row22",
			"row23",
			"row24",
			"row25",
			"row26",
			"row27",
			"row28",
			"row29",
			"row30",
			"row31",
			"row32",
			"row33",
			"row34",
			"row35",
			"row36",
			"row37",
			"row38",
			"row39",
			"row40",
			"row41",
			"row42",
			"row43",
			"row44",
			"row45",
			"row46",
			"row47",
			"row48",
			"row49",
			"row50",
			"row51",
			"row52",
			"row53",
			"row54",
			"row55",
			"row56",
			"row57",
			"row58",
			"row59",
			"row60",
			"row61",
			"row62",
			"row63",
			"row64",
			"row65",
			"row66",
			"row67",
			"row68",
			"row69",
			"row70",
			"row71",
			"row72",
			"row73",
			"row74",
			"row75",
			"row76",
			"row77",
			"row78",
			"row79",
			"row80",
			"row81",
			"row82",
			"row83",
			"row84",
			"row85",
		};
		/// <summary>
		/// Each member's value is that row's index in Rows. GetGenRow and GetRow cast it to int and
		/// index the list with it, so a reordered or missing Add would return the wrong row.
		/// </summary>
		public enum rowIds
		{
			row0 = 0,
			row1 = 1,
			row2 = 2,
			row3 = 3,
			row4 = 4,
			row5 = 5,
			row6 = 6,
			row7 = 7,
			row8 = 8,
			row9 = 9,
			row10 = 10,
			row11 = 11,
			row12 = 12,
			row13 = 13,
			row14 = 14,
			row15 = 15,
			row16 = 16,
			row17 = 17,
			row18 = 18,
			row19 = 19,
			row20 = 20,
			row21 = 21,
			row22 = 22,
			row23 = 23,
			row24 = 24,
			row25 = 25,
			row26 = 26,
			row27 = 27,
			row28 = 28,
			row29 = 29,
			row30 = 30,
			row31 = 31,
			row32 = 32,
			row33 = 33,
			row34 = 34,
			row35 = 35,
			row36 = 36,
			row37 = 37,
			row38 = 38,
			row39 = 39,
			row40 = 40,
			row41 = 41,
			row42 = 42,
			row43 = 43,
			row44 = 44,
			row45 = 45,
			row46 = 46,
			row47 = 47,
			row48 = 48,
			row49 = 49,
			row50 = 50,
			row51 = 51,
			row52 = 52,
			row53 = 53,
			row54 = 54,
			row55 = 55,
			row56 = 56,
			row57 = 57,
			row58 = 58,
			row59 = 59,
			row60 = 60,
			row61 = 61,
			row62 = 62,
			row63 = 63,
			row64 = 64,
			row65 = 65,
			row66 = 66,
			row67 = 67,
			row68 = 68,
			row69 = 69,
			row70 = 70,
			row71 = 71,
			row72 = 72,
			row73 = 73,
			row74 = 74,
			row75 = 75,
			row76 = 76,
			row77 = 77,
			row78 = 78,
			row79 = 79,
			row80 = 80,
			row81 = 81,
			row82 = 82,
			row83 = 83,
			row84 = 84,
			row85 = 85,
		}

		/// <summary>
		/// Filled once by the private constructor, 86 rows. It is a public mutable list, so any
		/// code that adds, removes or reorders entries breaks the link between rowIds and list
		/// positions.
		/// </summary>
		public System.Collections.Generic.List<DialogueEventDataRow> Rows = new System.Collections.Generic.List<DialogueEventDataRow>();
		/// <summary>
		/// First access triggers the one-time construction of all 86 rows, including any parse
		/// errors they log.
		/// </summary>
		public static DialogueEventData Instance { get { return NestedDialogueEventData.instance; } }
		/// <summary>
		/// Adds the rows in Id order. The Nth Add must be rowN with Id N for enum-based lookup to
		/// return the matching row.
		/// </summary>
		private DialogueEventData()
		{
			// Rows 0 and 1 are the only ones with IgnoreChallenge "TRUE"; every row in this table
			// has Skippable "FALSE".
			Rows.Add(new DialogueEventDataRow("row0", "0", "Game_Opening", "CurrentScene:DecorScene", "1", "18", "FALSE", "TRUE"));
			Rows.Add(new DialogueEventDataRow("row1", "1", "Game_Tutorial", "game_level:= 0|CurrentScene:M3Scene", "19", "21", "FALSE", "TRUE"));
			// Requirement entries are stored only as text. This one becomes four list items:
			// "game_level:= 1", "dialogue_shown:1", "CurrentScene:DecorScene" and
			// "CurrentRoom:LIVING_ROOM".
			Rows.Add(new DialogueEventDataRow("row2", "2", "Decor_Tutorial_1", "game_level:= 1|dialogue_shown:1|CurrentScene:DecorScene|CurrentRoom:LIVING_ROOM", "22", "30", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row3", "3", "Game_Drill_Tutorial", "game_level:= 1|CurrentScene:M3Scene", "31", "32", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row4", "4", "Game_Bomb_Tutorial", "game_level:= 2|CurrentScene:M3Scene", "33", "34", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row5", "5", "Game_Battery_Tutorial", "game_level:= 3|CurrentScene:M3Scene", "35", "36", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row6", "6", "Star_Box_Tutorial", "game_level:= 3|CurrentScene:DecorScene", "37", "38", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row7", "7", "Game_Mix_Bomb_Tutorial", "game_level:= 4|CurrentScene:M3Scene", "39", "40", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row8", "8", "Game_Blocker_Gift_Box_Tutorial", "game_level:= 5|CurrentScene:M3Scene", "41", "41", "FALSE", "FALSE"));
			// Rows keep Id order, not game_level order: this row has level 9 and the next has
			// level 7.
			Rows.Add(new DialogueEventDataRow("row9", "9", "Game_Blocker_Cactus_Tutorial", "game_level:= 9|CurrentScene:M3Scene", "42", "42", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row10", "10", "Game_Hammer_Tutorial", "game_level:= 7|CurrentScene:M3Scene", "43", "45", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row11", "11", "Game_Saw_Tutorial", "game_level:= 13|CurrentScene:M3Scene", "46", "48", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row12", "12", "Game_Blocker_Bubble_Tutorial", "game_level:= 14|CurrentScene:M3Scene", "49", "49", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row13", "13", "Game_Trawel_Tutorial", "game_level:= 17|CurrentScene:M3Scene", "50", "52", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row14", "14", "Game_Shuffle_Tutorial", "game_level:= 19|CurrentScene:M3Scene", "53", "55", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row15", "15", "LivingRoom1_Coffee_Table", "CurrentScene:DecorScene|decor_bought:LIVING_ROOM-Coffee_Table >= 1|CurrentRoom:LIVING_ROOM", "56", "57", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row16", "16", "LivingRoom1_Armchair", "CurrentScene:DecorScene|decor_bought:LIVING_ROOM-Armchair >= 1|CurrentRoom:LIVING_ROOM", "58", "58", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row17", "17", "LivingRoom1_Coffee_Table_Decor", "CurrentScene:DecorScene|decor_bought:LIVING_ROOM-Coffee_Table_Decor >= 1|CurrentRoom:LIVING_ROOM", "59", "59", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row18", "18", "LivingRoom1_Floor", "CurrentScene:DecorScene|decor_bought:LIVING_ROOM-Floor >= 1|CurrentRoom:LIVING_ROOM", "60", "61", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row19", "19", "LivingRoom1_Ottoman", "CurrentScene:DecorScene|decor_bought:LIVING_ROOM-Ottoman >= 1|CurrentRoom:LIVING_ROOM", "62", "65", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row20", "20", "LivingRoom1_Plant", "CurrentScene:DecorScene|decor_bought:LIVING_ROOM-Plant >= 1|CurrentRoom:LIVING_ROOM", "66", "66", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row21", "21", "LivingRoom1_TV_Set", "CurrentScene:DecorScene|decor_bought:LIVING_ROOM-TV_Set >= 1|CurrentRoom:LIVING_ROOM", "67", "68", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row22", "22", "LivingRoom1_Wall_Art", "CurrentScene:DecorScene|decor_bought:LIVING_ROOM-Wall_Art >= 1|CurrentRoom:LIVING_ROOM", "69", "69", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row23", "23", "LivingRoom1_Rug", "CurrentScene:DecorScene|decor_bought:LIVING_ROOM-Rug >= 1|CurrentRoom:LIVING_ROOM", "70", "71", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row24", "24", "LivingRoom1_Standing_Lamp", "CurrentScene:DecorScene|decor_bought:LIVING_ROOM-Standing_Lamp >= 1|CurrentRoom:LIVING_ROOM", "72", "72", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row25", "25", "LivingRoom1_Curtain", "CurrentScene:DecorScene|decor_bought:LIVING_ROOM-Curtain >= 1|CurrentRoom:LIVING_ROOM", "73", "73", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row26", "26", "LivingRoom1_Side_Table_Decor", "CurrentScene:DecorScene|decor_bought:LIVING_ROOM-Side_Table_Decor >= 1|CurrentRoom:LIVING_ROOM", "74", "74", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row27", "27", "LivingRoom1_Bookshelf", "CurrentScene:DecorScene|decor_bought:LIVING_ROOM-Bookshelf >= 1|CurrentRoom:LIVING_ROOM", "75", "76", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row28", "28", "LivingRoom1_Hanging_Lamp", "CurrentScene:DecorScene|decor_bought:LIVING_ROOM-Hanging_Lamp >= 1|CurrentRoom:LIVING_ROOM", "77", "78", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row29", "29", "LivingRoom_Ending", "CurrentScene:DecorScene|all_decor_category_bought:LIVING_ROOM >= 1|CurrentRoom:LIVING_ROOM", "79", "83", "FALSE", "FALSE"));
			// "CHECK_FROM_CODE" is stored as a plain entry with no colon, like any other item.
			// Rows 30–33 carry it.
			Rows.Add(new DialogueEventDataRow("row30", "30", "DoubleDrill_Tutorial", "game_level:= 15|CurrentScene:DecorScene|CHECK_FROM_CODE", "84", "84", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row31", "31", "DoubleBomb_Tutorial", "game_level:= 21|CurrentScene:DecorScene|CHECK_FROM_CODE", "85", "85", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row32", "32", "DoubleBattery_Tutorial", "game_level:= 27|CurrentScene:DecorScene|CHECK_FROM_CODE", "86", "86", "FALSE", "FALSE"));
			// Unlike the "= n" entries elsewhere, this one uses ">= 7". The comparison text is
			// kept as written inside the entry.
			Rows.Add(new DialogueEventDataRow("row33", "33", "DailyLogin_Tutorial", "game_level:>= 7|CurrentScene:DecorScene|CHECK_FROM_CODE", "87", "88", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row34", "34", "Game_Blocker_Crate_Tutorial", "game_level:= 20|CurrentScene:M3Scene", "89", "89", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row35", "35", "Game_Blocker_Toaster_Tutorial", "game_level:= 30|CurrentScene:M3Scene", "90", "90", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row36", "36", "Game_Blocker_ColoredGiftbox_Tutorial", "game_level:= 40|CurrentScene:M3Scene", "91", "91", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row37", "37", "Game_Blocker_LightBulb_Tutorial", "game_level:= 50|CurrentScene:M3Scene", "92", "92", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row38", "38", "Game_Blocker_ColoredCrate_Tutorial", "game_level:= 60|CurrentScene:M3Scene", "93", "93", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row39", "39", "Game_Blocker_Foam_Tutorial", "game_level:= 75|CurrentScene:M3Scene", "94", "94", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row40", "40", "Game_Blocker_Piggybank_Tutorial", "game_level:= 80|CurrentScene:M3Scene", "95", "95", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row41", "41", "Game_Blocker_LayeredCrate_Tutorial", "game_level:= 90|CurrentScene:M3Scene", "96", "96", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row42", "42", "Game_Blocker_Cups_Tutorial", "game_level:= 100|CurrentScene:M3Scene", "97", "97", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row43", "43", "Game_Blocker_Vase_Tutorial", "game_level:= 130|CurrentScene:M3Scene", "98", "98", "FALSE", "FALSE"));
			// This row and rows 64 (DINING_ROOM) and 29/63/84 (all_decor_category_bought) have no
			// decor_bought entry.
			Rows.Add(new DialogueEventDataRow("row44", "44", "BenDebIntro_1", "CurrentScene:DecorScene|CurrentRoom:BEDROOM", "99", "106", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row45", "45", "BR_Wall", "CurrentScene:DecorScene|decor_bought:BEDROOM-Wall >= 1|CurrentRoom:BEDROOM", "107", "110", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row46", "46", "BR_Bed", "CurrentScene:DecorScene|decor_bought:BEDROOM-Bed >= 1|CurrentRoom:BEDROOM", "111", "113", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row47", "47", "BR_Plant", "CurrentScene:DecorScene|decor_bought:BEDROOM-Plant >= 1|CurrentRoom:BEDROOM", "114", "115", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row48", "48", "BR_Floor", "CurrentScene:DecorScene|decor_bought:BEDROOM-Floor >= 1|CurrentRoom:BEDROOM", "116", "117", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row49", "49", "BR_Sidetable", "CurrentScene:DecorScene|decor_bought:BEDROOM-Side_Table >= 1|CurrentRoom:BEDROOM", "118", "118", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row50", "50", "BR_Curtain", "CurrentScene:DecorScene|decor_bought:BEDROOM-Curtain >= 1|CurrentRoom:BEDROOM", "119", "120", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row51", "51", "BR_Bookshelf", "CurrentScene:DecorScene|decor_bought:BEDROOM-Bookshelf >= 1|CurrentRoom:BEDROOM", "121", "122", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row52", "52", "BR_WallLamp", "CurrentScene:DecorScene|decor_bought:BEDROOM-Wall_Lamp >= 1|CurrentRoom:BEDROOM", "123", "124", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row53", "53", "BR_StandingLamp", "CurrentScene:DecorScene|decor_bought:BEDROOM-Standing_Lamp >= 1|CurrentRoom:BEDROOM", "125", "125", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row54", "54", "BR_Armchair", "CurrentScene:DecorScene|decor_bought:BEDROOM-Armchair >= 1|CurrentRoom:BEDROOM", "126", "128", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row55", "55", "BR_Rug", "CurrentScene:DecorScene|decor_bought:BEDROOM-Rug >= 1|CurrentRoom:BEDROOM", "129", "131", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row56", "56", "BR_ChairPouf", "CurrentScene:DecorScene|decor_bought:BEDROOM-Chair_Pouf >= 1|CurrentRoom:BEDROOM", "132", "137", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row57", "57", "BR_CoffeeTable", "CurrentScene:DecorScene|decor_bought:BEDROOM-Coffee_Table >= 1|CurrentRoom:BEDROOM", "138", "138", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row58", "58", "BR_Backdrop", "CurrentScene:DecorScene|decor_bought:BEDROOM-Backdrop >= 1|CurrentRoom:BEDROOM", "139", "142", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row59", "59", "BR_Alcove", "CurrentScene:DecorScene|decor_bought:BEDROOM-Alcove >= 1|CurrentRoom:BEDROOM", "143", "144", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row60", "60", "BR_HangingLamp", "CurrentScene:DecorScene|decor_bought:BEDROOM-Hanging_Lamp >= 1|CurrentRoom:BEDROOM", "145", "145", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row61", "61", "BR_WallArt", "CurrentScene:DecorScene|decor_bought:BEDROOM-Wall_Art >= 1|CurrentRoom:BEDROOM", "146", "147", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row62", "62", "BR_Ottoman", "CurrentScene:DecorScene|decor_bought:BEDROOM-Ottoman >= 1|CurrentRoom:BEDROOM", "148", "149", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row63", "63", "Room2Ending", "CurrentScene:DecorScene|all_decor_category_bought:BEDROOM >= 1|CurrentRoom:BEDROOM", "150", "154", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row64", "64", "AnnaIntro_1", "CurrentScene:DecorScene|CurrentRoom:DINING_ROOM", "155", "163", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row65", "65", "DR_Wall", "CurrentScene:DecorScene|decor_bought:DINING_ROOM-Wall >= 1|CurrentRoom:DINING_ROOM", "164", "166", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row66", "66", "DR_Table", "CurrentScene:DecorScene|decor_bought:DINING_ROOM-Table >= 1|CurrentRoom:DINING_ROOM", "167", "168", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row67", "67", "DR_CabinetTop", "CurrentScene:DecorScene|decor_bought:DINING_ROOM-Top_Cabinet >= 1|CurrentRoom:DINING_ROOM", "169", "169", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row68", "68", "DR_CounterTop", "CurrentScene:DecorScene|decor_bought:DINING_ROOM-CounterTop >= 1|CurrentRoom:DINING_ROOM", "170", "171", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row69", "69", "DR_Chairs", "CurrentScene:DecorScene|decor_bought:DINING_ROOM-Chairs >= 1|CurrentRoom:DINING_ROOM", "172", "174", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row70", "70", "DR_CabinetBottom", "CurrentScene:DecorScene|decor_bought:DINING_ROOM-Bottom_Cabinet >= 1|CurrentRoom:DINING_ROOM", "175", "176", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row71", "71", "DR_CountertopSet", "CurrentScene:DecorScene|decor_bought:DINING_ROOM-CounterTop_Set >= 1|CurrentRoom:DINING_ROOM", "177", "177", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row72", "72", "DR_Flowers", "CurrentScene:DecorScene|decor_bought:DINING_ROOM-Flowers >= 1|CurrentRoom:DINING_ROOM", "178", "178", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row73", "73", "DR_CabinetBottomSet", "CurrentScene:DecorScene|decor_bought:DINING_ROOM-Bottom_Cabinet_Set >= 1|CurrentRoom:DINING_ROOM", "179", "180", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row74", "74", "DR_Stool", "CurrentScene:DecorScene|decor_bought:DINING_ROOM-Stool >= 1|CurrentRoom:DINING_ROOM", "181", "182", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row75", "75", "DR_Rug", "CurrentScene:DecorScene|decor_bought:DINING_ROOM-Rug >= 1|CurrentRoom:DINING_ROOM", "183", "185", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row76", "76", "DR_WallTileset", "CurrentScene:DecorScene|decor_bought:DINING_ROOM-Wall_Tileset >= 1|CurrentRoom:DINING_ROOM", "186", "189", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row77", "77", "DR_HangingLamp", "CurrentScene:DecorScene|decor_bought:DINING_ROOM-Hanging_Lamp >= 1|CurrentRoom:DINING_ROOM", "190", "191", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row78", "78", "DR_Plant", "CurrentScene:DecorScene|decor_bought:DINING_ROOM-Plant >= 1|CurrentRoom:DINING_ROOM", "192", "192", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row79", "79", "DR_Fridge", "CurrentScene:DecorScene|decor_bought:DINING_ROOM-Fridge >= 1|CurrentRoom:DINING_ROOM", "193", "195", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row80", "80", "DR_Floor", "CurrentScene:DecorScene|decor_bought:DINING_ROOM-Floor >= 1|CurrentRoom:DINING_ROOM", "196", "197", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row81", "81", "DR_Bar", "CurrentScene:DecorScene|decor_bought:DINING_ROOM-Bar >= 1|CurrentRoom:DINING_ROOM", "198", "199", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row82", "82", "DR_Oven", "CurrentScene:DecorScene|decor_bought:DINING_ROOM-Oven >= 1|CurrentRoom:DINING_ROOM", "200", "200", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row83", "83", "DR_Chandelier", "CurrentScene:DecorScene|decor_bought:DINING_ROOM-Chandelier >= 1|CurrentRoom:DINING_ROOM", "201", "202", "FALSE", "FALSE"));
			Rows.Add(new DialogueEventDataRow("row84", "84", "Room3Ending", "CurrentScene:DecorScene|all_decor_category_bought:DINING_ROOM >= 1|CurrentRoom:DINING_ROOM", "203", "209", "FALSE", "FALSE"));
			// Added last to keep Id 85 at index 85, even though it belongs with the LIVING_ROOM
			// rows 15–28.
			Rows.Add(new DialogueEventDataRow("row85", "85", "LivingRoom1_Wall_Lamp", "CurrentScene:DecorScene|decor_bought:LIVING_ROOM-Wall_Lamp >= 1|CurrentRoom:LIVING_ROOM", "210", "210", "FALSE", "FALSE"));
		}
		/// <summary>
		/// Looks up a row by name and returns it through the shared interface. On failure it logs
		/// and returns null, so callers must check for null.
		/// </summary>
		public IGoogle2uRow GetGenRow(string in_RowString)
		{
			IGoogle2uRow r = null;
			try 
			{
				// Enum.Parse is case-sensitive here: "row5" gives Rows[5] and "Row5" fails. A
				// numeric string such as "5" also parses. ArgumentNullException and
				// ArgumentOutOfRangeException derive from ArgumentException, so a null name or an
				// index past the end (e.g. "99") lands in the catch below as well.
				r = Rows[(int)Enum.Parse(typeof(rowIds), in_RowString)];
			}
			catch (ArgumentException)
			{
				Debug.LogError (in_RowString + " is not a member of the rowIds enumeration.");
			}
			return r;
		}
		/// <summary>
		/// Returns the row at the enum's value. Each declared member, 0–85, is within the 86 rows
		/// that the constructor adds.
		/// </summary>
		public IGoogle2uRow GetGenRow(rowIds in_RowID)
		{
			IGoogle2uRow r = null;
			try 
			{
				r = Rows[(int)in_RowID];
			}
			catch (KeyNotFoundException exc)
			{
				Debug.LogError (in_RowID + " not found: " + exc.Message);
			}
			return r;
		}
		/// <summary>
		/// Same lookup as GetGenRow(rowIds), but typed as DialogueEventDataRow, so callers can read
		/// the fields without a cast.
		/// </summary>
		public DialogueEventDataRow GetRow(rowIds in_RowID)
		{
			DialogueEventDataRow r = null;
			try 
			{
				r = Rows[(int)in_RowID];
			}
			catch (KeyNotFoundException exc)
			{
				Debug.LogError (in_RowID + " not found: " + exc.Message);
			}
			return r;
		}
		/// <summary>
		/// Same lookup as GetGenRow(string), but typed as DialogueEventDataRow. It logs and returns
		/// null when the name does not parse or points past the end of Rows.
		/// </summary>
		public DialogueEventDataRow GetRow(string in_RowString)
		{
			DialogueEventDataRow r = null;
			try 
			{
				r = Rows[(int)Enum.Parse(typeof(rowIds), in_RowString)];
			}
			catch (ArgumentException)
			{
				Debug.LogError (in_RowString + " is not a member of the rowIds enumeration.");
			}
			return r;
		}
	}
}
