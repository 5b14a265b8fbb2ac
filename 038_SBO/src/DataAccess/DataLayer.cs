/*
 * Exposes a static facade over one shared DataLayerInstance. It forwards scalar queries, commands,
 * record reads and typed object loads to that instance. Initialize must be called first with a
 * provider. Every call then passes through GetInstance, which throws if no provider is set and
 * otherwise creates the instance on first use and reuses it later. Calling Initialize again swaps
 * the provider and drops the cached instance, so the next call builds a fresh one around the new
 * provider.
 */
using System;
using System.Collections.Generic;

namespace SBO.DataAccess
{
    public class DataLayer
    {
        /// <summary>
        /// The cached instance, built lazily from _provider; it is null until first use after each
        /// Initialize.
        /// </summary>
        private static DataLayerInstance _instance;
        private static IDataLayerProvider _provider;

        /// <summary>
        /// Throws ApplicationException when Initialize has not run or was given null, so any facade
        /// call fails before a query is attempted.
        /// </summary>
        internal static void ProviderGuard(IDataLayerProvider provider)
        {
            if (provider == null)
            {
                throw new ApplicationException("Data provider is not initialized");
            }
        }

        private static DataLayerInstance GetInstance()
        {
            ProviderGuard(_provider);
            // Reuses the cached instance if there is one; otherwise it builds it once from the
            // current provider and stores it for later calls.
            return _instance ?? (_instance = new DataLayerInstance(_provider));
        }

        /// <summary>
        /// Initializes the DataLayer
        /// </summary>
        /// <param name="provider">The data provider</param>
        public static void Initialize(IDataLayerProvider provider)
        {
            _provider = provider;
            // Clearing the cache is required so that later calls do not keep using an instance
            // built around the previous provider.
            _instance = null;
        }

        /// <summary>
        /// Each overload pair accepts raw command text or a prepared IDataLayerCommand and hands it
        /// unchanged to the shared instance.
        /// </summary>
        public static int GetValueAsInteger(string commandText)
        {
            return GetInstance().GetValueAsInteger(commandText);
        }

        public static int GetValueAsInteger(IDataLayerCommand command)
        {
            return GetInstance().GetValueAsInteger(command);
        }

        public static double GetValueAsDouble(string commandText)
        {
            return GetInstance().GetValueAsDouble(commandText);
        }

        public static double GetValueAsDouble(IDataLayerCommand command)
        {
            return GetInstance().GetValueAsDouble(command);
        }

        public static string GetValueAsString(string commandText)
        {
            return GetInstance().GetValueAsString(commandText);
        }

        public static string GetValueAsString(IDataLayerCommand command)
        {
            return GetInstance().GetValueAsString(command);
        }

        public static DateTime GetValueAsDateTime(string commandText)
        {
            return GetInstance().GetValueAsDateTime(commandText);
        }

        public static DateTime GetValueAsDateTime(IDataLayerCommand command)
        {
            return GetInstance().GetValueAsDateTime(command);
        }

        public static bool GetValueAsBoolean(string commandText)
        {
            return GetInstance().GetValueAsBoolean(commandText);
        }

        public static bool GetValueAsBoolean(IDataLayerCommand command)
        {
            return GetInstance().GetValueAsBoolean(command);
        }

        /// <summary>
        /// Runs a command for its effect only; no result is returned to the caller.
        /// </summary>
        public static void ExecuteCommand(string commandText)
        {
            GetInstance().ExecuteCommand(commandText);
        }

        public static void ExecuteCommand(IDataLayerCommand command)
        {
            GetInstance().ExecuteCommand(command);
        }

        /// <summary>
        /// GetRecords returns a reader over many rows, while GetRecord below returns a single
        /// record.
        /// </summary>
        public static IDataLayerReader GetRecords(string commandText)
        {
            return GetInstance().GetRecords(commandText);
        }

        public static IDataLayerReader GetRecords(IDataLayerCommand command)
        {
            return GetInstance().GetRecords(command);
        }

        public static IDataLayerRecord GetRecord(string commandText)
        {
            return GetInstance().GetRecord(commandText);
        }

        public static IDataLayerRecord GetRecord(IDataLayerCommand command)
        {
            return GetInstance().GetRecord(command);
        }

        /// <summary>
        /// Reads and writes the timeout on the provider held by the instance, so it also needs
        /// Initialize to have run first. The value lives on that provider object rather than in
        /// this class.
        /// </summary>
        public static int CommandTimeout
        {
            get { return GetInstance().Provider.CommandTimeout; }
            set { GetInstance().Provider.CommandTimeout = value; }
        }

        /// <summary>
        /// Static class to access ObjectGenerator Methods (Static because the T is needed in Load a Object).
        /// </summary>
        /// <typeparam name="T">The type of the object, the Custom Class in this case.</typeparam>
        public static class ObjectGenerator<T> where T : IB1Object, new()
        {
            /// <summary>
            /// Loads all records of T through the shared instance's generator for T. The overloads
            /// narrow this with a where condition or take rows from a full query instead.
            /// </summary>
            public static List<T> GetRecords()
            {
                return GetInstance().ObjectGenerator<T>().GetRecords();
            }

            public static List<T> GetRecords(string whereCondition)
            {
                return GetInstance().ObjectGenerator<T>().GetRecords(whereCondition);
            }

            public static List<T> GetRecordsFromQuery(string commandText)
            {
                return GetInstance().ObjectGenerator<T>().GetRecordsFromQuery(commandText);
            }
        }
    }
}
