/*
 * Converts one treasure-chest row of text cells into typed fields and exposes them again as
 * strings, by position or by column name. Price is parsed as an invariant-culture float and Target
 * as an int; each logs and keeps 0 on failure. Requirement is split on '|' into trimmed entries,
 * with empty pieces dropped.
 */
using System; // Enum.Parse
using System.Collections.Generic;
using UnityEngine;
namespace Google2u{
[Serializable]
public class TreasureChestRow: IGoogle2uRow
{
	/// <summary>
	/// Expects the row name first, then the six cells in column order.
	/// </summary>
	public TreasureChestRow(
		string __STRING_ID,
		string __Id , 		 string __Price , 		 string __Target , 		 string __Description , 		 string __RibbonText , 		 string __Requirement)
	{
		_Id = __Id.Trim();
		float __tempPrice;
		if(float.TryParse(__Price,System.Globalization.NumberStyles.Any,System.Globalization.CultureInfo.InvariantCulture,out __tempPrice )){
			_Price = __tempPrice;
		}else{
			Debug.LogError("Failed To Convert _Price string: "+__Price+ " to float");
		}
		int __tempTarget;
		if(int.TryParse(__Target ,System.Globalization.NumberStyles.Any,System.Globalization.CultureInfo.InvariantCulture, out __tempTarget)){
			_Target = __tempTarget;
		}else{
			Debug.LogError("Failed To Convert _Target string: "+__Target+ " to int");
		}
		_Description = __Description.Trim();
		_RibbonText = __RibbonText.Trim();
		_Requirement = new List<string>();
		string[] __stringArr_Requirement = __Requirement.Split("|".ToCharArray() ,  System.StringSplitOptions.RemoveEmptyEntries);
		for(int i=0;i<__stringArr_Requirement.Length;i++){
			_Requirement.Add(__stringArr_Requirement[i].Trim());
		}
		}
		public string _Id;
		public float _Price;
		public int _Target;
		public string _Description;
		public string _RibbonText;
		public List<string> _Requirement;
/// <summary>
/// Matches the six cases in GetStringDataByIndex, so valid indices run from 0 to 5.
/// </summary>
public int Length { 
	get {
		return 6;
	}
}
public string this[int i]{
	get
	{
		return GetStringDataByIndex(i);
	}
}
/// <summary>
/// Any index outside 0 to 5 falls through to an empty string.
/// </summary>
public string GetStringDataByIndex(int index)
{
	string retVal = string.Empty;
	switch(index){
			case 0: retVal = ""+ _Id;break;
			case 1: retVal = ""+ _Price;break;
			case 2: retVal = ""+ _Target;break;
			case 3: retVal = ""+ _Description;break;
			case 4: retVal = ""+ _RibbonText;break;
			case 5: retVal = ""+ _Requirement;break;
	}
	return retVal;
}
/// <summary>
/// Column names are matched exactly, so an unknown name returns an empty string.
/// </summary>
public string GetStringData(string colID)
{
	string retVal = string.Empty;
	switch(colID){
			case "Id": retVal = ""+ _Id;break;
			case "Price": retVal = ""+ _Price;break;
			case "Target": retVal = ""+ _Target;break;
			case "Description": retVal = ""+ _Description;break;
			case "RibbonText": retVal = ""+ _RibbonText;break;
			case "Requirement": retVal = ""+ _Requirement;break;
	}
	return retVal;
}
/// <summary>
/// Uses the same "{Column : value} " layout as ShopDataRow, with a trailing space after each pair.
/// </summary>
public override string ToString(){
	string retVal = string.Empty;
			retVal+="{Id : "+_Id+"} ";
			retVal+="{Price : "+_Price+"} ";
			retVal+="{Target : "+_Target+"} ";
			retVal+="{Description : "+_Description+"} ";
			retVal+="{RibbonText : "+_RibbonText+"} ";
			retVal+="{Requirement : "+_Requirement+"} ";
	return retVal;
}
}// TreasureChestRow
}
