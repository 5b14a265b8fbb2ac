/*
 * Carries a whole function definition as one mutable object, from which controllers such as
 * ImportExportController read the part they handle. The constructor stores every argument as
 * given, and all properties have public setters, so any text or part can be replaced after
 * construction. CreateEmptyInstance is the way to get an object in which every part is set.
 */
namespace UniversalFunctions.Model
{
    /// <summary>
    /// One universal function record (@BOY_41_FUNCTIONS): code, name, remarks, category, the
    /// function type as an eight-digit pane level, and the settings of each function type. Loaded
    /// from the database only the part of its own type is set; an empty instance has every part.
    /// </summary>
    public class Configuration
    {
        /// <summary>
        /// Arguments are stored without checks, so a null part leaves that property null. Code that
        /// reads a part, such as ImportExportController.AddUdoObject, needs that part to be set.
        /// </summary>
        public Configuration(string code, string name, string remarks, string function,
                             ConfigurationMessage message, ConfigurationSqlReport sqlReport,
                             ConfigurationExternalLauncher externalLauncher, ConfigurationMacro macro,
                             ConfigurationCrystalReport crystalReport, ConfigurationDynamicCode dynamicCode,
                             ConfigurationLineLoop lineLoop, ConfigurationMustHaveSpecificValue mustHaveSpecificValue,
                             ConfigurationContentCreator contentCreator, ConfigurationFileExporter fileExporter,
                             ConfigurationFileImporter fileImporter, string category)
        {
            Code = code;
            Name = name;
            Remarks = remarks;
            Function = function;
            Message = message;
            SqlReport = sqlReport;
            ExternalLauncher = externalLauncher;
            Macro = macro;
            CrystalReport = crystalReport;
            DynamicCode = dynamicCode;
            LineLoop = lineLoop;
            MustHaveSpecificValue = mustHaveSpecificValue;
            ContentCreator = contentCreator;
            FileExporter = fileExporter;
            FileImporter = fileImporter;
            Category = category;
        }

        public string Code { get; set; }
        public string Name { get; set; }
        public string Remarks { get; set; }
        public string Category { get; set; }
        public string Function { get; set; }

        public ConfigurationMessage Message { get; set; }
        public ConfigurationSqlReport SqlReport { get; set; }
        public ConfigurationExternalLauncher ExternalLauncher { get; set; }
        public ConfigurationMacro Macro { get; set; }
        public ConfigurationCrystalReport CrystalReport { get; set; }
        public ConfigurationDynamicCode DynamicCode { get; set; }
        public ConfigurationLineLoop LineLoop { get; set; }
        public ConfigurationMustHaveSpecificValue MustHaveSpecificValue { get; set; }
        public ConfigurationContentCreator ContentCreator { get; set; }
        public ConfigurationFileExporter FileExporter { get; set; }
        public ConfigurationFileImporter FileImporter { get; set; }

        /// <summary>
        /// Empty texts and an empty part of every function type, so the parts can be filled or
        /// read without null checks.
        /// </summary>
        public static Configuration CreateEmptyInstance()
        {
            // The argument order must match the constructor's: category is the last string, after
            // all the parts, not beside the other texts. Swapping them would still compile.
            return new Configuration(string.Empty, string.Empty, string.Empty, string.Empty,
                                     ConfigurationMessage.CreateEmptyInstance(),
                                     ConfigurationSqlReport.CreateEmptyInstance(),
                                     ConfigurationExternalLauncher.CreateEmptyInstance(),
                                     ConfigurationMacro.CreateEmptyInstance(),
                                     ConfigurationCrystalReport.CreateEmptyInstance(),
                                     ConfigurationDynamicCode.CreateEmptyInstance(),
                                     ConfigurationLineLoop.CreateEmptyInstance(),
                                     ConfigurationMustHaveSpecificValue.CreateEmptyInstance(),
                                     ConfigurationContentCreator.CreateEmptyInstance(),
                                     ConfigurationFileExporter.CreateEmptyInstance(),
                                     ConfigurationFileImporter.CreateEmptyInstance(),
                                     string.Empty);
        }
    }
}
