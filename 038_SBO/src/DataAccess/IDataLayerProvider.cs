/*
 * Declares the database-facing contract: a provider runs SQL given either as plain text or as an
 * IDataLayerCommand. It returns one typed scalar, nothing, one record, or a reader over many rows.
 * Reader rows read a column by name or by position, and both readers and single records are
 * released through Close. The generic methods build lists of IB1Object types, and CommandTimeout
 * is a readable and writable setting on the provider.
 */
using SBO.DI.BusinessObjectGenerators.Common;
using System;
using System.Collections.Generic;

namespace SBO.DataAccess
{
    // Interface for connection to database
    // Different databases requires different commands, implement this interface to create a new connection type
    public interface IDataLayerProvider
    {
        // Gets value as an integer 
#pragma warning disable 1591
        int GetValueAsInteger(string commandText);
        int GetValueAsInteger(IDataLayerCommand command);
        // Gets value as an double
        double GetValueAsDouble(string commandText);
        double GetValueAsDouble(IDataLayerCommand command);
        // Gets value as string
        string GetValueAsString(string commandText);
        string GetValueAsString(IDataLayerCommand command);

        DateTime GetValueAsDateTime(string commandText);
        DateTime GetValueAsDateTime(IDataLayerCommand command);

        bool GetValueAsBoolean(string commandText);
        bool GetValueAsBoolean(IDataLayerCommand command);

        // Execute command
        void ExecuteCommand(string commandText);
        void ExecuteCommand(IDataLayerCommand command);

        // Execute command and get all records
        IDataLayerReader GetRecords(string commandText);
        IDataLayerReader GetRecords(IDataLayerCommand command);

        // Used by object generator to get objects
        List<T> ObjectGeneratorGetRecords<T>() where T : IB1Object, new();
        /// <summary>
        /// The new() constraint lets an implementation construct each T through its parameterless
        /// constructor; the overloads differ in taking nothing, a where condition, or a whole query
        /// text.
        /// </summary>
        List<T> ObjectGeneratorGetRecords<T>(string whereCondition) where T : IB1Object, new();
        List<T> ObjectGeneratorGetRecordsFromQuery<T>(string commandText) where T : IB1Object, new();

        // Execute command and get one record
        IDataLayerRecord GetRecord(string commandText);
        /// <summary>
        /// The single-record result reports whether it found a row through HasRow, so callers can
        /// test that before reading values.
        /// </summary>
        IDataLayerRecord GetRecord(IDataLayerCommand command);
#pragma warning restore 1591

        int CommandTimeout { get; set; }
    }

    // Readonly version for row returned
    public interface IDataLayerReader
    {
        IEnumerable<IDataLayerReaderRow> Rows
        {
            get;
        }

        void Close();

        bool HasRows
        {
            get;
        }

        int ColumnCount
        {
            get;
        }

        string GetColumnName(int index);
    }

    public interface IDataLayerReaderRow
    {
        /// <summary>
        /// GetValueAsObject returns the column value untyped, while the typed getters below come in
        /// pairs keyed by column name or by index.
        /// </summary>
        object GetValueAsObject(string uid);
#pragma warning disable 1591
        string GetValueAsString(string uid);
        int GetValueAsInteger(string uid);
        double GetValueAsDouble(string uid);
        DateTime GetValueAsDateTime(string uid);
        bool GetValueAsBoolean(string uid);
        DataLayerColumnType GetColumnType(string uid);
        string GetValueAsString(int index);
        int GetValueAsInteger(int index);
        double GetValueAsDouble(int index);
        DateTime GetValueAsDateTime(int index);
        bool GetValueAsBoolean(int index);
        DataLayerColumnType GetColumnType(int index);
        string GetColumnName(int index);
        string GetColumnName(string uid);
    }

    public interface IDataLayerRecord
    {
        string GetValueAsString(string uid);
        int GetValueAsInteger(string uid);
        double GetValueAsDouble(string uid);
        DateTime GetValueAsDateTime(string uid);
        bool GetValueAsBoolean(string uid);

        void Close();

        bool HasRow { get; }
#pragma warning restore 1591
    }

    /// <summary>
    /// These numbers run 1 to 4, while DataLayerCommandParameterType runs 0 to 3 for the same four
    /// names. A cast from one enum to the other through int therefore maps column String to
    /// parameter Integer and column DateTime to no named member.
    /// </summary>
    public enum DataLayerColumnType
    {
        String = 1,
        Integer = 2,
        Double = 3,
        DateTime = 4
    }
}
