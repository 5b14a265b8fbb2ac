using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SBO.DI
{
    /// <summary>
    /// SQL text with typed parameters, run through B1Recordset. The DI API runs plain SQL text
    /// only, so every parameter is declared in front of the text as a variable of its type and set
    /// to its value, the way the framework's own queries declare theirs
    /// ("DECLARE @cardCode AS NVARCHAR(15) SET @cardCode = N'...'"). The text refers to it by its
    /// name, e.g. "WHERE CardCode = @CardCode"; a string value has its quotes doubled, so it stays a
    /// value whatever it holds.
    /// </summary>
    public class B1RecordsetCommand
    {
        private readonly string _commandText;
        private readonly List<Parameter> _parameters = new List<Parameter>();

        public B1RecordsetCommand(string commandText)
        {
            _commandText = commandText;
        }

        public B1RecordsetCommand(StringBuilder commandText) : this(commandText.ToString())
        {
        }

        /// <summary>
        /// The value is declared as NVARCHAR(size), so a longer value is cut to size characters by
        /// the database.
        /// </summary>
        public void AddParameter(string parameterName, string value, int size = 254)
        {
            _parameters.Add(new Parameter(parameterName, value, size, B1RecordsetCommandParameterType.String));
        }

        public void AddParameter(string parameterName, int value)
        {
            _parameters.Add(new Parameter(parameterName, value, -1, B1RecordsetCommandParameterType.Integer));
        }

        public void AddParameter(string parameterName, double value)
        {
            _parameters.Add(new Parameter(parameterName, value, -1, B1RecordsetCommandParameterType.Double));
        }

        public void AddParameter(string parameterName, DateTime value)
        {
            _parameters.Add(new Parameter(parameterName, value, -1, B1RecordsetCommandParameterType.DateTime));
        }

        /// <summary>
        /// The declarations of the parameters, in the order they were added, followed by the
        /// command text.
        /// </summary>
        public StringBuilder GetSqlToExecute()
        {
            var sql = new StringBuilder();
            foreach (var parameter in _parameters)
            {
                sql.AppendFormat("DECLARE {0} AS {1} SET {0} = {2} ", parameter.Name, parameter.SqlType, parameter.SqlValue);
            }
            return sql.Append(_commandText);
        }

        public B1Recordset Execute()
        {
            return new B1Recordset(GetSqlToExecute());
        }

        /// <summary>
        /// The first column of the first row; no row gives an empty string.
        /// </summary>
        public string ExecuteAndGetStringValue()
        {
            return B1Recordset.GetStringValueFromSQL(GetSqlToExecute().ToString());
        }

        /// <summary>
        /// The first column of the first row; no row or an empty value gives 0.
        /// </summary>
        public int ExecuteAndGetIntegerValue()
        {
            return B1Recordset.GetIntegerValueFromSQL(GetSqlToExecute().ToString());
        }

        public double ExecuteAndGetDoubleValue()
        {
            return B1Recordset.GetDoubleValueFromSQL(GetSqlToExecute().ToString());
        }

        /// <summary>
        /// No row, an empty value or the DI API's empty date 1899-12-30 gives DateTime.MinValue.
        /// </summary>
        public DateTime ExecuteAndGetDateTimeValue()
        {
            return B1Recordset.GetDateTimeValueFromSQLEx(GetSqlToExecute().ToString());
        }

        private class Parameter
        {
            private readonly object _value;
            private readonly int _size;
            private readonly B1RecordsetCommandParameterType _type;

            public Parameter(string name, object value, int size, B1RecordsetCommandParameterType type)
            {
                Name = name;
                _value = value;
                _size = size;
                _type = type;
            }

            public string Name { get; private set; }

            public string SqlType
            {
                get
                {
                    switch (_type)
                    {
                        case B1RecordsetCommandParameterType.String:
                            return "NVARCHAR(" + _size + ")";
                        case B1RecordsetCommandParameterType.Integer:
                            return "INT";
                        case B1RecordsetCommandParameterType.Double:
                            return "NUMERIC(19,6)";
                        default:
                            return "DATETIME";
                    }
                }
            }

            /// <summary>
            /// The value as a literal: a string in N'' with its quotes doubled (null gives NULL),
            /// numbers with "." as decimal separator whatever the culture, a date as 'yyyyMMdd'
            /// (the time of day is dropped).
            /// </summary>
            public string SqlValue
            {
                get
                {
                    switch (_type)
                    {
                        case B1RecordsetCommandParameterType.String:
                            return _value == null ? "NULL" : "N'" + ((string)_value).Replace("'", "''") + "'";
                        case B1RecordsetCommandParameterType.Integer:
                            return ((int)_value).ToString(CultureInfo.InvariantCulture);
                        case B1RecordsetCommandParameterType.Double:
                            return ((double)_value).ToString("R", CultureInfo.InvariantCulture);
                        default:
                            return "'" + ((DateTime)_value).ToString("yyyyMMdd", CultureInfo.InvariantCulture) + "'";
                    }
                }
            }
        }
    }
}
