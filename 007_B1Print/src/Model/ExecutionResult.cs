/*
 * Carries the outcome of handling an event: whether it ran, the collected errors and the event
 * parameters. Blocked always starts false and BlockedMessage null; callers set them afterwards.
 */
using System.Collections.Generic;
using SBO.QuariFen;

namespace B1Print.Model
{
    
    public class ExecutionResult
    {
        public ExecutionResult(bool reactedToEvent, List<ExecutionError> errors, EventParameters eventParameters)
        {
            Executed = reactedToEvent;
            Errors = errors;
            EventParameters = eventParameters;
            Blocked = false;
            BlockedMessage = null;
        }

        /// <summary>
        /// Only this overload sets MarkAsPrinted; the other constructor leaves it false.
        /// </summary>
        public ExecutionResult(bool reactedToEvent, List<ExecutionError> executionErrors, bool markAsPrinted, EventParameters eventParameters) : this(reactedToEvent, executionErrors, eventParameters)
        {
            MarkAsPrinted = markAsPrinted;
        }

        public bool Executed { get; private set; }
        public List<ExecutionError> Errors { get; private set; }
        public bool Blocked { get; set; }
        public bool MarkAsPrinted { get; set; }
        public string BlockedMessage { get; set; }
        public EventParameters EventParameters { get; set; }
    }
}
