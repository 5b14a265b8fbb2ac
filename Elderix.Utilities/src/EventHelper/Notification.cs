using System;

namespace Elderix.Utilities.EventHelper
{
    /// <summary>What kind of message a notification carries; Clear asks to remove the last one.</summary>
    public enum NotificationType
    {
        Information,
        Success,
        Warning,
        Error,
        Clear
    }

    public delegate void NotifyDelegate(object sender, NotifyEventArgs e);

    /// <summary>A class that reports progress and results to whoever listens to Notify.</summary>
    public interface INotificationSender
    {
        event NotifyDelegate Notify;
    }

    public class NotifyEventArgs : EventArgs
    {
        public NotifyEventArgs(string message, NotificationType type)
        {
            Message = message;
            Type = type;
        }

        public string Message { get; private set; }
        public NotificationType Type { get; private set; }
    }
}
