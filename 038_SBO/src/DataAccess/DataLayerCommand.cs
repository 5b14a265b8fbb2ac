/*
 * Holds a SQL text plus an ordered list of typed parameters for an IDataLayerProvider to run. Each
 * AddParameter overload tags the value with its DataLayerCommandParameterType, so the provider can
 * unbox it to the right type.
 */
using System.Collections.Generic;

namespace SBO.DataAccess
{
    public class DataLayerCommand : IDataLayerCommand
    {
        public DataLayerCommand(string commandText)
        {
            CommandText = commandText;
            Parameters = new List<IDataLayerCommandParameter>();
        }

        public void AddParameter(string parameterName, string value, int size = 254)
        {
            // Strings default to a size of 254; the other overloads pass -1 as their size.
            Parameters.Add(new DataLayerCommandParameter(parameterName, value, size, DataLayerCommandParameterType.String));
        }

        public void AddParameter(string parameterName, int value)
        {
            Parameters.Add(new DataLayerCommandParameter(parameterName, value, -1, DataLayerCommandParameterType.Integer));
        }

        public void AddParameter(string parameterName, double value)
        {
            Parameters.Add(new DataLayerCommandParameter(parameterName, value, -1, DataLayerCommandParameterType.Double));
        }

        public void AddParameter(string parameterName, System.DateTime value)
        {
            Parameters.Add(new DataLayerCommandParameter(parameterName, value, -1, DataLayerCommandParameterType.DateTime));
        }

        public string CommandText { get; set; }

        /// <summary>
        /// Settable, so assigning a new list replaces every parameter added so far.
        /// </summary>
        public List<IDataLayerCommandParameter> Parameters { get; set; }
    }
}
