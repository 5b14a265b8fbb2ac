/*
 * Holds a function's file-importer settings: the key of its stored C# code, the work, success,
 * error and log folders, a file filter and code references, plus a slot for code text that has not
 * been stored yet.
 */
namespace UniversalFunctions.Model
{
    public class ConfigurationFileImporter
    {
        public string GuidOfCSharpCode { get; set; }
        public string WorkFolder { get; set; }
        public string SuccessFolder { get; set; }
        public string ErrorFolder { get; set; }
        public string LogFolder { get; set; }
        public string FileFilter { get; set; }
        public string CodeReferences { get; set; }
        /// <summary>
        /// Not set by the constructor, so it stays null until assigned; it carries code text read
        /// from an XML import until that text is saved to extended storage.
        /// </summary>
        public string TemporaryImportExportCodeStorage { get; set; }


        public ConfigurationFileImporter(string guidOfCsharpCode, string workFolder, string successFolder, string errorFolder, 
            string logfolder, string fileFilter, string codeReferences)
        {
            GuidOfCSharpCode = guidOfCsharpCode;
            WorkFolder = workFolder;
            SuccessFolder = successFolder;
            ErrorFolder = errorFolder;
            LogFolder = logfolder;
            FileFilter = fileFilter;
            CodeReferences = codeReferences;
        }

        /// <summary>
        /// Every constructor argument is the empty string, so only TemporaryImportExportCodeStorage
        /// stays null.
        /// </summary>
        public static ConfigurationFileImporter CreateEmptyInstance()
        {
            return new ConfigurationFileImporter(string.Empty, string.Empty, string.Empty, 
                                                 string.Empty, string.Empty, string.Empty, string.Empty);
        }
    }
}
