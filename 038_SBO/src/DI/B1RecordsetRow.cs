#region

using System;
using SAPbobsCOM;
using SBO.Businesslogic;

#endregion

namespace SBO.DI
{
    /// <summary>
    ///     Helper class to loop throug a <see cref="B1Recordset" />
    /// </summary>
    /// 
    public class B1RecordsetRow
    {
        /// <summary>
        /// Every getter reads the recordset's current position when it is called, not when this row
        /// was created. Read values during the loop step that produced the row.
        /// </summary>
        private readonly B1Recordset _recordset;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="B1RecordsetRow"/> class.
        /// </summary>
        /// <param name="recordset">The recordset.</param>
        internal B1RecordsetRow(B1Recordset recordset)
        {
            _recordset = recordset;
        }

        /// <summary>
        ///     Gets the value as object.
        /// </summary>
        /// <param name="fieldName">
        ///     Name of the field to read the value from.
        /// </param>
        /// <returns>
        ///     The value as <see cref="Object" /> or
        ///     NULL if the field or its value could not be found.
        /// </returns>
        public object GetValueAsObject(string fieldName)
        {
            // Passes straight through. Null for a missing field or value comes from the recordset,
            // not from this class.
            return _recordset.GetValueAsObject(fieldName);
        }

        /// <summary>
        ///     Gets the value as string.
        /// </summary>
        /// <param name="fieldName">
        ///     Name of the field to read the value from.
        /// </param>
        /// <returns>
        ///     The value as <see cref="String" /> or
        ///     NULL if the field or its value could not be found.
        /// </returns>
        public string GetValueAsString(string fieldName)
        {
            return _recordset.GetValueAsString(fieldName);
        }

        /// <summary>
        ///     Gets the value as integer.
        /// </summary>
        /// <param name="fieldName">
        ///     Name of the field to read the value from.
        /// </param>
        /// <returns>
        ///     The value as <see cref="int" /> or 0 if the field or its value
        ///     could not be found.
        /// </returns>
        public int GetValueAsInteger(string fieldName)
        {
            // Gives 0 both for a missing value and for a real zero, so a zero alone cannot tell
            // the two apart.
            return _recordset.GetValueAsInteger(fieldName);
        }

        /// <summary>
        ///     Gets the value as double.
        /// </summary>
        /// <param name="fieldName">
        ///     Name of the field to read the value from.
        /// </param>
        /// <returns>
        ///     The value as <see cref="double" /> or 0.0d if the field or its value could not be found.
        /// </returns>
        public double GetValueAsDouble(string fieldName)
        {
            return _recordset.GetValueAsDouble(fieldName);
        }

        /// <summary>
        ///     Gets the value as date time.
        /// </summary>
        /// <param name="fieldName">
        ///     Name of the field to read the value from.
        /// </param>
        /// <returns>
        ///     The value as <see cref="DateTime" /> or
        ///     <see cref="DateTime.MinValue" /> if the field or its value could
        ///     not be found.
        /// </returns>
        public DateTime GetValueAsDateTimeEx(string fieldName)
        {
            // Check against DateTime.MinValue to find missing values before using the date in
            // calculations.
            return _recordset.GetValueAsDateTimeEx(fieldName);
        }

        /// <summary>
        ///     Gets the value as boolean.
        /// </summary>
        /// <param name="fieldName">
        ///     Name of the field to read the value from.
        /// </param>
        /// <returns>
        ///     The value as <see cref="bool" /> or false if the field or its value
        ///     could not be found.
        /// </returns>
        public bool GetValueAsBoolean(string fieldName)
        {
            // Gives false both for a missing value and for a stored false.
            return _recordset.GetValueAsBoolean(fieldName);
        }

        /// <summary>
        ///     Gets the column value as b1 _time for HHmm system.
        /// </summary>
        /// <param name="fieldName">
        ///     Name of the field to read the value from.
        /// </param>
        /// <returns>
        ///     <see cref="B1Time" /> .
        /// </returns>
        public B1Time GetValueAsB1Time(string fieldName)
        {
            return _recordset.GetValueAsB1Time(fieldName);
        }

        /// <summary>
        ///     Gets the SBO-Field at a given position.
        /// </summary>
        /// <value>
        ///     The <see cref="Field" />.
        /// </value>
        /// <param name="index">
        ///     Field index.
        /// </param>
        /// <returns>
        ///     The <see cref="Field" />.
        /// </returns>
        public Field this[int index]
        {
            // Gives the raw field of the current row. A field kept here follows the cursor in the
            // same way as the typed getters.
            get { return _recordset[index]; }
        }

        /// <summary>
        ///     Gets the SBO-Field at a given position.
        /// </summary>
        /// <value>
        ///     The <see cref="Field" />.
        /// </value>
        /// <param name="fieldName">
        ///     Name of the field.
        /// </param>
        /// <returns>
        ///     The <see cref="Field" />.
        /// </returns>
        public Field this[string fieldName]
        {
            // Looks up the field by name on the current row only.
            get { return _recordset[fieldName]; }
        }
    }
}
