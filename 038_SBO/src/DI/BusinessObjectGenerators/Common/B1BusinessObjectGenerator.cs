using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace SBO.DI.BusinessObjectGenerators.Common
{
  public abstract class B1BusinessObjectGenerator<T> : IB1BusinessObjectGenerator<T>
  {
    /// <summary>
    /// Using BackgroundWorker with DoWork and RunCompleted events to run the Add-method asynchronously instead of invoking from the main thread
    /// 
    /// http://msdn.microsoft.com/en-us/library/system.componentmodel.backgroundworker.aspx
    /// Bruges af bla. alle event der er på delegater. Tak til http://stackoverflow.com/questions/1228701/c-sharp-raising-an-event-in-a-separate-thread
    /// </summary>
    public event Action<ProgressEventArgs> NotifyProgress;

    public event Action<DatabaseOperationCompletedNotificationEventArgs> RunAsyncCompleted;

    protected B1BusinessObjectGenerator(Type headerEnumType)
    {
      _headerEnumType = headerEnumType;
    }

    #region Member variables

    protected IB1BusinessObject BusinessObject;
    protected T SapObject;
    private readonly Type _headerEnumType;
    internal IEnumerable<IB1BusinessObjectPropertyMap> HeaderPropertyMaps;

    #endregion
    /// <summary>
    /// Gives the possibility to refresh pieces of the internal cache in b1bGenerator
    /// </summary>
  public void RefreshCache()
    {
      HeaderPropertyMaps = null;
    }

    #region Methods

    /// <summary>
    /// Add a list of b1 business object
    /// </summary>
    /// <param name="businessObjects">List of business object</param>
    /// <param name="useTransactions">If true do all the businessobject like a big transaction, and rollback if error is thrown. If using transactions you can't trust the it throws an correct exception though. 
    /// Note if one fails all will fail.</param>
    /// <param name="tryAllIfFailing">When using a list of business objects and one object fails, should the rest of the list be tried? 
    /// Note this is ignore if using transaction. If you one all to commit and catch the exceptions, make sure you use transaction</param>
    public List<DatabaseOperationResult> Add(IEnumerable<IB1BusinessObject> businessObjects, bool useTransactions = false, bool tryAllIfFailing = false)
    {
      // Set before each item is tried, so the outer catch can attach the object that was being
      // added when a failure escaped the loop.
      IB1BusinessObject currentB1BusinessObject = null;
      var currentRelatedDocumentItemIndex = 1;
      // Count() enumerates the sequence once, and the foreach below enumerates it again, so a
      // lazily built sequence is evaluated twice.
      var progressTotalCount = businessObjects.Count();

      // Property maps are resolved from the runtime type of the first object only, so every object
      // in one call is expected to be of that same type. An empty list skips this step and returns
      // an empty result list.
      var firstDocument = businessObjects.FirstOrDefault();
      if (firstDocument != null)
      {
        var entityType = firstDocument.GetType();
        HeaderPropertyMaps = B1BusinessObjectController.GetPropertyMaps(entityType, B1BusinessObjectController.GetAllB1BusinessObjectPropertyInformation(_headerEnumType), _headerEnumType, true);
      }

      var documentGenerationResults = new List<DatabaseOperationResult>();
      try
      {
        if (useTransactions)
        {
          Transactions.Start();
        }
        foreach (var businessObjectToGenerate in businessObjects)
        {
          currentB1BusinessObject = businessObjectToGenerate;
          // Progress is reported before each object is added, with a 1-based index. For example,
          // with 3 objects the handlers receive 1/3, 2/3 and 3/3.
          DoNotifyProgress(currentRelatedDocumentItemIndex, progressTotalCount);

          try
          {
            Add(currentB1BusinessObject);
            documentGenerationResults.Add(new DatabaseOperationResult(DatabaseOperationResultType.Success, string.Empty, null, currentB1BusinessObject));
          }
          catch (Exception ex)
          {
            // When tryAllIfFailing is false, the exception is rethrown to the outer catch. That
            // catch records a single failure for the current object and stops the batch.
            if (tryAllIfFailing)
            {
              documentGenerationResults.Add(new DatabaseOperationResult(DatabaseOperationResultType.Failure, ex.Message, ex, currentB1BusinessObject));
              if (useTransactions)
              {
                // A new transaction is started after a failure, so the objects that follow can
                // still be attempted under a transaction.
                Transactions.Start();
              }
            }
            else
            {
              throw;
            }
          }
          currentRelatedDocumentItemIndex++;
        }

        if (useTransactions)
        {
          // When tryAllIfFailing is set, a single recorded failure causes the whole batch to be
          // rolled back instead of committed.
          if (tryAllIfFailing)
          {
            if (documentGenerationResults.Any(x => x.ResultType == DatabaseOperationResultType.Failure))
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
      catch (Exception ex)
      {
        // This catch also receives exceptions thrown by Transactions.Start or EndAndCommit, not
        // only by Add.
        documentGenerationResults.Add(new DatabaseOperationResult(DatabaseOperationResultType.Failure, ex.Message, ex, currentB1BusinessObject));
        if (useTransactions)
        {
          Transactions.EndAndRollback();
        }
      }

      if (useTransactions)
      {
        //Change all successresult to success but rollback if there is one failure
        if (documentGenerationResults.Any(x => x.ResultType != DatabaseOperationResultType.Success))
        {
          foreach (var generationResult in documentGenerationResults.Where(generationResult => generationResult.ResultType == DatabaseOperationResultType.Success))
          {
            generationResult.ResultType = DatabaseOperationResultType.SuccessButRollback;
            generationResult.Message = "Rollback because transactions was used in generation";
          }
        }
      }

      // The maps are cleared after each call, so the next batch resolves them again for its own
      // entity type.
      HeaderPropertyMaps = null;

      return documentGenerationResults;
    }

    /// <summary>
    /// Add a list of b1 business object
    /// </summary>
    /// <param name="businessObjects">List of business object</param>
    /// <param name="useTransactions">If true do all the businessobject like a big transaction, and rollback if error is thrown. If using transactions you can't trust the it throws an correct exception though. 
    /// Note if one fails all will fail.</param>
    /// <param name="tryAllIfFailing">When using a list of business objects and one object fails, should the rest of the list be tried? 
    /// Note this is ignore if using transaction. If you one all to commit and catch the exceptions, make sure you use transaction</param>
    public void AddAsync(IEnumerable<IB1BusinessObject> businessObjects, bool useTransactions = false, bool tryAllIfFailing = false)
    {
      // A new worker is created on every call, so several batches can run at once on the same
      // generator and share SapObject and HeaderPropertyMaps.
      var backgroundWorker = new BackgroundWorker();
      backgroundWorker.DoWork += BackgroundWorkerDoWork;
      backgroundWorker.RunWorkerCompleted += BackgroundWorkerRunWorkerCompleted;
      backgroundWorker.RunWorkerAsync(new GeneratorParams(businessObjects, useTransactions, tryAllIfFailing));
    }

    /// <summary>
    /// This runs after DoWork finishes. If DoWork threw, that exception is reported as a single
    /// failure result. Add itself catches its failures and returns them as results.
    /// </summary>
    private void BackgroundWorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      var result = e.Error != null
        ? new List<DatabaseOperationResult> { new DatabaseOperationResult(DatabaseOperationResultType.Failure, e.Error.Message, e.Error, null) }
        : (IEnumerable<DatabaseOperationResult>)e.Result;
      DoRunAsyncCompleted(new DatabaseOperationCompletedNotificationEventArgs(result));
    }

    private void BackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
    {
      var generatorParams = (GeneratorParams)e.Argument;
      // NotifyProgress is raised from inside this Add, so its handlers run on the worker thread.
      e.Result = Add(generatorParams.Documents, generatorParams.UseTransactions, generatorParams.TryAllIfFailing);
    }

    #endregion

    public abstract void Add(IB1BusinessObject businessObject);

    public abstract T GetBusinessObject(IB1BusinessObject businessObject);

    #region RaiseEvent-methods

    private void DoRunAsyncCompleted(DatabaseOperationCompletedNotificationEventArgs e)
    {
      // The delegate is copied to a local first, so an unsubscribe between the null check and the
      // call cannot cause a null reference.
      var handler = RunAsyncCompleted;
      if (handler != null) handler(e);
    }

    private void DoNotifyProgress(int progressCurrentCount, int progressTotalCount)
    {
      var handler = NotifyProgress;
      if (handler != null) handler(new ProgressEventArgs(progressCurrentCount, progressTotalCount));
    }

    #endregion
  }
}
