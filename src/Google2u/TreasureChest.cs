/*
 * Holds a fixed table of five treasure chest rows, built once and shared through a lazily created
 * singleton. Lookups accept either a rowIds value or its name. The name is parsed to the enum, and
 * the enum's integer value is used as the index into Rows, so the enum order must match the order
 * rows are added. A name that cannot be parsed is logged and yields null.
 */
using Google2u;
using System.Collections.Generic;
using System;
using UnityEngine;
namespace Google2u
{
  public sealed class TreasureChest : IGoogle2uDB
  {
    public enum rowIds
    {
      row1,
      row2,
      row3,
      row4,
      row5,
    }
        /// <summary>
        /// Lists the rowIds names in the same order as the enum.
        /// </summary>
        public string[] rowNames = new string[] { "row1", "row2", "row3", "row4", "row5" };


        public System.Collections.Generic.List<TreasureChestRow> Rows = new System.Collections.Generic.List<TreasureChestRow>();


    /// <summary>
    /// Private, so the nested class is the only creator. Each row's first argument repeats the
    /// rowIds name at the same position, so row3 is added third and sits at index 2.
    /// </summary>
    TreasureChest()
    {
      Rows.Add( new  TreasureChestRow( "row1", "treasure_chest_1", "2.99", "150", "Your next chest will fit MORE gems!", "", "game_level:>= 25" ));
      Rows.Add( new  TreasureChestRow( "row2", "treasure_chest_2", "5.99", "300", "Your next chest will fit MORE gems!", "", "game_level:>= 25" ));
      Rows.Add( new  TreasureChestRow( "row3", "treasure_chest_3", "8.99", "450", "Your next chest will fit MORE gems!", "", "game_level:>= 25" ));
      Rows.Add( new  TreasureChestRow( "row4", "treasure_chest_4", "11.99", "600", "Your next chest will fit MORE gems!", "", "game_level:>= 25" ));
      Rows.Add( new  TreasureChestRow( "row5", "treasure_chest_5", "14.99", "750", "This is the final chest!", "", "game_level:>= 25" ));
    }

    public static TreasureChest Instance
    {
      get
      {
        return NestedTreasureChest.instance;
      }
    }

    // Nested class is necessary as instance must be created on first usage
    // and .NET guarantees thread safety for static initialization.
    class NestedTreasureChest
    {
      /// <summary>
      /// An explicit static constructor stops the type from being marked beforefieldinit, so the
      /// instance is created only when Instance is first read.
      /// </summary>
      static NestedTreasureChest() { }
      internal static readonly TreasureChest instance = new TreasureChest();
    }

    public IGoogle2uRow GetGenRow( string in_RowString )
    {
      IGoogle2uRow returnValue = null;
      try
      {
        // For example, "row3" parses to rowIds.row3, which is 2, giving the third row. An unknown
        // or wrongly cased name throws ArgumentException.
        returnValue = Rows[(int)System.Enum.Parse(typeof(rowIds), in_RowString)];
      }
      catch( System.ArgumentException )
      {
        Debug.LogError( in_RowString + " is not a member of the rowIds enumeration.");
      }

      return returnValue;
    }

    public IGoogle2uRow GetGenRow( rowIds in_RowID )
    {
      IGoogle2uRow returnValue = null;
      try
      {
        returnValue = Rows[(int)in_RowID];
      }
      catch( System.Collections.Generic.KeyNotFoundException e)
      {
        Debug.LogError( in_RowID + " not found: " + e.Message );
      }

      return returnValue;
    }	

    /// <summary>
    /// Casts the enum straight to a list index, without parsing.
    /// </summary>
    public TreasureChestRow GetRow( rowIds in_RowID )
    {
      TreasureChestRow returnValue = null;
      try
      {
        returnValue = Rows[(int)in_RowID];
      }
      catch( System.Collections.Generic.KeyNotFoundException e)
      {
        Debug.LogError( in_RowID + " not found: " + e.Message );
      }

      return returnValue;
    }	

    public TreasureChestRow GetRow( string in_RowString )
    {
      TreasureChestRow returnValue = null;
      try
      {
        returnValue = Rows[(int)System.Enum.Parse(typeof(rowIds), in_RowString)];
      }
      catch( System.ArgumentException )
      {
        Debug.LogError( in_RowString + " is not a member of the rowIds enumeration.");
      }

      return returnValue;
    }	
  }

}
