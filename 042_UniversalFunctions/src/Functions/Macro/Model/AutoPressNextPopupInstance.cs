/*
 * Remembers its creation time together with a timeout and the uid of an item to press. IsTimedOut
 * becomes true once more than the timeout in seconds has passed by the local clock.
 */
using System;

namespace UniversalFunctions.Functions.Macro.Model
{
    public class AutoPressNextPopupInstance
    {
        private readonly DateTime _timestamp;

        private int TimeoutInSeconds { get; set; }
        public string ItemUidToPress { get; private set; }

        public AutoPressNextPopupInstance(int timeoutInSeconds, string itemUidToPress)
        {
            _timestamp = DateTime.Now;
            TimeoutInSeconds = timeoutInSeconds;
            ItemUidToPress = itemUidToPress;
        }

        public bool IsTimedOut
        {
            get
            {
                // Strictly greater: with a timeout of 5, exactly 5 seconds is not yet timed out.
                return (DateTime.Now - _timestamp).TotalSeconds > TimeoutInSeconds;
            }
        }
    }
}
