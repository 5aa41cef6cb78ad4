/*
 * Turns one row of a spreadsheet of dialogue data, passed in as one raw string per column, into
 * typed fields, and reads those fields back as strings. The constructor trims text cells, parses
 * integer, bool and two-number cells, and splits pipe-separated cells into lists. A cell that
 * fails to parse is logged through Debug.LogError rather than thrown, and its field keeps its
 * default value. After construction the values can be read by column index, by column name, or all
 * together through ToString.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Google Sheet converted to C# class
/// </summary>

namespace Google2u
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>
	/// Marked serializable so Unity can store the public fields of each row.
	/// </summary>
	[Serializable]
	public class DialogueDataRow : IGoogle2uRow
	{
		/// <summary>
		/// Fields
		/// </summary>
		public int _No;
		public string _Tutorial;
		public int _Level;
		public string _Platform;
		public string _Mode;
		public string _Char_1;
		public string _Char_1_Exp;
		public string _CharName;
		/// <summary>
		/// Filled from a pipe-separated cell, so one cell can name several entries;
		/// _ForceClickObject and _Highlight are built the same way.
		/// </summary>
		public List<string> _Arrow;
		public string _ShowAction;
		public string _HideAction;
		public string _Text;
		public string _ResponseButton;
		public string _FillerText;
		public List<string> _ForceClickObject;
		public List<string> _Highlight;
		public string _AppearTrigger;
		public string _HideTrigger;
		/// <summary>
		/// Parsed from an "x,y" cell; _ArrowScale uses the same format.
		/// </summary>
		public Vector2 _Position;
		public bool _AboveWindow;
		public bool _FlipDisplay;
		public string _SFX;
		public string _ArrowDirection;
		public Vector2 _ArrowScale;

		/// <summary>
		/// Sets all the data from a string array
		/// </summary>
		public DialogueDataRow(string __STRING_ID, string __No, string __Tutorial, string __Level, string __Platform, string __Mode, string __Char_1, string __Char_1_Exp, string __CharName, string __Arrow, string __ShowAction, string __HideAction, string __Text, string __ResponseButton, string __FillerText, string __ForceClickObject, string __Highlight, string __AppearTrigger, string __HideTrigger, string __Position, string __AboveWindow, string __FlipDisplay, string __SFX, string __ArrowDirection, string __ArrowScale)
		{
			// The lists are created before any parsing, so they are never null: a blank cell
			// leaves an empty list.
			_Arrow = new List<string>();
			_ForceClickObject = new List<string>();
			_Highlight = new List<string>();

			// Shared by both integer parses; each field is assigned only when its own parse
			// succeeds.
			int outInt;

			// NumberStyles.Any with the invariant culture accepts surrounding spaces and thousands
			// separators, so "1,000" gives 1000 whatever the device locale.
			if(int.TryParse(__No, NumberStyles.Any, CultureInfo.InvariantCulture, out outInt))
			{
				_No = outInt;
			}else
			{
				// Failure is only logged: _No stays 0 and construction carries on with the
				// remaining cells.
				Debug.LogError("Failed To Convert _No string: " + __No + " to int");
			}
			// Every text cell is trimmed, and Trim on a null argument throws, so blank cells must
			// arrive as empty strings, not null.
			_Tutorial = __Tutorial.Trim();

			if(int.TryParse(__Level, NumberStyles.Any, CultureInfo.InvariantCulture, out outInt))
			{
				_Level = outInt;
			}else
			{
				Debug.LogError("Failed To Convert _Level string: " + __Level + " to int");
			}
			_Platform = __Platform.Trim();
			_Mode = __Mode.Trim();
			_Char_1 = __Char_1.Trim();
			_Char_1_Exp = __Char_1_Exp.Trim();
			_CharName = __CharName.Trim();
			// Empty pieces are dropped before trimming, so "a| b||c " gives a, b, c; a piece of
			// only spaces is not empty, so "a| |b" keeps an empty string in the middle.
			string[] Arrow_arrayList = __Arrow.Split("|".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
			for(int i = 0; i < Arrow_arrayList.Length; i++)
			{
				_Arrow.Add(Arrow_arrayList[i].Trim());
			}
			_ShowAction = __ShowAction.Trim();
			_HideAction = __HideAction.Trim();
			_Text = __Text.Trim();
			_ResponseButton = __ResponseButton.Trim();
			_FillerText = __FillerText.Trim();
			string[] ForceClickObject_arrayList = __ForceClickObject.Split("|".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
			for(int i = 0; i < ForceClickObject_arrayList.Length; i++)
			{
				_ForceClickObject.Add(ForceClickObject_arrayList[i].Trim());
			}
			string[] Highlight_arrayList = __Highlight.Split("|".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
			for(int i = 0; i < Highlight_arrayList.Length; i++)
			{
				_Highlight.Add(Highlight_arrayList[i].Trim());
			}
			_AppearTrigger = __AppearTrigger.Trim();
			_HideTrigger = __HideTrigger.Trim();
			// A wrong component count is logged but does not stop parsing. "1.5" gives (1.5, 0),
			// and "1,2,3" gives (1, 2) because only the first two pieces are read.
			string[] PositionValues = __Position.Split(",".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
			if(PositionValues.Length != 2)
			{
				Debug.LogError("Incorrect number of parameters for Vector2 in " + __Position);
			}

			// Starts at zeros, so any component that is missing or fails to parse stays 0.
			float[] PositionfloatVal = new float[2];
			// The loop is bounded by both 2 and the number of pieces, so too few or too many
			// pieces never index past either array.
			for(int i = 0; i < 2 && i < PositionValues.Length; i++)
			{
				float tmpFloat;

				// With the invariant culture the decimal point is always '.', so "0.5" parses the
				// same on every locale; commas cannot appear here because they were already used
				// for splitting.
				if(float.TryParse(PositionValues[i], NumberStyles.Any, CultureInfo.InvariantCulture, out tmpFloat))
				{
					PositionfloatVal[i] = tmpFloat;
				}else
				{
					Debug.LogError("Error parsing " + __Position + " Component: " + PositionValues[i] + " parameter " + i + " of variable _Position");
				}
			}

			// Assigned component by component because _Position is a struct field that already
			// holds (0, 0).
			_Position.x = PositionfloatVal[0];
			_Position.y = PositionfloatVal[1];


			// Shared by both bool parses, which follow the same log-and-keep-default rule as the
			// integers.
			bool boolVal;

			// bool.TryParse accepts "true" or "false" in any letter case with surrounding spaces;
			// "1" or "yes" fail and leave the field false.
			if(bool.TryParse(__AboveWindow, out boolVal))
			{
				_AboveWindow = boolVal;
			}else
			{
				Debug.LogError("Failed To Convert _AboveWindow string: " + __AboveWindow + " to bool");
			}

			if(bool.TryParse(__FlipDisplay, out boolVal))
			{
				_FlipDisplay = boolVal;
			}else
			{
				Debug.LogError("Failed To Convert _FlipDisplay string: " + __FlipDisplay + " to bool");
			}
			_SFX = __SFX.Trim();
			_ArrowDirection = __ArrowDirection.Trim();
			// Same split, count check and per-component parse as _Position, with its own error
			// messages.
			string[] ArrowScaleValues = __ArrowScale.Split(",".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
			if(ArrowScaleValues.Length != 2)
			{
				Debug.LogError("Incorrect number of parameters for Vector2 in " + __ArrowScale);
			}

			float[] ArrowScalefloatVal = new float[2];
			for(int i = 0; i < 2 && i < ArrowScaleValues.Length; i++)
			{
				float tmpFloat;

				if(float.TryParse(ArrowScaleValues[i], NumberStyles.Any, CultureInfo.InvariantCulture, out tmpFloat))
				{
					ArrowScalefloatVal[i] = tmpFloat;
				}else
				{
					Debug.LogError("Error parsing " + __ArrowScale + " Component: " + ArrowScaleValues[i] + " parameter " + i + " of variable _ArrowScale");
				}
			}

			_ArrowScale.x = ArrowScalefloatVal[0];
			_ArrowScale.y = ArrowScalefloatVal[1];

		}

		/// <summary>
		/// Counts the 24 data columns, matching indexes 0 to 23 in GetStringDataByIndex; the string
		/// id passed to the constructor is not among them.
		/// </summary>
		public int Length
		{
			get { return 24; }
		}

		/// <summary>
		/// Read-only and delegates to GetStringDataByIndex, so an out-of-range index also gives an
		/// empty string.
		/// </summary>
		public string this[int i]
		{
			get 
			{ 
				return GetStringDataByIndex(i); 
			}
		}

		/// <summary>
		/// Maps column index to a string value
		/// </summary>
		public string GetStringDataByIndex(int index)
		{
			// Stays empty when the index matches no case, so a bad index returns "" instead of
			// throwing.
			string returnString = string.Empty;
			switch (index)
			{
				case 0:
					// Parsed values are converted back with their own ToString, so the result is
					// not always the raw cell text.
					returnString = _No.ToString();
					break;
				case 1:
					returnString = _Tutorial.ToString();
					break;
				case 2:
					returnString = _Level.ToString();
					break;
				case 3:
					returnString = _Platform.ToString();
					break;
				case 4:
					returnString = _Mode.ToString();
					break;
				case 5:
					returnString = _Char_1.ToString();
					break;
				case 6:
					returnString = _Char_1_Exp.ToString();
					break;
				case 7:
					returnString = _CharName.ToString();
					break;
				case 8:
					returnString = _Arrow.ToString();
					break;
				case 9:
					returnString = _ShowAction.ToString();
					break;
				case 10:
					returnString = _HideAction.ToString();
					break;
				case 11:
					returnString = _Text.ToString();
					break;
				case 12:
					returnString = _ResponseButton.ToString();
					break;
				case 13:
					returnString = _FillerText.ToString();
					break;
				case 14:
					returnString = _ForceClickObject.ToString();
					break;
				case 15:
					returnString = _Highlight.ToString();
					break;
				case 16:
					returnString = _AppearTrigger.ToString();
					break;
				case 17:
					returnString = _HideTrigger.ToString();
					break;
				case 18:
					returnString = _Position.ToString();
					break;
				case 19:
					// A bool comes back as "True" or "False", whatever casing the cell used.
					returnString = _AboveWindow.ToString();
					break;
				case 20:
					returnString = _FlipDisplay.ToString();
					break;
				case 21:
					returnString = _SFX.ToString();
					break;
				case 22:
					returnString = _ArrowDirection.ToString();
					break;
				case 23:
					// Index 23 is the last column, one below Length.
					returnString = _ArrowScale.ToString();
					break;
				default:
					break;
			}
			return returnString;
		}

		/// <summary>
		/// Maps column id to a string value
		/// </summary>
		public string GetStringData(string colID)
		{
			string returnString = string.Empty;
			// Column names match case-sensitively and have no leading underscore; an unknown name
			// returns an empty string.
			switch (colID)
			{
				case "No":
					returnString = _No.ToString();
					break;
				case "Tutorial":
					returnString = _Tutorial.ToString();
					break;
				case "Level":
					returnString = _Level.ToString();
					break;
				case "Platform":
					returnString = _Platform.ToString();
					break;
				case "Mode":
					returnString = _Mode.ToString();
					break;
				case "Char_1":
					returnString = _Char_1.ToString();
					break;
				case "Char_1_Exp":
					returnString = _Char_1_Exp.ToString();
					break;
				case "CharName":
					returnString = _CharName.ToString();
					break;
				case "Arrow":
					// This case and the other list columns return the list's own ToString rather
					// than the pipe-separated cell text.
					returnString = _Arrow.ToString();
					break;
				case "ShowAction":
					returnString = _ShowAction.ToString();
					break;
				case "HideAction":
					returnString = _HideAction.ToString();
					break;
				case "Text":
					returnString = _Text.ToString();
					break;
				case "ResponseButton":
					returnString = _ResponseButton.ToString();
					break;
				case "FillerText":
					returnString = _FillerText.ToString();
					break;
				case "ForceClickObject":
					returnString = _ForceClickObject.ToString();
					break;
				case "Highlight":
					returnString = _Highlight.ToString();
					break;
				case "AppearTrigger":
					returnString = _AppearTrigger.ToString();
					break;
				case "HideTrigger":
					returnString = _HideTrigger.ToString();
					break;
				case "Position":
					returnString = _Position.ToString();
					break;
				case "AboveWindow":
					returnString = _AboveWindow.ToString();
					break;
				case "FlipDisplay":
					returnString = _FlipDisplay.ToString();
					break;
				case "SFX":
					returnString = _SFX.ToString();
					break;
				case "ArrowDirection":
					returnString = _ArrowDirection.ToString();
					break;
				case "ArrowScale":
					returnString = _ArrowScale.ToString();
					break;
				default:
					break;
			}
			return returnString;
		}

		/// <summary>
		/// Round-trip all data into a string
		/// </summary>
		public override string ToString()
		{
			// Builds "{Name : value} " pairs in column order, each followed by a space, so a row
			// begins like "{No : 3} {Tutorial : ...} ".
			string returnString = string.Empty;
			returnString += "{No : " + _No.ToString()+ "} ";
			returnString += "{Tutorial : " + _Tutorial.ToString()+ "} ";
			returnString += "{Level : " + _Level.ToString()+ "} ";
			returnString += "{Platform : " + _Platform.ToString()+ "} ";
			returnString += "{Mode : " + _Mode.ToString()+ "} ";
			returnString += "{Char_1 : " + _Char_1.ToString()+ "} ";
			returnString += "{Char_1_Exp : " + _Char_1_Exp.ToString()+ "} ";
			returnString += "{CharName : " + _CharName.ToString()+ "} ";
			returnString += "{Arrow : " + _Arrow.ToString()+ "} ";
			returnString += "{ShowAction : " + _ShowAction.ToString()+ "} ";
			returnString += "{HideAction : " + _HideAction.ToString()+ "} ";
			returnString += "{Text : " + _Text.ToString()+ "} ";
			returnString += "{ResponseButton : " + _ResponseButton.ToString()+ "} ";
			returnString += "{FillerText : " + _FillerText.ToString()+ "} ";
			returnString += "{ForceClickObject : " + _ForceClickObject.ToString()+ "} ";
			returnString += "{Highlight : " + _Highlight.ToString()+ "} ";
			returnString += "{AppearTrigger : " + _AppearTrigger.ToString()+ "} ";
			returnString += "{HideTrigger : " + _HideTrigger.ToString()+ "} ";
			// The vector parts appear in Vector2's own string format, not as the "x,y" text that
			// was parsed.
			returnString += "{Position : " + _Position.ToString()+ "} ";
			returnString += "{AboveWindow : " + _AboveWindow.ToString()+ "} ";
			returnString += "{FlipDisplay : " + _FlipDisplay.ToString()+ "} ";
			returnString += "{SFX : " + _SFX.ToString()+ "} ";
			returnString += "{ArrowDirection : " + _ArrowDirection.ToString()+ "} ";
			returnString += "{ArrowScale : " + _ArrowScale.ToString()+ "} ";
			return returnString;
		}
	}
}
