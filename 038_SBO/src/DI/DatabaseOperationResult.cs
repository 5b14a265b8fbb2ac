/*
 * Holds the outcome of one operation: a result type, message, optional exception and the source
 * object. ResultType and Message stay settable inside the assembly so batch results can be
 * relabelled after a rollback.
 */
using System;

namespace SBO.DI
{
    public class DatabaseOperationResult
    {
        public DatabaseOperationResult(DatabaseOperationResultType resultType, string message, Exception exception, object source)
        {
            ResultType = resultType;
            Message = message;
            Exception = exception;
            Source = source;
        }

        public DatabaseOperationResultType ResultType { get; internal set; }
        public string Message { get; internal set; }
        public Exception Exception { get; set; }
        public object Source { get; private set; }

        public override string ToString()
        {
            return string.Format("{0} - {1}", ResultType, Message);
        }
    }
}
