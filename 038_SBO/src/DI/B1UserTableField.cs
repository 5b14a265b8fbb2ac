/*
 * Wraps a DI API field and converts its untyped Value to and from string, date, time, integer,
 * double and Y/N flag forms, while passing the field's metadata straight through. Every typed
 * property reads and writes the same InnerField.Value, so the typed views are only different
 * conversions of one stored value, and writing through one is seen by all the others.
 */
using System;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;
using SAPbobsCOM;
using SBO.Businesslogic;

namespace SBO.DI
{
    public class B1UserTableField
    {
        public B1UserTableField(Field field)
        {
            InnerField = field;
        }
        
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
        ~B1UserTableField()
        {
            InnerField = null;
            GC.Collect();
        }

        public Field InnerField { get; private set; }

        public string DefaultValue
        {
            get { return InnerField.DefaultValue; }
        }

        public string ValueAsString
        {
            // The getter goes through Value and ToString, while the setter writes the string
            // directly, so the field itself decides how a string is turned into its own type.
            get { return Value.ToString(); }
            set { InnerField.Value = value; }
        }

        public B1Time ValueAsB1Time
        {
            get
            {
                var dateTime = Convert.ToDateTime(InnerField.Value);
                return new B1Time(dateTime);
            }
            set { InnerField.Value = value.GetAsDateTime(); }
        }

        public DateTime ValueAsDateTime
        {
            get { return Convert.ToDateTime(InnerField.Value); }
            set { InnerField.Value = value; }
        }

        public DateTime ValueAsDateTimeEx
        {
            get
            {
                DateTime ret = Convert.ToDateTime(InnerField.Value);

                // The one fixed date compared here is reported as DateTime.MinValue; every other
                // date passes through unchanged, and the setter writes whatever it is given.
                return ret == new DateTime(1899, 12, 30) ? DateTime.MinValue : ret;
            }
            set { InnerField.Value = value; }
        }

        public int ValueAsInteger
        {
            // Invariant culture fixes how a string value is parsed, independent of the thread's
            // culture; Convert.ToInt32 does not round text such as "1.5" but throws
            // FormatException.
            get { return Convert.ToInt32(InnerField.Value, CultureInfo.InvariantCulture); }
            set { InnerField.Value = value; }
        }

        public double ValueAsDouble
        {
            // With invariant culture a string "1.5" reads as 1.5 even when the current culture
            // uses a comma as decimal separator.
            get { return Convert.ToDouble(InnerField.Value, CultureInfo.InvariantCulture); }
            set { InnerField.Value = value; }
        }

        public bool ValueAsBool
        {
            get
            {
                // Only the exact uppercase "Y" counts as true; "y", "N" or any other text reads as
                // false, and the setter writes only "Y" or "N".
                var val = InnerField.Value.ToString();
                return val == "Y";
            }
            set { InnerField.Value = value ? "Y" : "N"; }
        }

        public string LinkedTable
        {
            get { return InnerField.LinkedTable; }
        }

        public BoYesNoEnum Mandatory
        {
            get { return InnerField.Mandatory; }
        }

        public ValidValues ValidValues
        {
            get { return InnerField.ValidValues; }
        }

        public string Description
        {
            get { return InnerField.Description; }
        }

        public int Size
        {
            get { return InnerField.Size; }
        }

        public object Value
        {
            get { return InnerField.Value; }
            set { InnerField.Value = value; }
        }
    }
}
