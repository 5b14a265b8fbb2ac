using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace SBO.DI.BusinessObjectGenerators.Common
{
    /// <summary>
    /// Carries the combined error list of a background validation run to RunAsyncCompleted
    /// subscribers.
    /// </summary>
    public class ValidationCompletedEventArgs : EventArgs
    {
        public IEnumerable<BusinessObjectValidationError> Result { get; set; }

        public ValidationCompletedEventArgs(
            IEnumerable<BusinessObjectValidationError> result)
        {
            Result = result;
        }
    }

    /// <summary>
    /// One finding of a validation pass, holding where it was found (location, property, tested
    /// value) and, for length checks, the tested and maximum lengths.
    /// </summary>
    public class BusinessObjectValidationError
    {
        public BusinessObjectValidationError(
            ValidationErrorType type, string message, Exception exception, object source,
            string sourceLocationDetails, string sourceProperty, 
            B1BusinessObjectPropertyValueType sourcePropertyValueType, 
            object sourceValueTested, int testedLenght, int maxLenght,
            string targetProperty)
        {
            Type = type;
            Message = message;
            Exception = exception;
            Source = source;
            SourceLocationDetails = sourceLocationDetails;
            SourceProperty = sourceProperty;
            SourcePropertyValueType = sourcePropertyValueType;
            SourceValueTested = sourceValueTested;
            TestedLenght = testedLenght;
            MaxLenght = maxLenght;
            TargetProperty = targetProperty;
        }

        public ValidationErrorType Type { get; set; }
        public string Message { get; private set; }
        public Exception Exception { get; set; }
        public object Source { get; private set; }
        public string SourceLocationDetails { get; set; }
        public string SourceProperty { get; set; }
        public B1BusinessObjectPropertyValueType SourcePropertyValueType { get; set; }
        public object SourceValueTested { get; set; }
        public int TestedLenght { get; set; }
        public int MaxLenght { get; set; }
        public string TargetProperty { get; set; }

        public override string ToString()
        {
            // Message is passed as the format string, so a message containing braces that do not
            // form a valid placeholder makes this throw a FormatException.
            return string.Format(Message);
        }
    }

    /// <summary>
    /// Contains all properties and methods to validate sap business one objects.
    /// The child classes are responsible for the validation of the designated business objects
    /// </summary>
    public abstract class B1BusinessObjectValidator : IB1BusinessObjectValidator
    {
        #region Declarations
        // Business object of the validation
        protected IB1BusinessObject BusinessObject;

        // The property maps of the business object header
        internal IEnumerable<IB1BusinessObjectPropertyMap> HeaderPropertyMaps;
        #endregion

        #region Event Declarations
        // Notificate actions to update status bar or progess bar
        public event Action<ProgressEventArgs> NotifyProgress;

        // Notificate actions when validation is complete
        public event Action<ValidationCompletedEventArgs> RunAsyncCompleted;
        #endregion

        #region Methods
        /// <summary>
        /// Validates the specified business object
        /// </summary>
        /// <param name="businessObject">Contains the data which should to be validated</param>
        public abstract IEnumerable<BusinessObjectValidationError> Validate(IB1BusinessObject businessObject);

        /// <summary>
        /// Reset property maps and cache of the validator class
        /// </summary>
        public void RefreshCache()
        {
            // Clearing the maps here only matters between runs, because SetHeaderPropertyMaps
            // rebuilds them at the start of every Validate call.
            HeaderPropertyMaps = null;
            CommonValidator.RefreshCache();
        }

        /// <summary>
        /// Validates a list of business object
        /// </summary>
        /// <param name="businessObjects">Contains the objects which should to be validated</param>
        /// <returns>Validation Result</returns>
        public IEnumerable<BusinessObjectValidationError> Validate(IEnumerable<IB1BusinessObject> businessObjects)
        {
            // Count() walks a lazy sequence once before the foreach walks it again, so the
            // sequence must yield the same items both times or the progress totals will not match.
            var count = businessObjects.Count();
            // The index starts at 1, so the first report reads 1 of count and the last reads count
            // of count, sent before that object is checked.
            var index = 1;
            var result = new List<BusinessObjectValidationError>();
            
            foreach (var businessObject in businessObjects)
            {
                // Handlers run on the calling thread, which is the worker thread when
                // ValidateAsync started the run, so UI handlers must marshal back themselves.
                DoNotifyProgress(new ProgressEventArgs(index, count));               
                result.AddRange(Validate(businessObject));
                index++;
            }

            return result;
        }

        /// <summary>
        /// Validates a list of business object
        /// </summary>
        /// <param name="businessObjects">Contains the objects which should to be validated</param>
        public void ValidateAsync(IEnumerable<IB1BusinessObject> businessObjects)
        {
            // A new worker is created on every call and never reused, so overlapping calls run in
            // parallel and share the instance fields BusinessObject and HeaderPropertyMaps.
            var backgroundWorker = new BackgroundWorker();
            backgroundWorker.DoWork += BackgroundWorkerDoWork;
            backgroundWorker.RunWorkerCompleted += BackgroundWorkerRunWorkerCompleted;
            backgroundWorker.RunWorkerAsync(new ValidatorParams(businessObjects));
        }
        #endregion

        #region Helper Methods
        /// <summary>
        /// Is called when validation by a background worker is completed
        /// </summary>
        private void BackgroundWorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // If DoWork threw, that exception is reported as a single error instead of reading
            // e.Result, which would rethrow it here.
            var errors = e.Error != null
                             ? new List<BusinessObjectValidationError>
                                   {
                                       new BusinessObjectValidationError(
                                           default(ValidationErrorType), e.Error.Message, e.Error, null,
                                           null, null, default(B1BusinessObjectPropertyValueType),
                                           null, 0, 0, null)
                                   }
                             : (IEnumerable<BusinessObjectValidationError>)e.Result;
            DoRunAsyncCompleted(new ValidationCompletedEventArgs(errors));
        }

        /// <summary>
        /// Validates the specified IB1BusinessObject list.
        /// </summary>
        private void BackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            var arguments = (ValidatorParams)e.Argument;
            e.Result = Validate(arguments.BusinessObjects);
        }
        
        /// <summary>
        /// Is called when validation by a background worker is completed
        /// </summary>
        private void DoRunAsyncCompleted(ValidationCompletedEventArgs e)
        {
            // The handler is copied to a local so that an unsubscribe between the null check and
            // the call cannot cause a null call.
            var handler = RunAsyncCompleted;
            if (handler != null) handler(e);
        }

        /// <summary>
        /// Notificates that a progress has changed
        /// </summary>
        private void DoNotifyProgress(ProgressEventArgs e)
        {
            var handler = NotifyProgress;
            if (handler != null) handler(e);
        }
        #endregion

        #region Others Methods
        /// <summary>
        /// Initialize all property maps of the business object header
        /// </summary>
        protected void SetHeaderPropertyMaps(IB1BusinessObject businessObject, Type enumType)
        {
            // The object is kept in a field so the header, address and contact checks can reach
            // it, which is why one instance cannot validate two objects at once.
            BusinessObject = businessObject;
            var businessObjectType = BusinessObject.GetType();
            var headerPropertyMaps = B1BusinessObjectController.GetPropertyMaps(businessObjectType,
                                                                                B1BusinessObjectController.
                                                                                    GetAllB1BusinessObjectPropertyInformation
                                                                                    (enumType), enumType, true);
            HeaderPropertyMaps = headerPropertyMaps;
        }
        #endregion
    }
}
