/*
 * Event arguments that carry a sequence of DatabaseOperationResult values, set once by the
 * constructor and read-only afterwards.
 */
using System;
using System.Collections.Generic;

namespace SBO.DI
{
    public class DatabaseOperationCompletedNotificationEventArgs : EventArgs
    {
        public IEnumerable<DatabaseOperationResult> Result { get; private set; }

        public DatabaseOperationCompletedNotificationEventArgs(IEnumerable<DatabaseOperationResult> result)
        {
            this.Result = result;
        }
    }

}
