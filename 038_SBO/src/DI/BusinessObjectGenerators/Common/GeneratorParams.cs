using System.Collections.Generic;

namespace SBO.DI.BusinessObjectGenerators.Common
{
    /// <summary>
    /// Holds the arguments of an asynchronous Add for the background worker; the sequence is kept
    /// as given, not copied.
    /// </summary>
    internal class GeneratorParams
    {
        public IEnumerable<IB1BusinessObject> Documents { get; private set; }

        public bool UseTransactions { get; private set; }

        public bool TryAllIfFailing { get; private set; }

        public GeneratorParams(IEnumerable<IB1BusinessObject> documents, bool useTransactions, bool tryAllIfFailing)
        {
            Documents = documents;
            UseTransactions = useTransactions;
            TryAllIfFailing = tryAllIfFailing;
        }
    }
}
