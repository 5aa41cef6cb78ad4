/*
 * Builds a fixed table of 179 decor rows in code and hands out single rows by name or by rowIds
 * value. The private constructor appends the rows in order row0 through row178, so a row's
 * position in Rows equals the numeric value of the rowIds member with the same name, and rowNames
 * repeats those names in that order. The one instance is created lazily by the nested holder class
 * and reached through Instance. All four lookups turn their argument into an int and index Rows
 * with it; the string overloads first map the text to a rowIds value with Enum.Parse, and when the
 * name is rejected they log through Unity's Debug.LogError and return null instead of throwing.
 */
using System;
using System.Collections.Generic;
using Google2u;
using UnityEngine;
namespace Google2u
{
	/// <summary>
	/// Implements IGoogle2uDB. GetGenRow returns rows typed as IGoogle2uRow, while GetRow returns
	/// the concrete DecorDataRow. The class is sealed and its constructor private, so only code
	/// inside it can create an instance, and the one place that does is NestedDecorData; every
	/// caller therefore shares the same table.
	/// </summary>
	public sealed class DecorData : IGoogle2uDB
	{
		/// <summary>
		/// Holds all 179 row names, row0 to row178, in the same order as Rows and rowIds. Entry i,
		/// the first argument of the i-th Rows.Add and the name of rowIds value i are the same
		/// text. None of the lookup methods here read this array; they map names through rowIds
		/// instead.
		/// </summary>
		public string[] rowNames = new string[]
		{
			"row0", "row1", "row2", "row3", "row4", "row5", "row6", "row7", "row8",
			"row9", "row10", "row11", "row12", "row13", "row14", "row15", "row16",
			"row17", "row18", "row19", "row20", "row21", "row22", "row23", "row24",
			"row25", "row26", "row27", "row28", "row29", "row30", "row31", "row32",
			"row33", "row34", "row35", "row36", "row37", "row38", "row39", "row40",
			"row41", "row42", "row43", "row44", "row45", "row46", "row47", "row48",
			"row49", "row50", "row51", "row52", "row53", "row54", "row55", "row56",
			"row57", "row58", "row59", "row60", "row61", "row62", "row63", "row64",
			"row65", "row66", "row67", "row68", "row69", "row70", "row71", "row72",
			"row73", "row74", "row75", "row76", "row77", "row78", "row79", "row80",
			"row81", "row82", "row83", "row84", "row85", "row86", "row87", "row88",
			"row89", "row90", "row91", "row92", "row93", "row94", "row95", "row96",
			"row97", "row98", "row99", "row100", "row101", "row102", "row103", "row104",
			"row105", "row106", "row107", "row108", "row109", "row110", "row111", "row112",
			"row113", "row114", "row115", "row116", "row117", "row118", "row119", "row120",
			"row121", "row122", "row123", "row124", "row125", "row126", "row127", "row128",
			"row129", "row130", "row131", "row132", "row133", "row134", "row135", "row136",
			"row137", "row138", "row139", "row140", "row141", "row142", "row143", "row144",
			"row145", "row146", "row147", "row148", "row149", "row150", "row151", "row152",
			"row153", "row154", "row155", "row156", "row157", "row158", "row159", "row160",
			"row161", "row162", "row163", "row164", "row165", "row166", "row167", "row168",
			"row169", "row170", "row171", "row172", "row173", "row174", "row175", "row176",
			"row177", "row178"
		};
		
		/// <summary>
		/// Rows are kept in insertion order, and index i holds the row named "row" + i. Every
		/// lookup depends on that order, so new rows must be appended at the end and not inserted
		/// or reordered, unless rowIds and rowNames are renumbered to match. The field is public
		/// and not readonly, so a caller that adds or removes entries shifts the name-to-index
		/// mapping for every lookup.
		/// </summary>
		public List<DecorDataRow> Rows = new List<DecorDataRow>();
	
		/// <summary>
		/// Runs once, from NestedDecorData, and builds the whole table. Each call passes the row
		/// name followed by sixteen values, all as strings, and several columns are left as empty
		/// strings on some rows. The eighth value splits the rows into three blocks: rows 0-57
		/// carry 0, rows 58-116 carry 1 and rows 117-178 carry 2. In those blocks the conditions
		/// name LIVING_ROOM, BEDROOM and DINING_ROOM items respectively.
		/// </summary>
		private DecorData() 
		{
	// The first value is an item number shared by all variants of one item, and the second value
	// numbers its variants. Item 0 is Wall, with variant 0 marked Default and variants 1-3 marked
	// Regular. Every Default row in the table has "0" as its sixth value and an empty seventh
	// value, while every Regular row has a nonzero sixth value.
	Rows.Add( new DecorDataRow( "row0" , "0","0","Wall","Default","0","0","","0","0,3.65","FALSE","0","8.16,-0.52","","RIGHT","","0,0" ) );
Rows.Add( new DecorDataRow( "row1" , "0","1","Wall","Regular","1","50","","0","0,3.65","FALSE","0","8.16,-0.53","","RIGHT","","0,0" ) );
Rows.Add( new DecorDataRow( "row2" , "0","2","Wall","Regular","1","50","","0","0,3.65","FALSE","0","8.16,-0.54","","RIGHT","","0,0" ) );
Rows.Add( new DecorDataRow( "row3" , "0","3","Wall","Regular","1","50","","0","0,3.65","FALSE","0","8.16,-0.55","","RIGHT","","0,0" ) );
// Sofa follows the same layout: one Default variant, then Regular variants whose seventh value is
// a condition of the form decor_bought:ROOM-Item >= 1. All variants of one item carry the same
// condition text. Here it names Wall, item 0 of this block.
Rows.Add( new DecorDataRow( "row4" , "1","0","Sofa","Default","0","0","","0","-5.715,-2.65","FALSE","10","-6.02,-1.27","","DOWN","-5.425,-3.815","-312,136" ) );
Rows.Add( new DecorDataRow( "row5" , "1","1","Sofa","Regular","1","50","decor_bought:LIVING_ROOM-Wall >= 1","0","-5.545,-2.67","FALSE","10","-6.02,-1.28","","DOWN","-5.355,-3.975","-312,136" ) );
Rows.Add( new DecorDataRow( "row6" , "1","2","Sofa","Regular","1","50","decor_bought:LIVING_ROOM-Wall >= 1","0","-5.71,-2.44","FALSE","10","-6.02,-1.29","","DOWN","-5.425,-4.21","-312,136" ) );
Rows.Add( new DecorDataRow( "row7" , "1","3","Sofa","Regular","1","50","decor_bought:LIVING_ROOM-Wall >= 1","0","-5.585,-2.675","FALSE","10","-6.02,-1.30","","DOWN","-5.355,-3.68","-312,136" ) );
Rows.Add( new DecorDataRow( "row8" , "2","0","Coffee_Table","Default","0","0","","0","-0.15,-2.73","FALSE","14","1.72,-2.32","","LEFT","0.385,-3.54","65,95" ) );
Rows.Add( new DecorDataRow( "row9" , "2","1","Coffee_Table","Regular","1","50","decor_bought:LIVING_ROOM-Wall >= 1","0","-0.375,-2.905","FALSE","15","1.72,-2.32","","LEFT","0.895,-3.235","65,95" ) );
Rows.Add( new DecorDataRow( "row10" , "2","2","Coffee_Table","Regular","1","50","decor_bought:LIVING_ROOM-Wall >= 1","0","-0.14,-2.785","FALSE","15","1.72,-2.32","","LEFT","0.525,-3.57","65,95" ) );
Rows.Add( new DecorDataRow( "row11" , "2","3","Coffee_Table","Regular","1","50","decor_bought:LIVING_ROOM-Wall >= 1","0","-0.215,-2.645","FALSE","15","1.72,-2.32","","LEFT","-0.17,-3.23","65,95" ) );
// Across the table, each condition names an item of the same block that has a lower item number,
// and that item's third value matches the name in the condition. For example, Armchair (item 3)
// names Sofa (item 1). Because of this rule, following conditions from any item always ends at an
// item with an empty condition.
Rows.Add( new DecorDataRow( "row12" , "3","0","Armchair","Default","0","0","","0","2.705,-1.885","FALSE","11","2.25,-0.36","","DOWN","3.4,-2.62","350,150" ) );
Rows.Add( new DecorDataRow( "row13" , "3","1","Armchair","Regular","1","75","decor_bought:LIVING_ROOM-Sofa >= 1","0","2.56,-1.815","FALSE","11","2.25,-0.37","","DOWN","3.605,-2.695","350,150" ) );
Rows.Add( new DecorDataRow( "row14" , "3","2","Armchair","Regular","1","75","decor_bought:LIVING_ROOM-Sofa >= 1","0","2.565,-1.825","FALSE","11","2.25,-0.38","","DOWN","3.335,-2.73","350,150" ) );
Rows.Add( new DecorDataRow( "row15" , "3","3","Armchair","Regular","1","75","decor_bought:LIVING_ROOM-Sofa >= 1","0","2.59,-1.695","FALSE","11","2.25,-0.39","","DOWN","3.75,-2.545","350,150" ) );
// Coffee_Table_Decor has no variant 0; its rows start at variant 1. A Default row is therefore
// optional per item, and code that looks up variant 0 for every item will not find one for this
// item or for several later ones, such as Ottoman and Plant.
Rows.Add( new DecorDataRow( "row16" , "4","1","Coffee_Table_Decor","Regular","1","100","decor_bought:LIVING_ROOM-Coffee_Table >= 1","0","-0.205,-1.675","FALSE","16","0,-0.66","-0.225,-2.15","DOWN","-0.125,-2.285","0,135" ) );
Rows.Add( new DecorDataRow( "row17" , "4","2","Coffee_Table_Decor","Regular","1","100","decor_bought:LIVING_ROOM-Coffee_Table >= 1","0","-0.285,-1.8","FALSE","16","0,-0.67","-0.225,-2.15","DOWN","-0.295,-2.205","0,135" ) );
Rows.Add( new DecorDataRow( "row18" , "4","3","Coffee_Table_Decor","Regular","1","100","decor_bought:LIVING_ROOM-Coffee_Table >= 1","0","-0.26,-1.785","FALSE","16","0,-0.68","-0.225,-2.15","DOWN","-0.295,-2.245","0,135" ) );
// In this block the Floor rows, like the Wall rows, leave the fifteenth value empty and end with
// "0,0". Their ninth value keeps 0 as its first number across all variants, and their tenth value
// is FALSE, so each holds a single pair.
Rows.Add( new DecorDataRow( "row19" , "5","0","Floor","Default","0","0","","0","0,-7.24","FALSE","1","-2.97,-3.39","","DOWN","","0,0" ) );
Rows.Add( new DecorDataRow( "row20" , "5","1","Floor","Regular","1","75","decor_bought:LIVING_ROOM-Wall >= 1","0","0,-7.245","FALSE","1","-2.97,-3.39","","DOWN","","0,0" ) );
Rows.Add( new DecorDataRow( "row21" , "5","2","Floor","Regular","1","75","decor_bought:LIVING_ROOM-Wall >= 1","0","0,-7.24","FALSE","1","-2.97,-3.39","","DOWN","","0,0" ) );
Rows.Add( new DecorDataRow( "row22" , "5","3","Floor","Regular","1","75","decor_bought:LIVING_ROOM-Wall >= 1","0","0,-7.245","FALSE","1","-2.97,-3.39","","DOWN","","0,0" ) );
Rows.Add( new DecorDataRow( "row23" , "6","1","Ottoman","Regular","1","125","decor_bought:LIVING_ROOM-Armchair >= 1","0","4.14,-3.36","FALSE","12","3.83,-3.105","4.185,-3.79","DOWN","4.935,-3.955","245,0" ) );
Rows.Add( new DecorDataRow( "row24" , "6","2","Ottoman","Regular","1","125","decor_bought:LIVING_ROOM-Armchair >= 1","0","4.01,-3.41","FALSE","12","3.83,-3.106","4.185,-3.79","DOWN","4.745,-4.155","245,0" ) );
Rows.Add( new DecorDataRow( "row25" , "6","3","Ottoman","Regular","1","125","decor_bought:LIVING_ROOM-Armchair >= 1","0","3.99,-3.375","FALSE","12","3.83,-3.107","4.185,-3.79","DOWN","4.575,-4.335","245,0" ) );
Rows.Add( new DecorDataRow( "row26" , "7","1","Plant","Regular","1","150","decor_bought:LIVING_ROOM-Ottoman >= 1","0","7.08,-1.45","FALSE","13","6.795,-2.4","6.835,-3.41","DOWN","7.51,-1.67","100,-205" ) );
Rows.Add( new DecorDataRow( "row27" , "7","2","Plant","Regular","1","150","decor_bought:LIVING_ROOM-Ottoman >= 1","0","7.14,-2.095","FALSE","13","6.795,-2.5","6.835,-3.41","DOWN","7.62,-2.18","100,-205" ) );
Rows.Add( new DecorDataRow( "row28" , "7","3","Plant","Regular","1","150","decor_bought:LIVING_ROOM-Ottoman >= 1","0","7.08,-2.11","FALSE","13","6.795,-2.6","6.835,-3.41","DOWN","7.635,-2.195","100,-205" ) );
Rows.Add( new DecorDataRow( "row29" , "8","1","Wall_Lamp","Regular","1","200","decor_bought:LIVING_ROOM-Plant >= 1","0","8.725,2.295","FALSE","14","7.5,1.74","8.355,2.215","RIGHT","8.91,2.075","266,107" ) );
Rows.Add( new DecorDataRow( "row30" , "8","2","Wall_Lamp","Regular","1","200","decor_bought:LIVING_ROOM-Plant >= 1","0","8.605,2.365","FALSE","14","7.5,1.75","8.355,2.215","RIGHT","8.805,2.3","266,107" ) );
Rows.Add( new DecorDataRow( "row31" , "8","3","Wall_Lamp","Regular","1","200","decor_bought:LIVING_ROOM-Plant >= 1","0","8.76,1.525","FALSE","14","7.5,1.76","8.355,2.215","RIGHT","8.905,1.505","266,107" ) );
Rows.Add( new DecorDataRow( "row32" , "9","1","TV_Set","Regular","1","125","decor_bought:LIVING_ROOM-Wall_Lamp >= 1","0","-0.005,-0.53","FALSE","6","0.68,0.825","-0.03,-0.72","DOWN","0.13,-0.855","77,289" ) );
Rows.Add( new DecorDataRow( "row33" , "9","2","TV_Set","Regular","1","125","decor_bought:LIVING_ROOM-Wall_Lamp >= 1","0","-0.03,-0.825","FALSE","6","0.68,0.826","-0.03,-0.72","DOWN","0.16,-0.885","77,289" ) );
Rows.Add( new DecorDataRow( "row34" , "9","3","TV_Set","Regular","1","125","decor_bought:LIVING_ROOM-Wall_Lamp >= 1","0","0.025,-0.505","FALSE","6","0.68,0.827","-0.03,-0.72","DOWN","0.325,-0.835","77,289" ) );
// Wall_Art is the first row set whose tenth value is TRUE. Every TRUE row holds more than one pair
// separated by "|" in its ninth value, and a comma list rather than a single number in its
// eleventh value; here that means two pairs and "3,3". FALSE rows hold one pair and one number in
// those columns.
Rows.Add( new DecorDataRow( "row35" , "10","1","Wall_Art","Regular","1","175","decor_bought:LIVING_ROOM-TV_Set >= 1","0","2.465,0.695|-2.5,0.695","TRUE","3,3","-2.34,1.91","2.305,0.72|-2.425,0.71","DOWN","2.495,0.675|-2.495,0.675","83,-300" ) );
Rows.Add( new DecorDataRow( "row36" , "10","2","Wall_Art","Regular","1","175","decor_bought:LIVING_ROOM-TV_Set >= 1","0","1.8,0.335|-1.925,0.315","TRUE","3,3","-2.34,1.92","2.305,0.72|-2.425,0.71","DOWN","1.825,0.315|-1.91,0.31","83,-300" ) );
Rows.Add( new DecorDataRow( "row37" , "10","3","Wall_Art","Regular","1","175","decor_bought:LIVING_ROOM-TV_Set >= 1","0","2.33,0.37|-2.42,0.37","TRUE","3,3","-2.34,1.93","2.305,0.72|-2.425,0.71","DOWN","2.36,0.35|-2.395,0.365","83,-300" ) );
Rows.Add( new DecorDataRow( "row38" , "11","1","Rug","Regular","1","100","decor_bought:LIVING_ROOM-Floor >= 1","0","-1.205,-3.45","FALSE","2","-2.65,-3.18","-1.3,-3.375","DOWN","","65,0" ) );
Rows.Add( new DecorDataRow( "row39" , "11","2","Rug","Regular","1","100","decor_bought:LIVING_ROOM-Floor >= 1","0","-1.17,-3.5","FALSE","2","-2.65,-3.19","-1.3,-3.375","DOWN","","65,0" ) );
Rows.Add( new DecorDataRow( "row40" , "11","3","Rug","Regular","1","100","decor_bought:LIVING_ROOM-Floor >= 1","0","-1.25,-3.43","FALSE","2","-2.65,-3.20","-1.3,-3.375","DOWN","","65,0" ) );
// The fourteenth value is one of UP, DOWN, LEFT or RIGHT on every row. Variants of one item
// usually share it, but not always: the Curtain rows at 117-120 switch from DOWN to RIGHT after
// the Default row.
Rows.Add( new DecorDataRow( "row41" , "12","1","Standing_Lamp","Regular","1","150","decor_bought:LIVING_ROOM-Rug >= 1","0","-4.545,-0.9","FALSE","4","-4.235,0.485","-4.25,-0.795","DOWN","-4.48,-0.91","-212,265" ) );
Rows.Add( new DecorDataRow( "row42" , "12","2","Standing_Lamp","Regular","1","150","decor_bought:LIVING_ROOM-Rug >= 1","0","-4.445,-0.875","FALSE","4","-4.235,0.486","-4.25,-0.795","DOWN","-4.37,-0.895","-212,265" ) );
Rows.Add( new DecorDataRow( "row43" , "12","3","Standing_Lamp","Regular","1","150","decor_bought:LIVING_ROOM-Rug >= 1","0","-4.445,-0.915","FALSE","4","-4.235,0.487","-4.25,-0.795","DOWN","-4.345,-0.89","-212,265" ) );
Rows.Add( new DecorDataRow( "row44" , "13","0","Curtain","Default","0","0","","0","-5.695,0.255","FALSE","7","-5.94,1","","LEFT","","0,40" ) );
Rows.Add( new DecorDataRow( "row45" , "13","1","Curtain","Regular","1","175","decor_bought:LIVING_ROOM-Standing_Lamp >= 1","0","-5.72,0.37","FALSE","7","-5.94,2","","LEFT","","0,40" ) );
Rows.Add( new DecorDataRow( "row46" , "13","2","Curtain","Regular","1","175","decor_bought:LIVING_ROOM-Standing_Lamp >= 1","0","-5.695,0.225","FALSE","7","-5.94,3","","LEFT","","0,40" ) );
Rows.Add( new DecorDataRow( "row47" , "13","3","Curtain","Regular","1","175","decor_bought:LIVING_ROOM-Standing_Lamp >= 1","0","-5.615,0.25","FALSE","7","-5.94,4","","LEFT","","0,40" ) );
Rows.Add( new DecorDataRow( "row48" , "14","1","Side_Table_Decor","Regular","1","200","decor_bought:LIVING_ROOM-Curtain >= 1","0","-2.97,-1.1","FALSE","5","-2.75,-0.255","-2.83,-0.975","DOWN","-2.89,-1.135","-205,213" ) );
Rows.Add( new DecorDataRow( "row49" , "14","2","Side_Table_Decor","Regular","1","200","decor_bought:LIVING_ROOM-Curtain >= 1","0","-2.985,-0.99","FALSE","5","-2.75,-0.256","-2.83,-0.975","DOWN","-2.865,-1.02","-205,213" ) );
Rows.Add( new DecorDataRow( "row50" , "14","3","Side_Table_Decor","Regular","1","200","decor_bought:LIVING_ROOM-Curtain >= 1","0","-2.875,-0.985","FALSE","5","-2.75,-0.257","-2.83,-0.975","DOWN","-2.645,-1.055","-205,213" ) );
Rows.Add( new DecorDataRow( "row51" , "15","1","Bookshelf","Regular","1","250","decor_bought:LIVING_ROOM-Plant >= 1","0","4.81,0.33","FALSE","8","4.055,-0.85","4.66,0.16","RIGHT","","-135,0" ) );
Rows.Add( new DecorDataRow( "row52" , "15","2","Bookshelf","Regular","1","250","decor_bought:LIVING_ROOM-Plant >= 1","0","4.755,0.33","FALSE","8","4.055,-0.86","4.66,0.16","RIGHT","","-135,0" ) );
Rows.Add( new DecorDataRow( "row53" , "15","3","Bookshelf","Regular","1","250","decor_bought:LIVING_ROOM-Plant >= 1","0","4.83,0.22","FALSE","8","4.055,-0.87","4.66,0.16","RIGHT","","-135,0" ) );
Rows.Add( new DecorDataRow( "row54" , "16","0","Hanging_Lamp","Default","0","0","","0","-0.155,2.685","FALSE","9","1.89,2.49","","LEFT","","50,-120" ) );
// Hanging_Lamp's condition joins three decor_bought clauses with "|", naming Bookshelf,
// Side_Table_Decor and Wall_Art, which are items 15, 14 and 10 of this block. The Ottoman rows
// 114-116 and the Chandelier rows 176-178 use the same three-clause form. This class only stores
// the condition text; it does not combine the clauses.
Rows.Add( new DecorDataRow( "row55" , "16","1","Hanging_Lamp","Regular","1","250","decor_bought:LIVING_ROOM-Bookshelf >= 1|decor_bought:LIVING_ROOM-Side_Table_Decor >= 1|decor_bought:LIVING_ROOM-Wall_Art >= 1","0","0.01,2.83","FALSE","9","1.89,2.50","","LEFT","","50,-120" ) );
Rows.Add( new DecorDataRow( "row56" , "16","2","Hanging_Lamp","Regular","1","250","decor_bought:LIVING_ROOM-Bookshelf >= 1|decor_bought:LIVING_ROOM-Side_Table_Decor >= 1|decor_bought:LIVING_ROOM-Wall_Art >= 1","0","-0.24,2.705","FALSE","9","1.89,2.51","","LEFT","","50,-120" ) );
Rows.Add( new DecorDataRow( "row57" , "16","3","Hanging_Lamp","Regular","1","250","decor_bought:LIVING_ROOM-Bookshelf >= 1|decor_bought:LIVING_ROOM-Side_Table_Decor >= 1|decor_bought:LIVING_ROOM-Wall_Art >= 1","0","-0.25,3.285","FALSE","9","1.89,2.52","","LEFT","","50,-120" ) );
// The second block starts here. Item numbers restart at 0 and the eighth value becomes 1, so an
// item number is unique only within its block, and item names such as Wall, Plant or Rug also
// repeat across blocks. The Wall rows of all three blocks have an empty condition, including their
// Regular variants, so they are the roots that the other conditions lead back to.
Rows.Add( new DecorDataRow( "row58" , "0","0","Wall","Default","0","0","","1","0,0","FALSE","0","-8.35,-0.78","","LEFT","","0,0" ) );
Rows.Add( new DecorDataRow( "row59" , "0","1","Wall","Regular","3","100","","1","0,0","FALSE","0","-8.35,-0.78","","LEFT","","0,0" ) );
Rows.Add( new DecorDataRow( "row60" , "0","2","Wall","Regular","3","100","","1","0,0","FALSE","0","-8.35,-0.78","","LEFT","","0,0" ) );
Rows.Add( new DecorDataRow( "row61" , "0","3","Wall","Regular","3","100","","1","0,0","FALSE","0","-8.35,-0.78","","LEFT","","0,0" ) );
Rows.Add( new DecorDataRow( "row62" , "1","0","Bed","Default","0","0","","1","-4.195,-1.715","FALSE","13","-4.16,-2.9","","UP","-5.18,-2.025","-313,272" ) );
Rows.Add( new DecorDataRow( "row63" , "1","1","Bed","Regular","3","125","decor_bought:BEDROOM-Wall >= 1","1","-4.33,-1.54","FALSE","13","-4.16,-2.9","","UP","-4.915,-1.83","-313,272" ) );
Rows.Add( new DecorDataRow( "row64" , "1","2","Bed","Regular","3","125","decor_bought:BEDROOM-Wall >= 1","1","-4.19,-1.585","FALSE","13","-4.16,-2.9","","UP","-4.415,-1.785","-313,272" ) );
Rows.Add( new DecorDataRow( "row65" , "1","3","Bed","Regular","3","125","decor_bought:BEDROOM-Wall >= 1","1","-4.365,-1.6","FALSE","13","-4.16,-2.9","","UP","-4.14,-1.885","-313,272" ) );
// Plant in this block carries TRUE with two "|"-separated pairs in its ninth, thirteenth and
// fifteenth values, and "7,7" in the eleventh. Each of those list columns holds the same number of
// entries here.
Rows.Add( new DecorDataRow( "row66" , "2","1","Plant","Regular","3","125","decor_bought:BEDROOM-Wall >= 1","1","3.99,-0.895|-1.74,-0.705","TRUE","7,7","2.64,-1.01","3.975,-2.395|-1.915,-2.245","RIGHT","4.01,-1.175|-1.805,-1.02","191,261" ) );
Rows.Add( new DecorDataRow( "row67" , "2","2","Plant","Regular","3","125","decor_bought:BEDROOM-Wall >= 1","1","3.935,-0.92|-1.87,-0.705","TRUE","7,7","2.64,-1.01","3.975,-2.395|-1.915,-2.245","RIGHT","4.225,-2.165|-1.68,-0.835","191,261" ) );
Rows.Add( new DecorDataRow( "row68" , "2","3","Plant","Regular","3","125","decor_bought:BEDROOM-Wall >= 1","1","4.035,-0.895|-1.9,-0.7","TRUE","7,7","2.64,-1.01","3.975,-2.395|-1.915,-2.245","RIGHT","4.205,-1.365|-1.755,-1.07","191,261" ) );
Rows.Add( new DecorDataRow( "row69" , "3","0","Floor","Default","0","0","","1","0,-7.06","FALSE","1","-1.17,-3.6","","DOWN","","0,0" ) );
Rows.Add( new DecorDataRow( "row70" , "3","1","Floor","Regular","3","150","decor_bought:BEDROOM-Wall >= 1","1","0,-7.06","FALSE","1","-1.17,-3.6","","DOWN","","0,0" ) );
Rows.Add( new DecorDataRow( "row71" , "3","2","Floor","Regular","3","150","decor_bought:BEDROOM-Wall >= 1","1","0,-7.05","FALSE","1","-1.17,-3.6","","DOWN","","0,0" ) );
Rows.Add( new DecorDataRow( "row72" , "3","3","Floor","Regular","3","150","decor_bought:BEDROOM-Wall >= 1","1","0,-7.05","FALSE","1","-1.17,-3.6","","DOWN","","0,0" ) );
// The comma list in the eleventh value need not repeat one number. Here it is "14,11", and rows
// 121-124 use "15,17". Each entry belongs to one of the two pairs in the ninth value.
Rows.Add( new DecorDataRow( "row73" , "4","1","Side_Table","Regular","5","150","decor_bought:BEDROOM-Bed >= 1","1","-8.55,-2.12|-3.15,-1.425","TRUE","14,11","-8.2,0.5","-8.21,-1.92|-3.14,-1.455","DOWN","-9.06,-2.28|-3.485,-1.54","-197,-180" ) );
Rows.Add( new DecorDataRow( "row74" , "4","2","Side_Table","Regular","5","150","decor_bought:BEDROOM-Bed >= 1","1","-8.55,-1.96|-3.155,-1.3","TRUE","14,11","-8.2,0.5","-8.21,-1.92|-3.14,-1.455","DOWN","-8.8,-2.335|-3.345,-1.64","-197,-180" ) );
Rows.Add( new DecorDataRow( "row75" , "4","3","Side_Table","Regular","5","150","decor_bought:BEDROOM-Bed >= 1","1","-8.51,-2.17|-3.16,-1.425","TRUE","14,11","-8.2,0.5","-8.21,-1.92|-3.14,-1.455","DOWN","-9.58,-2.265|-3.49,-2.005","-197,-180" ) );
// This is the only Default row whose fifth value is not "0": it carries "5", the same as the
// Regular Curtain rows that follow. Its sixth value is still "0" and its condition is empty. It
// also shows that a Default row can be TRUE with several pairs.
Rows.Add( new DecorDataRow( "row76" , "5","0","Curtain","Default","5","0","","1","3.36,-0.04|-1.73,-0.045","TRUE","6,6","1.35,1.48","","DOWN","3.51,-0.275|-1.905,-0.43","152,-262" ) );
Rows.Add( new DecorDataRow( "row77" , "5","1","Curtain","Regular","5","175","decor_bought:BEDROOM-Plant >= 1","1","3.165,0.00|-1.635,0.025","TRUE","6,6","1.35,1.48","","RIGHT","3.585,-2.61|-1.8,-1.78","152,-262" ) );
Rows.Add( new DecorDataRow( "row78" , "5","2","Curtain","Regular","5","175","decor_bought:BEDROOM-Plant >= 1","1","2.94,-0.005|-1.765,0.02","TRUE","6,6","1.35,1.48","","RIGHT","3.085,-0.405|-1.94,-0.75","152,-262" ) );
Rows.Add( new DecorDataRow( "row79" , "5","3","Curtain","Regular","5","175","decor_bought:BEDROOM-Plant >= 1","1","3.15,-0.01|-1.675,0","TRUE","6,6","1.35,1.48","","RIGHT","3.235,-0.12|-1.885,-0.19","152,-262" ) );
Rows.Add( new DecorDataRow( "row80" , "6","1","Bookshelf","Regular","5","175","decor_bought:BEDROOM-Floor >= 1","1","7.285,-0.035","FALSE","4","4.12,1.76","7.285,0.045","RIGHT","7.445,-0.09","-30,0" ) );
Rows.Add( new DecorDataRow( "row81" , "6","2","Bookshelf","Regular","5","175","decor_bought:BEDROOM-Floor >= 1","1","7.31,-0.06","FALSE","4","4.12,1.76","7.285,0.045","RIGHT","7.335,-0.35","-30,0" ) );
Rows.Add( new DecorDataRow( "row82" , "6","3","Bookshelf","Regular","5","175","decor_bought:BEDROOM-Floor >= 1","1","7.275,-0.055","FALSE","4","4.12,1.76","7.285,0.045","RIGHT","7.345,-2.565","-30,0" ) );
Rows.Add( new DecorDataRow( "row83" , "7","1","Wall_Lamp","Regular","5","200","decor_bought:BEDROOM-Side_Table >= 1","1","-3.425,0.28|-8.86,0.41","TRUE","15,15","-7.66,0.67","-3.305,-0.01|-8.57,0.235","LEFT","-3.72,0.225|-9.3,0.335","-197,-325" ) );
Rows.Add( new DecorDataRow( "row84" , "7","2","Wall_Lamp","Regular","5","200","decor_bought:BEDROOM-Side_Table >= 1","1","-3.41,0.08|-8.89,0.355","TRUE","15,15","-7.66,0.67","-3.305,-0.01|-8.57,0.236","LEFT","-3.7,-0.065|-9.455,-0.005","-197,-325" ) );
Rows.Add( new DecorDataRow( "row85" , "7","3","Wall_Lamp","Regular","5","200","decor_bought:BEDROOM-Side_Table >= 1","1","-3.3,0.205|-8.735,0.455","TRUE","15,15","-7.66,0.67","-3.305,-0.01|-8.57,0.237","LEFT","-3.625,0.04|-9.215,0.21","-197,-325" ) );
Rows.Add( new DecorDataRow( "row86" , "8","1","Standing_Lamp","Regular","5","200","decor_bought:BEDROOM-Curtain >= 1","1","8.43,-1.135","FALSE","8","8.48,-1.94","8.38,-3.005","DOWN","9.01,-3.145","151,-145" ) );
Rows.Add( new DecorDataRow( "row87" , "8","2","Standing_Lamp","Regular","5","200","decor_bought:BEDROOM-Curtain >= 1","1","7.965,-1.115","FALSE","8","8.48,-1.94","8.38,-3.005","DOWN","9.135,-1.7","151,-145" ) );
Rows.Add( new DecorDataRow( "row88" , "8","3","Standing_Lamp","Regular","5","200","decor_bought:BEDROOM-Curtain >= 1","1","7.73,-1","FALSE","8","8.48,-1.94","8.38,-3.005","DOWN","9.23,-3.115","151,-145" ) );
Rows.Add( new DecorDataRow( "row89" , "9","0","Armchair","Default","0","0","","1","5.535,-1.94","FALSE","9","5.89,0.87","","DOWN","7.445,-3.835","383,203" ) );
Rows.Add( new DecorDataRow( "row90" , "9","1","Armchair","Regular","8","250","decor_bought:BEDROOM-Bookshelf >= 1","1","5.56,-1.875","FALSE","9","5.89,0.87","","DOWN","6.55,-3.89","383,203" ) );
Rows.Add( new DecorDataRow( "row91" , "9","2","Armchair","Regular","8","250","decor_bought:BEDROOM-Bookshelf >= 1","1","5.47,-1.995","FALSE","9","5.89,0.87","","DOWN","7.01,-4.21","383,203" ) );
Rows.Add( new DecorDataRow( "row92" , "9","3","Armchair","Regular","8","250","decor_bought:BEDROOM-Bookshelf >= 1","1","5.47,-1.96","FALSE","9","5.89,0.87","","DOWN","6.66,-4.165","383,203" ) );
Rows.Add( new DecorDataRow( "row93" , "10","1","Rug","Regular","8","250","decor_bought:BEDROOM-Wall_Lamp >= 1","1","-3.095,-3.23","FALSE","2","-3.07,-4.5","-3.105,-3.6","UP","","-209,86" ) );
Rows.Add( new DecorDataRow( "row94" , "10","2","Rug","Regular","8","250","decor_bought:BEDROOM-Wall_Lamp >= 1","1","-3.185,-3.255","FALSE","2","-3.07,-4.5","-3.105,-3.6","UP","","-209,86" ) );
Rows.Add( new DecorDataRow( "row95" , "10","3","Rug","Regular","8","250","decor_bought:BEDROOM-Wall_Lamp >= 1","1","-3.19,-3.245","FALSE","2","-3.07,-4.5","-3.105,-3.6","UP","","-209,86" ) );
Rows.Add( new DecorDataRow( "row96" , "11","1","Chair_Pouf","Regular","8","300","decor_bought:BEDROOM-Standing_Lamp >= 1","1","3.34,-3.965","FALSE","16","1.26,-3.6","3.155,-4.58","RIGHT","4.535,-5.14","411,-92" ) );
Rows.Add( new DecorDataRow( "row97" , "11","2","Chair_Pouf","Regular","8","300","decor_bought:BEDROOM-Standing_Lamp >= 1","1","3.31,-3.935","FALSE","16","1.26,-3.6","3.155,-4.58","RIGHT","4.49,-4.715","411,-92" ) );
Rows.Add( new DecorDataRow( "row98" , "11","3","Chair_Pouf","Regular","8","300","decor_bought:BEDROOM-Standing_Lamp >= 1","1","3.335,-4.125","FALSE","16","1.26,-3.6","3.155,-4.58","RIGHT","4.23,-4.715","411,-92" ) );
Rows.Add( new DecorDataRow( "row99" , "12","1","Coffee_Table","Regular","8","300","decor_bought:BEDROOM-Armchair >= 1","1","7.275,-3.165","FALSE","10","5.97,-3.6","7.025,-4.255","RIGHT","8.965,-3.895","64,-291" ) );
Rows.Add( new DecorDataRow( "row100" , "12","2","Coffee_Table","Regular","8","300","decor_bought:BEDROOM-Armchair >= 1","1","7.265,-2.72","FALSE","10","5.97,-3.6","7.025,-4.255","RIGHT","8.475,-4.755","64,-291" ) );
Rows.Add( new DecorDataRow( "row101" , "12","3","Coffee_Table","Regular","8","300","decor_bought:BEDROOM-Armchair >= 1","1","7.295,-3.09","FALSE","10","5.97,-3.6","7.025,-4.255","RIGHT","8.465,-4.875","64,-291" ) );
// Rows 102 and 103 hold identical values apart from name and variant number. Nothing in this class
// requires rows to differ, and the Wall_Tileset rows 155-157 and the dining Floor rows 167-169
// repeat their values in the same way.
Rows.Add( new DecorDataRow( "row102" , "13","1","Backdrop","Regular","10","350","decor_bought:BEDROOM-Rug >= 1","1","-5.89,-0.23","FALSE","5","-7.7,2.68","-5.765,-0.65","DOWN","-5.9,-0.81","156,0" ) );
Rows.Add( new DecorDataRow( "row103" , "13","2","Backdrop","Regular","10","350","decor_bought:BEDROOM-Rug >= 1","1","-5.89,-0.23","FALSE","5","-7.7,2.68","-5.765,-0.65","DOWN","-5.9,-0.81","156,0" ) );
Rows.Add( new DecorDataRow( "row104" , "13","3","Backdrop","Regular","10","350","decor_bought:BEDROOM-Rug >= 1","1","-5.995,-0.25","FALSE","5","-7.7,2.68","-5.765,-0.65","DOWN","-6.155,-0.56","156,0" ) );
Rows.Add( new DecorDataRow( "row105" , "14","1","Alcove","Regular","10","350","decor_bought:BEDROOM-Chair_Pouf >= 1","1","1.155,-1.07","FALSE","3","0.58,-2.1","1.04,-1.43","UP","0.87,-1.405","168,226" ) );
Rows.Add( new DecorDataRow( "row106" , "14","2","Alcove","Regular","10","350","decor_bought:BEDROOM-Chair_Pouf >= 1","1","0.88,-1.14","FALSE","3","0.58,-2.1","1.04,-1.43","UP","0.31,-1.165","168,226" ) );
Rows.Add( new DecorDataRow( "row107" , "14","3","Alcove","Regular","10","350","decor_bought:BEDROOM-Chair_Pouf >= 1","1","0.98,-1.06","FALSE","3","0.58,-2.1","1.04,-1.43","UP","0.64,-1.12","168,226" ) );
// This Hanging_Lamp has no Default row yet leaves the thirteenth and fifteenth values empty. An
// empty column is therefore not tied to whether an item has a variant 0.
Rows.Add( new DecorDataRow( "row108" , "15","1","Hanging_Lamp","Regular","10","400","decor_bought:BEDROOM-Coffee_Table >= 1","1","-1.39,2.265","FALSE","18","-3.53,2.1","","RIGHT","","-58,-122" ) );
Rows.Add( new DecorDataRow( "row109" , "15","2","Hanging_Lamp","Regular","10","400","decor_bought:BEDROOM-Coffee_Table >= 1","1","-1.49,2.04","FALSE","18","-3.53,2.1","","RIGHT","","-58,-122" ) );
Rows.Add( new DecorDataRow( "row110" , "15","3","Hanging_Lamp","Regular","10","400","decor_bought:BEDROOM-Coffee_Table >= 1","1","-2.01,2.49","FALSE","18","-3.53,2.1","","RIGHT","","-58,-122" ) );
Rows.Add( new DecorDataRow( "row111" , "16","1","Wall_Art","Regular","10","400","decor_bought:BEDROOM-Backdrop >= 1","1","-5.72,1.075","FALSE","12","-5.81,2.75","-5.8,0.825","DOWN","-6.26,0.91","156,0" ) );
Rows.Add( new DecorDataRow( "row112" , "16","2","Wall_Art","Regular","10","400","decor_bought:BEDROOM-Backdrop >= 1","1","-5.74,1.045","FALSE","12","-5.81,2.75","-5.8,0.825","DOWN","-6.07,0.85","156,0" ) );
Rows.Add( new DecorDataRow( "row113" , "16","3","Wall_Art","Regular","10","400","decor_bought:BEDROOM-Backdrop >= 1","1","-5.65,0.955","FALSE","12","-5.81,2.75","-5.8,0.825","DOWN","-5.82,0.84","156,0" ) );
Rows.Add( new DecorDataRow( "row114" , "17","1","Ottoman","Regular","10","475","decor_bought:BEDROOM-Wall_Art >= 1|decor_bought:BEDROOM-Alcove >= 1|decor_bought:BEDROOM-Hanging_Lamp >= 1","1","-1.175,-2.215","FALSE","17","-1.39,-0.61","-1.375,-3.165","DOWN","-1.695,-3.415","0,100" ) );
Rows.Add( new DecorDataRow( "row115" , "17","2","Ottoman","Regular","10","475","decor_bought:BEDROOM-Wall_Art >= 1|decor_bought:BEDROOM-Alcove >= 1|decor_bought:BEDROOM-Hanging_Lamp >= 1","1","-1.135,-2.165","FALSE","17","-1.39,-0.61","-1.375,-3.165","DOWN","-2.465,-3.565","0,100" ) );
Rows.Add( new DecorDataRow( "row116" , "17","3","Ottoman","Regular","10","475","decor_bought:BEDROOM-Wall_Art >= 1|decor_bought:BEDROOM-Alcove >= 1|decor_bought:BEDROOM-Hanging_Lamp >= 1","1","-1.165,-2.43","FALSE","17","-1.39,-0.61","-1.375,-3.165","DOWN","-2.425,-3.245","0,100" ) );
// The third block starts here. Item numbers restart at 0 and the eighth value becomes 2, and item
// numbers in this block run up to 18. These Wall rows end with "-320,-195", unlike the Wall rows
// of the first two blocks, which end with "0,0".
Rows.Add( new DecorDataRow( "row117" , "0","0","Wall","Default","0","0","","2","0,0","FALSE","0","1.375,2.94","","LEFT","","-320,-195" ) );
Rows.Add( new DecorDataRow( "row118" , "0","1","Wall","Regular","2","150","","2","0,0","FALSE","0","1.375,2.94","","LEFT","","-320,-195" ) );
Rows.Add( new DecorDataRow( "row119" , "0","2","Wall","Regular","2","150","","2","0,0","FALSE","0","1.375,2.94","","LEFT","","-320,-195" ) );
Rows.Add( new DecorDataRow( "row120" , "0","3","Wall","Regular","2","150","","2","0,0","FALSE","0","1.375,2.94","","LEFT","","-320,-195" ) );
// Table's Default row is TRUE with two pairs in its ninth value and "15,17" in its eleventh. Its
// thirteenth value is empty and its fifteenth holds a single pair, so the number of "|" entries
// can differ between columns of one row.
Rows.Add( new DecorDataRow( "row121" , "1","0","Table","Default","0","0","","2","6.335,-3.23|5.54,-2.895","TRUE","15,17","3.805,-0.385","","DOWN","6.125,-4.61","140,145" ) );
Rows.Add( new DecorDataRow( "row122" , "1","1","Table","Regular","2","150","decor_bought:DINING_ROOM-Wall >= 1","2","6.66,-2.425|5.48,-2.81","TRUE","15,17","3.805,-0.385","","DOWN","6.02,-4.28","140,145" ) );
Rows.Add( new DecorDataRow( "row123" , "1","2","Table","Regular","2","150","decor_bought:DINING_ROOM-Wall >= 1","2","6.775,-2.43|5.485,-3.055","TRUE","15,17","3.805,-0.385","","DOWN","6.615,-4.27","140,145" ) );
Rows.Add( new DecorDataRow( "row124" , "1","3","Table","Regular","2","150","decor_bought:DINING_ROOM-Wall >= 1","2","5.64,-3.06|5.47,-2.56","TRUE","15,17","3.805,-0.385","","DOWN","8.28,-3.645","140,145" ) );
Rows.Add( new DecorDataRow( "row125" , "2","0","Top_Cabinet","Default","0","0","","2","-4.97,3.71","FALSE","7","-4.46,3.715","","LEFT","-4.98,1.965","-190,-38" ) );
Rows.Add( new DecorDataRow( "row126" , "2","1","Top_Cabinet","Regular","2","175","decor_bought:DINING_ROOM-Wall >= 1","2","-5.03,3.74","FALSE","7","-4.46,3.715","","LEFT","-4.98,1.965","-190,-38" ) );
Rows.Add( new DecorDataRow( "row127" , "2","2","Top_Cabinet","Regular","2","175","decor_bought:DINING_ROOM-Wall >= 1","2","-5.01,3.835","FALSE","7","-4.46,3.715","","LEFT","-4.98,2.05","-190,-38" ) );
Rows.Add( new DecorDataRow( "row128" , "2","3","Top_Cabinet","Regular","2","175","decor_bought:DINING_ROOM-Wall >= 1","2","-5.055,3.4","FALSE","7","-4.46,3.715","","LEFT","-5.185,2.01","-190,-38" ) );
Rows.Add( new DecorDataRow( "row129" , "3","1","CounterTop","Regular","3","175","decor_bought:DINING_ROOM-Wall >= 1","2","-2.25,-2.11","FALSE","9","-4.415,-2.35","-2.175,-3.37","DOWN","-3.55,-3.24","-140,196" ) );
Rows.Add( new DecorDataRow( "row130" , "3","2","CounterTop","Regular","3","175","decor_bought:DINING_ROOM-Wall >= 1","2","-2.295,-2.14","FALSE","9","-4.415,-2.35","-2.175,-3.37","DOWN","-3.55,-3.24","-140,196" ) );
Rows.Add( new DecorDataRow( "row131" , "3","3","CounterTop","Regular","3","175","decor_bought:DINING_ROOM-Wall >= 1","2","-2.17,-2.165","FALSE","9","-4.415,-2.35","-2.175,-3.37","DOWN","-3.665,-3.245","-140,196" ) );
Rows.Add( new DecorDataRow( "row132" , "4","0","Chairs","Default","0","0","","2","6.42,-2.82","FALSE","16","7.98,-0.845","","RIGHT","6.86,-4.29","375,196" ) );
Rows.Add( new DecorDataRow( "row133" , "4","1","Chairs","Regular","3","200","decor_bought:DINING_ROOM-Table >= 1","2","6.35,-3.05","FALSE","16","7.98,-0.845","","RIGHT","6.86,-4.29","375,196" ) );
Rows.Add( new DecorDataRow( "row134" , "4","2","Chairs","Regular","3","200","decor_bought:DINING_ROOM-Table >= 1","2","6.585,-3.07","FALSE","16","7.98,-0.845","","RIGHT","6.955,-4.325","375,196" ) );
Rows.Add( new DecorDataRow( "row135" , "4","3","Chairs","Regular","3","200","decor_bought:DINING_ROOM-Table >= 1","2","6.21,-3.04","FALSE","16","7.98,-0.845","","RIGHT","6.955,-4.325","375,196" ) );
Rows.Add( new DecorDataRow( "row136" , "5","0","Bottom_Cabinet","Default","0","0","","2","-3.645,-1.505","FALSE","5","-5.88,0.46","","DOWN","-3.82,-1.325","-165,195" ) );
Rows.Add( new DecorDataRow( "row137" , "5","1","Bottom_Cabinet","Regular","3","200","decor_bought:DINING_ROOM-Top_Cabinet >= 1","2","-3.885,-1.425","FALSE","5","-5.88,0.46","","DOWN","-4.605,-1.835","-165,195" ) );
Rows.Add( new DecorDataRow( "row138" , "5","2","Bottom_Cabinet","Regular","3","200","decor_bought:DINING_ROOM-Top_Cabinet >= 1","2","-3.905,-1.44","FALSE","5","-5.88,0.46","","DOWN","-4.05,-1.81","-165,195" ) );
Rows.Add( new DecorDataRow( "row139" , "5","3","Bottom_Cabinet","Regular","3","200","decor_bought:DINING_ROOM-Top_Cabinet >= 1","2","-3.92,-1.445","FALSE","5","-5.88,0.46","","DOWN","-4.05,-1.805","-165,195" ) );
Rows.Add( new DecorDataRow( "row140" , "6","1","CounterTop_Set","Regular","4","225","decor_bought:DINING_ROOM-CounterTop >= 1","2","-2.06,-0.34","FALSE","10","-4.215,-0.38","-2.055,-0.725","DOWN","-2.375,-0.875","-85,220" ) );
Rows.Add( new DecorDataRow( "row141" , "6","2","CounterTop_Set","Regular","4","225","decor_bought:DINING_ROOM-CounterTop >= 1","2","-2.57,-0.44","FALSE","10","-4.215,-0.38","-2.055,-0.725","DOWN","-2.88,-0.905","-85,220" ) );
Rows.Add( new DecorDataRow( "row142" , "6","3","CounterTop_Set","Regular","4","225","decor_bought:DINING_ROOM-CounterTop >= 1","2","-3.005,-0.515","FALSE","10","-4.215,-0.38","-2.055,-0.725","DOWN","-3.215,-0.87","-85,220" ) );
Rows.Add( new DecorDataRow( "row143" , "7","1","Flowers","Regular","4","225","decor_bought:DINING_ROOM-Chairs >= 1","2","5.73,-0.035","FALSE","18","5.755,1.705","5.815,-0.91","DOWN","6.26,-1.065","-60,0" ) );
Rows.Add( new DecorDataRow( "row144" , "7","2","Flowers","Regular","4","225","decor_bought:DINING_ROOM-Chairs >= 1","2","5.925,-0.285","FALSE","18","5.755,1.705","5.815,-0.91","DOWN","6.205,-0.975","-60,0" ) );
Rows.Add( new DecorDataRow( "row145" , "7","3","Flowers","Regular","4","225","decor_bought:DINING_ROOM-Chairs >= 1","2","5.825,-0.025","FALSE","18","5.755,1.705","5.815,-0.91","DOWN","6.14,-1.105","-60,0" ) );
Rows.Add( new DecorDataRow( "row146" , "8","1","Bottom_Cabinet_Set","Regular","4","250","decor_bought:DINING_ROOM-Bottom_Cabinet >= 1","2","-3.85,0.27","FALSE","6","-4.305,1.39","","DOWN","-4.185,0.085","378,30" ) );
Rows.Add( new DecorDataRow( "row147" , "8","2","Bottom_Cabinet_Set","Regular","4","250","decor_bought:DINING_ROOM-Bottom_Cabinet >= 1","2","-4.015,0.265","FALSE","6","-4.305,1.39","","DOWN","-4.205,0.2","378,30" ) );
Rows.Add( new DecorDataRow( "row148" , "8","3","Bottom_Cabinet_Set","Regular","4","250","decor_bought:DINING_ROOM-Bottom_Cabinet >= 1","2","-4.07,0.345","FALSE","6","-4.305,1.39","","DOWN","-4.335,0.25","378,30" ) );
// In the Stool rows the lists differ in length: two pairs in the ninth and fifteenth values, but
// three entries in the eleventh ("13,13,13") and three pairs in the thirteenth. Code that reads
// these columns must count each one separately.
Rows.Add( new DecorDataRow( "row149" , "9","1","Stool","Regular","5","250","decor_bought:DINING_ROOM-CounterTop_Set >= 1","2","-6.21,-2.625|-0.48,-2.395","TRUE","13,13,13","-1.005,0.14","-6.33,-4.18|-1.525,-3.94|0.695,-3.24","DOWN","-6.46,-4.86|-0.955,-4.2","-220,107" ) );
Rows.Add( new DecorDataRow( "row150" , "9","2","Stool","Regular","5","250","decor_bought:DINING_ROOM-CounterTop_Set >= 1","2","-6.315,-2.905|-0.455,-2.605","TRUE","13,13,13","-1.005,0.14","-6.33,-4.18|-1.525,-3.94|0.695,-3.24","DOWN","-6.46,-4.845|-0.925,-4.2","-220,107" ) );
Rows.Add( new DecorDataRow( "row151" , "9","3","Stool","Regular","5","250","decor_bought:DINING_ROOM-CounterTop_Set >= 1","2","-6.32,-2.845|-0.41,-2.575","TRUE","13,13,13","-1.005,0.14","-6.33,-4.18|-1.525,-3.94|0.695,-3.24","DOWN","-6.46,-4.9|-0.83,-4.155","-220,107" ) );
Rows.Add( new DecorDataRow( "row152" , "10","1","Rug","Regular","5","300","decor_bought:DINING_ROOM-Flowers >= 1","2","5.66,-5.03","FALSE","14","1.66,-3.375","5.655,-5.035","DOWN","5.415,-4.745","0,-145" ) );
Rows.Add( new DecorDataRow( "row153" , "10","2","Rug","Regular","5","300","decor_bought:DINING_ROOM-Flowers >= 1","2","5.605,-5.04","FALSE","14","1.66,-3.375","5.655,-5.035","DOWN","5.415,-4.745","0,-145" ) );
Rows.Add( new DecorDataRow( "row154" , "10","3","Rug","Regular","5","300","decor_bought:DINING_ROOM-Flowers >= 1","2","5.635,-5.02","FALSE","14","1.66,-3.375","5.655,-5.035","DOWN","5.415,-4.745","0,-145" ) );
Rows.Add( new DecorDataRow( "row155" , "11","1","Wall_Tileset","Regular","5","300","decor_bought:DINING_ROOM-Bottom_Cabinet_Set >= 1","2","-4.26,1.14","FALSE","3","-2.72,0.885","-4.18,1.035","LEFT","","340,82" ) );
Rows.Add( new DecorDataRow( "row156" , "11","2","Wall_Tileset","Regular","5","300","decor_bought:DINING_ROOM-Bottom_Cabinet_Set >= 1","2","-4.26,1.14","FALSE","3","-2.72,0.885","-4.18,1.035","LEFT","","340,82" ) );
Rows.Add( new DecorDataRow( "row157" , "11","3","Wall_Tileset","Regular","5","300","decor_bought:DINING_ROOM-Bottom_Cabinet_Set >= 1","2","-4.26,1.14","FALSE","3","-2.72,0.885","-4.18,1.035","LEFT","","340,82" ) );
Rows.Add( new DecorDataRow( "row158" , "12","1","Hanging_Lamp","Regular","6","325","decor_bought:DINING_ROOM-Stool >= 1","2","-1.625,3.375","FALSE","11","-1.645,3.69","-1.67,5.16","UP","-1.715,5.4","0,-60" ) );
Rows.Add( new DecorDataRow( "row159" , "12","2","Hanging_Lamp","Regular","6","325","decor_bought:DINING_ROOM-Stool >= 1","2","-1.645,3.38","FALSE","11","-1.645,3.69","-1.67,5.16","UP","-1.675,5.33","0,-60" ) );
Rows.Add( new DecorDataRow( "row160" , "12","3","Hanging_Lamp","Regular","6","325","decor_bought:DINING_ROOM-Stool >= 1","2","-1.62,3.525","FALSE","11","-1.645,3.69","-1.67,5.16","UP","-1.69,5.35","0,-60" ) );
Rows.Add( new DecorDataRow( "row161" , "13","1","Plant","Regular","6","325","decor_bought:DINING_ROOM-Rug >= 1","2","-8.905,-2.975","FALSE","19","-7.885,-2.38","-8.71,-4.81","LEFT","-9.065,-4.625","-220,-170" ) );
Rows.Add( new DecorDataRow( "row162" , "13","2","Plant","Regular","6","325","decor_bought:DINING_ROOM-Rug >= 1","2","-8.9,-2.735","FALSE","19","-7.885,-2.38","-8.71,-4.81","LEFT","-8.88,-4.66","-220,-170" ) );
Rows.Add( new DecorDataRow( "row163" , "13","3","Plant","Regular","6","325","decor_bought:DINING_ROOM-Rug >= 1","2","-8.695,-2.41","FALSE","19","-7.885,-2.38","-8.71,-4.81","LEFT","-9.115,-2.82","-220,-170" ) );
Rows.Add( new DecorDataRow( "row164" , "14","1","Fridge","Regular","6","375","decor_bought:DINING_ROOM-Wall_Tileset >= 1","2","-0.96,-0.22","FALSE","4","0.61,0.735","-1.11,-0.085","LEFT","-1.1,-0.18","-25,-271" ) );
Rows.Add( new DecorDataRow( "row165" , "14","2","Fridge","Regular","6","375","decor_bought:DINING_ROOM-Wall_Tileset >= 1","2","-0.985,-0.215","FALSE","4","0.61,0.735","-1.11,-0.085","LEFT","-1.095,-0.175","-25,-271" ) );
Rows.Add( new DecorDataRow( "row166" , "14","3","Fridge","Regular","6","375","decor_bought:DINING_ROOM-Wall_Tileset >= 1","2","-0.98,-0.215","FALSE","4","0.61,0.735","-1.11,-0.085","LEFT","-1.095,-0.175","-25,-271" ) );
Rows.Add( new DecorDataRow( "row167" , "15","1","Floor","Regular","7","375","decor_bought:DINING_ROOM-Hanging_Lamp >= 1","2","0,-7.11","FALSE","1","-0.71,-4.155","","DOWN","","0,0" ) );
Rows.Add( new DecorDataRow( "row168" , "15","2","Floor","Regular","7","375","decor_bought:DINING_ROOM-Hanging_Lamp >= 1","2","0,-7.11","FALSE","1","-0.71,-4.155","","DOWN","","0,0" ) );
Rows.Add( new DecorDataRow( "row169" , "15","3","Floor","Regular","7","375","decor_bought:DINING_ROOM-Hanging_Lamp >= 1","2","0,-7.11","FALSE","1","-0.71,-4.155","","DOWN","","0,0" ) );
Rows.Add( new DecorDataRow( "row170" , "16","1","Bar","Regular","7","425","decor_bought:DINING_ROOM-Plant >= 1","2","7.335,1.1","FALSE","2","8.135,1.315","7.295,1.155","RIGHT","7.225,-0.245","-82,94" ) );
Rows.Add( new DecorDataRow( "row171" , "16","2","Bar","Regular","7","425","decor_bought:DINING_ROOM-Plant >= 1","2","7.375,1.105","FALSE","2","8.135,1.315","7.295,1.155","RIGHT","7.225,-0.14","-82,94" ) );
Rows.Add( new DecorDataRow( "row172" , "16","3","Bar","Regular","7","425","decor_bought:DINING_ROOM-Plant >= 1","2","7.325,1.095","FALSE","2","8.135,1.315","7.295,1.155","RIGHT","7.225,-0.175","-82,94" ) );
Rows.Add( new DecorDataRow( "row173" , "17","1","Oven","Regular","8","475","decor_bought:DINING_ROOM-Fridge >= 1","2","-7.96,-0.68","FALSE","12","-8.075,0.87","-7.995,-0.535","LEFT","-7.885,-3.53","-100,5" ) );
Rows.Add( new DecorDataRow( "row174" , "17","2","Oven","Regular","8","475","decor_bought:DINING_ROOM-Fridge >= 1","2","-7.8,-0.695","FALSE","12","-8.075,0.87","-7.995,-0.535","LEFT","-7.88,-3.53","-100,5" ) );
Rows.Add( new DecorDataRow( "row175" , "17","3","Oven","Regular","8","475","decor_bought:DINING_ROOM-Fridge >= 1","2","-8.465,-0.6","FALSE","12","-8.075,0.87","-7.995,-0.535","LEFT","-7.86,-3.53","-100,5" ) );
// Chandelier is item 18, the last item of the third block. Its condition lists Bar, Oven and
// Floor, which are items 16, 17 and 15. Its sixth value, 575, is the largest in the table.
Rows.Add( new DecorDataRow( "row176" , "18","1","Chandelier","Regular","8","575","decor_bought:DINING_ROOM-Bar >= 1|decor_bought:DINING_ROOM-Oven >= 1|decor_bought:DINING_ROOM-Floor >= 1","2","6.16,4.535","FALSE","8","5.165,3.875","5.825,5.055","UP","","400,125" ) );
Rows.Add( new DecorDataRow( "row177" , "18","2","Chandelier","Regular","8","575","decor_bought:DINING_ROOM-Bar >= 1|decor_bought:DINING_ROOM-Oven >= 1|decor_bought:DINING_ROOM-Floor >= 1","2","6.205,4.5","FALSE","8","5.165,3.875","5.825,5.055","UP","","400,125" ) );
Rows.Add( new DecorDataRow( "row178" , "18","3","Chandelier","Regular","8","575","decor_bought:DINING_ROOM-Bar >= 1|decor_bought:DINING_ROOM-Oven >= 1|decor_bought:DINING_ROOM-Floor >= 1","2","6.1,4.64","FALSE","8","5.165,3.875","5.825,5.055","UP","","400,125" ) );
		}
		
	    #region Singleton Pattern
		/// <summary>
		/// Returns the single shared table. The first read makes NestedDecorData run the
		/// constructor, and every later read returns that same object.
		/// </summary>
		public static DecorData Instance
		{
			get { return NestedDecorData.instance; }
		}
		
		/// <summary>
		/// Holds the lazily created instance. Its static field is set when NestedDecorData is first
		/// touched, which in this class happens only inside Instance. The 179 rows are therefore
		/// built on first use of Instance, not when DecorData or its rowIds enum is first
		/// referenced.
		/// </summary>
		private class NestedDecorData
		{
			/// <summary>
			/// The empty static constructor keeps the type from being marked beforefieldinit, so
			/// the runtime sets instance just before the first access rather than at an earlier
			/// point of its choosing. The runtime also runs type initialisation only once, even if
			/// threads race, so concurrent first reads of Instance still get one object.
			/// </summary>
			static NestedDecorData() 
			{
			}
			
			/// <summary>
			/// Can call the private constructor because NestedDecorData is nested inside DecorData.
			/// Being readonly, the reference cannot be replaced after initialisation.
			/// </summary>
			internal static readonly DecorData instance = new DecorData();
		}
		#endregion

		/// <summary>
		/// Looks up a row by its name and returns it as IGoogle2uRow, or null if the name is
		/// rejected. For example, "row12" parses to rowIds.row12, whose value 12 indexes Rows and
		/// gives the first Armchair row, variant 0 marked Default.
		/// </summary>
		public Google2u.IGoogle2uRow GetGenRow(string in_RowString)
		{
			// Stays null unless the indexing succeeds, so a rejected name produces a null return
			// after the log line rather than an exception.
			Google2u.IGoogle2uRow retVal = null;
			try
			{
				// This Enum.Parse overload matches names case-sensitively, so "Row12" is rejected.
				// It also accepts a numeric string such as "12" and joins a comma list bitwise:
				// "row1,row2" gives 1|2 = 3, which is row3. A parsed number outside 0-178 makes
				// the List indexer throw ArgumentOutOfRangeException, which derives from
				// ArgumentException and so reaches the same handler.
				retVal = this.Rows[(int)Enum.Parse(typeof(rowIds), in_RowString)];
			}
			catch(ArgumentException)
			{
				// Reached for an unknown name, an empty or whitespace-only string, or a null
				// argument, since ArgumentNullException is also an ArgumentException. A null input
				// shows up as blank text in front of the message.
				UnityEngine.Debug.LogError( in_RowString + " is not a member of the rowIds enumeration." );
			}
			return retVal;
		}
		
		/// <summary>
		/// Uses the enum value directly as the list index and skips the name parse. For example,
		/// rowIds.row35 gives index 35, the first Wall_Art row.
		/// </summary>
		public Google2u.IGoogle2uRow GetGenRow(rowIds in_RowID)
		{
			Google2u.IGoogle2uRow retVal = null;
			try
			{
				// The cast gives the right row only while rowIds value i and the i-th Rows.Add
				// refer to the same name.
				retVal = this.Rows[(int)in_RowID];
			}
			catch(KeyNotFoundException ex)
			{
				UnityEngine.Debug.LogError( in_RowID + " not found: " +ex.Message);
			}
			return retVal;
		}

		/// <summary>
		/// Performs the same index lookup as the rowIds overload of GetGenRow, but returns the
		/// concrete DecorDataRow so callers can read its members without a cast.
		/// </summary>
		public DecorDataRow GetRow(rowIds in_RowID)
		{
			DecorDataRow retVal = null;
			try
			{
				retVal = this.Rows[(int) in_RowID];
			}
			catch(KeyNotFoundException ex)
			{
				UnityEngine.Debug.LogError( in_RowID + " not found: " +ex.Message);
			}
			return retVal;
		}
		
		/// <summary>
		/// The string counterpart of GetRow. It parses the name through rowIds and then indexes
		/// Rows, following the same Enum.Parse rules as GetGenRow(string): case-sensitive names,
		/// numeric strings, comma lists combined bitwise.
		/// </summary>
		public DecorDataRow GetRow(string in_RowString)
		{
			DecorDataRow retVal = null;
			try
			{
				// "row178" parses to 178, the last valid index, and returns the last Chandelier
				// row. "row179" is not a member, so this row is skipped, the message is logged and
				// the method returns null.
				retVal = this.Rows[(int)Enum.Parse(typeof(rowIds), in_RowString)];
			}
			catch(ArgumentException)
			{
				// The log text is the same as in GetGenRow(string), so the message alone does not
				// show which overload rejected the name.
				UnityEngine.Debug.LogError( in_RowString + " is not a member of the rowIds enumeration." );
			}
			return retVal;
		}

		/// <summary>
		/// Maps each row name to its position in Rows: member rowN has value N. This is the only
		/// name table the lookups use, so renaming a member changes which strings GetRow(string)
		/// and GetGenRow(string) accept.
		/// </summary>
		public enum rowIds
		{
			row0 = 0, row1 = 1, row2 = 2, row3 = 3, row4 = 4, row5 = 5, row6 = 6, row7 = 7,
			row8 = 8, row9 = 9, row10 = 10, row11 = 11, row12 = 12, row13 = 13, row14 = 14,
			row15 = 15, row16 = 16, row17 = 17, row18 = 18, row19 = 19, row20 = 20, row21 = 21,
			row22 = 22, row23 = 23, row24 = 24, row25 = 25, row26 = 26, row27 = 27, row28 = 28,
			row29 = 29, row30 = 30, row31 = 31, row32 = 32, row33 = 33, row34 = 34, row35 = 35,
			row36 = 36, row37 = 37, row38 = 38, row39 = 39, row40 = 40, row41 = 41, row42 = 42,
			row43 = 43, row44 = 44, row45 = 45, row46 = 46, row47 = 47, row48 = 48, row49 = 49,
			row50 = 50, row51 = 51, row52 = 52, row53 = 53, row54 = 54, row55 = 55, row56 = 56,
			row57 = 57, row58 = 58, row59 = 59, row60 = 60, row61 = 61, row62 = 62, row63 = 63,
			row64 = 64, row65 = 65, row66 = 66, row67 = 67, row68 = 68, row69 = 69, row70 = 70,
			row71 = 71, row72 = 72, row73 = 73, row74 = 74, row75 = 75, row76 = 76, row77 = 77,
			row78 = 78, row79 = 79, row80 = 80, row81 = 81, row82 = 82, row83 = 83, row84 = 84,
			row85 = 85, row86 = 86, row87 = 87, row88 = 88, row89 = 89, row90 = 90, row91 = 91,
			row92 = 92, row93 = 93, row94 = 94, row95 = 95, row96 = 96, row97 = 97, row98 = 98,
			row99 = 99, row100 = 100, row101 = 101, row102 = 102, row103 = 103, row104 = 104,
			row105 = 105, row106 = 106, row107 = 107, row108 = 108, row109 = 109, row110 = 110,
			row111 = 111, row112 = 112, row113 = 113, row114 = 114, row115 = 115, row116 = 116,
			row117 = 117, row118 = 118, row119 = 119, row120 = 120, row121 = 121, row122 = 122,
			row123 = 123, row124 = 124, row125 = 125, row126 = 126, row127 = 127, row128 = 128,
			row129 = 129, row130 = 130, row131 = 131, row132 = 132, row133 = 133, row134 = 134,
			row135 = 135, row136 = 136, row137 = 137, row138 = 138, row139 = 139, row140 = 140,
			row141 = 141, row142 = 142, row143 = 143, row144 = 144, row145 = 145, row146 = 146,
			row147 = 147, row148 = 148, row149 = 149, row150 = 150, row151 = 151, row152 = 152,
			row153 = 153, row154 = 154, row155 = 155, row156 = 156, row157 = 157, row158 = 158,
			row159 = 159, row160 = 160, row161 = 161, row162 = 162, row163 = 163, row164 = 164,
			row165 = 165, row166 = 166, row167 = 167, row168 = 168, row169 = 169, row170 = 170,
			row171 = 171, row172 = 172, row173 = 173, row174 = 174, row175 = 175, row176 = 176,
			/// <summary>
			/// row178 is both the last member and the last index. Adding a row needs three matching
			/// changes: a row179 member here, a "row179" entry in rowNames, and a Rows.Add with
			/// that name appended at the end of the constructor.
			/// </summary>
			row177 = 177, row178 = 178
		}
	}
}
