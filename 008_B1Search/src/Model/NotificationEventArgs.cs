/*
 * Carries a notification message and its type as event data. Both values are set once in the
 * constructor and cannot be changed from outside the class.
 */
using System;

namespace B1Search.Model
{
    public class NotificationEventArgs : EventArgs
    {
        #region Constructor
        public NotificationEventArgs(string message, NotificationType type)
        {
            this.Message = message;
            this.Type = type;
        }
        #endregion

        #region Properties
        public string Message { get; private set;} 
        public NotificationType Type { get; private set;}
        #endregion
    }
}
