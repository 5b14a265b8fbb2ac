using System;
using System.Collections.Generic;

namespace Elderix.Utilities.FileHandler.Model
{
    public enum FileHandlerResultStatus
    {
        Success,
        /// <summary>The file was gone before it could be handled, or the work folder does not exist.</summary>
        SourceNotFound,
        /// <summary>The work reported that the file could not be handled.</summary>
        Fail,
        /// <summary>An exception stopped the work on the file or the action after it.</summary>
        Error
    }

    /// <summary>The outcome for one file.</summary>
    public class FileHandlerResultEntry
    {
        public FileHandlerResultEntry(FileHandlerResultStatus status)
            : this(status, null, null)
        {
        }

        public FileHandlerResultEntry(FileHandlerResultStatus status, string message, Exception exception)
        {
            FileHandlerResultStatus = status;
            Message = message;
            Exception = exception;
        }

        public FileHandlerResultStatus FileHandlerResultStatus { get; private set; }
        public string Message { get; private set; }
        public Exception Exception { get; private set; }

        /// <summary>Name of the file (or the folder) the entry is about; set by the Executor.</summary>
        public string TargetKey { get; set; }

        /// <summary>For example "a.csv: Fail - Error during upload (System.Exception: ...)".</summary>
        public override string ToString()
        {
            string text = TargetKey + ": " + FileHandlerResultStatus;
            if (!string.IsNullOrEmpty(Message))
                text += " - " + Message;
            if (Exception != null)
                text += " (" + Exception + ")";
            return text;
        }
    }

    /// <summary>The outcomes of one Executor run, one entry per file.</summary>
    public class FileHandlerResult
    {
        private readonly List<FileHandlerResultEntry> _fileHandlerResultCollection = new List<FileHandlerResultEntry>();

        public List<FileHandlerResultEntry> FileHandlerResultCollection
        {
            get { return _fileHandlerResultCollection; }
        }
    }
}
