namespace Elderix.Utilities.FileHandler.Model
{
    /// <summary>What the work function gets for one file.</summary>
    public class FileHandlerParameters
    {
        public FileHandlerParameters(string file, string originalFileName, object arguments)
        {
            File = file;
            OriginalFileName = originalFileName;
            Arguments = arguments;
        }

        /// <summary>Full path of the file to read.</summary>
        public string File { get; private set; }

        /// <summary>Full path the file had in the work folder.</summary>
        public string OriginalFileName { get; private set; }

        /// <summary>FileHandlerConfiguration.Arguments.</summary>
        public object Arguments { get; private set; }
    }
}
