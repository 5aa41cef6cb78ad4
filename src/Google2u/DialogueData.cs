/*
 * Holds a fixed table of 210 dialogue and tutorial rows, each built from 25 string arguments in
 * the private constructor and stored in the Rows list. One shared DialogueData is created by the
 * nested holder class and reached through Instance. Callers look a row up by a rowIds value or by
 * its name as a string. Both paths turn the enum value into an integer and use it directly as the
 * list index, so the order of the enum members must match the order of the Add calls. When a
 * string lookup throws a caught exception, the method logs through UnityEngine.Debug.LogError and
 * returns null.
 */
namespace Google2u {
    using System;
    using System.Collections.Generic;
    
    
    /// <summary>
    /// Implements IGoogle2uDB. The GetGenRow overloads return rows typed as IGoogle2uRow, which
    /// compiles only because DialogueDataRow converts to that interface. The class is sealed and
    /// its only constructor is private, so no other code can create or derive from it. The nested
    /// holder class is the only place an instance is built.
    /// </summary>
    public sealed class DialogueData : IGoogle2uDB {
        
        /// <summary>
        /// Members take implicit integer values that start at 0 and rise by one in declaration
        /// order. Every lookup method uses that value as the index into Rows. For example, row1 is
        /// 0 and reads Rows[0], and row13 is 12 and reads Rows[12]. Inserting, removing or
        /// reordering a member shifts the value of every later member. If the constructor's Add
        /// calls are not changed in step, each lookup after that point returns the wrong row
        /// without any error.
        /// </summary>
        public enum rowIds {
            
            /// <summary>
            /// row1 has the value 0, so it selects the first slot of Rows, which the constructor's
            /// first Add call fills. The numeric suffix of every member is always its value plus
            /// one.
            /// </summary>
            row1,
            
            row2,
            
            row3,
            
            row4,
            
            row5,
            
            row6,
            
            row7,
            
            row8,
            
            row9,
            
            /// <summary>
            /// row10 has the value 9. A lookup by the string "row10" parses to 9 and reads Rows[9],
            /// the tenth row the constructor adds.
            /// </summary>
            row10,
            
            row11,
            
            row12,
            
            row13,
            
            row14,
            
            row15,
            
            row16,
            
            row17,
            
            row18,
            
            row19,
            
            row20,
            
            row21,
            
            row22,
            
            row23,
            
            row24,
            
            row25,
            
            row26,
            
            row27,
            
            row28,
            
            row29,
            
            row30,
            
            row31,
            
            row32,
            
            /// <summary>
            /// row33 has the value 32. GetRow("row33") and GetRow(rowIds.row33) both end at
            /// Rows[32], so the two overloads agree as long as the enum and the list stay aligned.
            /// </summary>
            row33,
            
            row34,
            
            row35,
            
            row36,
            
            row37,
            
            row38,
            
            row39,
            
            row40,
            
            row41,
            
            row42,
            
            row43,
            
            row44,
            
            row45,
            
            row46,
            
            row47,
            
            row48,
            
            row49,
            
            row50,
            
            row51,
            
            row52,
            
            row53,
            
            row54,
            
            row55,
            
            row56,
            
            row57,
            
            row58,
            
            row59,
            
            row60,
            
            row61,
            
            row62,
            
            row63,
            
            row64,
            
            row65,
            
            row66,
            
            row67,
            
            row68,
            
            row69,
            
            row70,
            
            row71,
            
            row72,
            
            row73,
            
            row74,
            
            row75,
            
            row76,
            
            row77,
            
            row78,
            
            row79,
            
            row80,
            
            row81,
            
            row82,
            
            row83,
            
            row84,
            
            row85,
            
            row86,
            
            row87,
            
            row88,
            
            row89,
            
            row90,
            
            row91,
            
            row92,
            
            row93,
            
            row94,
            
            row95,
            
            row96,
            
            row97,
            
            row98,
            
            row99,
            
            /// <summary>
            /// row100 has the value 99. Enum.Parse also accepts the digits "99" and yields this
            /// member, so a numeric string reaches the same row as the name.
            /// </summary>
            row100,
            
            row101,
            
            row102,
            
            row103,
            
            row104,
            
            row105,
            
            row106,
            
            row107,
            
            row108,
            
            row109,
            
            row110,
            
            row111,
            
            row112,
            
            row113,
            
            row114,
            
            row115,
            
            row116,
            
            row117,
            
            row118,
            
            row119,
            
            row120,
            
            row121,
            
            row122,
            
            row123,
            
            row124,
            
            row125,
            
            row126,
            
            row127,
            
            row128,
            
            row129,
            
            row130,
            
            row131,
            
            row132,
            
            row133,
            
            row134,
            
            row135,
            
            row136,
            
            row137,
            
            row138,
            
            row139,
            
            row140,
            
            row141,
            
            row142,
            
            row143,
            
            row144,
            
            row145,
            
            row146,
            
            row147,
            
            row148,
            
            row149,
            
            /// <summary>
            /// row150 has the value 149. Every member from here to the end follows the same rule of
            /// value equals suffix minus one.
            /// </summary>
            row150,
            
            row151,
            
            row152,
            
            row153,
            
            row154,
            
            row155,
            
            row156,
            
            row157,
            
            row158,
            
            row159,
            
            row160,
            
            row161,
            
            row162,
            
            row163,
            
            row164,
            
            row165,
            
            row166,
            
            row167,
            
            row168,
            
            row169,
            
            row170,
            
            row171,
            
            row172,
            
            row173,
            
            row174,
            
            row175,
            
            row176,
            
            row177,
            
            row178,
            
            row179,
            
            row180,
            
            row181,
            
            row182,
            
            row183,
            
            row184,
            
            row185,
            
            row186,
            
            row187,
            
            row188,
            
            row189,
            
            row190,
            
            row191,
            
            row192,
            
            row193,
            
            row194,
            
            row195,
            
            row196,
            
            row197,
            
            row198,
            
            row199,
            
            row200,
            
            row201,
            
            row202,
            
            row203,
            
            row204,
            
            row205,
            
            row206,
            
            row207,
            
            row208,
            
            row209,
            
            /// <summary>
            /// row210 has the value 209, the highest index Rows holds after construction. A new row
            /// needs a row211 member here, a matching entry appended to rowNames, and an Add call
            /// after the last one in the constructor, so that its value, 210, points at it.
            /// </summary>
            row210,
        }
        
        /// <summary>
        /// Lists the same 210 names in the same order as rowIds, so rowNames[i] is the text of the
        /// member whose value is i. For example, rowNames[0] is "row1" and rowNames[209] is
        /// "row210". It is a public, writable instance field on the shared object, and none of the
        /// lookup methods here read it. Keeping it aligned with the enum is up to whoever edits the
        /// table.
        /// </summary>
        public string[] rowNames = new string[] {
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
                "row86",
                "row87",
                "row88",
                "row89",
                "row90",
                "row91",
                "row92",
                "row93",
                "row94",
                "row95",
                "row96",
                "row97",
                "row98",
                "row99",
                "row100",
                "row101",
                "row102",
                "row103",
                "row104",
                "row105",
                "row106",
                "row107",
                "row108",
                "row109",
                "row110",
                "row111",
                "row112",
                "row113",
                "row114",
                "row115",
                "row116",
                "row117",
                "row118",
                "row119",
                "row120",
                "row121",
                "row122",
                "row123",
                "row124",
                "row125",
                "row126",
                "row127",
                "row128",
                "row129",
                "row130",
                "row131",
                "row132",
                "row133",
                "row134",
                "row135",
                "row136",
                "row137",
                "row138",
                "row139",
                "row140",
                "row141",
                "row142",
                "row143",
                "row144",
                "row145",
                "row146",
                "row147",
                "row148",
                "row149",
                "row150",
                "row151",
                "row152",
                "row153",
                "row154",
                "row155",
                "row156",
                "row157",
                "row158",
                "row159",
                "row160",
                "row161",
                "row162",
                "row163",
                "row164",
                "row165",
                "row166",
                "row167",
                "row168",
                "row169",
                "row170",
                "row171",
                "row172",
                "row173",
                "row174",
                "row175",
                "row176",
                "row177",
                "row178",
                "row179",
                "row180",
                "row181",
                "row182",
                "row183",
                "row184",
                "row185",
                "row186",
                "row187",
                "row188",
                "row189",
                "row190",
                "row191",
                "row192",
                "row193",
                "row194",
                "row195",
                "row196",
                "row197",
                "row198",
                "row199",
                "row200",
                "row201",
                "row202",
                "row203",
                "row204",
                "row205",
                "row206",
                "row207",
                "row208",
                "row209",
                "row210"};
        /// <summary>
        /// Filled once by the constructor with 210 entries in rowIds order. The field is public and
        /// the list is mutable, so a caller that inserts or removes entries shifts the index of
        /// every later row. After such a change, lookups by enum or name return different rows from
        /// then on, for every user of the shared instance.
        /// </summary>
        public List<DialogueDataRow> Rows = new List<DialogueDataRow>();
        
        /// <summary>
        /// Runs once, when the holder class creates the shared instance. Each Add lands at the next
        /// list position, 0 for the first call and 209 for the last, and that position is what the
        /// enum lookup reads. The first argument of each row is therefore the name of the rowIds
        /// member at the same position. Every argument is a string, including those holding
        /// numbers, true or false words, and number pairs. The constructor stores them as given,
        /// with no parsing or checking.
        /// </summary>
        private DialogueData() {
            // The argument layout is fixed by position across all 210 rows. The 1st argument is
            // the row key and the 2nd is its sequence number as text. The 3rd is a group key such
            // as Deco_1, blank in some rows, and the 4th is another number as text. The 13th holds
            // the sentence of text. The 20th and 25th each hold two numbers in one comma-separated
            // string, and "0,0" is the most common value for both. The 8th is "Normal", the 22nd
            // is "false" and the 23rd is empty in every row here.
            this.Rows.Add(new DialogueDataRow("row1", "1", "Deco_1", "1", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "Hello there! I am Hazel, your personal assistant to your Home Designer business!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            // Inside a regular C# string literal, \' is a valid escape that produces a plain
            // apostrophe. It gives exactly the same string as an unescaped ', so either form may
            // be used when editing these texts.
            this.Rows.Add(new DialogueDataRow("row2", "2", "Deco_1", "1", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "It was literally just yesterday we started this business and I\'m thrilled to start working together! I am sure we\'ll make a great team!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            // Rows 1 to 3 share the same 3rd to 9th arguments and differ only in key, number and
            // text. The 3rd argument "Deco_1" reappears on later rows after rows that leave it
            // blank. A group key therefore does not mark one unbroken run of list positions.
            this.Rows.Add(new DialogueDataRow("row3", "3", "Deco_1", "1", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "So it\'s our first day of our Home Designer business and we already got a client! Let\'s meet him!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            // Unlike the rows before it, this row leaves the 3rd, 5th and 13th arguments empty and
            // sets the 4th to "0". The 7th and 9th are "None" and the 6th is "Tutorial". The same
            // text, "Client Button", is given in the 10th, 16th and 17th arguments, and the 24th
            // is "DOWN".
            this.Rows.Add(new DialogueDataRow("row4", "4", string.Empty, "0", string.Empty, "Tutorial", "None", "Normal", "None", "Client Button", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "Client Button", "Client Button", string.Empty, string.Empty, "0,0", "false", "false", string.Empty, "DOWN", "0,0"));
            // The 10th and 16th arguments hold one string with slashes between its parts, stored
            // whole and not split here. This row fills both the 18th and 19th arguments
            // ("window_opened", "change_room_button_clicked"). Its 21st argument is written "TRUE"
            // in capitals, while most rows use lowercase "false". The 24th is "UP".
            this.Rows.Add(new DialogueDataRow("row5", "5", string.Empty, "0", string.Empty, "Tutorial", "None", "Normal", "None", "Client Item 0/Desc Container/Enter Room Button", "disable_wchangeroom_scrollview", string.Empty, string.Empty, string.Empty, string.Empty, "Client Item 0/Desc Container/Enter Room Button", string.Empty, "window_opened", "change_room_button_clicked", "0,0", "TRUE", "false", string.Empty, "UP", "0,0"));
            // Here the 18th argument, "scene_loaded", is filled while the 19th stays empty, the
            // reverse of rows 8 and 18, which fill only the 19th. The two columns are set
            // independently row by row.
            this.Rows.Add(new DialogueDataRow("row6", "6", "Deco_1", "1", "Both", "Dialog", "Luke", "Normal", "Luke", string.Empty, string.Empty, string.Empty, "I\'m so excited to finally meet you! I can\'t wait to see how you guys could turn my new living space around", string.Empty, string.Empty, string.Empty, string.Empty, "scene_loaded", string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row7", "7", "Deco_1", "1", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "I see a lot of potential in here, Luke! Here, take a look at my sketches", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            // Both the 5th and 6th arguments are empty here, while the rows around it use "Both"
            // and "Dialog" or "Tutorial" in those places. The 19th argument
            // "sketch_button_clicked" is paired with the next row's 18th argument
            // "paper_roll_anim_complete". The same pairing repeats at rows 103 and 104 and at rows
            // 161 and 162.
            this.Rows.Add(new DialogueDataRow("row8", "8", string.Empty, "0", string.Empty, string.Empty, "None", "Normal", "None", "Sketch Button", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "Sketch Button", "Sketch Button", string.Empty, "sketch_button_clicked", "0,0", "false", "false", string.Empty, "DOWN", "0,0"));
            // This row's 18th argument carries "paper_roll_anim_complete", matching the 19th
            // argument of the row just before it. The other two sketch sequences later in the list
            // use the same pair of strings.
            this.Rows.Add(new DialogueDataRow("row9", "9", "Deco_1", "1", "Both", "Dialog", "Luke", "Normal", "Luke", string.Empty, string.Empty, string.Empty, "That looks dope, girl! But.. Wouldn\'t it be expensive?", string.Empty, string.Empty, string.Empty, string.Empty, "paper_roll_anim_complete", string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row10", "10", "Deco_1", "1", "Both", "Dialog", "Luke", "Normal", "Luke", string.Empty, string.Empty, string.Empty, "I don\'t have a lot of cash right now. Getting this place alone already cost me an arm and a leg", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row11", "11", "Deco_1", "1", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "Don\'t worry, Luke. I\'m sure we can try a few tricks to save some money here and there", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            // The text contains the token [PLAYER], which the constructor stores literally with no
            // substitution. The same token appears in the texts of rows 22, 28, 29, 83, 154 and
            // 207.
            this.Rows.Add(new DialogueDataRow("row12", "12", "Deco_1", "1", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "So what do you say, [PLAYER]? Shall we start by cleaning up those walls?", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            // Only the 16th and 17th arguments carry content ("Wall Marker") besides the fixed
            // columns, and the 13th text is empty. Row 24 has the same shape with "Sofa Marker".
            this.Rows.Add(new DialogueDataRow("row13", "13", string.Empty, "0", string.Empty, "Tutorial", "None", "Normal", "None", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "Wall Marker", "Wall Marker", string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            // The 16th argument holds a single item, while the 17th holds two items joined by '|':
            // the same panel name plus "wall highlight". The 12th is "hide_highlight", and the
            // 18th and 19th hold the two strings "decor_shop_selection_showed" and "decor_bought".
            // Row 25 repeats this shape with "sofa_0" as the second item.
            this.Rows.Add(new DialogueDataRow("row14", "14", string.Empty, "0", string.Empty, "Tutorial", "None", "Normal", "None", string.Empty, string.Empty, "hide_highlight", string.Empty, string.Empty, string.Empty, "Decor Shop Panel", "Decor Shop Panel|wall highlight", "decor_shop_selection_showed", "decor_bought", "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            // The 18th argument "prestige_filled" is also set on row 26. Each of these rows
            // follows a row whose 19th argument is "decor_bought".
            this.Rows.Add(new DialogueDataRow("row15", "15", "Deco_1", "1", "Both", "Dialog", "Luke", "Normal", "Luke", string.Empty, string.Empty, string.Empty, "Good riddance! I actually couldn\'t stand looking at that prehistoric wallpaper any longer", string.Empty, string.Empty, string.Empty, string.Empty, "prestige_filled", string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row16", "16", "Deco_1", "1", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "Indeed! The wall alone really played a big role in setting the whole room up for decorating", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row17", "17", "Deco_1", "1", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "Okay, now let\'s earn some money to remodel this space!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            // "Play Button" is given in the 10th, 16th and 17th arguments, and the 19th is
            // "play_button_clicked". The 24th argument is empty here, unlike rows 4 and 8, which
            // set it to "DOWN".
            this.Rows.Add(new DialogueDataRow("row18", "18", string.Empty, "0", string.Empty, "Tutorial", "None", "Normal", "None", "Play Button", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "Play Button", "Play Button", string.Empty, "play_button_clicked", "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            // This is the first row whose group key is "Game_1" and whose 20th argument is not
            // "0,0". The 16th and 17th arguments are identical lists of four Slot_ names joined by
            // '|'. A list with n names has n−1 separators, so this one has 3.
            this.Rows.Add(new DialogueDataRow("row19", "19", "Game_1", "1", "Both", "Tutorial", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "Tap 2 or more of the same colored tiles to collect", string.Empty, string.Empty, "Slot_2x4|Slot_3x3|Slot_3x4|Slot_4x4", "Slot_2x4|Slot_3x3|Slot_3x4|Slot_4x4", string.Empty, string.Empty, "-334,-251", "false", "false", string.Empty, string.Empty, "0,0"));
            // The 17th argument is the single word "Goal" rather than a Slot_ list, and
            // "chip_matched" sits in the 18th argument. In rows 31, 33, 35 and 41 the same string
            // sits in the 19th, so its column differs from row to row.
            this.Rows.Add(new DialogueDataRow("row20", "20", "Game_1", "1", "Both", "Tutorial", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "To reach this level\'s goal, keep collecting more tiles!", string.Empty, string.Empty, string.Empty, "Goal", "chip_matched", string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row21", "21", "Game_1", "1", "Both", "Tutorial", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "These are your remaining moves. If you run out of them, you\'ll have to retry the level!", string.Empty, string.Empty, string.Empty, "Moves", string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            // The group key changes to "Deco_2" and the 4th argument to "2". In rows 1 to 36, the
            // 4th argument equals the number at the end of a Deco_ or Game_ key wherever such a
            // key is set.
            this.Rows.Add(new DialogueDataRow("row22", "22", "Deco_2", "2", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "Well done, [PLAYER]! Now we have enough money to cross the next big task off the list", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row23", "23", "Deco_2", "2", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "How about we get a new sofa now?", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row24", "24", string.Empty, "0", string.Empty, "Tutorial", "None", "Normal", "None", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "Sofa Marker", "Sofa Marker", string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            // The 11th argument "TAP:CHOOSE_DECOR" uses a colon-separated form, as does
            // "HIGHLIGHT:DAILY_LOGIN" on row 87. The constructor keeps both as single strings.
            // Otherwise this row mirrors row 14, including "hide_highlight" in the 12th argument.
            this.Rows.Add(new DialogueDataRow("row25", "25", string.Empty, "0", string.Empty, "Tutorial", "None", "Normal", "None", string.Empty, "TAP:CHOOSE_DECOR", "hide_highlight", string.Empty, string.Empty, string.Empty, "Decor Shop Panel", "Decor Shop Panel|sofa_0", "decor_shop_selection_showed", "decor_bought", "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            // The 11th argument "close_decor_shop_selection" and the 18th argument
            // "prestige_filled" are both set on a "Dialog" row. Non-empty action strings are
            // therefore not limited to "Tutorial" rows.
            this.Rows.Add(new DialogueDataRow("row26", "26", "Deco_2", "2", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, "close_decor_shop_selection", string.Empty, "Excellent choice! I was thinking of the same model!", string.Empty, string.Empty, string.Empty, string.Empty, "prestige_filled", string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row27", "27", "Deco_2", "2", "Both", "Dialog", "Luke", "Normal", "Luke", string.Empty, string.Empty, string.Empty, "What a fancy sofa! Do you think I could sleep on it tonight?", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row28", "28", "Deco_2", "2", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "I\'d suggest you to be a bit more patient, I\'m sure [PLAYER] will be able to finish this room in no time!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row29", "29", "Deco_2", "2", "Both", "Dialog", "Luke", "Normal", "Luke", string.Empty, string.Empty, string.Empty, "Fantastic! I\'m counting on you, [PLAYER]!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row30", "30", "Deco_2", "2", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "A sofa is not complete without a coffee table to match, so let\'s get that next!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            // The 16th and 17th arguments are a five-item Slot_ list, and the 19th is
            // "chip_matched". The 20th argument "-219,-336" is shared by the rows for groups
            // Game_2 to Game_4 and by rows 84 to 86.
            this.Rows.Add(new DialogueDataRow("row31", "31", "Game_2", "2", "Both", "Tutorial", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "Tap 5 or 6 tiles to make a DRILL!", string.Empty, string.Empty, "Slot_3x4|Slot_3x3|Slot_3x2|Slot_4x4|Slot_4x3", "Slot_3x4|Slot_3x3|Slot_3x2|Slot_4x4|Slot_4x3", string.Empty, "chip_matched", "-219,-336", "false", "false", string.Empty, string.Empty, "0,0"));
            // The 16th and 17th arguments are "t:CrossGrayBomb/../", a string starting with "t:"
            // rather than a Slot_ name. The 18th and 19th arguments hold "generated_bomb_landing"
            // and "bomb_triggered". Rows 34 and 36 repeat this with GrayBomb and NodeGrayBomb.
            this.Rows.Add(new DialogueDataRow("row32", "32", "Game_2", "2", "Both", "Tutorial", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "Now tap the DRILL to blast a line of tiles!", string.Empty, string.Empty, "t:CrossGrayBomb/../", "t:CrossGrayBomb/../", "generated_bomb_landing", "bomb_triggered", "-219,-336", "false", "false", string.Empty, string.Empty, "0,0"));
            // The Slot_ list here has seven items (six '|' separators), and row 35 has nine. The
            // list length varies freely between rows.
            this.Rows.Add(new DialogueDataRow("row33", "33", "Game_3", "3", "Both", "Tutorial", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "Tap 7 or 8 tiles to make a BOMB!", string.Empty, string.Empty, "Slot_3x4|Slot_3x5|Slot_4x3|Slot_4x4|Slot_4x5|Slot_5x4|Slot_5x5", "Slot_3x4|Slot_3x5|Slot_4x3|Slot_4x4|Slot_4x5|Slot_5x4|Slot_5x5", string.Empty, "chip_matched", "-219,-336", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row34", "34", "Game_3", "3", "Both", "Tutorial", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "Great work! Now tap the BOMB to blast the tiles around it!", string.Empty, string.Empty, "t:GrayBomb/../", "t:GrayBomb/../", "generated_bomb_landing", "bomb_triggered", "-219,-336", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row35", "35", "Game_4", "4", "Both", "Tutorial", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "Tap 9 or more tiles to make a BATTERY!", string.Empty, string.Empty, "Slot_3x3|Slot_3x4|Slot_3x5|Slot_4x3|Slot_4x4|Slot_4x5|Slot_5x3|Slot_5x4|Slot_5x5", "Slot_3x3|Slot_3x4|Slot_3x5|Slot_4x3|Slot_4x4|Slot_4x5|Slot_5x3|Slot_5x4|Slot_5x5", string.Empty, "chip_matched", "-219,-336", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row36", "36", "Game_4", "4", "Both", "Tutorial", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "Awesome! Now tap that BATTERY to collect all tiles of that color!", string.Empty, string.Empty, "t:NodeGrayBomb/../", "t:NodeGrayBomb/../", "generated_bomb_landing", "bomb_triggered", "-219,-336", "false", "false", string.Empty, string.Empty, "0,0"));
            // The group key ends in 3 while the 4th argument is "5". For this row and row 38, the
            // number in the key and the 4th argument differ, and no code here links the two
            // values.
            this.Rows.Add(new DialogueDataRow("row37", "37", "Deco_3", "5", "Both", "Tutorial", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "Oh, I forgot to tell you about the stars you\'ve collected!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            // The 10th and 17th arguments both name "Star Box Button", while the 16th is empty.
            // The 24th is "LEFT", the only row in the table with that value.
            this.Rows.Add(new DialogueDataRow("row38", "38", "Deco_3", "5", "Both", "Tutorial", "Hazel", "Normal", "Hazel", "Star Box Button", string.Empty, string.Empty, "You can open a Star Box after collecting enough stars!", string.Empty, string.Empty, string.Empty, "Star Box Button", string.Empty, string.Empty, "0,0", "false", "false", string.Empty, "LEFT", "0,0"));
            this.Rows.Add(new DialogueDataRow("row39", "39", "Game_5", "5", "Both", "Tutorial", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "What\'s better than a booster? Two boosters!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "-219,-148", "false", "false", string.Empty, string.Empty, "0,0"));
            // The 19th argument "bomb_mix_triggered" appears only on this row. The two-item list
            // in the 16th and 17th arguments is the shortest multi-item Slot_ list in the table.
            this.Rows.Add(new DialogueDataRow("row40", "40", "Game_5", "5", "Both", "Tutorial", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "Merge two boosters to make an even bigger blast!", string.Empty, string.Empty, "Slot_3x4|Slot_4x4", "Slot_3x4|Slot_4x4", string.Empty, "bomb_mix_triggered", "-219,-148", "false", "false", string.Empty, string.Empty, "0,0"));
            // The 15th argument "Gift Box" is the first use of that column. The 17th argument
            // lists eight slots: the four from the 16th argument followed by four more. This is
            // the only row where the 17th extends the 16th in this way.
            this.Rows.Add(new DialogueDataRow("row41", "41", "Blocker_GiftBox", "6", "Both", "Tutorial", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "Tap tiles next to a GIFT BOX to collect it", string.Empty, "Gift Box", "Slot_2x5|Slot_3x5|Slot_4x5|Slot_5x5", "Slot_2x5|Slot_3x5|Slot_4x5|Slot_5x5|Slot_2x4|Slot_3x4|Slot_4x4|Slot_5x4", string.Empty, "chip_matched", "0,-200", "false", "false", string.Empty, string.Empty, "0,0"));
            // The 10th argument here is a four-item Slot_ list, not a single name. The 16th is
            // empty, and the 17th begins with "t:Cactus/../" followed by four Slot_ names. The
            // 25th argument "0.75,0.75" uses decimals and is the only row in which it is not
            // "0,0".
            this.Rows.Add(new DialogueDataRow("row42", "42", "Blocker_Cactus", "8", "Both", "Tutorial", "Hazel", "Normal", "Hazel", "Slot_1x5|Slot_2x5|Slot_5x5|Slot_6x5", string.Empty, string.Empty, "To collect decorative CACTUS such as this one, bring it to the bottom!", string.Empty, "Cactus", string.Empty, "t:Cactus/../|Slot_1x6|Slot_2x6|Slot_5x6|Slot_6x6", string.Empty, string.Empty, "0,0", "false", "false", string.Empty, "DOWN", "0.75,0.75"));
            // Rows 43 to 45 form a triple that recurs for Saw (46 to 48), Scraper (50 to 52) and
            // Shuffle (53 to 55). The first row of each triple sets only the 15th argument.
            this.Rows.Add(new DialogueDataRow("row43", "43", "Game_Hammer", "10", "Both", "Tutorial", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "New Booster has been unlocked: HAMMER!", string.Empty, "Hammer", string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            // This is the second row of its triple. It sets the 15th, 16th and 17th arguments to
            // the same single word, with the 18th and 19th left empty.
            this.Rows.Add(new DialogueDataRow("row44", "44", "Game_Hammer", "10", "Both", "Tutorial", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "Tap to select the HAMMER...", string.Empty, "Hammer", "Hammer", "Hammer", string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            // This is the third row of its triple. The 16th and 17th arguments hold Slot_ targets,
            // and the 18th and 19th hold a "…_booster_clicked" string followed by "booster_used".
            // All four triples share the 19th value.
            this.Rows.Add(new DialogueDataRow("row45", "45", "Game_Hammer", "10", "Both", "Tutorial", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "Then tap a Tile to remove it!", string.Empty, "Hammer", "Slot_4x4", "Slot_4x4", "hammer_booster_clicked", "booster_used", "-219,-148", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row46", "46", "Game_Saw", "17", "Both", "Tutorial", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "New Booster has been unlocked: SAW!", string.Empty, "Saw", string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row47", "47", "Game_Saw", "17", "Both", "Tutorial", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "Tap to select the SAW...", string.Empty, "Saw", "Saw", "Saw", string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            // The nine names run Slot_0x6 to Slot_8x6, changing the first number and keeping the
            // second. Row 52 does the opposite, from Slot_8x0 to Slot_8x8. Both lists are stored
            // whole in the 16th and 17th arguments.
            this.Rows.Add(new DialogueDataRow("row48", "48", "Game_Saw", "17", "Both", "Tutorial", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "Then tap a Tile to remove its whole row!", string.Empty, "Saw", "Slot_0x6|Slot_1x6|Slot_2x6|Slot_3x6|Slot_4x6|Slot_5x6|Slot_6x6|Slot_7x6|Slot_8x6", "Slot_0x6|Slot_1x6|Slot_2x6|Slot_3x6|Slot_4x6|Slot_5x6|Slot_6x6|Slot_7x6|Slot_8x6", "saw_booster_clicked", "booster_used", "0,-100", "false", "false", string.Empty, string.Empty, "0,0"));
            // The 16th and 17th arguments are both "t:Bubble/../", and only the 19th action
            // string, "bubble_destroyed", is set. The 18th stays empty.
            this.Rows.Add(new DialogueDataRow("row49", "49", "Game_Bubble", "15", "Both", "Tutorial", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "Tap tiles in BUBBLE to collect them", string.Empty, "Bubble", "t:Bubble/../", "t:Bubble/../", string.Empty, "bubble_destroyed", "-260,307", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row50", "50", "Game_Scraper", "13", "Both", "Tutorial", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "New Booster has been unlocked: SCRAPER!", string.Empty, "Scraper", string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row51", "51", "Game_Scraper", "13", "Both", "Tutorial", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "Tap to select the SCRAPER...", string.Empty, "Scraper", "Scraper", "Scraper", string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row52", "52", "Game_Scraper", "13", "Both", "Tutorial", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "Then tap a Tile to remove its whole column!", string.Empty, "Scraper", "Slot_8x0|Slot_8x1|Slot_8x2|Slot_8x3|Slot_8x4|Slot_8x5|Slot_8x6|Slot_8x7|Slot_8x8", "Slot_8x0|Slot_8x1|Slot_8x2|Slot_8x3|Slot_8x4|Slot_8x5|Slot_8x6|Slot_8x7|Slot_8x8", "scraper_booster_clicked", "booster_used", "-508,-21", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row53", "53", "Game_Shuffle", "20", "Both", "Tutorial", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "New Booster has been unlocked: SHUFFLE!", string.Empty, "Shuffle", string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row54", "54", "Game_Shuffle", "20", "Both", "Tutorial", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "You can use SHUFFLE to shuffle the whole board!", string.Empty, "Shuffle", "Shuffle", "Shuffle", string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            // "t:Slot" is the shortest "t:"-prefixed target in the table. The constructor stores
            // it unchanged in both the 16th and 17th arguments.
            this.Rows.Add(new DialogueDataRow("row55", "55", "Game_Shuffle", "20", "Both", "Tutorial", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "Then tap any Tile to begin SHUFFLE!", string.Empty, "Shuffle", "t:Slot", "t:Slot", "shuffle_booster_clicked", "booster_used", "-525,-27", "false", "false", string.Empty, string.Empty, "0,0"));
            // This row starts a run of rows whose 4th argument is "0", which holds for most of the
            // rest of the table. The exceptions are rows 87 and 88 ("8") and rows 89 to 98. The
            // 14th argument "OK" is set here, as on rows 87 and 88.
            this.Rows.Add(new DialogueDataRow("row56", "56", "CoffeeTable_1", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "This Coffee Table looks chic and functional at the same time!", "OK", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row57", "57", "CoffeeTable_1", "0", "Both", "Dialog", "Luke", "Normal", "Luke", string.Empty, string.Empty, string.Empty, "Not a coffee drinker, but it can defintely help me drink something *wink*", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            // "Armchair_1" is used by this row alone. A group key can cover a single row just as
            // well as several.
            this.Rows.Add(new DialogueDataRow("row58", "58", "Armchair_1", "0", "Both", "Dialog", "Luke", "Normal", "Luke", string.Empty, string.Empty, string.Empty, "Perfect! Now I can relax and play games- uhm, I mean read the papers in the evening!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row59", "59", "CoffeeTableDecor_1", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "Coffee Table Decorations are the most important aspect of a room after the Sofa and Coffee Table itself!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row60", "60", "Floor_1", "0", "Both", "Dialog", "Luke", "Normal", "Luke", string.Empty, string.Empty, string.Empty, "Wow! Redoing that floor really gave this room a whole different feel to it!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row61", "61", "Floor_1", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "I\'m glad you like what we\'ve done so far!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row62", "62", "Ottoman_1", "0", "Both", "Dialog", "Luke", "Normal", "Luke", string.Empty, string.Empty, string.Empty, "What\'s with that tiny stool?", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row63", "63", "Ottoman_1", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "Oh, you mean the Ottoman? It is actually a fantastic little gem for your living room!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row64", "64", "Ottoman_1", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "You can use it as an extra seat, as a coffee table or as a storage!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row65", "65", "Ottoman_1", "0", "Both", "Dialog", "Luke", "Normal", "Luke", string.Empty, string.Empty, string.Empty, "Sweet! Now I have somewhere to hide my clutter into when I have surprise visitors!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row66", "66", "Plant_1", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "A little green in any room is always a fantastic way to brighten it up! Make sure to use healthy plants for maximum effect!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row67", "67", "TVSet_1", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "That is the perfect spot for Luke\'s big TV!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row68", "68", "TVSet_1", "0", "Both", "Dialog", "Luke", "Normal", "Luke", string.Empty, string.Empty, string.Empty, "I can already imagine myself playing games- I mean, watching important world news!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row69", "69", "WallArt_1", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "There\'s no better way to fill up an empty wall than beautiful paintings!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row70", "70", "Rug_1", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "For a tight budget like Luke\'s, we can have a rug just large enough for the front legs of all the furniture to rest upon.", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row71", "71", "Rug_1", "0", "Both", "Dialog", "Luke", "Normal", "Luke", string.Empty, string.Empty, string.Empty, "Saving money in style! Now I remember why I hired you as my designer!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row72", "72", "StandingLamp_1", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "This kind of floor lamp is just perfect for rooms of this size! Works great as additional soft lighting at night and to fill in the empty corner too!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row73", "73", "Curtain_1", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "When choosing curtains for the Living Room, we can just opt for sheer curtains to allow more light into the room!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row74", "74", "SideTableDecor_1", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "This piece is purely just decorative but it helps with your room\'s elegance when you pick the right one!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row75", "75", "Bookshelf_1", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "This huge bookshelf should be big enough for oversized books and more!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row76", "76", "Bookshelf_1", "0", "Both", "Dialog", "Luke", "Normal", "Luke", string.Empty, string.Empty, string.Empty, "Cool! I can never get enough storage space to keep my things! ", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row77", "77", "HangingLamp_1", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "For the best effect, place a Hanging Light in the center of the room, just like this!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row78", "78", "HangingLamp_1", "0", "Both", "Dialog", "Luke", "Normal", "Luke", string.Empty, string.Empty, string.Empty, "That\'s a really good choice! Really takes the ambience of the room to the next level!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            // Rows 79 to 83 form a closing block. The 12th argument "show_transformation" is on
            // row 80, the 18th argument "show_transformation_complete" on row 81, and the 12th
            // argument "tween_in_ui" on row 83. Rows 150 to 154 and 203 to 209 repeat the same
            // three strings in the same columns.
            this.Rows.Add(new DialogueDataRow("row79", "79", "Room1Ending_1", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "And we\'re done with this room! Are you ready to see your transformation?", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row80", "80", "Room1Ending_1", "0", "Both", "Dialog", "Luke", "Normal", "Luke", string.Empty, string.Empty, "show_transformation", "Sure! I\'m super excited!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row81", "81", "Room1Ending_1", "0", "Both", "Dialog", "Luke", "Normal", "Luke", string.Empty, string.Empty, string.Empty, "Whoah! That was awesome! Everything is all set and looks like it all belongs together!", string.Empty, string.Empty, string.Empty, string.Empty, "show_transformation_complete", string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row82", "82", "Room1Ending_1", "0", "Both", "Dialog", "Luke", "Normal", "Luke", string.Empty, string.Empty, string.Empty, "Thank you very much for all this, Hazel! I don\'t know if I could have done this on my own!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            // The 14th argument "Yeah!" is set alongside "tween_in_ui" in the 12th. The matching
            // rows 154 and 209 leave the 14th empty.
            this.Rows.Add(new DialogueDataRow("row83", "83", "Room1Ending_1", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, "tween_in_ui", "You\'re welcome, Luke! We\'re both very happy you\'re satisfied with our work. Right, [PLAYER]?", "Yeah!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            // The 5th argument is "Mobile" here and in rows 85 to 88, instead of "Both". The 21st
            // is "TRUE". The 19th argument "headstart_booster_selected" is shared by rows 84 to
            // 86.
            this.Rows.Add(new DialogueDataRow("row84", "84", "Game_Doublerocket", "0", "Mobile", "Tutorial", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "You have just unlocked a booster called Double Rocket. Let\'s give it a try by tapping it.", string.Empty, string.Empty, "Booster Double Drill", "Booster Double Drill", string.Empty, "headstart_booster_selected", "-219,-336", "TRUE", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row85", "85", "Game_Doublebomb", "0", "Mobile", "Tutorial", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "Another booster called Double Bomb has been unlocked. Tap it to see what it does in this level! ", string.Empty, string.Empty, "Booster Double Bomb", "Booster Double Bomb", string.Empty, "headstart_booster_selected", "-219,-336", "TRUE", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row86", "86", "Game_Doublebattery", "0", "Mobile", "Tutorial", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "Ah, the last booster has been unlocked. This Double Battery is really useful, let\'s tap it to see what it does!", string.Empty, string.Empty, "Booster Double Battery", "Booster Double Battery", string.Empty, "headstart_booster_selected", "-219,-336", "TRUE", "false", string.Empty, string.Empty, "0,0"));
            // The 4th argument is "8" and the group key is "Deco_5". The 11th argument holds the
            // colon form "HIGHLIGHT:DAILY_LOGIN", the 14th is "OK" and the 21st is "TRUE".
            this.Rows.Add(new DialogueDataRow("row87", "87", "Deco_5", "8", "Mobile", "Tutorial", "Hazel", "Normal", "Hazel", string.Empty, "HIGHLIGHT:DAILY_LOGIN", string.Empty, "One of the easiest ways to win prizes is by coming back everyday!", "OK", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "TRUE", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row88", "88", "Deco_5", "8", "Mobile", "Tutorial", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "Remember to claim your free gift everyday!", "OK", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "TRUE", "false", string.Empty, string.Empty, "0,0"));
            // Rows 89 to 98 are each a single-row "Game_…" group. Their 4th arguments rise as 21,
            // 31, 41, 51, 61, 76, 81, 91, 101 and 131. Each sets the 15th argument and a
            // "t:"-prefixed 17th argument, and leaves the 16th empty.
            this.Rows.Add(new DialogueDataRow("row89", "89", "Game_Crate", "21", "Both", "Tutorial", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "Tap tiles around a CRATE to break it!", string.Empty, "Crate", string.Empty, "t:Crate/layers/highlight helper", string.Empty, string.Empty, "-412,-292", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row90", "90", "Game_Toaster", "31", "Both", "Tutorial", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "Tap tiles around a TOASTER to collect Toast! Yum!", string.Empty, "Toaster", string.Empty, "t:Toaster/Back Toaster", string.Empty, string.Empty, "-305,110", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row91", "91", "Game_ColoredGiftbox", "41", "Both", "Tutorial", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "Make a color match next to a COLORED GIFTBOX to collect it!", string.Empty, "Colored Giftbox", string.Empty, "t:ColorGiftBox/highlight helper", string.Empty, string.Empty, "-412,-292", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row92", "92", "Game_LightBulb", "51", "Both", "Tutorial", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "Make 2 matches around a LIGHT BULB to collect it!", string.Empty, "Light Bulb", string.Empty, "t:LightBulb/layers/blocker_2", string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row93", "93", "Game_ColoredCrate", "61", "Both", "Tutorial", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "Make a color match next to a COLORED CRATE to collect it!", string.Empty, "Colored Crate", string.Empty, "t:ColorCrate/highlight helper", string.Empty, string.Empty, "-345,-260", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row94", "94", "Game_Foam", "76", "Both", "Tutorial", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "Tap tiles around FOAM before it spreads!", string.Empty, "Foam", string.Empty, "t:Foam/highlight helper", string.Empty, string.Empty, "-313,-261", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row95", "95", "Game_Piggybank", "81", "Both", "Tutorial", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "You can only remove a PIGGYBANK with a Drill or Bomb!", string.Empty, "Piggybank", string.Empty, "t:PiggyBank/highlight helper", string.Empty, string.Empty, "-313,-261", "false", "false", string.Empty, string.Empty, "0,0"));
            // The 17th argument is the same string as row 89's, "t:Crate/layers/highlight helper",
            // although the group key differs. Identical targets may appear under different keys.
            this.Rows.Add(new DialogueDataRow("row96", "96", "Game_LayeredCrate", "91", "Both", "Tutorial", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "Tap tiles around a LAYERED CRATE multiple times to remove it!", string.Empty, "Layered Crate", string.Empty, "t:Crate/layers/highlight helper", string.Empty, string.Empty, "-140,-240", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row97", "97", "Game_Cups", "101", "Both", "Tutorial", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "Tap tiles around CUPS knock them down!", string.Empty, "Cups", string.Empty, "t:Cup/highlight helper", string.Empty, string.Empty, "-265,385", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row98", "98", "Game_Vase", "131", "Both", "Tutorial", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "Tap tiles around a VASE to paint it and then make a color match!", string.Empty, "Vase", string.Empty, "t:Vase/layers/highlight helper", string.Empty, string.Empty, "0,320", "false", "false", string.Empty, string.Empty, "0,0"));
            // From this row to row 153, the 7th argument stays the same while the 9th alternates
            // between two different values. This shows the two name-like columns are set
            // independently.
            this.Rows.Add(new DialogueDataRow("row99", "99", "BenDebIntro_1", "0", "Both", "Dialog", "Ben_Debbie", "Normal", "Debbie", string.Empty, string.Empty, string.Empty, "Hi! I\'m Deb! And this is my partner, Ben! We just got our first home together...", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row100", "100", "BenDebIntro_1", "0", "Both", "Dialog", "Ben_Debbie", "Normal", "Benny", string.Empty, string.Empty, string.Empty, "and we need your help to renovate it!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row101", "101", "BenDebIntro_1", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "It\'s my pleasure to work with such a lovely couple like you two, Ben and Debbie!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row102", "102", "BenDebIntro_1", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "I\'ve created a sketch of our plans.. Here it is!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            // This row has the same shape as row 8: the 5th and 6th arguments are empty, "Sketch
            // Button" is in the 10th, 16th and 17th, "sketch_button_clicked" is in the 19th, and
            // the 24th is "DOWN".
            this.Rows.Add(new DialogueDataRow("row103", "103", "BenDebIntro_1", "0", string.Empty, string.Empty, "None", "Normal", "None", "Sketch Button", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "Sketch Button", "Sketch Button", string.Empty, "sketch_button_clicked", "0,0", "false", "false", string.Empty, "DOWN", "0,0"));
            this.Rows.Add(new DialogueDataRow("row104", "104", "BenDebIntro_1", "0", "Both", "Dialog", "Ben_Debbie", "Normal", "Benny", string.Empty, string.Empty, string.Empty, "Oh wow, that looks really wonderful!", string.Empty, string.Empty, string.Empty, string.Empty, "paper_roll_anim_complete", string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row105", "105", "BenDebIntro_1", "0", "Both", "Dialog", "Ben_Debbie", "Normal", "Debbie", string.Empty, string.Empty, string.Empty, "Perfect! I love it! Are we going to start the work now?", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row106", "106", "BenDebIntro_1", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "As a matter of fact, yes! We can start right away!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            // Group keys with the "BR_" prefix run from here to row 149, and "DR_" keys run from
            // row 164 to row 202. Every such row sets only the fixed columns and the text.
            this.Rows.Add(new DialogueDataRow("row107", "107", "BR_Wall", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "Great wall design choice, guys!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row108", "108", "BR_Wall", "0", "Both", "Dialog", "Ben_Debbie", "Normal", "Debbie", string.Empty, string.Empty, string.Empty, "Yeah, the wall looks so nice and pretty now! What\'s next, Hazel?", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row109", "109", "BR_Wall", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "Next you get to choose the Bed of your dreams!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row110", "110", "BR_Wall", "0", "Both", "Dialog", "Ben_Debbie", "Normal", "Debbie", string.Empty, string.Empty, string.Empty, "Ooh, I can\'t wait!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row111", "111", "BR_Bed", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "An excellent bed will help you get quality sleep and will keep you energized throughout the day!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row112", "112", "BR_Bed", "0", "Both", "Dialog", "Ben_Debbie", "Normal", "Debbie", string.Empty, string.Empty, string.Empty, "That\'s a fun fact Ben loves to hear, since he loves to sleep so much!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row113", "113", "BR_Bed", "0", "Both", "Dialog", "Ben_Debbie", "Normal", "Benny", string.Empty, string.Empty, string.Empty, "Right! (chuckle)", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row114", "114", "BR_Plant", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "Sometimes a little potted plant is all you need to brighten the mood in a room!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row115", "115", "BR_Plant", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "In this case, we have two pots, so double the effect!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row116", "116", "BR_Floor", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "Did you know that homes with wooden floors tend to sell faster and at higher prices?", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row117", "117", "BR_Floor", "0", "Both", "Dialog", "Ben_Debbie", "Normal", "Benny", string.Empty, string.Empty, string.Empty, "Thank goodness we decided to use wood flooring for our bedroom!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row118", "118", "BR_Sidetable", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "Fun fact: Sidetables can be a great item to add color or texture to your room!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row119", "119", "BR_Curtain", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "Heavy curtains like these are perfect to fully block light and vision when you need a little privacy!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row120", "120", "BR_Curtain", "0", "Both", "Dialog", "Ben_Debbie", "Normal", "Debbie", string.Empty, string.Empty, string.Empty, "Good thinking, Hazel!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row121", "121", "BR_Bookshelf", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "You can never have enough books, so a big bookshelf like this is always good!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row122", "122", "BR_Bookshelf", "0", "Both", "Dialog", "Ben_Debbie", "Normal", "Debbie", string.Empty, string.Empty, string.Empty, "Can\'t agree more, Hazel! We do love reading books whenever we can!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row123", "123", "BR_WallLamp", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "Did you know that LEDs can last longer than 12 years? After installing, you can practically forget about it!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row124", "124", "BR_WallLamp", "0", "Both", "Dialog", "Ben_Debbie", "Normal", "Benny", string.Empty, string.Empty, string.Empty, "It\'s also great to be conscious about our environment in this day and age!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row125", "125", "BR_StandingLamp", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "More LED fun facts: About 95% of a LED light is recyclable so production is safe for the environment too!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row126", "126", "BR_Armchair", "0", "Both", "Dialog", "Ben_Debbie", "Normal", "Benny", string.Empty, string.Empty, string.Empty, "What a nice looking Armchair! We could not have picked a better one ourselves!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row127", "127", "BR_Armchair", "0", "Both", "Dialog", "Ben_Debbie", "Normal", "Debbie", string.Empty, string.Empty, string.Empty, "All thanks to you, Hazel! We wouldn\'t have been able to put all these items so nicely together", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row128", "128", "BR_Armchair", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "It\'s my pleasure, guys! I\'m happy to see you\'re both satisfied!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row129", "129", "BR_Rug", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "There\'s a rule of thumb when choosing a big rug...", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row130", "130", "BR_Rug", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "It should be a minimum of six inches and no more than two feet away from the wall.", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row131", "131", "BR_Rug", "0", "Both", "Dialog", "Ben_Debbie", "Normal", "Debbie", string.Empty, string.Empty, string.Empty, "Thanks for the pro tip, Hazel! I\'ll keep that in mind!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row132", "132", "BR_ChairPouf", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "I think this Pouf looks great there! Don\'t you think so, Deb?", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row133", "133", "BR_ChairPouf", "0", "Both", "Dialog", "Ben_Debbie", "Normal", "Debbie", string.Empty, string.Empty, string.Empty, "Pouf? I thought that thing was called an Ottoman?", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row134", "134", "BR_ChairPouf", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "I understand your confusion! Those things are so much alike, aren\'t they? Let me explain...", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row135", "135", "BR_ChairPouf", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "Ottomans have a harder, more rigid body that looks more like a furniture piece. While a Pouf, with its soft and pillowy shape, you can just put them anywhere and they would blend.", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row136", "136", "BR_ChairPouf", "0", "Both", "Dialog", "Ben_Debbie", "Normal", "Debbie", string.Empty, string.Empty, string.Empty, "I see! And since they can be moved around so freely, we can experiment with a lot more colors too!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row137", "137", "BR_ChairPouf", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "Exactly! That\'s what makes Poufs great!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row138", "138", "BR_CoffeeTable", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "This coffee table would sit perfectly right at this spot!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row139", "139", "BR_Backdrop", "0", "Both", "Dialog", "Ben_Debbie", "Normal", "Benny", string.Empty, string.Empty, string.Empty, "This is so gorgeous, Deb! I love what Hazel\'s done to our room so far!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row140", "140", "BR_Backdrop", "0", "Both", "Dialog", "Ben_Debbie", "Normal", "Debbie", string.Empty, string.Empty, string.Empty, "Yeah me too! She knows exactly where to put stuff and how to combine!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row141", "141", "BR_Backdrop", "0", "Both", "Dialog", "Ben_Debbie", "Normal", "Debbie", string.Empty, string.Empty, string.Empty, "Hazel! We can\'t wait to move in! Are we almost done?", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row142", "142", "BR_Backdrop", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "Just a few more pieces and we could already wrap this up, guys!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row143", "143", "BR_Alcove", "0", "Both", "Dialog", "Ben_Debbie", "Normal", "Debbie", string.Empty, string.Empty, string.Empty, "Look at this space, Ben! SO thoughtful! We can read books here or even work!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row144", "144", "BR_Alcove", "0", "Both", "Dialog", "Ben_Debbie", "Normal", "Benny", string.Empty, string.Empty, string.Empty, "Indeed! All the more reason to buy even more books!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            // \" inside the literal produces a double-quote character in the stored text. It does
            // not end the string, so the sentence keeps its quoted phrase.
            this.Rows.Add(new DialogueDataRow("row145", "145", "BR_HangingLamp", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "Pendant Lights, or the \"Jewelery of Lights\" can be elaborate or minimalist. It sure is a nice enhancement to any room\'s decor!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row146", "146", "BR_WallArt", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "Hanging an inspiring set of Wall Art is a great way to get your creative cogs running!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row147", "147", "BR_WallArt", "0", "Both", "Dialog", "Ben_Debbie", "Normal", "Debbie", string.Empty, string.Empty, string.Empty, "You\'re totally right! This piece is relaxing to look at and inspiring at the same time!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row148", "148", "BR_Ottoman", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "Here it is! The missing piece to this wonderful bed of yours!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row149", "149", "BR_Ottoman", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "You can use this Ottoman as extra seating or as a sidetable; there\'s no wrong way in using it!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            // The closing block for this section uses the key "Room2Ending", without the "_1"
            // suffix that "Room1Ending_1" has. Keys are compared as exact strings wherever they
            // are used, so the two forms are distinct.
            this.Rows.Add(new DialogueDataRow("row150", "150", "Room2Ending", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "I think that\'s everything we need for your amazing Bedroom! Are you ready to check it out?", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row151", "151", "Room2Ending", "0", "Both", "Dialog", "Ben_Debbie", "Normal", "Debbie", string.Empty, string.Empty, "show_transformation", "Of course! We can\'t wait much longer!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row152", "152", "Room2Ending", "0", "Both", "Dialog", "Ben_Debbie", "Normal", "Debbie", string.Empty, string.Empty, string.Empty, "This is all so amazing, Hazel! I\'m so happy I think I\'m going to cry!", string.Empty, string.Empty, string.Empty, string.Empty, "show_transformation_complete", string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row153", "153", "Room2Ending", "0", "Both", "Dialog", "Ben_Debbie", "Normal", "Benny", string.Empty, string.Empty, string.Empty, "Yes, this is indeed really beautiful, Hazel! Thank you so much for all this amazing work!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row154", "154", "Room2Ending", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, "tween_in_ui", "It\'s been my pleasure, Ben! [PLAYER] and I are very happy that you\'re so happy!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            // A new intro group begins here, and the 7th and 9th arguments switch to a third
            // speaker value. The block runs through row 163 and includes a sketch sequence at rows
            // 161 and 162.
            this.Rows.Add(new DialogueDataRow("row155", "155", "AnnaIntro_1", "0", "Both", "Dialog", "Anna", "Normal", "Anna", string.Empty, string.Empty, string.Empty, "Hi Hazel! I\'m so excited to finally meet you after hearing many good things about you", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row156", "156", "AnnaIntro_1", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "Anna! I can\'t believe I\'m meeting one of my favorite actresses, I\'m so happy I\'m speechless!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row157", "157", "AnnaIntro_1", "0", "Both", "Dialog", "Anna", "Normal", "Anna", string.Empty, string.Empty, string.Empty, "Well, I\'m very happy to meet you too! My friends just keep recommending your services to me after their recent makeover", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row158", "158", "AnnaIntro_1", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "Really? Who are they? I\'ll thank them forever for making us meet!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row159", "159", "AnnaIntro_1", "0", "Both", "Dialog", "Anna", "Normal", "Anna", string.Empty, string.Empty, string.Empty, "It\'s Ben and Deb! They can\'t stop talking about you and I actually really love their new Bedroom! It just suits their personality very well! Great job on that!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row160", "160", "AnnaIntro_1", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "Thank you so much, that\'s very kind of you! I already have big plans for your room makeover too! Here, look!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            // This row matches rows 8 and 103 except that the 24th argument is empty rather than
            // "DOWN". The "paper_roll_anim_complete" pairing with the next row is unchanged.
            this.Rows.Add(new DialogueDataRow("row161", "161", "AnnaIntro_1", "0", string.Empty, string.Empty, "None", "Normal", "None", "Sketch Button", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "Sketch Button", "Sketch Button", string.Empty, "sketch_button_clicked", "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row162", "162", "AnnaIntro_1", "0", "Both", "Dialog", "Anna", "Normal", "Anna", string.Empty, string.Empty, string.Empty, "That looks very promising! Are you able to start today?", string.Empty, string.Empty, string.Empty, string.Empty, "paper_roll_anim_complete", string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row163", "163", "AnnaIntro_1", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "I\'m happy you like our design! We\'ll start working right away!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            // This is the first row of the "DR_" groups, which carry on to row 202. Consecutive
            // rows with the same key, such as the three "DR_Wall" rows, sit at adjacent list
            // indices 163 to 165.
            this.Rows.Add(new DialogueDataRow("row164", "164", "DR_Wall", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "That wall plays a very big part in shaping the whole room!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row165", "165", "DR_Wall", "0", "Both", "Dialog", "Anna", "Normal", "Anna", string.Empty, string.Empty, string.Empty, "I was not excited at all about this space but now I know it\'s because of that outdated wallpaper!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row166", "166", "DR_Wall", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "Indeed! The biggest part of the room deserves the most attention!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row167", "167", "DR_Table", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "The old dining table was functional but it was such an eyesore. A new set will do miracles", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row168", "168", "DR_Table", "0", "Both", "Dialog", "Anna", "Normal", "Anna", string.Empty, string.Empty, string.Empty, "I couldn\'t agree more!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row169", "169", "DR_CabinetTop", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "Excellent choice with that top counter! The old ones really need to go!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row170", "170", "DR_Countertop", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "This big cooking island will provide a very large space to prepare any dinner party!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row171", "171", "DR_Countertop", "0", "Both", "Dialog", "Anna", "Normal", "Anna", string.Empty, string.Empty, string.Empty, "Not that I would use it a lot but this is very nice to have!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row172", "172", "DR_Chairs", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "These look so modern and chic! They fit the room, and sturdy too!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row173", "173", "DR_Chairs", "0", "Both", "Dialog", "Anna", "Normal", "Anna", string.Empty, string.Empty, string.Empty, "Definitely a big upgrade from the old ones!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row174", "174", "DR_Chairs", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "I can\'t stress it enough; the more space in the kitchen the better!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row175", "175", "DR_CabinetBottom", "0", "Both", "Dialog", "Anna", "Normal", "Anna", string.Empty, string.Empty, string.Empty, "Looks amazing now that the whole counter is installed, Hazel!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row176", "176", "DR_CabinetBottom", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "If you like this room already then you\'re going to love it when we\'re done!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row177", "177", "DR_CountertopSet", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "We can\'t leave such a big cooking island so empty! Let\'s add some color.", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row178", "178", "DR_Flowers", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "Placing fresh flowers is always a great way to bring life to any space!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row179", "179", "DR_CabinetBottomSet", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "Regular use or not, a little decoration will leave you enough space to cook in style!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row180", "180", "DR_CabinetBottomSet", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "These should be enough to fill in the empty spot at the counter!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row181", "181", "DR_Stool", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "Whether you cook yourself or eat takeouts, these stools provide comfortable seating to eat together at the center of the kitchen!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row182", "182", "DR_Stool", "0", "Both", "Dialog", "Anna", "Normal", "Anna", string.Empty, string.Empty, string.Empty, "Probably more takeouts than cook, Hazel! And yes, it\'s a great spot to dine and chat!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row183", "183", "DR_Rug", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "A Rug beneath your dining table provides a splash of color for your kitchen. Great for aesthetics and style!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row184", "184", "DR_Rug", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "Also it can protect your hard floor from getting scratched by your very own dining chairs!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row185", "185", "DR_Rug", "0", "Both", "Dialog", "Anna", "Normal", "Anna", string.Empty, string.Empty, string.Empty, "That\'s good to know!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row186", "186", "DR_WallTileset", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "The key to choosing the ideal backsplash is to choose your desired countertop first!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row187", "187", "DR_WallTileset", "0", "Both", "Dialog", "Anna", "Normal", "Anna", string.Empty, string.Empty, string.Empty, "Backsplash?", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row188", "188", "DR_WallTileset", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "It\'s the wall area between the countertop and cabinets. It can have a neutral color or bold textures but it has to work together with your countertop!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row189", "189", "DR_WallTileset", "0", "Both", "Dialog", "Anna", "Normal", "Anna", string.Empty, string.Empty, string.Empty, "I learn something new every day with you as my designer!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row190", "190", "DR_HangingLamp", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "A proper kitchen island pendant light can be a very important fixture to help you with everyday tasks.", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row191", "191", "DR_HangingLamp", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "It\'s strongly advised to choose one with the right function rather than aesthetics!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row192", "192", "DR_Plant", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "Fun fact: some plants have the ability to absorb odors and are good for growing in the kitchen like jasmine, mint or rubber plants", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row193", "193", "DR_Fridge", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "Your fridge is your most important tool in the kitchen, so a lot goes into choosing the right one!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row194", "194", "DR_Fridge", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "The good news is, new models these days can look luxurious and be functional at the same time!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row195", "195", "DR_Fridge", "0", "Both", "Dialog", "Anna", "Normal", "Anna", string.Empty, string.Empty, string.Empty, "I love it when stuff can accomplish more than one thing at once!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row196", "196", "DR_Floor", "0", "Both", "Dialog", "Anna", "Normal", "Anna", string.Empty, string.Empty, string.Empty, "This kitchen feels so upgraded with the whole floor replaced!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row197", "197", "DR_Floor", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "Yes it is! And with this strong material, it will last for a very very long time!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row198", "198", "DR_Bar", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "What\'s a good home without a decent bar? This should be large enough to serve your guests drinks and nibbles!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row199", "199", "DR_Bar", "0", "Both", "Dialog", "Anna", "Normal", "Anna", string.Empty, string.Empty, string.Empty, "Actually I can\'t imagine my home without one! I\'m thinking of having a mini bar installed in every room!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row200", "200", "DR_Oven", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "Did you know that wall ovens are not actually installed in your wall? They are actually placed into a special cabinet that may or may not match with the rest of your cabinets!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row201", "201", "DR_Chandelier", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "Some hanging pendant lighting over a table is a great way to add both ambience and elegance to your dining table.", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row202", "202", "DR_Chandelier", "0", "Both", "Dialog", "Anna", "Normal", "Anna", string.Empty, string.Empty, string.Empty, "This marvellous piece alone is so good looking, it will be the first thing to attract guests\' attention!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            // Rows 203 to 209 close the third section with the same three action strings as the
            // earlier closing blocks, on rows 205, 206 and 209. Here the block starts with two
            // plain dialogue rows before "show_transformation".
            this.Rows.Add(new DialogueDataRow("row203", "203", "Room3Ending", "0", "Both", "Dialog", "Anna", "Normal", "Anna", string.Empty, string.Empty, string.Empty, "That piece really fits with the rest of the room\'s design! Great job! Are we finally done?", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row204", "204", "Room3Ending", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "That\'s the last piece we needed to complete your dining room! Are you ready to see your transformation?", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row205", "205", "Room3Ending", "0", "Both", "Dialog", "Anna", "Normal", "Anna", string.Empty, string.Empty, "show_transformation", "Yes please!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row206", "206", "Room3Ending", "0", "Both", "Dialog", "Anna", "Normal", "Anna", string.Empty, string.Empty, string.Empty, "You turned an empty dining room into an elegant, yet functional one! You\'re indeed very good at this job, Hazel!", string.Empty, string.Empty, string.Empty, string.Empty, "show_transformation_complete", string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row207", "207", "Room3Ending", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "Well, both [PLAYER] and I are very happy that you are satisfied!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row208", "208", "Room3Ending", "0", "Both", "Dialog", "Anna", "Normal", "Anna", string.Empty, string.Empty, string.Empty, "I\'m more than satisfied! I\'ll recommend your services to everyone!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            this.Rows.Add(new DialogueDataRow("row209", "209", "Room3Ending", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, "tween_in_ui", "That\'s very kind of you! Thank you so much, Anna!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
            // This is the last Add, so it lands at index 209 and answers rowIds.row210 and the
            // strings "row210" and "209". Its group key, "WallLamp_1", appears after the third
            // closing block. List position comes only from the order of Add calls, never from the
            // group key.
            this.Rows.Add(new DialogueDataRow("row210", "210", "WallLamp_1", "0", "Both", "Dialog", "Hazel", "Normal", "Hazel", string.Empty, string.Empty, string.Empty, "Excellent choice! Great design and helps the planet too with its built-in LEDs!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0,0", "false", "false", string.Empty, string.Empty, "0,0"));
        }
        
        /// <summary>
        /// Every caller receives the same reference. Changes made through it to Rows, rowNames or a
        /// returned row object are seen by all other users.
        /// </summary>
        public static DialogueData Instance
        {
            get
            {
                // Reading NestedDialogueData.instance causes that class's type initializer to run
                // once, no later than this first read. The runtime runs a type initializer under
                // its own lock, so concurrent first calls still share one object.
                return NestedDialogueData.instance;
            }
        }
        
        /// <summary>
        /// Resolves a name to a row by parsing it as a rowIds member and indexing Rows with the
        /// result. On a caught failure it logs and returns null, so the caller must handle a null
        /// result.
        /// </summary>
        public IGoogle2uRow GetGenRow(string in_RowString) {
            IGoogle2uRow retVal = null;
            try {
                // Enum.Parse is case-sensitive here. "row13" gives 12 and returns Rows[12], while
                // "Row13" throws ArgumentException. Digit strings are also accepted: "12" parses
                // to value 12 and reaches the same row. Leading and trailing spaces are ignored.
                retVal = Rows[(int)System.Enum.Parse(typeof(rowIds), in_RowString)];
            }
            catch (System.ArgumentException) {
                // The catch takes ArgumentException and its subclasses. A null name throws
                // ArgumentNullException, which is caught and logs a message starting with " is not
                // a member". A digit string outside 0 to 209, such as "300", parses to 300.
                // Rows[300] then throws ArgumentOutOfRangeException, which is caught and logs the
                // same message text.
                UnityEngine.Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
            }
            // Returns null whenever the catch ran. Otherwise it returns the shared row object
            // stored in Rows.
            return retVal;
        }
        
        /// <summary>
        /// in_RowID must lie in 0 to 209, which is row1 to row210, the index range the constructor
        /// fills. A value cast from an integer outside that range does not name a row in this
        /// table.
        /// </summary>
        public IGoogle2uRow GetGenRow(rowIds in_RowID)
        {
            // Starts as null, which is the value returned whenever the assignment below does not
            // complete.
            IGoogle2uRow retVal = null;
            try {
                // Takes the enum value as the index. For example, rowIds.row5 gives 4 and returns
                // the fifth row added. DialogueDataRow is a reference type, so the returned object
                // is the one held in the list.
                retVal = Rows[(int)in_RowID];
            }
            catch (KeyNotFoundException e) {
                UnityEngine.Debug.LogError(in_RowID + " not found: " + e.Message);
            }
            return retVal;
        }
        
        /// <summary>
        /// Resolves the row the same way as the enum overload of GetGenRow. It returns
        /// DialogueDataRow directly, so callers can use the row's own members without casting from
        /// IGoogle2uRow.
        /// </summary>
        public DialogueDataRow GetRow(rowIds in_RowID)
        {
            DialogueDataRow retVal = null;
            try {
                // rowIds.row210 has the value 209 and returns the last row added, the one keyed
                // "WallLamp_1". The index range and preconditions are the same as in the GetGenRow
                // enum overload.
                retVal = Rows[(int)in_RowID];
            }
            catch (KeyNotFoundException e) {
                UnityEngine.Debug.LogError(in_RowID + " not found: " + e.Message);
            }
            return retVal;
        }
        
        /// <summary>
        /// Returns the same row as GetGenRow(string) for the same input, typed as DialogueDataRow.
        /// Both its failure handling and its null return on failure are the same as in that
        /// overload.
        /// </summary>
        public DialogueDataRow GetRow(string in_RowString) {
            DialogueDataRow retVal = null;
            try {
                // Enum.Parse also accepts comma-separated names and combines their values with
                // bitwise OR. For example, "row2, row3" gives 1 | 2 = 3 and returns Rows[3], the
                // row keyed "row4". An empty or blank string throws ArgumentException and is
                // handled by the catch below.
                retVal = Rows[(int)System.Enum.Parse(typeof(rowIds), in_RowString)];
            }
            catch (System.ArgumentException) {
                // In the logged message the input is joined by concatenation, so a null name
                // leaves the text starting with a space.
                UnityEngine.Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
            }
            // Callers get null after any caught failure. Otherwise they get the shared row object
            // from Rows, not a copy.
            return retVal;
        }
        
        /// <summary>
        /// The class is private and nested, so only DialogueData can reach it. Being nested, it can
        /// also call DialogueData's private constructor, which no other type can.
        /// </summary>
        private class NestedDialogueData {
            
            /// <summary>
            /// Static readonly means the field is assigned once, during this class's type
            /// initialization, and cannot be replaced afterwards. The single DialogueData instance
            /// is built here, and the constructor call fills Rows before any caller can read
            /// Instance.
            /// </summary>
            internal static readonly DialogueData instance = new DialogueData();
        }
    }
}
