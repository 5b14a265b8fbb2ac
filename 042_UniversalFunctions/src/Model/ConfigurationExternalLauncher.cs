/*
 * Holds the file, arguments, working directory and style for launching an external program, with a
 * factory for a default instance and a Clone that passes the four values into a new object.
 */
namespace UniversalFunctions.Model
{
    public class ConfigurationExternalLauncher
    {
        public ConfigurationExternalLauncher(string file, string arguments, string workDir, string style)
        {
            File = file;
            Arguments = arguments;
            WorkDir = workDir;
            Style = style;
        }

        public string File { get; set; }
        public string Arguments { get; set; }
        public string WorkDir { get; set; }
        public string Style { get; set; }

        /// <summary>
        /// The default instance has empty file, arguments and working directory, and the style NOR.
        /// </summary>
        public static ConfigurationExternalLauncher CreateEmptyInstance()
        {
            string file = string.Empty;
            string arguments = string.Empty;
            string workDir = string.Empty;
            return new ConfigurationExternalLauncher(file, arguments, workDir, "NOR");
        }
        public ConfigurationExternalLauncher Clone()
        {
            return new ConfigurationExternalLauncher(File, Arguments, WorkDir, Style);
        }
    }
}
