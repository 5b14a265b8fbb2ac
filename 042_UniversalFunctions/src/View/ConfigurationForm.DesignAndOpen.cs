/*
 * Builds and opens the function configuration form, which is bound to the "@BOY_41_FUNCTIONS"
 * table. DesignForm first asks B1Form.GetFromXml for a stored design. Only when that returns null
 * does it build the layout, call the per-pane design helpers, add help buttons and pass the result
 * to SaveToXML. OpenForm(code) takes the form from DesignForm, fills every combobox and matrix
 * column with its list of choices while the form is frozen, and, when given a code, runs a find on
 * it. OpenForm with target details takes a different path: it opens the form through two menu
 * activations and stores the target form, item, column and row in the form's user datasources.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.FormItems;
using SBO.Businesslogic;
using SBO.Businesslogic.Extensions;
using UniversalFunctions.Model;
using UniversalFunctions.Functions.ContentCreator.Model;
using UniversalFunctions.Functions.ContentCreator.Control;
using UniversalFunctions.Functions.CrystalReport.Model;
using UniversalFunctions.Functions.Macro.Control;
using Shared.Control;
using SboTranslation = SBO.QuariFen.LRF.SboTranslation;

namespace UniversalFunctions.View
{
    public partial class ConfigurationForm : ModuleFormAdapter
    {
        #region form --------

        /// <summary>
        /// Returns the form from GetFromXml(FormType) when one comes back. All design work below
        /// runs only when that call returns null, and it ends by passing the finished design to
        /// SaveToXML. Choice lists are not set here; OpenForm(code) applies them each time the form
        /// is opened.
        /// </summary>
        private static B1Form DesignForm() {
            B1Form form = B1Form.GetFromXml(FormType);

            // Only the null case builds the form, so a change to the layout below affects only
            // forms built through this branch.
            if (form == null) {
                #region create default form

                // The last argument is the same identifier used for the bound table
                // "@BOY_41_FUNCTIONS" and for the menu that OpenForm activates.
                form = new B1Form(LRF.Translation.UniversalFunctionConfiguration, FormType, SAPbouiCOM.BoFormBorderStyle.fbs_Fixed, 810, 450, "BOY_41_FUNCTIONS");

                #region form's userdatasources

                // BOY_90 to BOY_93 receive the target form UID, item, column and row in the
                // targeted OpenForm overload, so their widths cap those values: 100 characters for
                // the form UID and 20 each for the item and column. BOY_89 is set from
                // CommonExternalLauncherPrograms.CommonPrograms in OpenForm(code) and is only 3
                // characters wide.
                form.UserDatasources.Add("BOY_89", SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 3);
                form.UserDatasources.Add("BOY_92", SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 20);
                form.UserDatasources.Add("BOY_91", SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 20);
                form.UserDatasources.Add("BOY_90", SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 100);
                form.UserDatasources.Add("BOY_93", SAPbouiCOM.BoDataType.dt_LONG_NUMBER);

                form.UserDatasources.Add("BOY_141", SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 8);
                
                #endregion

                #region form design

                B1StaticText bl_id = form.StaticTexts.Add("BOY_1", SboTranslation.Code, 100);
                B1StaticText bl_tx_1 = form.StaticTexts.Add("BOY_2", SboTranslation.Name, 100);
                B1StaticText bl_tx_2 = form.StaticTexts.Add("BOY_3", SboTranslation.Type, 100);
                B1StaticText bl_rm_1 = form.StaticTexts.Add("BOY_4", SboTranslation.Remarks, 60);
                B1StaticText bl_cate = form.StaticTexts.Add("BOY_S1", SboTranslation.Category, 60);

                // BOY_5 is bound to the table's Code column. Later it becomes the BrowseBy item,
                // is disabled in OK mode and takes the code written in find mode, so renaming it
                // touches all of those places.
                B1EditText etxt_id = form.EditTexts.Add("BOY_5", SboTranslation.Code, "@BOY_41_FUNCTIONS", "Code", 150);
                B1EditText etxt_name = form.EditTexts.Add("BOY_6", SboTranslation.Name, "@BOY_41_FUNCTIONS", "Name", 150);
                B1ComboBox cbx_de_sel = form.ComboBoxes.Add("BOY_8", true, "@BOY_41_FUNCTIONS", "U_BOY_FUNC", 150);

                // The category combobox gets no values here; OpenForm(code) fills it from
                // ConfigurationCategoriesController every time the form opens.
                B1ComboBox cbxcate = form.ComboBoxes.Add("BOY_C1", true, "@BOY_41_FUNCTIONS", "U_BOY_CATE", 425);
                B1EditText etxt_remarks = form.EditTexts.AddTextArea("BOY_7", SboTranslation.Remarks, "@BOY_41_FUNCTIONS", "U_BOY_RMKS", 425, 28, false);

                // BOY_52 has to be added first, because the button after it is positioned with
                // PlaceLeftTo("BOY_52") and needs that item to exist already.
                form.Buttons.AddBottomRight("BOY_52", SboTranslation.Export);
                var export = form.Buttons.Add("BOY_51", SboTranslation.Import);
                export.PlaceLeftTo("BOY_52");

                // The label is placed at (5,5) first because the calls that follow position items
                // relative to items already placed: remarks go to the right of the code field, and
                // the category row goes 15 below the remarks label.
                bl_id.Move(5, 5);
                form.PlaceItems(2, true, bl_id, etxt_id, bl_tx_1, etxt_name, bl_tx_2, cbx_de_sel);

                bl_rm_1.PlaceRightTo(etxt_id);
                etxt_remarks.PlaceRightTo(bl_rm_1);

                bl_cate.PlaceBelow(bl_rm_1, 15);
                cbxcate.PlaceRightTo(bl_cate);

                #endregion

                // These helpers build the form's panes. The help buttons and the lookups in
                // OpenForm refer to items such as BOY_20, BOY_124, BOY_156 and BOY_138, which the
                // layout above does not create, so the helpers must run first.
                DesignFormMustHaveSpecificValue(form);

                DesignFormContentCreator(form);
                DesignFormMessage(form);
                DesignFormSqlReport(form);
                DesignFormExternalLauncher(form);
                DesignFormMacro(form);
                DesignFormCrystalReport(form);
                DesignFormDynamicCode(form);
                DesignFormLineLoop(form);
                DesignFormFileExporter(form);
                DesignFormFileImporter(form);

                // The form browses by the Code field, the same field that OpenForm(code) fills in
                // find mode.
                form.BrowseBy = "BOY_5";

                // Four help buttons go to the SQL report pane with true, and one each goes to the
                // Crystal report and content creator panes with false. Each refers to an item the
                // pane helpers must already have added.
                form.Buttons.AddHelpButtonToPane(Panelevels.SqlReport, "BOY_131", true);
                form.Buttons.AddHelpButtonToPane(Panelevels.SqlReport, "BOY_87", true);
                form.Buttons.AddHelpButtonToPane(Panelevels.SqlReport, "BOY_132", true);
                form.Buttons.AddHelpButtonToPane(Panelevels.SqlReport, "BOY_20", true);
                form.Buttons.AddHelpButtonToPane(Panelevels.CrystalReport, "BOY_124", false);
                form.Buttons.AddHelpButtonToPane(Panelevels.ContentCreator, "BOY_156", false);
                


                // Runs before SaveToXML, so the saved design already includes this adjustment.
                form.AddSupportForHebrewLanguage();

                // Saving comes last so the stored design holds every item, the BrowseBy setting
                // and the help buttons added above.
                form.SaveToXML();

                #endregion
            }

            return form;
        }

        /// <summary>
        /// Does not call DesignForm. It activates the "BOY_41_FUNCTIONS" menu and then menu "1282",
        /// and works on whatever form is active afterwards. The target details go into the user
        /// datasources BOY_90 to BOY_93 so that the rest of the form can read them later.
        /// </summary>
        public static void OpenForm(string targetFormUid, string targetItem, string targetCol, int targetRow) {
            B1MenuItem.ActivateMenuItem("BOY_41_FUNCTIONS");
            B1MenuItem.ActivateMenuItem("1282");

            // Depends on the two menu activations having left this configuration form as the
            // active form. If a different form is active, the user datasource lookups below act on
            // that form instead.
            B1Form form = B1Form.ActiveForm;

            // The freeze and unfreeze are paired through finally, so a failed datasource write,
            // such as a missing BOY_9x entry, still unfreezes the form.
            try {
                form.Freeze();

                // Example: OpenForm("F1", "38", "1", 3) stores "F1" in BOY_90, "38" in BOY_91, "1"
                // in BOY_92 and the integer 3 in BOY_93.
                form.UserDatasources["BOY_90"].ValueAsString = targetFormUid;
                form.UserDatasources["BOY_91"].ValueAsString = targetItem;
                form.UserDatasources["BOY_92"].ValueAsString = targetCol;
                form.UserDatasources["BOY_93"].ValueAsInteger = targetRow;
            }
            finally {
                form.UnFreeze();
            }

            // Focus moves to the Name field only after the unfreeze, once the form is interactive
            // again.
            form.EditTexts["BOY_6"].Focus();
        }

        /// <summary>
        /// Takes the form from DesignForm and sets every choice list under a single freeze. Only
        /// when code differs from string.Empty does it switch to find mode and search. A null code
        /// is not equal to string.Empty, so it also takes the search path.
        /// </summary>
        public static void OpenForm(string code) {
            B1Form form = DesignForm();

            try {
                form.Freeze();

                form.AddEnviromentInformationToTitle();

                // Disables the Code field in OK mode, so the code of a loaded record cannot be
                // edited. This is also why the search below writes the code only after
                // SwitchToFind.
                form.EditTexts["BOY_5"].SetEnabledStatus(SAPbouiCOM.BoAutoFormMode.afm_Ok, false);
                form.ComboBoxes["BOY_C1"].SetValidValues(ConfigurationCategoriesController.GetCategoriesAsValidValues());

                // Runs before the per-pane lists below, on the same frozen form.
                AddTypesToConfiguration(form);

                #region func of configuration

                // For each list below, the dictionary key is the value stored in the field and the
                // dictionary value is the text shown for it. Keys built with
                // ToInteger().ToString() store an enum member as its integer in text form.
                var configdefaultcolumn = form.Matrixes["BOY_9"].Columns["BOY_9h"];
                configdefaultcolumn.ExpandType = SAPbouiCOM.BoExpandType.et_ValueDescription;
                
                var configdefaultcolumn_validvalue = new Dictionary<string, string> {
                    { DynamicItemDataFormatType.String.ToInteger().ToString(), LRF.Translation.String },
                    { DynamicItemDataFormatType.Number.ToInteger().ToString(), SboTranslation.Number },
                    { DynamicItemDataFormatType.Currency.ToInteger().ToString(), SboTranslation.Currency },
                    { DynamicItemDataFormatType.Date.ToInteger().ToString(), SboTranslation.Date }
                };
                configdefaultcolumn.SetValidValues(configdefaultcolumn_validvalue);



                // The stored values are short codes, each paired with a translated text: MSG with
                // Messagebox, SS with StatusbarSuccess, SW with StatusbarWarning, SE with
                // StatusbarError and PR with QuestionNoButtonBlockEvent.
                var configonprocessstatus = form.ComboBoxes["BOY_13"];
                configonprocessstatus.ExpandType = SAPbouiCOM.BoExpandType.et_ValueDescription;

                var configonprocessstatus_validvalue = new Dictionary<string, string> {
                    { "MSG", LRF.Translation.Messagebox },
                    { "SS", LRF.Translation.StatusbarSuccess },
                    { "SW", LRF.Translation.StatusbarWarning },
                    { "SE", LRF.Translation.StatusbarError },
                    { "PR", LRF.Translation.QuestionNoButtonBlockEvent }
                };
                configonprocessstatus.SetValidValues(configonprocessstatus_validvalue);



                // The stored codes RE, MA and MI map to the texts Normal, Maximized and Minimized.
                var configonprocessformstyle = form.ComboBoxes["BOY_23"];
                configonprocessformstyle.ExpandType = SAPbouiCOM.BoExpandType.et_ValueDescription;

                var configonprocessformstyle_validvalue = new Dictionary<string, string> {
                    { "RE", LRF.Translation.Normal },
                    { "MA", LRF.Translation.Maximized },
                    { "MI", LRF.Translation.Minimized }
                };
                configonprocessformstyle.SetValidValues(configonprocessformstyle_validvalue);



                // Keys run from "0" to "10". Only 0, 1 and 2 get a description; for example, "2"
                // shows " 2 (" plus the GroupByThe1stAndThenThe2ndColumn text plus ")". Keys 3 to
                // 10 show only their number with a leading space.
                var configonsearchordertype = form.ComboBoxes["BOY_20"];
                configonsearchordertype.ExpandType = SAPbouiCOM.BoExpandType.et_ValueDescription;
                
                var configonsearchordertype_validvalue = new Dictionary<string, string> {
                    { "0", " 0 (" + LRF.Translation.NoGrouping + ")" },
                    { "1", " 1 (" + LRF.Translation.GroupByThe1stColumn + ")" },
                    { "2", " 2 (" + LRF.Translation.GroupByThe1stAndThenThe2ndColumn + ")" },
                    { "3", " 3" },
                    { "4", " 4" },
                    { "5", " 5" },
                    { "6", " 6" },
                    { "7", " 7" },
                    { "8", " 8" },
                    { "9", " 9" },
                    { "10", " 10" }
                };
                configonsearchordertype.SetValidValues(configonsearchordertype_validvalue);

                // BOY_154 and BOY_86 get only an expand type here, with no choice list.
                var configonsearchsearch = form.ComboBoxes["BOY_154"];
                configonsearchsearch.ExpandType = SAPbouiCOM.BoExpandType.et_ValueDescription;

                form.ComboBoxes["BOY_86"].ExpandType = SAPbouiCOM.BoExpandType.et_ValueDescription;



                // Offers the two RenderMode members, Xml and Code, keyed by their integer values.
                var configmessagemessageconfiguration = form.ComboBoxes["BOY_156"];
                configmessagemessageconfiguration.ExpandType = SAPbouiCOM.BoExpandType.et_ValueDescription;

                var configmessageconfigurationvv = new Dictionary<string, string> {
                    { RenderMode.Xml.ToInteger().ToString(), LRF.Translation.RenderXml },
                    { RenderMode.Code.ToInteger().ToString(), LRF.Translation.RenderCode }
                };

                configmessagemessageconfiguration.SetValidValues(configmessageconfigurationvv);



                // In the entity creator matrix, column BOY_32i stores a numeric text code from "0"
                // to "9", each paired with a translated item kind.
                var configmessageentitycreatormatrix = form.Matrixes["BOY_32"];

                var configmessageentitycreatormatrix_col_type = configmessageentitycreatormatrix.Columns["BOY_32i"];
                configmessageentitycreatormatrix_col_type.ExpandType = SAPbouiCOM.BoExpandType.et_ValueDescription;

                var configmessageentitycreatormatrix_col_type_validvalue = new Dictionary<string, string> {
                    { "4", LRF.Translation.Button },
                    { "2", LRF.Translation.Checkbox },
                    { "3", LRF.Translation.Combobox },
                    { "1", LRF.Translation.Edittext },
                    { "8", LRF.Translation.FolderTab },
                    { "0", LRF.Translation.Label },
                    { "9", LRF.Translation.LinkedButton },
                    { "5", LRF.Translation.Picture },
                    { "7", LRF.Translation.Rectangle },
                    { "6", LRF.Translation.Textarea }
                };
                configmessageentitycreatormatrix_col_type.SetValidValues(configmessageentitycreatormatrix_col_type_validvalue);

                // change validvalue in matrix
                var configmessageentitycreatormatrix_col_font_style = configmessageentitycreatormatrix.Columns["BOY_32t"];
                configmessageentitycreatormatrix_col_font_style.ExpandType = SAPbouiCOM.BoExpandType.et_ValueDescription;
                
                var configmessageentitycreatormatrix_col_type_col_font_style_validvalue = new Dictionary<string, string> {
                    { "0", SboTranslation.Normal },
                    { "1", SboTranslation.Bold },
                    { "32", SboTranslation.Condense },
                    { "64", SboTranslation.Extended },
                    { "2", SboTranslation.Italic },
                    { "16", SboTranslation.Shadow },
                    { "8", SboTranslation.Strikeout },
                    { "4", SboTranslation.Underline }
                };
                configmessageentitycreatormatrix_col_font_style.SetValidValues(configmessageentitycreatormatrix_col_type_col_font_style_validvalue);

                // change validvalue in matrix
                var configmessageentitycreatormatrix_col_link = configmessageentitycreatormatrix.Columns["BOY_32x"];
                configmessageentitycreatormatrix_col_link.ExpandType = SAPbouiCOM.BoExpandType.et_ValueDescription;

                var configmessageentitycreatormatrix_col_link_validvalue = new Dictionary<string, string> {
                    { "-1", SboTranslation.Custom },
                    { "2", SboTranslation.BusinessPartner },
                    { "1", SboTranslation.GlAccount },
                    { "4", SboTranslation.Item },
                    { "64", SboTranslation.Warehouse },
                    { "171", SboTranslation.Employee },
                    { "33", SboTranslation.Activity },
                    { "196", SboTranslation.DunningTerm },
                    { "40", SboTranslation.PaymentTerms },
                    { "147", SboTranslation.PaymentMethod },
                    { "156", SboTranslation.PickList },
                    { "61", SboTranslation.ProfitCenter },
                    { "97", SboTranslation.SalesOpportunity },
                    { "191", SboTranslation.ServiceCall },
                    { "189", SboTranslation.SolutionKnowledgebase },
                    { "190", SboTranslation.ServiceContract },
                    { "200", SboTranslation.Territory },
                    { "12", SboTranslation.User },
                    { "93", SboTranslation.UserDefault }
                };
                configmessageentitycreatormatrix_col_link.SetValidValues(configmessageentitycreatormatrix_col_link_validvalue);

                // Despite its variable name, this combobox lists the four CrystalReportSaveFormat
                // members, shown with fixed untranslated texts such as "PDF".
                var configmessagemessagetype = form.ComboBoxes["BOY_63"];
                configmessagemessagetype.ExpandType = SAPbouiCOM.BoExpandType.et_ValueDescription;

                var configmessagemessagetype_validvalue = new Dictionary<string, string> {
                    { CrystalReportSaveFormat.Pdf.ToInteger().ToString(), "PDF" },
                    { CrystalReportSaveFormat.Word.ToInteger().ToString(), "Word" },
                    { CrystalReportSaveFormat.Excel.ToInteger().ToString(), "Excel" },
                    { CrystalReportSaveFormat.Rtf.ToInteger().ToString(), "RTF" }
                };
                configmessagemessagetype.SetValidValues(configmessagemessagetype_validvalue);

                // Lists the three CrystalReportDatabaseSource members, from AsInReport to
                // ThisDatabaseCompatibleConnection.
                var configreportdatasourceprovider = form.ComboBoxes["BOY_97"];
                configreportdatasourceprovider.ExpandType = SAPbouiCOM.BoExpandType.et_ValueDescription;

                var configreportdatasourceprovider_validvalue = new Dictionary<string, string> {
                    { CrystalReportDatabaseSource.AsInReport.ToInteger().ToString(), LRF.Translation.DatasourceAsInReport },
                    { CrystalReportDatabaseSource.ThisDatabase.ToInteger().ToString(), LRF.Translation.SetThisDatabaseAsDatasourceForReport },
                    { CrystalReportDatabaseSource.ThisDatabaseCompatibleConnection.ToInteger().ToString(), LRF.Translation.ThisDatabaseCompatibleConnection }
                };
                configreportdatasourceprovider.SetValidValues(configreportdatasourceprovider_validvalue);

                // The dictionary is built before the combobox is fetched; only its two
                // ReportViewerType entries matter.
                var viewerTypeValidvalue = new Dictionary<string, string> {
                    { ReportViewerType.InternalViewer.ToInteger().ToString(), LRF.Translation.Internal },
                    { ReportViewerType.ExternalViewer.ToInteger().ToString(), LRF.Translation.External }
                };
                var configreportviewerType = form.ComboBoxes["BOY_104"];
                configreportviewerType.ExpandType = SAPbouiCOM.BoExpandType.et_ValueDescription;
                configreportviewerType.SetValidValues(viewerTypeValidvalue);



                // Resets BOY_89 to the CommonPrograms member on every open. DesignForm declares
                // this datasource 3 characters wide.
                form.UserDatasources["BOY_89"].ValueAsInteger = CommonExternalLauncherPrograms.CommonPrograms.ToInteger();

                form.ComboBoxes["BOY_77"].ExpandType = SAPbouiCOM.BoExpandType.et_ValueDescription;
                form.ComboBoxes["BOY_49"].ExpandType = SAPbouiCOM.BoExpandType.et_ValueDescription;


                // One dictionary instance is reused for several lists. It is passed to
                // SetValidValues, then cleared and refilled for the next list, so each list must
                // be applied before the Clear that follows it.
                var configlineloopcompare = new Dictionary<string, string> {
                    { ConfigurationLineLoopFinalResultCompareType.Contains.ToInteger().ToString(), SboTranslation.Contains },
                    { ConfigurationLineLoopFinalResultCompareType.EndsWith.ToInteger().ToString(), SboTranslation.EndsWith },
                    { ConfigurationLineLoopFinalResultCompareType.Equal.ToInteger().ToString(), LRF.Translation.Equal },
                    { ConfigurationLineLoopFinalResultCompareType.GreaterThan.ToInteger().ToString(), SboTranslation.GreaterThan },
                    { ConfigurationLineLoopFinalResultCompareType.GreaterThanOrEqual.ToInteger().ToString(), SboTranslation.GreaterThanOrEqual },
                    { ConfigurationLineLoopFinalResultCompareType.LessThan.ToInteger().ToString(), SboTranslation.LessThan },
                    { ConfigurationLineLoopFinalResultCompareType.LessThanOrEqual.ToInteger().ToString(), SboTranslation.LessThanOrEqual },
                    { ConfigurationLineLoopFinalResultCompareType.NotContains.ToInteger().ToString(), SboTranslation.NotContains },
                    { ConfigurationLineLoopFinalResultCompareType.NotEndsWith.ToInteger().ToString(), SboTranslation.NotEndsWith },
                    { ConfigurationLineLoopFinalResultCompareType.NotEqual.ToInteger().ToString(), SboTranslation.NotEqual },
                    { ConfigurationLineLoopFinalResultCompareType.NotStartWith.ToInteger().ToString(), SboTranslation.NotStartsWith },
                    { ConfigurationLineLoopFinalResultCompareType.StartsWith.ToInteger().ToString(), SboTranslation.StartsWith },
                    { ConfigurationLineLoopFinalResultCompareType.Between.ToInteger().ToString(), LRF.Translation.BetweenSyntaxFromTo }
                };

                // In matrix BOY_138, column d gets the compare types, column e the value types and
                // column b the execution conditions.
                var configlineloopmatrx = form.Matrixes["BOY_138"];

                var configlineloopmatrx_col1 = configlineloopmatrx.Columns["BOY_138d"];
                configlineloopmatrx_col1.ExpandType = SAPbouiCOM.BoExpandType.et_ValueDescription;
                configlineloopmatrx_col1.SetValidValues(configlineloopcompare);

                configlineloopcompare.Clear();
                configlineloopcompare.Add(ConfigurationLineLoopFinalResultCompareValueType.String.ToInteger().ToString(), LRF.Translation.ResultAsString);
                configlineloopcompare.Add(ConfigurationLineLoopFinalResultCompareValueType.Numeric.ToInteger().ToString(), LRF.Translation.ResultAsNumber);

                var configlineloopmatrx_col2 = configlineloopmatrx.Columns["BOY_138e"];
                configlineloopmatrx_col2.ExpandType = SAPbouiCOM.BoExpandType.et_ValueDescription;
                configlineloopmatrx_col2.SetValidValues(configlineloopcompare);


                configlineloopcompare.Clear();
                configlineloopcompare.Add(ConfigurationLineLoopFinalResultCondition.DoNotExecute.ToInteger().ToString(), LRF.Translation.DoNotExecute);
                configlineloopcompare.Add(ConfigurationLineLoopFinalResultCondition.AlwaysExecute.ToInteger().ToString(), LRF.Translation.AlwaysExecute);
                configlineloopcompare.Add(ConfigurationLineLoopFinalResultCondition.ExecuteIfConditionMet.ToInteger().ToString(), LRF.Translation.ExecuteIfConditionIsMet);
                configlineloopcompare.Add(ConfigurationLineLoopFinalResultCondition.ExecuteIfNotEmpty.ToInteger().ToString(), LRF.Translation.ExecuteIfNotEmpty);

                var configlineloopmatrx_col3 = configlineloopmatrx.Columns["BOY_138b"];
                configlineloopmatrx_col3.ExpandType = SAPbouiCOM.BoExpandType.et_ValueDescription;
                configlineloopmatrx_col3.SetValidValues(configlineloopcompare);


                // This seven-entry list of final result types is applied twice, to combobox
                // BOY_116 and to column BOY_137f, before the next Clear.
                configlineloopcompare.Clear();
                configlineloopcompare.Add(ConfigurationLineLoopActionFinalResultType.Append.ToInteger().ToString(), LRF.Translation.Append);
                configlineloopcompare.Add(ConfigurationLineLoopActionFinalResultType.IgnoreIfPreviousValue.ToInteger().ToString(), LRF.Translation.IgnoreIfPreviousValueExist);
                configlineloopcompare.Add(ConfigurationLineLoopActionFinalResultType.Overwrite.ToInteger().ToString(), SboTranslation.Overwrite);
                configlineloopcompare.Add(ConfigurationLineLoopActionFinalResultType.Count.ToInteger().ToString(), LRF.Translation.Count);
                configlineloopcompare.Add(ConfigurationLineLoopActionFinalResultType.Min.ToInteger().ToString(), LRF.Translation.Min);
                configlineloopcompare.Add(ConfigurationLineLoopActionFinalResultType.Max.ToInteger().ToString(), LRF.Translation.Max);
                configlineloopcompare.Add(ConfigurationLineLoopActionFinalResultType.Sum.ToInteger().ToString(), LRF.Translation.Sum);

                var configlineloopend = form.ComboBoxes["BOY_116"];
                configlineloopend.ExpandType = SAPbouiCOM.BoExpandType.et_ValueDescription;
                configlineloopend.SetValidValues(configlineloopcompare);


                var configlineloopactionmatrx = form.Matrixes["BOY_137"];
                var configlineloopmatrx_col4 = configlineloopactionmatrx.Columns["BOY_137f"];
                configlineloopmatrx_col4.ExpandType = SAPbouiCOM.BoExpandType.et_ValueDescription;
                configlineloopmatrx_col4.SetValidValues(configlineloopcompare);

                // Offers two directions, FirstToLast and LastToFirst, for combobox BOY_123.
                configlineloopcompare.Clear();
                configlineloopcompare.Add(ConfigurationLineLoopDirection.FirstToLast.ToInteger().ToString(), LRF.Translation.FirstToLast);
                configlineloopcompare.Add(ConfigurationLineLoopDirection.LastToFirst.ToInteger().ToString(), LRF.Translation.LastToFirst);

                var configlineloopdirection = form.ComboBoxes["BOY_123"];
                configlineloopdirection.ExpandType = SAPbouiCOM.BoExpandType.et_ValueDescription;
                configlineloopdirection.SetValidValues(configlineloopcompare);


                // The source table keys are fixed numeric text codes, plus KeyOther for the Other
                // entry. BOY_159 gets no expand type setting here.
                configlineloopcompare.Clear();
                configlineloopcompare.Add("38", LRF.Translation.DocumentsItemlines);
                configlineloopcompare.Add("39", LRF.Translation.DocumentsServicelines);
                configlineloopcompare.Add("37", LRF.Translation.ProductionComponents);
                configlineloopcompare.Add("13", LRF.Translation.InventoryGoodsIssueAndGoodsReceipt);
                configlineloopcompare.Add("23", LRF.Translation.InventoryInventoryTransfer);
                configlineloopcompare.Add("76", LRF.Translation.JournalEntryLines);
                configlineloopcompare.Add(KeyOther, LRF.Translation.Other);

                var configlineloopsourcetable = form.ComboBoxes["BOY_159"];
                configlineloopsourcetable.SetValidValues(configlineloopcompare);

                // Column widths are recalculated after both matrices have received their choice
                // lists.
                configlineloopactionmatrx.AutoResizeColumns();
                configlineloopmatrx.AutoResizeColumns();


                var configMacrovalidvalues = form.ComboBoxes["BOY_143"];
                configMacrovalidvalues.ExpandType = SAPbouiCOM.BoExpandType.et_ValueDescription;
                // The macro choices come from MacroWizardController rather than a fixed list.
                configMacrovalidvalues.SetValidValues( MacroWizardController.GetValidValues() );


                // The Xml entry shows the fixed text "XML File", while the Custom entry is
                // translated. The combobox id "180" has no BOY_ prefix.
                var configexporterfiletype = new Dictionary<string, string> {
                    { ConfigurationFileExporterFileType.Xml.ToInteger().ToString(), "XML File" },
                    { ConfigurationFileExporterFileType.Custom.ToInteger().ToString(), LRF.Translation.Custom }
                };
                var configfMacrofiletype = form.ComboBoxes["180"];
                configfMacrofiletype.ExpandType = SAPbouiCOM.BoExpandType.et_ValueDescription;
                configfMacrofiletype.SetValidValues(configexporterfiletype);

                
                // Offers two exporter types, Single and Batch, keyed by their integer values.
                var configexportertype = new Dictionary<string, string> {
                    { ConfigurationFileExporterType.Single.ToInteger().ToString(), LRF.Translation.Single },
                    { ConfigurationFileExporterType.Batch.ToInteger().ToString(), LRF.Translation.Batch },
                };
                var configexporterexportertype = form.ComboBoxes["BOY_188"];
                configexporterexportertype.ExpandType = SAPbouiCOM.BoExpandType.et_ValueDescription;
                configexporterexportertype.SetValidValues(configexportertype);

                
                // Each encoding is keyed by its Name and shown by its DisplayName, for example
                // "utf-8". Names are added in sorted order. The ContainsKey check matters because
                // Dictionary.Add throws on a duplicate key; when two encodings share a name, the
                // first one in sorted order is kept.
                var configexporterencoding = new Dictionary<string, string> {

                };
                EncodingInfo[] encodinginfo = Encoding.GetEncodings();
                foreach (EncodingInfo enc in encodinginfo.OrderBy(x => x.Name)) {
                    if (configexporterencoding.ContainsKey(enc.Name) == false) {
                        configexporterencoding.Add(enc.Name, enc.DisplayName);
                    }
                }

                // Receives the sorted encoding list without an expand type setting.
                var configexporterfileencoding = form.ComboBoxes["BOY_187"];
                configexporterfileencoding.SetValidValues(configexporterencoding);
                
                #endregion

                // Runs after the exporter comboboxes have their choice lists, so it works on fully
                // configured file exporter items.
                ShowHideComponentsOfFileExporter(form);






                form.ComboBoxes["BOY_81"].ExpandType = SAPbouiCOM.BoExpandType.et_ValueDescription;

                // Update runs after all the lists are set and before any search, so the search
                // works on the finished form.
                form.Update();
                
                // An empty string opens the form without searching; any other value, including
                // null, is used as the search code.
                if (code != string.Empty) {
                    // Switches to find mode before writing the code, because the Code field is
                    // disabled in OK mode. Clicking button "1" then runs the lookup while the form
                    // is still frozen.
                    form.SwitchToFind();
                    form.EditTexts["BOY_5"].Value = code;
                    form.Buttons["1"].Click();
                }
            }
            finally {
                // The unfreeze sits in finally, so a failure while setting values or searching
                // still leaves the form unfrozen.
                form.UnFreeze();
            }
        }
        #endregion
    }
}
