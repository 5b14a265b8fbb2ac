namespace Elderix.Utilities.FileHandler.Model
{
    /// <summary>What to do with a file after it was handled with a Success result.</summary>
    public enum ActionOnSuccess
    {
        Nothing,
        /// <summary>Move it into the success folder.</summary>
        Move,
        Delete
    }

    /// <summary>What to do with a file after it was handled with any other result.</summary>
    public enum ActionOnError
    {
        Nothing,
        /// <summary>Move it into the error folder.</summary>
        Move
    }

    /// <summary>The files an Executor handles, and where they go afterwards.</summary>
    public class FileHandlerConfiguration
    {
        /// <param name="workFolder">Folder whose files are handled (not its subfolders).</param>
        /// <param name="successFolder">Target of ActionOnSuccess.Move.</param>
        /// <param name="errorFolder">Target of ActionOnError.Move.</param>
        /// <param name="filter">File name pattern as for Directory.GetFiles, e.g. "*.csv"; empty means all files.</param>
        public FileHandlerConfiguration(string workFolder, string successFolder, string errorFolder, string filter, ActionOnSuccess actionOnSuccess, ActionOnError actionOnError)
        {
            WorkFolder = workFolder;
            SuccessFolder = successFolder;
            ErrorFolder = errorFolder;
            Filter = filter;
            ActionOnSuccess = actionOnSuccess;
            ActionOnError = actionOnError;
        }

        public string WorkFolder { get; private set; }
        public string SuccessFolder { get; private set; }
        public string ErrorFolder { get; private set; }
        public string Filter { get; private set; }
        public ActionOnSuccess ActionOnSuccess { get; private set; }
        public ActionOnError ActionOnError { get; private set; }

        /// <summary>Any object the caller's work function needs; handed on in FileHandlerParameters.</summary>
        public object Arguments { get; set; }
    }
}
