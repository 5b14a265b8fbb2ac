/*
 * Holds the item, column, data source and pane identifiers that the configuration form uses, plus
 * static and instance helpers that drive its panes and editors. AddTypesToConfiguration fills the
 * function-type combo box with zero-padded numeric keys. ChangeFunctionConfigurationPanelevel
 * parses the chosen key and moves the form to the pane with the same number. Crystal report
 * parameters are rebuilt from the report file into the matrix data source, and values the user
 * already entered are kept. Colors in matrix cells are stored as OLE color integers. The code
 * editor runs on its own STA thread, keeps the calling form in _eventForm, and writes saved code
 * back through the SaveData callback.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using UniversalFunctions.Control;
using UniversalFunctions.Functions.FileImporter.Control;
using UniversalFunctions.LRF;
using BoExpandType = SAPbouiCOM.BoExpandType;
using BoFormMode = SAPbouiCOM.BoFormMode;
using ColorDialog = SBO.UI.Dialogs.ColorDialog;
using Shared.Model;
using Shared.Control;
using Environment = System.Environment;

// ReSharper disable PartialTypeWithSinglePart

namespace UniversalFunctions.View
{
    public partial class ConfigurationForm : ModuleFormAdapter
    {
        #region Constants

        #region Buttons

        /// <summary>
        /// Item UIDs of the form's buttons, grouped by the function type whose pane shows them;
        /// event handlers compare incoming item UIDs against these strings.
        /// </summary>
        public struct Buttons
        {
            /// <summary>
            /// Buttons on the Crystal report pane: pick the report file, pick the output file,
            /// rebuild the parameter matrix (see CrystalReportRefreshParameters), pick a printer
            /// and set the connection.
            /// </summary>
            public struct CrystalReport
            {
                public const string ChooseReport = "BOY_64";
                public const string ChooseSaveFile = "BOY_65";
                public const string RefreshParameters = "BOY_67";
                public const string CoosePrinter = "BOY_71";
                public const string SetConnection = "BOY_124";
            }

            /// <summary>
            /// Import and Export are top-level buttons, not tied to one function-type pane.
            /// </summary>
            public const string Import = "BOY_51";
            public const string Export = "BOY_52";

            /// <summary>
            /// Buttons on the line loop pane: they add and remove rows in the SQL and final-result
            /// matrices, and one button belongs to the common line item selector.
            /// </summary>
            public struct LineLoop
            {
                public const string AddSqlButton = "BOY_127";    
                public const string RemoveSqlButton = "BOY_128";    
                public const string AddFinalResultButton = "BOY_139";    
                public const string RemoveFinalResultButton = "BOY_140";    
                public const string CommonLineItemUid = "BOY_158";    
            }

            /// <summary>
            /// Buttons on the external launcher pane that open pickers for the executable file and
            /// its arguments.
            /// </summary>
            public struct ExternalLauncher
            {
                public const string SelectFile = "BOY_164";
                public const string SelectArguments = "BOY_165";
            }

            /// <summary>
            /// Button that tests the code entered on the dynamic code pane.
            /// </summary>
            public struct DynamicCode
            {
                public const string Test = "BOY_153"; 
            }

            /// <summary>
            /// Buttons on the macro pane for quick insert of a command, the wizard and the editor.
            /// </summary>
            public struct Macro
            {
                public const string QuickInsertCommand = "BOY_144";
                public const string Wizard = "BOY_146";
                public const string OpenEditor = "BOY_162";
            }

            #region MustHaveSpecificValue

            /// <summary>
            /// Add and remove buttons for the rows of the MustHaveSpecificValue matrix.
            /// </summary>
            public struct MustHaveSpecificValue
            {
                public const string AddButton = "BOY_10";
                public const string RemoveButton = "BOY_11";
            }

            #endregion

            #region ContentCreator

            /// <summary>
            /// Add and remove buttons for the rows of the ContentCreator matrix.
            /// </summary>
            public struct ContentCreator
            {
                public const string AddButton = "BOY_33";
                public const string RemoveButton = "BOY_34";
            }

            #endregion

            #region SqlReport

            /// <summary>
            /// Wizard buttons that fill the format and SQL-variables fields of the SQL report pane.
            /// </summary>
            public struct SqlReport
            {
                public const string FormatWizard = "BOY_131";
                public const string SqlVarsWizard = "BOY_132";
            }

            #endregion

            #region FileExporter

            /// <summary>
            /// File exporter buttons: header, footer, body and mark-as-handled each have a separate
            /// SQL source button and C# source button.
            /// </summary>
            public struct FileExporter
            {
                public const string ChooseSaveFile = "BOY_183";
                public const string HeaderSourceDataSql = "BOY_192";
                public const string HeaderSourceDataCSharp = "BOY_228";
                public const string FooterSourceDataSql = "BOY_199";
                public const string FooterSourceDataCSharp = "BOY_229";
                public const string BodySourceDataSql = "BOY_230";
                public const string BodySourceDataCSharp = "BOY_231";
                public const string BodyLineSources = "BOY_195";
                public const string MarkAsHandledSql = "BOY_100";
                public const string MarkAsHandledCSharp = "BOY_232";
                public const string DefaultFormatting = "BOY_202";
                public const string LogFolder = "BOY_224";
            }

            #endregion

            #region FileImporter

            /// <summary>
            /// File importer buttons for the work, success, error and log folders and for opening
            /// the code editor (see OpenCSharpEditor).
            /// </summary>
            public struct FileImporter
            {
                public const string WorkFolder = "BOY_217";
                public const string SuccessFolder = "BOY_218";
                public const string ErrorFolder = "BOY_219";
                public const string LogFolder = "BOY_220";
                public const string EditCode = "BOY_225";
            }

            #endregion
        }

        #endregion

        #region Checkbox

        /// <summary>
        /// Item UIDs of check boxes, grouped by the pane that shows them.
        /// </summary>
        public struct Checkbox
        {
            /// <summary>
            /// Crystal report output options: open, save or print the report, block the triggering
            /// event, and open the report once it has been generated.
            /// </summary>
            public struct CrystalReport
            {
                public const string OpenReport = "BOY_68";
                public const string SaveReport = "BOY_69";
                public const string PrintReport = "BOY_70";
                public const string BlockEvent = "BOY_72";
                public const string OpenReportAfterGeneration = "BOY_161";
            }
            
            public struct Message
            {
                public const string BlockEvent = "BOY_14";
            }

            #region LineLoop

            /// <summary>
            /// Line loop options: freeze during the loop, skip text and subtotal lines, skip the
            /// last line.
            /// </summary>
            public struct LineLoop
            {
                public const string FreezeDuringLineLoop = "BOY_157";
                public const string IgnoreTextLineAndSubTotal = "BOY_107";
                public const string IgnoreLastLine = "BOY_121";
            }

            #endregion

            #region Macro

            public struct Macro
            {
                /// <summary>
                /// This UID has no "BOY_" prefix, unlike most of the other item UIDs; event
                /// handlers must compare against the value exactly as written.
                /// </summary>
                public const string Debug = "163";
            }

            #endregion

            #region SqlReport

            public struct SqlReport
            {
                public const string StartCollapsed = "BOY_31";
            }

            #endregion

            #region FileExporter

            public struct FileExporter
            {
                /// <summary>
                /// Like Checkbox.Macro.Debug, this UID has no "BOY_" prefix.
                /// </summary>
                public const string OpenDocument = "181";
            }

            #endregion
        }

        #endregion

        #region ComboBox

        /// <summary>
        /// Item UIDs of combo boxes. Type is the function-type selector that
        /// AddTypesToConfiguration fills and ChangeFunctionConfigurationPanelevel reads.
        /// </summary>
        public struct ComboBox
        {
            public const string Type = "BOY_8";
            public const string Category = "BOY_C1";

            /// <summary>
            /// Crystal report combo boxes for the save file type, the database source and the
            /// viewer type.
            /// </summary>
            public struct CrystalReport
            {
                public const string SaveFileType = "BOY_63";
                public const string DatabaseSource = "BOY_97";
                public const string ViewerType = "BOY_104";
            }

            public struct Message
            {
                public const string Type = "BOY_13";
            }

            public struct ContentCreator
            {
                public const string RenderMode = "BOY_156";
            }

            #region SqlReport

            /// <summary>
            /// SQL report combo boxes for window state, refresh option, auto refresh and collapse
            /// level.
            /// </summary>
            public struct SqlReport
            {
                public const string State = "BOY_23";
                public const string ResfreshOption = "BOY_86";
                public const string AutoRefresh = "BOY_154";
                public const string CollapsLevel = "BOY_20";
            }

            #endregion

            #region LineLoop

            /// <summary>
            /// Line loop combo boxes: the result type used when no condition applies, the loop
            /// direction and the common line item.
            /// </summary>
            public struct LineLoop
            {
                public const string NoConditionFinalResultType = "BOY_116";
                public const string Direction = "BOY_123";
                public const string CommonLineItemUid = "BOY_159";   
            }

            #endregion

            #region ExternalLauncher

            /// <summary>
            /// External launcher window style, and the program list that is bound to
            /// UserDatasources.ExternalLauncherPrograms.
            /// </summary>
            public struct ExternalLauncher
            {
                public const string Style = "BOY_49";
                public const string Programs = "BOY_77";
            }

            #endregion

            #region DynamicCode

            public struct DynamicCode
            {
                public const string Language = "BOY_81";
            }

            #endregion

            #region Macro

            public struct Macro
            {
                public const string Command = "BOY_143";
            }

            #endregion

            #region FileExporter

            public struct FileExporter
            {
                /// <summary>
                /// Unprefixed UID, like the other file exporter items "180" and "181".
                /// </summary>
                public const string SaveFileType = "180";
                public const string ExportType = "BOY_188";
                public const string Encoding = "BOY_187";
            }

            #endregion
        }

        #endregion

        #region EditText

        /// <summary>
        /// Item UIDs of edit texts. Code, Name and Remarks sit on the header shared by all function
        /// types, and the nested structs belong to the individual panes.
        /// </summary>
        public struct EditText
        {
            public const string Code = "BOY_5";
            public const string Name = "BOY_6";
            public const string Remarks = "BOY_7";

            /// <summary>
            /// SQL report edit texts. The SQL report branch of ChangeFunctionConfigurationPanelevel
            /// focuses Title and seeds the width and height fields with defaults.
            /// </summary>
            public struct SqlReport
            {
                public const string Sql = "BOY_17";
                public const string Width = "BOY_18";
                public const string Height = "BOY_19";
                public const string Title = "BOY_21";
                public const string Format = "BOY_22";
                public const string SqlVars = "BOY_76";
                public const string SelectTarget = "BOY_87";
            }

            /// <summary>
            /// File is the Crystal report path; CrystalReportRefreshParameters reads it through the
            /// same UID written as a literal.
            /// </summary>
            public struct CrystalReport
            {
                public const string File = "BOY_59";
                public const string SaveFile = "BOY_60";
                public const string Printer = "BOY_61";
                public const string NumberOfCopies = "BOY_96";
            }

            public struct Message
            {
                public const string MessageText = "BOY_12";
            }

            #region LineLoop

            /// <summary>
            /// Line loop edit texts; LineItemUid gets focus when the line loop pane opens.
            /// </summary>
            public struct LineLoop
            {
                public const string LineItemUid = "BOY_108";
                public const string NoConditionFinalResultValue = "BOY_111";
                public const string Sql = "BOY_112";
                public const string NoConditionFirstPassUf = "BOY_109";
                public const string NoConditionLineUf = "BOY_110";
            }

            #endregion

            #region ExternalLauncher

            /// <summary>
            /// External launcher edit texts for the file, its arguments and the working directory.
            /// </summary>
            public struct ExternalLauncher
            {
                public const string File = "BOY_39";
                public const string Args = "BOY_40";
                public const string WorkDir = "BOY_41";
            }

            #endregion

            #region DynamicCode

            /// <summary>
            /// Dynamic code edit texts: the code, its references and its using lines. Code gets
            /// focus when the pane opens.
            /// </summary>
            public struct DynamicCode
            {
                public const string Code = "BOY_78";
                public const string Reference = "BOY_79";
                public const string Using = "BOY_80";
            }

            #endregion

            #region Macro

            /// <summary>
            /// Macro text edit text; it gets focus when the macro pane opens.
            /// </summary>
            public struct Macro
            {
                public const string MacroText = "BOY_50";
            }

            #region FileExporter

            /// <summary>
            /// File exporter edit texts for body, header, footer, target path and log folder.
            /// </summary>
            public struct FileExporter
            {
                public const string Body = "BOY_176";
                public const string SaveFilePath = "BOY_182";
                public const string LogFolder = "BOY_223";
                public const string Header = "BOY_226";
                public const string Footer = "BOY_227";
            }

            #endregion

            #region FileImporter

            /// <summary>
            /// File importer edit texts: the C# code field plus the work, success, error and log
            /// folders and the file filter.
            /// </summary>
            public struct FileImporter
            {
                public const string CSharp = "BOY_210";
                public const string WorkFolder = "BOY_212";
                public const string SuccessFolder = "BOY_213";
                public const string ErrorFolder = "BOY_214";
                public const string LogFolder = "BOY_215";
                public const string Filter = "BOY_216";
            }

            #endregion

            #endregion
        }

        #endregion

        #region LinkedButton

        /// <summary>
        /// UIDs of linked buttons on the line loop pane that sit beside the first-pass and
        /// line-pass function fields.
        /// </summary>
        private struct LinkedButton
        {
            #region LineLoop

            public struct LineLoop
            {
                public const string NoConditionFirstPassUf = "BOY_129";
                public const string NoConditionLinePassUf = "BOY_130";
            }
            
            #endregion
        }

        #endregion

        #region Matrix

        /// <summary>
        /// Matrix UIDs. Every column UID is its matrix UID plus a letter suffix, so the Crystal
        /// report Value column is "BOY_66" + "c" = "BOY_66c"; changing a matrix Uid renames all its
        /// columns with it.
        /// </summary>
        private struct Matrix
        {
            public struct CrystalReport
            {
                public const string Uid = "BOY_66";
                public struct Columns
                {
                    public const string Hash = Uid + "a";
                    public const string Parameter = Uid + "b";
                    public const string Value = Uid + "c";
                }
            }

            /// <summary>
            /// Matrix of the item, column and value-type rules that the MustHaveSpecificValue
            /// function checks.
            /// </summary>
            public struct MustHaveSpecificValue
            {
                public const string Uid = "BOY_9";
                public struct Columns
                {
                    public const string Hash = Uid + "a";
                    public const string ItemUid = Uid + "b";
                    public const string ColumnUid = Uid + "c";
                    public const string Description = Uid + "d";
                    public const string IgnoreLastRow = Uid + "e";
                    public const string ValidValues = Uid + "f";
                    public const string EmptyValue = Uid + "g";
                    public const string ValueType = Uid + "h";
                }
            }

            /// <summary>
            /// Matrix of the items that a content creator function places on a form, covering
            /// position, panes, binding, styling and linking.
            /// </summary>
            public struct ContentCreator
            {
                public const string Uid = "BOY_32";
                public struct Columns
                {
                    public const string Hash = Uid + "a";
                    public const string ItemUid = Uid + "b";
                    public const string Top = Uid + "c";
                    public const string Left = Uid + "d";
                    public const string Width = Uid + "e";
                    public const string Height = Uid + "f";
                    public const string FromPane = Uid + "g";
                    public const string ToPane = Uid + "h";
                    public const string Type = Uid + "i";
                    public const string DescriptionAndCaption = Uid + "j";
                    public const string EditableInOk = Uid + "k";
                    public const string EditAbleInFind = Uid + "l";
                    public const string EditAbleInAdd = Uid + "m";
                    public const string BindingTable = Uid + "n";
                    public const string BindingField = Uid + "o";
                    public const string ValidValues = Uid + "p";
                    public const string AffectsFormMode = Uid + "q";
                    public const string RightJustified = Uid + "r";
                    public const string SuppressZeroes = Uid + "s";
                    public const string TextStyle = Uid + "t";
                    public const string ForeColor = Uid + "u";
                    public const string BackColor = Uid + "v";
                    public const string FontSize = Uid + "w";
                    public const string LinkedObject = Uid + "x";
                    public const string LinkTo = Uid + "y";
                    public const string GroupWith = Uid + "z";            
                    /// <summary>
                    /// After "z" the suffixes continue with two letters, so ValOff is "BOY_32aa";
                    /// any new column must pick an unused suffix.
                    /// </summary>
                    public const string ValOff = Uid + "aa";            
                    public const string ValOn = Uid + "ab";            
                    public const string Active = Uid + "ac";            
                    public const string IsPassword = Uid + "ad";            
                }
            }
            
            #region LineLoop

            /// <summary>
            /// SQL matrix of the line loop: each row holds a result with first-pass and line-pass
            /// functions, a final result and a break flag.
            /// </summary>
            public struct LineLoopSql
            {
                public const string Uid = "BOY_137";
                public struct Columns
                {
                    public const string Hash = Uid + "a";
                    public const string Result = Uid + "b";
                    public const string FirstPassUf = Uid + "c";
                    public const string LinePassUf = Uid + "d";
                    public const string FinalResultValue = Uid + "e";
                    public const string FinalResultType = Uid + "f";
                    public const string BreakLoop = Uid + "g";
                }
            }

            /// <summary>
            /// Final-result matrix of the line loop: a condition, its compare value and compare
            /// type, and the universal function to run when it matches.
            /// </summary>
            public struct LineLoopFinalResult
            {
                public const string Uid = "BOY_138";
                public struct Columns
                {
                    public const string Hash = Uid + "a";
                    public const string Condition = Uid + "b";
                    public const string ConditionCompareValue = Uid + "c";
                    public const string CompareType = Uid + "d";
                    public const string CompareValueType = Uid + "e";
                    public const string UniversalFunctionToExecute = Uid + "f";
                }
            }

            #endregion
        }

        #endregion

        #region OptionButton

        /// <summary>
        /// Option buttons that choose whether the line loop runs without a condition or with an SQL
        /// condition.
        /// </summary>
        private struct OptionButton
        {
            #region LineLoop

            public struct LineLoop
            {
                public const string NoCondition = "BOY_125";
                public const string SqlCondition = "BOY_126";    
            }
            
            #endregion
        }

        #endregion

        #region Panelevels

        /// <summary>
        /// Pane numbers for the function types. Each one equals the key of that type in the Type
        /// combo box, because ChangeFunctionConfigurationPanelevel assigns the parsed combo value
        /// straight to PaneLevel.
        /// </summary>
        public struct Panelevels
        {
            public const int MustHaveSpecificValue = 1;
            public const int Message = 2;
            public const int SqlReport = 3;
            public const int ContentCreator = 4;
            public const int ExternalLauncher = 5;
            public const int Macro = 6;
            public const int CrystalReport = 7;
            public const int DynamicCode = 8;
            public const int LineLoop = 9;
            public const int FileExporter = 10;
            public const int FileImporter = 11;
        }

        #endregion

        #region StaticText

        /// <summary>
        /// Item UIDs of labels (static texts), grouped by the pane that shows them.
        /// </summary>
        private struct StaticText
        {
            public const string Code = "BOY_1";
            public const string Name = "BOY_2";
            public const string Type = "BOY_3";
            public const string Remarks = "BOY_4";
            public const string Category = "BOY_S1";

            #region CrystalReport

            /// <summary>
            /// Labels of the Crystal report pane, including a warning about dependencies.
            /// </summary>
            public struct CrystalReport
            {
                public const string ViewerType = "BOY_105";
                public const string File = "BOY_53";
                public const string Parameters = "BOY_54";
                public const string Action = "BOY_55";
                public const string SaveFile = "BOY_56";
                public const string SaveFileType = "BOY_57";
                public const string Printer = "BOY_58";
                public const string DependencyWarning = "BOY_74";
                public const string NumberOfCopies = "BOY_94";
                public const string DatabaseSource = "BOY_95";
            }

            #endregion

            #region ContentCreator

            public struct ContentCreator
            {
                public const string RenderMode = "BOY_155";
            }

            #endregion

            #region Message

            public struct Message
            {
                public const string MessageText = "BOY_15";
                public const string MessageType = "BOY_16";
            }

            #endregion

            #region SqlReport

            /// <summary>
            /// Labels of the SQL report pane; the SqlReport edit texts and combo boxes hold the
            /// matching values.
            /// </summary>
            public struct SqlReport
            {
                public const string Sql = "BOY_24";
                public const string Width = "BOY_25";
                public const string Height = "BOY_26";
                public const string CollapsLevel = "BOY_27";
                public const string Title = "BOY_28";
                public const string State = "BOY_29";
                public const string Format = "BOY_30";
                public const string SqlVars = "BOY_75";
                public const string ResfreshOption = "BOY_85";
                public const string SelectTarget = "BOY_88";
                public const string AutoRefresh = "BOY_147";
            }

            #endregion

            #region LineLoop

            /// <summary>
            /// Labels of the line loop pane, including an explanation text for function strings.
            /// </summary>
            public struct LineLoop
            {
                public const string LineItemUid = "BOY_98";
                public const string NoConditionFirstPassUf = "BOY_101";
                public const string NoConditionLineUf = "BOY_102";
                public const string NoConditionFinalResultValue = "BOY_103";
                public const string FinalResult = "BOY_106";
                public const string Direction = "BOY_122";
                public const string UfStringExplation = "BOY_196";
            }

            #endregion

            #region ExternalLauncher

            public struct ExternalLauncher
            {
                public const string File = "BOY_35";
                public const string Args = "BOY_36";
                public const string Style = "BOY_37";
                public const string WorkDir = "BOY_38";
            }

            #endregion

            #region DynamicCode

            /// <summary>
            /// Labels of the dynamic code pane, including the labels that list the variables
            /// available to the code.
            /// </summary>
            public struct DynamicCode
            {
                public const string Reference = "BOY_82";
                public const string Using = "BOY_83";
                public const string Language = "BOY_84";
                public const string VariablesToUse = "BOY_148";
                public const string VariableDi = "BOY_149";
                public const string VariableUi = "BOY_150";
                public const string VariableForm = "BOY_151";
                public const string Warning = "BOY_152";
            }

            #endregion

            #region Macro

            public struct Macro
            {
                public const string Command = "BOY_142";
            }

            #endregion

            #region FileExporter

            /// <summary>
            /// Labels of the file exporter pane for body, output, save file, export type, header,
            /// footer and log folder.
            /// </summary>
            public struct FileExporter
            {
                public const string Body = "BOY_177";
                public const string Output = "BOY_178";
                public const string SaveFile = "BOY_179";
                public const string ExportType = "BOY_190";
                public const string Header = "BOY_191";
                public const string Footer = "BOY_197";
                public const string LogFolder = "BOY_222";
            }

            #endregion

            #region FileImporter

            /// <summary>
            /// Labels of the file importer pane.
            /// </summary>
            public struct FileImporter
            {
                public const string CSharp = "BOY_203";
                public const string WorkFolder = "BOY_221";
                public const string SuccessFolder = "BOY_206";
                public const string ErrorFolder = "BOY_207";
                public const string LogFolder = "BOY_208";
                public const string Filter = "BOY_209";
            }

            #endregion
        }

        #endregion

        #region UserDatasources

        /// <summary>
        /// UIDs of user data sources. The AddTarget fields hold the parent form, item, column, row
        /// and function code of the target; SetNewCode writes AddTargetUf.
        /// </summary>
        private struct UserDatasources
        {
            public const string ExternalLauncherPrograms = "BOY_89";
            public const string AddTargetParentFormUid = "BOY_90";
            public const string AddTargetItemUid = "BOY_91";
            public const string AddTargetColUid = "BOY_92";
            public const string AddTargetRow = "BOY_93";
            public const string AddTargetUf = "BOY_141";

            #region LineLoop

            public struct LineLoop
            {
                public const string CommonLineItemUid = "BOY_160";
            }

            #endregion

            #region Macro

            public struct Macro
            {
                public const string Command = "BOY_145";
            }

            #endregion

            #region FileImporter

            public struct FileImporter
            {
                /// <summary>
                /// FormSaveData writes the code the editor saved into this data source, using the
                /// same UID written as a literal.
                /// </summary>
                public const string CSharpCode = "BOY_U1";
            }

            #endregion
        }

        #endregion

        #endregion

        #region Private Members

        /// <summary>
        /// Scratch map from type number to display name. AddTypesToConfiguration fills it and then
        /// clears it in a finally block, so it is empty between calls.
        /// </summary>
        private static readonly Dictionary<int, string> Types = new Dictionary<int, string>();

        #endregion

        #region Private Methods

        /// <summary>
        /// Rebuilds the parameter matrix from the parameter list of the selected report and keeps
        /// any value already entered for a parameter of the same name. For example, if the rows
        /// were A=1 and B=2 and the report defines B, C and DocKey@, the result is B=2, C with no
        /// value, and DocKey@="DocKey@".
        /// </summary>
        private static void CrystalReportRefreshParameters(B1Form eventForm)
        {
            Notification.StatusbarWarning(Translation.UpdatingParametersPleaseWait);
            B1Matrix oMatrix = eventForm.Matrixes[Matrix.CrystalReport.Uid];
            // Flush first so the loop below reads values the user typed but had not yet written to
            // the data source.
            oMatrix.FlushToDataSource();
            B1DBDatasource oDbDatasource = eventForm.DBDatasources["@BOY_41_FUNC_L03"];
            // Maps each parameter name to its old value. When a name appears twice, the first row
            // wins, because later rows are skipped by the ContainsKey check.
            var dict = new Dictionary<string, string>();
            int i;
            for (i = 0; i < oDbDatasource.Size; i++)
            {
                string par = oDbDatasource.GetValueAsString("U_BOY_PAR", i);
                string val = oDbDatasource.GetValueAsString("U_BOY_VAL", i);
                if (!dict.ContainsKey(par))
                {
                    dict.Add(par, val);
                }
            }
            // Every old row is dropped here; the rows are rebuilt only from the report's
            // parameters, so a parameter removed from the report disappears from the matrix.
            oDbDatasource.Clear();
            bool parameterFieldAdded = false;
            string crystalFile = eventForm.EditTexts["BOY_59"].ValueAsString;
            // An empty path skips loading, so the matrix falls through to the single empty row
            // below.
            if (crystalFile != string.Empty)
            {
                try
                {
                    var rd = new ReportDocument();
                    rd.Load(crystalFile);
                    // ReSharper disable once ForCanBeConvertedToForeach
                    for (int j = 0; j < rd.ParameterFields.Count; j++)
                    {
                        parameterFieldAdded = true;
                        // InsertRecord appends a row, and Size - 1 addresses that new last row.
                        oDbDatasource.InsertRecord();
                        string name = rd.ParameterFields[j].Name;
                        oDbDatasource.SetValue("U_BOY_PAR", oDbDatasource.Size - 1, name);
                        if (dict.ContainsKey(name))
                        {
                            oDbDatasource.SetValue("U_BOY_VAL", oDbDatasource.Size - 1, dict[name]);
                        }
                        else
                        {
                            // A parameter with no previous value whose upper-cased name matches
                            // one of these tokens gets its own name as its value. The comparison
                            // ignores case, but the stored value keeps the report's original
                            // casing.
                            if (name.ToUpperInvariant() == "DOCKEY@" 
                                || name.ToUpperInvariant() == "OBJECTID@"
                                || name.ToUpperInvariant() == "$[CURRENT_LANGUAGE]"
                                || name.ToUpperInvariant() == "$[CURRENT_PANE]"
                                || name.ToUpperInvariant() == "$[ROW]"
                                || name.ToUpperInvariant() == "$[XML_FOLDER]"
                                || name.ToUpperInvariant() == "$[EXTENSION_FOLDER]"
                                || name.ToUpperInvariant() == "$[EXCEL_FOLDER]"
                                || name.ToUpperInvariant() == "$[BITMAP_FOLDER]"
                                || name.ToUpperInvariant() == "$[WORD_FOLDER]"
                                || name.ToUpperInvariant() == "$[ATTACHMENT_FOLDER]"
                                || name.ToUpperInvariant() == "$[INSTALLATIONID]"
                                || name.ToUpperInvariant() == "$[SYSTEMID]"
                                || name.ToUpperInvariant() == "$[SERVERTIME]"
                                || name.ToUpperInvariant() == "$[SERVERDATE]"
                                || name.ToUpperInvariant() == "$[SERVERNAME]"
                                || name.ToUpperInvariant() == "$[COMPANYNAME]"
                                || name.ToUpperInvariant() == "$[LOCALIZATION]"
                                || name.ToUpperInvariant() == "$[DATABASENAME]"
                                || name.ToUpperInvariant() == "$[USERNAME]"
                                || name.ToUpperInvariant() == "$[PERIOD]"
                                || name.ToUpperInvariant() == "$[USER]"
                                || name.ToUpperInvariant() == "$[OBJECTNAME]"
                                )
                            {
                                oDbDatasource.SetValue("U_BOY_VAL", oDbDatasource.Size - 1, name);
                            }
                        }
                    }
                    // Row numbers in the matrix are refreshed only after a successful load.
                    oMatrix.UpdateRowHeaderNumbers(UpdateRowHeaderNumbersReasonForUpdate.Load);
                }
                catch (Exception ex)
                {
                    // A failed load only shows a message. Rows inserted before the failure stay in
                    // place; if none were inserted, the empty-row rule below applies.
                    Notification.MessageBox(Translation.ErrorGettingParametersFromCrystalReport + 
                        " (" + ex.Message + ")");
                }
            }
            // This also covers a report that loads but has no parameters, so the matrix always
            // ends up with at least one row.
            if (!parameterFieldAdded)
            {
                oDbDatasource.InsertRecord();
                oDbDatasource.SetValue("U_BOY_VAL", oDbDatasource.Size - 1, string.Empty);
            }
            oMatrix.LoadFromDataSource();
            // Moving an OK-mode form to update mode marks the rebuilt rows as a change that needs
            // saving.
            if (eventForm.Mode == BoFormMode.fm_OK_MODE)
            {
                eventForm.SwitchToUpdate();
            }
            Notification.StatusbarSuccess(Translation.ParametersUpdatedSucessfully);
        }

        /// <summary>
        /// Opens the color dialog with the cell's current color and writes the result back only
        /// when it is not Color.Empty; otherwise the cell is left unchanged. The stored right-click
        /// position is reset in either case.
        /// </summary>
        private static void SelectColor(string item, string col, int row, B1Form eventForm)
        {
            Color colorToConvert = GetColorFromMatrix(eventForm, item, col, row);
            Color myColor = ColorDialog.ChooseColor(colorToConvert);
            if (myColor != Color.Empty)
            {
                SetColorValueInMatrix(eventForm, item, col, row, myColor);
            }
            _rightClickRow = -1;
            _rightClickItem = string.Empty;
            _rightClickCol = string.Empty;
        }

        /// <summary>
        /// Fills the Type combo box. Each key is padded to eight digits, so type 3 becomes
        /// "00000003" and ChangeFunctionConfigurationPanelevel parses it back to 3. Types 8 and 11
        /// appear only when advanced development is activated.
        /// </summary>
        private static void AddTypesToConfiguration(B1Form eventForm)
        {
            try
            {
                // Dictionary.Add throws if a key is already present; the finally block's Clear
                // keeps a repeated call from failing here.
                Types.Add(2, SboTranslation.Message);
                Types.Add(1, Translation.MustHaveSpecificValue);
                Types.Add(3, Translation.SqlReport);
                Types.Add(4, Translation.ContentCreator);
                Types.Add(5, Translation.ExternalLauncher);
                Types.Add(6, Translation.Macro);
                Types.Add(7, SboTranslation.CrystalReport);
                if (MainConfigurationController.IsAdvancedDevelopmentActivated())
                {
                    Types.Add(8, Translation.DynamicCode);
                }
                Types.Add(9, Translation.LineLoop);
                Types.Add(10, Translation.FileExporter);
                if (MainConfigurationController.IsAdvancedDevelopmentActivated())
                {
                    Types.Add(11, Translation.FileImporter);
                }

                B1ComboBox comboBoxType = eventForm.ComboBoxes[ComboBox.Type];
                var valids = new Dictionary<string, string>();
                foreach (int type in Types.Keys)
                {
                    string value = type.ToString(CultureInfo.InvariantCulture).PadLeft(8, '0');
                    valids.Add(value, Types[type]);
                }
                // Value-description expansion, so the combo box works with the padded key while
                // showing the translated name.
                comboBoxType.ExpandType = BoExpandType.et_ValueDescription;
                comboBoxType.SetValidValues(valids);
            }
            finally
            {
                Types.Clear();
            }
        }

        /// <summary>
        /// Switches the form to the pane matching the selected type and then prepares that pane.
        /// Nothing happens when no type is selected.
        /// </summary>
        private static void ChangeFunctionConfigurationPanelevel(B1Form eventForm)
        {
            string selectedValue = eventForm.ComboBoxes[ComboBox.Type].GetDataSourceValueAsString();
            if (selectedValue != string.Empty)
            {
                // The combo value is the padded number written by AddTypesToConfiguration, so
                // "00000009" gives pane 9 (LineLoop).
                int paneToGoTo = Convert.ToInt32(selectedValue);
                switch (paneToGoTo)
                {
                    // When advanced development is off, dynamic code goes to pane 999 and the
                    // method returns, so none of the pane setup below runs.
                    case 8: // DynamicCode
                        if (!MainConfigurationController.IsAdvancedDevelopmentActivated())
                        {
                            eventForm.PaneLevel = 999;
                            return;
                        }
                        break;
                    case 6: // Macro
                        // Opening the macro pane always resets the command combo box to its first
                        // entry.
                        eventForm.ComboBoxes[ComboBox.Macro.Command].SelectByIndex(0);
                        break;
                }
                eventForm.PaneLevel = paneToGoTo;
                // Main function record; the SQL report branch writes defaults into it.
                B1DBDatasource dbDatasourceFunctions = eventForm.DBDatasources["@BOY_41_FUNCTIONS"];
                switch (paneToGoTo)
                {
                    case Panelevels.MustHaveSpecificValue:
                        break;
                    case Panelevels.Message:
                        eventForm.Items[EditText.Message.MessageText].Focus();
                        break;
                    case Panelevels.SqlReport:
                        // Defaults are set only for a new record whose title is still empty, so
                        // switching back to an edited SQL report does not overwrite its width,
                        // height or collapse level.
                        if (eventForm.Mode == BoFormMode.fm_ADD_MODE
                            && string.IsNullOrEmpty(dbDatasourceFunctions.GetValueAsString("U_BOY_TIT")))
                        {
                            dbDatasourceFunctions.SetValue("U_BOY_WDT", 800);
                            dbDatasourceFunctions.SetValue("U_BOY_HGT", 600);
                            dbDatasourceFunctions.SetValue("U_BOY_CL", 0);
                        }
                        eventForm.Items[EditText.SqlReport.Title].Focus();
                        break;
                    case Panelevels.ContentCreator:
                        break;
                    case Panelevels.ExternalLauncher:
                        eventForm.Items[EditText.ExternalLauncher.File].Focus();
                        break;
                    case Panelevels.Macro:
                        eventForm.Items[EditText.Macro.MacroText].Focus();
                        break;
                    case Panelevels.CrystalReport:
                        eventForm.Items[EditText.CrystalReport.File].Focus();
                        break;
                    case Panelevels.DynamicCode:
                        eventForm.Items[EditText.DynamicCode.Code].Focus();
                        break;
                    case Panelevels.LineLoop:
                        eventForm.Items[EditText.LineLoop.LineItemUid].Focus();
                        break;
                    // The file exporter pane has no focus target; its items are shown or hidden
                    // instead. Panes 1, 4 and 11 get no further setup.
                    case Panelevels.FileExporter:
                        ShowHideComponentsOfFileExporter(eventForm);
                        break;
                }
            }
        }

        /// <summary>
        /// Validates a universal-function code typed into either a matrix cell (when ColUID is set)
        /// or an edit text. If no such function exists, it opens the custom chooser and cancels the
        /// event. reactOnEmptyValue lets an empty value open the chooser too.
        /// </summary>
        private static void CheckAndOpenCustomUfChooseFromListIfNeeded(B1ItemEvent pVal, B1Form eventForm,
            bool reactOnEmptyValue)
        {
            string uf = pVal.ColUID != string.Empty
                ? eventForm.Matrixes[pVal.ItemUID].Columns[pVal.ColUID].GetValueAsString(pVal.Row)
                : eventForm.EditTexts[pVal.ItemUID].ValueAsString;
            if (uf != string.Empty || reactOnEmptyValue)
            {
                if (!UniversalFunctionController.ExistUniversalFunction(uf))
                {
                    CustomUfChooseFromListForm.OpenForm(uf, pVal.FormUID, pVal.ItemUID, pVal.ColUID, pVal.Row);
                    // Setting BubbleEvent to false stops the platform's default handling, so the
                    // unknown code is not accepted while the chooser is open.
                    pVal.BubbleEvent = false;
                }
                else
                {
                    // In add mode, a new configuration whose code equals the chosen function's
                    // code (case-insensitively) gets a freshly generated code, so it does not take
                    // the code of an existing function.
                    if (eventForm.Mode == BoFormMode.fm_ADD_MODE)
                    {
                        string code = eventForm.EditTexts[ConfigurationForm.EditText.Code].GetDataSourceValueAsString();
                        if (code.ToUpperInvariant() == uf.ToUpperInvariant())
                        {
                            eventForm.EditTexts[ConfigurationForm.EditText.Code].SetDatasourceValue(string.Empty);
                            SetNewCode(eventForm);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Generates a code only when the code field is empty, and copies the same code into the
        /// AddTargetUf user data source.
        /// </summary>
        private static void SetNewCode(B1Form eventForm)
        {
            string originalCode = eventForm.EditTexts[ConfigurationForm.EditText.Code].GetDataSourceValueAsString();
            if (originalCode == string.Empty)
            {
                string newCode = ConfigurationController.GetNextCode(null);
                eventForm.EditTexts[ConfigurationForm.EditText.Code].SetDatasourceValue(
                    newCode);
                eventForm.UserDatasources[UserDatasources.AddTargetUf].ValueAsString =
                    newCode;
            }
        }

        private static void SetColorValueInMatrix(B1Form eventForm, string item, string col,
            int row, Color colorToConvert)
        {
            B1Column column = eventForm.Matrixes[item].Columns[col];
            // OLE colors store red in the low byte, so Color.Red is written as 255.
            int convertedColor = ColorTranslator.ToOle(colorToConvert);
            column.SetValue(row, convertedColor);
        }

        /// <summary>
        /// Reads the stored integer of the cell and turns it into a Color; a stored 0 becomes
        /// black.
        /// </summary>
        private static Color GetColorFromMatrix(B1Form eventForm, string item, string col, int row)
        {
            B1Matrix matrix = eventForm.Matrixes[item];
            // Loads the row into the data source first, because the column value below is read
            // from the data source, not from the cell on screen.
            matrix.GetLineData(row);
            B1Column column = matrix.Columns[col];
            int value = column.GetDataSourceValueAsInteger();
            Color color = ColorTranslator.FromOle(value);
            return color;
        }

        /// <summary>
        /// Starts the C# editor for the file importer code. It refuses to start when the storage is
        /// not ready, and refuses while the record is unsaved, since the code is tied to a saved
        /// record.
        /// </summary>
        private void OpenCSharpEditor(B1Form eventForm)
        {
            if (!ExtendedStorageController.IsReadyForConnection())
            {
                Notification.StatusbarError("Could not connect to VELREVIK");
                return;
            }

            if (eventForm.Mode == BoFormMode.fm_ADD_MODE)
            {
                Notification.StatusbarError(Translation.PleaseSaveTheConfigurationBeforeEditingThecode);
            }
            else
            {
                // The form is kept in a field because the thread start method takes no arguments;
                // OpenCSharpEditorForUffi and FormSaveData both read it.
                _eventForm = eventForm;
                var uffiThread = new Thread(OpenCSharpEditorForUffi);
                // Windows Forms windows need an STA thread. A background thread does not keep the
                // process alive when the host exits.
                uffiThread.SetApartmentState(ApartmentState.STA);
                uffiThread.IsBackground = true;
                uffiThread.Start();
            }
        }

        /// <summary>
        /// Runs on the editor thread. It loads the references and stored code of the current
        /// record, shows the editor wired to FormSaveData, and then runs a message loop so the
        /// editor window works on this thread.
        /// </summary>
        private void OpenCSharpEditorForUffi()
        {
            B1DBDatasource functionsDatasource = _eventForm.DBDatasources["@BOY_41_FUNCTIONS"];
            string refs = functionsDatasource.GetValueAsString("U_BOY_FI_CODEREF");
            string guidOfCode = functionsDatasource.GetValueAsString("U_BOY_FI_GUIDOFCO");
            string code = GetCodeForUffiFromVelreVikByGuid(guidOfCode);
            var form = new CSharpEditorForm(_eventForm.UniqueID, code, refs,
                                            null, null);
            form.SaveData += FormSaveData;
            form.Show();
            var appContext = new ApplicationContext();
            // Application.Run blocks this thread and pumps its messages; without it the window
            // created here would not respond.
            Application.Run(appContext);
        }

        /// <summary>
        /// When no key is stored yet, the import template is used as a starting point. When a key
        /// is stored but nothing is found for it, the editor opens empty.
        /// </summary>
        private static string GetCodeForUffiFromVelreVikByGuid(string guidOfCode)
        {
            string code;
            if (string.IsNullOrEmpty(guidOfCode))
            {
                code = CSharpImportTemplateController.GetImportTemplate();
            }
            else
            {
                ExtendedStorage csCodeExtended =
                    ExtendedStorageController.GetExtendedStorageByKey(guidOfCode);
                code = csCodeExtended != null ? csCodeExtended.Value : string.Empty;
            }
            return code;
        }

        /// <summary>
        /// Called when the editor saves. The form is looked up again by its unique ID, so closing
        /// it while the editor is open makes the save fail with a message instead of writing to a
        /// closed form.
        /// </summary>
        private void FormSaveData(string uniqueId, string code, string references, int? rowIndex, string cSharpField)
        {
            B1Form fileBeingCreated;
            bool fileImporterFormIsOpen = B1Form.IsFormOpen(uniqueId, false, out fileBeingCreated);
            if (fileImporterFormIsOpen)
            {
                B1DBDatasource functionsDatasource = _eventForm.DBDatasources["@BOY_41_FUNCTIONS"];
                functionsDatasource.SetValue("U_BOY_FI_CODEREF", references);
                string guidOfCode = functionsDatasource.GetValueAsString("U_BOY_FI_GUIDOFCO");
                // The first save creates a storage entry and records its key on the function
                // record. Later saves update the entry under that same key.
                if (string.IsNullOrEmpty(guidOfCode))
                {
                    string newGuid = ExtendedStorageController.SaveExtendedStorageValue(code);
                    functionsDatasource.SetValue("U_BOY_FI_GUIDOFCO", newGuid);
                }
                else
                {
                    ExtendedStorageController.UpdateExtendedStorageValue(new ExtendedStorage(guidOfCode, code));
                }
                // The code is also put into the form's C# user data source, which is the same UID
                // as UserDatasources.FileImporter.CSharpCode.
                fileBeingCreated.UserDatasources["BOY_U1"].ValueAsString = code;
                // Moving an OK-mode form to update mode makes the new key and references part of
                // the next save.
                if (fileBeingCreated.Mode == BoFormMode.fm_OK_MODE)
                {
                    fileBeingCreated.SwitchToUpdate();
                }
            }
            else
            {
                MessageBox.Show(
                    "Could not save code back to SAP. Please do not close any SAP windows while working in the editor. Please copy you source to a safe location and then re-open the editor.");
            }
        }

        #endregion
    }
}
