using SBO.Businesslogic;
using SBO.Logging;
using UniversalFunctions.Control;
using UniversalFunctions.Model;

namespace UniversalFunctions.Functions.Macro.Control
{
    public static class WriteToEventLogController
    {
        /// <summary>
        /// Arguments are "message" or "message|type" with type I, W or E (Information when left
        /// out or not recognised). SQL and dynamic keywords in the message are filled in first;
        /// the entry goes to the user's default event log.
        /// </summary>
        public static void WriteToEventlog(IFunctionActivationArguments activationsArguments, string arguments)
        {
            string[] argumentParts = arguments.Split('|');

            LogEntryType type = LogEntryType.Information;
            if (argumentParts.Length == 2)
            {
                switch (argumentParts[1].Trim().ToUpperInvariant())
                {
                    case "W":
                        type = LogEntryType.Warning;
                        break;
                    case "E":
                        type = LogEntryType.Error;
                        break;
                }
            }

            string message = UniversalFunctionController.GetSqlValuesToSet(activationsArguments.CurrentForm, activationsArguments.CommonEvent.TargetRow, argumentParts[0].Trim(), activationsArguments);
            message = DynamicItemData.ReplaceDynamicKeywordsWithData(activationsArguments.CommonEvent.TargetRow, activationsArguments.CurrentForm, message, DynamicItemDataOutputStyle.RawStyle, activationsArguments.CommonEvent.FormDataObjectKey);

            Log.WriteDefaultLogEntry(message, type);
        }
    }
}
