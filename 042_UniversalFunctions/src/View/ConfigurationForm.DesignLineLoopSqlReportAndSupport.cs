/*
 * Builds two panes of the configuration form and supplies helpers for that form. Pane 9 holds the
 * line-loop settings and pane 3 holds the SQL report settings. Each design method creates labels,
 * fields, combos, check boxes, buttons and matrices bound to columns of @BOY_41_FUNCTIONS or its
 * line tables, then positions every item relative to a previously placed one, so creation must
 * come before placement. The helpers report a Crystal Reports failure, re-lay out text areas,
 * matrices and buttons when the form is resized (with different left positions for Hebrew), and
 * check a content matrix for rows that need a value.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Elderix.Utilities;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.Businesslogic;
using SBO.UI;
using SBO.UI.FormItems;
using SBO.UI.Collections;
using ValidValues = SBO.UI.Collections.ValidValues;
using UniversalFunctions.View;
using UniversalFunctions.Functions.SqlReport.Model;
using UniversalFunctions.Functions.SqlReport.View;

namespace UniversalFunctions.View
{
    #region Interface Definitions
    public partial class ConfigurationForm : SBO.QuariFen.ModuleFormAdapter
    {
        #region Design & Layout

        /// <summary>
        /// Creates and lays out the line-loop pane (pane 9). Items are chained by relative
        /// placement, so moving one anchor such as the line item UID label shifts the whole row
        /// after it. Item "2" and "BOY_1" are used as anchors but are not created here.
        /// </summary>
        private static void DesignFormLineLoop(B1Form f)
        {
            // Form-level user datasource that only backs the hidden picker combo BOY_159. Its
            // value is not tied to a table column, so whatever is picked there is not stored with
            // the function record.
            f.UserDatasources.Add("BOY_160", BoDataType.dt_SHORT_TEXT, 10);
            B1StaticText lFinalResult = f.StaticTexts.AddToPane(9, "BOY_106", LRF.Translation.FinalResult, 100);
            B1StaticText lLineItemUid = f.StaticTexts.AddToPane(9, "BOY_98", LRF.Translation.LineItemUid, 100);
            B1StaticText lFinalResultValueType = f.StaticTexts.AddToPane(9, "BOY_103",
                LRF.Translation.FinalResultValueType, 115);
            B1StaticText lFirstPassUf = f.StaticTexts.AddToPane(9, "BOY_101", LRF.Translation.FirstPassUf, 80);
            B1StaticText lLineUf = f.StaticTexts.AddToPane(9, "BOY_102", LRF.Translation.LineUf, 55);
            B1StaticText lDirection = f.StaticTexts.AddToPane(9, "BOY_122", LRF.Translation.Direction, 140);
            // Hint label; it is positioned next to item "2" in the links section rather than in
            // the row layout.
            B1StaticText lHint = f.StaticTexts.AddToPane(9, "BOY_196", LRF.Translation.YouCanUseOrInTheUf, 400);
            lHint.ForeColorEx = Color.Maroon;

            B1EditText eLineItemUid = f.EditTexts.AddToPane(9, "BOY_108", LRF.Translation.LineItemUid,
                "@BOY_41_FUNCTIONS", "U_BOY_LL_IUID", 133);

            B1EditText eFinalResultValue = f.EditTexts.AddToPane(9, "BOY_111", LRF.Translation.FinalResultValue,
                "@BOY_41_FUNCTIONS", "U_BOY_LL_NCFRV", 140);

            B1EditText eFirstPassUf = f.EditTexts.AddToPane(9, "BOY_109", LRF.Translation.FirstPassUf,
                "@BOY_41_FUNCTIONS", "U_BOY_LL_NCFPUF", 50);

            B1EditText eLineUf = f.EditTexts.AddToPane(9, "BOY_110", LRF.Translation.LineUf, "@BOY_41_FUNCTIONS",
                "U_BOY_LL_NCLUF", 50);

            // Multi-line SQL area for the SQL condition. Its 602 width matches the two matrices
            // below so their edges line up.
            B1EditText eSql = f.EditTexts.AddTextAreaToPane(9, "BOY_112", SboTranslation.Sql, "@BOY_41_FUNCTIONS",
                "U_BOY_LL_SCSQL", 602, 115, true);

            B1ComboBox cbFinalResultType = f.ComboBoxes.AddToPane(9, "BOY_116", true, "@BOY_41_FUNCTIONS",
                "U_BOY_LL_NCFRT", 100);

            B1ComboBox direction = f.ComboBoxes.AddToPane(9, "BOY_123", true, "@BOY_41_FUNCTIONS", "U_BOY_LL_DIR",
                100);

            // The picker is bound to the BOY_160 user datasource, starts hidden, and is later
            // placed 12 units back over the UID field's right edge so it sits under the ".."
            // button.
            B1ComboBox cbItemUidPicker = f.ComboBoxes.AddToPane(9, "BOY_159", true, "BOY_160", 12);
            cbItemUidPicker.Visible = false;

            B1CheckBox chkFreeze = f.CheckBoxes.AddToPane(9, "BOY_157", LRF.Translation.FreezeDuringLineLoop,
                "@BOY_41_FUNCTIONS", "U_BOY_LL_FDLL", 150);

            B1CheckBox chkIgnoreLastLine = f.CheckBoxes.AddToPane(9, "BOY_121", SboTranslation.IgnoreLastLine,
                "@BOY_41_FUNCTIONS", "U_BOY_LL_ILL", 110);

            B1CheckBox chkIgnoreTextLines = f.CheckBoxes.AddToPane(9, "BOY_107",
                LRF.Translation.IgnoreTextLinesAndSubTotals, "@BOY_41_FUNCTIONS", "U_BOY_LL_ITLST", 205);

            B1LinkedButton lbFirstPassUf = f.LinkedButtons.AddToPane(9, "BOY_129", "BOY_109");
            B1LinkedButton lbLineUf = f.LinkedButtons.AddToPane(9, "BOY_130", "BOY_110");

            B1Button bAddResult = f.Buttons.AddToPane(9, "BOY_127", SboTranslation.Add, 50);
            B1Button bRemoveResult = f.Buttons.AddToPane(9, "BOY_128", SboTranslation.Remove, 50);
            B1Button bAddCondition = f.Buttons.AddToPane(9, "BOY_139", SboTranslation.Add, 50);
            B1Button bRemoveCondition = f.Buttons.AddToPane(9, "BOY_140", SboTranslation.Remove, 50);
            // Small ".." button (14x14) placed directly after the UID field, next to the hidden
            // picker.
            B1Button bItemUid = f.Buttons.AddToPane(9, "BOY_158", "..", 14, 14);

            // Both condition option buttons write to U_BOY_LL_CT. This first one starts the group
            // and the second passes "BOY_125" to join it, so only one can be chosen.
            B1OptionBtn optNoCondition = f.OptionBtns.AddToPane(9, "BOY_125", LRF.Translation.NoCondition,
                "@BOY_41_FUNCTIONS", "U_BOY_LL_CT", string.Empty);
            optNoCondition.Width = 100;

            B1OptionBtn optSqlCondition = f.OptionBtns.AddToPane(9, "BOY_126", LRF.Translation.SqlCondition,
                "@BOY_41_FUNCTIONS", "U_BOY_LL_CT", "BOY_125");
            optSqlCondition.Width = 100;

            // Result matrix bound to line table @BOY_41_FUNC_L04. The "#" column shows that
            // table's LineId, and each further column maps one U_BOY_LL_* field of a result row.
            B1Matrix mxLLRT = f.Matrixes.AddToPane(9, "BOY_137", 602, 75, BoMatrixSelect.ms_Auto);

            mxLLRT.Columns.AddEditText("BOY_137a", "#", 25, false, true, "@BOY_41_FUNC_L04", "LineId");
            mxLLRT.Columns.AddEditText("BOY_137b", LRF.Translation.Result, 50, true, true, "@BOY_41_FUNC_L04", "U_BOY_LL_RES");
            mxLLRT.Columns.AddLinkedButton("BOY_137c", LRF.Translation.FirstPassUf, 50, true, true, "@BOY_41_FUNC_L04",
                "U_BOY_LL_FPUF", SAPbouiCOM.BoLinkedObject.lf_None);
            mxLLRT.Columns.AddLinkedButton("BOY_137d", LRF.Translation.LineUf, 50, true, true, "@BOY_41_FUNC_L04", "U_BOY_LL_LUF", SAPbouiCOM.BoLinkedObject.lf_None);
            mxLLRT.Columns.AddEditText("BOY_137e", LRF.Translation.FinalResultValue, 50, true, true, "@BOY_41_FUNC_L04",
                "U_BOY_LL_FRV");
            mxLLRT.Columns.AddComboBox("BOY_137f", LRF.Translation.FinalResultType, 50, true, true, "@BOY_41_FUNC_L04",
                "U_BOY_LL_FRT");
            mxLLRT.Columns.AddCheckBox("BOY_137g", LRF.Translation.BreakLoop, 50, true, true, "@BOY_41_FUNC_L04", "U_BOY_LL_BL");

            // Condition matrix bound to line table @BOY_41_FUNC_L05, with the same 602x75 size as
            // the result matrix so the two stack evenly.
            B1Matrix mxLLRC = f.Matrixes.AddToPane(9, "BOY_138", 602, 75, BoMatrixSelect.ms_Auto);
            mxLLRC.Columns.AddEditText("BOY_138a", "#", 25, false, true, "@BOY_41_FUNC_L05", "LineId");
            mxLLRC.Columns.AddComboBox("BOY_138b", SboTranslation.Condition, 50, true, true, "@BOY_41_FUNC_L05", "U_BOY_LL_FRC");
            mxLLRC.Columns.AddComboBox("BOY_138e", LRF.Translation.ValueType, 50, true, true, "@BOY_41_FUNC_L05",
                "U_BOY_LL_FRCVT");
            mxLLRC.Columns.AddComboBox("BOY_138d", LRF.Translation.CompareType, 50, true, true, "@BOY_41_FUNC_L05",
                "U_BOY_LL_FRCT");
            mxLLRC.Columns.AddEditText("BOY_138c", LRF.Translation.CompareValue, 50, true, true, "@BOY_41_FUNC_L05",
                "U_BOY_LL_FRCCV");
            mxLLRC.Columns.AddLinkedButton("BOY_138f", LRF.Translation.UniversalFunction, 50, true, true, "@BOY_41_FUNC_L05",
                "U_BOY_LL_FRUF", SAPbouiCOM.BoLinkedObject.lf_None);

            /* rows */
            lLineItemUid.Move(5, 59);
            // First row: UID field, then the ".." button and the two ignore check boxes. The
            // direction label and combo sit beside the second check box, and the freeze check box
            // goes above the direction label.
            eLineItemUid.PlaceRightTo(lLineItemUid);
            cbItemUidPicker.PlaceRightTo(eLineItemUid, -12);
            bItemUid.PlaceRightTo(eLineItemUid, 1);
            chkIgnoreLastLine.PlaceRightTo(bItemUid, 7);
            chkIgnoreTextLines.PlaceBelow(chkIgnoreLastLine, 1);
            lDirection.PlaceRightTo(chkIgnoreTextLines, 1);
            direction.PlaceRightTo(lDirection, 1);
            chkFreeze.PlaceAboveEx(lDirection);

            // Second row starts 19 units below the first and strings the first-pass UF, line UF
            // and final result fields to the right of the "no condition" option.
            optNoCondition.PlaceBelow(lLineItemUid, 19);
            lFirstPassUf.PlaceRightTo(optNoCondition);
            eFirstPassUf.PlaceRightTo(lFirstPassUf, 2);
            lLineUf.PlaceRightTo(eFirstPassUf, 2);
            eLineUf.PlaceRightTo(lLineUf, 2);
            lFinalResultValueType.PlaceRightTo(eLineUf, 2);
            eFinalResultValue.PlaceRightTo(lFinalResultValueType, 2);
            cbFinalResultType.PlaceRightTo(eFinalResultValue, 2);

            // Third block: the SQL option with its text area, and the result matrix directly under
            // the text area with its add/remove buttons placed beside it.
            optSqlCondition.PlaceBelow(optNoCondition, 5);
            eSql.PlaceRightTo(optSqlCondition);
            mxLLRT.PlaceBelow(eSql, 2);
            mxLLRT.PlaceRelatedButtons(bAddResult, bRemoveResult);

            // The final result label is pushed 185 units below the SQL option to clear the text
            // area and result matrix. The condition matrix then hangs off this label.
            lFinalResult.PlaceBelow(optSqlCondition, 185);
            mxLLRC.PlaceRightTo(lFinalResult);
            mxLLRC.PlaceRelatedButtons(bAddCondition, bRemoveCondition);

            /* LINKS */
            eFirstPassUf.LinkToLinkButton(lbFirstPassUf);
            eLineUf.LinkToLinkButton(lbLineUf);
            eFinalResultValue.LinkTo(lFinalResultValueType);
            cbFinalResultType.LinkTo(lFinalResultValueType);
            lHint.PlaceRightTo("2");
            chkFreeze.LinkTo(chkIgnoreLastLine);
            lDirection.LinkTo(chkIgnoreTextLines);
            direction.LinkTo(lDirection);
            lFinalResult.LinkTo("BOY_1");

            // Tab moves through the UID, the two UF fields, the final result value and type, then
            // the SQL area, in that order.
            f.SetTabOrder(eLineItemUid, eFirstPassUf, eLineUf, eFinalResultValue, cbFinalResultType, eSql);
        }

        private static void DesignFormSqlReport(B1Form f)
        {
            B1StaticText lCollapseLevel = f.StaticTexts.AddToPane(3, "BOY_27", LRF.Translation.CollapseLevel, 100);
            B1StaticText lFormHeight = f.StaticTexts.AddToPane(3, "BOY_26", LRF.Translation.FormHeight, 100);
            B1StaticText lSql = f.StaticTexts.AddToPane(3, "BOY_24", SboTranslation.Sql, 100);
            B1StaticText lFormState = f.StaticTexts.AddToPane(3, "BOY_29", LRF.Translation.FormState, 100);
            B1StaticText lFormTitle = f.StaticTexts.AddToPane(3, "BOY_28", LRF.Translation.FormTitle, 100);
            B1StaticText lFormWidth = f.StaticTexts.AddToPane(3, "BOY_25", SboTranslation.FormWidth, 100);
            B1StaticText lFormat = f.StaticTexts.AddToPane(3, "BOY_30", LRF.Translation.Format, 100);
            B1StaticText lSqlVariables = f.StaticTexts.AddToPane(3, "BOY_75", LRF.Translation.SqlVariables, 100);
            B1StaticText lRefreshOption = f.StaticTexts.AddToPane(3, "BOY_85", LRF.Translation.RefreshOption, 80);
            B1StaticText lSelectDataTarget = f.StaticTexts.AddToPane(3, "BOY_88", LRF.Translation.SelectDataTarget, 100);
            B1StaticText lAutoRefresh = f.StaticTexts.AddToPane(3, "BOY_147", LRF.Translation.AutoRefresh, 80);

            B1EditText eFormTitle = f.EditTexts.AddToPane(3, "BOY_21", LRF.Translation.FormTitle, "@BOY_41_FUNCTIONS",
                "U_BOY_TIT", 267);

            B1EditText eFormWidth = f.EditTexts.AddToPane(3, "BOY_18", SboTranslation.FormWidth, "@BOY_41_FUNCTIONS",
                "U_BOY_WDT", 267);

            B1EditText eFormHeight = f.EditTexts.AddToPane(3, "BOY_19", LRF.Translation.FormHeight, "@BOY_41_FUNCTIONS",
                "U_BOY_HGT", 267);

            B1ComboBox cbFormState = f.ComboBoxes.AddToPane(3, "BOY_23", true, "@BOY_41_FUNCTIONS", "U_BOY_STA", 267);

            B1ComboBox cbCollapseLevel = f.ComboBoxes.AddToPane(3, "BOY_20", true, "@BOY_41_FUNCTIONS", "U_BOY_CL", 267);

            B1EditText eFormat = f.EditTexts.AddToPane(3, "BOY_22", LRF.Translation.Format, "@BOY_41_FUNCTIONS",
                "U_BOY_FOREX", 192);

            B1EditText eSql = f.EditTexts.AddTextAreaToPane(3, "BOY_17", SboTranslation.Sql, "@BOY_41_FUNCTIONS",
                "U_BOY_SQL", 665, 251, true);

            B1EditText eSqlVariables = f.EditTexts.AddToPane(3, "BOY_76", LRF.Translation.SqlVariables,
                "@BOY_41_FUNCTIONS", "U_BOY_SQLVAREX", 590);

            // Keys are the numeric RefreshOption values written as text, so U_BOY_REFR stores that
            // number and not the displayed caption.
            var refreshOptions = new ValidValues
            {
                {
                    Convert.ToInt32(RefreshOption.NoRefresh).ToString(),
                    LRF.Translation.NoRefresh + " " + LRF.Translation.Button
                },
                {
                    Convert.ToInt32(RefreshOption.Refresh).ToString(),
                    LRF.Translation.RefreshData + " " + LRF.Translation.Button
                }
            };
            B1ComboBox cbRefresh = f.ComboBoxes.AddToPane(3, "BOY_86", refreshOptions, true, "@BOY_41_FUNCTIONS",
                "U_BOY_REFR", 115);

            // Keys are seconds and captions show a readable unit; for example "300" is stored for
            // "5 min" because 5 × 60 = 300, and "0" means no auto refresh.
            var autoRefreshOptions = new ValidValues
            {
                { "0", LRF.Translation.DoNotAutoRefresh },
                { "15", string.Format(LRF.Translation.RefreshEvery, 15, LRF.Translation.Sec) },
                { "30", string.Format(LRF.Translation.RefreshEvery, 30, LRF.Translation.Sec) },
                { "45", string.Format(LRF.Translation.RefreshEvery, 45, LRF.Translation.Sec) },
                { "60", string.Format(LRF.Translation.RefreshEvery, 60, LRF.Translation.Sec) },
                { "300", string.Format(LRF.Translation.RefreshEvery, 5, LRF.Translation.Min) },
                { "600", string.Format(LRF.Translation.RefreshEvery, 10, LRF.Translation.Min) },
                { "900", string.Format(LRF.Translation.RefreshEvery, 15, LRF.Translation.Min) },
                { "1200", string.Format(LRF.Translation.RefreshEvery, 20, LRF.Translation.Min) },
                { "1500", string.Format(LRF.Translation.RefreshEvery, 25, LRF.Translation.Min) },
                { "1800", string.Format(LRF.Translation.RefreshEvery, 30, LRF.Translation.Min) },
                { "2100", string.Format(LRF.Translation.RefreshEvery, 35, LRF.Translation.Min) },
                { "2400", string.Format(LRF.Translation.RefreshEvery, 40, LRF.Translation.Min) },
                { "2700", string.Format(LRF.Translation.RefreshEvery, 45, LRF.Translation.Min) },
                { "3000", string.Format(LRF.Translation.RefreshEvery, 50, LRF.Translation.Min) },
                { "3300", string.Format(LRF.Translation.RefreshEvery, 55, LRF.Translation.Min) },
                { "3600", string.Format(LRF.Translation.RefreshEvery, 60, LRF.Translation.Min) }
            };
            B1ComboBox cbAutoRefresh = f.ComboBoxes.AddToPane(3, "BOY_154", autoRefreshOptions, true,
                "@BOY_41_FUNCTIONS", "U_BOY_ARSEC", 115);

            B1EditText eSelectDataTarget = f.EditTexts.AddToPane(3, "BOY_87", LRF.Translation.SelectDataTarget,
                "@BOY_41_FUNCTIONS", "U_BOY_SSDTEX", 200);

            B1CheckBox chkStartCollapsed = f.CheckBoxes.AddToPane(3, "BOY_31", LRF.Translation.StartCollapsed,
                "@BOY_41_FUNCTIONS", "U_BOY_SCL", 100);

            B1Button bFormatWizard = f.Buttons.AddToPane(3, "BOY_131", SboTranslation.Wizard, 74, 14);
            B1Button bSqlVariablesWizard = f.Buttons.AddToPane(3, "BOY_132", SboTranslation.Wizard, 74, 14);

            /* columns */
            lFormTitle.Move(5, 59);

            // The title label is anchored first; the six label/control pairs are then placed as
            // one block from it, so their order in this call is their order on screen.
            f.PlaceItems(4, true, lFormTitle, eFormTitle, lFormState, cbFormState, lFormWidth, eFormWidth,
                lCollapseLevel, cbCollapseLevel, lFormHeight, eFormHeight, lFormat, eFormat);

            /* rows */
            lSql.PlaceBelow(lFormHeight);
            eSql.PlaceRightTo(lSql);
            eSqlVariables.PlaceBelow(eSql);
            // The variables label is placed to the left of its field, because the field's position
            // comes from the SQL area above it.
            lSqlVariables.PlaceLeftTo(eSqlVariables);

            /* Refresh */
            chkStartCollapsed.PlaceBelow(eSqlVariables);
            lRefreshOption.PlaceRightTo(chkStartCollapsed, 25);
            cbRefresh.PlaceRightTo(lRefreshOption);
            lAutoRefresh.PlaceBelow(lRefreshOption);
            cbAutoRefresh.PlaceBelow(cbRefresh);

            /* SELECT DATA TARGET */
            lSelectDataTarget.PlaceRightTo(cbRefresh);
            eSelectDataTarget.PlaceRightTo(lSelectDataTarget);

            /* LINKS */
            lSelectDataTarget.LinkTo(cbRefresh);
            eSelectDataTarget.LinkTo(lSelectDataTarget);

            /* END */
            bFormatWizard.PlaceRightTo(eFormat, 1);
            bSqlVariablesWizard.PlaceRightTo(eSqlVariables, 1);

            bSqlVariablesWizard.LinkTo(eSqlVariables);
        }
        #endregion

        #region Support Functions

        /// <summary>
        /// Tells a missing Crystal runtime apart from other report errors by a case-insensitive
        /// search for the library namespace in the exception message. In that case the user is
        /// asked, and only on confirmation is an external page opened. Any other error is shown
        /// with the raw exception message appended to the translated text.
        /// </summary>
        private static void ShowMissingCrystalRuntimeError(Exception ex)
        {
            if (ex.Message.ToUpperInvariant().Contains("CRYSTALDECISIONS"))
            {
                if (Notification.Prompt(LRF.Translation.CrystalReportErrorMissingRuntime))
                    ExternalLauncher.Run("http://www.vendor.example/sbo");
            }
            else
                Notification.MessageBox(LRF.Translation.CrystalReportErrorRefreshingParameters + " (" + ex.Message + ")");
        }

        /// <summary>
        /// Re-lays out the configuration form to its current client size. Freezing first means the
        /// many size and position changes are drawn once at UnFreeze instead of after each one.
        /// </summary>
        private static void ControlResizeOfConfiguration(B1Form eventForm)
        {
            eventForm.Freeze();

            var eMenuUid = eventForm.EditTexts["BOY_7"];
            // In Hebrew the items are pinned to a fixed left edge before their width is set.
            if (Addon.CurrentRunningLanguage == BoLanguages.ln_Hebrew)
                eMenuUid.Left = 15;

            // Widths and heights come from the client size minus a fixed margin; with a client
            // width of 800 this field becomes 435 wide, and BOY_12 becomes 663 wide.
            eMenuUid.Width = eventForm.ClientWidth - 365;

            var eSql = eventForm.EditTexts["BOY_12"];
            if (Addon.CurrentRunningLanguage == BoLanguages.ln_Hebrew)
                eSql.Left = 15;

            // Each SQL text area keeps a different bottom margin (145, 175, 115, 150) because each
            // sits at a different height on its pane; a client height of 600 gives BOY_12 a height
            // of 455.
            eSql.ResizeAbsolute(eventForm.ClientWidth - 137, eventForm.ClientHeight - 145);

            var eSqlM = eventForm.EditTexts["BOY_17"];
            if (Addon.CurrentRunningLanguage == BoLanguages.ln_Hebrew)
                eSqlM.Left = 15;

            eSqlM.ResizeAbsolute(eventForm.ClientWidth - 137, eventForm.ClientHeight - 175);

            var eSqllr = eventForm.EditTexts["BOY_50"];
            if (Addon.CurrentRunningLanguage == BoLanguages.ln_Hebrew)
                eSqllr.Left = 15;

            eSqllr.ResizeAbsolute(eventForm.ClientWidth - 137, eventForm.ClientHeight - 115);

            var eSqlnf = eventForm.EditTexts["BOY_78"];
            if (Addon.CurrentRunningLanguage == BoLanguages.ln_Hebrew)
                eSqlnf.Left = 15;

            eSqlnf.ResizeAbsolute(eventForm.ClientWidth - 137, eventForm.ClientHeight - 150);

            // The condition matrix is resized first, and the result matrix and line-loop SQL area
            // then copy its width so the three line up on one edge.
            var m3C = eventForm.Matrixes["BOY_138"];
            var m3A = eventForm.Matrixes["BOY_137"];
            m3C.AutoResizeColumns();
            m3A.Height = 75;
            m3A.Width = m3C.Width;

            var eLUfSql = eventForm.EditTexts["BOY_112"];
            if (Addon.CurrentRunningLanguage == BoLanguages.ln_Hebrew)
                eLUfSql.Left = 80;

            eLUfSql.Width = m3C.Width;


            m3A.AutoResizeColumns();
            // Outside Hebrew the add/remove buttons go in their usual spot beside each matrix. In
            // Hebrew each add button goes 5 units left of its matrix, moved down 20, with the
            // remove button stacked under it.
            if (Addon.CurrentRunningLanguage != BoLanguages.ln_Hebrew)
            {
                m3C.PlaceRelatedButtons("BOY_139", "BOY_140");
                m3A.PlaceRelatedButtons("BOY_127", "BOY_128");
            }
            else
            {
                var b8Add = eventForm.Buttons["BOY_139"];
                var b8Remove = eventForm.Buttons["BOY_140"];
                var b8Add2 = eventForm.Buttons["BOY_127"];
                var b8Remove2 = eventForm.Buttons["BOY_128"];
                b8Add.PlaceLeftTo(m3C, 5);
                b8Add.Move(0, 20);
                b8Remove.PlaceBelow(b8Add);
                b8Add2.PlaceLeftTo(m3A, 5);
                b8Add2.Move(0, 20);
                b8Remove2.PlaceBelow(b8Add2);
            }

            // Recompute column widths of the other pane matrices after the new form size has been
            // applied.
            eventForm.Matrixes["BOY_66"].AutoResizeColumns();
            eventForm.Matrixes["BOY_9"].AutoResizeColumns();
            eventForm.Matrixes["BOY_32"].AutoResizeColumns();

            eventForm.UnFreeze();
        }

        /// <summary>
        /// Returns false if any matrix row with type 8 in column BOY_32i has an empty BOY_32z
        /// value; an empty matrix returns true.
        /// </summary>
        private static bool GroupWithFieldContainsData(B1Matrix mxContentCreator)
        {
            var bOk = true;
            // Matrix rows are 1-based, and the loop stops at the first failing row.
            for (var i = 1; i <= mxContentCreator.RowCount && bOk != false; i++)
            {
                // Loads the row into the bound datasource; without this, the column reads would
                // return the previously loaded row.
                mxContentCreator.GetLineData(i);
                var type = mxContentCreator.Columns["BOY_32i"].GetDataSourceValueAsInteger();
                //Check group with field 
                if (type != 8) continue;
                var value = mxContentCreator.Columns["BOY_32z"].GetDataSourceValueAsString();
                if (value == string.Empty)
                    bOk = false;
            }
            return bOk;
        }
        #endregion
    }
    #endregion
}
