/*
 * Holds one data-table cell value with its column ID and records which of five value kinds it
 * carries. Each constructor sets Type to match the value it stores, and each ValueAs accessor
 * casts the stored object back to one kind.
 */
using System;

namespace SBO.UI.FormItems
{
  public class B1DataTableColumn
  {
    public enum B1ColumnValueType
    {
      String = 1,
      Integer = 2,
      Double = 3,
      Bool = 4,
      Date = 5
    }

    public string Uid { get; private set; }
    /// <summary>
    /// Value has a private setter, so it is fixed at construction.
    /// </summary>
    private object Value { get; set; }
    /// <summary>
    /// Type has a public setter, but changing it does not convert Value.
    /// </summary>
    public B1ColumnValueType Type { get; set; }

    public B1DataTableColumn(string uid, string value)
    {
      Uid = uid;
      Value = value;
      Type = B1ColumnValueType.String;
    }

    public B1DataTableColumn(string uid, int value)
    {
      Uid = uid;
      Value = value;
      Type = B1ColumnValueType.Integer;
    }

    public B1DataTableColumn(string uid, double value)
    {
      Uid = uid;
      Value = value;
      Type = B1ColumnValueType.Double;
    }

    public B1DataTableColumn(string uid, bool value)
    {
      Uid = uid;
      Value = value;
      Type = B1ColumnValueType.Bool;
    }

    public B1DataTableColumn(string uid, DateTime value)
    {
      Uid = uid;
      Value = value;
      Type = B1ColumnValueType.Date;
    }

    public string ValueAsString
    {
      get
      {
        // The cast unboxes or converts exactly, so reading a column built from an int here throws
        // InvalidCastException.
        return (string)Value;
      }
    }

    public int ValueAsInteger
    {
      get
      {
        return (int)Value;
      }
    }

    public double ValueAsDouble
    {
      get
      {
        // An int column read as double also throws, since a boxed int cannot be unboxed straight
        // to double.
        return (double)Value;
      }
    }

    public bool ValueAsBoolean
    {
      get
      {
        return (bool)Value;
      }
    }

    public DateTime ValueAsDate
    {
      get
      {
        return (DateTime)Value;
      }
    }
  }
}
