/*
 * Registers the Universal Functions module with the host add-on framework. On setup it creates the
 * user-defined tables, fields and objects that hold function configurations, schedules and
 * batches, then adds menu entries, event filters and help texts, and on upgrade it copies data
 * from older columns. At run time an ActivateUniversalFunction overload wraps a UI event in
 * activation arguments, and ExecuteUniversalFunction reads the stored type code of the function
 * and passes control to the matching function class. The eight-digit type codes built by
 * GetPaneLevelAsString tie together stored records, dispatch, display names and feedback counts,
 * while static properties hold results that ReplaceSpecialKeywords substitutes into text for every
 * caller in the process.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Text;
using UniversalFunctions.Functions.ContentCreator;
using UniversalFunctions.Functions.CrystalReport;
using UniversalFunctions.Functions.DynamicCode;
using UniversalFunctions.Functions.ExternalLauncher;
using UniversalFunctions.Functions.LineLoop;
using UniversalFunctions.Functions.Macro;
using UniversalFunctions.Functions.Message;
using UniversalFunctions.Functions.MustHaveValue;
using UniversalFunctions.Functions.SqlReport;
using SBO.QuariFen;
using SBO.QuariFen.Control;
using SBO.Feedback.Control;
using SBO.Feedback.Model;
using SBO.QuariFen.Model;

using SBO.DataAccess;
using UniversalFunctions.Functions.CrystalReport.Model;
using UniversalFunctions.Functions.DynamicCode.Model;
using UniversalFunctions.Functions.FileExporter.Model;
using UniversalFunctions.Functions.SqlReport.Model;
using UniversalFunctions.Functions.ContentCreator.Model;
using UniversalFunctions.Model;
using SBO.QuariFen.View;
using SBO.QuariFen.LRF;
using SBO.Businesslogic;
using SBO.DI.Metadata;
using Metadata = SBO.DI.Metadata;
using SBO.UI.Events;
using SBO.UI;


using UniversalFunctions.Control;
using UniversalFunctions.Functions.Macro.Control;
using UniversalFunctions.Functions.Macro.Scripter.Control;
using UniversalFunctions.LRF;

using SBO.Logging;
namespace UniversalFunctions
{
    /// <summary>
    /// Each override calls its base method before doing its own work, so whatever the base class
    /// sets up for tables, fields, objects, data and menus exists first. The static members work
    /// without an instance, so function classes can dispatch, translate type codes and substitute
    /// keywords directly through the class name.
    /// </summary>
    public class Module : ModuleAdapter
    {
        /// <summary>
        /// Pane level of each function type on the configuration form; padded to eight digits
        /// (GetPaneLevelAsString) it is the type code stored in U_BOY_FUNC.
        /// </summary>
        public const int PaneLevelMustHaveSpecificValue = 1;
        /// <summary>
        /// The codes run from 1 to 11 with no gaps. ExecuteUniversalFunction,
        /// GetFunctionNameFromFunctionType and ReportFeedback use the matching numeric literals,
        /// not these names, so a value changed here must be changed in those methods too, or stored
        /// records will no longer match.
        /// </summary>
        public const int PaneLevelMessage = 2;
        public const int PaneLevelSqlReport = 3;
        public const int PaneLevelContentCreator = 4;
        public const int PaneLevelExternalLauncher = 5;
        public const int PaneLevelMacro = 6;
        public const int PaneLevelCrystalReport = 7;
        public const int PaneLevelDyamicCode = 8;
        public const int PaneLevelLineLoop = 9;
        public const int PaneLevelFileExporter = 10;
        /// <summary>
        /// The highest code, 11, pads to "00000011". A code above 99999999 would come back from
        /// GetPaneLevelAsString longer than eight characters, which is wider than the BOY_FUNC
        /// field that stores it.
        /// </summary>
        public const int PaneLevelFileImporter = 11;

        /// <summary>
        /// Usage counters for feedback. They are reported with Operation.Append, so each
        /// value is sent as an increment rather than as an absolute total. They are static and are
        /// not synchronised.
        /// </summary>
        public static int MacroWizardUsageCount = 0;
        public static int MacroWizardQuickInsertUsageCount = 0;
        /// <summary>
        /// Being internal, this counter and the two below can only be changed by code in this
        /// assembly. ReportFeedback still reports them in the same way as the public counters.
        /// </summary>
        internal static int GoldenArrowDrillDown = 0;
        internal static int MacroDebugSessionsStarted = 0;
        internal static int MacroAdvancedEditorOpenCount = 0;

        /// <summary>
        /// Only forwards the add-on data to ModuleAdapter. AddonData and EventFilter, which the
        /// methods below use, are not declared in this class, so they come from the base.
        /// </summary>
        public Module(AddonData addonData)
            : base(addonData)
        {
        }

        /// <summary>
        /// Initialised to an empty string, so ReplaceSpecialKeywords has a non-null replacement for
        /// $[LLRESULT.STRING] before anything has assigned a result.
        /// </summary>
        private static string _lineLoopResultAsString = string.Empty;

        /// <summary>
        /// Plain pass-through to the backing field. Nothing in this class resets it, so a value
        /// stays in effect for every later substitution until the next assignment.
        /// </summary>
        public static string LineLoopResultAsString
        {
            get { return _lineLoopResultAsString; }
            set { _lineLoopResultAsString = value; }
        }

        /// <summary>
        /// Starts at 0.0, so $[LLRESULT.NUMBER] is replaced with "0" until something assigns a
        /// value.
        /// </summary>
        public static double LineLoopResultAsDouble { get; set; }

        /// <summary>
        /// Has no initialiser, so it is null until assigned. ReplaceSpecialKeywords reads it only
        /// when the text contains $[CRYSTAL_KEY].
        /// </summary>
        public static string CrystalGoldenArrowKey { get; set; } 

        /// <summary>
        /// The getter is private, so outside code can only write this value. Inside the class only
        /// ReplaceSpecialKeywords reads it, for both the string token and the number token.
        /// </summary>
        public static string B1SearchLoopResultAsString
        {
            private get; set;
        }

        /// <summary>
        /// Builds the feedback under module id BOY_41. When ConfigurationController is not cached,
        /// no entries are added and the module comes back empty, so reporting never triggers a
        /// configuration load from here. The configuration counts are absolute figures taken from
        /// the cache; the five usage counters are added with Operation.Append.
        /// </summary>
        public override FeedbackModule ReportFeedback()
        {
            var moduleFeedback = new FeedbackModule("BOY_41", "Universal Function");

            if (ConfigurationController.IsCached)
            {
                // Fetched once and reused for the total and for every per-type count below. Each
                // element is read through c.Value, so the collection holds key and value pairs
                // whose value carries the Function code.
                var configurations = ConfigurationController.GetConfigurations();

                moduleFeedback.AddEntry(new ModuleEntry("Number of configurations", configurations.Count));
                moduleFeedback.AddEntry(new ModuleEntry("UF Schedules", UniversalFunctionScheduleController.GetSchedules().Count));
                moduleFeedback.AddEntry(new ModuleEntry("UF Batches",
                                                        UniversalFunctionBatchController.GetConfigurations().Count));
                moduleFeedback.AddEntry(new ModuleEntry("Macro wizard usage count", MacroWizardUsageCount,
                                                        Operation.Append));
                moduleFeedback.AddEntry(new ModuleEntry("Macro wizard quick insert usage count",
                                                        MacroWizardQuickInsertUsageCount, Operation.Append));
                // Each per-type count compares the stored Function string with a padded type code.
                // For example, a record whose Function is "00000002" counts under Message. A
                // record whose code matches none of the eleven types adds only to the total.
                moduleFeedback.AddEntry(new ModuleEntry("Message",
                                                        configurations.Count(c => c.Value.Function == GetPaneLevelAsString(2)))
                    );
                moduleFeedback.AddEntry(new ModuleEntry("Must have specific value",
                                                        configurations.Count(c => c.Value.Function == GetPaneLevelAsString(1)))
                    );
                moduleFeedback.AddEntry(new ModuleEntry("SQL Report",
                                                        configurations.Count(c => c.Value.Function == GetPaneLevelAsString(3)))
                    );
                moduleFeedback.AddEntry(new ModuleEntry("Content Creator",
                                                        configurations.Count(c => c.Value.Function == GetPaneLevelAsString(4)))
                    );
                moduleFeedback.AddEntry(new ModuleEntry("External Launcher",
                                                        configurations.Count(c => c.Value.Function == GetPaneLevelAsString(5)))
                    );
                moduleFeedback.AddEntry(new ModuleEntry("Macro",
                                                        configurations.Count(c => c.Value.Function == GetPaneLevelAsString(6)))
                    );
                moduleFeedback.AddEntry(new ModuleEntry("Crystal Report",
                                                        configurations.Count(c => c.Value.Function == GetPaneLevelAsString(7)))
                    );
                moduleFeedback.AddEntry(new ModuleEntry("Line Loop",
                                                        configurations.Count(c => c.Value.Function == GetPaneLevelAsString(9)))
                    );
                // UFFE counts code 10, the file exporter, and UFFI below counts code 11, the file
                // importer.
                moduleFeedback.AddEntry(new ModuleEntry("UFFE",
                                                        configurations.Count(c => c.Value.Function == GetPaneLevelAsString(10)))
                    );
                moduleFeedback.AddEntry(new ModuleEntry("UFFI",
                                                        configurations.Count(c => c.Value.Function == GetPaneLevelAsString(11)))
                    );
                moduleFeedback.AddEntry(new ModuleEntry("DynamicCode",
                                                       configurations.Count(c => c.Value.Function == GetPaneLevelAsString(8))));
                // Nothing in this method resets the counters after they are added, so their values
                // at the time of the call are what gets sent.
                moduleFeedback.AddEntry(new ModuleEntry("GoldenArrowDrillDown", GoldenArrowDrillDown,
                                                      Operation.Append));
                moduleFeedback.AddEntry(new ModuleEntry("Macro Debug Sessions Started", MacroDebugSessionsStarted,
                                                      Operation.Append));
                moduleFeedback.AddEntry(new ModuleEntry("Macro Advanced Editor Open Count", MacroAdvancedEditorOpenCount,
                                                      Operation.Append));
            }

            return moduleFeedback;
        }

        /// <summary>
        /// The base tables are created first. bott_MasterData is used for the functions header and
        /// the batches, bott_Document for schedules, and the L01 to L10 tables are master data
        /// line tables. The line tables must exist before SetupUDO attaches them as children.
        /// </summary>
        public override void SetupTables(ref bool metadataChanges)
        {
            // The same ref flag is passed to every Add call below, so each one can raise it when
            // it changes the database metadata.
            base.SetupTables(ref metadataChanges);

            Metadata.UserDefinedTables.Add("BOY_41_FUNCTIONS", "Universal Functions",
                                                SAPbobsCOM.BoUTBTableType.bott_MasterData, ref metadataChanges);
            Metadata.UserDefinedTables.Add("BOY_41_UFSCHEDULES", "UF Schedules",
                                            SAPbobsCOM.BoUTBTableType.bott_Document, ref metadataChanges);
            Metadata.UserDefinedTables.Add("BOY_41_UFBATCHES", "UF Batch",
                                            SAPbobsCOM.BoUTBTableType.bott_MasterData, ref metadataChanges);

            // Ten line tables, L01 to L10, are created. SetupFields adds columns to L01 through
            // L06 only, and SetupUDO attaches all ten in the same order.
            Metadata.UserDefinedTables.Add("BOY_41_FUNC_L01", "Universal Function - Line 01",
                                                    SAPbobsCOM.BoUTBTableType.bott_MasterDataLines, ref metadataChanges);
            Metadata.UserDefinedTables.Add("BOY_41_FUNC_L02", "Universal Function - Line 02",
                                                    SAPbobsCOM.BoUTBTableType.bott_MasterDataLines, ref metadataChanges);
            Metadata.UserDefinedTables.Add("BOY_41_FUNC_L03", "Universal Function - Line 03",
                                                    SAPbobsCOM.BoUTBTableType.bott_MasterDataLines, ref metadataChanges);
            Metadata.UserDefinedTables.Add("BOY_41_FUNC_L04", "Universal Function - Line 04",
                                                    SAPbobsCOM.BoUTBTableType.bott_MasterDataLines, ref metadataChanges);
            Metadata.UserDefinedTables.Add("BOY_41_FUNC_L05", "Universal Function - Line 05",
                                                    SAPbobsCOM.BoUTBTableType.bott_MasterDataLines, ref metadataChanges);
            Metadata.UserDefinedTables.Add("BOY_41_FUNC_L06", "Universal Function - Line 06",
                                                    SAPbobsCOM.BoUTBTableType.bott_MasterDataLines, ref metadataChanges);
            Metadata.UserDefinedTables.Add("BOY_41_FUNC_L07", "Universal Function - Line 07",
                                                    SAPbobsCOM.BoUTBTableType.bott_MasterDataLines, ref metadataChanges);
            Metadata.UserDefinedTables.Add("BOY_41_FUNC_L08", "Universal Function - Line 08",
                                                    SAPbobsCOM.BoUTBTableType.bott_MasterDataLines, ref metadataChanges);
            Metadata.UserDefinedTables.Add("BOY_41_FUNC_L09", "Universal Function - Line 09",
                                                    SAPbobsCOM.BoUTBTableType.bott_MasterDataLines, ref metadataChanges);
            Metadata.UserDefinedTables.Add("BOY_41_FUNC_L10", "Universal Function - Line 10",
                                                    SAPbobsCOM.BoUTBTableType.bott_MasterDataLines, ref metadataChanges);
        }

        public override void SetupFields(ref bool metadataChanges)
        {
            // Fields are grouped by the function type that uses them, and all of those groups live
            // in the single header table BOY_41_FUNCTIONS, whatever the type of the record. Where
            // a default value is passed, it is given as text, including numeric and enum defaults.
            base.SetupFields(ref metadataChanges);

            //Columns in table function
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNCTIONS", "BOY_FUNC", "Function", 8,
                                                             ref metadataChanges);
            // BOY_FUNC above is eight characters wide, which matches the output of
            // GetPaneLevelAsString; for example an SQL report stores "00000003".
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNCTIONS", "BOY_RMKS", "Remarks", 254,
                                                             ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNCTIONS", "BOY_CATE", "Category", 30,
                                                             ref metadataChanges);

            //columns to message
            Metadata.UserDefinedFields.AddText("BOY_41_FUNCTIONS", "BOY_MSG", "Message", ref metadataChanges);
            // The message type defaults to "MSG" and fits three characters. The flag after it is
            // one character wide and defaults to "Y", the pattern that the Y/N fields below
            // follow.
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNCTIONS", "BOY_MSGT", "MessageType", 3, "MSG",
                                                             true, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNCTIONS", "BOY_MSGB", "MessageBlockEvent", 1, "Y",
                                                             true, ref metadataChanges);

            //columns to SQL
            Metadata.UserDefinedFields.AddText("BOY_41_FUNCTIONS", "BOY_SQL", "SQL", ref metadataChanges);

            //columns to form size
            Metadata.UserDefinedFields.AddNumeric("BOY_41_FUNCTIONS", "BOY_HGT", "FormHeight", ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric("BOY_41_FUNCTIONS", "BOY_WDT", "FormWidth", ref metadataChanges);

            //columns to SQL Report
            Metadata.UserDefinedFields.AddNumeric("BOY_41_FUNCTIONS", "BOY_CL", "CollapsLevel", 3,
                                                        ref metadataChanges);
            // A one-character Y/N flag that defaults to "Y", next to the numeric collapse level
            // above, which is three digits wide.
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNCTIONS", "BOY_SCL", "GridStartCollapsed", 1,
                                                             "Y", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNCTIONS", "BOY_TIT", "FormTitle", 100,
                                                         ref metadataChanges);

            //columns for FormState
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNCTIONS", "BOY_STA", "FormState", 2, "RE", true,
                                                             ref metadataChanges);

            //columns for FormatEx
            Metadata.UserDefinedFields.AddText("BOY_41_FUNCTIONS", "BOY_FOREX", "FormatEx", ref metadataChanges);

            //columns to SQLVar
            Metadata.UserDefinedFields.AddText("BOY_41_FUNCTIONS", "BOY_SQLVAREX", "SqlVarsEx", ref metadataChanges);

            //columns to SQL Report Refresh
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNCTIONS", "BOY_REFR", "Refresh", 2,
                                                             Convert.ToInt32(RefreshOption.NoRefresh).ToString(), true,
                                                             ref metadataChanges);

            //columns for select target
            Metadata.UserDefinedFields.AddText("BOY_41_FUNCTIONS", "BOY_SSDTEX", "SelectTargetEx", ref metadataChanges);

            //columns for auto refreshing
            Metadata.UserDefinedFields.AddNumeric("BOY_41_FUNCTIONS", "BOY_ARSEC", "AutoRefresh Seconds", 11, "0", true,
                                                  ref metadataChanges);

            //columns for External Launcher
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNCTIONS", "BOY_FILE", "File", 254, ref metadataChanges);
            // BOY_ARGSEX is a Text field holding the launcher arguments. The upgrade step for 5.3,
            // MigrateUniversalFunctionExternalLauncherArgsToText, fills it from an older BOY_ARGS
            // column where one exists.
            Metadata.UserDefinedFields.AddText("BOY_41_FUNCTIONS", "BOY_ARGSEX", "Args Ex", ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNCTIONS", "BOY_WDIR", "WorkDir", 254,
                                                             ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNCTIONS", "BOY_STY", "Style", 3, "NOR", true,
                                                             ref metadataChanges);

            //columns for Macro
            Metadata.UserDefinedFields.AddText("BOY_41_FUNCTIONS", "BOY_MCRO", "Macro", ref metadataChanges);
            
            // The macro debug flag defaults to "N".
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNCTIONS", "BOY_MCRODEBUG", "Debug", 1, "N", true, ref metadataChanges);
            
            // The default is the integer value of RenderMode.Xml written as text. The other
            // enum-based defaults in this method follow the same pattern, so renumbering those
            // enums changes the stored defaults that result.
            Metadata.UserDefinedFields.AddNumeric("BOY_41_FUNCTIONS", "BOY_CCRENMODE", "RenderMode", 11, Convert.ToInt32(RenderMode.Xml).ToString(), true, ref metadataChanges);
            
            // columns for Crystal report
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNCTIONS", "BOY_CRFILE", "CrystalReportFile", 254,
                                                             ref metadataChanges);
            // The three Crystal action flags default to open "Y", print "N" and save "N".
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNCTIONS", "BOY_CRACTOR", "CrystalReportOpenReport", 1,
                                                             "Y", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNCTIONS", "BOY_CRACTPR", "CrystalReportPrintReport", 1,
                                                             "N", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNCTIONS", "BOY_CRACTSR", "CrystalReportSaveReport", 1,
                                                             "N", true, ref metadataChanges);
            // The save format defaults to the integer value of CrystalReportSaveFormat.Pdf.
            Metadata.UserDefinedFields.AddNumeric("BOY_41_FUNCTIONS", "BOY_CRSAVEFILEFOR", "CrystalReportSaveFormat",
                                                        11,
                                                        Convert.ToInt32(CrystalReportSaveFormat.Pdf).ToString(), true,
                                                        ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNCTIONS", "BOY_CRPRINTER", "CrystalReportPrinter", 100,
                                                             ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNCTIONS", "BOY_CRSAVEFILE", "CrystalReportSaveFile",
                                                             254, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNCTIONS", "BOY_CRBLOCK", "CrystalReportBlockEvent", 1,
                                                             "Y", true, ref metadataChanges);
            // The database source defaults to the integer value of
            // CrystalReportDatabaseSource.ThisDatabaseCompatibleConnection; the Crystal Report >
            // Source help text in SetupHelpButtons describes the choices.
            Metadata.UserDefinedFields.AddNumeric("BOY_41_FUNCTIONS", "BOY_CRDS", "Crystal Report DB Source", 11,
                                                        Convert.ToInt32(UniversalFunctions.Functions.CrystalReport.Model.CrystalReportDatabaseSource.ThisDatabaseCompatibleConnection).ToString(), true, ref metadataChanges);
            // The number of print copies is three digits wide and defaults to "1".
            Metadata.UserDefinedFields.AddNumeric("BOY_41_FUNCTIONS", "BOY_CRNUMCP", "Crystal Report Print NoOfCopy", 3,
                                                        "1", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNCTIONS", "BOY_OCRAG", "Open after genration", 1,
                                                             "N", true, ref metadataChanges);
            // The viewer type is a five-digit numeric field whose default is the integer value of
            // ReportViewerType.ExternalViewer.
            Metadata.UserDefinedFields.AddNumeric("BOY_41_FUNCTIONS", "BOY_VIEWER", "Viewer type", 5,
                                                        Convert.ToInt32(UniversalFunctions.Functions.CrystalReport.Model.ReportViewerType.ExternalViewer).ToString(CultureInfo.InvariantCulture), true, ref metadataChanges);

            // columns for DynamicCode
            Metadata.UserDefinedFields.AddText("BOY_41_FUNCTIONS", "BOY_DYCO", "DynamicCode", ref metadataChanges);
            // The language is an alpha field one character wide that holds the enum's integer as
            // text, such as the value of ProgrammingLanguage.CSharp. It has room for the values 0
            // to 9 only.
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNCTIONS", "BOY_DYCOL", "DynamicCode Language", 1,
                                                       Convert.ToInt32(ProgrammingLanguage.CSharp).ToString(), true,
                                                       ref metadataChanges);
            // References and using or imports lists are stored as 254-character alpha fields,
            // unlike the code itself, which goes into the Text field BOY_DYCO.
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNCTIONS", "BOY_DYCOR", "DynamicCode References", 254,
                                                       ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNCTIONS", "BOY_DYCOU", "DynamicCode Using/Imports", 254,
                                                       ref metadataChanges);

            //columns for line loop
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNCTIONS", "BOY_LL_IUID", "LL - Item Uid", 10,
                                                       ref metadataChanges);
            // The line loop ignore flags, for the last line and for text and sub lines, both
            // default to "Y".
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNCTIONS", "BOY_LL_ILL", "LL - Ignore Last Line", 1, "Y",
                                                       true,
                                                       ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNCTIONS", "BOY_LL_ITLST", "LL - Ignore Text and Sub", 1,
                                                       "Y",
                                                       true,
                                                       ref metadataChanges);
            // The condition type defaults to NoCondition, and BOY_LL_NCFRT below defaults to
            // Overwrite. These are the settings used when no condition is configured.
            Metadata.UserDefinedFields.AddNumeric("BOY_41_FUNCTIONS", "BOY_LL_CT", "LL - Condition Type", 11,
                                                  Convert.ToInt32(ConfigurationLineLoopConditionType.NoCondition).
                                                      ToString(),
                                                  true, ref metadataChanges);
            // These no-condition function references are eight characters wide, the same width as
            // BOY_UNI in the schedules and batches tables.
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNCTIONS", "BOY_LL_NCFPUF", "LL - NC First Pass UF", 8,
                                                       ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNCTIONS", "BOY_LL_NCLUF", "LL - NC Line UF", 8,
                                                       ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNCTIONS", "BOY_LL_NCFRV", "LL - NC Final Result Value",
                                                       254, ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric("BOY_41_FUNCTIONS", "BOY_LL_NCFRT", "LL - NC Final Result Type", 11,
                                                  Convert.ToInt32(
                                                      ConfigurationLineLoopActionFinalResultType.Overwrite).ToString(),
                                                  true,
                                                  ref metadataChanges);
            // The loop direction defaults to FirstToLast.
            Metadata.UserDefinedFields.AddNumeric("BOY_41_FUNCTIONS", "BOY_LL_DIR", "LL - Direction", 11,
                                                  Convert.ToInt32(ConfigurationLineLoopDirection.FirstToLast).ToString(),
                                                  true, ref metadataChanges);
            Metadata.UserDefinedFields.AddText("BOY_41_FUNCTIONS", "BOY_LL_SCSQL", "LL - Condition SQL",
                                               ref metadataChanges);
            // This freeze flag defaults to "Y" but passes false where the other flags in this
            // method pass true.
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNCTIONS", "BOY_LL_FDLL", "LL - Freeze during loop", 1,
                                                       "Y", false,
                                                       ref metadataChanges);

            //columns for file exporter
            Metadata.UserDefinedFields.AddText("BOY_41_FUNCTIONS", "BOY_FE_HEADERDATAS", "FE - Header data SQL",
                                               ref metadataChanges);
            // Each exporter section has a pair of fields, an SQL variant and a C# variant. All of
            // them are Text fields, so their length is not limited to 254 characters.
            Metadata.UserDefinedFields.AddText("BOY_41_FUNCTIONS", "BOY_FE_HEADERDATAC", "FE - Header data C#",
                                               ref metadataChanges);
            Metadata.UserDefinedFields.AddText("BOY_41_FUNCTIONS", "BOY_FE_BODYDATAS", "FE - Body data SQL",
                                               ref metadataChanges);
            Metadata.UserDefinedFields.AddText("BOY_41_FUNCTIONS", "BOY_FE_BODYDATAC", "FE - Body data C#",
                                               ref metadataChanges);
            Metadata.UserDefinedFields.AddText("BOY_41_FUNCTIONS", "BOY_FE_FOOTERDATAS", "FE - Footer data SQL",
                                               ref metadataChanges);
            Metadata.UserDefinedFields.AddText("BOY_41_FUNCTIONS", "BOY_FE_FOOTERDATAC", "FE - Footer data C#",
                                               ref metadataChanges);
            Metadata.UserDefinedFields.AddText("BOY_41_FUNCTIONS", "BOY_FE_HTEMPLATE", "FE - Header template",
                                               ref metadataChanges);
            Metadata.UserDefinedFields.AddText("BOY_41_FUNCTIONS", "BOY_FE_BTEMPLATE", "FE - Body template",
                                               ref metadataChanges);
            Metadata.UserDefinedFields.AddText("BOY_41_FUNCTIONS", "BOY_FE_FTEMPLATE", "FE - Footer template",
                                               ref metadataChanges);
            Metadata.UserDefinedFields.AddText("BOY_41_FUNCTIONS", "BOY_FE_MAHS", "FE - MAH SQL", ref metadataChanges);
            Metadata.UserDefinedFields.AddText("BOY_41_FUNCTIONS", "BOY_FE_MAHC", "FE - MAH C#", ref metadataChanges);
            Metadata.UserDefinedFields.AddText("BOY_41_FUNCTIONS", "BOY_FE_FILENAME", "FE - File name", ref metadataChanges);
            Metadata.UserDefinedFields.AddText("BOY_41_FUNCTIONS", "BOY_FE_CODER", "FE - Code ref", ref metadataChanges);
            // The exporter file type defaults to Xml, and the encoding below defaults to the text
            // "utf-8".
            Metadata.UserDefinedFields.AddNumeric("BOY_41_FUNCTIONS", "BOY_FE_FILETYPE", "FE - File type", 11, Convert.ToInt32(ConfigurationFileExporterFileType.Xml).ToString(), true, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNCTIONS", "BOY_FE_ENCODING", "FE - File encoding", 254, "utf-8", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNCTIONS", "BOY_FE_OPENDOC", "Open after generation", 1, "N", true, ref metadataChanges);
            // The export type defaults to Single, and the date format further down defaults to the
            // .NET custom pattern "MM/dd/yyyy", which puts the month first.
            Metadata.UserDefinedFields.AddNumeric("BOY_41_FUNCTIONS", "BOY_FE_EXPORTTYPE", "FE - Export type", 11, Convert.ToInt32(ConfigurationFileExporterType.Single).ToString(), true, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNCTIONS", "BOY_FE_FORNGS", "FE - format NGS", 100, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNCTIONS", "BOY_FE_FORNDS", "FE - format NDS", 100, ref metadataChanges);
            // Unlike the two format fields above, which are 100-character alpha fields, this one
            // is numeric.
            Metadata.UserDefinedFields.AddNumeric("BOY_41_FUNCTIONS", "BOY_FE_FORNDD", "FE - format NDD", 11, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNCTIONS", "BOY_FE_FORDTF", "FE - date format", 50, "MM/dd/yyyy", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNCTIONS", "BOY_FE_LOG", "FE - Log folder", 254, ref metadataChanges);

            // columns for file importer
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNCTIONS", "BOY_FI_GUIDOFCO", "FI - Guid of code", 254, ref metadataChanges);
            // The work, success, error and log folders are each 254-character alpha fields with no
            // default.
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNCTIONS", "BOY_FI_WORK", "FI - Work folder", 254, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNCTIONS", "BOY_FI_SUCCESS", "FI - Success folder", 254, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNCTIONS", "BOY_FI_ERROR", "FI - Error folder", 254, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNCTIONS", "BOY_FI_LOG", "FI - Log folder", 254, ref metadataChanges);
            // The importer file filter defaults to "*.*".
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNCTIONS", "BOY_FI_FFILTER", "FI - Filter", 254, "*.*", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddText("BOY_41_FUNCTIONS", "BOY_FI_CODEREF", "FE - Code ref", ref metadataChanges);


            //Columns in Table UF Schedules
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_UFSCHEDULES", "BOY_NAME", "Name", 254, ref metadataChanges);
            // The function reference is eight characters wide, like BOY_FUNC and the line loop
            // function fields.
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_UFSCHEDULES", "BOY_UNI", "UF id", 8, ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric("BOY_41_UFSCHEDULES", "BOY_UNITYPE", "UF id type",
                                                        ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_UFSCHEDULES", "BOY_CONFID", "Config id", 100,
                                                         ref metadataChanges);
            // Schedules default to active, with logging on.
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_UFSCHEDULES", "BOY_ACTIVE", "Active", 1, "Y", true,
                                                             ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_UFSCHEDULES", "BOY_LOGGING", "Logging", 1, "Y", true,
                                                             ref metadataChanges);

            //Columns in Table UF Lines 01
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNC_L01", "BOY_ITM", "ItemUid", 10, ref metadataChanges);
            // L01 rows address an item and a column by uid, ten characters each. L02 uses the same
            // ten-character width for BOY_UID.
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNC_L01", "BOY_COL", "ColumnUid", 10,
                                                         ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNC_L01", "BOY_DESC", "Description", 100,
                                                         ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNC_L01", "BOY_ILL", "IgnoreLastLine", 1, "Y", true,
                                                             ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNC_L01", "BOY_VV", "ValidValues", 254,
                                                         ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNC_L01", "BOY_ETV", "Empty Value", 100,
                                                         ref metadataChanges);
            // The value type defaults to DynamicItemDataFormatType.String.
            Metadata.UserDefinedFields.AddNumeric("BOY_41_FUNC_L01", "BOY_VTYP", "Value Type", 11,
                                                        Convert.ToInt32(DynamicItemDataFormatType.String).ToString(),
                                                        true, ref metadataChanges);

            // Columns in Table UF Lines 02
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNC_L02", "BOY_ACT", "Active", 1, "Y", true, ref metadataChanges);
            // L02 rows each describe one form item: its position, size, pane range, binding,
            // validity values and display style.
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNC_L02", "BOY_BFLD", "BindingField", 20, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNC_L02", "BOY_BTBL", "BindingTable", 20, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNC_L02", "BOY_DESC", "DescriptionAndCaption", 100, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNC_L02", "BOY_EAD", "EditAbleInAdd", 1, "Y", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNC_L02", "BOY_EFI", "EditAbleInFind", 1, "Y", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNC_L02", "BOY_EOK", "EditAbleInOk", 1, "Y", true, ref metadataChanges);
            // FromPane and ToPane default to 0.
            Metadata.UserDefinedFields.AddNumeric("BOY_41_FUNC_L02", "BOY_FPN", "FromPane", 11, "0", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric("BOY_41_FUNC_L02", "BOY_HGT", "Height", ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric("BOY_41_FUNC_L02", "BOY_LFT", "Left", ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric("BOY_41_FUNC_L02", "BOY_TOP", "Top", ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric("BOY_41_FUNC_L02", "BOY_TPN", "ToPane", 11, "0", true, ref metadataChanges);
            // The type and text style are stored as alpha fields eight characters wide with a
            // default of "0", while the colours and font size further down are numeric fields.
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNC_L02", "BOY_TYP", "Type", 8, "0", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNC_L02", "BOY_UID", "Uid", 10, ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric("BOY_41_FUNC_L02", "BOY_WDT", "Width", ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNC_L02", "BOY_VV", "ValidValues", 254, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNC_L02", "BOY_AFM", "AffectsFormMode", 1, "Y", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNC_L02", "BOY_RJ", "RightJustified", 1, "N", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNC_L02", "BOY_SZ", "SuppressZeroes", 1, "N", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNC_L02", "BOY_TS", "TextStyle", 8, "0", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric("BOY_41_FUNC_L02", "BOY_FC", "ForeColor", ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric("BOY_41_FUNC_L02", "BOY_BC", "BackColor", ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric("BOY_41_FUNC_L02", "BOY_FS", "FontSize", ref metadataChanges);
            // The linked object defaults to the text "-1".
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNC_L02", "BOY_LO", "LinkedObject", 20, "-1", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNC_L02", "BOY_LT", "LinkTo", 10, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNC_L02", "BOY_GW", "GroupWith", 10, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNC_L02", "BOY_VOFF", "ValOff", 254, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNC_L02", "BOY_VON", "ValOn", 254, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNC_L02", "BOY_ISPASS", "Is Password", 1, "N", true, ref metadataChanges);

            // Columns in Table UF Lines 03
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNC_L03", "BOY_PAR", "Parameter", 254, ref metadataChanges);
            // The parameter name is limited to 254 characters, but the value is a Text field with
            // no such limit.
            Metadata.UserDefinedFields.AddText("BOY_41_FUNC_L03", "BOY_VAL", "Value", ref metadataChanges);

            //Columns in Table UF Lines 04
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNC_L04", "BOY_LL_RES", "LL Action - Result", 254, ref metadataChanges);
            // L04 rows hold line loop actions. Break loop defaults to "N" and the final result
            // type defaults to Overwrite, the same default as BOY_LL_NCFRT in the header.
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNC_L04", "BOY_LL_BL", "LL Action - Break Loop", 1, "N", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNC_L04", "BOY_LL_FPUF", "LL Action -  First Pass UF", 8, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNC_L04", "BOY_LL_LUF", "LL Action - Line UF", 8, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNC_L04", "BOY_LL_FRV", "LL Action - Final value", 254, ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric("BOY_41_FUNC_L04", "BOY_LL_FRT", "LL Action - Final type", 11, Convert.ToInt32(ConfigurationLineLoopActionFinalResultType.Overwrite).ToString(), true, ref metadataChanges);

            //Columns in Table UF Lines 05
            Metadata.UserDefinedFields.AddNumeric("BOY_41_FUNC_L05", "BOY_LL_FRC", "LL - Final Result Condition", 11, Convert.ToInt32(ConfigurationLineLoopFinalResultCondition.DoNotExecute).ToString(), true, ref metadataChanges);
            // L05 rows hold final result conditions. The condition defaults to DoNotExecute, the
            // compare type to Equal and the compare value type to String.
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNC_L05", "BOY_LL_FRCCV", "LL - FR Condition CompareValue", 254, ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric("BOY_41_FUNC_L05", "BOY_LL_FRCT", "LL - FR CompareType", 11, Convert.ToInt32(ConfigurationLineLoopFinalResultCompareType.Equal).ToString(), true, ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric("BOY_41_FUNC_L05", "BOY_LL_FRCVT", "LL - FR CompareValue Type", 11, Convert.ToInt32(ConfigurationLineLoopFinalResultCompareValueType.String).ToString(), true, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNC_L05", "BOY_LL_FRUF", "LL - FR UF", 8, ref metadataChanges);

            // Columns for file exporter - data
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_FUNC_L06", "BOY_FE_KEY", "FE - Key", 254, ref metadataChanges);
            // L06 rows pair a key with Text data, and the type of each row defaults to
            // ConfigurationFileExporterDataTypes.SQL.
            Metadata.UserDefinedFields.AddText("BOY_41_FUNC_L06", "BOY_FE_DATA", "FE - Data", ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric("BOY_41_FUNC_L06", "BOY_FE_TYPE", "FE - Type", 11, Convert.ToInt32(ConfigurationFileExporterDataTypes.SQL).ToString(), true, ref metadataChanges);


            //Columns in Table UF Batches
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_UFBATCHES", "BOY_REMARK", "Remarks", 254, ref metadataChanges);
            // Batches default to active, shown in form, and with logging on.
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_UFBATCHES", "BOY_ACTIVE", "Active", 1, "Y", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_UFBATCHES", "BOY_SHOWIF", "Show in form", 1, "Y", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_UFBATCHES", "BOY_LOGGING", "Logging", 1, "Y", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddText("BOY_41_UFBATCHES", "BOY_SQL", "SQL", ref metadataChanges);
            Metadata.UserDefinedFields.AddText("BOY_41_UFBATCHES", "BOY_USERS", "Users", ref metadataChanges);
            // The user settings default to "0", written with 0.ToString().
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_UFBATCHES", "BOY_USETTINGS", "Usersettings", 1, 0.ToString(), true, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_41_UFBATCHES", "BOY_UNI", "UF id", 8, ref metadataChanges);
        }

        /// <summary>
        /// Registers three objects: a master data object for functions with all ten line tables
        /// attached, a document object for schedules, and a master data object for batches with no
        /// lines. Each object names its header table and the fields that the platform's find dialog
        /// searches on.
        /// </summary>
        public override void SetupUDO(ref bool metadataChanges)
        {
            // The base objects are set up first, then each registration below reports changes
            // through the shared ref flag.
            base.SetupUDO(ref metadataChanges);

            // Functions and batches search on Code and Name, the key columns of their master data
            // tables, and use the platform's own translated captions.
            UserDefinedObjectsSearchFields defaultHeaderSearchFields = new UserDefinedObjectsSearchFields();
            defaultHeaderSearchFields.Add("Code", SboTranslation.Code);
            defaultHeaderSearchFields.Add("Name", SboTranslation.Name);

            // This list has the same order as the line tables created in SetupTables. A new line
            // table has to be added both there and here before it becomes part of the functions
            // object.
            UserDefinedObjectsLines udoLines = new UserDefinedObjectsLines();
            udoLines.Add("BOY_41_FUNC_L01");
            udoLines.Add("BOY_41_FUNC_L02");
            udoLines.Add("BOY_41_FUNC_L03");
            udoLines.Add("BOY_41_FUNC_L04");
            udoLines.Add("BOY_41_FUNC_L05");
            udoLines.Add("BOY_41_FUNC_L06");
            udoLines.Add("BOY_41_FUNC_L07");
            udoLines.Add("BOY_41_FUNC_L08");
            udoLines.Add("BOY_41_FUNC_L09");
            udoLines.Add("BOY_41_FUNC_L10");

            // The object code, BOY_41_FUNCTIONS, is the same as its header table name and as the
            // first menu uid in SetupMenuItems.
            Metadata.UserDefinedObjects.AddMasterDataUdo("BOY_41_FUNCTIONS", "Universal Functions",
                                                              "BOY_41_FUNCTIONS", false, true, false,
                                                              defaultHeaderSearchFields, udoLines, ref metadataChanges);

            // Schedules are a document object, so their search fields are DocEntry, the document
            // number key, and U_BOY_NAME. That is the BOY_NAME field from SetupFields with the U_
            // prefix the platform adds to user fields.
            UserDefinedObjectsSearchFields defaultHeaderSearchFields2 = new UserDefinedObjectsSearchFields();
            defaultHeaderSearchFields2.Add("DocEntry", "Number");
            defaultHeaderSearchFields2.Add("U_BOY_NAME", "Name");


            // The object code BOY_41_UFSCHEDULE differs from its table BOY_41_UFSCHEDULES, and it
            // is the form type that SetupEventFilter registers for schedule events.
            Metadata.UserDefinedObjects.AddDocumentUdo("BOY_41_UFSCHEDULE", "UF Schedule",
                                                            "BOY_41_UFSCHEDULES", false, false, true, false, false,
                                                            defaultHeaderSearchFields2, ref metadataChanges);

            UserDefinedObjectsSearchFields defaultHeaderSearchFields3 = new UserDefinedObjectsSearchFields();
            defaultHeaderSearchFields3.Add("Code", SboTranslation.Code);
            defaultHeaderSearchFields3.Add("Name", SboTranslation.Name);

            // Batches use the overload without a lines argument, so the batch object has a header
            // table only.
            Metadata.UserDefinedObjects.AddMasterDataUdo("BOY_41_UFBATCH", "UF Batch",
                                                              "BOY_41_UFBATCHES", false, true, false,
                                                              defaultHeaderSearchFields3, ref metadataChanges);
        }

        public override void SetupData()
        {
            base.SetupData();

            // Runs after the base data setup, so anything the base method creates already exists
            // when the predefined data is loaded.
            DataStore.LoadPredefined();
        }

        public override void SetupMenuItems()
        {
            base.SetupMenuItems();

            // The first two uids are the object codes registered in SetupUDO; the captions come
            // from the module's translation resources.
            AddonData.AddonMenuItemHeader.AddMenuItem("BOY_41_FUNCTIONS", LRF.Translation.UniversalFunctionConfiguration);
            AddonData.AddonMenuItemHeader.AddMenuItem("BOY_41_UFBATCH", LRF.Translation.UnversalFunctionBatchConfiguration);
            AddonData.AddonMenuItemHeader.AddMenuItem("BOY_41_UFBRUNNER", LRF.Translation.UniversalFunctionBatchRunner);
            AddonData.AddonMenuItemHeader.AddMenuItem("BOY_41_UFSCHEDULES", LRF.Translation.UniversalFunctionSchedules);
        }

        /// <summary>
        /// Each Add pairs a UI event type with the form type ids it applies to, and the inherited
        /// EventFilter that all these calls fill is returned at the end. A form type that is not
        /// listed for an event type is not named in that event's filter.
        /// </summary>
        public override AddonEventFilter SetupEventFilter()
        {
            // Menu clicks are registered with an empty form-type array rather than a list of
            // forms.
            EventFilter.Add(SAPbouiCOM.BoEventTypes.et_MENU_CLICK, new string[0]);

            // Item presses cover the configuration, report, wizard, exporter, batch and schedule
            // forms. A new form that needs button handling must be added to this list.
            EventFilter.Add(SAPbouiCOM.BoEventTypes.et_ITEM_PRESSED, new[] { "BOY_41_Config", "BOY_41_SQLREPORT", "BOY_41_SQLREPORTVAR", "BOY_41_PRINTER", "BOY_41_SELECTUF", "BOY_41_MAC_WIZ", "BOY_41_IE", "BOY_41_SQLFORWIZ", "SBO_41_SQLVARW", "BOY_41_UFSCHEDULE", "BOY_41_FE_SDF", "BOY_41_FE_TSF", "BOY_41_FE_LSDF", "BOY_41_FE_DFF", "BOY_41_BATCHCFFORM", "BOY_41_BATCCRFROM", "BOY_41_SCHPREV", "BOY_41_BATCHRSFROM", "BOY_41_FE_LSF" });
            EventFilter.Add(SAPbouiCOM.BoEventTypes.et_MATRIX_LINK_PRESSED, new[] { "BOY_41_Config", "BOY_41_SQLREPORT", "BOY_41_IRF", "BOY_41_SQLFORWIZ" });
            EventFilter.Add(SAPbouiCOM.BoEventTypes.et_CLICK, new[] { "BOY_41_SQLREPORT", "BOY_41_Config", "BOY_41_SELECTUF", "BOY_41_SQLFORWIZ", "SBO_41_SQLVARW" , "BOY_41_SCHPREV" , "BOY_41_BATCHRSFROM", "BOY_41_BATCCRFROM" , "BOY_41_FE_LSDF"});
            // Double-click is registered here and again below with a different list of form types.
            // How the two lists combine is decided by EventFilter.Add.
            EventFilter.Add(SAPbouiCOM.BoEventTypes.et_DOUBLE_CLICK, new[] { "BOY_41_SQLREPORT", "BOY_41_FE_LSF", "BOY_41_SELECTUF" });
            EventFilter.Add(SAPbouiCOM.BoEventTypes.et_COMBO_SELECT, new[] { "BOY_41_Config", "BOY_41_MAC_WIZ", "BOY_41_SQLFORWIZ", "BOY_41_UFSCHEDULE", "BOY_41_FE_SDF", "BOY_41_FE_LSDF", "SBO_41_SQLVARW", });
            EventFilter.Add(SAPbouiCOM.BoEventTypes.et_LOST_FOCUS, new[] { "BOY_41_Config" });
            EventFilter.Add(SAPbouiCOM.BoEventTypes.et_FORM_DATA_LOAD, new[] { "BOY_41_UFSCHEDULE", "BOY_41_BATCHCFFORM", "BOY_41_Config" });
            EventFilter.Add(SAPbouiCOM.BoEventTypes.et_FORM_RESIZE, new[] { "BOY_41_Config", "BOY_41_CVCFORM", "BOY_41_FE_SDF", "BOY_41_SQLREPORT" });
            EventFilter.Add(SAPbouiCOM.BoEventTypes.et_DOUBLE_CLICK, new [] { "BOY_41_PRINTER", "BOY_41_SQLREPORT", "BOY_41_Config" });
            EventFilter.Add(SAPbouiCOM.BoEventTypes.et_VALIDATE, new[] { "BOY_41_Config", "BOY_41_SQLFORWIZ", "SBO_41_SQLVARW" });
            EventFilter.Add(SAPbouiCOM.BoEventTypes.et_RIGHT_CLICK, new[] { "BOY_41_Config", "BOY_41_SQLREPORT", "BOY_41_SQLREPORTVAR" });
            EventFilter.Add(SAPbouiCOM.BoEventTypes.et_KEY_DOWN, new[] { "BOY_41_Config", "BOY_41_SELECTUF", "BOY_41_MAC_WIZ" });
            EventFilter.Add(SAPbouiCOM.BoEventTypes.et_CHOOSE_FROM_LIST, new[] { "BOY_41_SQLREPORTVAR", "BOY_41_UFSCHEDULE", "BOY_41_BATCHCFFORM", "BOY_41_SQLFORWIZ" });
            // Form type "0" is included for form loads; EventItem reacts to that same form type
            // while a form is loading.
            EventFilter.Add(SAPbouiCOM.BoEventTypes.et_FORM_LOAD, new[] { "0", "BOY_41_BATCHCFFORM", "BOY_41_UFSCHEDULE"});
            // Data delete, update and add are each registered for the same three forms: schedules,
            // batch configuration and function configuration.
            EventFilter.Add(SAPbouiCOM.BoEventTypes.et_FORM_DATA_DELETE, new[] { "BOY_41_UFSCHEDULE", "BOY_41_BATCHCFFORM", "BOY_41_Config" });

            EventFilter.Add(SAPbouiCOM.BoEventTypes.et_FORM_DATA_UPDATE, new[] { "BOY_41_UFSCHEDULE", "BOY_41_BATCHCFFORM", "BOY_41_Config" });
            
            EventFilter.Add(SAPbouiCOM.BoEventTypes.et_FORM_DATA_ADD, new[] { "BOY_41_UFSCHEDULE", "BOY_41_BATCHCFFORM", "BOY_41_Config" });

            // Close and activate are registered only for these two forms, which are also the ones
            // that have resize registered besides the configuration and report forms.
            EventFilter.Add(SAPbouiCOM.BoEventTypes.et_FORM_CLOSE, new[] { "BOY_41_FE_SDF", "BOY_41_CVCFORM" });
            EventFilter.Add(SAPbouiCOM.BoEventTypes.et_FORM_ACTIVATE, new[] { "BOY_41_FE_SDF", "BOY_41_CVCFORM" });
            return EventFilter;
        }

        /// <summary>
        /// Wraps an item event. The event's row is passed to CommonEventObject in both row
        /// positions, and its object key is null. After the function has run, the bubble flag it
        /// may have changed is copied back to pVal, which lets a function stop the platform's own
        /// handling of the event.
        /// </summary>
        public static void ActivateUniversalFunction(AddonData addonData, B1ItemEvent pVal, B1Form eventForm,
                                              string universalFunctionToActivate)
        {
            IFunctionActivationArguments args = new FunctionActivationArguments(universalFunctionToActivate)
            {
                AddOnData = addonData,
                CommonEvent = new CommonEventObject(pVal.BubbleEvent, pVal.Row, pVal.Row, pVal.FormTypeEx, null),
                CurrentForm = eventForm
            };

            // Runs synchronously, so args.CommonEvent holds the function's final bubble decision
            // when the call returns.
            ExecuteUniversalFunction(universalFunctionToActivate, args);

            pVal.BubbleEvent = args.CommonEvent.BubbleEvent;
        }

        /// <summary>
        /// Wraps a form data event. There is no row, so -1 goes in both row positions, and
        /// pVal.ObjectKey is passed so the function can tell which record the add, update, load or
        /// delete concerns.
        /// </summary>
        public static void ActivateUniversalFunction(AddonData addonData, B1FormDataEvent pVal, B1Form eventForm,
                                              string universalFunctionToActivate)
        {
            IFunctionActivationArguments args = new FunctionActivationArguments(universalFunctionToActivate)
            {
                AddOnData = addonData,
                CommonEvent = new CommonEventObject(pVal.BubbleEvent, -1, -1, pVal.FormTypeEx, pVal.ObjectKey),
                CurrentForm = eventForm
            };

            ExecuteUniversalFunction(universalFunctionToActivate, args);

            pVal.BubbleEvent = args.CommonEvent.BubbleEvent;
        }

        /// <summary>
        /// Wraps a menu event. The form type is read from eventForm.TypeEx, so eventForm must not
        /// be null here or the call throws NullReferenceException before the function runs.
        /// </summary>
        public static void ActivateUniversalFunction(AddonData addonData, B1MenuEvent pVal, B1Form eventForm,
                                              string universalFunctionToActivate)
        {
            IFunctionActivationArguments args = new FunctionActivationArguments(universalFunctionToActivate)
            {
                AddOnData = addonData,
                CommonEvent = new CommonEventObject(pVal.BubbleEvent, -1, -1, eventForm.TypeEx, null),
                CurrentForm = eventForm
            };

            ExecuteUniversalFunction(universalFunctionToActivate, args);

            pVal.BubbleEvent = args.CommonEvent.BubbleEvent;
        }

        /// <summary>
        /// Runs a function with no event behind it. The bubble flag starts as true and is not read
        /// back afterwards, so any change a function makes to it has no effect outside.
        /// </summary>
        public static void ActivateUniversalFunction(AddonData addonData, B1Form eventForm,
                                              string universalFunctionToActivate)
        {
            IFunctionActivationArguments args = new FunctionActivationArguments(universalFunctionToActivate)
            {
                AddOnData = addonData,
                CommonEvent = new CommonEventObject(true, -1, -1, eventForm.TypeEx, null),
                CurrentForm = eventForm
            };

            ExecuteUniversalFunction(universalFunctionToActivate, args);
        }

        /// <summary>
        /// Resolves the stored type code of the function and creates a new instance of the matching
        /// function class on each call, then hands it the arguments. The test order follows no
        /// numeric sequence, but the codes are all distinct, so at most one branch matches.
        /// SqlErrorException is shown in SqlErrorForm; any other exception propagates to the
        /// caller.
        /// </summary>
        public static void ExecuteUniversalFunction(string universalFunctionToActivate, IFunctionActivationArguments args)
        {
            try
            {
                // For example, a function configured as a macro yields "00000006", which selects
                // the Macro branch below.
                string functionType =
                    UniversalFunctionController.GetUniversalFunctionType(universalFunctionToActivate);
                if (functionType == GetPaneLevelAsString(1))
                {
                    var function = new UniversalFunctions.Functions.MustHaveValue.Function();
                    function.ActivateFunction(args);
                }
                else if (functionType == GetPaneLevelAsString(2))
                {
                    var function = new UniversalFunctions.Functions.Message.Function();
                    function.ActivateFunction(args);
                }
                else if (functionType == GetPaneLevelAsString(5))
                {
                    var function = new UniversalFunctions.Functions.ExternalLauncher.Function();
                    function.ActivateFunction(args);
                }
                else if (functionType == GetPaneLevelAsString(3))
                {
                    var function = new UniversalFunctions.Functions.SqlReport.Function();
                    function.ActivateFunction(args);
                }
                else if (functionType == GetPaneLevelAsString(4))
                {
                    var function = new UniversalFunctions.Functions.ContentCreator.Function();
                    function.ActivateFunction(args);
                }
                else if (functionType == GetPaneLevelAsString(6))
                {
                    var function = new UniversalFunctions.Functions.Macro.Function();
                    function.ActivateFunction(args);
                }
                else if (functionType == GetPaneLevelAsString(7))
                {
                    var function = new UniversalFunctions.Functions.CrystalReport.Function();
                    function.ActivateFunction(args);
                }
                else if (functionType == GetPaneLevelAsString(8))
                {
                    var function = new UniversalFunctions.Functions.DynamicCode.Function();
                    function.ActivateFunction(args);
                }
                else if (functionType == GetPaneLevelAsString(9))
                {
                    var function = new UniversalFunctions.Functions.LineLoop.Function();
                    function.ActivateFunction(args);
                }
                else if (functionType == GetPaneLevelAsString(10))
                {
                    var function = new UniversalFunctions.Functions.FileExporter.Function();
                    function.ActivateFunction(args);
                }
                else if (functionType == GetPaneLevelAsString(11))
                {
                    var function = new UniversalFunctions.Functions.FileImporter.Function();
                    function.ActivateFunction(args);
                }
                else
                    SBO.UI.Notification.MessageBox(Translation.UniversalFunctionWithCode + ": " + universalFunctionToActivate +
                                            " " +
                                            Translation.WasEitherNotFoundOrHadAUnknownFunctionType);
            }
            catch (SqlErrorException ex)
            {
                // Only SQL errors are caught and shown in their own form, and the caller's bubble
                // flag is left as the function last set it.
                SqlErrorForm.OpenForm(ex);
            }
        }

        /// <summary>
        /// Maps a padded type code to its translated display name, using the same eleven codes as
        /// ExecuteUniversalFunction. For example "00000007" returns the Crystal Report caption.
        /// </summary>
        public static string GetFunctionNameFromFunctionType(string type)
        {
            if (type == GetPaneLevelAsString(1))
                return Translation.MustHaveSpecificValue;
            else if (type == GetPaneLevelAsString(2))
                return SboTranslation.Message;
            else if (type == GetPaneLevelAsString(5))
                return Translation.ExternalLauncher;
            else if (type == GetPaneLevelAsString(3))
                return Translation.SqlReport;
            else if (type == GetPaneLevelAsString(4))
                return Translation.ContentCreator;
            else if (type == GetPaneLevelAsString(6))
                return Translation.Macro;
            else if (type == GetPaneLevelAsString(7))
                return SboTranslation.CrystalReport;
            else if (type == GetPaneLevelAsString(8))
                return Translation.DynamicCode;
            else if (type == GetPaneLevelAsString(9))
                return Translation.LineLoop;
            else if (type == GetPaneLevelAsString(10))
                return Translation.FileExporter;
            else if (type == GetPaneLevelAsString(11))
                return Translation.FileImporter;

            // Any code that matches no type, including null, gives an empty string rather than an
            // error.
            return string.Empty;
        }

        /// <summary>
        /// Pads the number with leading zeros to eight characters, the width of BOY_FUNC. For
        /// example, 3 becomes "00000003" and 10 becomes "00000010". A value that is already eight
        /// or more characters long is returned unchanged.
        /// </summary>
        public static string GetPaneLevelAsString(int panelevel)
        {
            string panelevelAsString = panelevel.ToString();

            while (panelevelAsString.Length < 8) panelevelAsString = "0" + panelevelAsString;

            return panelevelAsString;
        }

        /// <summary>
        /// Replaces five case-insensitive tokens in turn with the current static results, and
        /// returns the input unchanged when none is present. The value must not be null, because
        /// Regex.IsMatch rejects null. The dot in each pattern is unescaped, so it matches any
        /// single character between the two words.
        /// </summary>
        public static string ReplaceSpecialKeywords(string value, bool invariant)
        {
            if (System.Text.RegularExpressions.Regex.IsMatch(value, @"\$\[LLRESULT.STRING\]", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
            {
                value = System.Text.RegularExpressions.Regex.Replace(value, @"\$\[LLRESULT.STRING\]", LineLoopResultAsString, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            }
            if (System.Text.RegularExpressions.Regex.IsMatch(value, @"\$\[LLRESULT.NUMBER\]", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
            {
                // With invariant set, the number always uses a dot as decimal separator; without
                // it, the current culture decides. For example, 1234.5 becomes "1234.5" invariant
                // but "1234,5" under a culture that uses a comma.
                value = invariant ? System.Text.RegularExpressions.Regex.Replace(value, @"\$\[LLRESULT.NUMBER\]", LineLoopResultAsDouble.ToString(CultureInfo.InvariantCulture), System.Text.RegularExpressions.RegexOptions.IgnoreCase) : System.Text.RegularExpressions.Regex.Replace(value, @"\$\[LLRESULT.NUMBER\]", LineLoopResultAsDouble.ToString(), System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            }
            if (System.Text.RegularExpressions.Regex.IsMatch(value, @"\$\[B1SRESULT.STRING\]", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
            {
                // Replacements are applied one after another, so a substituted value that itself
                // contains a token handled later, such as $[CRYSTAL_KEY], is also replaced. The
                // replacement text follows regex substitution rules, so a "$" in a stored value is
                // read as substitution syntax.
                value = System.Text.RegularExpressions.Regex.Replace(value, @"\$\[B1SRESULT.STRING\]", B1SearchLoopResultAsString, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            }
            if (System.Text.RegularExpressions.Regex.IsMatch(value, @"\$\[B1SRESULT.NUMBER\]", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
            {
                value = invariant ? System.Text.RegularExpressions.Regex.Replace(value, @"\$\[B1SRESULT.NUMBER\]", Convert.ToDouble(B1SearchLoopResultAsString).ToString(CultureInfo.InvariantCulture), System.Text.RegularExpressions.RegexOptions.IgnoreCase) : System.Text.RegularExpressions.Regex.Replace(value, @"\$\[B1SRESULT.NUMBER\]", Convert.ToDouble(B1SearchLoopResultAsString).ToString(), System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            }
            if (System.Text.RegularExpressions.Regex.IsMatch(value, @"\$\[CRYSTAL_KEY\]", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
            {
                value = System.Text.RegularExpressions.Regex.Replace(value, @"\$\[CRYSTAL_KEY\]", CrystalGoldenArrowKey, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            }

            return value;
        }

        /// <summary>
        /// After the base handling, reacts only to form type "0" while it is loading, which is the
        /// form-load registration for "0" in SetupEventFilter, and passes that form to
        /// AutoPressNextPopupController.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx == "0" && pVal.IsFormLoading())
            {
                try
                {
                    AutoPressNextPopupController.HandleEvent(eventForm);
                }
                catch (Exception ex)
                {
                    // The translated message is used as a format string twice. The log gets it
                    // formatted with the whole exception, the status bar with only ex.Message, and
                    // the exception does not propagate, so event processing continues.
                    string message = Translation.ErrorAutoPressingNextPopup;
                    Log.WriteDefaultLogEntry(String.Format(message, ex), SBO.Logging.LogEntryType.Error);

                    SBO.UI.Notification.StatusbarError(String.Format(message, ex.Message));
                }
            }
        }

        /// <summary>
        /// After the base upgrade, runs each data migration whose version threshold
        /// AddonVersionController decides this upgrade crosses. The 5.2 step is checked before the
        /// 5.3 step, and both can run in one upgrade.
        /// </summary>
        public override void EventUpgrade(Version previousVersion, Version runningVersion, ref bool metadataChanges)
        {
            base.EventUpgrade(previousVersion, runningVersion, ref metadataChanges);

            if (AddonVersionController.ShouldDoUpgradeLogic(previousVersion, runningVersion, new Version(5, 2, 0, 0)))
            {
                MigrateAlphaRegularDataToTextFields();
            }

            if (AddonVersionController.ShouldDoUpgradeLogic(previousVersion, runningVersion, new Version(5, 3, 0, 0)))
            {
                MigrateUniversalFunctionExternalLauncherArgsToText();
            }
        }

        /// <summary>
        /// Copies the external launcher arguments from the older BOY_ARGS column into the Text
        /// field BOY_ARGSEX.
        /// </summary>
        private void MigrateUniversalFunctionExternalLauncherArgsToText()
        {
            // The UPDATE names the old column directly, so it runs only when that field exists in
            // the table.
            if (Metadata.UserDefinedFields.ExistField("BOY_41_FUNCTIONS", "BOY_ARGS"))
            {
                // For example, this expands to UPDATE [@BOY_41_FUNCTIONS] SET U_BOY_ARGSEX =
                // U_BOY_ARGS WHERE U_BOY_ARGSEX LIKE '' OR U_BOY_ARGSEX IS NULL. LIKE '' without a
                // wildcard matches only empty strings, so rows that already have a value keep it,
                // and running the step again changes nothing more.
                DataLayer.ExecuteCommand(string.Format("UPDATE [@{0}] SET U_{1} = U_{2} WHERE U_{1} LIKE '' OR U_{1} IS NULL", "BOY_41_FUNCTIONS", "BOY_ARGSEX", "BOY_ARGS"));   
            }
        }

        /// <summary>
        /// Applies the same copy-if-empty UPDATE to three column pairs, moving SQL variables,
        /// format and select target into their Text counterparts. Each pair is checked separately,
        /// so a missing old column skips only its own copy.
        /// </summary>
        private static void MigrateAlphaRegularDataToTextFields()
        {
            // SQL Vars
            if (Metadata.UserDefinedFields.ExistField("BOY_41_FUNCTIONS", "BOY_SQLVAR"))
            {
                DataLayer.ExecuteCommand(
                    string.Format("UPDATE [@{0}] SET U_{1} = U_{2} WHERE U_{1} LIKE '' OR U_{1} IS NULL", "BOY_41_FUNCTIONS", "BOY_SQLVAREX",
                                  "BOY_SQLVAR"));
            }

            // Format
            if (Metadata.UserDefinedFields.ExistField("BOY_41_FUNCTIONS", "BOY_FOR"))
            {
                DataLayer.ExecuteCommand(
                    string.Format("UPDATE [@{0}] SET U_{1} = U_{2} WHERE U_{1} LIKE '' OR U_{1} IS NULL", "BOY_41_FUNCTIONS", "BOY_FOREX",
                                  "BOY_FOR"));
            }

            // Select target
            if (Metadata.UserDefinedFields.ExistField("BOY_41_FUNCTIONS", "BOY_SSDT"))
            {
                DataLayer.ExecuteCommand(
                    string.Format("UPDATE [@{0}] SET U_{1} = U_{2} WHERE U_{1} LIKE '' OR U_{1} IS NULL", "BOY_41_FUNCTIONS", "BOY_SSDTEX", "BOY_SSDT"));
            }
        }

        /// <summary>
        /// Builds one help entry for the function configuration form. Each item links an item uid
        /// on that form to a title, a body text and optional extra arguments, and the list that is
        /// returned holds this single entry.
        /// </summary>
        public override List<HelpButtonEntry> SetupHelpButtons()
        {

            HelpButtonEntry helpButtonFormConfig = new HelpButtonEntry("BOY_41_Config");
            
            // Paragraphs in these texts are built as Append followed by two AppendLine calls,
            // which leaves an empty line between them. A StringBuilder created with capacity 0
            // simply grows as text is added.
            StringBuilder formatHelpText = new StringBuilder(0);
            formatHelpText.Append("When you run the SQL Report, you will get a report with all data shown in plain text, left-justified. Using the Formatfield, you have the option to make minor changes to the design.");
            formatHelpText.AppendLine();
            formatHelpText.AppendLine();
            formatHelpText.Append("The syntax of the format field is: COLNUM[SETTING1|SETTING2|..];COLNUM...");
            formatHelpText.AppendLine();
            formatHelpText.AppendLine();
            formatHelpText.Append("Example1: 1[OINV];2[OCRD] = Column 1 is a invoice no and needs a golden arrow. By indication, OINV (Table of the Invoice) the orange button is added. Column 2 is a Business Partner so to get the golden arrow so similar to col 1 we indicate OCRD to get the arrow");
            formatHelpText.AppendLine();
            formatHelpText.AppendLine();
            formatHelpText.Append("Example2: 3[RIGHT|SUM] does two things (RIGHT tells the right justify the Balance (Column 3) and SUM tells to add an additional row that sum the values of the column)");

            // The first argument is the uid of the item on the configuration form that gets this
            // help, here BOY_131 for the SQL report format field.
            helpButtonFormConfig.HelpButtonItems.Add(new HelpButtonItem("BOY_131", "SQL Report > Format", formatHelpText.ToString(), "http://help.example/universal-functions/#c6436", "help_universal_function_sql_report_format.bmp"));

            StringBuilder selectDataTargetHelpText = new StringBuilder();
            selectDataTargetHelpText.Append("This gives you the option to turn your SQL report into an advanced selection-window and send data back to the window that opened it.If your target is a matrix and you select multiple lines, they will all be send to the matrix. ");
            selectDataTargetHelpText.AppendLine();
            selectDataTargetHelpText.AppendLine();
            selectDataTargetHelpText.Append("The values sent back are based on the order of the columns. If you as example have an itemcode in column 1 and a target of $[$38.1.0] the itemcode will be transferred to the item column");
            selectDataTargetHelpText.AppendLine();
            selectDataTargetHelpText.AppendLine();
            selectDataTargetHelpText.Append("It is also possible to select multiple columns by specifying multiple targets separated by a “;”. If you as an example have a SQL result with a itemcode in column 1 and a price in column 2 you could specify the following Select-target: $[$38.1.0];$[$38.14.CURRENCY]. This will result in the itemcode going to column 1 (itemcode) and the price going to column 14 (unitprice).");
            selectDataTargetHelpText.AppendLine();
            selectDataTargetHelpText.AppendLine();
            selectDataTargetHelpText.Append("If you have a column that you do not wish to transfer then simply add a “;” In the above example if you had an Itemname between the itemcode and the price you Select-target should be $[$38.1.0];;$[$38.14.CURRENCY]");

            helpButtonFormConfig.HelpButtonItems.Add(new HelpButtonItem("BOY_87", "SQL Report > Select Data Target", selectDataTargetHelpText.ToString(), "http://help.example/universal-functions/#c6436", "help_universal_function_sql_select_data_target.bmp"));

            StringBuilder sqlVarHelpText = new StringBuilder();
            // The SQL variables text uses AppendLine for every line, so each line ends with its
            // own line break, unlike the Append pattern above.
            sqlVarHelpText.AppendLine("Here you have the option to define up to 5 SQL Variables ([%0], [%1], [%2], [%3] and [%4]). Compared to Formatted Searches we need to have defined the variables type and description.");
            sqlVarHelpText.AppendLine();
            sqlVarHelpText.AppendLine("This is done by using the following syntax for each of the 5 variables:");
            sqlVarHelpText.AppendLine();
            sqlVarHelpText.AppendLine("%<id>[<type>|<description>];");
            sqlVarHelpText.AppendLine();
            sqlVarHelpText.AppendLine("The following types are possible");
            sqlVarHelpText.AppendLine("- STRING (as above)");
            sqlVarHelpText.AppendLine("- INTEGER (treat as a whole number)");
            sqlVarHelpText.AppendLine("- NUMBER (treat as a number with decimals)");
            sqlVarHelpText.AppendLine("- DATE (treat as a Date)");
            sqlVarHelpText.AppendLine("- A tablename to a choose from list (Example: OCRD to select Business Partners)");

            helpButtonFormConfig.HelpButtonItems.Add(new HelpButtonItem("BOY_132", "SQL Report > SQL Variables", sqlVarHelpText.ToString(), "http://help.example/universal-functions/#c6436", "help_universal_function_sql_report_sql_vars.bmp"));

            StringBuilder sqlCollapseLevelHelpText = new StringBuilder();
            sqlCollapseLevelHelpText.AppendLine("The SQL Report has the option to create collapsible reports. ");
            sqlCollapseLevelHelpText.AppendLine();
            sqlCollapseLevelHelpText.AppendLine("Setting the collapse level is indicated by a number (Set Collapse level to 1 equals that column 1 is collapse-able and so on.");
            sqlCollapseLevelHelpText.AppendLine();
            sqlCollapseLevelHelpText.AppendLine("Please note that collaps level always need to start at the first column and can't skip columns (Technical limitation)");

            helpButtonFormConfig.HelpButtonItems.Add(new HelpButtonItem("BOY_20", "SQL Report > Collapse Level", sqlCollapseLevelHelpText.ToString(), "http://help.example/universal-functions/#c6436", "help_universal_function_sql_report_collapse_level.bmp"));

            // This item passes its text directly as a string instead of through a StringBuilder,
            // and its final argument is empty.
            helpButtonFormConfig.HelpButtonItems.Add(new HelpButtonItem("BOY_124", "Crystal Report > Source", "Here you can define what datasource the crystal report is using when launching. A Crystal Report as default have a datasouce attached to it within the report-files, and choosing the option \"As in report\" will let the report know that it should use the source as it was designed. In scenarios where you use the report in multiple database or if it in not designed on location you can choose the \"Set this database as Datasource for report\". Doing this will cause B1UP to on the fly tell the report that it should the currently logged in database instead of the on embedded into the report. If you have problem with “Set this database as Datasource for report” you can try the “This database Compatible Connection”. This will force the Crystal Report to use predefined value that should work on every system.", "http://help.example/universal-functions/#c6435", string.Empty));

            StringBuilder macroDebugHelpText = new StringBuilder();
            macroDebugHelpText.Append("Enabling debug mode will attach a debugger when the macro is about to be executed.");
            macroDebugHelpText.AppendLine();
            macroDebugHelpText.AppendLine();
            macroDebugHelpText.Append("The debugger enables you to step trough the macro lines and check if they behave as expected.");
            macroDebugHelpText.AppendLine();
            macroDebugHelpText.AppendLine();
            macroDebugHelpText.Append("Debug mode should only be enabled when trying to locate bugs or check that the macro behaves as expected.");

            // This item's uid is "163", with no BOY_ prefix, unlike the other uids in this method.
            helpButtonFormConfig.HelpButtonItems.Add(new HelpButtonItem("163", "Macro > Debug", macroDebugHelpText.ToString(), string.Empty, "help_universal_function_macro_debug.bmp"));

            StringBuilder ucrendermodeHelpText = new StringBuilder();
            ucrendermodeHelpText.AppendLine("This option determines how the B1UP should apply the configuration to the window affected.");
            ucrendermodeHelpText.AppendLine();
            ucrendermodeHelpText.AppendLine("XML");
            ucrendermodeHelpText.AppendLine("This is the recommended render mode as it is significantly faster than the code. Drawback of it is that should there be any misconfigurations, it will not give very specific errors.");
            ucrendermodeHelpText.AppendLine();
            ucrendermodeHelpText.AppendLine("Code");
            ucrendermodeHelpText.AppendLine("This mode is the legacy mode of adding items. It is slower than XML Mode but is great during debugging of a configuration. You should only really change to Code mode if you experience problems in XML Mode.");

            helpButtonFormConfig.HelpButtonItems.Add(new HelpButtonItem("BOY_156", "Render Mode", ucrendermodeHelpText.ToString(), "http://help.example/universal-functions/#c6438", string.Empty));

            // Only the configuration form gets help buttons; another form would need its own entry
            // added to this list.
            var ret = new List<HelpButtonEntry>
                          {
                              helpButtonFormConfig,
                          };

            return ret;
        }
    }
}
