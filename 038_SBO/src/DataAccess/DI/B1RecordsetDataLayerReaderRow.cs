/*
 * Adapts a single recordset row to the data layer's row interface and forwards every value read to
 * the wrapped B1RecordsetRow, by column name or by index. Column types are translated from the
 * SDK's BoFieldTypes into DataLayerColumnType, using the same mapping in the name overload and the
 * index overload.
 */
namespace SBO.DataAccess.DI
{
    #region Using Directives

    using System;

    using global::SBO.DataAccess;
    using global::SBO.DI;

    using SAPbobsCOM;

    using IDataLayerReaderRow = SBO.DataAccess.IDataLayerReaderRow;

    #endregion Using Directives

    /// <summary>
    ///     Is used when calling IDataLayerReader
    /// </summary>
    internal class B1RecordsetDataLayerReaderRow : IDataLayerReaderRow
    {
        #region Fields

        private readonly global::SBO.DI.B1RecordsetRow _row;

        #endregion Fields

        #region Constructors and Destructors

        /// <summary>
        /// The row is not checked for null; every later call reads through it.
        /// </summary>
        public B1RecordsetDataLayerReaderRow(global::SBO.DI.B1RecordsetRow row)
        {
            _row = row;
        }

        #endregion Constructors and Destructors

        #region Public Methods and Operators

        public object GetValueAsObject(string uid)
        {
            return _row.GetValueAsObject(uid);
        }

        public string GetValueAsString(string uid)
        {
            return _row.GetValueAsString(uid);
        }

        public int GetValueAsInteger(string uid)
        {
            return _row.GetValueAsInteger(uid);
        }

        public double GetValueAsDouble(string uid)
        {
            return _row.GetValueAsDouble(uid);
        }

        /// <summary>
        /// Goes through the row's GetValueAsDateTimeEx, unlike the index overload, which calls the
        /// field's GetValueAsDateTime.
        /// </summary>
        public DateTime GetValueAsDateTime(string uid)
        {
            return _row.GetValueAsDateTimeEx(uid);
        }

        public bool GetValueAsBoolean(string uid)
        {
            return _row.GetValueAsBoolean(uid);
        }

        /// <summary>
        /// db_Date maps to DateTime, db_Float to Double and db_Numeric to Integer; any other type,
        /// such as db_Alpha or db_Memo, falls back to String. Keep this switch in step with the
        /// index overload below.
        /// </summary>
        public DataLayerColumnType GetColumnType(string uid)
        {
            BoFieldTypes columntype = _row[uid].Type;

            switch (columntype)
            {
                case BoFieldTypes.db_Date:
                    return DataLayerColumnType.DateTime;

                case BoFieldTypes.db_Float:
                    return DataLayerColumnType.Double;

                case BoFieldTypes.db_Numeric:
                    return DataLayerColumnType.Integer;

                default:
                    return DataLayerColumnType.String;
            }
        }

        /// <summary>
        /// The index overloads read through the field object at that position rather than through
        /// the row's own name-based getters.
        /// </summary>
        public string GetValueAsString(int index)
        {
            return _row[index].GetValueAsString();
        }

        public int GetValueAsInteger(int index)
        {
            return _row[index].GetValueAsInteger();
        }

        public double GetValueAsDouble(int index)
        {
            return _row[index].GetValueAsDouble();
        }

        public DateTime GetValueAsDateTime(int index)
        {
            return _row[index].GetValueAsDateTime();
        }

        public bool GetValueAsBoolean(int index)
        {
            return _row[index].GetValueAsBoolean();
        }

        public DataLayerColumnType GetColumnType(int index)
        {
            BoFieldTypes columntype = _row[index].Type;

            switch (columntype)
            {
                case BoFieldTypes.db_Date:
                    return DataLayerColumnType.DateTime;

                case BoFieldTypes.db_Float:
                    return DataLayerColumnType.Double;

                case BoFieldTypes.db_Numeric:
                    return DataLayerColumnType.Integer;

                default:
                    return DataLayerColumnType.String;
            }
        }

        public string GetColumnName(int index)
        {
            return _row[index].Name;
        }

        public string GetColumnName(string uid)
        {
            return _row[uid].Name;
        }

        #endregion Public Methods and Operators
    }
}
