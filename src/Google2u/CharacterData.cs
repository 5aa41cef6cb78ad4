/*
 * Builds a fixed in-memory table of seventeen character rows, each holding an integer ID, a
 * trimmed name and an integer patience value, and shares it through one lazily created instance.
 * Each row is built from strings that are parsed with the invariant culture, and any parse failure
 * is logged. Lookups turn a row identifier, given as an enum value or its name, into a position in
 * Rows. The rowIds enum, rowNames and the Add calls in the constructor must therefore stay in the
 * same order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Google2u
{
    [System.SerializableAttribute()]
    public class CharacterDataRow : IGoogle2uRow
    {
        public int _ID;
        public string _Name;
        public int _Patience;
        /// <summary>
        /// Every value arrives as a string. __Name must be non-null because Trim is called on it.
        /// </summary>
        public CharacterDataRow (string __STRING_ID, string __ID, string __Name, string __Patience)
        {
            int asInt;

            //ID
            if(Int32.TryParse(__ID, NumberStyles.Any, CultureInfo.InvariantCulture, out asInt))
            {
                _ID = asInt;
            }
            else
            {
                Debug.LogError("Failed To Convert _ID string: " + __ID  + " to int");
            }

            //Name
            _Name = __Name.Trim();

            //Patience
            if(Int32.TryParse(__Patience, NumberStyles.Any, CultureInfo.InvariantCulture, out asInt))
            {
                _Patience = asInt;
            }
            else
            {
                Debug.LogError("Failed To Convert _Patience string: " + __Patience  + " to int");
            }
        }

        /// <summary>
        /// The count here must match the cases in GetStringDataByIndex, which are indices 0 to 2.
        /// </summary>
        public int Length
        {
            get { return 3; }
        }
        public string this[int i]
        {
            get { return GetStringDataByIndex(i); }
        }

        public string GetStringDataByIndex(int index)
        {
            var data = string.Empty;
            // Index 0 is ID, 1 is Name and 2 is Patience. Any other index falls through and
            // returns an empty string.
            switch (index)
            {
                case 0:
                    data = _ID.ToString();
                    break;
                case 1:
                    data = _Name.ToString();
                    break;
                case 2:
                    data = _Patience.ToString();
                    break;
            }
            return data;
        }

        public string GetStringData(string colID)
        {
            var data = string.Empty;
            // Column names are matched case-sensitively, so "id" or an unknown name returns an
            // empty string.
            switch(colID)
            {
                case "ID":
                    data = _ID.ToString();
                    break;
                case "Name":
                    data = _Name.ToString();
                    break;
                case "Patience":
                    data = _Patience.ToString();
                    break;
            }
            return data;
        }

        /// <summary>
        /// For the first row this gives "{ID : 1} {Name : Little Boy} {Patience : 17} ", which ends
        /// with a trailing space.
        /// </summary>
        public override string ToString()
        {
            var data = string.Empty;
            data += "{ID : " + _ID.ToString() +"} ";
            data += "{Name : " + _Name.ToString() +"} ";
            data += "{Patience : " + _Patience.ToString() +"} ";
            return data;
        }
    }

    public sealed class CharacterData : IGoogle2uDB
    {
        /// <summary>
        /// Listed in the same order as the rowIds members and the rows added in the constructor.
        /// </summary>
        public string[] rowNames = new string[] { "cust1","cust2","cust3","cust4","cust5","cust6","cust7","cust8","cust9","cust10","cust11","cust12","cust13","cust14","cust15","cust16","cust17" };
        public List<CharacterDataRow> Rows = new List<CharacterDataRow>();

        public enum rowIds
        {
            cust1,cust2,cust3,cust4,cust5,cust6,cust7,cust8,cust9,cust10,cust11,cust12,cust13,cust14,cust15,cust16,cust17,
        }

        /// <summary>
        /// Rows are stored by position, not by _ID. For example, cust13 sits at index 12 but has
        /// _ID 20.
        /// </summary>
        private CharacterData() 
        {
                Rows.Add(new CharacterDataRow("cust1", "1" , "Little Boy" , "17"));
                Rows.Add(new CharacterDataRow("cust2", "2" , "Actor" , "19"));
                Rows.Add(new CharacterDataRow("cust3", "3" , "Business Woman" , "20"));
                Rows.Add(new CharacterDataRow("cust4", "4" , "Business Man" , "21"));
                Rows.Add(new CharacterDataRow("cust5", "5" , "Grandma" , "18"));
                Rows.Add(new CharacterDataRow("cust6", "6" , "Scientist" , "18"));
                Rows.Add(new CharacterDataRow("cust7", "7" , "Little Girl" , "17"));
                Rows.Add(new CharacterDataRow("cust8", "8" , "African American" , "22"));
                Rows.Add(new CharacterDataRow("cust9", "9" , "Rich Woman" , "23"));
                Rows.Add(new CharacterDataRow("cust10", "10" , "Rich Man" , "24"));
                Rows.Add(new CharacterDataRow("cust11", "11" , "Korean" , "25"));
                Rows.Add(new CharacterDataRow("cust12", "12" , "Sportsman" , "20"));
                Rows.Add(new CharacterDataRow("cust13", "20" , "Attorney" , "17"));
                Rows.Add(new CharacterDataRow("cust14", "21" , "Famous Model" , "14"));
                Rows.Add(new CharacterDataRow("cust15", "22" , "Mayor" , "15"));
                Rows.Add(new CharacterDataRow("cust16", "23" , "Novelist" , "18"));
                Rows.Add(new CharacterDataRow("cust17", "24" , "Rich Prince" , "19"));
        }

        /// <summary>
        /// The static constructor runs the first time instance is touched, so the table is built
        /// once, on the first read of Instance, and the runtime makes that creation thread-safe.
        /// </summary>
        class NestedCharacterData
        {
            internal static readonly CharacterData instance;

            static NestedCharacterData()
            {
                instance = new CharacterData();
            }
        }

        public static CharacterData Instance
        {
            get
            {
                return NestedCharacterData.instance;
            }
        }

        public IGoogle2uRow GetGenRow(string in_RowString)
        {
            IGoogle2uRow retRow = null;
            try
            {
                // Enum.Parse is case-sensitive and also accepts a numeric string such as "3",
                // which then serves as the index directly. A null string raises
                // ArgumentNullException, which is caught here because it is a kind of
                // ArgumentException.
                retRow = Rows[(int)Enum.Parse(typeof( rowIds ), in_RowString)];
            }
            catch (ArgumentException)
            {
                Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
            }

            return retRow;
        }

        public IGoogle2uRow GetGenRow(rowIds in_RowID)
        {
            IGoogle2uRow retRow = null;
            try
            {
                // The enum value converts straight to a list index, so cust1 maps to Rows[0].
                retRow = Rows[(int)in_RowID];
            }
            catch (KeyNotFoundException ex)
            {
                Debug.LogError(in_RowID + " not found: " + ex.Message);
            }
            return retRow;
        }

        public CharacterDataRow GetRow(rowIds in_RowID)
        {
            CharacterDataRow retRow = null;
            try
            {
                // Works the same way as GetGenRow(rowIds) but returns the concrete row type, so
                // callers can read its fields without a cast.
                retRow = Rows[(int)in_RowID];
            }
            catch (KeyNotFoundException ex)
            {
                Debug.LogError(in_RowID + " not found: " + ex.Message);
            }
            return retRow;
        }

        public CharacterDataRow GetRow(string in_RowString)
        {
            CharacterDataRow retRow = null;
            try
            {
                // Works the same way as GetGenRow(string) but returns the concrete row type.
                retRow = Rows[(int)Enum.Parse(typeof(rowIds), in_RowString)];
            }
            catch (ArgumentException)
            {
                Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
            }

            return retRow;
        }
    }
}
