/*
 * Declares a database command as text plus a list of typed parameters. Parameters are added
 * through AddParameter overloads for string, int, double and DateTime, and each exposes its name,
 * value, size and DataLayerCommandParameterType.
 */
using System;
using System.Collections.Generic;

namespace SBO.DataAccess
{
    public interface IDataLayerCommand
    {
        /// <summary>
        /// A string parameter gets size 254 unless the caller passes another size; the int, double
        /// and DateTime overloads take no size.
        /// </summary>
        void AddParameter(string parameterName, string value, int size = 254);

        void AddParameter(string parameterName, int value);

        void AddParameter(string parameterName, double value);

        void AddParameter(string parameterName, DateTime value);

        string CommandText { get; set; }

        List<IDataLayerCommandParameter> Parameters { get; set; }
    }

    public interface IDataLayerCommandParameter
    {
        string Name
        {
            get;
        }

        object Value
        {
            get;
        }

        int Size
        {
            get;
        }

        DataLayerCommandParameterType ParameterType
        {
            get;
        }
    }

    public enum DataLayerCommandParameterType
    {
        String = 0,
        Integer = 1,
        Double = 2,
        DateTime = 3
    }
}
