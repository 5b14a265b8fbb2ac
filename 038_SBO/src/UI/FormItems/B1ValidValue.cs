/*
 * Wraps one ValidValue and exposes its value as raw text, as an integer, and its description. Each
 * read goes straight to the wrapped object.
 */
using System;
using System.Globalization;
using SAPbouiCOM;

namespace SBO.UI.FormItems
{
    public class B1ValidValue
    {
        public ValidValue InnerValidValue { get; set; }

        public B1ValidValue(ValidValue innerValidValue)
        {
            InnerValidValue = innerValidValue;
        }

        public string Value
        {
            get { return InnerValidValue.Value; }
        }

        public int ValueAsInteger
        {
            // Parsed with the invariant culture, so "42" gives 42. Non-numeric text throws
            // FormatException, and null gives 0.
            get { return Convert.ToInt32(InnerValidValue.Value, CultureInfo.InvariantCulture); }
        }

        public string ValueAsString
        {
            get { return InnerValidValue.Value; }
        }

        public string Description
        {
            get { return InnerValidValue.Description; }
        }
    }
}
