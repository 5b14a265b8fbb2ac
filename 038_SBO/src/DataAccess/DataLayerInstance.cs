/*
 * Binds the data layer's query and command calls to one provider. Each scalar read, record read
 * and command first passes the provider to DataLayer.ProviderGuard, then forwards the string or
 * command object to the provider method of the same name and returns its result unchanged. The
 * command timeout lives on the provider itself, and ObjectGenerator hands the same provider to a
 * typed generator.
 */
namespace SBO.DataAccess
{
    using System;

    public class DataLayerInstance
    {
        /// <summary>
        /// Replacing the provider later redirects all calls but does not reapply the 300 timeout
        /// that the constructor set.
        /// </summary>
        public IDataLayerProvider Provider { get; set; }

        /// <summary>
        /// Nothing is cached here: reads and writes go straight to the current provider, so a null
        /// provider throws NullReferenceException.
        /// </summary>
        public int CommandTimeout
        {
            get
            {
                return Provider.CommandTimeout;
            }
            set
            {
                Provider.CommandTimeout = value;
            }
        }

        /// <summary>
        /// Sets the provider's timeout to 300 at once, so the provider must be non-null here,
        /// before ProviderGuard ever sees it.
        /// </summary>
        public DataLayerInstance(IDataLayerProvider provider)
        {
            Provider = provider;
            Provider.CommandTimeout = 300;
        }

        public int GetValueAsInteger(string commandText)
        {
            DataLayer.ProviderGuard(Provider);

            return Provider.GetValueAsInteger(commandText);
        }

        public int GetValueAsInteger(IDataLayerCommand command)
        {
            DataLayer.ProviderGuard(Provider);

            return Provider.GetValueAsInteger(command);
        }

        public double GetValueAsDouble(string commandText)
        {
            DataLayer.ProviderGuard(Provider);

            return Provider.GetValueAsDouble(commandText);
        }

        public double GetValueAsDouble(IDataLayerCommand command)
        {
            DataLayer.ProviderGuard(Provider);

            return Provider.GetValueAsDouble(command);
        }

        public string GetValueAsString(string commandText)
        {
            DataLayer.ProviderGuard(Provider);

            return Provider.GetValueAsString(commandText);
        }

        public string GetValueAsString(IDataLayerCommand command)
        {
            DataLayer.ProviderGuard(Provider);

            return Provider.GetValueAsString(command);
        }

        public DateTime GetValueAsDateTime(string commandText)
        {
            DataLayer.ProviderGuard(Provider);

            return Provider.GetValueAsDateTime(commandText);
        }

        public DateTime GetValueAsDateTime(IDataLayerCommand command)
        {
            DataLayer.ProviderGuard(Provider);

            return Provider.GetValueAsDateTime(command);
        }

        public bool GetValueAsBoolean(string commandText)
        {
            DataLayer.ProviderGuard(Provider);

            return Provider.GetValueAsBoolean(commandText);
        }

        public bool GetValueAsBoolean(IDataLayerCommand command)
        {
            DataLayer.ProviderGuard(Provider);

            return Provider.GetValueAsBoolean(command);
        }

        /// <summary>
        /// Returns nothing; no exception is caught here, so provider failures reach the caller.
        /// </summary>
        public void ExecuteCommand(string commandText)
        {
            DataLayer.ProviderGuard(Provider);
            Provider.ExecuteCommand(commandText);
        }

        public void ExecuteCommand(IDataLayerCommand command)
        {
            DataLayer.ProviderGuard(Provider);

            Provider.ExecuteCommand(command);
        }

        public IDataLayerReader GetRecords(string commandText)
        {
            DataLayer.ProviderGuard(Provider);

            return Provider.GetRecords(commandText);
        }

        public IDataLayerReader GetRecords(IDataLayerCommand command)
        {
            DataLayer.ProviderGuard(Provider);

            return Provider.GetRecords(command);
        }

        public IDataLayerRecord GetRecord(string commandText)
        {
            DataLayer.ProviderGuard(Provider);

            return Provider.GetRecord(commandText);
        }

        public IDataLayerRecord GetRecord(IDataLayerCommand command)
        {
            DataLayer.ProviderGuard(Provider);

            return Provider.GetRecord(command);
        }

        /// <summary>
        /// Creates a new generator bound to the current provider on each call, without going
        /// through ProviderGuard.
        /// </summary>
        public DataLayerInstanceObjectGenerator<T> ObjectGenerator<T>() where T : IB1Object, new()
        {
            return new DataLayerInstanceObjectGenerator<T>(Provider);
        }
    }
}
