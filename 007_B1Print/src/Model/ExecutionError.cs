/*
 * Pairs a readable error description with the exception that caused it; both stay settable.
 */
using System;

namespace B1Print.Model
{
	public class ExecutionError
	{
		public ExecutionError(string description, Exception exception)
		{
			Description = description;
            Exception = exception;
		}

        public string Description { get; set; }
        public Exception Exception { get; set; }
	}
}
