/*
 * Declares a generator over result type T that adds one object or a batch, with two optional flags
 * both false by default; the batch Add returns a list of DatabaseOperationResult, while AddAsync
 * returns void.
 */
using System;
using System.Collections.Generic;

namespace SBO.DI.BusinessObjectGenerators.Common 
{
    public interface IB1BusinessObjectGenerator<T>
    {
        event Action<ProgressEventArgs> NotifyProgress;
        event Action<DatabaseOperationCompletedNotificationEventArgs> RunAsyncCompleted;
        void RefreshCache();

        void Add(IB1BusinessObject businessObject);

        List<DatabaseOperationResult> Add(IEnumerable<IB1BusinessObject> businessObjects, bool useTransactions = false, bool tryAllIfFailing = false);

        void AddAsync(IEnumerable<IB1BusinessObject> businessObjects, bool useTransactions = false, bool tryAllIfFailing = false);

        T GetBusinessObject(IB1BusinessObject businessObject);
    }
}
