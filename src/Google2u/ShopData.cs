/*
 * Defines the shop catalogue: ShopDataRow turns one row of text cells into typed fields, and
 * ShopData builds 25 such rows once and serves them through a singleton. All parsing happens in
 * the row constructor. A numeric or boolean cell that fails to parse is logged, and its field
 * keeps its default value, because TryParse does not throw. After construction, a row's columns
 * are read back as strings by position or name, and ShopData finds a row by its name or rowIds
 * value, which maps straight to a list position.
 */
using System; // Enum.Parse
using System.Collections.Generic;
using UnityEngine;
namespace Google2u{
/// <summary>
/// One shop entry with 19 typed public columns, all filled in the constructor below.
/// </summary>
[Serializable]
public class ShopDataRow: IGoogle2uRow
{
	/// <summary>
	/// Takes each cell as raw text in column order after the row name. Text columns are trimmed,
	/// list columns are split on '|', SpritePosition is split on ',', and number and boolean
	/// columns are parsed.
	/// </summary>
	public ShopDataRow(
		string __STRING_ID,
		string __Id , 		 string __Name , 		 string __Price , 		 string __Items , 		 string __RibbonSprite , 		 string __RibbonText , 		 string __SpritePosition , 		 string __RestockOffer , 		 string __Requirement , 		 string __ShowInShop , 		 string __NOAds , 		 string __Value , 		 string __Duration , 		 string __OneTimePurchase , 		 string __Type , 		 string __CustomSprite , 		 string __CashbackFrom , 		 string __VariantId , 		 string __ValueReference)
	{
		_Id = __Id.Trim();
		_Name = __Name.Trim();
		float __tempPrice;
		// Parses with the invariant culture, so "0.99" means 0.99 whatever the device locale.
		// NumberStyles.Any also admits signs, thousands separators and currency symbols. On
		// failure _Price stays 0.
		if(float.TryParse(__Price,System.Globalization.NumberStyles.Any,System.Globalization.CultureInfo.InvariantCulture,out __tempPrice )){
			_Price = __tempPrice;
		}else{
			Debug.LogError("Failed To Convert _Price string: "+__Price+ " to float");
		}
		_Items = new List<string>();
		// Splitting on '|' and dropping empty pieces gives an empty list for an empty cell, and
		// nine entries such as "3000 gem" and "15 hammer" for row7. Each piece is trimmed, but the
		// count and the item name stay together in one string.
		string[] __stringArr_Items = __Items.Split("|".ToCharArray() ,  System.StringSplitOptions.RemoveEmptyEntries);
		for(int i=0;i<__stringArr_Items.Length;i++){
			_Items.Add(__stringArr_Items[i].Trim());
		}
		_RibbonSprite = __RibbonSprite.Trim();
		_RibbonText = __RibbonText.Trim();
		// SpritePosition is written as "x,y", so "0,9.5" gives x = 0 and y = 9.5. A wrong part
		// count is logged before the two components are read.
		string[] __stringArr_SpritePosition = __SpritePosition.Split(",".ToCharArray() ,  System.StringSplitOptions.RemoveEmptyEntries);
		if(__stringArr_SpritePosition.Length != 2){
			Debug.LogError("Incorrect number of parameters for Vector2 in "+__SpritePosition);
		}
		float[] __temp_SpritePosition =new float[__stringArr_SpritePosition.Length];
		for(int i=0 ; i<2 ; i++){
			float __temp;
			// A component that fails to parse is logged and stays 0 in the temporary array, so the
			// vector is still assigned.
			if(float.TryParse(__stringArr_SpritePosition[i],System.Globalization.NumberStyles.Any,System.Globalization.CultureInfo.InvariantCulture,out __temp )){
				__temp_SpritePosition[i] = __temp;
			}else{
				Debug.LogError("Error parsing "+__SpritePosition + " Component: "+__stringArr_SpritePosition[i]+" parameter " + i+" of variable _SpritePosition");
			}
		}
		// Vector2 is a struct held in a field, so its x and y can be set in place.
		_SpritePosition.x = __temp_SpritePosition[0];
		_SpritePosition.y = __temp_SpritePosition[1];
		int __tempRestockOffer;
		// NumberStyles.Any accepts a leading minus, so "-1" in the gem rows gives -1 and "1440" in
		// the starter packs gives 1440. A failed parse leaves 0.
		if(int.TryParse(__RestockOffer ,System.Globalization.NumberStyles.Any,System.Globalization.CultureInfo.InvariantCulture, out __tempRestockOffer)){
			_RestockOffer = __tempRestockOffer;
		}else{
			Debug.LogError("Failed To Convert _RestockOffer string: "+__RestockOffer+ " to int");
		}
		_Requirement = new List<string>();
		// Requirement entries keep their inner text: "game_level:>= 23|energy_count:= 0" becomes
		// two strings, "game_level:>= 23" and "energy_count:= 0", which are not parsed further
		// here.
		string[] __stringArr_Requirement = __Requirement.Split("|".ToCharArray() ,  System.StringSplitOptions.RemoveEmptyEntries);
		for(int i=0;i<__stringArr_Requirement.Length;i++){
			_Requirement.Add(__stringArr_Requirement[i].Trim());
		}
		bool __tempShowInShop;
		// bool.TryParse ignores case and surrounding whitespace, so the sheet's "TRUE" and "FALSE"
		// and the chest rows' lowercase "false" all parse. Any other text is logged and leaves
		// false.
		if(bool.TryParse(__ShowInShop,out __tempShowInShop )){
			_ShowInShop = __tempShowInShop;
		}else{
			Debug.LogError("Failed To Convert _ShowInShop string: "+__ShowInShop+ " to bool");
		}
		bool __tempNOAds;
		if(bool.TryParse(__NOAds,out __tempNOAds )){
			_NOAds = __tempNOAds;
		}else{
			Debug.LogError("Failed To Convert _NOAds string: "+__NOAds+ " to bool");
		}
		float __tempValue;
		// Uses the same invariant-culture parse as _Price, so "9.99" in the starter-pack rows
		// becomes 9.99. A failed parse leaves 0.
		if(float.TryParse(__Value,System.Globalization.NumberStyles.Any,System.Globalization.CultureInfo.InvariantCulture,out __tempValue )){
			_Value = __tempValue;
		}else{
			Debug.LogError("Failed To Convert _Value string: "+__Value+ " to float");
		}
		float __tempDuration;
		if(float.TryParse(__Duration,System.Globalization.NumberStyles.Any,System.Globalization.CultureInfo.InvariantCulture,out __tempDuration )){
			_Duration = __tempDuration;
		}else{
			Debug.LogError("Failed To Convert _Duration string: "+__Duration+ " to float");
		}
		bool __tempOneTimePurchase;
		if(bool.TryParse(__OneTimePurchase,out __tempOneTimePurchase )){
			_OneTimePurchase = __tempOneTimePurchase;
		}else{
			Debug.LogError("Failed To Convert _OneTimePurchase string: "+__OneTimePurchase+ " to bool");
		}
		_Type = __Type.Trim();
		_CustomSprite = __CustomSprite.Trim();
		_CashbackFrom = __CashbackFrom.Trim();
		_VariantId = new List<string>();
		// Split like _Items: "starter_pack_2|starter_pack_3" gives two ids, and an empty cell
		// gives an empty list.
		string[] __stringArr_VariantId = __VariantId.Split("|".ToCharArray() ,  System.StringSplitOptions.RemoveEmptyEntries);
		for(int i=0;i<__stringArr_VariantId.Length;i++){
			_VariantId.Add(__stringArr_VariantId[i].Trim());
		}
		_ValueReference = __ValueReference.Trim();
		}
		public string _Id;
		public string _Name;
		public float _Price;
		public List<string> _Items;
		public string _RibbonSprite;
		public string _RibbonText;
		public Vector2 _SpritePosition;
		public int _RestockOffer;
		public List<string> _Requirement;
		public bool _ShowInShop;
		public bool _NOAds;
		public float _Value;
		public float _Duration;
		public bool _OneTimePurchase;
		public string _Type;
		public string _CustomSprite;
		public string _CashbackFrom;
		public List<string> _VariantId;
		public string _ValueReference;
/// <summary>
/// Equals the number of columns and of the cases in GetStringDataByIndex (0 to 18), so a caller can
/// loop from 0 to Length - 1 over the indexer.
/// </summary>
public int Length { 
	get {
		return 19;
	}
}
/// <summary>
/// Positional read that delegates to GetStringDataByIndex.
/// </summary>
public string this[int i]{
	get
	{
		return GetStringDataByIndex(i);
	}
}
/// <summary>
/// Indices follow the constructor's column order, and any index outside 0 to 18 falls through the
/// switch to an empty string. Numbers become text through string concatenation, which formats with
/// the current culture, not the invariant one used for parsing.
/// </summary>
public string GetStringDataByIndex(int index)
{
	string retVal = string.Empty;
	switch(index){
			case 0: retVal = ""+ _Id;break;
			case 1: retVal = ""+ _Name;break;
			case 2: retVal = ""+ _Price;break;
			case 3: retVal = ""+ _Items;break;
			case 4: retVal = ""+ _RibbonSprite;break;
			case 5: retVal = ""+ _RibbonText;break;
			case 6: retVal = ""+ _SpritePosition;break;
			case 7: retVal = ""+ _RestockOffer;break;
			case 8: retVal = ""+ _Requirement;break;
			case 9: retVal = ""+ _ShowInShop;break;
			case 10: retVal = ""+ _NOAds;break;
			case 11: retVal = ""+ _Value;break;
			case 12: retVal = ""+ _Duration;break;
			case 13: retVal = ""+ _OneTimePurchase;break;
			case 14: retVal = ""+ _Type;break;
			case 15: retVal = ""+ _CustomSprite;break;
			case 16: retVal = ""+ _CashbackFrom;break;
			case 17: retVal = ""+ _VariantId;break;
			case 18: retVal = ""+ _ValueReference;break;
	}
	return retVal;
}
/// <summary>
/// Matches the column name exactly and case-sensitively, so an unknown name such as "price" returns
/// an empty string.
/// </summary>
public string GetStringData(string colID)
{
	string retVal = string.Empty;
	switch(colID){
			case "Id": retVal = ""+ _Id;break;
			case "Name": retVal = ""+ _Name;break;
			case "Price": retVal = ""+ _Price;break;
			case "Items": retVal = ""+ _Items;break;
			case "RibbonSprite": retVal = ""+ _RibbonSprite;break;
			case "RibbonText": retVal = ""+ _RibbonText;break;
			case "SpritePosition": retVal = ""+ _SpritePosition;break;
			case "RestockOffer": retVal = ""+ _RestockOffer;break;
			case "Requirement": retVal = ""+ _Requirement;break;
			case "ShowInShop": retVal = ""+ _ShowInShop;break;
			case "NOAds": retVal = ""+ _NOAds;break;
			case "Value": retVal = ""+ _Value;break;
			case "Duration": retVal = ""+ _Duration;break;
			case "OneTimePurchase": retVal = ""+ _OneTimePurchase;break;
			case "Type": retVal = ""+ _Type;break;
			case "CustomSprite": retVal = ""+ _CustomSprite;break;
			case "CashbackFrom": retVal = ""+ _CashbackFrom;break;
			case "VariantId": retVal = ""+ _VariantId;break;
			case "ValueReference": retVal = ""+ _ValueReference;break;
	}
	return retVal;
}
/// <summary>
/// Builds one line of "{Column : value} " pairs in column order, each followed by a space, for
/// example "{Id : xs_gems} {Name : A pinch of gems} ...".
/// </summary>
public override string ToString(){
	string retVal = string.Empty;
			retVal+="{Id : "+_Id+"} ";
			retVal+="{Name : "+_Name+"} ";
			retVal+="{Price : "+_Price+"} ";
			retVal+="{Items : "+_Items+"} ";
			retVal+="{RibbonSprite : "+_RibbonSprite+"} ";
			retVal+="{RibbonText : "+_RibbonText+"} ";
			retVal+="{SpritePosition : "+_SpritePosition+"} ";
			retVal+="{RestockOffer : "+_RestockOffer+"} ";
			retVal+="{Requirement : "+_Requirement+"} ";
			retVal+="{ShowInShop : "+_ShowInShop+"} ";
			retVal+="{NOAds : "+_NOAds+"} ";
			retVal+="{Value : "+_Value+"} ";
			retVal+="{Duration : "+_Duration+"} ";
			retVal+="{OneTimePurchase : "+_OneTimePurchase+"} ";
			retVal+="{Type : "+_Type+"} ";
			retVal+="{CustomSprite : "+_CustomSprite+"} ";
			retVal+="{CashbackFrom : "+_CashbackFrom+"} ";
			retVal+="{VariantId : "+_VariantId+"} ";
			retVal+="{ValueReference : "+_ValueReference+"} ";
	return retVal;
}
}// ShopDataRow
/// <summary>
/// Singleton table of the 25 shop rows. rowNames, rowIds and the order of Rows.Add must stay
/// aligned, because lookups use the enum value as the list index.
/// </summary>
public sealed class ShopData: IGoogle2uDB
{
	public string[] rowNames = {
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
	};
	/// <summary>
	/// row1 has value 0 and row25 has 24, matching the positions the constructor fills.
	/// </summary>
	public enum rowIds // declare an enumerated type
	{
		row1,
		row2,
		row3,
		row4,
		row5,
		row6,
		row7,
		row8,
		row9,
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
	}
	/// <summary>
	/// Holds the single ShopData; its static initializer runs the private constructor once, so Rows
	/// is filled before Instance returns it.
	/// </summary>
	private static class NestedShopData
	{
		internal static readonly ShopData instance = new ShopData();
	}
	public static ShopData Instance{
		get{ return NestedShopData.instance;}
	}

	public List<ShopDataRow>Rows = new List<ShopDataRow>();
	/// <summary>
	/// Rows are keyed by row name, not by Id: row12 and row13 share the Id "starter_pack" and
	/// differ only in Requirement, and both stay reachable through rowIds. Empty cells become empty
	/// strings or empty lists.
	/// </summary>
	private ShopData(){
		Rows.Add ( new ShopDataRow("row1", "xs_gems", "A pinch of gems", "0.99", "30 gem", "", "", "0,0", "-1", "", "TRUE", "FALSE", "0", "0", "FALSE", "Single", "", "", "", ""));
		Rows.Add ( new ShopDataRow("row2", "s_gems", "A pouch of gems", "4.99", "160 gem", "", "", "0,9.5", "-1", "", "TRUE", "FALSE", "0", "0", "FALSE", "Single", "", "", "", ""));
		Rows.Add ( new ShopDataRow("row3", "m_gems", "A bag of gems", "9.99", "330 gem", "", "", "0,3.5", "-1", "", "TRUE", "FALSE", "0", "0", "FALSE", "Single", "", "", "", ""));
		Rows.Add ( new ShopDataRow("row4", "l_gems", "A box of gems", "19.99", "680 gem", "", "", "0,3.5", "-1", "", "TRUE", "FALSE", "0", "0", "FALSE", "Single", "", "", "", ""));
		Rows.Add ( new ShopDataRow("row5", "xl_gems", "A cart of gems", "39.99", "1400 gem", "", "", "0,30", "-1", "", "TRUE", "FALSE", "0", "0", "FALSE", "Single", "", "", "", ""));
		Rows.Add ( new ShopDataRow("row6", "xxl_gems", "A crate of gems", "74.99", "3000 gem", "", "", "0,30", "-1", "", "TRUE", "FALSE", "0", "0", "FALSE", "Single", "", "", "", ""));
		Rows.Add ( new ShopDataRow("row7", "xl_bundle", "Superstar Designer", "99.99", "3000 gem|15 double_drill|15 double_bomb|15 double_battery|15 hammer|15 saw|15 scraper|15 shuffle|1440 infinite_life", "purple_ribbon", "BEST DEAL!", "0,150", "-1", "", "TRUE", "TRUE", "0", "0", "FALSE", "Bundle", "", "", "", ""));
		Rows.Add ( new ShopDataRow("row8", "l_bundle", "Famous Designer", "49.99", "1400 gem|6 double_drill|6 double_bomb|6 double_battery|6 hammer|6 saw|6 scraper|6 shuffle|720 infinite_life", "", "", "0,150", "-1", "", "TRUE", "TRUE", "0", "0", "FALSE", "Bundle", "", "", "", ""));
		Rows.Add ( new ShopDataRow("row9", "m_bundle", "Expert Designer", "29.99", "680 gem|3 double_drill|3 double_bomb|3 double_battery|2 hammer|2 saw|2 scraper|2 shuffle|360 infinite_life", "", "", "0,150", "-1", "", "TRUE", "FALSE", "0", "0", "FALSE", "Bundle", "", "", "", ""));
		Rows.Add ( new ShopDataRow("row10", "s_bundle", "Advanced Designer", "14.99", "330 gem|2 double_drill|2 double_bomb|2 double_battery|1 hammer|1 saw|1 scraper|180 infinite_life", "red_ribbon", "POPULAR!", "0,150", "-1", "", "TRUE", "FALSE", "0", "0", "FALSE", "Bundle", "", "", "", ""));
		Rows.Add ( new ShopDataRow("row11", "xs_bundle", "Beginner Designer", "6.99", "160 gem|1 double_drill|1 double_bomb|1 double_battery|1 hammer", "", "", "0,150", "-1", "", "TRUE", "FALSE", "0", "0", "FALSE", "Bundle", "", "", "", ""));
		Rows.Add ( new ShopDataRow("row12", "starter_pack", "Starter Pack", "1.99", "60 gem|1 double_drill|1 double_bomb|1 double_battery|1 hammer|60 infinite_life", "", "<size=\"84\">80%</size> OFF", "0,0", "1440", "game_level:>= 23|energy_count:= 0", "FALSE", "FALSE", "9.99", "1440", "TRUE", "SpecialOffer", "", "", "starter_pack_2|starter_pack_3", "m_gems"));
		Rows.Add ( new ShopDataRow("row13", "starter_pack", "Starter Pack", "1.99", "60 gem|1 double_drill|1 double_bomb|1 double_battery|1 hammer|60 infinite_life", "", "<size=\"84\">80%</size> OFF", "0,0", "1440", "game_level:= 20", "FALSE", "FALSE", "9.99", "1440", "TRUE", "SpecialOffer", "", "", "starter_pack_2|starter_pack_3", "m_gems"));
		Rows.Add ( new ShopDataRow("row14", "treasure_chest_1", "Treasure Chest 1", "2.99", "150 gem", "", "", "0,0", "0", "", "FALSE", "false", "0", "0", "TRUE", "Chest", "", "", "", ""));
		Rows.Add ( new ShopDataRow("row15", "treasure_chest_2", "Treasure Chest 2", "5.99", "300 gem", "", "", "0,0", "0", "", "FALSE", "false", "0", "0", "TRUE", "Chest", "", "", "", ""));
		Rows.Add ( new ShopDataRow("row16", "treasure_chest_3", "Treasure Chest 3", "8.99", "450 gem", "", "", "0,0", "0", "", "FALSE", "false", "0", "0", "TRUE", "Chest", "", "", "", ""));
		Rows.Add ( new ShopDataRow("row17", "treasure_chest_4", "Treasure Chest 4", "11.99", "600 gem", "", "", "0,0", "0", "", "FALSE", "false", "0", "0", "TRUE", "Chest", "", "", "", ""));
		Rows.Add ( new ShopDataRow("row18", "treasure_chest_5", "Treasure Chest 5", "14.99", "750 gem", "", "", "0,0", "0", "", "FALSE", "false", "0", "0", "TRUE", "Chest", "", "", "", ""));
		Rows.Add ( new ShopDataRow("row19", "m_gems_off1", "A Bag of Gems", "8.99", "330 gem", "sale_tag", "LIMITED OFFER!", "0,150", "0", "", "TRUE", "FALSE", "9.99", "1440", "FALSE", "CashbackPromo", "m_gems", "xs_gems", "", "m_gems"));
		Rows.Add ( new ShopDataRow("row20", "starter_pack_2", "Starter Pack", "3.99", "120 gem|3 double_drill|3 double_bomb|3 double_battery|3 hammer|120 infinite_life", "", "<size=\"84\">80%</size> OFF", "0,0", "1440", "game_level:= 20", "FALSE", "FALSE", "21.99", "1440", "TRUE", "VariantOffer", "starter_pack", "", "", "l_gems"));
		Rows.Add ( new ShopDataRow("row21", "weekend_deal_399", "Weekend Deal", "3.99", "3 double_drill|3 double_bomb|3 double_battery|3 hammer", "", "", "0,0", "0", "", "FALSE", "FALSE", "0", "0", "FALSE", "", "", "", "", ""));
		Rows.Add ( new ShopDataRow("row22", "weekend_deal_599", "Weekend Deal", "5.99", "4 double_drill|4 double_bomb|4 double_battery|4 hammer|4 saw|4 scraper", "", "", "0,0", "0", "", "FALSE", "FALSE", "0", "0", "FALSE", "", "", "", "", ""));
		Rows.Add ( new ShopDataRow("row23", "weekend_deal_799", "Weekend Deal", "7.99", "6 double_drill|6 double_bomb|6 double_battery|6 hammer|6 saw|6 scraper|6 shuffle", "", "", "0,0", "0", "", "FALSE", "FALSE", "0", "0", "FALSE", "", "", "", "", ""));
		Rows.Add ( new ShopDataRow("row24", "xl_gems_off5", "Cart of Gems", "34.99", "1400 gem", "sale_tag", "LIMITED OFFER!", "0,150", "0", "", "TRUE", "FALSE", "39.99", "1440", "FALSE", "CashbackPromo", "xl_gems", "s_gems", "", "xl_gems"));
		Rows.Add ( new ShopDataRow("row25", "starter_pack_3", "Starter Pack", "2.99", "90 gem|2 double_drill|2 double_bomb|2 double_battery|2 hammer|90 infinite_life", "", "<size=\"84\">80%</size> OFF", "0,0", "1440", "game_level:= 20", "FALSE", "FALSE", "14.99", "1440", "TRUE", "VariantOffer", "starter_pack", "", "", "s_bundle"));
	}
	
	public IGoogle2uRow GetGenRow (string in_RowString)
	{
		IGoogle2uRow retVal = null;
		try{
			// Parses the name to rowIds, so "row13" gives 12 and returns Rows[12]. Numeric text is
			// accepted too. An unknown name, null or a number past 24 ends in an
			// ArgumentException-derived error, which is logged, and the method returns null.
			retVal = Rows [(int)Enum.Parse (typeof(rowIds), in_RowString)];
		}catch(ArgumentException){
			Debug.LogError (in_RowString + " is not a member of the rowIds enumeration.");
		}

		return retVal;
	}
	/// <summary>
	/// Reads Rows at the enum's integer value and returns it as IGoogle2uRow.
	/// </summary>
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
	/// Same index read as GetGenRow(rowIds), but keeps the ShopDataRow type.
	/// </summary>
	public ShopDataRow GetRow (rowIds in_RowID) {
		ShopDataRow retVal = null;
		try {
			retVal = Rows[ (int)in_RowID ];
		}catch(KeyNotFoundException error){
			Debug.LogError( in_RowID + " not found: "+error.Message);
		}
		
		return retVal;
	}

	/// <summary>
	/// Typed form of the string lookup; parsing and error logging match GetGenRow(string).
	/// </summary>
	public ShopDataRow GetRow (string in_RowString) {
		ShopDataRow retVal = null;
		try{
			retVal = Rows [(int)Enum.Parse(typeof(rowIds), in_RowString)];
		}catch(ArgumentException){
			Debug.LogError (in_RowString + " is not a member of the rowIds enumeration.");
		}
		return retVal;
	}
}
}
