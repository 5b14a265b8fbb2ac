/*
 * Event data carrying a notification message text and its type, both fixed at construction.
 */
using System;

namespace B1Print.Model
{
  public class NotificationEventArgs : EventArgs
  {
    public NotificationEventArgs(string message, NotificationType type)
    {
      Message = message;
      Type = type;
    }

    public string Message { get; private set; }
    public NotificationType Type { get; private set; }
  }
}
