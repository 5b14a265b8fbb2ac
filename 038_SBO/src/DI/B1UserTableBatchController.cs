/*
 * Runs add, update, add-or-update or remove operations on user-table objects one at a time through
 * B1UserTable, either on the calling thread or on a BackgroundWorker, and collects a list of
 * DatabaseOperationResult entries. Every public entry point turns its input into a dictionary from
 * object to operation and hands it to ExecuteDatabaseOperation. Options control automatic code and
 * name, a single DI transaction and whether to continue after a failure. NotifyProgress fires
 * before each object, and the async variants deliver the finished list through RunAsyncCompleted.
 * B1UserObjectLineCollection wraps a GeneralDataCollection and hands out its lines as
 * B1UserObjectLine wrappers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using SAPbobsCOM;

#pragma warning disable 1591
namespace SBO.DI
{
    public class B1UserTableBatchController
    {
        /// <summary>
        /// Raised on whatever thread runs ExecuteDatabaseOperation, so for the async variants
        /// subscribers are called from the background worker's thread.
        /// </summary>
        public event Action<ProgressEventArgs> NotifyProgress;
        /// <summary>
        /// Raised from RunWorkerCompleted, which BackgroundWorker raises on the synchronization
        /// context captured when the worker started, such as a UI thread, when there is one.
        /// </summary>
        public event Action<DatabaseOperationCompletedNotificationEventArgs> RunAsyncCompleted;

        public List<DatabaseOperationResult> Add(
            IEnumerable<IB1Object> objects, 
            bool autoCode = false,
            bool autoName = false,
            bool useTransactions = false,
            bool tryAllIfFailing = false)
        {
            // ToDictionary keys by the object itself, so passing the same object twice, or a null
            // object, throws here before any database work starts.
            return ExecuteDatabaseOperation(
                objects.ToDictionary(@object => @object, @object => ExecutionDatabaseOperation.Add), 
                autoCode,
                autoName,
                useTransactions,
                tryAllIfFailing);
        }

        public void AddAsync(
            IEnumerable<IB1Object> objects,
            bool autoCode = false,
            bool autoName = false,
            bool useTransactions = false,
            bool tryAllIfFailing = false)
        {
            // Each call creates its own worker, and every one reports to the same
            // RunAsyncCompleted event on this controller, so overlapping async calls all finish
            // through that one event.
            BackgroundWorker backgroundWorker = new BackgroundWorker();
            backgroundWorker.DoWork += BackgroundWorkerDoWork;
            backgroundWorker.RunWorkerCompleted += BackgroundWorkerRunWorkerCompleted;

            // The dictionary is built here on the calling thread, so a duplicate object throws
            // synchronously from AddAsync instead of surfacing through the completed event.
            backgroundWorker.RunWorkerAsync(
                new OperationParams(
                    objects.ToDictionary(@object => @object, @object => ExecutionDatabaseOperation.Add),
                    useTransactions, 
                    tryAllIfFailing,
                    autoCode,
                    autoName));
        }

        public List<DatabaseOperationResult> Update(
            IEnumerable<IB1Object> objects,
            bool useTransactions = false,
            bool tryAllIfFailing = false)
        {
            // autoCode and autoName are passed as false because only the Add branch of the switch
            // uses them.
            return ExecuteDatabaseOperation(
                objects.ToDictionary(@object => @object, @object => ExecutionDatabaseOperation.Update),
                false,
                false,
                useTransactions,
                tryAllIfFailing);
        }

        public void UpdateAsync(
            IEnumerable<IB1Object> objects,
            bool useTransactions = false,
            bool tryAllIfFailing = false)
        {
            BackgroundWorker backgroundWorker = new BackgroundWorker();
            backgroundWorker.DoWork += BackgroundWorkerDoWork;
            backgroundWorker.RunWorkerCompleted += BackgroundWorkerRunWorkerCompleted;

            backgroundWorker.RunWorkerAsync(
                new OperationParams(
                    objects.ToDictionary(@object => @object, @object => ExecutionDatabaseOperation.Update),
                    useTransactions,
                    tryAllIfFailing,
                    false,
                    false));
        }

        public List<DatabaseOperationResult> AddOrUpdate(
            IEnumerable<IB1Object> objects,
            bool useTransactions = false,
            bool tryAllIfFailing = false)
        {
            return ExecuteDatabaseOperation(
                objects.ToDictionary(@object => @object, @object => ExecutionDatabaseOperation.AddOrUpdate),
                false, 
                false, 
                useTransactions, 
                tryAllIfFailing);
        }

        public void AddOrUpdateAsync(
            IEnumerable<IB1Object> objects,
            bool useTransactions = false,
            bool tryAllIfFailing = false)
        {
            var backgroundWorker = new BackgroundWorker();
            backgroundWorker.DoWork += BackgroundWorkerDoWork;
            backgroundWorker.RunWorkerCompleted += BackgroundWorkerRunWorkerCompleted;

            backgroundWorker.RunWorkerAsync(
                new OperationParams(objects.ToDictionary(@object => @object, @object => ExecutionDatabaseOperation.AddOrUpdate),
                useTransactions, 
                tryAllIfFailing,
                false, 
                false));
        }

        public List<DatabaseOperationResult> Remove(
            IEnumerable<IB1Object> objects,
            bool useTransactions = false,
            bool tryAllIfFailing = false)
        {
            return ExecuteDatabaseOperation(
                objects.ToDictionary(@object => @object, @object => ExecutionDatabaseOperation.Remove), 
                false, 
                false, 
                useTransactions, 
                tryAllIfFailing);
        }

        public void RemoveAsync(
            IEnumerable<IB1Object> objects,
            bool useTransactions = false,
            bool tryAllIfFailing = false)
        {
            BackgroundWorker backgroundWorker = new BackgroundWorker();
            backgroundWorker.DoWork += BackgroundWorkerDoWork;
            backgroundWorker.RunWorkerCompleted += BackgroundWorkerRunWorkerCompleted;

            backgroundWorker.RunWorkerAsync(
                new OperationParams(
                    objects.ToDictionary(@object => @object, @object => ExecutionDatabaseOperation.Remove), 
                    useTransactions, 
                    tryAllIfFailing,
                    false,
                    false));
        }

        /// <summary>
        /// Accepts a mixed dictionary, so one batch can combine different operations; objects are
        /// processed in the dictionary's enumeration order.
        /// </summary>
        public void ExecuteDatabaseOperationAsync(
            Dictionary<IB1Object, ExecutionDatabaseOperation> objectsAndOperations,
            bool autoCode,
            bool autoName,
            bool useTransactions,
            bool tryAllIfFailing)
        {
            BackgroundWorker backgroundWorker = new BackgroundWorker();
            backgroundWorker.DoWork += BackgroundWorkerDoWork;
            backgroundWorker.RunWorkerCompleted += BackgroundWorkerRunWorkerCompleted;

            backgroundWorker.RunWorkerAsync(new OperationParams(objectsAndOperations, useTransactions, tryAllIfFailing, autoCode, autoName));
        }

        public List<DatabaseOperationResult> ExecuteDatabaseOperation(
            Dictionary<IB1Object, ExecutionDatabaseOperation> objectsAndOperations,
            bool autoCode,
            bool autoName,
            bool useTransactions,
            bool tryAllIfFailing)
        {
            List<DatabaseOperationResult> results = new List<DatabaseOperationResult>();
            // Starts at 1 and is raised before each object is processed, so three objects give
            // progress events 1/3, 2/3 and 3/3.
            int oneBasedProgressIndex = 1;
            int totalCount = objectsAndOperations.Count();
            // Declared outside the try so the outer catch can attach the failing object to its
            // result. It is still null if Transactions.Start fails before the loop begins.
            IB1Object currentProcessingObject = null;

            try
            {
                if (useTransactions)
                {
                    Transactions.Start();
                }

                foreach (var o in objectsAndOperations)
                {
                    currentProcessingObject = o.Key;
                    
                    DoNotifyProgress(new ProgressEventArgs(oneBasedProgressIndex, totalCount));
                    oneBasedProgressIndex++;
                    
                    try
                    {
                        // An unknown enum value throws ArgumentOutOfRangeException, which then
                        // takes the same catch path as a database failure.
                        switch (o.Value)
                        {
                            case ExecutionDatabaseOperation.Add:
                                B1UserTable.AddRecord(currentProcessingObject, autoCode, autoName);
                                break;
                            case ExecutionDatabaseOperation.AddOrUpdate:
                                B1UserTable.AddOrUpdateRecord(currentProcessingObject);
                                break;
                            case ExecutionDatabaseOperation.Update:
                                B1UserTable.UpdateRecord(currentProcessingObject);
                                break;
                            case ExecutionDatabaseOperation.Remove:
                                B1UserTable.RemoveRecord(currentProcessingObject);
                                break;
                            default:
                                throw new ArgumentOutOfRangeException("objectsAndOperations");
                        }
                        results.Add(new DatabaseOperationResult(
                                        DatabaseOperationResultType.Success,
                                        string.Empty,
                                        null,
                                        currentProcessingObject));
                    }
                    catch (Exception e)
                    {
                        // With tryAllIfFailing the error is recorded and the loop moves to the
                        // next object. Otherwise the rethrow sends it to the outer catch, which
                        // records it and rolls back, so processing stops at the first failure.
                        if (tryAllIfFailing)
                        {
                            results.Add(new DatabaseOperationResult(
                                            DatabaseOperationResultType.Failure,
                                            e.Message,
                                            e,
                                            currentProcessingObject));

                            // start again for the next lines
                            if (useTransactions)
                            {
                                // Runs after every failed object while transactions are on, so a
                                // batch with two failures calls Transactions.Start three times in
                                // total.
                                Transactions.Start();
                            }
                        }
                        else
                        {
                            throw;
                        }
                    }
                }

                if (useTransactions)
                {
                    // With tryAllIfFailing, a single recorded failure rolls back the whole batch
                    // even though later objects succeeded. Without it, reaching this point means
                    // no object failed, so the batch commits.
                    if (tryAllIfFailing)
                    {
                        if (results.Any(x => x.ResultType == DatabaseOperationResultType.Failure))
                        {
                            Transactions.EndAndRollback();
                        }
                        else
                        {
                            Transactions.EndAndCommit();
                        }
                    }
                    else
                    {
                        Transactions.EndAndCommit();
                    }
                }
            }
            catch (Exception e)
            {
                // Reached for a rethrown per-object failure or for an exception from Start,
                // EndAndCommit or EndAndRollback. In the latter case the current object may
                // already have an entry, so the list can hold two results for it.
                results.Add(new DatabaseOperationResult(
                                DatabaseOperationResultType.Failure,
                                e.Message,
                                e,
                                currentProcessingObject));
                if (useTransactions)
                {
                    // If this rollback throws, the exception leaves the method from inside the
                    // catch and no result list is returned.
                    Transactions.EndAndRollback();
                }
            }
            if (useTransactions)
            {
                // Any non-success entry means the transaction ended in rollback, so every Success
                // is relabelled. For example, Success, Failure, Success becomes
                // SuccessButRollback, Failure, SuccessButRollback.
                if (results.Any(generationResult => generationResult.ResultType != DatabaseOperationResultType.Success))
                {
                    //rollback is done because of transactions and all successful generations should now be changed to rollback. 
                    foreach (var generationResult in results.Where(generationResult => generationResult.ResultType == DatabaseOperationResultType.Success))
                    {
                        generationResult.ResultType = DatabaseOperationResultType.SuccessButRollback;
                        generationResult.Message = "Rollback because transactions was used in generation";
                    }
                }
            }

            return results;
        }

        private void BackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            // The cast holds because every async method in this class passes an OperationParams to
            // RunWorkerAsync.
            OperationParams operationParams = (OperationParams) e.Argument;

            // ExecuteDatabaseOperation catches exceptions from the loop and the commit, so Result
            // is normally set; only an exception escaping it leaves the worker in an error state.
            e.Result = ExecuteDatabaseOperation(
                operationParams.ObjectsAndOperations,
                operationParams.AutoCode,
                operationParams.AutoName,
                operationParams.UseTransactions, 
                operationParams.TryAllIfFailing);
        }

        private void BackgroundWorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // If DoWork threw, reading e.Result rethrows the worker's error wrapped in
            // TargetInvocationException, and RunAsyncCompleted is not raised.
            var results = (IEnumerable<DatabaseOperationResult>) e.Result;
            DoRunAsyncCompleted(new DatabaseOperationCompletedNotificationEventArgs(results));
        }

        private void DoNotifyProgress(ProgressEventArgs e)
        {
            // Copying the delegate to a local stops a concurrent unsubscribe between the null
            // check and the call from causing a NullReferenceException.
            var handler = NotifyProgress;
            if (handler != null) handler(e);
        }

        private void DoRunAsyncCompleted(DatabaseOperationCompletedNotificationEventArgs e)
        {
            var handler = RunAsyncCompleted;
            if (handler != null) handler(e);
        }

        /// <summary>
        /// Bundles the five arguments because RunWorkerAsync takes a single object. Its constructor
        /// takes the transaction flags before autoCode and autoName, the reverse of
        /// ExecuteDatabaseOperation's order.
        /// </summary>
        private class OperationParams
        {
            public OperationParams(
                Dictionary<IB1Object, ExecutionDatabaseOperation> objectsAndOperations,
                bool useTransactions,
                bool tryAllIfFailing,
                bool autoCode,
                bool autoName)
            {
                ObjectsAndOperations = objectsAndOperations;
                UseTransactions = useTransactions;
                TryAllIfFailing = tryAllIfFailing;
                AutoCode = autoCode;
                AutoName = autoName;
            }

            public Dictionary<IB1Object, ExecutionDatabaseOperation> ObjectsAndOperations { get; private set; }
            public bool UseTransactions { get; private set; }
            public bool TryAllIfFailing { get; private set; }
            public bool AutoCode { get; private set; }
            public bool AutoName { get; private set; }
        }

        /// <summary>
        /// The switch in ExecuteDatabaseOperation maps each value to one B1UserTable call and
        /// throws for any other value.
        /// </summary>
        public enum ExecutionDatabaseOperation
        {
            Add = 0,
            AddOrUpdate = 1,
            Update = 2,
            Remove = 3
        }
    }

    /// <summary>
    /// Add and the indexer each create a new B1UserObjectLine wrapper on every call, so two reads
    /// of the same index give separate wrapper objects.
    /// </summary>
    public class B1UserObjectLineCollection
    {
        private readonly GeneralDataCollection _innerCollection;

        public B1UserObjectLineCollection(GeneralDataCollection generalDataCollection)
        {
            _innerCollection = generalDataCollection;
        }

        public B1UserObjectLine Add()
        {
            return new B1UserObjectLine(_innerCollection.Add());
        }
        
        public int Count
        {
            get { return _innerCollection.Count; }
        }

        public B1UserObjectLine this[int index]
        {
            // The index goes straight to GeneralDataCollection.Item, so range checking is left to
            // the DI API.
            get { return new B1UserObjectLine(_innerCollection.Item(index));}
        }

        public void Remove(int index)
        {
            _innerCollection.Remove(index);
        }
    }
}
#pragma warning restore 1591
