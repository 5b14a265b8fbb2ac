/*
 * Implements IDataLayerProvider on top of B1Recordset, so callers can query through the data-layer
 * interface. Each operation comes in two forms: a raw SQL string goes straight to a static
 * B1Recordset helper, while an IDataLayerCommand is first turned into a B1RecordsetCommand with
 * the same text and typed parameters, then executed. Reader and record results wrap the resulting
 * B1Recordset. The ObjectGenerator methods pass through to B1Recordset.ObjectGenerator<T>.
 */
using System;
using System.Collections.Generic;
using SBO.DI;

namespace SBO.DataAccess.DI
{
    public class B1RecordsetDataLayerProvider : IDataLayerProvider
    {
        public int CommandTimeout { get; set; }

        public int GetValueAsInteger(string commandText)
        {
            return B1Recordset.GetIntegerValueFromSQL(commandText);
        }

        public int GetValueAsInteger(IDataLayerCommand command)
        {
            return ConvertDataLayerCommandToB1RecordsetCommand(command).ExecuteAndGetIntegerValue();
        }

        public double GetValueAsDouble(string commandText)
        {
            return B1Recordset.GetDoubleValueFromSQL(commandText);
        }

        public double GetValueAsDouble(IDataLayerCommand command)
        {
            return ConvertDataLayerCommandToB1RecordsetCommand(command).ExecuteAndGetDoubleValue();
        }

        public string GetValueAsString(string commandText)
        {
            return B1Recordset.GetStringValueFromSQL(commandText);
        }

        public string GetValueAsString(IDataLayerCommand command)
        {
            return ConvertDataLayerCommandToB1RecordsetCommand(command).ExecuteAndGetStringValue();
        }

        public DateTime GetValueAsDateTime(string commandText)
        {
            return B1Recordset.GetDateTimeValueFromSQLEx(commandText);
        }

        public DateTime GetValueAsDateTime(IDataLayerCommand command)
        {
            return ConvertDataLayerCommandToB1RecordsetCommand(command).ExecuteAndGetDateTimeValue();
        }

        /// <summary>
        /// Booleans are stored as "Y"/"N" text: "Y" or "y" gives true, anything else false.
        /// </summary>
        public bool GetValueAsBoolean(string commandText)
        {
            return B1Recordset.GetStringValueFromSQL(commandText).ToUpperInvariant() == "Y";
        }

        public bool GetValueAsBoolean(IDataLayerCommand command)
        {
            return ConvertDataLayerCommandToB1RecordsetCommand(command).ExecuteAndGetStringValue().ToUpperInvariant() == "Y";
        }

        public void ExecuteCommand(string commandText)
        {
            B1Recordset.DoQuery(commandText);
        }

        public void ExecuteCommand(IDataLayerCommand command)
        {
            ConvertDataLayerCommandToB1RecordsetCommand(command).Execute();
        }

        public IDataLayerReader GetRecords(string commandText)
        {
            return new B1RecordsetDataLayerReader(new B1Recordset(commandText));
        }

        public IDataLayerReader GetRecords(IDataLayerCommand command)
        {
            return new B1RecordsetDataLayerReader(ConvertDataLayerCommandToB1RecordsetCommand(command).Execute());
        }

        /// <summary>
        /// These three return built objects of T through B1Recordset.ObjectGenerator&lt;T&gt;; the
        /// whereCondition and commandText strings pass through unchanged.
        /// </summary>
        public List<T> ObjectGeneratorGetRecords<T>() where T : IB1Object, new()
        {
            return B1Recordset.ObjectGenerator<T>.GetRecords();
        }

        public List<T> ObjectGeneratorGetRecords<T>(string whereCondition) where T : IB1Object, new()
        {
            return B1Recordset.ObjectGenerator<T>.GetRecords(whereCondition);
        }

        public List<T> ObjectGeneratorGetRecordsFromQuery<T>(string commandText) where T : IB1Object, new()
        {
            return B1Recordset.ObjectGenerator<T>.GetRecordsFromQuery(commandText);
        }

        /// <summary>
        /// Builds the same kind of recordset as GetRecords but wraps it as a single record,
        /// B1RecordsetDataLayerRecord.
        /// </summary>
        public IDataLayerRecord GetRecord(string commandText)
        {
            var b1RecordSetRecord = new B1Recordset(commandText);
            return new B1RecordsetDataLayerRecord(b1RecordSetRecord);
        }

        public IDataLayerRecord GetRecord(IDataLayerCommand command)
        {
            var b1RecordSetRecord = ConvertDataLayerCommandToB1RecordsetCommand(command).Execute();
            return new B1RecordsetDataLayerRecord(b1RecordSetRecord);
        }

        /// <summary>
        /// Copies the command text, then each parameter in list order, choosing the AddParameter
        /// overload from ParameterType and unboxing Value to match. A parameter tagged Integer
        /// whose Value holds a double fails with InvalidCastException, since unboxing needs the
        /// exact type.
        /// </summary>
        private static B1RecordsetCommand ConvertDataLayerCommandToB1RecordsetCommand(IDataLayerCommand command)
        {
            var b1RecordsetCommand = new B1RecordsetCommand(command.CommandText);
            foreach (var parameter in command.Parameters)
            {
                switch (parameter.ParameterType)
                {
                    case DataLayerCommandParameterType.String:
                        b1RecordsetCommand.AddParameter(parameter.Name, (string)parameter.Value);
                        break;
                    case DataLayerCommandParameterType.Integer:
                        b1RecordsetCommand.AddParameter(parameter.Name, (int)parameter.Value);
                        break;
                    case DataLayerCommandParameterType.Double:
                        b1RecordsetCommand.AddParameter(parameter.Name, (double)parameter.Value);
                        break;
                    case DataLayerCommandParameterType.DateTime:
                        b1RecordsetCommand.AddParameter(parameter.Name, (DateTime)parameter.Value);
                        break;
                    default:
                        // A ParameterType outside the four handled values stops conversion before
                        // anything runs.
                        throw new ArgumentOutOfRangeException();
                }
            }

            return b1RecordsetCommand;
        }
    }
}
