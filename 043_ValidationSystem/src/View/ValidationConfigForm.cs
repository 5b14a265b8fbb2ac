/*
 * Builds and drives the window that edits validation rules. Each record ties a trigger (form type,
 * item, column, row, menu uid, event, form mode and event flags) to a condition of one of three
 * kinds and to the universal function or SQL result lines that follow from it. DesignForm loads
 * the layout from stored XML or builds it once in code, and OpenForm fills every combo box before
 * it either loads a record by number or prefills trigger fields. The four event overrides route UI
 * events to the private helpers: checks before save, the condition-result matrix, XML import and
 * export, and pick lists of common form types, menu uids, key codes and SQL skeletons. The
 * instance fields only remember where the last function chooser was opened from, so that a New
 * button added to the lookup window can open the function editor for that field.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Elderix.Utilities;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.Businesslogic;
using SBO.Enviroment;
using SBO.UI;
using SBO.UI.Dialogs;
using SBO.UI.Events;
using SBO.UI.FormItems;
using ValidationSystem.Control;
using ValidationSystem.LRF;
using ValidationSystem.Model;
using Shared.Control;
using Shared.View;
using Shared;
using UniversalFunctions.Control;
using UniversalFunctions.View;
using ConfigurationController = ValidationSystem.Control.ConfigurationController;
using ImportExportController = ValidationSystem.Control.ImportExportController;

namespace ValidationSystem.View
{
    /// <summary>
    /// Form adapter for the validation configuration window. Each event override checks FormTypeEx
    /// or TypeEx itself, because some steps also run for other forms: the lookup window handling in
    /// EventItem, the user selection hooks, and the auto-number and focus setup in EventMenu.
    /// </summary>
    public class ValidationConfigForm : ModuleFormAdapter
    {
        #region Constructors
        /// <summary>
        /// Passes the add-on data to the base adapter and sets nothing of its own, so the tracking
        /// fields start as null, null, null, 0 and false until a chooser is first opened.
        /// </summary>
        public ValidationConfigForm(AddonData addonData) : base(addonData)
        {
        }
        #endregion

        #region Constants
        /// <summary>
        /// Form type of this window. The same string is the key passed to B1Form.GetFromXml, the
        /// menu uid that opens a new window in EventMenu, and the form type given to the
        /// auto-number and focus helpers.
        /// </summary>
        public const string FormType = "BOY_40_CONFIG";
        #endregion

        #region Fields
        /// <summary>
        /// Sentinel key added last to the form type, menu uid and key code pick lists. Choosing it
        /// shows a tip and focuses the edit field instead of copying "XX" into it. Because
        /// Dictionary.Add throws on a repeated key, none of the real codes in those lists may equal
        /// it.
        /// </summary>
        private const string KeyOther = "XX";
        /// <summary>
        /// Column uid of the matrix cell that opened the chooser. The two edit-field trackers set
        /// it to an empty string.
        /// </summary>
        private string _addTargetColUid;
        /// <summary>
        /// UniqueID of the configuration window that opened the chooser. When New is pressed in the
        /// lookup window, it is passed to ConfigurationForm.OpenForm together with the item, column
        /// and row.
        /// </summary>
        private string _addTargetFormUid;
        /// <summary>
        /// Uid of the item that opened the chooser: the lines matrix or one of the two function
        /// edit fields.
        /// </summary>
        private string _addTargetItemUid;
        /// <summary>
        /// Matrix row that opened the chooser. It is -1 when the chooser came from an edit field
        /// and not from a matrix cell.
        /// </summary>
        private int _addTargetRow;
        /// <summary>
        /// Raised by each tracker right before a chooser opens, and lowered on the next load of
        /// form type 9999. The New button is therefore added only while a launch from this window
        /// is pending, and only once per launch. The field lives on the adapter instance, so only
        /// the most recent launch is remembered.
        /// </summary>
        private bool _chooseFromListWindowAboutToBeShown;
        #endregion

        #region Private static methods
        /// <summary>
        /// Opens the common key code list. The key code field gets focus first, then the hidden
        /// combo is made visible and clicked. EventItem hides the combo again when it loses focus.
        /// </summary>
        private static void ActivateCommonCharPressedSelection(B1Form eventForm)
        {
            eventForm.EditTexts[EditText.CharPressed].Focus();
            var comboBox = eventForm.ComboBoxes[ComboBox.CommonCharPressed];
            // DesignForm creates this combo with Visible set to false, so it can only be seen
            // while a pick is in progress.
            comboBox.Visible = true;
            comboBox.Click();
        }

        /// <summary>
        /// Opens the common menu uid list. The steps and the hide-on-lost-focus rule are the same
        /// as for the key code list.
        /// </summary>
        private static void ActivateCommonMenuUidSelection(B1Form eventForm)
        {
            eventForm.EditTexts[EditText.MenuUid].Focus();
            var comboBox = eventForm.ComboBoxes[ComboBox.CommonMenuUid];
            comboBox.Visible = true;
            comboBox.Click();
        }

        /// <summary>
        /// Opens the common form type list. The form type field is focused first so the list sits
        /// beside the value it will change.
        /// </summary>
        private static void ActivateCommonFormTypeSelection(B1Form eventForm)
        {
            eventForm.EditTexts[EditText.FormType].Focus();
            var comboBox = eventForm.ComboBoxes[ComboBox.CommonFormType];
            comboBox.Visible = true;
            comboBox.Click();
        }

        /// <summary>
        /// Handles a change in the SQL structure combo. None does nothing. An empty SQL box gets
        /// the skeleton at once. Text already in the box is replaced only after the user confirms.
        /// </summary>
        private static void SelectCommonSql(B1Form eventForm)
        {
            var currentSql = eventForm.EditTexts[EditText.AdvancedSql].ValueAsString;
            // The combo is bound to a user datasource, not to a table field, so its value is read
            // from that datasource as an integer and cast to SqlStructures.
            var sqlStructure = (SqlStructures) eventForm.UserDatasources[Userdatasource.CommonSql].ValueAsInteger;

            if (sqlStructure == SqlStructures.None)
            {
                return;
            }

            // Writing a skeleton would discard the SQL already typed, so the user is asked first.
            if (!string.IsNullOrEmpty(currentSql))
            {
                if (!Notification.Prompt(Translation.ReplaceCurrentSql))
                {
                    // When the user declines, the combo is set back to None, so the combo never
                    // shows a structure that is not in the box.
                    eventForm.UserDatasources[Userdatasource.CommonSql].ValueAsInteger =
                        Convert.ToInt32(SqlStructures.None);

                    return;
                }

                // SelectCommonSqlValue reads the user datasource again instead of taking
                // sqlStructure as a parameter. Both branches end in the same call and differ only
                // by the prompt.
                SelectCommonSqlValue(eventForm);
            }
            else
            {
                SelectCommonSqlValue(eventForm);
            }
        }

        /// <summary>
        /// Records the matrix cell (form uid, matrix uid, column uid and row) that is about to open
        /// the function chooser, and raises the flag that makes EventItem add the New button to the
        /// lookup window.
        /// </summary>
        private void TrackTargetForSqlConditionUf(B1ItemEvent pVal, B1Form eventForm)
        {
            _addTargetFormUid = eventForm.UniqueID;
            _addTargetItemUid = pVal.ItemUID;
            _addTargetColUid = pVal.ColUID;
            _addTargetRow = pVal.Row;

            _chooseFromListWindowAboutToBeShown = true;
        }

        /// <summary>
        /// Records the simple-condition edit field as the chooser's target. No column is set, and
        /// row -1 marks that no matrix cell is involved.
        /// </summary>
        private void TrackTargetForSimpleConditionUf(B1ItemEvent pVal, B1Form eventForm)
        {
            _addTargetFormUid = eventForm.UniqueID;
            _addTargetItemUid = pVal.ItemUID;
            _addTargetColUid = string.Empty;
            _addTargetRow = -1;

            _chooseFromListWindowAboutToBeShown = true;
        }

        /// <summary>
        /// Records the no-condition edit field as the chooser's target. Its body matches the
        /// simple-condition tracker; the two differ only in which EventItem branch calls them.
        /// </summary>
        private void TrackTargetsForNoConditionUf(B1ItemEvent pVal, B1Form eventForm)
        {
            _addTargetFormUid = eventForm.UniqueID;
            _addTargetItemUid = pVal.ItemUID;
            _addTargetColUid = string.Empty;
            _addTargetRow = -1;

            _chooseFromListWindowAboutToBeShown = true;
        }

        /// <summary>
        /// Follows the link arrow in a matrix row to the function editor. The function code is read
        /// from the line datasource, not from the cell.
        /// </summary>
        private static void GoToSqlConditionUf(B1ItemEvent pVal, B1Form eventForm)
        {
            var matrix = eventForm.Matrixes[Matrix.Lines.Uid];

            // GetLineData copies the event's row into the line datasource. Without it, the
            // datasource would still hold whatever row was loaded last, and the wrong function
            // could open.
            matrix.GetLineData(pVal.Row);

            var universalFunctionToExecute =
                matrix.Columns[Matrix.Lines.Columns.FunctionToExecute].GetDataSourceValueAsString();

            ConfigurationForm.OpenForm(universalFunctionToExecute);
        }

        /// <summary>
        /// Opens the function editor on the code held in the simple-condition field's datasource.
        /// An empty code is passed on unchanged.
        /// </summary>
        private static void GoToSimpleConditionUf(B1Form eventForm)
        {
            var universalFunctionToExecute = eventForm.EditTexts[EditText.SimpleThenExecute].GetDataSourceValueAsString();

            ConfigurationForm.OpenForm(universalFunctionToExecute);
        }

        /// <summary>
        /// Opens the function editor on the code held in the no-condition field's datasource, in
        /// the same way as the simple-condition link.
        /// </summary>
        private static void GoToNoConditionUf(B1Form eventForm)
        {
            var universalFunctionToExecute = eventForm.EditTexts[EditText.NoConditionThenExecute].GetDataSourceValueAsString();

            ConfigurationForm.OpenForm(universalFunctionToExecute);
        }

        /// <summary>
        /// Runs after a pick in the matrix function column. It writes the chosen Code into that
        /// row, keeps a spare row at the end of the grid, and moves an OK-mode form into update
        /// mode.
        /// </summary>
        private static void ChooseSqlConditionUf(B1ItemEvent pVal, B1Form eventForm)
        {
            var matrix = eventForm.Matrixes[Matrix.Lines.Uid];

            // The order GetLineData, SetDatasourceValue, SetLineData is required: the row is
            // copied into the datasource, changed there and copied back. Without SetLineData the
            // grid would keep showing the old value.
            matrix.GetLineData(pVal.Row);

            // Code is the alias the three choosers were bound to in DesignForm, so the picked
            // record's Code field is the value taken.
            matrix.Columns[Matrix.Lines.Columns.FunctionToExecute]
                .SetDatasourceValue(pVal.SelectedObjects.GetValueAsString("Code"));

            matrix.SetLineData(pVal.Row);

            // May append a new line, but only when the edited row is the last one.
            ValidateLineAndAddNewAutoLine(pVal, eventForm);

            // Only OK mode is switched. Forms already in add or update mode keep their mode.
            if (eventForm.Mode == BoFormMode.fm_OK_MODE)
            {
                eventForm.SwitchToUpdate();
            }
        }

        /// <summary>
        /// Copies the chosen Code into the simple-condition field's datasource and, as in the
        /// matrix case, switches an OK-mode form to update mode.
        /// </summary>
        private static void ChooseSimpleConditionUf(B1ItemEvent pVal, B1Form eventForm)
        {
            eventForm.EditTexts[EditText.SimpleThenExecute].SetDatasourceValue(pVal.SelectedObjects.GetValueAsString("Code"));

            if (eventForm.Mode == BoFormMode.fm_OK_MODE)
            {
                eventForm.SwitchToUpdate();
            }
        }

        /// <summary>
        /// Copies the chosen Code into the no-condition field's datasource. The mode rule is the
        /// same as for the simple field.
        /// </summary>
        private static void ChooseNoConditionUf(B1ItemEvent pVal, B1Form eventForm)
        {
            eventForm.EditTexts[EditText.NoConditionThenExecute].SetDatasourceValue(pVal.SelectedObjects.GetValueAsString("Code"));

            if (eventForm.Mode == BoFormMode.fm_OK_MODE)
            {
                eventForm.SwitchToUpdate();
            }
        }

        /// <summary>
        /// Copies the key code chosen in the common list into the key code field. An empty
        /// selection is ignored, and the sentinel shows a tip and focuses the field for manual
        /// entry. For example, picking TAB writes "9".
        /// </summary>
        private static void SelectCommonCharPressed(B1Form eventForm)
        {
            var comboBox = eventForm.ComboBoxes[ComboBox.CommonCharPressed];
            var selectedValue = comboBox.SelectedValue;

            if (!string.IsNullOrEmpty(selectedValue))
            {
                // The sentinel is the only value that is never written to the field.
                if (selectedValue == KeyOther)
                {
                    Notification.MessageBox(Translation.CommonCharPressedTip);

                    eventForm.EditTexts[EditText.CharPressed].Focus();
                }
                else
                {
                    // The field gets the numeric code as text, not the label shown in the combo.
                    eventForm.EditTexts[EditText.CharPressed].ValueAsString = selectedValue;
                }
            }
        }

        /// <summary>
        /// Copies the chosen menu uid into the menu uid field. Empty selections and the sentinel
        /// are handled as in the key code list.
        /// </summary>
        private static void SelectCommonMenuUid(B1Form eventForm)
        {
            var comboBox = eventForm.ComboBoxes[ComboBox.CommonMenuUid];
            var selectedValue = comboBox.SelectedValue;

            if (!string.IsNullOrEmpty(selectedValue))
            {
                var editText = eventForm.EditTexts[EditText.MenuUid];

                if (selectedValue == KeyOther)
                {
                    Notification.MessageBox(Translation.CommonMenuUidTip);

                    editText.Focus();
                }
                else
                {
                    editText.ValueAsString = selectedValue;
                }
            }
        }

        /// <summary>
        /// Copies the chosen form type code into the form type field. Empty selections and the
        /// sentinel are handled as in the key code list.
        /// </summary>
        private static void SelectCommonFormType(B1Form eventForm)
        {
            var comboBox = eventForm.ComboBoxes[ComboBox.CommonFormType];
            var selectedValue = comboBox.SelectedValue;

            if (!string.IsNullOrEmpty(selectedValue))
            {
                var editText = eventForm.EditTexts[EditText.FormType];

                if (selectedValue == KeyOther)
                {
                    Notification.MessageBox(Translation.CommonFormTypeTip);

                    editText.Focus();
                }
                else
                {
                    editText.ValueAsString = selectedValue;
                }
            }
        }

        /// <summary>
        /// Keeps one spare row at the bottom of the function matrix: a line is appended only when
        /// the edited row is the last one. For example, with three rows, a pick in row 3 adds row
        /// 4, while a pick in row 2 adds nothing.
        /// </summary>
        private static void ValidateLineAndAddNewAutoLine(B1ItemEvent pVal, B1Form eventForm)
        {
            var matrix = eventForm.Matrixes[Matrix.Lines.Uid];

            if (matrix.RowCount == pVal.Row)
            {
                // The new line is bound to the lines table so it will be saved with the record.
                matrix.Data.Add(pVal, eventForm.DBDatasources["@BOY_40_CONFIGLINES"], false, true);
                // Focus goes back to the function column of the event's row, which is the row just
                // filled, not the new one.
                matrix.Columns[Matrix.Lines.Columns.FunctionToExecute].Focus(pVal.Row);
            }
        }

        /// <summary>
        /// Removes the selected matrix line from the grid and from the line datasource after the
        /// user confirms. The prompt is shown while the form is frozen, and the finally block
        /// unfreezes the form even if removal throws.
        /// </summary>
        private static void RemoveLine(B1ItemEvent pVal, B1Form eventForm)
        {
            try
            {
                eventForm.Freeze();

                var matrix = eventForm.Matrixes[Matrix.Lines.Uid];
                var dbDataSource = eventForm.DBDatasources["@BOY_40_CONFIGLINES"];

                if (Notification.Prompt(SboTranslation.AreYouSureYouWantToDeleteTheSelectedLine))
                {
                    // RemoveSelected receives the message to show when no line is selected, so
                    // pressing remove without a selection only shows that text.
                    matrix.Data.RemoveSelected(pVal, dbDataSource, true, SboTranslation.NoLineSelected, true);
                }
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Appends a line to the condition-result matrix. Freeze stops redrawing until UnFreeze
        /// runs in the finally block, whatever happens in between.
        /// </summary>
        private static void AddLine(B1ItemEvent pVal, B1Form eventForm)
        {
            try
            {
                eventForm.Freeze();

                var matrix = eventForm.Matrixes[Matrix.Lines.Uid];
                var dbDataSource = eventForm.DBDatasources["@BOY_40_CONFIGLINES"];

                // The condition-result column uid is passed along with the lines datasource for
                // the new line.
                matrix.Data.Add(pVal, dbDataSource, true, Matrix.Lines.Columns.ConditionResult, true);
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Stretches the comment and condition areas to fit the client area, with the form frozen.
        /// For example, a 900 by 500 client area gives a comment rectangle 135 high, a comment box
        /// 119 high, a condition rectangle 535 wide and 395 high, and an SQL box 400 wide.
        /// </summary>
        private static void Resize(B1Form eventForm)
        {
            try
            {
                eventForm.Freeze();

                // Both sizes are read once, before any item changes, so the sizes set below do not
                // feed back into these values.
                var clientHeight = eventForm.ClientHeight;
                var clientWidth = eventForm.ClientWidth;

                var itemRectangleComment = eventForm.Items[Rectangle.Comments];
                var editTextComments = eventForm.EditTexts[EditText.Comments];

                //Comment
                itemRectangleComment.Height = clientHeight - 365;
                // The comment box is kept 16 smaller than its rectangle. In DesignForm the box
                // starts 10 lower, at y 330 against 320.
                editTextComments.Height = clientHeight - 381;

                //Condition
                var itemRectangle = eventForm.Rectangles[Rectangle.Condition];
                var itemEditTextSql = eventForm.EditTexts[EditText.AdvancedSql];

                // The condition rectangle and the SQL box keep a fixed difference of 135 in width
                // as the window grows.
                itemRectangle.Width = clientWidth - 365;
                itemRectangle.Height = clientHeight - 105;

                itemEditTextSql.Width = clientWidth - 500;
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }
        
        /// <summary>
        /// Adds one empty, table-bound line to the matrix. It is called after a successful add,
        /// after menu 1282, and at the end of OpenForm when the form is in add mode, so a new
        /// record starts with a row to fill.
        /// </summary>
        private static void AddLineWhenInAddMode(B1Form eventForm)
        {
            var matrix = eventForm.Matrixes[Matrix.Lines.Uid];
            var dbDataSource = eventForm.DBDatasources["@BOY_40_CONFIGLINES"];

            matrix.Data.Add(false, dbDataSource, true, true);
        }

        /// <summary>
        /// Shows the title of the typed form type in the status bar, as "&lt;code&gt; =
        /// '&lt;title&gt;'". Only a plain integer is looked up. Any other text, such as several
        /// types in one value, shows nothing, and any exception from the lookup is swallowed.
        /// </summary>
        private static void ShowFormTypeInfo(B1Form eventForm)
        {
            var val = eventForm.EditTexts[EditText.FormType].ValueAsString;
            int formtype;

            // TryParse is used only as a gate. The lookup itself is done with the original string.
            if (!string.IsNullOrEmpty(val) && int.TryParse(val, out formtype))
            {
                try
                {
                    // GetFormInfo reads the title from the running application's resources.
                    var title = Connection.SboApplication.ResourceData.GetFormInfo(val).Title;

                    Notification.StatusbarWarning(string.Format("{0} = '{1}'", val, title));
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Shows the caption of the typed menu uid in the status bar. Non-integer text is skipped,
        /// and a menu that cannot be read shows nothing because the catch is empty.
        /// </summary>
        private static void ShowMenuUidInfo(B1Form eventForm)
        {
            var val = eventForm.EditTexts[EditText.MenuUid].ValueAsString;
            int menuUid;

            if (!string.IsNullOrEmpty(val) && int.TryParse(val, out menuUid))
            {
                try
                {
                    var text = B1MenuItem.GetMenuItem(val).String;

                    Notification.StatusbarWarning(string.Format("{0} = '{1}'", val, text));
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Shows which key a numeric key code stands for. Named keys come from the switch; any
        /// other code goes through Convert.ToChar. For example, 13 shows "13 = 'ENTER'" and 65
        /// shows "65 = 'A'". A negative code makes Convert.ToChar throw, and the empty catch hides
        /// it.
        /// </summary>
        private static void ShowCharPressedInfo(B1Form eventForm)
        {
            var val = eventForm.EditTexts[EditText.CharPressed].ValueAsString;
            int charPressed;

            if (!string.IsNullOrEmpty(val) && int.TryParse(val, out charPressed))
            {
                try
                {
                    string text;

                    switch (charPressed)
                    {
                        // These names match the named entries at the top of FillCommonCharPressed,
                        // so a code picked from that list shows the same name here.
                        case 13:
                            text = "ENTER";
                            break;
                        case 9:
                            text = "TAB";
                            break;
                        case 8:
                            text = "BACKSPACE";
                            break;
                        case 32:
                            text = "SPACE";
                            break;
                        case 33:
                            text = "PAGEUP";
                            break;
                        case 34:
                            text = "PAGEDOWN";
                            break;
                        case 35:
                            text = "END";
                            break;
                        case 36:
                            text = "HOME";
                            break;
                        case 46:
                            text = "DELETE";
                            break;
                        case 38:
                            text = "UPARROW";
                            break;
                        case 37:
                            text = "LEFTARROW";
                            break;
                        case 40:
                            text = "DOWNARROW";
                            break;
                        case 39:
                            text = "RIGHTARROW";
                            break;
                        default:
                            // Any code outside the switch is shown as the character with that
                            // code, so printable codes appear as themselves.
                            text = Convert.ToChar(charPressed).ToString();
                            break;
                    }

                    // The value shown is the raw field text, not the parsed integer, so "013"
                    // would show as "013 = 'ENTER'".
                    Notification.StatusbarWarning(string.Format("{0} = '{1}'", val, text));
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Writes the skeleton for the chosen structure into the SQL box, replacing any text. In
        /// each template, {0} becomes Environment.NewLine. For example, If gives four lines:
        /// IF(&lt;Boolean_expression&gt;), BEGIN, SELECT '&lt;Action&gt;' FOR BROWSE and END.
        /// Values not handled by the switch leave the box unchanged.
        /// </summary>
        private static void SelectCommonSqlValue(B1Form eventForm)
        {
            var structure = (SqlStructures)eventForm.UserDatasources[Userdatasource.CommonSql].ValueAsInteger;

            // The parts in angle brackets are text for the user to replace. The code never
            // substitutes them.
            switch (structure)
            {
                case SqlStructures.None:
                    return;
                case SqlStructures.If:

                    eventForm.EditTexts[EditText.AdvancedSql].ValueAsString =
                        string.Format(
                            "IF(<Boolean_expression>){0}" +
                            "BEGIN{0}" +
                            "SELECT '<Action>' FOR BROWSE{0}" +
                            "END",

                            Environment.NewLine);

                    break;
                // Two BEGIN/END blocks, each selecting one quoted result, one for the true branch
                // and one for the else branch.
                case SqlStructures.IfElse:

                    eventForm.EditTexts[EditText.AdvancedSql].ValueAsString =
                       string.Format(
                           "IF(<Boolean_expression>){0}" +
                           "BEGIN{0}" +
                           "SELECT '<Action1>' FOR BROWSE{0}" +
                           "END{0}" +
                           "ELSE{0}" +
                           "BEGIN{0}" +
                           "SELECT '<Action2>' FOR BROWSE{0}" +
                           "END",

                           Environment.NewLine);

                    break;
                // Style 1 compares one expression against fixed values in each WHEN. Style 2,
                // below, tests a separate boolean expression in each WHEN.
                case SqlStructures.CaseSimple:

                    eventForm.EditTexts[EditText.AdvancedSql].ValueAsString =
                        string.Format(
                            "SELECT CASE <FieldToTest>{0}" +
                            "WHEN <Value1> THEN '<Action1>'{0}" +
                            "WHEN <Value2> THEN '<Action2>'{0}" +
                            "WHEN <Value3> THEN '<Action3>'{0}" +
                            "END FOR BROWSE",

                            Environment.NewLine);

                    break;
                // Every template ends in FOR BROWSE, both the IF and the CASE forms.
                case SqlStructures.CaseAdvanced:

                    eventForm.EditTexts[EditText.AdvancedSql].ValueAsString =
                        string.Format(
                            "SELECT CASE{0}" +
                            "WHEN <Boolean_expression> THEN '<Action1>'{0}" +
                            "WHEN <Boolean_expression> THEN '<Action2>'{0}" +
                            "WHEN <Boolean_expression> THEN '<Action3>'{0}" +
                            "END FOR BROWSE",

                            Environment.NewLine);

                    break;
            }
        }

        /// <summary>
        /// Runs before the save button acts in add or update mode, and sets BubbleEvent so that a
        /// false result stops the save. If a no-condition rule names a function that triggers the
        /// warning, the user is asked whether to continue, and declining stops the save even when
        /// every field check passes.
        /// </summary>
        private static void Validate(B1ItemEvent pVal, B1Form eventForm)
        {
            var success = true;

            // The warning applies only to the no-condition kind. Simple and SQL rules go straight
            // to the field checks.
            if (eventForm.OptionBtns[RadioButton.NoCondition].Selected)
            {
                var universalFunction = eventForm.EditTexts[EditText.NoConditionThenExecute].GetDataSourceValueAsString();
                var eventType = eventForm.ComboBoxes[ComboBox.Event].GetDataSourceValueAsInteger();

                // An empty function code skips the type lookup. The missing value is then reported
                // by ValidateConfiguration.
                if (universalFunction != string.Empty && ShowContentCreatorWarning(universalFunction, eventType))
                {
                    success = Notification.Prompt(Translation.WarningThisUniversalFunctionOfTypeContentCreator +
                                                  " " + SboTranslation.ContinueAnyway);
                }
            }

            // The field checks run whether or not the prompt was declined, so their status bar
            // errors can still appear.
            var successValidation = ValidateConfiguration(eventForm);

            // Both results must be true. For example, a confirmed warning with a missing sort
            // number still gives false.
            pVal.BubbleEvent = success ? successValidation : false;
        }

        /// <summary>
        /// Imports one file or opens the multi-record window. For a single file, the user picks an
        /// XML file; a form not in add mode is first switched with menu 1282, and the file is
        /// imported only when it is recognised as a validation configuration. Cancel and any other
        /// answer do nothing.
        /// </summary>
        private static void Import(B1Form eventForm)
        {
            // The three buttons map to First, Second and a third answer. First is the default
            // button.
            var promptValue = Notification.Prompt(SboTranslation.ImportOneOrMultipleConfigurations,
                SboTranslation.One, SboTranslation.Multiple, SboTranslation.Cancel, MessageBoxButton.First);

            switch (promptValue)
            {
                case MessageBoxButton.First:

                    var fileToImport = SBO.UI.Dialogs.OpenFileDialog.ChooseFile(CommonDialogFilterTypes.Xml);

                    if (!string.IsNullOrEmpty(fileToImport))
                    {
                        // The switch happens before the file check, so it also takes place for a
                        // file that is then rejected.
                        if (eventForm.Mode != BoFormMode.fm_ADD_MODE)
                        {
                            B1MenuItem.ActivateMenuItem("1282");
                        }

                        // IsB1ValidationConfig decides whether the file is accepted. A rejected
                        // file produces a message box naming the expected configuration type.
                        if (ImportExportController.IsB1ValidationConfig(fileToImport))
                        {
                            ImportExportController.Import(fileToImport, eventForm, Matrix.Lines.Uid);
                        }
                        else
                        {
                            Notification.MessageBox(string.Format(SboTranslation.TheFileYouHaveSelectedIsNotValid,
                                Translation.B1ValidationConfiguration));
                        }
                    }

                    break;
                case MessageBoxButton.Second:

                    // The shared import/export window is opened with 1 here and with 2 by
                    // ExportMultiple.
                    ImportExportForm.OpenForm(1);

                    break;
            }
        }

        /// <summary>
        /// Flushes pending grid edits into the datasource first, so an export taken from the form
        /// includes them. In OK or update mode the user chooses this record or many. In any other
        /// mode the multi-record export opens directly.
        /// </summary>
        private static void Export(B1Form eventForm)
        {
            // FlushToDataSource must run before ImportExportController.Export, which is given the
            // form and reads the lines from it.
            eventForm.Matrixes[Matrix.Lines.Uid].FlushToDataSource();

            // Only OK and update modes hold a loaded record that "This" could export.
            if (eventForm.Mode == BoFormMode.fm_OK_MODE || eventForm.Mode == BoFormMode.fm_UPDATE_MODE)
            {
                var promptValue = Notification.Prompt(SboTranslation.ExportThisOrMultipleConfigurations,
                    SboTranslation.This, SboTranslation.Multiple, SboTranslation.Cancel, MessageBoxButton.First);

                switch (promptValue)
                {
                    case MessageBoxButton.First:

                        //Get and sanitize file name
                        var fileName = eventForm.EditTexts[EditText.Name].ValueAsString;

                        // Each character the file system forbids in a name becomes '_'. For
                        // example, "Check A/B" becomes "Check A_B".
                        foreach (var invalidFileNameChar in Path.GetInvalidFileNameChars())
                        {
                            fileName = fileName.Replace(invalidFileNameChar, '_');
                        }

                        //Create dialog
                        var saveFileDialog = new System.Windows.Forms.SaveFileDialog
                        {
                            RestoreDirectory = true,
                            Filter = CommonDialogFunctions.GetFilter(CommonDialogFilterTypes.Xml),
                            FileName = fileName
                        };

                        //Show save dialog and export
                        var fileToExportTo = SBO.UI.Dialogs.SaveFileDialog.ChooseFile(saveFileDialog);

                        // A null or empty result from the dialog helper is treated as cancel, and
                        // nothing is written.
                        if (!string.IsNullOrEmpty(fileToExportTo))
                        {
                            // The export reads from the form itself, which is why the matrix was
                            // flushed at the top of the method.
                            ImportExportController.Export(eventForm, fileToExportTo);

                            Notification.StatusbarSuccess(SboTranslation.ExportComplete);
                        }

                        break;
                    case MessageBoxButton.Second:

                        // "Multiple" goes through the same path as the Export all menu entry.
                        ExportMultiple();

                        break;
                }
            }
            else
            {
                ExportMultiple();
            }
        }

        /// <summary>
        /// Refreshes the controller's configurations, as EventFormData does after each save, then
        /// opens the shared window with 2.
        /// </summary>
        private static void ExportMultiple()
        {
            ConfigurationController.Refresh();
            ImportExportForm.OpenForm(2);
        }
        #endregion

        #region Sbo events
        /// <summary>
        /// Central item-event dispatcher. The two helper calls run for every event. After that, for
        /// this form type, an else-if chain lets only the first matching branch act, so branch
        /// order matters where two branches test the same item. Events from form type 9999 are
        /// handled in a separate block that adds and serves the New button in the lookup window.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            // The base adapter sees the event before any of the handling here.
            base.EventItem(pVal, eventForm);

            //Avoid sorting matrix rows on title click
            pVal.DisableMatrixColumnSelectEx(FormType, Matrix.Lines.Uid, Matrix.Lines.Columns.Hash);

            //Set suggestion automatically
            pVal.SetNextAutoNumberOnActionSucess(FormType, EditText.Name);

            //Se formtype needed.
            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsComboSelect(ComboBox.Event))
                {
                    // Changing the event type resets the BeforeAction and InnerEvent defaults to
                    // suit the new event.
                    SetDefaultEventOptions(eventForm);
                }
                else if (pVal.IsItemPressed("1", EventState.Before) && (pVal.IsFormModeAdd || pVal.IsFormModeUpdate))
                {
                    // Reached only for item 1, before the action, in add or update mode. Presses
                    // of item 1 in other modes fall through to later branches.
                    Validate(pVal, eventForm);
                }
                else if (pVal.IsItemPressed("1", BoFormMode.fm_ADD_MODE, EventState.AfterSuccess))
                {
                    // After a successful add, the next record starts with a matrix line.
                    AddLineWhenInAddMode(eventForm);
                }
                else if (pVal.BeforeAction && pVal.EventType == BoEventTypes.et_ITEM_PRESSED &&
                        (pVal.ItemUID == RadioButton.SimpleCondition || pVal.ItemUID == RadioButton.Sqlcondition || pVal.ItemUID == RadioButton.NoCondition))
                {
                    // Before the press on any of the three condition option buttons takes effect,
                    // the form's Update is called. Nothing else happens for these presses.
                    eventForm.Update();
                }
                else if (pVal.IsItemPressed(Button.AddLine))
                {
                    // The add and remove line buttons act on the condition-result matrix only.
                    AddLine(pVal, eventForm);
                }
                else if (pVal.IsItemPressed(Button.RemoveLine))
                {
                    RemoveLine(pVal, eventForm);
                }
                else if (pVal.IsChooseFromList(EditText.NoConditionThenExecute, ChooseFromList.NoConditionThenExecute))
                {
                    // Chooser result branches. Each writes the picked Code into its field and
                    // moves an OK-mode form to update mode.
                    ChooseNoConditionUf(pVal, eventForm);
                }
                else if (pVal.IsChooseFromList(EditText.SimpleThenExecute, ChooseFromList.SimpleThenExecute))
                {
                    ChooseSimpleConditionUf(pVal, eventForm);
                }
                else if (pVal.IsChooseFromList(Matrix.Lines.Uid, Matrix.Lines.Columns.FunctionToExecute, ChooseFromList.AdvancedThenExecute))
                {
                    // The matrix chooser is matched by item, column and chooser uid, because the
                    // same matrix also holds non-chooser columns.
                    ChooseSqlConditionUf(pVal, eventForm);
                }
                else if (pVal.IsItemPressed(LinkedButton.NoConditionThenExecute))
                {
                    // Link arrows next to the two function edit fields open the function editor on
                    // the stored code.
                    GoToNoConditionUf(eventForm);
                }
                else if (pVal.IsItemPressed(LinkedButton.SimpleThenExecute))
                {
                    GoToSimpleConditionUf(eventForm);
                }
                else if (pVal.IsColumnLinkedButtonPressed(Matrix.Lines.Uid, Matrix.Lines.Columns.FunctionToExecute))
                {
                    // Link arrows inside the matrix function column open the editor for that row's
                    // function.
                    GoToSqlConditionUf(pVal, eventForm);
                }
                else if (pVal.IsItemPressed(Button.Export))
                {
                    Export(eventForm);
                }
                else if (pVal.IsItemPressed(Button.Import))
                {
                    Import(eventForm);
                }
                else if (pVal.IsItemPressed(Button.SelectUsers))
                {
                    // The user selector writes its result into the users edit field, which is
                    // passed here by uid.
                    SelectUsers.OpenForm(eventForm, BoFormItemTypes.it_EDIT, EditText.Users);
                }
                else if (pVal.IsChooseFromList(EditText.NoConditionThenExecute, ChooseFromList.NoConditionThenExecute, EventState.Before))
                {
                    // Before-action chooser branches. They record where a pick came from, and they
                    // are reached only when none of the branches above matched this event.
                    TrackTargetsForNoConditionUf(pVal, eventForm);
                }
                else if (pVal.IsChooseFromList(EditText.SimpleThenExecute, ChooseFromList.SimpleThenExecute, EventState.Before))
                {
                    TrackTargetForSimpleConditionUf(pVal, eventForm);
                }
                else if (pVal.BeforeAction && pVal.ChooseFromListUID == ChooseFromList.AdvancedThenExecute &&
                         pVal.EventType == BoEventTypes.et_CHOOSE_FROM_LIST && pVal.ItemUID == Matrix.Lines.Uid &&
                         pVal.ColUID == Matrix.Lines.Columns.FunctionToExecute)
                {
                    // The matrix tracker is matched field by field because it needs the column uid
                    // and the chooser uid together.
                    TrackTargetForSqlConditionUf(pVal, eventForm);
                }
                else if (pVal.IsComboSelect(ComboBox.CommonSql) && pVal.ItemChanged)
                {
                    // Acts only when the selection actually changed, so confirming the same entry
                    // again does not rewrite the SQL box.
                    SelectCommonSql(eventForm);
                }
                else if (pVal.IsItemPressed(Button.CommonFormType))
                {
                    ActivateCommonFormTypeSelection(eventForm);
                }
                else if (pVal.IsComboSelect(ComboBox.CommonFormType))
                {
                    // The three common lists follow the same cycle: the .. button shows the combo,
                    // selecting copies the value, and losing focus hides the combo.
                    SelectCommonFormType(eventForm);
                }
                else if (pVal.LostFocus(ComboBox.CommonFormType))
                {
                    // The combo is looked up through pVal.ItemUID, which is the combo that lost
                    // focus.
                    eventForm.ComboBoxes[pVal.ItemUID].Visible = false;
                }
                else if (pVal.IsItemPressed(Button.CommonMenuUid))
                {
                    ActivateCommonMenuUidSelection(eventForm);
                }
                else if (pVal.IsComboSelect(ComboBox.CommonMenuUid))
                {
                    SelectCommonMenuUid(eventForm);
                }
                else if (pVal.LostFocus(ComboBox.CommonMenuUid))
                {
                    eventForm.ComboBoxes[pVal.ItemUID].Visible = false;
                }
                else if (pVal.IsItemPressed(Button.CommonCharPressed))
                {
                    ActivateCommonCharPressedSelection(eventForm);
                }
                else if (pVal.IsComboSelect(ComboBox.CommonCharPressed))
                {
                    SelectCommonCharPressed(eventForm);
                }
                else if (pVal.LostFocus(ComboBox.CommonCharPressed))
                {
                    eventForm.ComboBoxes[pVal.ItemUID].Visible = false;
                }
                else if (pVal.IsClick(EditText.FormType) || pVal.LostFocus(EditText.FormType))
                {
                    // Both a click and loss of focus on the form type field show its title in the
                    // status bar.
                    ShowFormTypeInfo(eventForm);
                }
                else if (pVal.IsClick(EditText.MenuUid) || pVal.LostFocus(EditText.MenuUid))
                {
                    ShowMenuUidInfo(eventForm);
                }
                else if (pVal.IsClick(EditText.CharPressed) || pVal.LostFocus(EditText.CharPressed))
                {
                    // Both a click and loss of focus on the key code field show the key name in
                    // the status bar.
                    ShowCharPressedInfo(eventForm);
                }
                else if (pVal.EventType == BoEventTypes.et_FORM_RESIZE && !pVal.BeforeAction && eventForm.State != BoFormStateEnum.fs_Minimized)
                {
                    var visible = eventForm.Visible;
                }
            }

            // This block serves form type 9999, the lookup window, not this configuration window.
            // The tracker fields are the only link between the two.
            if (pVal.FormTypeEx == "9999")
            {
                //Add "New?" button to waring form when waiting for lookup to finish
                if (_chooseFromListWindowAboutToBeShown && pVal.IsFormLoading())
                {
                    // The flag is lowered at once, so a later load of that form type does not get
                    // a second button.
                    _chooseFromListWindowAboutToBeShown = false;

                    //Add new button
                    if (Addon.CurrentRunningLanguage != BoLanguages.ln_Hebrew)
                    {
                        // The caption starts with '&' to mark its access key. The button is placed
                        // to the right of the lookup's item 2, with a gap of 3.
                        eventForm.Buttons.Add(ChooseFromListForm.Button.New, "&" + SboTranslation.New)
                    .PlaceRightTo("2", 3);
                    }
                    else
                    {
                        // For the Hebrew language the layout is mirrored, so the button goes to
                        // the left of item 2 instead.
                        eventForm.Buttons.Add(ChooseFromListForm.Button.New, "&" + SboTranslation.New)
                    .PlaceLeftTo("2", 3);
                    }

                }

                // The tracked values are whatever the last tracker stored. They are not cleared
                // after use, so a second New press reuses the same target.
                if (pVal.IsItemPressed(ChooseFromListForm.Button.New))
                {
                    //Close lookup
                    eventForm.Buttons["2"].Click();

                    //Add The UF based on the track information that was stored
                    ConfigurationForm.OpenForm(_addTargetFormUid, _addTargetItemUid, _addTargetColUid, _addTargetRow);
                }
            }
        }
        /// <summary>
        /// Handles data events of this form type. After a successful load it re-enables menu 1287
        /// and renumbers the matrix row headers inside a freeze. After a successful add, update or
        /// delete it reloads the configurations and rebuilds the add-on's event filter.
        /// </summary>
        public override void EventFormData(B1FormDataEvent pVal, B1Form eventForm)
        {
            // The base adapter handles the data event first.
            base.EventFormData(pVal, eventForm);

            //Se formtype needed.
            if (pVal.FormTypeEx == FormType)
            {
                //OnLoad
                if (pVal.IsDataLoad() && pVal.ActionSuccess)
                {
                    try
                    {
                        // The UnFreeze in the finally block pairs with this Freeze even if a step
                        // throws.
                        eventForm.Freeze();

                        //Restore duplicate menu item
                        eventForm.EnableMenu("1287", true);

                        //Avoid flickering lines on load - Refresh new row numbers
                        eventForm.Matrixes[Matrix.Lines.Uid]
                            .UpdateRowHeaderNumbers(UpdateRowHeaderNumbersReasonForUpdate.Load);
                    }
                    finally
                    {
                        eventForm.UnFreeze();
                    }
                }
                //OnSave
                else if (pVal.IsDataAdd() || pVal.IsDataUpdate() || pVal.IsDataDelete())
                {
                    // A failed add, update or delete leaves the configurations and the event
                    // filter as they were.
                    if (pVal.ActionSuccess)
                    {
                        //Refresh memory
                        ConfigurationController.Refresh();

                        //Refresh filter
                        Addon.SetupEventFilter();
                    }
                }
            }
        }
        /// <summary>
        /// Adds and removes context menu entries for this form. Export all is added on a
        /// before-action right-click in OK mode and removed on every other right-click event. The
        /// .NET code entry is handled only while advanced development is on, and is added only over
        /// the SQL box.
        /// </summary>
        public override void EventRightClick(B1RightClickEvent pVal, B1Form eventForm)
        {
            base.EventRightClick(pVal, eventForm);

            // Only this form type's right-clicks change the two entries. The user selection
            // handler at the end runs for every form.
            if (eventForm.TypeEx == FormType)
            {
                // An after-action event, or any mode other than OK, removes the entry again.
                if (pVal.BeforeAction && eventForm.Mode == BoFormMode.fm_OK_MODE)
                {
                    B1MenuItem.TopmenuSections.Data.AddMenuItem("BOY_40_EXALL", SboTranslation.ExportAll);
                }
                else
                {
                    B1MenuItem.RemoveMenuItem("BOY_40_EXALL");
                }

                // While advanced development is off, the .NET code entry is neither added nor
                // removed here.
                if (MainConfigurationController.IsAdvancedDevelopmentActivated())
                {
                    //Extra rightclick menu
                    if (pVal.BeforeAction && pVal.ItemUid == EditText.AdvancedSql)
                    {
                        B1MenuItem.TopmenuSections.Data.AddMenuItem("BOY_40_DOTNETCODE", Translation.DotNETCode);
                    }
                    else
                    {
                        B1MenuItem.RemoveMenuItem("BOY_40_DOTNETCODE");
                    }
                }
            }

            // SelectUsers gets FormType and the users field uid, so it can decide for itself
            // whether the event is its own.
            SelectUsers.HandleRightClickEvent(pVal, eventForm, FormType, EditText.Users);
        }
        /// <summary>
        /// Handles menu events. The three setup calls run for every menu event and get FormType to
        /// match against, and the switch then acts per menu uid. Menu 1287 is disabled after 1281
        /// and 1282, after a confirmed 1283 and after a duplicate, and EventFormData re-enables it
        /// after a successful load.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            // The base adapter handles the menu event first.
            base.EventMenu(pVal, eventForm);

            //Setup autonumber control
            pVal.SetupAutoNumberControl(eventForm, FormType, EditText.Name);

            //Setup focus control
            pVal.SetupFocusControl(eventForm, FormType, EditText.Name, EditText.Number);

            //Handle select user events
            SelectUsers.HandleMenuEvent(pVal, eventForm, FormType, BoFormItemTypes.it_EDIT, EditText.Users);

            // Some cases check eventForm.TypeEx and others do not. The two add-on uids are keyed
            // by their own menu uid.
            switch (pVal.MenuUID)
            {
                case "BOY_40_DOTNETCODE":

                    // This entry exists only while EventRightClick has added it, so no form type
                    // check is made.
                    if (pVal.BeforeAction)
                    {
                        DotNetCodeForm.OpenForm();
                    }

                    break;
                case FormType:

                    if (pVal.BeforeAction)
                    {
                        // A menu whose uid equals FormType opens a fresh window through the
                        // parameterless OpenForm.
                        OpenForm();
                    }

                    break;
                case "1283":

                    if (pVal.BeforeAction && eventForm.TypeEx == FormType)
                    {
                        // Declining sets BubbleEvent to false, which stops the menu action, and
                        // menu 1287 stays as it was.
                        if (!Notification.Prompt(Translation.AreYouSureYouWantRemoveThisConfiguration))
                        {
                            pVal.BubbleEvent = false;
                        }
                        else
                        {
                            // Once the user confirms, menu 1287 is turned off before the action
                            // runs.
                            eventForm.EnableMenu("1287", false);
                        }
                    }

                    break;
                case "1282":

                    if (!pVal.BeforeAction && eventForm.TypeEx == FormType)
                    {
                        // This acts after the menu has run, so the form is already in its new
                        // state when menu 1287 is disabled and a line is added.
                        eventForm.EnableMenu("1287", false);

                        AddLineWhenInAddMode(eventForm);
                    }

                    break;
                case "1281":

                    if (!pVal.BeforeAction && eventForm.TypeEx == FormType)
                    {
                        // Menu 1281 only disables 1287; no matrix line is added, unlike the 1282
                        // case.
                        eventForm.EnableMenu("1287", false);
                    }

                    break;
                case "1287":

                    if (eventForm.TypeEx == FormType && pVal.BeforeAction)
                    {
                        try
                        {
                            // The duplicate runs before the menu's own action and is given the
                            // matrix uid so the lines are copied too.
                            ImportExportController.Duplicate(eventForm, Matrix.Lines.Uid);

                            //Avoid duplicated numbers
                            eventForm.EnableMenu("1287", false);
                        }
                        catch (Exception ex)
                        {
                            // A failure is shown with the exception's message instead of being
                            // thrown on to the menu caller.
                            Notification.MessageBox(Translation.ErrorWhileDuplicatingData + " (" + ex.Message + ")");
                        }
                    }

                    break;
                case "BOY_40_EXALL":

                    if (!pVal.BeforeAction)
                    {
                        // The entry is removed after the action and before the export window
                        // opens.
                        B1MenuItem.RemoveMenuItem("BOY_40_EXALL");

                        ExportMultiple();
                    }

                    break;
            }
        }
        #endregion

        #region Design
        /// <summary>
        /// Returns the stored layout when GetFromXml finds one. Otherwise it builds every
        /// datasource, chooser and item in code, places and links them, and saves the result with
        /// SaveToXML. Because later calls take the stored path, a change made in this builder only
        /// shows up where GetFromXml returns null.
        /// </summary>
        private static B1Form DesignForm()
        {
            // A non-null result skips everything in the if block below, including the user
            // datasources and choosers.
            var eventform = B1Form.GetFromXml(FormType);

            if (eventform == null)
            {
                // A fixed-border window of 900 by 515, titled from the translation table.
                eventform = new B1Form(Translation.B1ValidationConfiguration, FormType,
                    BoFormBorderStyle.fbs_Fixed, 900, 515, FormType);

                // User datasources back the helper combos that are not saved with the record: the
                // SQL structure selector, and the three common pick lists, whose 254-character
                // text fields hold the chosen key.
                eventform.UserDatasources.Add(Userdatasource.CommonSql, BoDataType.dt_SHORT_NUMBER);
                eventform.UserDatasources.Add(Userdatasource.CommonFormType, BoDataType.dt_SHORT_TEXT, 254);
                eventform.UserDatasources.Add(Userdatasource.CommonMenuUid, BoDataType.dt_SHORT_TEXT, 254);
                eventform.UserDatasources.Add(Userdatasource.CommonCharPressed, BoDataType.dt_SHORT_TEXT, 254);

                // All three choosers open BOY_41_FUNCTIONS and differ only in the field they feed.
                eventform.ChooseFromLists.Add(ChooseFromList.NoConditionThenExecute, "BOY_41_FUNCTIONS");
                eventform.ChooseFromLists.Add(ChooseFromList.SimpleThenExecute, "BOY_41_FUNCTIONS");
                eventform.ChooseFromLists.Add(ChooseFromList.AdvancedThenExecute, "BOY_41_FUNCTIONS");

                //Define Form items

                //Static
                var itemStaticTextName = eventform.StaticTexts.Add(StaticText.Name, SboTranslation.Name, 105);
                // The third argument of each label Add is its width. For example, 40 for the
                // number label and 105 for the name label.
                var itemStaticTextNumber = eventform.StaticTexts.Add(StaticText.Number, SboTranslation.Number, 40);

                var itemStaticTextSort = eventform.StaticTexts.Add(StaticText.Sort, Translation.Sort, 25);

                // The three section headings (trigger, condition and comments) are bold.
                var itemStaticTextTrigger = eventform.StaticTexts.Add(StaticText.Trigger, Translation.Trigger);
                itemStaticTextTrigger.TextStyle = BoTextStyle.ts_BOLD;

                var itemStaticTextCondition = eventform.StaticTexts.Add(StaticText.Condition, SboTranslation.Condition);
                itemStaticTextCondition.TextStyle = BoTextStyle.ts_BOLD;

                var itemStaticTextComments = eventform.StaticTexts.Add(StaticText.Comments, SboTranslation.Comments);
                itemStaticTextComments.TextStyle = BoTextStyle.ts_BOLD;

                var itemStaticTextCharPressed = eventform.StaticTexts.Add(StaticText.CharPressed, Translation.CharPressed, 100);

                //Trigger - Left
                var itemStaticTextColumn = eventform.StaticTexts.Add(StaticText.Column, SboTranslation.Column, 100);
                // Labels for the left column of the trigger area, each 100 wide except the 50-wide
                // modifier label.
                var itemStaticTextEvent = eventform.StaticTexts.Add(StaticText.Event, Translation.Event, 100);
                var itemStaticTextFormMode = eventform.StaticTexts.Add(StaticText.FormMode, Translation.FormMode, 100);
                var itemStaticTextFormType = eventform.StaticTexts.Add(StaticText.FormType, SboTranslation.Formtype, 100);
                var itemStaticTextItem = eventform.StaticTexts.Add(StaticText.Item, SboTranslation.GuiItem, 100);
                var itemStaticTextModifier = eventform.StaticTexts.Add(StaticText.Modifier, Translation.Modifier, 50);
                var itemStaticTextRow = eventform.StaticTexts.Add(StaticText.Row, Translation.Row, 100);

                //Trigger - Right
                var itemStaticTextTrigBeforeAction = eventform.StaticTexts.Add(StaticText.BeforeAction, "BeforeAction", 100);
                // These labels show the event property names as literal text, not translations.
                var itemStaticTextTrigActionSuccess = eventform.StaticTexts.Add(StaticText.ActionSucess, "ActionSuccess", 100);
                var itemStaticTextTrigItemChanged = eventform.StaticTexts.Add(StaticText.ItemChanged, "ItemChanged", 100);
                var itemStaticTextTrigInnerEvent = eventform.StaticTexts.Add(StaticText.InnerEvent, "InnerEvent", 100);
                var itemStaticTextTrigBubbleEvent = eventform.StaticTexts.Add(StaticText.BubbleEvent, "BubbleEvent", 100);
                var itemStaticTextTrigMenu = eventform.StaticTexts.Add(StaticText.MenuUid, SboTranslation.MenuUid, 100);

                //Condition
                var itemStaticTextCommonSql = eventform.StaticTexts.Add(StaticText.CommonSql,
                    Translation.CommonSqlStructures, 125);

                // The category label and the tip label are placed later, below the comments box
                // and below the menu uid field.
                var itemStaticTextCategory = eventform.StaticTexts.Add(StaticText.Category, SboTranslation.Category, 100);

                var itemStaticTextMultipleFormsItemsMenus = eventform.StaticTexts.Add(StaticText.TipSemiColon,
                    Translation.UseToTargetMultipleFormsItemsMenus, 200);
                // The tip about targeting several forms, items or menus is drawn in maroon.
                itemStaticTextMultipleFormsItemsMenus.ForeColorEx = Color.Maroon;

                // These two 200-wide labels introduce the two rows of simple-condition fields.
                var itemStaticTextWhenItemColumnComparison = eventform.StaticTexts.Add(StaticText.SimpleIfItem, Translation.WhenItemColumnComparisonType, 200);
                var itemStaticTextAndValueTypeExecution = eventform.StaticTexts.Add(StaticText.SimpleValue, Translation.ValueTypeExecutionFunction, 200);

                //Right
                var itemStaticTextIncludeUsers = eventform.StaticTexts.Add(StaticText.Users, SboTranslation.UsersEmptyAll, 105);

                //Edit
                //Left
                var itemEditName = eventform.EditTexts.Add(EditText.Name, SboTranslation.Name,
                    table: "@BOY_40_CONFIG", field: "U_BOY_NAME", width: 520);

                // Every edit field is bound to a column of @BOY_40_CONFIG. DocNum backs the number
                // that BrowseBy uses further down.
                var itemEditNumber = eventform.EditTexts.Add(EditText.Number, SboTranslation.Number,
                    table: "@BOY_40_CONFIG", field: "DocNum", width: 50);

                // The sort field is 50 wide. ValidateConfiguration rejects a sort of 0.
                var itemEditSort = eventform.EditTexts.Add(EditText.Sort, Translation.Sort,
                    table: "@BOY_40_CONFIG", field: "U_BOY_SORT", width: 50);

                // The key code field stores the numeric code chosen from, or typed beside, the
                // common key code list.
                var itemEditCharPressed = eventform.EditTexts.Add(EditText.CharPressed, Translation.CharPressed,
                    table: "@BOY_40_CONFIG", field: "U_BOY_CHP", width: 55);

                var itemEditColumn = eventform.EditTexts.Add(EditText.Column, SboTranslation.Column,
                    table: "@BOY_40_CONFIG", field: "U_BOY_COL", width: 200);

                // The form type and menu uid fields are 185 wide, narrower than the others at 200,
                // leaving room for the .. button and combo placed to their right.
                var itemEditFormType = eventform.EditTexts.Add(EditText.FormType, SboTranslation.Formtype,
                    table: "@BOY_40_CONFIG", field: "U_BOY_FORM", width: 185);

                var itemEditItem = eventform.EditTexts.Add(EditText.Item, SboTranslation.GuiItem,
                    table: "@BOY_40_CONFIG", field: "U_BOY_ITM", width: 200);

                var itemEditRow = eventform.EditTexts.Add(EditText.Row, Translation.Row,
                    table: "@BOY_40_CONFIG", field: "U_BOY_ROW", width: 200);

                var itemEditMenuUid = eventform.EditTexts.Add(EditText.MenuUid, SboTranslation.MenuUid,
                    table: "@BOY_40_CONFIG", field: "U_BOY_MENU", width: 185);

                // A multi-line SQL box, 485 by 175, with a scrollbar, stored in U_BOY_ASQL.
                var itemEditMulti = eventform.EditTexts.AddTextArea(EditText.AdvancedSql, SboTranslation.Sql,
                    table: "@BOY_40_CONFIG", field: "U_BOY_ASQL", width: 485, height: 175, scrollbar: true);

                //Condition
                //Left
                var itemEditSimpleItem = eventform.EditTexts.Add(EditText.SimpleIfItem, Translation.SimpleItem,
                    table: "@BOY_40_CONFIG", field: "U_BOY_SITM");

                // The simple-condition fields take default widths, since no width argument is
                // given.
                var itemEditSimpleColumn = eventform.EditTexts.Add(EditText.SimpleIfColumn,
                    Translation.SimpleColumnOptional, table: "@BOY_40_CONFIG", field: "U_BOY_SCOL");

                var itemEditSimpleValue = eventform.EditTexts.Add(EditText.SimpleIfValue,
                    Translation.SimpleValueToCompare, table: "@BOY_40_CONFIG", field: "U_BOY_SVAL");

                var itemEditSimpleThenExecute = eventform.EditTexts.Add(EditText.SimpleThenExecute,
                    Translation.SimpleUniversalFunctionToExecute, table: "@BOY_40_CONFIG", field: "U_BOY_SUF");

                // The chooser returns the Code field, which ChooseSimpleConditionUf copies back
                // into this field's datasource.
                itemEditSimpleThenExecute.SetChooseFromList(ChooseFromList.SimpleThenExecute, "Code");

                //Right
                var itemEditNoConditionThenExecute = eventform.EditTexts.Add(EditText.NoConditionThenExecute,
                    Translation.UniversalFunctionToExecute, table: "@BOY_40_CONFIG", field: "U_BOY_NUP");
                // The no-condition field's chooser is bound in the same way, through its own
                // chooser uid.
                itemEditNoConditionThenExecute.SetChooseFromList(ChooseFromList.NoConditionThenExecute, "Code");

                //Combo
                //Left
                var itemComboTrigCommonFormtype = eventform.ComboBoxes.Add(ComboBox.CommonFormType, true,
                    Userdatasource.CommonFormType, 12);
                // Each common combo is bound to its user datasource, is 12 wide, and starts
                // hidden.
                itemComboTrigCommonFormtype.Visible = false;

                var itemComboTrigCommonMenuUid = eventform.ComboBoxes.Add(ComboBox.CommonMenuUid, true,
                    Userdatasource.CommonMenuUid, 12);
                itemComboTrigCommonMenuUid.Visible = false;

                var itemComboTrigCommonCharPressed = eventform.ComboBoxes.Add(ComboBox.CommonCharPressed, true,
                    Userdatasource.CommonCharPressed, 12);
                itemComboTrigCommonCharPressed.Visible = false;

                //Users and comments
                var itemEditUsers = eventform.EditTexts.Add(EditText.Users, SboTranslation.UsersEmptyAll,
                    table: "@BOY_40_CONFIG", field: "U_BOY_USR", width: 500);

                // The comment box is 315 by 80 and has no scrollbar. Resize changes its height
                // later.
                var itemEditComment = eventform.EditTexts.AddTextArea(EditText.Comments, SboTranslation.Comments,
                    table: "@BOY_40_CONFIG", field: "U_BOY_COMM", width: 315, height: 80, scrollbar: false);

                // The active flag is a check box bound to U_BOY_AKT.
                var itemCheckBoxActive = eventform.CheckBoxes.Add(Checkbox.Active, Translation.ActiveWithShortcut,
                    "@BOY_40_CONFIG", "U_BOY_AKT");

                //Option buttons
                var itemOptionBtnConditionNoCondition = eventform.OptionBtns.Add(RadioButton.NoCondition,
                    Translation.NoConditionJustExecuteFunction, "@BOY_40_CONFIG", "U_BOY_TYPE", string.Empty);
                // Three option buttons share U_BOY_TYPE. When selected, each writes its ValOn: no
                // condition 2, simple 0, SQL 1. ValidateConfiguration casts that stored value to
                // ValidationConditionType.
                itemOptionBtnConditionNoCondition.Width = 218;
                itemOptionBtnConditionNoCondition.ValOff = "0";
                itemOptionBtnConditionNoCondition.ValOn = "2";

                var itemOptionBtnConditionSimpleCondition = eventform.OptionBtns.Add(RadioButton.SimpleCondition,
                    Translation.SimpleCondition, "@BOY_40_CONFIG", "U_BOY_TYPE", string.Empty);
                itemOptionBtnConditionSimpleCondition.Width = 218;
                itemOptionBtnConditionSimpleCondition.ValOff = "2";
                // The simple button's ValOn of "0" is what selects the Simple case in
                // ValidateConfiguration's switch.
                itemOptionBtnConditionSimpleCondition.ValOn = "0";

                var itemOptionBtnConditionSqlCondition = eventform.OptionBtns.Add(RadioButton.Sqlcondition,
                    Translation.SqlCondition, "@BOY_40_CONFIG", "U_BOY_TYPE", string.Empty);
                itemOptionBtnConditionSqlCondition.Width = 218;
                itemOptionBtnConditionSqlCondition.ValOff = "0";
                // The SQL button writes "1" when selected.
                itemOptionBtnConditionSqlCondition.ValOn = "1";

                // Grouping both with the no-condition button makes the three mutually exclusive.
                itemOptionBtnConditionSimpleCondition.GroupWith(itemOptionBtnConditionNoCondition.UniqueID);
                itemOptionBtnConditionSqlCondition.GroupWith(itemOptionBtnConditionNoCondition.UniqueID);

                // The include and exclude buttons write "0" or "1" to U_BOY_USRS. The exclude
                // button is added with the include uid as its last argument, whereas the condition
                // buttons pass an empty string there and are grouped with GroupWith.
                var itemOptionBtnUsersInclude = eventform.OptionBtns.Add(RadioButton.UserInclude,
                    SboTranslation.IncludeUsers, "@BOY_40_CONFIG", "U_BOY_USRS", string.Empty);
                var itemOptionBtnUsersExclude = eventform.OptionBtns.Add(RadioButton.UserExclude,
                    SboTranslation.ExcludeUsers, "@BOY_40_CONFIG", "U_BOY_USRS", RadioButton.UserInclude);

                itemOptionBtnUsersInclude.Width = 90;
                itemOptionBtnUsersExclude.Width = 90;

                // Include stores 0 and exclude stores 1.
                itemOptionBtnUsersInclude.ValOn = "0";
                itemOptionBtnUsersInclude.ValOff = "1";
                itemOptionBtnUsersExclude.ValOn = "1";
                itemOptionBtnUsersExclude.ValOff = "0";

                //Right
                var itemComboTrigAddChoice = eventform.ComboBoxes.Add(ComboBox.BeforeAction, true,
                     table: "@BOY_40_CONFIG", field: "U_BOY_BEA", width: 200);

                // The trigger flag combos are bound to table fields. OpenForm later gives each of
                // them the Ignore/True/False values.
                var itemComboTrigFindMode = eventform.ComboBoxes.Add(ComboBox.ActionSuccess, true,
                     table: "@BOY_40_CONFIG", field: "U_BOY_ACS", width: 200);

                var itemComboTrigItemChange = eventform.ComboBoxes.Add(ComboBox.ItemChange, true,
                     table: "@BOY_40_CONFIG", field: "U_BOY_ITC", width: 200);

                var itemComboTrigNotCheckForIncongruence = eventform.ComboBoxes.Add(ComboBox.InnerEvent, true,
                     table: "@BOY_40_CONFIG", field: "U_BOY_INE", width: 200);

                var itemComboTrigBubbleEvent = eventform.ComboBoxes.Add(ComboBox.BubbleEvent, true,
                     table: "@BOY_40_CONFIG", field: "U_BOY_BBE", width: 200);

                var itemComboTrigItemChoice = eventform.ComboBoxes.Add(ComboBox.CharPressedModifier, true,
                     table: "@BOY_40_CONFIG", field: "U_BOY_MODI", width: 50);

                // The event combo's values come from EventController in OpenForm. Changing its
                // selection resets the defaults through SetDefaultEventOptions.
                var itemComboTrigOnChoice = eventform.ComboBoxes.Add(ComboBox.Event, true,
                     table: "@BOY_40_CONFIG", field: "U_BOY_EVT", width: 200);

                // The form mode combo stores the numeric ValidationFormMode value.
                var itemComboTrigPressedMode = eventform.ComboBoxes.Add(ComboBox.FormMode, true,
                     table: "@BOY_40_CONFIG", field: "U_BOY_MODE", width: 200);

                // The comparer and value type combos belong to the simple condition and take
                // default widths.
                var itemComboCondOnComparerType = eventform.ComboBoxes.Add(ComboBox.SimpleIfComparer, true,
                     table: "@BOY_40_CONFIG", field: "U_BOY_SCOM");

                var itemComboCondOnValueType = eventform.ComboBoxes.Add(ComboBox.SimpleIfValueType, true,
                     table: "@BOY_40_CONFIG", field: "U_BOY_STYP");

                // The SQL structure combo is bound to the user datasource uid BOY_72. This is the
                // same string as Userdatasource.CommonSql, which SelectCommonSql reads, so the two
                // must stay equal.
                var itemComboCondCommonSql = eventform.ComboBoxes.Add(ComboBox.CommonSql, true,"BOY_72", 151);

                // The category combo is bound to U_BOY_CATE. Its values are set in OpenForm from
                // ConfigurationCategoriesController.
                var itemComboCategory = eventform.ComboBoxes.Add(ComboBox.Category, true, table: "@BOY_40_CONFIG", field: "U_BOY_CATE", width: 200);

                //Rectangles
                var itemRectangleTrigger = eventform.Rectangles.Add(Rectangle.Trigger, 330, 240);
                // The condition frame is 520 by 375 and the comments frame is 330 by 111. Resize
                // changes these sizes later.
                var itemRectangleCondition = eventform.Rectangles.Add(Rectangle.Condition, 520, 375);
                var itemRectangleComment = eventform.Rectangles.Add(Rectangle.Comments, 330, 111);

                //Matrix
                var matrix = eventform.Matrixes.Add(Matrix.Lines.Uid, 400, 85);

                // The matrix is 400 by 85 with three columns. The # column shows VisOrder of the
                // lines table.
                matrix.Columns.AddEditText(Matrix.Lines.Columns.Hash, "#", 25, false, true,
                    "@BOY_40_CONFIGLINES", "VisOrder");

                // The condition result column is stored in U_BOY_RES. ValidateConfiguration
                // requires it in row 1 for SQL rules.
                matrix.Columns.AddEditText(Matrix.Lines.Columns.ConditionResult, Translation.ConditionResult,
                    187, true, true, "@BOY_40_CONFIGLINES",
                    "U_BOY_RES");

                // A link-button column, so each row's function can be opened directly. Its chooser
                // feeds ChooseSqlConditionUf.
                var itemMatrixColumnFunctionToExecute = matrix.Columns.AddLinkedButton(Matrix.Lines.Columns.FunctionToExecute,
                    Translation.FunctionToExecute, 170, true, true, "@BOY_40_CONFIGLINES",
                    "U_BOY_UF");

                // Bound to the AdvancedThenExecute chooser with the Code alias.
                itemMatrixColumnFunctionToExecute.SetChooseFromList(ChooseFromList.AdvancedThenExecute, "Code");

                //Buttons
                var itemButtonAdd = eventform.Buttons.Add(Button.AddLine, Translation.AddLineWithShortcut);

                // The add and remove buttons are placed beside the matrix by PlaceRelatedButtons.
                var itemButtonRemove = eventform.Buttons.Add(Button.RemoveLine, Translation.RemoveLineWithShortcut);

                // Export is anchored bottom right, and Import is placed to its left.
                var itemButtonExport = eventform.Buttons.AddBottomRight(Button.Export, SboTranslation.Export);

                var itemButtonImport = eventform.Buttons.Add(Button.Import, SboTranslation.Import);

                // The small .. buttons open the user selector and the three common pick lists.
                var itemButtonSelectUsers = eventform.Buttons.Add(Button.SelectUsers, "..", width: 20, height: 14);

                var itemButtonCommonFormType = eventform.Buttons.Add(Button.CommonFormType, "..", width: 14, height: 14);

                var itemButtonCommonMenuUid = eventform.Buttons.Add(Button.CommonMenuUid, "..", width: 14, height: 14);

                var itemButtonCommonCharPressed = eventform.Buttons.Add(Button.CommonCharPressed, "..", width: 14, height: 14);

                //Link Buttons
                var itemLinkedButtonSimpleThenExecute = eventform.LinkedButtons.Add(LinkedButton.SimpleThenExecute, EditText.SimpleThenExecute);
                var itemLinkedButtonNoConditionThenExecute = eventform.LinkedButtons.Add(LinkedButton.NoConditionThenExecute, EditText.NoConditionThenExecute);

                //Locate
                //Right side
                itemEditNumber.Top = 5;
                // Number sits at the top right, 20 from the right edge. With a width of 50 on a
                // 900-wide form, its left edge is 830.
                itemEditNumber.Left = eventform.Width - itemEditNumber.Width - 20;
                // The number label is placed to the left of the field.
                itemStaticTextNumber.PlaceLeftTo(itemEditNumber);

                //Left side
                itemStaticTextName.Move(5, 5);
                // The name field follows its label, and sort comes after the name.
                itemEditName.PlaceRightTo(itemStaticTextName);

                itemStaticTextSort.PlaceRightTo(itemEditName);
                itemEditSort.PlaceRightTo(itemStaticTextSort); // No Label

                itemStaticTextIncludeUsers.PlaceBelow(itemStaticTextName);
                // The users label and field are laid out as a pair below the name label.
                eventform.PlaceItems(2, true, itemStaticTextIncludeUsers, itemEditUsers);

                itemButtonSelectUsers.PlaceRightTo(itemEditUsers, 1);

                // The include and exclude buttons sit right of the .. button, with a gap of 2.
                itemOptionBtnUsersInclude.PlaceRightTo(itemButtonSelectUsers, 2);
                itemOptionBtnUsersExclude.PlaceRightTo(itemOptionBtnUsersInclude);

                //
                // Trigger
                //

                itemStaticTextTrigger.Move(5, 40);
                // The trigger frame starts 20 below its heading.
                itemRectangleTrigger.Move(5, 60);

                // The trigger fields start at x 10, y 70, inside the frame.
                itemStaticTextFormType.Move(10, 70);
                // Label and field pairs follow one another for form type, item, column, row and
                // menu uid.
                eventform.PlaceItems(2, true, itemStaticTextFormType, itemEditFormType,
                    itemStaticTextItem, itemEditItem, itemStaticTextColumn, itemEditColumn, itemStaticTextRow,
                    itemEditRow,
                    itemStaticTextTrigMenu, itemEditMenuUid);

                // Each common combo is laid over its edit field, and its .. button sits 1 to the
                // right of the field.
                itemComboTrigCommonFormtype.PlaceRightTo(itemEditFormType, -12); //No Label
                itemButtonCommonFormType.PlaceRightTo(itemEditFormType, 1); //No Label

                // The menu uid combo and button are placed the same way as those for form type.
                itemComboTrigCommonMenuUid.PlaceRightTo(itemEditMenuUid, -12); //No Label
                itemButtonCommonMenuUid.PlaceRightTo(itemEditMenuUid, 1); //No Label


                // A gap of 25 below the menu uid row leaves room for the tip label placed under
                // the menu field.
                itemStaticTextFormMode.PlaceBelow(itemStaticTextTrigMenu, 25);
                eventform.PlaceItems(2, true, itemStaticTextFormMode, itemComboTrigPressedMode);

                itemStaticTextEvent.PlaceBelow(itemStaticTextFormMode, 5);
                eventform.PlaceItems(2, true, itemStaticTextEvent, itemComboTrigOnChoice);

                itemStaticTextTrigBeforeAction.PlaceBelow(itemStaticTextEvent, 5);
                // The five event flag rows follow the event row.
                eventform.PlaceItems(2, true, itemStaticTextTrigBeforeAction, itemComboTrigAddChoice,
                    itemStaticTextTrigActionSuccess, itemComboTrigFindMode,
                    itemStaticTextTrigItemChanged, itemComboTrigItemChange, itemStaticTextTrigInnerEvent,
                    itemComboTrigNotCheckForIncongruence, itemStaticTextTrigBubbleEvent, itemComboTrigBubbleEvent);

                // The key code row sits 2 below the bubble event row and holds four items: label,
                // field, modifier label and modifier combo.
                itemStaticTextCharPressed.PlaceBelow(itemStaticTextTrigBubbleEvent, 2);
                // The key code combo and button are placed right after this row, against the key
                // code field.
                eventform.PlaceItems(4, true, itemStaticTextCharPressed, itemEditCharPressed, itemStaticTextModifier,
                    itemComboTrigItemChoice);

                itemComboTrigCommonCharPressed.PlaceRightTo(itemEditCharPressed, -12); //No Label
                itemButtonCommonCharPressed.PlaceRightTo(itemEditCharPressed, 1); //No Label

                // The modifier label and combo are shifted 15 further right after placement,
                // leaving space for the key code .. button.
                itemStaticTextModifier.Move(15, 0);
                itemComboTrigItemChoice.Move(15, 0);

                // The tip label goes directly under the menu uid field.
                itemStaticTextMultipleFormsItemsMenus.PlaceBelow(itemEditMenuUid);

                //
                // Conditions
                //

                itemStaticTextCondition.Move(350, 40);
                // The condition area starts at x 350, beside the trigger area.
                itemRectangleCondition.Move(350, 60);

                // The no-condition button is first, with its function field to its right.
                itemOptionBtnConditionNoCondition.Move(355, 70);
                itemEditNoConditionThenExecute.PlaceRightTo(itemOptionBtnConditionNoCondition);

                // The simple condition starts 10 below the no-condition button.
                itemOptionBtnConditionSimpleCondition.PlaceBelow(itemOptionBtnConditionNoCondition, 10);

                itemStaticTextWhenItemColumnComparison.PlaceBelow(itemOptionBtnConditionSimpleCondition);
                // Its first label row is indented by 18 under the option button.
                itemStaticTextWhenItemColumnComparison.Move(18, 0);
                itemEditSimpleItem.PlaceRightTo(itemStaticTextWhenItemColumnComparison);
                itemEditSimpleColumn.PlaceRightTo(itemEditSimpleItem);
                itemComboCondOnComparerType.PlaceRightTo(itemEditSimpleColumn);

                itemStaticTextAndValueTypeExecution.PlaceBelow(itemStaticTextWhenItemColumnComparison);
                itemEditSimpleValue.PlaceRightTo(itemStaticTextAndValueTypeExecution);
                itemComboCondOnValueType.PlaceRightTo(itemEditSimpleValue);
                itemEditSimpleThenExecute.PlaceRightTo(itemComboCondOnValueType);

                // The SQL option sits 45 below the simple option, leaving room for the two
                // simple-condition rows.
                itemOptionBtnConditionSqlCondition.PlaceBelow(itemOptionBtnConditionSimpleCondition, 45);
                itemEditMulti.PlaceBelow(itemOptionBtnConditionSqlCondition);
                // The SQL box is indented by 18, like the simple rows.
                itemEditMulti.Move(18, 0);

                // The matrix goes under the SQL box.
                matrix.PlaceBelow(itemEditMulti);
                // The add and remove line buttons are placed beside the matrix, 5 apart.
                matrix.PlaceRelatedButtons(5, itemButtonAdd, itemButtonRemove);

                //Common sql
                itemStaticTextCommonSql.PlaceRightTo(itemOptionBtnConditionSqlCondition, 8);
                // The SQL structure label and combo sit on the SQL option's line, to its right.
                itemComboCondCommonSql.PlaceRightTo(itemStaticTextCommonSql, 1);

                //Import/Export
                itemButtonImport.PlaceLeftTo(itemButtonExport);

                //
                // Comment
                //
                itemStaticTextComments.Move(5, 300);
                // The comments frame and box start at y 320 and 330, 20 and 30 below their heading
                // at y 300.
                itemRectangleComment.Move(5, 320);
                // The comment box is 5 in from the frame's left edge.
                itemEditComment.Move(10, 330);

                itemStaticTextCategory.PlaceBelow(itemEditComment);
                itemComboCategory.PlaceRightTo(itemStaticTextCategory);

                // The active check box sits 5 above item 1.
                itemCheckBoxActive.PlaceAboveEx("1", 5);

                //
                // Finalize
                //
                itemEditSimpleThenExecute.LinkToLinkButton(itemLinkedButtonSimpleThenExecute);
                // Both function fields are tied to their link arrows, so the arrows open the
                // stored code.
                itemEditNoConditionThenExecute.LinkToLinkButton(itemLinkedButtonNoConditionThenExecute);

                itemStaticTextComments.LinkTo(itemStaticTextTrigger);

                // Tab order runs through the header, the trigger fields, the comments, then the
                // condition fields, ending in the SQL box.
                eventform.SetTabOrder(itemEditName, itemEditSort, itemEditNumber, itemEditUsers, itemEditFormType,
                    itemEditItem, itemEditColumn, itemEditRow, itemEditMenuUid, itemComboTrigPressedMode,
                    itemComboTrigOnChoice, itemComboTrigAddChoice, itemComboTrigFindMode, itemComboTrigItemChange,
                    itemComboTrigNotCheckForIncongruence,
                    itemComboTrigBubbleEvent,
                    itemEditCharPressed, itemComboTrigItemChoice, itemEditComment, itemEditNoConditionThenExecute,
                    itemEditSimpleItem, itemEditSimpleColumn,
                    itemComboCondOnComparerType, itemEditSimpleValue, itemComboCondOnValueType, itemEditSimpleThenExecute,
                    itemComboCondCommonSql, itemEditMulti);

                // The .. button for users is linked to the users field, and the include and
                // exclude buttons are linked to the .. button.
                itemButtonSelectUsers.LinkTo(itemEditUsers);

                itemOptionBtnUsersInclude.LinkTo(itemButtonSelectUsers);
                itemOptionBtnUsersExclude.LinkTo(itemButtonSelectUsers);

                itemStaticTextSort.LinkTo(itemEditName);
                itemEditSort.LinkTo(itemStaticTextSort);
                itemStaticTextNumber.LinkTo(itemEditSort);
                itemEditNumber.LinkTo(itemStaticTextNumber);

                itemComboTrigNotCheckForIncongruence.LinkTo(itemStaticTextName);
                itemComboTrigBubbleEvent.LinkTo(itemStaticTextName);

                itemEditCharPressed.LinkTo(itemStaticTextName);
                itemComboTrigItemChoice.LinkTo(itemStaticTextName);
                itemButtonCommonCharPressed.LinkTo(itemEditCharPressed);

                itemRectangleComment.LinkTo(itemStaticTextName);
                itemEditComment.LinkTo(itemRectangleComment);

                itemEditNoConditionThenExecute.LinkTo(itemOptionBtnConditionNoCondition);

                itemEditSimpleItem.LinkTo(itemOptionBtnConditionNoCondition);
                itemEditSimpleColumn.LinkTo(itemOptionBtnConditionNoCondition);
                itemComboCondOnValueType.LinkTo(itemOptionBtnConditionNoCondition);
                itemEditSimpleValue.LinkTo(itemOptionBtnConditionNoCondition);
                itemComboCondOnComparerType.LinkTo(itemOptionBtnConditionNoCondition);
                itemEditSimpleThenExecute.LinkTo(itemOptionBtnConditionNoCondition);

                itemStaticTextCommonSql.LinkTo(itemOptionBtnConditionSqlCondition);
                itemComboCondCommonSql.LinkTo(itemStaticTextCommonSql);

                // Help button
                eventform.Buttons.AddHelpButton(ComboBox.FormMode);
                // Help buttons are added for six trigger combos and for the sort field.
                eventform.Buttons.AddHelpButton(ComboBox.BeforeAction);
                eventform.Buttons.AddHelpButton(ComboBox.ActionSuccess);
                eventform.Buttons.AddHelpButton(ComboBox.ItemChange);
                eventform.Buttons.AddHelpButton(ComboBox.InnerEvent);
                eventform.Buttons.AddHelpButton(ComboBox.Event);
                eventform.Buttons.AddHelpButton(EditText.Sort);
                eventform.Buttons.AddHelpButton(ComboBox.BubbleEvent);

                // Record browsing is keyed on the number field, which is bound to DocNum.
                eventform.BrowseBy = EditText.Number;

                // Hebrew support is added before the layout is saved.
                eventform.AddSupportForHebrewLanguage();

                //Store form to disk
                eventform.SaveToXML();
            }

            // Returns either the stored form or the one just built and saved.
            return eventform;
        }
        #endregion

        #region Public static methods
        private static void OpenForm()
        {
            // Menu entry point: opens the window with no record number, so no record is loaded and
            // no fields are prefilled.
            OpenForm(null);
        }
        /// <summary>
        /// Loads or builds the layout. Then, with the form frozen, it sets the title, the next
        /// number, the enable and visibility rules and every combo's values. With a record number
        /// it switches through menu 1281, types the number and presses item 1. Otherwise it
        /// prefills any trigger value given, and null or empty arguments leave their fields
        /// untouched. A form still in add mode gets its first matrix line.
        /// </summary>
        public static void OpenForm(int? docEntry, string formType = null, BoEventTypes? eventType = null, string item = null, string column = null,
            ValidationFormMode? mode = null, Validation3State? beforeAction = null, Validation3State? actionSuccess = null, Validation3State? innerEvent = null)
        {
            // DesignForm runs before the freeze, so loading or building the layout happens outside
            // the try.
            var eventForm = DesignForm();

            try
            {
                // Everything up to the add-mode line runs frozen, and the finally block unfreezes
                // the form even if a step throws.
                eventForm.Freeze();

                // The environment information is added to the title on each opening.
                eventForm.AddEnviromentInformationToTitle();

                // The next auto number is taken for the new record.
                eventForm.SetNextAutoNumber();

                // Number is disabled in every auto mode and then enabled only in find mode, where
                // it is typed to look a record up.
                eventForm.EditTexts[EditText.Number].SetEnabledStatus(BoAutoFormMode.afm_All, false);
                eventForm.EditTexts[EditText.Number].SetEnabledStatus(BoAutoFormMode.afm_Find, true);

                // The SQL structure label and combo are hidden in find mode.
                eventForm.StaticTexts[StaticText.CommonSql].SetVisibility(BoAutoFormMode.afm_Find, false);

                var comboBox = eventForm.ComboBoxes[ComboBox.CommonSql];

                // The combos show only descriptions, while the stored value stays the numeric key.
                comboBox.ExpandType = BoExpandType.et_DescriptionOnly;
                comboBox.SetVisibility(BoAutoFormMode.afm_Find, false);
                
                eventForm.Buttons[Button.SelectUsers].SetEnabledStatus(BoAutoFormMode.afm_Find, false);

                var comboBoxEvent = eventForm.ComboBoxes[ComboBox.Event];
                comboBoxEvent.ExpandType = BoExpandType.et_DescriptionOnly;
                // The event list comes from EventController, not from a fixed table in this form.
                comboBoxEvent.SetValidValues(EventController.GetEventsAsValidValues());

                var comboBoxFormMode = eventForm.ComboBoxes[ComboBox.FormMode];
                comboBoxFormMode.ExpandType = BoExpandType.et_DescriptionOnly;

                // Keys are the numeric ValidationFormMode values written as strings and stored in
                // U_BOY_MODE, so changing the enum's numbers would change what stored records
                // mean.
                var validValuesPressedMode = new Dictionary<string, string>
                {
                    {Convert.ToInt32(ValidationFormMode.All).ToString(), SboTranslation.All},
                    {Convert.ToInt32(ValidationFormMode.Add).ToString(), SboTranslation.Add},
                    {Convert.ToInt32(ValidationFormMode.Find).ToString(), SboTranslation.Find},
                    {Convert.ToInt32(ValidationFormMode.Ok).ToString(), SboTranslation.Ok},
                    {Convert.ToInt32(ValidationFormMode.Update).ToString(), SboTranslation.Update},
                    {Convert.ToInt32(ValidationFormMode.OkAndUpdate).ToString(), Translation.OkUpdate},
                    {Convert.ToInt32(ValidationFormMode.AddAndUpdate).ToString(), Translation.AddUpdate},
                    {Convert.ToInt32(ValidationFormMode.AddAndOkAndUpdate).ToString(), Translation.AddOkUpdate},
                    {Convert.ToInt32(ValidationFormMode.History).ToString(), Translation.HistoryMode},
                    {Convert.ToInt32(ValidationFormMode.ReadOnly).ToString(), Translation.ReadOnly},
                    {Convert.ToInt32(ValidationFormMode.OkAndHistory).ToString(), Translation.OkAndHistory},
                    {Convert.ToInt32(ValidationFormMode.OkAndReadOnly).ToString(), Translation.OkAndReadOnly},
                    {Convert.ToInt32(ValidationFormMode.OkAndHistoryAndReadOnly).ToString(), Translation.OkAndHistoryAndReadOnly}
                };

                // Thirteen modes are offered, from single modes to combinations such as OK and
                // update.
                comboBoxFormMode.SetValidValues(validValuesPressedMode);

                var comboBoxCharPressedModifier = eventForm.ComboBoxes[ComboBox.CharPressedModifier];
                comboBoxCharPressedModifier.ExpandType = BoExpandType.et_DescriptionOnly;

                // Four modifier choices keyed by BoModifiersEnum values, stored in U_BOY_MODI.
                var validValuesItemModifier = new Dictionary<string, string>
                {
                    {Convert.ToInt32(BoModifiersEnum.mt_None).ToString(), SboTranslation.None},
                    {Convert.ToInt32(BoModifiersEnum.mt_ALT).ToString(), Translation.Alt},
                    {Convert.ToInt32(BoModifiersEnum.mt_CTRL).ToString(), Translation.Ctrl},
                    {Convert.ToInt32(BoModifiersEnum.mt_SHIFT).ToString(), Translation.Shift}
                };

                comboBoxCharPressedModifier.SetValidValues(validValuesItemModifier);

                var comboBoxExecuteBeforeAction = eventForm.ComboBoxes[ComboBox.BeforeAction];
                comboBoxExecuteBeforeAction.ExpandType = BoExpandType.et_DescriptionOnly;
                // The same Ignore/True/False list is used for each of the five event flag combos.
                FillComboboxIgnoreTrueFalse(comboBoxExecuteBeforeAction);

                var comboBoxExecuteActionSuccess = eventForm.ComboBoxes[ComboBox.ActionSuccess];
                comboBoxExecuteActionSuccess.ExpandType = BoExpandType.et_DescriptionOnly;
                FillComboboxIgnoreTrueFalse(comboBoxExecuteActionSuccess);

                var comboBoxExecuteItemChange = eventForm.ComboBoxes[ComboBox.ItemChange];
                comboBoxExecuteItemChange.ExpandType = BoExpandType.et_DescriptionOnly;
                FillComboboxIgnoreTrueFalse(comboBoxExecuteItemChange);

                var comboBoxExecuteInnerEvent = eventForm.ComboBoxes[ComboBox.InnerEvent];
                comboBoxExecuteInnerEvent.ExpandType = BoExpandType.et_DescriptionOnly;
                FillComboboxIgnoreTrueFalse(comboBoxExecuteInnerEvent);

                var comboBoxExecuteBubbleEvent = eventForm.ComboBoxes[ComboBox.BubbleEvent];
                comboBoxExecuteBubbleEvent.ExpandType = BoExpandType.et_DescriptionOnly;
                FillComboboxIgnoreTrueFalse(comboBoxExecuteBubbleEvent);

                var comboBoxComparerType = eventForm.ComboBoxes[ComboBox.SimpleIfComparer];
                comboBoxComparerType.ExpandType = BoExpandType.et_DescriptionOnly;
                // The comparer list is filled once per opening.
                FillComboboxComparerTypes(comboBoxComparerType);

                var comboBoxValueType = eventForm.ComboBoxes[ComboBox.SimpleIfValueType];
                comboBoxValueType.ExpandType = BoExpandType.et_DescriptionOnly;
                // Only Date, Currency, Number and String are offered here, while
                // ValidateConfiguration also checks the amount, price and quantity string types.
                FillComboboxValueTypes(comboBoxValueType);

                // These four lists read form titles and menu captions from the running
                // application.
                FillCommonSql(eventForm);
                FillCommonFormType(eventForm);
                FillCommonMenuUid(eventForm);
                FillCommonCharPressed(eventForm);

                // Categories come from ConfigurationCategoriesController.
                eventForm.ComboBoxes[ComboBox.Category].SetValidValues(ConfigurationCategoriesController.GetCategoriesAsValidValues());

                // Update is called after all combo values are set and before any record is loaded.
                eventForm.Update();

                // A record number takes priority, and the trigger prefill arguments are then
                // ignored.
                if (docEntry != null)
                {
                    // Menu 1281 runs first, then the number is typed into the number field, which
                    // is enabled only in find mode.
                    B1MenuItem.ActivateMenuItem("1281");

                    // The nullable number is cast to int. The branch runs only when it has a
                    // value.
                    eventForm.EditTexts[EditText.Number].ValueAsInteger = (int)docEntry;

                    // Pressing item 1 with the number in place makes the form act on that number.
                    eventForm.Buttons["1"].Click();
                }
                else
                {
                    //Activate trigger. This makes it easier to locate the uf, when
                    //working with one of the user data banks
                    if (!string.IsNullOrEmpty(formType))
                    {
                        // Prefill values go into datasources. A null or empty string leaves the
                        // field as the form set it.
                        eventForm.EditTexts[EditText.FormType].SetDatasourceValue(formType);
                    }

                    if (!string.IsNullOrEmpty(item))
                    {
                        eventForm.EditTexts[EditText.Item].SetDatasourceValue(item);
                    }

                    if (!string.IsNullOrEmpty(column))
                    {
                        eventForm.EditTexts[EditText.Column].SetDatasourceValue(column);
                    }

                    if (eventType != null)
                    {
                        // Combos receive the enum's int value. For example, an eventType of
                        // et_VALIDATE stores that member's integer in the event combo's
                        // datasource.
                        comboBoxEvent.SetDatasourceValue((int)eventType);
                    }

                    if (mode != null)
                    {
                        // The form mode and the three flag combos follow the same null rule: only
                        // a given value is written.
                        eventForm.ComboBoxes[ComboBox.FormMode].SetDatasourceValue((int)mode);
                    }

                    if (beforeAction != null)
                    {
                        eventForm.ComboBoxes[ComboBox.BeforeAction].SetDatasourceValue((int)beforeAction);
                    }

                    if (actionSuccess != null)
                    {
                        eventForm.ComboBoxes[ComboBox.ActionSuccess].SetDatasourceValue((int)actionSuccess);
                    }

                    if (innerEvent != null)
                    {
                        eventForm.ComboBoxes[ComboBox.InnerEvent].SetDatasourceValue((int)innerEvent);
                    }
                }

                //Setup GUI if in add mode
                if (eventForm.Mode == BoFormMode.fm_ADD_MODE)
                {
                    // Only a form still in add mode at this point gets a first matrix line.
                    AddLineWhenInAddMode(eventForm);
                }
            }
            finally
            {
                eventForm.UnFreeze();
            }

            // Forces a full garbage collection after opening, once the form is unfrozen.
            GC.Collect();
        }

        /// <summary>
        /// Builds the form type pick list. Each label is the form's title from the application,
        /// prefixed with its main menu section name with '&amp;' removed, e.g. "&lt;section&gt;
        /// &gt; &lt;title&gt;". Codes must be unique, because Dictionary.Add throws on a repeated
        /// key, and a title lookup that throws is not caught here.
        /// </summary>
        private static void FillCommonFormType(B1Form f)
        {
            // Keys are form type codes and values are display labels.
            var validValuesCommonFormtypes = new Dictionary<string, string>();

            //Administration
            CreateFormTypeValidValue(validValuesCommonFormtypes, string.Empty, "169");
            // The entries under Administration get no prefix, so their labels are the bare titles.
            CreateFormTypeValidValue(validValuesCommonFormtypes, string.Empty, "320");
            CreateFormTypeValidValue(validValuesCommonFormtypes, string.Empty, "134");
            CreateFormTypeValidValue(validValuesCommonFormtypes, string.Empty, "150");
            CreateFormTypeValidValue(validValuesCommonFormtypes, string.Empty, "60100");

            //Sales - a
            var menuSales = B1MenuItem.MainMenuSections.Sales.String.Replace("&", string.Empty);

            // Sales entries are prefixed with the Sales section caption.
            CreateFormTypeValidValue(validValuesCommonFormtypes, menuSales, "149");
            CreateFormTypeValidValue(validValuesCommonFormtypes, menuSales, "139");
            CreateFormTypeValidValue(validValuesCommonFormtypes, menuSales, "140");
            CreateFormTypeValidValue(validValuesCommonFormtypes, menuSales, "180");
            CreateFormTypeValidValue(validValuesCommonFormtypes, menuSales, "65300");
            CreateFormTypeValidValue(validValuesCommonFormtypes, menuSales, "65308");
            CreateFormTypeValidValue(validValuesCommonFormtypes, menuSales, "133");
            CreateFormTypeValidValue(validValuesCommonFormtypes, menuSales, "60091");
            CreateFormTypeValidValue(validValuesCommonFormtypes, menuSales, "179");

            //Purchase - a2
            var menuPurchase = B1MenuItem.MainMenuSections.Purchasing.String.Replace("&", string.Empty);

            // This code is added only when the running version supports it.
            if (SboVersion.IsPurchaseQuotationSupported())
            {
                CreateFormTypeValidValue(validValuesCommonFormtypes, menuPurchase, "540000988");
            }

            // The other purchasing entries are added unconditionally.
            CreateFormTypeValidValue(validValuesCommonFormtypes, menuPurchase, "142");
            CreateFormTypeValidValue(validValuesCommonFormtypes, menuPurchase, "143");
            CreateFormTypeValidValue(validValuesCommonFormtypes, menuPurchase, "182");
            CreateFormTypeValidValue(validValuesCommonFormtypes, menuPurchase, "65301");
            CreateFormTypeValidValue(validValuesCommonFormtypes, menuPurchase, "65309");
            CreateFormTypeValidValue(validValuesCommonFormtypes, menuPurchase, "141");
            CreateFormTypeValidValue(validValuesCommonFormtypes, menuPurchase, "60092");
            CreateFormTypeValidValue(validValuesCommonFormtypes, menuPurchase, "181");
            CreateFormTypeValidValue(validValuesCommonFormtypes, menuPurchase, "992");

            //Service - a3
            var menuService = B1MenuItem.MainMenuSections.Service.String.Replace("&", string.Empty);

            CreateFormTypeValidValue(validValuesCommonFormtypes, menuService, "60150");
            CreateFormTypeValidValue(validValuesCommonFormtypes, menuService, "60110");
            CreateFormTypeValidValue(validValuesCommonFormtypes, menuService, "60126");
            CreateFormTypeValidValue(validValuesCommonFormtypes, menuService, "60120");

            //Inventory - a4
            var menuInventory = B1MenuItem.MainMenuSections.Inventory.String.Replace("&", string.Empty);

            CreateFormTypeValidValue(validValuesCommonFormtypes, menuInventory, "721");
            CreateFormTypeValidValue(validValuesCommonFormtypes, menuInventory, "720");
            CreateFormTypeValidValue(validValuesCommonFormtypes, menuInventory, "940");
            CreateFormTypeValidValue(validValuesCommonFormtypes, menuInventory, "80");
            CreateFormTypeValidValue(validValuesCommonFormtypes, menuInventory, "81");
            CreateFormTypeValidValue(validValuesCommonFormtypes, menuInventory, "85");
            CreateFormTypeValidValue(validValuesCommonFormtypes, menuInventory, "155");

            //Logistics - a5
            var menuLogistics = B1MenuItem.MainMenuSections.Inventory.String.Replace("&", string.Empty);

            CreateFormTypeValidValue(validValuesCommonFormtypes, menuLogistics, "672");
            CreateFormTypeValidValue(validValuesCommonFormtypes, menuLogistics, "65211");
            CreateFormTypeValidValue(validValuesCommonFormtypes, menuLogistics, "65214");
            CreateFormTypeValidValue(validValuesCommonFormtypes, menuLogistics, "65213");

            //Banking - a7
            var menuBanking = B1MenuItem.MainMenuSections.Banking.String.Replace("&", string.Empty);

            CreateFormTypeValidValue(validValuesCommonFormtypes, menuBanking, "170");
            CreateFormTypeValidValue(validValuesCommonFormtypes, menuBanking, "426");

            //Financials - a8
            var menuFinancial = B1MenuItem.MainMenuSections.Financials.String.Replace("&", string.Empty);

            // Localization "US" picks 390, and any other localization picks 392.
            CreateFormTypeValidValue(validValuesCommonFormtypes, menuFinancial,
                    Connection.SboApplication.Company.Localization == "US" ? "390" : "392");

            //Mrp - a9
            var menuPatchManagement = B1MenuItem.MainMenuSections.Mrp.String.Replace("&", string.Empty);

            // These two entries use the Mrp section caption as their prefix.
            CreateFormTypeValidValue(validValuesCommonFormtypes, menuPatchManagement, "65201");
            CreateFormTypeValidValue(validValuesCommonFormtypes, menuPatchManagement, "65000");

            //Custom
            validValuesCommonFormtypes.Add(KeyOther, Translation.Other);

            //Set valid values
            f.ComboBoxes[ComboBox.CommonFormType].SetValidValues(validValuesCommonFormtypes);
        }

        /// <summary>
        /// Builds the menu uid pick list from entries under the Data and Files top menus. Each
        /// label is the section caption plus the menu's own text, both with '&amp;' removed. A uid
        /// whose menu cannot be read keeps the uid itself as its label.
        /// </summary>
        private static void FillCommonMenuUid(B1Form f)
        {
            var validValuesCommonMenuUid = new Dictionary<string, string>();
            // '&' is stripped because it only marks access keys in menu captions.
            var menuData = B1MenuItem.TopmenuSections.Data.String.Replace("&", string.Empty);

            // These uids are labelled under the Data section. The order of these calls is the
            // order they are added.
            CreateMenuUidValidValue(validValuesCommonMenuUid, menuData, "1281");
            CreateMenuUidValidValue(validValuesCommonMenuUid, menuData, "1282");
            CreateMenuUidValidValue(validValuesCommonMenuUid, menuData, "1290");
            CreateMenuUidValidValue(validValuesCommonMenuUid, menuData, "1288");
            CreateMenuUidValidValue(validValuesCommonMenuUid, menuData, "1289");
            CreateMenuUidValidValue(validValuesCommonMenuUid, menuData, "1291");
            CreateMenuUidValidValue(validValuesCommonMenuUid, menuData, "1283");
            CreateMenuUidValidValue(validValuesCommonMenuUid, menuData, "1284");
            CreateMenuUidValidValue(validValuesCommonMenuUid, menuData, "1286");
            CreateMenuUidValidValue(validValuesCommonMenuUid, menuData, "1285");
            CreateMenuUidValidValue(validValuesCommonMenuUid, menuData, "1287");
            CreateMenuUidValidValue(validValuesCommonMenuUid, menuData, "1292");
            CreateMenuUidValidValue(validValuesCommonMenuUid, menuData, "1293");
            CreateMenuUidValidValue(validValuesCommonMenuUid, menuData, "1299");
            CreateMenuUidValidValue(validValuesCommonMenuUid, menuData, "1294");


            // These uids are labelled under the Files section.
            var files = B1MenuItem.TopmenuSections.Files.String.Replace("&", string.Empty);
            CreateMenuUidValidValue(validValuesCommonMenuUid, files, "514");
            CreateMenuUidValidValue(validValuesCommonMenuUid, files, "5907");
            CreateMenuUidValidValue(validValuesCommonMenuUid, files, "518");
            CreateMenuUidValidValue(validValuesCommonMenuUid, files, "519");
            CreateMenuUidValidValue(validValuesCommonMenuUid, files, "520");
            CreateMenuUidValidValue(validValuesCommonMenuUid, files, "524");
            CreateMenuUidValidValue(validValuesCommonMenuUid, files, "523");
            CreateMenuUidValidValue(validValuesCommonMenuUid, files, "526");

            //Custom
            validValuesCommonMenuUid.Add(KeyOther, Translation.Other);

            //Set valid values
            f.ComboBoxes[ComboBox.CommonMenuUid].SetValidValues(validValuesCommonMenuUid);
        }

        /// <summary>
        /// Builds the key code pick list: named keys, codes 48 to 57 labelled 0 to 9, codes 97 to
        /// 122 labelled A to Z, and the sentinel. The stored value is always the numeric code,
        /// which ShowCharPressedInfo turns back into a name.
        /// </summary>
        private static void FillCommonCharPressed(B1Form f)
        {
            // Keys are decimal codes as strings. The first thirteen use the same names as the
            // switch in ShowCharPressedInfo.
            var validValues = new Dictionary<string, string>()
            {
                {"13", "ENTER"},
                {"9", "TAB"},
                {"8", "BACKSPACE"},
                {"32", "SPACE"},
                {"33", "PAGEUP"},
                {"34", "PAGEDOWN"},
                {"35", "END"},
                {"36", "HOME"},
                {"46", "DELETE"},
                {"38", "UPARROW"},
                {"37", "LEFTARROW"},
                {"40", "DOWNARROW"},
                {"39", "RIGHTARROW"},
                {"48", "0"},
                {"49", "1"},
                {"50", "2"},
                {"51", "3"},
                {"52", "4"},
                {"53", "5"},
                {"54", "6"},
                {"55", "7"},
                {"56", "8"},
                {"57", "9"},
                {"97", "A"},
                {"98", "B"},
                {"99", "C"},
                {"100", "D"},
                {"101", "E"},
                {"102", "F"},
                {"103", "G"},
                {"104", "H"},
                {"105", "I"},
                {"106", "J"},
                {"107", "K"},
                {"108", "L"},
                {"109", "M"},
                {"110", "N"},
                {"111", "O"},
                {"112", "P"},
                {"113", "Q"},
                {"114", "R"},
                {"115", "S"},
                {"116", "T"},
                {"117", "U"},
                {"118", "V"},
                {"119", "W"},
                {"120", "X"},
                {"121", "Y"},
                {"122", "Z"}
            };

            //Custom
            validValues.Add(KeyOther, Translation.Other);

            // The sentinel is added before this call, so it is part of the values set.
            f.ComboBoxes[ComboBox.CommonCharPressed].SetValidValues(validValues);
        }

        /// <summary>
        /// Makes one form type entry. For example, prefix "Sales" with a title "Order" gives "Sales
        /// &gt; Order", and an empty prefix leaves the title alone.
        /// </summary>
        private static void CreateFormTypeValidValue(IDictionary<string, string> validValues, string prefix, string formType)
        {
            // Not wrapped in try, so an unknown form type makes the whole list fail.
            var title = Connection.SboApplication.ResourceData.GetFormInfo(formType).Title;

            if (!string.IsNullOrEmpty(prefix))
            {
                title = string.Format("{0} > {1}", prefix, title);
            }

            // Add throws if the same form type is listed twice.
            validValues.Add(formType, title);
        }

        /// <summary>
        /// Makes one menu uid entry. The label starts as the uid itself and is replaced by the menu
        /// text when it can be read.
        /// </summary>
        private static void CreateMenuUidValidValue(IDictionary<string, string> validValues, string prefix, string menuUid)
        {
            var title = menuUid;

            try
            {
                // Any exception from the menu lookup is swallowed, so the uid stays as the label.
                title = B1MenuItem.GetMenuItem(menuUid).String.Replace("&", string.Empty);
            }
            catch { }

            // The prefix is applied in both cases, so a failed lookup gives "<section> > <uid>".
            if (!string.IsNullOrEmpty(prefix))
            {
                title = string.Format("{0} > {1}",prefix, title);
            }

            // Add throws if the same uid is listed twice.
            validValues.Add(menuUid, title);
        }

        /// <summary>
        /// Builds the SQL structure list. None has an empty label, and SelectCommonSql treats it as
        /// "write nothing".
        /// </summary>
        private static void FillCommonSql(B1Form f)
        {
            var comboBoxCommonSql = f.ComboBoxes[ComboBox.CommonSql];

            // Keys are SqlStructures values as strings. The combo's user datasource holds them as
            // short numbers.
            var validValuesCommonSql = new Dictionary<string, string>
                {
                    {Convert.ToInt32(SqlStructures.None).ToString(), string.Empty},
                    {Convert.ToInt32(SqlStructures.If).ToString(), "IF"},
                    {Convert.ToInt32(SqlStructures.IfElse).ToString(), "IF / ELSE"},
                    {Convert.ToInt32(SqlStructures.CaseSimple).ToString(), "SELECT CASE (Style 1)"},
                    {Convert.ToInt32(SqlStructures.CaseAdvanced).ToString(), "SELECT CASE (Style 2)"}
                };

            comboBoxCommonSql.SetValidValues(validValuesCommonSql);
        }

        /// <summary>
        /// Value type list for the simple condition. Each key is a DynamicItemDataFormatType value
        /// stored in U_BOY_STYP.
        /// </summary>
        private static void FillComboboxValueTypes(B1ComboBox combobox)
        {
            var validValues = new Dictionary<string, string> {
                {Convert.ToInt32(DynamicItemDataFormatType.Date).ToString(), SboTranslation.Date},
                {Convert.ToInt32(DynamicItemDataFormatType.Currency).ToString(), SboTranslation.Currency},
                {Convert.ToInt32(DynamicItemDataFormatType.Number).ToString(), SboTranslation.Number},
                {Convert.ToInt32(DynamicItemDataFormatType.String).ToString(), Translation.StringAka0}
            };

            combobox.SetValidValues(validValues);
        }

        /// <summary>
        /// Comparer list for the simple condition: twelve ValidationComparer values stored in
        /// U_BOY_SCOM.
        /// </summary>
        private static void FillComboboxComparerTypes(B1ComboBox combobox)
        {
            var validValues = new Dictionary<string, string> {
                {Convert.ToInt32(ValidationSystem.Model.ValidationComparer.Contains).ToString(), SboTranslation.Contains},
                {Convert.ToInt32(ValidationSystem.Model.ValidationComparer.EndsWith).ToString(), Translation.EndWith},
                {Convert.ToInt32(ValidationSystem.Model.ValidationComparer.Equal).ToString(), Translation.EqualsWith},
                {Convert.ToInt32(ValidationSystem.Model.ValidationComparer.GreaterThan).ToString(), SboTranslation.GreaterThan},
                {Convert.ToInt32(ValidationSystem.Model.ValidationComparer.GreaterThanOrEqual).ToString(), SboTranslation.GreaterThanOrEqual},
                {Convert.ToInt32(ValidationSystem.Model.ValidationComparer.LessThan).ToString(), SboTranslation.LessThan},
                {Convert.ToInt32(ValidationSystem.Model.ValidationComparer.LessThanOrEqual).ToString(), SboTranslation.LessThanOrEqual},
                {Convert.ToInt32(ValidationSystem.Model.ValidationComparer.NotContains).ToString(), Translation.DoesNotContain},
                {Convert.ToInt32(ValidationSystem.Model.ValidationComparer.NotEndsWith).ToString(), Translation.DoesNotEndWith},
                {Convert.ToInt32(ValidationSystem.Model.ValidationComparer.NotEqual).ToString(), SboTranslation.NotEqual},
                {Convert.ToInt32(ValidationSystem.Model.ValidationComparer.NotStartWith).ToString(), Translation.DoesNotStartWith},
                {Convert.ToInt32(ValidationSystem.Model.ValidationComparer.StartsWith).ToString(), SboTranslation.StartsWith}
            };

            combobox.SetValidValues(validValues);
        }

        /// <summary>
        /// The shared Ignore/True/False list for the event flag combos. Keys are Validation3State
        /// values as strings.
        /// </summary>
        private static void FillComboboxIgnoreTrueFalse(B1ComboBox combobox)
        {
            var validValues = new Dictionary<string, string> {
                {Convert.ToInt32(Validation3State.Ignore).ToString(), SboTranslation.Ignore},
                {Convert.ToInt32(Validation3State.True).ToString(), Translation.True},
                {Convert.ToInt32(Validation3State.False).ToString(), Translation.False}
            };

            combobox.SetValidValues(validValues);
        }
        #endregion

        #region Private static methods
        /// <summary>
        /// Sets the BeforeAction and InnerEvent defaults for the chosen event. The defaults are
        /// True and Ignore; got and lost focus change BeforeAction to False, and validate changes
        /// InnerEvent to False. Any other event keeps both defaults.
        /// </summary>
        private static void SetDefaultEventOptions(B1Form eventForm)
        {
            var defaultBeforeAction = Validation3State.True;
            var defaultInnerEvent = Validation3State.Ignore;

            // The event is read from the combo's datasource as an integer and cast to
            // BoEventTypes.
            var eventType = (BoEventTypes)eventForm.ComboBoxes[ComboBox.Event].GetDataSourceValueAsInteger();

            switch (eventType)
            {
                // Got focus and lost focus share the same change, BeforeAction False.
                case BoEventTypes.et_GOT_FOCUS:
                    defaultBeforeAction = Validation3State.False;
                    break;
                case BoEventTypes.et_LOST_FOCUS:
                    defaultBeforeAction = Validation3State.False;
                    break;
                // Validate changes InnerEvent only and leaves BeforeAction True.
                case BoEventTypes.et_VALIDATE:
                    defaultInnerEvent = Validation3State.False;
                    break;
                // Event code 999 is not a named member. Choosing it also fills the form type field
                // with "169", and both defaults stay as they are.
                case (BoEventTypes)999:
                    eventForm.EditTexts[EditText.FormType].ValueAsString = "169";
                    break;
            }

            // InnerEvent is written to the datasource, while BeforeAction is set by selecting the
            // combo's value.
            eventForm.ComboBoxes[ComboBox.InnerEvent].SetDatasourceValue(Convert.ToInt32(defaultInnerEvent));
            eventForm.ComboBoxes[ComboBox.BeforeAction].SelectByValue(Convert.ToInt32(defaultBeforeAction));
        }

        /// <summary>
        /// Checks the record in a fixed order and stops at the first failure with a status bar
        /// error: name and sort, form type, menu uid for menu events, then the fields the chosen
        /// condition type needs. Returns true only when every check passes.
        /// </summary>
        private static bool ValidateConfiguration(B1Form eventForm)
        {
            //Validate name
            if (eventForm.EditTexts[EditText.Name].GetDataSourceValueAsString() == string.Empty ||
                eventForm.EditTexts[EditText.Sort].GetDataSourceValueAsInteger() == 0)
            {
                // An empty name and a sort of 0 share one message.
                Notification.StatusbarError(Translation.NameOrASortNumberIsMissing);

                return false;
            }

            //Validate formtype
            if (eventForm.EditTexts[EditText.FormType].GetDataSourceValueAsString() == string.Empty)
            {
                Notification.StatusbarError(Translation.CurrentConfigurationDoesNotIncludeAFormtype);

                return false;
            }

            // Compared as strings: the combo's selected value against the integer text of
            // et_MENU_CLICK. The menu uid is read from the field, not from its datasource.
            if (eventForm.ComboBoxes[ComboBox.Event].SelectedValue ==
                Convert.ToInt32(BoEventTypes.et_MENU_CLICK).ToString() &&
                eventForm.EditTexts[EditText.MenuUid].ValueAsString == string.Empty)
            {
                Notification.StatusbarError(Translation.TheMenuEventYouNeedToSpecifyAMenuUid);

                return false;
            }

            //Validate condition
            var conditionType = (ValidationConditionType)eventForm.DBDatasources["@BOY_40_CONFIG"].GetValueAsInteger("U_BOY_TYPE");

            // The condition type comes from the value the option buttons stored in U_BOY_TYPE, not
            // from the buttons themselves. Any type outside the three cases passes.
            switch (conditionType)
            {
                case ValidationConditionType.Simple:

                    // A simple rule needs both an item and a function. The column and the compare
                    // value are not checked.
                    if (eventForm.EditTexts[EditText.SimpleIfItem].GetDataSourceValueAsString() == string.Empty ||
                        eventForm.EditTexts[EditText.SimpleThenExecute].GetDataSourceValueAsString() == string.Empty)
                    {
                        Notification.StatusbarError(Translation.WhenChoosingSimpleConditionAnItemAndAUniversalFunctionMustBeSet);

                        return false;
                    }

                    //Validate different comparetypes and valuetypes
                    var comparerType = (ValidationComparer)eventForm.ComboBoxes[ComboBox.SimpleIfComparer].GetDataSourceValueAsInteger();
                    // The comparer and value type are read from datasources and cast to their
                    // enums.
                    var valueType = (DynamicItemDataFormatType)eventForm.ComboBoxes[ComboBox.SimpleIfValueType].GetDataSourceValueAsInteger();

                    // Ordering comparers reject the String type. Contains, not contains, starts
                    // with and ends with reject the three AsString types for amount, price and
                    // quantity. For example, LessThan with String fails, while Contains with Date
                    // passes.
                    switch (comparerType)
                    {
                        // These four comparers share one check.
                        case ValidationComparer.LessThan:
                        case ValidationComparer.GreaterThan:
                        case ValidationComparer.LessThanOrEqual:
                        case ValidationComparer.GreaterThanOrEqual:

                            if (valueType == DynamicItemDataFormatType.String)
                            {
                                Notification.StatusbarError(Translation.ComparetypeLessThanCannotBeUsedWithStrings);

                                return false;
                            }

                            break;
                        // Contains, not contains, starts with and ends with repeat the same
                        // three-type check, each with its own message.
                        case ValidationComparer.Contains:

                            switch (valueType)
                            {
                                case DynamicItemDataFormatType.AmountAsString:
                                case DynamicItemDataFormatType.PriceAsString:
                                case DynamicItemDataFormatType.QuantityAsString:

                                    Notification.StatusbarError(Translation.ComparetypeContainsCanOnlyUseFormatTypeString);

                                    return false;
                            }

                            break;
                        case ValidationComparer.NotContains:

                            switch (valueType)
                            {
                                case DynamicItemDataFormatType.AmountAsString:
                                case DynamicItemDataFormatType.PriceAsString:
                                case DynamicItemDataFormatType.QuantityAsString:

                                    Notification.StatusbarError(Translation.ComparetypeNotContainsCanOnlyUseFormatTypeString);

                                    return false;
                            }

                            break;
                        case ValidationComparer.StartsWith:

                            switch (valueType)
                            {
                                case DynamicItemDataFormatType.AmountAsString:
                                case DynamicItemDataFormatType.PriceAsString:
                                case DynamicItemDataFormatType.QuantityAsString:

                                    Notification.StatusbarError(Translation.ComparetypeStartsWithCanOnlyUseFormatTypeString);

                                    return false;
                            }

                            break;
                        case ValidationComparer.EndsWith:

                            switch (valueType)
                            {
                                case DynamicItemDataFormatType.AmountAsString:
                                case DynamicItemDataFormatType.PriceAsString:
                                case DynamicItemDataFormatType.QuantityAsString:

                                    Notification.StatusbarError(Translation.ComparetypeEndsWithCanOnlyUseFormatTypeString);

                                    return false;

                            }

                            break;
                    }

                    break;
                case ValidationConditionType.Advanced:

                    // An SQL rule needs SQL text, at least one matrix row, and a condition result
                    // in row 1.
                    if (eventForm.EditTexts[EditText.AdvancedSql].GetDataSourceValueAsString() == string.Empty)
                    {
                        Notification.StatusbarError(Translation.WhenChoosingSqlConditionASqlStatementMustBeSet);

                        return false;
                    }

                    //Check matrix rows
                    if (eventForm.Matrixes[Matrix.Lines.Uid].RowCount == 0)
                    {
                        //Message
                        Notification.StatusbarError(
                            Translation.WhenChoosingSqlConditionAtLeastOneConditionresultLineMustBeAdded);

                        return false;
                    }

                    //Check matrix
                    eventForm.Matrixes[Matrix.Lines.Uid].GetLineData(1);

                    // Only row 1's condition result is read, after GetLineData(1) loads that row.
                    // With an empty row 1 and a filled row 2 the check still fails.
                    var conditionResult = eventForm.Matrixes[Matrix.Lines.Uid].Columns[Matrix.Lines.Columns.ConditionResult].GetDataSourceValueAsString();

                    if (string.IsNullOrEmpty(conditionResult))
                    {
                        //Message
                        Notification.StatusbarError(
                            Translation.WhenChoosingSqlConditionAtLeastOneConditionresultLineMustBeAdded);

                        return false;
                    }

                    break;
                case ValidationConditionType.NoCondition:

                    // A no-condition rule needs only its function code.
                    if (eventForm.EditTexts[EditText.NoConditionThenExecute].GetDataSourceValueAsString() == string.Empty)
                    {
                        Notification.StatusbarError(Translation.WhenChoosingNoConditionANoConditionUniversalFunctionMustBeSet);

                        return false;
                    }

                    break;
            }

            // Reached only when every applicable check passed.
            return true;
        }

        /// <summary>
        /// Returns true only when the function's type code is "00000004" and the event is not
        /// et_FORM_LOAD. Validate calls it only for no-condition rules with a function set.
        /// </summary>
        private static bool ShowContentCreatorWarning(string universalFunctionToActivate, int eventType)
        {
            var showWarning = false;

            // The type is looked up by function code through UniversalFunctionController.
            var type = UniversalFunctionController.GetUniversalFunctionType(universalFunctionToActivate);

            if (type == "00000004")
            {
                // Form load is the only event exempt from the warning.
                if (eventType != Convert.ToInt32(BoEventTypes.et_FORM_LOAD))
                {
                    showWarning = true;
                }
            }

            return showWarning;
        }
        #endregion

        #region Controls
        /// <summary>
        /// Button uids. Every handler finds its buttons by these strings, so a uid changed here no
        /// longer matches the layout stored by SaveToXML.
        /// </summary>
        private struct Button
        {
            /// <summary>
            /// Line buttons next to the condition-result matrix.
            /// </summary>
            public const string AddLine = "BOY_35";
            public const string RemoveLine = "BOY_36";

            public const string Import = "BOY_65";
            public const string Export = "BOY_66";

            /// <summary>
            /// The .. button beside the users field.
            /// </summary>
            public const string SelectUsers = "BOY_69";

            /// <summary>
            /// The three .. buttons that open the common pick lists.
            /// </summary>
            public const string CommonFormType = "BOY_75";
            public const string CommonMenuUid = "BOY_76";
            public const string CommonCharPressed = "BOY_81";
        }

        /// <summary>
        /// Uid of the active check box.
        /// </summary>
        private struct Checkbox
        {
            public const string Active = "BOY_24";
        }

        /// <summary>
        /// Chooser uids. DesignForm registers all three against BOY_41_FUNCTIONS.
        /// </summary>
        private struct ChooseFromList
        {
            /// <summary>
            /// The simple chooser feeds SimpleThenExecute, the advanced one feeds the matrix
            /// function column, and the no-condition one feeds NoConditionThenExecute.
            /// </summary>
            public const string SimpleThenExecute = "BOY_51";
            public const string AdvancedThenExecute = "BOY_52";
            public const string NoConditionThenExecute = "BOY_58";
        }

        /// <summary>
        /// Combo uids. Unlike most uid groups in this class, this struct is public.
        /// </summary>
        public struct ComboBox
        {
            public const string BeforeAction = "BOY_25";
            public const string ActionSuccess = "BOY_26";
            public const string ItemChange = "BOY_27";
            public const string InnerEvent = "BOY_28";
            public const string Event = "BOY_29";
            public const string FormMode = "BOY_30";
            public const string CharPressedModifier = "BOY_31";
            public const string SimpleIfValueType = "BOY_32";
            public const string SimpleIfComparer = "BOY_33";
            /// <summary>
            /// This combo is bound to the user datasource with the same numeric suffix plus one,
            /// BOY_72.
            /// </summary>
            public const string CommonSql = "BOY_71";

            /// <summary>
            /// Each common combo's uid differs from that of its user datasource and its .. button.
            /// </summary>
            public const string CommonFormType = "BOY_74";
            public const string CommonMenuUid = "BOY_77";
            public const string CommonCharPressed = "BOY_80";

            public const string BubbleEvent = "BOY_84";

            public const string Category = "BOY_C1";
        }

        /// <summary>
        /// Edit field uids. This struct is public too.
        /// </summary>
        public struct EditText
        {
            /// <summary>
            /// Number is the BrowseBy field and is bound to DocNum.
            /// </summary>
            public const string Number = "BOY_14";
            public const string Name = "BOY_15";
            public const string FormType = "BOY_16";
            public const string Item = "BOY_17";
            public const string Column = "BOY_18";
            public const string Row = "BOY_19";
            public const string CharPressed = "BOY_20";
            public const string SimpleIfItem = "BOY_21";
            public const string SimpleIfValue = "BOY_22";
            public const string AdvancedSql = "BOY_23";
            public const string Comments = "BOY_42";
            public const string SimpleThenExecute = "BOY_34";
            public const string Sort = "BOY_49";
            public const string SimpleIfColumn = "BOY_50";
            public const string NoConditionThenExecute = "BOY_56";
            public const string Users = "BOY_62";
            public const string MenuUid = "BOY_68";
        }

        /// <summary>
        /// Uids of the link arrows tied to the two function edit fields.
        /// </summary>
        private struct LinkedButton
        {
            public const string SimpleThenExecute = "BOY_53";
            public const string NoConditionThenExecute = "BOY_57";
        }

        /// <summary>
        /// Matrix uids. The column uids are the matrix uid followed by a letter.
        /// </summary>
        private struct Matrix
        {
            public struct Lines
            {
                /// <summary>
                /// Used both for the grid and, through ValidateConfiguration and the import, export
                /// and duplicate calls, to reach its lines.
                /// </summary>
                public const string Uid = "BOY_41";

                public struct Columns
                {
                    /// <summary>
                    /// The # column bound to VisOrder, whose title clicks EventItem disables.
                    /// </summary>
                    public const string Hash = "BOY_41a";
                    public const string ConditionResult = "BOY_41b";
                    public const string FunctionToExecute = "BOY_41c";
                }
            }
        }

        /// <summary>
        /// Option button uids. The first three share U_BOY_TYPE and the last two share U_BOY_USRS.
        /// </summary>
        private struct RadioButton
        {
            /// <summary>
            /// Pressing any of these three, before the action, makes EventItem call the form's
            /// Update.
            /// </summary>
            public const string SimpleCondition = "BOY_39";
            public const string Sqlcondition = "BOY_40";
            public const string NoCondition = "BOY_59";
            /// <summary>
            /// Include and exclude decide how the users list is applied.
            /// </summary>
            public const string UserInclude = "BOY_63";
            public const string UserExclude = "BOY_64";
        }

        /// <summary>
        /// Uids of the three frames. Resize changes the condition and comments frames.
        /// </summary>
        private struct Rectangle
        {
            public const string Trigger = "BOY_37";
            public const string Condition = "BOY_38";
            public const string Comments = "BOY_54";
        }

        /// <summary>
        /// Static text uids. Only CommonSql is changed at runtime, where OpenForm hides it in find
        /// mode.
        /// </summary>
        private struct StaticText
        {
            public const string Number = "BOY_1";
            public const string Name = "BOY_2";
            public const string Trigger = "BOY_3";
            public const string FormType = "BOY_4";
            public const string Event = "BOY_5";
            public const string Item = "BOY_6";
            public const string Column = "BOY_7";
            public const string Row = "BOY_8";
            public const string FormMode = "BOY_9";
            public const string CharPressed = "BOY_10";
            public const string Modifier = "BOY_11";
            public const string SimpleIfItem = "BOY_12";
            public const string BeforeAction = "BOY_43";
            public const string ActionSucess = "BOY_44";
            public const string ItemChanged = "BOY_45";
            public const string InnerEvent = "BOY_46";
            public const string Condition = "BOY_47";
            public const string Sort = "BOY_48";
            public const string Comments = "BOY_55";
            public const string SimpleValue = "BOY_60";
            public const string Users = "BOY_61";
            public const string MenuUid = "BOY_67";
            public const string CommonSql = "BOY_70";
            public const string TipSemiColon = "BOY_82";
            public const string BubbleEvent = "BOY_83";

            public const string Category = "BOY_S1";
        }

        /// <summary>
        /// User datasource uids for the helper combos that are not stored with the record.
        /// </summary>
        private struct Userdatasource
        {
            /// <summary>
            /// Must equal the string passed when the SQL combo is added in DesignForm, "BOY_72".
            /// </summary>
            public const string CommonSql = "BOY_72";

            /// <summary>
            /// Backing datasources for the three common pick lists, each a 254-character text
            /// field.
            /// </summary>
            public const string CommonFormType = "BOY_73";
            public const string CommonMenuUid = "BOY_78";
            public const string CommonCharPressed = "BOY_79";
        }

        /// <summary>
        /// Uids for items this class adds to the lookup window.
        /// </summary>
        private struct ChooseFromListForm
        {
            public struct Button
            {
                /// <summary>
                /// Uid of the New button added to the lookup window when form type 9999 loads while
                /// a chooser launch is pending.
                /// </summary>
                public const string New = "BOY_40_1";
            }
        }
        #endregion
    }
}
