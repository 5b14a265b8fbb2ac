using System;
using System.Security.Permissions;

namespace SBO.QuariFen.Model
{
    /// <summary>
    /// Use this Exception when a sql statement failed!
    /// </summary>
    [Serializable]
    public class SqlErrorException : Exception
    {
        /// <summary>
        /// Use this Exception when a sql statement failed!
        /// </summary>
        /// <param name="sqlThatFailed">The sql statement that was executed which failed!</param>
        public SqlErrorException(string sqlThatFailed)
            : base(string.Empty)
        {
            // The message is left empty here, so only ToString shows the failing statement.
            SqlThatFailed = sqlThatFailed;
        }
        /// <summary>
        /// Use this Exception when a sql statement failed!
        /// </summary>
        /// <param name="message">Message that should be displayed to the user.</param>
        /// <param name="sqlThatFailed">The sql statement that was executed which failed!</param>
        public SqlErrorException(string message, string sqlThatFailed)
            : base(message)
        {
            SqlThatFailed = sqlThatFailed;
        }
        /// <summary>
        /// Use this Exception when a sql statement failed!
        /// </summary>
        /// <param name="message">Message that should be displayed to the user.</param>
        /// <param name="sqlThatFailed">The sql statement that was executed which failed!</param>
        /// <param name="inner">InnerException</param>
        public SqlErrorException(string message, string sqlThatFailed, Exception inner)
            : base(message, inner)
        {
            SqlThatFailed = sqlThatFailed;
        }

        /// <summary>
        /// The sql statement that was executed which failed!
        /// </summary>
        public string SqlThatFailed
        {
            get;
            set;
        }

        /// <summary>
        /// Creats and returns a string representation of the current exception.
        /// </summary>
        /// <returns>A string representation of the current exception.</returns>
        public override string ToString()
        {
            // Puts the failing SQL before the standard exception text, so logs that call ToString
            // show the statement even when the message is empty.
            return "SQL Failed: " + SqlThatFailed + Environment.NewLine + base.ToString();
        }
    }
}
