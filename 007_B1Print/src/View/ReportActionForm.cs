/*
 * Builds and drives the SAP Business One form that edits report action records stored in
 * @BOY_85_ACTION and its line tables, with one pane per action type. DesignForm creates the layout
 * once and caches it as XML, and OpenForm fills the combo valid values and per-mode settings each
 * time a form is opened. The integer value of the type combo doubles as the pane level, so
 * ChangePanelevel can show the matching pane and default the mark-as-printed flag from it.
 * EventItem, EventMenu, EventRightClick and EventFormData route UI events to validation,
 * import/export, matrix line editing, sub-action lookup and helper dialogs. When another form asks
 * for a new action, the target location is kept in user datasources and the new code is written
 * back there after a successful add.
 */
using System;
using System.Collections.Generic;
using System.IO;
using B1Print.Control;
using B1Print.Control.ImportExport;
using B1Print.LRF;
using B1Print.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.Businesslogic;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using System.Drawing;
using SBO.UI.Dialogs;
using Shared.Control;
using MainConfigurationController = UniversalFunctions.Control.MainConfigurationController;

namespace B1Print.View
{
    /// <summary>
    /// Each event override calls its base implementation first, and then mostly acts only on forms
    /// whose type is FormType.
    /// </summary>
    public class ReportActionForm : ModuleFormAdapter
    {
        /// <summary>
        /// Form type id. EventMenu and OpenForm also use it as the menu UID that opens this form,
        /// and DesignForm uses it as the key for the cached XML layout.
        /// </summary>
        public const string FormType = "BOY_85_REPORT_ACTION";

        /// <summary>
        /// Item UIDs of the labels, grouped by the pane they sit on. Items are looked up by these
        /// strings, so each one must be unique within the form.
        /// </summary>
        private struct StaticText
        {
            public const string Code = "BOY_1";
            public const string Name = "BOY_2";
            public const string Type = "BOY_3";
            public const string Remarks = "BOY_4";

            public struct Email
            {
                public const string AttachmentType = "BOY_5";
                public const string AttachmentTemplate = "BOY_6";
                public const string Subject = "BOY_7";
                public const string Body = "BOY_8";
                public const string ClientDeliveryMethod = "BOY_9";
                public const string ServerDeliveryMethod = "BOY_154";
                public const string Recipients = "BOY_16";
                public const string TranslationTip = "BOY_152";
                public const string TranslationTip2 = "BOY_153";
            }

            public struct Save
            {
                public const string FileType = "BOY_17";
                public const string FileTemplate = "BOY_18";
            }

            public struct PrintReport
            {
                public const string Printer = "BOY_21";

                public const string NumberOfCopies = "BOY_22";
                public const string DefaultPrinterTip = "BOY_151";
            }

            public struct ShowReport
            {
                public const string ViewerType = "BOY_23";
            }

            public struct MultipleActions
            {
                public const string SubActions = "BOY_19";
            }


            public struct SqlAction
            {
                public const string Sql = "BOY_163";
            }
        }

        /// <summary>
        /// Combo box item UIDs. Unlike most of the UID groups in this class, this one is public, so
        /// code outside the class can address these items.
        /// </summary>
        public struct ComboBox
        {
            public const string Type = "BOY_38";

            public class Show
            {
                public const string ViewerType = "BOY_164";
            }

            public struct Save
            {
                public const string FileType = "BOY_41";
            }

            public struct Email
            {
                public const string ClientExchangeConfig = "BOY_C1";
                public const string ServerExchangeConfig = "BOY_C2";
                public const string AttachmentType = "BOY_39";
                public const string ClientSmtpConfig = "BOY_30";
                public const string ServerSmtpConfig = "BOY_155";
                public const string BodyFormat = "BOY_64";
                public const string GroupType = "151";
            }
        }

        /// <summary>
        /// UIDs of the user datasources that record where a newly added action must be sent: parent
        /// form, item, grid or matrix column, row, and the code to send. DesignForm creates them
        /// and the four-argument OpenForm fills them.
        /// </summary>
        private struct UserDatasources
        {
            public const string AddTargetParentFormUid = "BOY_90";
            public const string AddTargetItemUid = "BOY_91";
            public const string AddTargetColUid = "BOY_92";
            public const string AddTargetRow = "BOY_93";
            public const string AddTargetReportAction = "BOY_141";
        }

        public struct EditText
        {
            public const string Code = "BOY_24";
            public const string Name = "BOY_25";
            public const string Remarks = "BOY_26";

            public struct Save
            {
                public const string FileTemplate = "BOY_35";
            }

            public struct PrintReport
            {
                public const string Printer = "BOY_36";
                public const string NumberOfCopies = "BOY_37";
            }

            public struct Email
            {
                public const string AttachmentTemplate = "BOY_27";
                public const string Subject = "BOY_28";
                public const string Body = "BOY_29";
                public const string AdditionalAttachments = "BOY_147";
            }

            public struct SqlAction
            {
                public const string Sql = "BOY_162";
            }
        }

        /// <summary>
        /// Pane number for each action type, taken as the integer value of ReportActionType.
        /// Because of this, the value saved in U_BOY_TYPE can be assigned directly to PaneLevel.
        /// They are static readonly rather than const because Convert.ToInt32 runs at type
        /// initialization.
        /// </summary>
        public struct Panelevel
        {
            public static readonly int ShowReport = Convert.ToInt32(ReportActionType.ShowReport);
            public static readonly int PrintReport = Convert.ToInt32(ReportActionType.PrintReport);
            public static readonly int EmailReport = Convert.ToInt32(ReportActionType.EmailReport);
            public static readonly int SaveReport = Convert.ToInt32(ReportActionType.SaveReport);
            public static readonly int SqlAction = Convert.ToInt32(ReportActionType.SqlAction);
            public static readonly int MultipleActions = Convert.ToInt32(ReportActionType.MultipleActions);
        }

        private struct Button
        {
            public const string Import = "BOY_42";
            public const string Export = "BOY_43";

            public struct Email
            {
                public const string ClientManageExchange = "BOY_B1";
                public const string ServerManageExchange = "BOY_B2";
                public const string AddRecipient = "BOY_44";
                public const string RemoveRecipient = "BOY_45";
                public const string ClientManageSmtp = "BOY_143";
                public const string ServerManageSmtp = "BOY_156";
                public const string AdditionalAttachments = "BOY_148";
                public const string Editor = "BOY_150";
            }

            public struct PrintReport
            {
                public const string BrowsePrinter = "BOY_46";
            }

            public struct MultipleActions
            {
                public const string AddSubAction = "BOY_47";
                public const string RemoveSubAction = "BOY_48";
            }
        }

        /// <summary>
        /// Two option button groups. The client group is bound to U_BOY_MAIL_DELI and the server
        /// group to U_BOY_MAIL_DELIS, and each group contains an Outlook, an SMTP and an Exchange
        /// choice.
        /// </summary>
        private struct RadioButton
        {
            public struct Email
            {
                public const string ClientOutlook = "BOY_54";
                public const string ClientSmtp = "BOY_55";
                public const string ClientExchange = "BOY_R1";
                public const string ServerOutlook = "BOY_158";
                public const string ServerSmtp = "BOY_159";
                public const string ServerExchange = "BOY_R2";
            }
        }

        /// <summary>
        /// Check box UIDs. MarkAsPrinted sits on no pane and is defaulted per action type by
        /// ChangePanelevel.
        /// </summary>
        private struct CheckBox
        {
            public const string MarkAsPrinted = "BOY_146";

            public struct Save
            {
                public const string OpenFileAfterGeneration = "BOY_53";
            }

            public struct Print
            {
                public const string UsePrinterDialog = "BOY_144";
            }

            public struct Email
            {
                public const string ClientExchangeDraft = "BOY_CH1";
                public const string ExchangeDraftServer = "BOY_CH2";
                public const string GroupEmails = "BOY_51";
                public const string ClientOutlookDraft = "BOY_40";
                public const string ServerOutlookDraft = "BOY_157";
            }
        }

        private struct Rectangles
        {
            public struct Email
            {
                public const string Client = "BOY_160";
                public const string Server = "BOY_161";
            }
        }

        private struct MenuItem
        {
            public const string ImportLanguageFile = "BOY_145";
        }

        /// <summary>
        /// Matrix and column UIDs. In both matrixes, the Hash column is bound to the line table's
        /// LineId and shows row numbers.
        /// </summary>
        private struct Matrix
        {
            public struct Email
            {
                public struct Recipients
                {
                    public const string Uid = "BOY_56";

                    public struct Colums
                    {
                        public const string Hash = "BOY_57";
                        public const string ToCcBcc = "BOY_58";
                        public const string EmailToUse = "BOY_59";
                        public const string DirectEmail = "BOY_60";
                        public const string EmailCategory = "BOY_142";
                    }
                }
            }

            public struct MultipleActions
            {
                public struct SubActions
                {
                    public const string Uid = "BOY_61";

                    public struct Columns
                    {
                        public const string Hash = "BOY_62";
                        public const string Action = "BOY_63";
                    }
                }
            }
        }

        /// <summary>
        /// Subscribes to the HTML editor's static SaveClicked event, so text saved in an editor
        /// opened by ShowEditor comes back through HtmlEditor_SaveClicked.
        /// </summary>
        public ReportActionForm(AddonData addonData)
            : base(addonData)
        {
            Elderix.HtmlEditor.HtmlEditor.SaveClicked += HtmlEditor_SaveClicked;
        }

        /// <summary>
        /// Receives text saved in the HTML editor for the form unique id and item that ShowEditor
        /// passed when it opened the editor. If that form is no longer open, nothing is written.
        /// </summary>
        private void HtmlEditor_SaveClicked(EventArgs e, string formUniqueId, string text, string item)
        {
            B1Form form;

            if (B1Form.IsFormOpen(formUniqueId, true, out form))
            {
                // Text of up to 15998 characters is stored unchanged. Anything longer is cut to
                // its first 15999 characters and a status bar error is shown; for example, 20000
                // characters are stored as 15999.
                if (text.Length < 15999)
                {
                    form.EditTexts[item].ValueAsString = text;
                    return;
                }

                Notification.StatusbarError("SAP cannot handle a string bigger than 16000, your text has been shortened");
                form.EditTexts[item].ValueAsString = text.Substring(0, 15999);
            }
        }


        /// <summary>
        /// Branches are tried in order and at most one of the else-if chain runs per event. The
        /// code-validation and pre-save branches return early, so nothing after them runs for that
        /// event.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // Turns off column selection on the row-number columns of both matrixes. This runs
            // before the form type check, with FormType passed in explicitly.
            pVal.DisableMatrixColumnSelectEx(FormType, Matrix.Email.Recipients.Uid, Matrix.Email.Recipients.Colums.Hash);
            pVal.DisableMatrixColumnSelectEx(FormType, Matrix.MultipleActions.SubActions.Uid, Matrix.MultipleActions.SubActions.Columns.Hash);

            if (pVal.FormTypeEx == FormType)
            {
                // While a code is waiting to be sent back to an opener form (AddTargetReportAction
                // is non-empty), a code the user types replaces the waiting one. The value
                // returned to the opener then matches the code that is saved.
                if (pVal.IsValidate(EditText.Code) && eventForm.UserDatasources[UserDatasources.AddTargetReportAction].ValueAsString != string.Empty)
                {
                    eventForm.UserDatasources[UserDatasources.AddTargetReportAction].ValueAsString = eventForm.EditTexts[pVal.ItemUID].ValueAsString;
                    return;
                }


                // Before item 1 acts in add or update mode, each line table from
                // @BOY_85_ACTION_L01 to L10 is passed to the datasource controller, with the
                // matrix UID for the two tables shown in a matrix. ValidateForm then decides
                // through BubbleEvent whether the save goes ahead.
                if (pVal.IsItemPressed("1", EventState.BeforeAction))
                {
                    if (pVal.IsFormModeAdd || pVal.IsFormModeUpdate)
                    {
                        FixMissingDatasourcesController.FixMissingDatasources(eventForm, "@BOY_85_ACTION_L01", Matrix.MultipleActions.SubActions.Uid);
                        FixMissingDatasourcesController.FixMissingDatasources(eventForm, "@BOY_85_ACTION_L02", null);
                        FixMissingDatasourcesController.FixMissingDatasources(eventForm, "@BOY_85_ACTION_L03", Matrix.Email.Recipients.Uid);
                        FixMissingDatasourcesController.FixMissingDatasources(eventForm, "@BOY_85_ACTION_L04", null);
                        FixMissingDatasourcesController.FixMissingDatasources(eventForm, "@BOY_85_ACTION_L05", null);
                        FixMissingDatasourcesController.FixMissingDatasources(eventForm, "@BOY_85_ACTION_L06", null);
                        FixMissingDatasourcesController.FixMissingDatasources(eventForm, "@BOY_85_ACTION_L07", null);
                        FixMissingDatasourcesController.FixMissingDatasources(eventForm, "@BOY_85_ACTION_L08", null);
                        FixMissingDatasourcesController.FixMissingDatasources(eventForm, "@BOY_85_ACTION_L09", null);
                        FixMissingDatasourcesController.FixMissingDatasources(eventForm, "@BOY_85_ACTION_L10", null);

                        pVal.BubbleEvent = ValidateForm(eventForm);
                        return;
                    }
                }

                // After a successful add with a recorded target, the new code is sent to the
                // opener form, which also closes this form. Without a target, the form is readied
                // for the next record: a fresh code, the show pane, and a zero attachments
                // caption.
                if (pVal.IsItemPressed("1", EventState.ActionSuccess) && pVal.IsFormModeAdd)
                {
                    string addTargetItemUid = eventForm.UserDatasources[UserDatasources.AddTargetItemUid].ValueAsString;
                    string addTargetFormUid = eventForm.UserDatasources[UserDatasources.AddTargetParentFormUid].ValueAsString;

                    if (!string.IsNullOrEmpty(addTargetItemUid) && !string.IsNullOrEmpty(addTargetFormUid))
                    {
                        SendNewlyCreatedToWindowThatOpenedConfiguration(pVal, eventForm, addTargetItemUid, addTargetFormUid);
                    }
                    else if (pVal.IsFormModeAdd)
                    {
                        SetNewAutoCode(eventForm);
                        eventForm.PaneLevel = Panelevel.ShowReport;
                        ResetAdditionalAttachements(eventForm);
                    }
                }
                else if (pVal.IsComboSelect(ComboBox.Email.BodyFormat))
                {
                    B1ComboBox selection = eventForm.ComboBoxes[ComboBox.Email.BodyFormat];
                    // Body format value "2" shows the editor button directly under the combo, and
                    // any other value moves the button off screen. ChangePanelevel applies the
                    // same rule when a record loads.
                    if (selection.SelectedValue == "2")
                    {
                        eventForm.Buttons[Button.Email.Editor].PlaceBelow(selection);
                    }
                    else
                    {
                        eventForm.Buttons[Button.Email.Editor].MoveOffScreen();
                    }
                }
                else if (pVal.IsItemPressed(Button.Email.Editor))
                {
                    // Opens the HTML editor on the body field. The edited text returns through
                    // HtmlEditor_SaveClicked and replaces the field's content.
                    ShowEditor(eventForm, EditText.Email.Body);
                }
                else if (pVal.IsComboSelect(ComboBox.Type) && !pVal.IsFormModeFind)
                {
                    // Type changes made in find mode leave the pane as it is, so searching by type
                    // does not switch the visible pane.
                    ChangePanelevel(eventForm);
                }
                else if (pVal.IsItemPressed(Button.Email.AddRecipient))
                {
                    // Adds a recipient row backed by line table @BOY_85_ACTION_L03. Null means no
                    // column receives focus after the add.
                    AddLine(pVal, eventForm.Matrixes[Matrix.Email.Recipients.Uid], eventForm.DBDatasources["@BOY_85_ACTION_L03"], null);
                }
                else if (pVal.IsItemPressed(Button.Email.RemoveRecipient))
                {
                    RemoveLine(pVal, eventForm.Matrixes[Matrix.Email.Recipients.Uid], eventForm.DBDatasources["@BOY_85_ACTION_L03"]);
                }
                else if (pVal.IsItemPressed(Button.Export))
                {
                    Export(eventForm);
                }
                else if (pVal.IsItemPressed(Button.Import))
                {
                    Import(eventForm);
                }
                else if (pVal.IsItemPressed(Button.MultipleActions.AddSubAction))
                {
                    // Adds a sub-action row backed by @BOY_85_ACTION_L01 and puts focus on the
                    // Action column, ready for a code to be entered.
                    AddLine(pVal, eventForm.Matrixes[Matrix.MultipleActions.SubActions.Uid], eventForm.DBDatasources["@BOY_85_ACTION_L01"],
                        Matrix.MultipleActions.SubActions.Columns.Action);
                }
                else if (pVal.IsItemPressed(Button.MultipleActions.RemoveSubAction))
                {
                    RemoveLine(pVal, eventForm.Matrixes[Matrix.MultipleActions.SubActions.Uid], eventForm.DBDatasources["@BOY_85_ACTION_L01"]);
                }
                else if (pVal.IsItemPressed(Button.PrintReport.BrowsePrinter))
                {
                    // Opens the printer picker and tells it this form's unique id and the printer
                    // edit text, so the chosen printer can be written back there.
                    SelectPrinterForm.OpenForm(eventForm.UniqueID, EditText.PrintReport.Printer);
                }
                else if (pVal.IsValidate(EditText.PrintReport.NumberOfCopies))
                {
                    CheckForValidNumberOfCopies(pVal, eventForm);
                }
                else if (pVal.IsColumnLinkedButtonPressed(Matrix.MultipleActions.SubActions.Uid, Matrix.MultipleActions.SubActions.Columns.Action))
                {
                    // The linked button on a sub-action opens that action's code in another
                    // instance of this form through OpenForm(code).
                    OpenForm(eventForm.Matrixes[pVal.ItemUID].Columns[pVal.ColUID].GetValueAsString(pVal.Row));
                }

                else if (pVal.IsItemPressed(RadioButton.Email.ClientOutlook) ||
                         pVal.IsItemPressed(RadioButton.Email.ClientSmtp))
                {
                    eventForm.Update();
                }

                else if (pVal.ItemUID == Matrix.MultipleActions.SubActions.Uid &&
                         pVal.BeforeAction &&
                         pVal.ColUID == Matrix.MultipleActions.SubActions.Columns.Action &&
                         pVal.EventType == BoEventTypes.et_KEY_DOWN &&
                         pVal.CharPressed == 9 &&
                         pVal.Row != 0)
                {
                    // Runs when Tab (character 9) is pressed, before the action, in a non-header
                    // row of the sub-action Action column. Because the lookup then reacts to empty
                    // values, tabbing out of a blank cell also opens the choose-from-list.
                    CheckAndOpenCustomReportActionChooseFromListIfNeeded(pVal, eventForm, true);
                }

                else if (pVal.IsValidate(Matrix.MultipleActions.SubActions.Uid, Matrix.MultipleActions.SubActions.Columns.Action))
                {
                    // On validation, the lookup only reacts to a non-empty cell, so clearing a
                    // cell does not open the choose-from-list.
                    CheckAndOpenCustomReportActionChooseFromListIfNeeded(pVal, eventForm, false);
                }

                else if (pVal.IsItemPressed(Button.Email.ClientManageSmtp))
                {
                    // The client and server SMTP manage buttons open the same configuration form.
                    // UpdateSmtpData refreshes both combos afterwards.
                    SmtpConfigurationForm.OpenForm(eventForm.UniqueID);
                }

                else if (pVal.IsItemPressed(Button.Email.ServerManageSmtp))
                {
                    SmtpConfigurationForm.OpenForm(eventForm.UniqueID);
                }

                else if (pVal.IsItemPressed(Button.Email.ClientManageExchange))
                {
                    // Both Exchange manage buttons likewise open the same configuration form, and
                    // UpdateExchangeData refreshes both Exchange combos.
                    ExchangeConfigurationForm.OpenForm(eventForm.UniqueID);
                }

                else if (pVal.IsItemPressed(Button.Email.ServerManageExchange))
                {
                    ExchangeConfigurationForm.OpenForm(eventForm.UniqueID);
                }

                else if (pVal.IsItemPressed(Button.Email.AdditionalAttachments))
                {
                    // Passes the stored attachment list (the datasource value of the hidden edit
                    // text) so the dialog starts from what is currently saved on the record.
                    AdditionalAttachmentsForm.OpenForm(eventForm.UniqueID, eventForm.EditTexts[EditText.Email.AdditionalAttachments].GetDataSourceValueAsString());
                }
            }
        }

        /// <summary>
        /// The language import entry is added to the right-click menu only before the action, and
        /// only in OK or update mode on the save or email pane. The after-action branch removes it
        /// again.
        /// </summary>
        public override void EventRightClick(B1RightClickEvent pVal, B1Form eventForm)
        {
            base.EventRightClick(pVal, eventForm);

            if (eventForm.TypeEx != FormType) return;

            if (pVal.BeforeAction)
            {
                if ((eventForm.Mode == BoFormMode.fm_OK_MODE || eventForm.Mode == BoFormMode.fm_UPDATE_MODE) &&
                    (eventForm.PaneLevel == Panelevel.SaveReport || eventForm.PaneLevel == Panelevel.EmailReport))
                {
                    B1MenuItem.TopmenuSections.Data.AddMenuItem(MenuItem.ImportLanguageFile, Translation.ImportLanguageDataFile);
                }
            }
            else
            {
                B1MenuItem.RemoveMenuItem(MenuItem.ImportLanguageFile);
            }
        }

        /// <summary>
        /// Resolves a typed action code against the known report actions. An unknown code opens the
        /// choose-from-list instead, and in add mode a code clash with the record being created is
        /// resolved.
        /// </summary>
        private static void CheckAndOpenCustomReportActionChooseFromListIfNeeded(B1ItemEvent pVal, B1Form eventForm, bool reactOnEmptyValue)
        {
            // With a column UID, the value comes from that matrix cell in the event's row. Without
            // one, it comes from the edit text named by ItemUID.
            string actionUniqueId = pVal.ColUID != string.Empty ? eventForm.Matrixes[pVal.ItemUID].Columns[pVal.ColUID].GetValueAsString(pVal.Row) : eventForm.EditTexts[pVal.ItemUID].ValueAsString;
            
            if (actionUniqueId != string.Empty || reactOnEmptyValue)
            {
                // A code not in the report action dictionary opens the choose-from-list, seeded
                // with the typed text and the event's form, item, column and row. The event is
                // then cancelled. When reactOnEmptyValue is true, this also covers an empty value.
                if (!ReportActionController.GetReportActions().ContainsKey(actionUniqueId))
                {
                    CustomReportActionChooseFromList.OpenForm(actionUniqueId, pVal.FormUID, pVal.ItemUID, pVal.ColUID, pVal.Row);
                    pVal.BubbleEvent = false;
                }
                else if (eventForm.Mode == BoFormMode.fm_ADD_MODE)
                {
                    string code = eventForm.EditTexts[EditText.Code].GetDataSourceValueAsString();

                    // In add mode, a picked action whose code equals the record's own suggested
                    // code is compared case-insensitively (for example "ra-0005" and "RA-0005").
                    // On a match, the code field is cleared and a new code is suggested, because
                    // that code already belongs to an existing action.
                    if (code.ToUpperInvariant() == actionUniqueId.ToUpperInvariant())
                    {
                        eventForm.EditTexts[EditText.Code].SetDatasourceValue(string.Empty);
                        SetNewAutoCode(eventForm);
                    }
                }
            }
        }

        /// <summary>
        /// Asks whether to import one file or several. Cancel does nothing, and the first button is
        /// the default.
        /// </summary>
        private static void Import(B1Form eventForm)
        {
            MessageBoxButton messageBoxButton = Notification.Prompt(SboTranslation.ImportOneOrMultipleConfigurations,
                    SboTranslation.One, SboTranslation.Multiple,
                    SboTranslation.Cancel, MessageBoxButton.First);

            switch (messageBoxButton)
            {
                case MessageBoxButton.First:
                    string fileToOpen = OpenFileDialog.ChooseFile(CommonDialogFilterTypes.Xml);
                    if (!string.IsNullOrEmpty(fileToOpen))
                    {
                        // Outside add mode, menu 1282 runs first so the file is loaded into a new
                        // record and does not overwrite the record on screen.
                        if (eventForm.Mode != BoFormMode.fm_ADD_MODE)
                        {
                            B1MenuItem.ActivateMenuItem("1282"); //Create A new File
                        }

                        // Files that do not pass the report action check are rejected with a
                        // message box, and the form is left unchanged.
                        if (ReportActionImportExportController.IsReportAction(fileToOpen))
                        {
                            ReportActionImportExportController.ImportFromXml(fileToOpen, eventForm, Matrix.Email.Recipients.Uid, Matrix.MultipleActions.SubActions.Uid);
                            // The import can change the attachments datasource, so the button
                            // caption is recounted from it afterwards.
                            SetAdditionalAttachmentText(eventForm);
                            Module.Feedback.NumberOfSingleReportActionImports++;
                        }
                        else
                        {
                            Notification.MessageBox(string.Format(SboTranslation.TheFileYouHaveSelectedIsNotValid, Translation.ReportAction));
                        }
                    }
                    break;
                case MessageBoxButton.Second:
                    // Opens the shared import/export form with 1. Export uses the same form with
                    // 2.
                    ReportActionImportExportForm.OpenForm(1);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Imports a language XML file for the record shown on screen. The record is identified by
        /// Code and U_BOY_TYPE read from the header datasource. Exceptions from the import are
        /// shown in the status bar and do not propagate.
        /// </summary>
        private static void ImportLanguageFile(B1Form eventForm)
        {
            string fileToOpen = OpenFileDialog.ChooseFile(CommonDialogFilterTypes.Xml);
            if (!string.IsNullOrEmpty(fileToOpen))
            {
                B1DBDatasource datasource =
                    eventForm.DBDatasources["@BOY_85_ACTION"];

                string actionCode = datasource.GetValueAsString("Code");
                ReportActionType reportActionType =
                    (ReportActionType)
                        datasource.GetValueAsInteger("U_BOY_TYPE");
                try
                {
                    ReportActionLanguageImportExport.ImportReportActionLanguageFile(actionCode, fileToOpen,
                        reportActionType);
                    Module.Feedback.NumberOfLanguageImports++;
                }
                catch (Exception e)
                {
                    Notification.StatusbarError(e.Message);
                }
            }
        }

        /// <summary>
        /// Only a saved record, in OK or update mode, can be exported on its own. In every other
        /// mode the multi-export form opens directly.
        /// </summary>
        private static void Export(B1Form eventForm)
        {
            if (eventForm.Mode == BoFormMode.fm_OK_MODE || eventForm.Mode == BoFormMode.fm_UPDATE_MODE)
            {
                MessageBoxButton messageBoxButton = Notification.Prompt(SboTranslation.ExportThisOrMultipleConfigurations,
                    SboTranslation.This, SboTranslation.Multiple,
                    SboTranslation.Cancel, MessageBoxButton.First);

                switch (messageBoxButton)
                {
                    case MessageBoxButton.First:
                        string fileName = string.Format("{0} - {1}",
                               eventForm.EditTexts[EditText.Code].ValueAsString,
                               eventForm.EditTexts[EditText.Name].ValueAsString);

                        // Each character that Windows forbids in file names is replaced with an
                        // underscore. For example, code "RA-0003" and name "Order/Invoice" give
                        // the suggested name "RA-0003 - Order_Invoice".
                        foreach (var invalidChar in Path.GetInvalidFileNameChars())
                        {
                            fileName = fileName.Replace(invalidChar, '_');
                        }

                        var saveFileDialog =
                            new System.Windows.Forms.SaveFileDialog
                            {
                                RestoreDirectory = true,
                                Filter = CommonDialogFunctions.GetFilter(CommonDialogFilterTypes.Xml),
                                FileName = fileName
                            };

                        string filePath = SaveFileDialog.ChooseFile(saveFileDialog);

                        if (!string.IsNullOrEmpty(filePath))
                        {
                            // The company's multi-language support flag is passed along, so the
                            // export can include translations when that feature is on.
                            ReportActionImportExportController.Export(eventForm, filePath, B1CompanyInfo.GetCompanyInfo().MultiLanguageSupport);

                            Notification.StatusbarSuccess(SboTranslation.ExportComplete);
                            Module.Feedback.NumberOfSingleReportActionExports++;
                        }
                        break;
                    case MessageBoxButton.Second:
                        ExportMultiple();
                        break;
                    default:
                        break;
                }
            }
            else
            {
                ExportMultiple();
            }
        }

        private static void ExportMultiple()
        {
            ReportActionImportExportForm.OpenForm(2);
        }

        /// <summary>
        /// Returns false and writes one status bar error when the name or any type-specific rule
        /// fails. The result becomes BubbleEvent in both EventItem and EventFormData.
        /// </summary>
        private static bool ValidateForm(B1Form eventForm)
        {
            bool isFormValid = true;
            bool nameIsMissing = string.IsNullOrEmpty(eventForm.EditTexts[EditText.Name].GetDataSourceValueAsString());
            bool typeIsError = false;
            string typeErrors = string.Empty;
            // The action type comes from the combo's bound datasource, not from the selection on
            // screen.
            ReportActionType reportActionType = (ReportActionType)eventForm.ComboBoxes[ComboBox.Type].GetDataSourceValueAsInteger();

            // Each type-specific case appends bracketed messages to typeErrors and then jumps with
            // goto to the shared block, which adds the name check. For example, an email action
            // with no name and no subject yields ErrorDuringValidation followed by
            // "[NameIsMissing] [SubjectIsMissing] " in translated text.
            switch (reportActionType)
            {
                case ReportActionType.SqlAction:
                    if (string.IsNullOrEmpty(eventForm.EditTexts[EditText.SqlAction.Sql].GetDataSourceValueAsString()))
                    {
                        typeIsError = true;
                        typeErrors += string.Format("[{0}] ", Translation.SQLIsMissing);
                    }
                    goto case ReportActionType.ShowReport;
                case ReportActionType.SaveReport:
                    if (string.IsNullOrEmpty(eventForm.EditTexts[EditText.Save.FileTemplate].GetDataSourceValueAsString()))
                    {
                        typeIsError = true;
                        typeErrors += string.Format("[{0}] ", Translation.FileTemplateIsMissing);
                    }
                    goto case ReportActionType.ShowReport;
                case ReportActionType.EmailReport:
                    // The email and multiple-actions helpers return their own flag, and that flag
                    // replaces typeIsError.
                    typeIsError = ValidateFormEmailReport(eventForm, ref typeErrors);
                    goto case ReportActionType.ShowReport;
                case ReportActionType.MultipleActions:
                    typeIsError = ValidateFormMultipleActions(eventForm, ref typeErrors);
                    goto case ReportActionType.ShowReport;
                case ReportActionType.ShowReport:
                case ReportActionType.PrintReport:
                    if (nameIsMissing || typeIsError)
                    {
                        isFormValid = false;

                        string validationErrorStatusbarString = Translation.ErrorDuringValidation + " ";
                        if (nameIsMissing)
                        {
                            validationErrorStatusbarString += string.Format("[{0}] ", Translation.NameIsMissing);
                        }
                        if (typeIsError)
                        {
                            validationErrorStatusbarString += typeErrors;
                        }

                        Notification.StatusbarError(validationErrorStatusbarString);
                    }
                    break;
                default:
                    // Any type value other than the six cases throws ArgumentOutOfRangeException
                    // instead of returning false.
                    throw new ArgumentOutOfRangeException();
            }
            return isFormValid;
        }

        /// <summary>
        /// Checks the sub-action rows and returns true on the first problem, after appending one
        /// message for it.
        /// </summary>
        private static bool ValidateFormMultipleActions(B1Form eventForm, ref string typeErrors)
        {
            bool typeIsError = false;
            B1Matrix matrix = eventForm.Matrixes[Matrix.MultipleActions.SubActions.Uid];
            // Only a row count of zero adds this message.
            if (matrix.RowCount == 0)
            {
                typeErrors += string.Format("[{0}] ", Translation.AtLeastTwoSubActionsAreNeeded);
                typeIsError = true;
            }

            // Matrix rows are 1-based. The loop stops at the first failing row, so at most one
            // row-level message is added.
            for (int i = 1; i <= matrix.RowCount; i++)
            {
                string matrixAction = matrix.Columns[Matrix.MultipleActions.SubActions.Columns.Action].GetValueAsString(i);

                if (string.IsNullOrEmpty(matrixAction))
                {
                    typeErrors += string.Format("[{0}] ", Translation.AllLinesNeedAnAction);
                    typeIsError = true;
                    break;
                }

                // The report action dictionary is fetched again for each row, so its lookups
                // reflect the controller's data at that moment.
                Dictionary<string, ReportAction> reportActions = ReportActionController.GetReportActions();

                if (!reportActions.ContainsKey(matrixAction))
                {
                    typeErrors += string.Format("[{0}] ", Translation.OneOrMoreActionsDoesNotExists);
                    typeIsError = true;
                    break;
                }

                // A sub-action that is itself of type MultipleActions is refused, so multiple
                // actions cannot be nested inside each other.
                if (reportActions[matrixAction].Type == ReportActionType.MultipleActions)
                {
                    typeErrors += string.Format("[{0}] ", Translation.ItIsNotAllowedToHaveSameTypeSubActionAsParentAction);
                    typeIsError = true;
                    break;
                }
            }

            return typeIsError;
        }

        /// <summary>
        /// Subject, body and attachment template must be filled, and at least one recipient row
        /// must exist. All checks run, so several messages can pile up in one pass.
        /// </summary>
        private static bool ValidateFormEmailReport(B1Form eventForm, ref string typeErrors)
        {
            bool typeIsError = false;
            if (string.IsNullOrEmpty(eventForm.EditTexts[EditText.Email.Subject].GetDataSourceValueAsString()))
            {
                typeIsError = true;
                typeErrors += string.Format("[{0}] ", Translation.SubjectIsMissing);
            }
            if (string.IsNullOrEmpty(eventForm.EditTexts[EditText.Email.Body].GetDataSourceValueAsString()))
            {
                typeIsError = true;
                typeErrors += string.Format("[{0}] ", Translation.BodyIsMissing);
            }
            if (string.IsNullOrEmpty(eventForm.EditTexts[EditText.Email.AttachmentTemplate].GetDataSourceValueAsString()))
            {
                typeIsError = true;
                typeErrors += string.Format("[{0}] ", Translation.AttachmentTemplateIsMissing);
            }

            B1Matrix recipientMatrix = eventForm.Matrixes[Matrix.Email.Recipients.Uid];
            if (recipientMatrix.RowCount == 0)
            {
                typeIsError = true;
                typeErrors += string.Format("[{0}] ", Translation.AtLeastOneRecipientIsNeeded);
            }
            // Row checks do not stop at the first failure. Two direct-email rows with no address
            // add the same message twice.
            for (int i = 1; i <= recipientMatrix.RowCount; i++)
            {
                RecipientEmailType reipientEmailType =
                    (RecipientEmailType)
                    recipientMatrix.Columns[Matrix.Email.Recipients.Colums.EmailToUse].GetValueAsInteger(i);
                if (reipientEmailType == RecipientEmailType.Direct)
                {
                    if (recipientMatrix.Columns[Matrix.Email.Recipients.Colums.DirectEmail].GetValueAsString(i) ==
                        string.Empty)
                    {
                        typeIsError = true;
                        typeErrors += string.Format("[{0}] ", Translation.AtLeastOneDirectEmailrecipientsAreMissingAnEmail);
                    }
                }
                else if (reipientEmailType == RecipientEmailType.BpEmailCategory)
                {
                    if (recipientMatrix.Columns[Matrix.Email.Recipients.Colums.EmailCategory].GetValueAsString(i) == string.Empty)
                    {
                        typeIsError = true;
                        typeErrors += string.Format("[{0}] ", Translation.AtLeastOneEmailCategoryIsMissingASelection);
                    }
                }
            }

            // Every delivery choice that is selected is checked on its own: the client and server
            // SMTP and Exchange groups each need their combo filled, and the code must resolve
            // through its controller. An empty combo and an unknown code give different messages.
            if (eventForm.OptionBtns[RadioButton.Email.ClientSmtp].Selected)
            {
                string clientSelectedSmtpId =
                    eventForm.ComboBoxes[ComboBox.Email.ClientSmtpConfig].GetDataSourceValueAsString();

                if (string.IsNullOrEmpty(clientSelectedSmtpId))
                {
                    typeIsError = true;
                    typeErrors += string.Format("[{0}] ", Translation.SmtpConfigIsMissing);
                }
                else
                {
                    SmtpConfiguration clientSelectedSmtp =
                        SmtpConfigurationController.GetSmtpConfigurationFromCode(clientSelectedSmtpId);
                    if (clientSelectedSmtp == null)
                    {
                        typeIsError = true;
                        typeErrors += string.Format("[{0}] ", Translation.SmtpConfigWasNotFound);
                    }
                }
            }

            if (eventForm.OptionBtns[RadioButton.Email.ServerSmtp].Selected)
            {
                string serverSelectedSmtpId =
                    eventForm.ComboBoxes[ComboBox.Email.ServerSmtpConfig].GetDataSourceValueAsString();

                if (string.IsNullOrEmpty(serverSelectedSmtpId))
                {
                    typeIsError = true;
                    typeErrors += string.Format("[{0}] ", Translation.SmtpConfigIsMissing);
                }
                else
                {
                    SmtpConfiguration serverSelectedSmtp =
                        SmtpConfigurationController.GetSmtpConfigurationFromCode(serverSelectedSmtpId);
                    if (serverSelectedSmtp == null)
                    {
                        typeIsError = true;
                        typeErrors += string.Format("[{0}] ", Translation.SmtpConfigWasNotFound);
                    }
                }
            }

            if (eventForm.OptionBtns[RadioButton.Email.ClientExchange].Selected)
            {
                string selectedExchangeId =
                    eventForm.ComboBoxes[ComboBox.Email.ClientExchangeConfig].GetDataSourceValueAsString();

                if (string.IsNullOrEmpty(selectedExchangeId))
                {
                    typeIsError = true;
                    typeErrors += string.Format("[{0}] ", Translation.ExchangeConfigIsMissing);
                }
                else
                {
                    ExchangeConfiguration exchangeConfiguration =
                        ExchangeConfigurationController.GetExchangeConfigurationFromCode(selectedExchangeId);

                    if (exchangeConfiguration == null)
                    {
                        typeIsError = true;
                        typeErrors += string.Format("[{0}] ", Translation.ExchangeConfigWasNotFound);
                    }
                }
            }

            if (eventForm.OptionBtns[RadioButton.Email.ServerExchange].Selected)
            {
                string selectedExchangeId =
                    eventForm.ComboBoxes[ComboBox.Email.ServerExchangeConfig].GetDataSourceValueAsString();

                if (string.IsNullOrEmpty(selectedExchangeId))
                {
                    typeIsError = true;
                    typeErrors += string.Format("[{0}] ", Translation.ExchangeConfigIsMissing);
                }
                else
                {
                    ExchangeConfiguration exchangeConfiguration =
                        ExchangeConfigurationController.GetExchangeConfigurationFromCode(selectedExchangeId);
                    if (exchangeConfiguration == null)
                    {
                        typeIsError = true;
                        typeErrors += string.Format("[{0}] ", Translation.ExchangeConfigWasNotFound);
                    }
                }
            }

            return typeIsError;
        }

        /// <summary>
        /// Accepts 1 to 254 copies. For example, 0 and 255 are rejected with a status bar error and
        /// the validation is cancelled.
        /// </summary>
        private static void CheckForValidNumberOfCopies(B1ItemEvent pVal, B1Form eventForm)
        {
            int numberOfCopies = eventForm.EditTexts[pVal.ItemUID].GetDataSourceValueAsInteger();

            if (numberOfCopies <= 0 || numberOfCopies > 254)
            {
                Notification.StatusbarError(Translation.IncorrectNumberOfCopies);
                pVal.BubbleEvent = false;
            }
        }

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            switch (pVal.MenuUID)
            {
                // The form's own menu opens a new, empty instance before the menu action runs.
                case FormType:
                    if (pVal.BeforeAction)
                    {
                        OpenForm();
                    }
                    break;
                case "1282":
                    // After menu 1282 has put this form in add mode, a fresh code is suggested,
                    // the attachments caption is reset, the show pane is selected, focus moves to
                    // the code field, and menu 1287 is disabled.
                    if (eventForm.TypeEx == FormType && !pVal.BeforeAction && eventForm.Mode == BoFormMode.fm_ADD_MODE)
                    {
                        SetNewAutoCode(eventForm);
                        ResetAdditionalAttachements(eventForm);

                        eventForm.PaneLevel = Panelevel.ShowReport;
                        eventForm.EditTexts[EditText.Code].Focus();
                        eventForm.EnableMenu("1287", false);
                    }
                    break;
                case "1281":
                    // After menu 1281 has put the form in find mode, pane 0 is selected and the
                    // attachments caption is reset. Menu 1287 stays disabled until a record loads.
                    if (eventForm.TypeEx == FormType && !pVal.BeforeAction && eventForm.Mode == BoFormMode.fm_FIND_MODE)
                    {
                        eventForm.PaneLevel = 0;
                        ResetAdditionalAttachements(eventForm);

                        eventForm.EditTexts[EditText.Code].Focus();
                        eventForm.EnableMenu("1287", false);
                    }
                    break;
                case "1283":
                    // Before menu 1283 acts, an action that IsAllowedToDelete rejects for its code
                    // is refused with a status bar error. Otherwise the user must confirm, and
                    // declining cancels the menu event.
                    if (eventForm.TypeEx == FormType && pVal.BeforeAction)
                    {
                        if (ReportActionController.IsAllowedToDelete(eventForm.EditTexts[EditText.Code].ValueAsString))
                        {
                            if (Notification.Prompt(Translation.AreYouSureYouWishToRemoveTheSelectedConfiguration))
                            {
                                eventForm.PaneLevel = 0;
                                ResetAdditionalAttachements(eventForm);
                            }
                            else
                                pVal.BubbleEvent = false;
                        }
                        else
                        {
                            pVal.BubbleEvent = false;

                            Notification.StatusbarError(Translation.UnableToRemoveSinceItIsInUse);
                        }
                    }
                    break;
                case "1287":
                    if (eventForm.TypeEx == FormType && !pVal.BeforeAction)
                    {
                        // After menu 1287, Duplicate receives both matrix UIDs. A new code is then
                        // suggested so the copy is saved under a different code, and menu 1287 is
                        // disabled again.
                        ResetAdditionalAttachements(eventForm);

                        ReportActionImportExportController.Duplicate(eventForm, Matrix.Email.Recipients.Uid, Matrix.MultipleActions.SubActions.Uid);

                        eventForm.EnableMenu("1287", false);
                        SetNewAutoCode(eventForm);
                    }
                    break;
                case MenuItem.ImportLanguageFile:
                    if (eventForm.TypeEx == FormType && !pVal.BeforeAction)
                    {
                        // The temporary right-click entry is removed before the file dialog opens.
                        B1MenuItem.RemoveMenuItem(MenuItem.ImportLanguageFile);
                        ImportLanguageFile(eventForm);
                    }
                    break;
            }
        }

        /// <summary>
        /// Sets the attachments button caption to zero. Callers use it when the form changes to a
        /// new, searched or removed record.
        /// </summary>
        private static void ResetAdditionalAttachements(B1Form eventForm)
        {
            eventForm.Buttons[Button.Email.AdditionalAttachments].Caption = "0 " + Translation.AdditionalAttachments;
        }

        /// <summary>
        /// Form data events for this form type: validation before add or update, pane and caption
        /// refresh after load, and cache refresh after update or delete.
        /// </summary>
        public override void EventFormData(B1FormDataEvent pVal, B1Form eventForm)
        {
            base.EventFormData(pVal, eventForm);

            if (pVal.FormTypeEx != FormType)
                return;
                
            // Validates on data add and update as well, not only on item 1. The message box text
            // covers saves started by closing the form.
            if (pVal.IsDataAdd() || pVal.IsDataUpdate())
            {
                //Check if the data is valid before it is saved and the window is closed
                if (pVal.BeforeAction)
                {
                    pVal.BubbleEvent = ValidateForm(eventForm);
                    if (!pVal.BubbleEvent)
                    {
                        Notification.MessageBox(Translation.CouldNotSaveDuringCloseSinceDataIsNotValid);
                    }
                    return;
                }
            }

            // After a record loads, the pane follows the saved type, the attachments caption is
            // recounted, menu 1287 is enabled, and both matrixes renumber their row headers.
            if (pVal.IsDataLoad() && pVal.ActionSuccess)
            {
                ChangePanelevel(eventForm);
                SetAdditionalAttachmentText(eventForm);
                eventForm.EnableMenu("1287", true);
                eventForm.Matrixes[Matrix.Email.Recipients.Uid].UpdateRowHeaderNumbers(UpdateRowHeaderNumbersReasonForUpdate.Load);
                eventForm.Matrixes[Matrix.MultipleActions.SubActions.Uid].UpdateRowHeaderNumbers(UpdateRowHeaderNumbersReasonForUpdate.Load);
            }
            else if (pVal.ActionSuccess)
            {
                // Only successful updates and deletes refresh the cached report configurations and
                // reset the add-on's event filter. Adds do not take this branch.
                if(pVal.IsDataUpdate() || pVal.IsDataDelete())
                {
                    ReportConfigurationController.RefreshCachedConfigurations();
                    Addon.SetupEventFilter();
                }
            }
        }

        /// <summary>
        /// Counts the semicolon-separated entries in the hidden attachments field, ignoring empty
        /// ones. For example, "a.pdf;b.pdf;" gives "2 " plus the translated caption.
        /// </summary>
        private static void SetAdditionalAttachmentText(B1Form eventForm)
        {
            string addAttsText = eventForm.EditTexts[EditText.Email.AdditionalAttachments].GetDataSourceValueAsString();
            eventForm.Buttons[Button.Email.AdditionalAttachments].Caption = addAttsText.Split(new []{';'}, StringSplitOptions.RemoveEmptyEntries).Length + " " + Translation.AdditionalAttachments;
        }

        /// <summary>
        /// A type value of 0, meaning no type chosen, leaves the pane unchanged. The form is frozen
        /// during the change and unfrozen in finally, even if an item call throws.
        /// </summary>
        private static void ChangePanelevel(B1Form eventForm)
        {
            int newPanelevel = eventForm.ComboBoxes[ComboBox.Type].GetDataSourceValueAsInteger();

            if (newPanelevel != 0)
            {
                eventForm.Freeze();
                try
                {
                    var bodyFormat = eventForm.ComboBoxes[ComboBox.Email.BodyFormat];

                    if (bodyFormat.SelectedValue == "2")
                    {
                        eventForm.Buttons[Button.Email.Editor].PlaceBelow(bodyFormat);
                    }
                    else
                    {
                        eventForm.Buttons[Button.Email.Editor].MoveOffScreen();
                    }

                    eventForm.PaneLevel = newPanelevel;

                    // Defaults mark-as-printed only in add or update mode: true for print and
                    // save; false for email, show and SQL; false and hidden for multiple actions.
                    // In OK or find mode the loaded value is left as it is.
                    if(eventForm.Mode == BoFormMode.fm_ADD_MODE || eventForm.Mode == BoFormMode.fm_UPDATE_MODE)
                    {
                        B1CheckBox markAsPrinted = eventForm.CheckBoxes[CheckBox.MarkAsPrinted];
                        // While the defaults are written, AffectsFormMode is false so these writes
                        // do not change the form's mode by themselves. It is set back to true
                        // afterwards.
                        markAsPrinted.AffectsFormMode = false;
                        markAsPrinted.Visible = true;

                        if (newPanelevel == Panelevel.EmailReport)
                        {
                            markAsPrinted.SetDatasourceValue(false);
                        }
                        else if (newPanelevel == Panelevel.MultipleActions)
                        {
                            markAsPrinted.SetDatasourceValue(false);
                            markAsPrinted.Visible = false;
                        }
                        else if (newPanelevel == Panelevel.PrintReport)
                        {
                            markAsPrinted.SetDatasourceValue(true);
                        }
                        else if (newPanelevel == Panelevel.SaveReport)
                        {
                            markAsPrinted.SetDatasourceValue(true);
                        }
                        else if (newPanelevel == Panelevel.ShowReport)
                        {
                            markAsPrinted.SetDatasourceValue(false);
                        }
                        else if (newPanelevel == Panelevel.SqlAction)
                        {
                            markAsPrinted.SetDatasourceValue(false);
                        }

                        markAsPrinted.AffectsFormMode = true;
                    }
                }
                finally
                {
                    eventForm.UnFreeze();
                }
            }
        }

        /// <summary>
        /// Opens the form without a record code. EventMenu calls it when the form's own menu is
        /// chosen.
        /// </summary>
        private static void OpenForm()
        {
            OpenForm(null);
        }

        /// <summary>
        /// Opens a new record on behalf of another form. Activating the FormType menu opens the
        /// form through EventMenu, and menu 1282 then puts it in add mode. The result lands in
        /// targetFormUid at targetItem, or at targetCol and targetRow when targetCol is set.
        /// </summary>
        public static void OpenForm(string targetFormUid, string targetItem, string targetCol, int targetRow)
        {
            B1MenuItem.ActivateMenuItem(FormType);
            B1MenuItem.ActivateMenuItem("1282"); //Create A New Record
            
            //Now the new form is active - it could be better to use B1FormFactory, but that solution does not include callback.
            B1Form activeForm = B1Form.ActiveForm;
            try
            {
                activeForm.Freeze();
                // These four values are read back after a successful add by
                // SendNewlyCreatedToWindowThatOpenedConfiguration. An empty targetCol means the
                // target is an edit text and the row is ignored.
                activeForm.UserDatasources[UserDatasources.AddTargetParentFormUid].ValueAsString = targetFormUid;
                activeForm.UserDatasources[UserDatasources.AddTargetItemUid].ValueAsString = targetItem;
                activeForm.UserDatasources[UserDatasources.AddTargetColUid].ValueAsString = targetCol;
                activeForm.UserDatasources[UserDatasources.AddTargetRow].ValueAsInteger = targetRow;
            }
            finally
            {
                activeForm.UnFreeze();
            }

            activeForm.EditTexts[EditText.Name].Focus();
        }

        /// <summary>
        /// Opens a form, fills its runtime settings, and optionally acts on a given code.
        /// DesignForm supplies the layout, either freshly built or loaded from the cached XML.
        /// </summary>
        public static void OpenForm(string code)
        {
            B1Form eventForm = DesignForm();
            try
            {
                eventForm.Freeze();

                eventForm.AddEnviromentInformationToTitle();

                AddActionTypes(eventForm.ComboBoxes[ComboBox.Type]);

                // The valid values come from the controllers each time a form opens, so changes to
                // viewer types, file types, email categories and SMTP or Exchange configurations
                // show up in new forms.
                eventForm.ComboBoxes[ComboBox.Show.ViewerType].ExpandType = BoExpandType.et_ValueDescription;
                eventForm.ComboBoxes[ComboBox.Show.ViewerType].SetValidValues(
                    ValidValuesController.GetShowViewerTypesValidValues());
                eventForm.ComboBoxes[ComboBox.Save.FileType].ExpandType = BoExpandType.et_ValueDescription;
                eventForm.ComboBoxes[ComboBox.Save.FileType].SetValidValues(
                    ValidValuesController.GetFileExportTypesValidValues(false));
                eventForm.ComboBoxes[ComboBox.Email.AttachmentType].ExpandType = BoExpandType.et_ValueDescription;
                eventForm.ComboBoxes[ComboBox.Email.AttachmentType].SetValidValues(
                    ValidValuesController.GetFileExportTypesValidValues(true));

                B1Matrix emailMatrix = eventForm.Matrixes[Matrix.Email.Recipients.Uid];

                emailMatrix.Columns[Matrix.Email.Recipients.Colums.EmailCategory].SetValidValues(ValidValuesController.GetEmailCategoriesAsValidValues());
                emailMatrix.Columns[Matrix.Email.Recipients.Colums.EmailToUse].ExpandType = BoExpandType.et_ValueDescription;
                eventForm.ComboBoxes[ComboBox.Email.ClientSmtpConfig].ExpandType = BoExpandType.et_ValueDescription;
                eventForm.ComboBoxes[ComboBox.Email.ClientSmtpConfig].SetValidValues(
                    SmtpConfigurationController.GetStmpConfigurationsAsValidValues());
                eventForm.ComboBoxes[ComboBox.Email.ServerSmtpConfig].ExpandType = BoExpandType.et_ValueDescription;
                eventForm.ComboBoxes[ComboBox.Email.ServerSmtpConfig].SetValidValues(
                    SmtpConfigurationController.GetStmpConfigurationsAsValidValues());
                eventForm.ComboBoxes[ComboBox.Email.ClientExchangeConfig].ExpandType = BoExpandType.et_ValueDescription;
                eventForm.ComboBoxes[ComboBox.Email.ClientExchangeConfig].SetValidValues(
                    ExchangeConfigurationController.GetExchangeConfigurationsAsValidValues());
                eventForm.ComboBoxes[ComboBox.Email.ServerExchangeConfig].ExpandType = BoExpandType.et_ValueDescription;
                eventForm.ComboBoxes[ComboBox.Email.ServerExchangeConfig].SetValidValues(
                    ExchangeConfigurationController.GetExchangeConfigurationsAsValidValues());
                eventForm.ComboBoxes[ComboBox.Email.BodyFormat].ExpandType = BoExpandType.et_ValueDescription;
                // The body format combo stores the integer value of EmailBodyFormat. EventItem and
                // ChangePanelevel compare the selected value with "2" to decide whether the editor
                // button is shown.
                eventForm.ComboBoxes[ComboBox.Email.BodyFormat].SetValidValues(new Dictionary<string, string>
                {
                    {Convert.ToInt32(EmailBodyFormat.PlainText).ToString(), Translation.PlainText},
                    {Convert.ToInt32(EmailBodyFormat.Html).ToString(), Translation.Html}
                });
                eventForm.ComboBoxes[ComboBox.Email.GroupType].ExpandType = BoExpandType.et_ValueDescription;
                eventForm.ComboBoxes[ComboBox.Email.GroupType].SetValidValues(new Dictionary<string, string>
                {
                    {Convert.ToInt32(GroupType.DocLevel).ToString(), "Document level"},
                    {Convert.ToInt32(GroupType.BpLevel).ToString(), "Business Partner level"}
                });

                // Sets these buttons and fields in bulk with false for the named auto form modes:
                // the printer field for find and add mode, and the code field for add mode, where
                // SetNewAutoCode fills it instead.
                eventForm.MassSetEnabledStatus(BoAutoFormMode.afm_Ok, false, Button.PrintReport.BrowsePrinter, Button.Email.AddRecipient, Button.Email.RemoveRecipient,
                    Button.MultipleActions.AddSubAction, Button.MultipleActions.RemoveSubAction);
                eventForm.MassSetEnabledStatus(BoAutoFormMode.afm_Find, false, EditText.PrintReport.Printer);
                eventForm.MassSetEnabledStatus(BoAutoFormMode.afm_Add, false, EditText.PrintReport.Printer, EditText.Code);

                B1StaticText tip = eventForm.StaticTexts[StaticText.Email.TranslationTip];

                // The translation tip is first hidden in every mode and then made visible in add
                // mode only.
                tip.SetVisibility(BoAutoFormMode.afm_All, false);
                tip.SetVisibility(BoAutoFormMode.afm_Add, true);

                // When a code is given, it is written into the code field and item 1 is clicked
                // while the form is frozen.
                if (!string.IsNullOrEmpty(code))
                {
                    eventForm.EditTexts[EditText.Code].ValueAsString = code;
                    eventForm.Buttons["1"].Click();
                }
            }
            finally
            {
                eventForm.UnFreeze();
            }

            eventForm.Update();
        }

        /// <summary>
        /// Fills the type combo in this order: show, save, print, email, then SQL (only when
        /// advanced development is activated), then multiple actions. Each key is the pane number
        /// as text.
        /// </summary>
        private static void AddActionTypes(B1ComboBox type)
        {
            type.ExpandType = BoExpandType.et_ValueDescription;

            var types = new Dictionary<string, string>
            {
                {Panelevel.ShowReport.ToString(), Translation.ShowReport},
                {Panelevel.SaveReport.ToString(), Translation.SaveReport},
                {Panelevel.PrintReport.ToString(), Translation.PrintReport},
                {Panelevel.EmailReport.ToString(), Translation.EmailReport}
            };

            if (MainConfigurationController.IsAdvancedDevelopmentActivated())
            {
                types.Add(Panelevel.SqlAction.ToString(), Translation.SQLAction);
            }

            types.Add(Panelevel.MultipleActions.ToString(), Translation.MultipleActions);

            type.SetValidValues(types);
        }

        /// <summary>
        /// Returns the cached form when GetFromXml finds one. Otherwise it builds the form from
        /// code and saves it as XML, so later calls skip all design code and layout changes here
        /// only take effect when no cached XML exists.
        /// </summary>
        private static B1Form DesignForm()
        {
            var eventForm = B1Form.GetFromXml(FormType);
            if (eventForm == null)
            {
                eventForm = new B1Form(Translation.ReportAction, FormType, BoFormBorderStyle.fbs_Fixed, 645, 475, "BOY_85_REPORTACTION", true);

                // Column and item UIDs fit in 20 characters, the parent form UID in 100, and the
                // code to send back in 8. The row is a long number.
                eventForm.UserDatasources.Add(UserDatasources.AddTargetColUid, BoDataType.dt_SHORT_TEXT, 20);
                eventForm.UserDatasources.Add(UserDatasources.AddTargetItemUid, BoDataType.dt_SHORT_TEXT, 20);
                eventForm.UserDatasources.Add(UserDatasources.AddTargetParentFormUid, BoDataType.dt_SHORT_TEXT, 100);
                eventForm.UserDatasources.Add(UserDatasources.AddTargetRow, BoDataType.dt_LONG_NUMBER, -1);
                eventForm.UserDatasources.Add(UserDatasources.AddTargetReportAction, BoDataType.dt_SHORT_TEXT, 8);

                //Sets up static elements
                DesignFormCommonItems(eventForm);
                DesignFormShowItems(eventForm);
                DesignFormEmailItems(eventForm);
                DesignFormSaveItems(eventForm);
                DesignFormPrintItems(eventForm);
                DesignFormMultipleActionsItems(eventForm);
                DesignFormSqlActionItems(eventForm);

                eventForm.SetTabOrder(
                    EditText.Code,
                    EditText.Name,
                    ComboBox.Type,
                    EditText.Remarks,
                    EditText.Email.Subject,
                    EditText.Email.Body,
                    EditText.Email.AttachmentTemplate,
                    ComboBox.Email.AttachmentType,
                    ComboBox.Email.ClientSmtpConfig,
                    ComboBox.Email.ServerSmtpConfig,
                    ComboBox.Save.FileType,
                    EditText.Save.FileTemplate,
                    EditText.PrintReport.Printer,
                    EditText.PrintReport.NumberOfCopies
                    );

                // Record browsing and navigation are keyed on the code field.
                eventForm.BrowseBy = EditText.Code;

                eventForm.AddSupportForHebrewLanguage();

                eventForm.SaveToXML();
            }
            return eventForm;
        }

        /// <summary>
        /// Lays out the items shared by all panes: code, name, type, remarks, the mark-as-printed
        /// check box, and the import/export buttons at the bottom right.
        /// </summary>
        private static void DesignFormCommonItems(B1Form f)
        {
            //Static
            B1StaticText codeLabel = f.StaticTexts.Add(StaticText.Code, SboTranslation.Code, 100);
            B1StaticText nameLabel = f.StaticTexts.Add(StaticText.Name, SboTranslation.Name, 100);
            B1StaticText remarkLabel = f.StaticTexts.Add(StaticText.Remarks, SboTranslation.Remarks, 60);
            B1StaticText typeLabel = f.StaticTexts.Add(StaticText.Type, SboTranslation.Type, 100);

            //UserDataSource
            B1EditText code = f.EditTexts.Add(EditText.Code, SboTranslation.Code, "@BOY_85_ACTION",
                    "Code", 150);

            B1EditText name = f.EditTexts.Add(EditText.Name, SboTranslation.Name, "@BOY_85_ACTION",
                "Name", 150);

            B1ComboBox type = f.ComboBoxes.Add(ComboBox.Type, true, "@BOY_85_ACTION",
                "U_BOY_TYPE", 150);

            B1EditText remark = f.EditTexts.AddTextArea(EditText.Remarks, SboTranslation.Remarks, "@BOY_85_ACTION",
                "U_BOY_REMARKS", 260, 30, true);

            //Checkboxes
            B1CheckBox markedAsPrinted = f.CheckBoxes.Add(CheckBox.MarkAsPrinted, Translation.MarkDocumentsAsPrinted, "@BOY_85_ACTION",
                "U_BOY_MARKASPRINT", 200);

            // The variable importButton holds the Export item and exportButton holds the Import
            // item. Import is placed left of Export.
            B1Button importButton = f.Buttons.AddBottomRight(Button.Export, SboTranslation.Export);
            B1Button exportButton = f.Buttons.Add(Button.Import, SboTranslation.Import);

            //Placements
            codeLabel.Move(5, 5);
            // PlaceItems lays the pairs out two per row: code with its label, name with its label,
            // then type with its label.
            f.PlaceItems(2, true, codeLabel, code, nameLabel, name, typeLabel, type);
            remarkLabel.PlaceRightTo(code);
            remark.PlaceRightTo(remarkLabel);
            markedAsPrinted.PlaceBelow(remarkLabel, 17);

            exportButton.PlaceLeftTo(importButton);
        }

        private static void DesignFormMultipleActionsItems(B1Form f)
        {
            //Statics:
            B1StaticText multipleActionsLabel = f.StaticTexts.AddToPane(Panelevel.MultipleActions, StaticText.MultipleActions.SubActions, Translation.SubActions, 100);

            //Buttons:
            B1Button addSubAction = f.Buttons.AddToPane(Panelevel.MultipleActions, Button.MultipleActions.AddSubAction, SboTranslation.Add);
            B1Button removeSubAction = f.Buttons.AddToPane(Panelevel.MultipleActions, Button.MultipleActions.RemoveSubAction, SboTranslation.Remove);

            //Matrix            
            B1Matrix subActions = f.Matrixes.AddToPane(Panelevel.MultipleActions, Matrix.MultipleActions.SubActions.Uid, 420, 280, BoMatrixSelect.ms_Auto);
            subActions.Columns.AddEditText(Matrix.MultipleActions.SubActions.Columns.Hash, "#", 25, false, true, "@BOY_85_ACTION_L01", "LineId");
            subActions.Columns.AddLinkedButton(Matrix.MultipleActions.SubActions.Columns.Action, Translation.Action, 375, true, true, "@BOY_85_ACTION_L01", "U_BOY_SUBACTION");

            multipleActionsLabel.PlaceBelow(StaticText.Type, 10);
            subActions.PlaceRightTo(multipleActionsLabel);
            subActions.PlaceRelatedButtons(addSubAction, removeSubAction);
        }

        /// <summary>
        /// The print pane holds the printer name with a browse button, the number of copies, the
        /// use-printer-dialog flag, and a hint about the default printer.
        /// </summary>
        private static void DesignFormPrintItems(B1Form f)
        {
            //Statics:
            B1StaticText printerLabel = f.StaticTexts.AddToPane(Panelevel.PrintReport, StaticText.PrintReport.Printer,
                SboTranslation.Printer, 100);
            B1StaticText numberOfCopiesLabel = f.StaticTexts.AddToPane(Panelevel.PrintReport, StaticText.PrintReport.NumberOfCopies,
                SboTranslation.NumberOfCopies, 100);

            B1StaticText defaultPrinterHint = f.StaticTexts.AddToPane(Panelevel.PrintReport, StaticText.PrintReport.DefaultPrinterTip, Translation.TipIfNoPrinterIsSelectedTheDefaultPrinterWillBeUsed, 400);

            defaultPrinterHint.ForeColorEx = Color.Maroon;

            //Edit Text:
            B1EditText printer = f.EditTexts.AddToPane(Panelevel.PrintReport, EditText.PrintReport.Printer,
               SboTranslation.Printer, "@BOY_85_ACTION",
               "U_BOY_PRINT_NAME", 474);

            B1EditText numberOfCopies = f.EditTexts.AddToPane(Panelevel.PrintReport, EditText.PrintReport.NumberOfCopies,
           SboTranslation.NumberOfCopies, "@BOY_85_ACTION",
           "U_BOY_PRINT_COPIES", 500);

            B1Button browsePrinter = f.Buttons.AddToPane(Panelevel.PrintReport, Button.PrintReport.BrowsePrinter, "...", 25, 14);

            B1CheckBox usePrinterDialog = f.CheckBoxes.AddToPane(Panelevel.PrintReport, CheckBox.Print.UsePrinterDialog, Translation.UsePrinterDialog, "@BOY_85_ACTION", "U_BOY_PRINT_DIALOG", 300);

            // Every type pane starts 10 units below the type label, so the panes overlap at the
            // same place and only the active one is shown.
            printerLabel.PlaceBelow(StaticText.Type, 10);
            printer.PlaceRightTo(printerLabel);
            browsePrinter.PlaceRightTo(printer, 1);
            defaultPrinterHint.PlaceBelow(printer);
            numberOfCopiesLabel.PlaceBelow(printerLabel, 20);
            numberOfCopies.PlaceRightTo(numberOfCopiesLabel);
            usePrinterDialog.PlaceBelow(numberOfCopies, 2);
        }

        /// <summary>
        /// The save pane holds the file type, the file template with a help button, and the
        /// open-after-generation flag.
        /// </summary>
        private static void DesignFormSaveItems(B1Form f)
        {
            //Static
            B1StaticText fileTypeLabel = f.StaticTexts.AddToPane(Panelevel.SaveReport, StaticText.Save.FileType, Translation.FileType, 100);
            B1StaticText fileLabel = f.StaticTexts.AddToPane(Panelevel.SaveReport, StaticText.Save.FileTemplate, Translation.FileTemplate, 100);

            //Edit Text
            B1EditText fileTemplate = f.EditTexts.AddToPane(Panelevel.SaveReport, EditText.Save.FileTemplate, Translation.FileTemplate,
                "@BOY_85_ACTION", "U_BOY_SAVE_FILE", 500);

            //Combo Box
            B1ComboBox fileType = f.ComboBoxes.AddToPane(Panelevel.SaveReport, ComboBox.Save.FileType, true, "@BOY_85_ACTION",
                "U_BOY_SAVE_TYPE", 500);

            //Checkbox
            B1CheckBox openFileAfterGeneration = f.CheckBoxes.AddToPane(Panelevel.SaveReport, CheckBox.Save.OpenFileAfterGeneration, Translation.OpenFileAfterGeneration, "@BOY_85_ACTION",
                "U_BOY_SAVE_OPEN", 250);

            fileTypeLabel.PlaceBelow(StaticText.Type, 10);
            f.PlaceItems(2, true, fileTypeLabel, fileType, fileLabel, fileTemplate);
            openFileAfterGeneration.PlaceBelow(fileTemplate);

            f.Buttons.AddHelpButtonToPane(Panelevel.SaveReport, EditText.Save.FileTemplate);
        }

        /// <summary>
        /// The SQL pane is a single 500 by 315 text area bound to U_BOY_PRINT_SQL.
        /// </summary>
        private static void DesignFormSqlActionItems(B1Form f)
        {
            //Static
            B1StaticText sql = f.StaticTexts.AddToPane(Panelevel.SqlAction, StaticText.SqlAction.Sql, SboTranslation.Sql, 100);

            //EditTexts
            B1EditText sqlAction = f.EditTexts.AddTextAreaToPane(Panelevel.SqlAction, EditText.SqlAction.Sql, SboTranslation.SelectAll, "@BOY_85_ACTION",
                "U_BOY_PRINT_SQL", 500, 315, true);

            sql.PlaceBelow(StaticText.Type, 10);
            sqlAction.PlaceRightTo(sql);
        }

        /// <summary>
        /// Builds the email pane: subject, body with format combo and editor button, attachment
        /// template and type, recipient matrix, client and server delivery groups with their
        /// configuration combos, grouping options and translation tips.
        /// </summary>
        private static void DesignFormEmailItems(B1Form f)
        {
            //Static
            B1StaticText attachmentLabel = f.StaticTexts.AddToPane(Panelevel.EmailReport, StaticText.Email.AttachmentTemplate, Translation.AttachmentTemplate, 100);
            B1StaticText attachemntTypeLabel = f.StaticTexts.AddToPane(Panelevel.EmailReport, StaticText.Email.AttachmentType, Translation.AttachmentType, 80);
            B1StaticText bodyLabel = f.StaticTexts.AddToPane(Panelevel.EmailReport, StaticText.Email.Body, Translation.Body, 100);
            B1StaticText clientMessageSendingMethodLabel = f.StaticTexts.AddToPane(Panelevel.EmailReport, StaticText.Email.ClientDeliveryMethod, Translation.ClientDeliveryMethod, 120);
            B1StaticText serverMessageSendingMethodLabel = f.StaticTexts.AddToPane(Panelevel.EmailReport, StaticText.Email.ServerDeliveryMethod, Translation.ServerDeliveryMethod, 120);
            B1StaticText recipientsLabel = f.StaticTexts.AddToPane(Panelevel.EmailReport, StaticText.Email.Recipients, Translation.Recipients, 100);
            B1StaticText subjectLabel = f.StaticTexts.AddToPane(Panelevel.EmailReport, StaticText.Email.Subject, Translation.Subject, 100);
            B1StaticText tip1 = f.StaticTexts.AddToPane(Panelevel.EmailReport, StaticText.Email.TranslationTip, Translation.TipIfMultiLanguageSupportIsActivateItIsPossibleToTranslate, 335);
            B1StaticText tip2 = f.StaticTexts.AddToPane(Panelevel.EmailReport, StaticText.Email.TranslationTip2, Translation.SubjectBodyAndAttachmentByPressingTheSmallGlobeInTheField, 335);

            //Colors
            tip1.ForeColorEx = Color.Maroon;
            tip2.ForeColorEx = Color.Maroon;

            //Edit Text:
            B1EditText attachmentTemplate = f.EditTexts.AddToPane(Panelevel.EmailReport, EditText.Email.AttachmentTemplate, Translation.AttachmentTemplate,
                "@BOY_85_ACTION", "U_BOY_MAIL_ATTFILE", 180);

            B1EditText messageBody = f.EditTexts.AddTextAreaToPane(Panelevel.EmailReport, EditText.Email.Body, Translation.Body,
                "@BOY_85_ACTION", "U_BOY_MAIL_BODY", 500, 100, true);

            B1EditText messageSubject = f.EditTexts.AddToPane(Panelevel.EmailReport, EditText.Email.Subject, Translation.Subject,
                "@BOY_85_ACTION", "U_BOY_MAIL_SUBJECT", 500);


            // Bound to U_BOY_MAIL_ADDATT but moved off screen. Its semicolon-separated list is
            // shown only as a count in the attachments button caption.
            B1EditText additionalAllattachments = f.EditTexts.AddToPane(Panelevel.EmailReport, EditText.Email.AdditionalAttachments, string.Empty,
                "@BOY_85_ACTION", "U_BOY_MAIL_ADDATT", 380);

            //Combo Box
            B1ComboBox attachmentType = f.ComboBoxes.AddToPane(Panelevel.EmailReport, ComboBox.Email.AttachmentType, true, "@BOY_85_ACTION",
                "U_BOY_MAIL_ATTTYPE", 90);

            B1ComboBox clientSelectedSmtp = f.ComboBoxes.AddToPane(Panelevel.EmailReport, ComboBox.Email.ClientSmtpConfig, true, "@BOY_85_ACTION",
                "U_BOY_SMTP_CONFIG", 110);

            B1ComboBox serverSelectedSmtp = f.ComboBoxes.AddToPane(Panelevel.EmailReport, ComboBox.Email.ServerSmtpConfig, true, "@BOY_85_ACTION",
                "U_BOY_SMTP_CONFIGS", 110);

            B1ComboBox bodyFormat = f.ComboBoxes.AddToPane(Panelevel.EmailReport, ComboBox.Email.BodyFormat, true, "@BOY_85_ACTION",
                "U_BOY_MAIL_BODYFOR", 55);

            B1ComboBox groupType = f.ComboBoxes.AddToPane(Panelevel.EmailReport, ComboBox.Email.GroupType, true, "@BOY_85_ACTION",
                "U_BOY_MAIL_GROUPTYPE", 175);

            B1ComboBox clientSelectedExchange = f.ComboBoxes.AddToPane(Panelevel.EmailReport,
                ComboBox.Email.ClientExchangeConfig, true, "@BOY_85_ACTION",
                "U_BOY_EXCH_CONFIG", 110);

            B1ComboBox serverSelectedExchange = f.ComboBoxes.AddToPane(Panelevel.EmailReport,
               ComboBox.Email.ServerExchangeConfig, true, "@BOY_85_ACTION",
               "U_BOY_EXCG_CONFIG", 110);

            //B1CheckBox
            B1CheckBox groupEmails = f.CheckBoxes.AddToPane(Panelevel.EmailReport, CheckBox.Email.GroupEmails, Translation.GroupEmails, "@BOY_85_ACTION",
                "U_BOY_MAIL_GROUP", 100);

            B1CheckBox clientUseOutlookDraft = f.CheckBoxes.AddToPane(Panelevel.EmailReport, CheckBox.Email.ClientOutlookDraft, Translation.Outlook + ": " + Translation.SaveAsDraft,
                "@BOY_85_ACTION", "U_BOY_MAIL_ODRAFT", 130);

            B1CheckBox serverUseOutlookDraft = f.CheckBoxes.AddToPane(Panelevel.EmailReport, CheckBox.Email.ServerOutlookDraft, Translation.Outlook + ": " + Translation.SaveAsDraft,
                "@BOY_85_ACTION", "U_BOY_MAIL_ODRAFTS", 130);

            B1CheckBox clientUseExchangeDraft = f.CheckBoxes.AddToPane(Panelevel.EmailReport, CheckBox.Email.ClientExchangeDraft, Translation.Exchange + ": " + Translation.SaveAsDraft,
                "@BOY_85_ACTION", "U_" + Tables.ReportAction.Fields.Email.ExchangeDraft, 130);

            B1CheckBox serverUseExchangeDraft = f.CheckBoxes.AddToPane(Panelevel.EmailReport, CheckBox.Email.ExchangeDraftServer, Translation.Exchange + ": " + Translation.SaveAsDraft,
                "@BOY_85_ACTION", "U_" + Tables.ReportAction.Fields.Email.ExchangeDraftServer, 130);

            //R1
            B1OptionBtn clientUseOutlookRadio = f.OptionBtns.AddToPane(Panelevel.EmailReport, RadioButton.Email.ClientOutlook,
                Translation.Outlook, "@BOY_85_ACTION",
                "U_BOY_MAIL_DELI", string.Empty);

            // Passing ClientOutlook as the last argument joins the SMTP and Exchange buttons into
            // the Outlook button's group on the same field.
            B1OptionBtn clientUseSmtpRadio = f.OptionBtns.AddToPane(Panelevel.EmailReport, RadioButton.Email.ClientSmtp,
                Translation.Smtp, "@BOY_85_ACTION",
                "U_BOY_MAIL_DELI", RadioButton.Email.ClientOutlook);

            B1OptionBtn clientUseExchangeRadio = f.OptionBtns.AddToPane(Panelevel.EmailReport, RadioButton.Email.ClientExchange,
                Translation.Exchange, "@BOY_85_ACTION",
                "U_BOY_MAIL_DELI", RadioButton.Email.ClientOutlook);

            clientUseOutlookRadio.ValOff = Guid.NewGuid().ToString();
            clientUseOutlookRadio.ValOn = Guid.NewGuid().ToString();
            clientUseSmtpRadio.ValOff = Guid.NewGuid().ToString();
            clientUseSmtpRadio.ValOn = Guid.NewGuid().ToString();
            clientUseExchangeRadio.ValOff = Guid.NewGuid().ToString();
            clientUseExchangeRadio.ValOn = Guid.NewGuid().ToString();


            clientUseOutlookRadio.ValOff = Convert.ToInt32(EmailDeliveryMethod.Smtp).ToString();
            // The ValOn values are what U_BOY_MAIL_DELI stores for each choice: the integer of
            // EmailDeliveryMethod.Outlook, Smtp or Exchange. ValidateFormEmailReport reads the
            // selected button, not the stored number.
            clientUseOutlookRadio.ValOn = Convert.ToInt32(EmailDeliveryMethod.Outlook).ToString();

            clientUseSmtpRadio.ValOff = Convert.ToInt32(EmailDeliveryMethod.Outlook).ToString();
            clientUseSmtpRadio.ValOn = Convert.ToInt32(EmailDeliveryMethod.Smtp).ToString();

            clientUseExchangeRadio.ValOff = Convert.ToInt32(EmailDeliveryMethod.Smtp).ToString();
            clientUseExchangeRadio.ValOn = Convert.ToInt32(EmailDeliveryMethod.Exchange).ToString();

            clientUseSmtpRadio.Width = 60;
            clientUseOutlookRadio.Width = 60;
            clientUseExchangeRadio.Width = 65;

            //r2
            B1OptionBtn serverUseOutlookRadio = f.OptionBtns.AddToPane(Panelevel.EmailReport, RadioButton.Email.ServerOutlook,
                Translation.Outlook, "@BOY_85_ACTION",
                "U_BOY_MAIL_DELIS", string.Empty);

            B1OptionBtn serverUseSmtpRadio = f.OptionBtns.AddToPane(Panelevel.EmailReport, RadioButton.Email.ServerSmtp,
                Translation.Smtp, "@BOY_85_ACTION",
                "U_BOY_MAIL_DELIS", RadioButton.Email.ServerOutlook);

            B1OptionBtn serverUseExchangeRadio = f.OptionBtns.AddToPane(Panelevel.EmailReport, RadioButton.Email.ServerExchange,
                Translation.Exchange, "@BOY_85_ACTION",
                "U_BOY_MAIL_DELIS", RadioButton.Email.ServerOutlook);

            serverUseOutlookRadio.ValOff = Guid.NewGuid().ToString();
            serverUseOutlookRadio.ValOn = Guid.NewGuid().ToString();
            serverUseSmtpRadio.ValOff = Guid.NewGuid().ToString();
            serverUseSmtpRadio.ValOn = Guid.NewGuid().ToString();
            serverUseExchangeRadio.ValOff = Guid.NewGuid().ToString();
            serverUseExchangeRadio.ValOn = Guid.NewGuid().ToString();


            serverUseOutlookRadio.ValOff = Convert.ToInt32(EmailDeliveryMethod.Smtp).ToString();
            // The server group stores the same EmailDeliveryMethod integers, but in
            // U_BOY_MAIL_DELIS.
            serverUseOutlookRadio.ValOn = Convert.ToInt32(EmailDeliveryMethod.Outlook).ToString();

            serverUseSmtpRadio.ValOff = Convert.ToInt32(EmailDeliveryMethod.Outlook).ToString();
            serverUseSmtpRadio.ValOn = Convert.ToInt32(EmailDeliveryMethod.Smtp).ToString();

            serverUseExchangeRadio.ValOff = Convert.ToInt32(EmailDeliveryMethod.Smtp).ToString();
            serverUseExchangeRadio.ValOn = Convert.ToInt32(EmailDeliveryMethod.Exchange).ToString();

            serverUseSmtpRadio.Width = 60;
            serverUseOutlookRadio.Width = 60;
            serverUseExchangeRadio.Width = 65;

            //Buttons:
            B1Button addRecipient = f.Buttons.AddToPane(Panelevel.EmailReport, Button.Email.AddRecipient, SboTranslation.Add);
            B1Button removeRecipient = f.Buttons.AddToPane(Panelevel.EmailReport, Button.Email.RemoveRecipient, SboTranslation.Remove);

            B1Button addAdditionalAttachments = f.Buttons.AddToPane(Panelevel.EmailReport, Button.Email.AdditionalAttachments, "0 " + Translation.AdditionalAttachments, 125);

            B1Button addEditor = f.Buttons.AddToPane(Panelevel.EmailReport, Button.Email.Editor, Translation.Editor, 55);

            //Matrix            
            B1Matrix recipients = f.Matrixes.AddToPane(Panelevel.EmailReport, Matrix.Email.Recipients.Uid, 420, 100, BoMatrixSelect.ms_Auto);
            // The recipient matrix is bound to @BOY_85_ACTION_L03. Its EmailToUse combo values are
            // RecipientEmailType integers, and only Direct and BpEmailCategory require an extra
            // column in validation.
            recipients.Columns.AddEditText(Matrix.Email.Recipients.Colums.Hash, "#", 25, false, true, "@BOY_85_ACTION_L03", "LineId");
            B1Column emailToCcBcc = recipients.Columns.AddComboBox(Matrix.Email.Recipients.Colums.ToCcBcc, Translation.EmailToCcBcc, 75, true, true,
                    "@BOY_85_ACTION_L03", "U_BOY_TO_CC_BCC");
            emailToCcBcc.SetValidValues(new Dictionary<string, string>
            {
                {Convert.ToInt32(RecipientType.To).ToString(), Translation.EmailTo},
                {Convert.ToInt32(RecipientType.Cc).ToString(), Translation.EmailCc},
                {Convert.ToInt32(RecipientType.Bcc).ToString(), Translation.EmailBcc}
            });

            B1Column emailEmailToUse = recipients.Columns.AddComboBox(Matrix.Email.Recipients.Colums.EmailToUse, Translation.EmailToUse, 150, true, true,
                    "@BOY_85_ACTION_L03", "U_BOY_EMAILTYPE");

            emailEmailToUse.SetValidValues(new Dictionary<string, string>
            {
                {Convert.ToInt32(RecipientEmailType.BpDefaultContactPerson).ToString(), Translation.BpDefaultContactPerson},
                {Convert.ToInt32(RecipientEmailType.BpHeader).ToString(), Translation.BpHeader},
                {Convert.ToInt32(RecipientEmailType.SelectedContactPerson).ToString(), Translation.SelectedContactPerson},
                {Convert.ToInt32(RecipientEmailType.BpEmailCategory).ToString(), Translation.EmailCategory},
                {Convert.ToInt32(RecipientEmailType.BpConsolidateHeader).ToString(), Translation.ConsolidationBpHeader},
                {Convert.ToInt32(RecipientEmailType.BpConsolidateDeaultContactPerson).ToString(), Translation.ConsolidationBpDefaultContactperson},
                {Convert.ToInt32(RecipientEmailType.BpConsolidateEmailCategory).ToString(), Translation.ConsolidationBpEmailCategory},
                {Convert.ToInt32(RecipientEmailType.BpConsolidateHeaderWithFallBack).ToString(), Translation.ConsolidationBpHeader + " (" + Translation.WithFallback + ")"},
                {Convert.ToInt32(RecipientEmailType.BpConsolidateDeaultContactPersonWithFallBack).ToString(), Translation.ConsolidationBpDefaultContactperson + " (" + Translation.WithFallback + ")"},
                {Convert.ToInt32(RecipientEmailType.BpConsolidateEmailCategoryWithFallBack).ToString(), Translation.ConsolidationBpEmailCategory + " (" + Translation.WithFallback + ")"},
                {Convert.ToInt32(RecipientEmailType.Direct).ToString(), Translation.DirectEmail},
            });

            recipients.Columns.AddEditText(Matrix.Email.Recipients.Colums.DirectEmail, Translation.DirectEmail, 75, true, true,
                    "@BOY_85_ACTION_L03", "U_BOY_DIRECTMAILEX");

            recipients.Columns.AddComboBox(Matrix.Email.Recipients.Colums.EmailCategory, Translation.EmailCategory, 77, true, true,
                   "@BOY_85_ACTION_L03", "U_BOY_EMAILCAT");

            B1Button clientSmptConfigurations = f.Buttons.AddToPane(Panelevel.EmailReport, Button.Email.ClientManageSmtp, "..", 14, 14);
            B1Button serverSmptConfigurations = f.Buttons.AddToPane(Panelevel.EmailReport, Button.Email.ServerManageSmtp, "..", 14, 14);
            B1Button clientExchangeConfigurations = f.Buttons.AddToPane(Panelevel.EmailReport, Button.Email.ClientManageExchange, "..", 14, 14);
            B1Button serverExchangeConfigurations = f.Buttons.AddToPane(Panelevel.EmailReport, Button.Email.ServerManageExchange, "..", 14, 14);

            //Rectangles:
            B1Rectangle recipientRectangle = f.Rectangles.AddToPane(Panelevel.EmailReport, Rectangles.Email.Client, 220, 70);
            B1Rectangle recipientRectangle2 = f.Rectangles.AddToPane(Panelevel.EmailReport, Rectangles.Email.Server, 220, 70);
            //Placements

            additionalAllattachments.MoveOffScreen();

            subjectLabel.PlaceBelow(StaticText.Type, 10);
            f.PlaceItems(2, true, subjectLabel, messageSubject, bodyLabel, messageBody);
            bodyFormat.PlaceLeftTo(messageBody,1);
            // The attachment row is offset by the body area's height minus 13, so it starts below
            // the multi-line body field and not below its label.
            attachmentLabel.PlaceBelow(bodyLabel, messageBody.Height - 13);
            attachmentTemplate.PlaceRightTo(attachmentLabel);
            attachemntTypeLabel.PlaceRightTo(attachmentTemplate, 5);
            attachmentType.PlaceRightTo(attachemntTypeLabel);
            addAdditionalAttachments.PlaceRightTo(attachmentType,5);
            recipientsLabel.PlaceBelow(attachmentLabel, 10);
            recipients.PlaceRightTo(recipientsLabel);
            recipients.PlaceRelatedButtons(addRecipient, removeRecipient);
            clientMessageSendingMethodLabel.PlaceBelow(recipients, 0);
            clientUseOutlookRadio.PlaceBelow(clientMessageSendingMethodLabel, 5);
            clientUseOutlookRadio.Move(3, 0);
            clientUseOutlookDraft.PlaceRightTo(clientUseOutlookRadio);
            clientUseSmtpRadio.PlaceBelow(clientUseOutlookRadio);
            clientSelectedSmtp.PlaceRightTo(clientUseSmtpRadio);
            clientSmptConfigurations.PlaceRightTo(clientSelectedSmtp, 1);
            clientUseExchangeRadio.PlaceBelow(clientUseSmtpRadio);
            clientSelectedExchange.PlaceRightTo(clientUseExchangeRadio, 10);
            clientExchangeConfigurations.PlaceRightTo(clientSelectedExchange, 1);
            clientUseExchangeDraft.PlaceBelow(clientSelectedExchange);
            // Each rectangle frames one delivery group. It is placed just under the group label
            // and shifted one unit left to surround the option buttons.
            recipientRectangle.PlaceBelow(clientMessageSendingMethodLabel, 0);
            recipientRectangle.Left += -1;

            serverMessageSendingMethodLabel.PlaceRightTo(clientMessageSendingMethodLabel, 115);

            serverUseSmtpRadio.PlaceBelow(serverMessageSendingMethodLabel, 5);
            serverUseSmtpRadio.Move(3, 0);
            serverSelectedSmtp.PlaceRightTo(serverUseSmtpRadio);
            serverSmptConfigurations.PlaceRightTo(serverSelectedSmtp, 1);
            serverUseExchangeRadio.PlaceBelow(serverUseSmtpRadio);
            serverSelectedExchange.PlaceRightTo(serverUseExchangeRadio, 10);
            serverExchangeConfigurations.PlaceRightTo(serverSelectedExchange, 1);
            serverUseExchangeDraft.PlaceBelow(serverSelectedExchange);

            recipientRectangle2.PlaceBelow(serverMessageSendingMethodLabel, 0);
            recipientRectangle2.Left += -1;

            // The editor button starts off screen. EventItem and ChangePanelevel move it under the
            // body format combo only for value "2".
            addEditor.MoveOffScreen();


            // The group-emails check box sits 5 units above item 1 and is linked to the group type
            // combo placed to its right.
            groupEmails.PlaceAboveEx("1", 5);
            groupEmails.LinkTo(groupType);
            groupType.PlaceRightTo(groupEmails);

            tip1.PlaceRightTo("2");
            tip1.Move(0, -5);
            tip2.PlaceBelow(tip1, 0);

            // The server Outlook button and its draft box are moved off screen, so the server
            // group shows only SMTP and Exchange.
            serverUseOutlookRadio.MoveOffScreen();
            serverUseOutlookDraft.MoveOffScreen();
            
            f.Buttons.AddHelpButtonToPane(Panelevel.EmailReport, EditText.Email.AttachmentTemplate);
            f.Buttons.AddHelpButtonToPane(Panelevel.EmailReport, ComboBox.Email.GroupType, false);
        }

        /// <summary>
        /// The show pane holds only the viewer type combo, bound to U_BOY_SHOW_VIEWER.
        /// </summary>
        private static void DesignFormShowItems(B1Form f)
        {
            //Static:
            B1StaticText viewerLabel = f.StaticTexts.AddToPane(Panelevel.ShowReport, StaticText.ShowReport.ViewerType, Translation.ViewerType, 100);

            //Combo Box
            B1ComboBox viewerType = f.ComboBoxes.AddToPane(Panelevel.ShowReport, ComboBox.Show.ViewerType, true, "@BOY_85_ACTION",
                "U_BOY_SHOW_VIEWER", 500);

            viewerLabel.PlaceBelow(StaticText.Type, 10);
            viewerType.PlaceRightTo(viewerLabel);
        }


        private static void AddLine(B1ItemEvent pVal, B1Matrix matrix, B1DBDatasource datasource, string columnToFocus)
        {
            // Adds a row to the matrix and its datasource, and focuses columnToFocus when one is
            // given.
            matrix.Data.Add(pVal, datasource, true, columnToFocus);
        }

        /// <summary>
        /// Removes the selected row only after the user confirms. If no row is selected,
        /// NoLineSelected is reported.
        /// </summary>
        private static void RemoveLine(B1ItemEvent pVal, B1Matrix matrix, B1DBDatasource datasource)
        {
            bool executeAction = Notification.Prompt(SboTranslation.AreYouSureYouWantToDeleteTheSelectedLine);

            if (executeAction)
            {
                matrix.Data.RemoveSelected(pVal, datasource, true, SboTranslation.NoLineSelected);
            }
        }

        /// <summary>
        /// Asks AutoCodeController for the next code with prefix "RA-" for table BOY_85_ACTION. The
        /// code is stored both in the code field and in AddTargetReportAction, which is what gets
        /// sent back to an opener form.
        /// </summary>
        private static void SetNewAutoCode(B1Form eventForm)
        {
            string newAutoKey = AutoCodeController.SuggestNextConfigurationCode("RA-",
                "BOY_85_ACTION");

            eventForm.UserDatasources[UserDatasources.AddTargetReportAction].ValueAsString = newAutoKey;
            eventForm.EditTexts[EditText.Code].SetDatasourceValue(newAutoKey);
        }

        /// <summary>
        /// Writes the new action's code into the form that requested it, then closes this form.
        /// </summary>
        private static void SendNewlyCreatedToWindowThatOpenedConfiguration(B1ItemEvent pVal, B1Form eventForm, string addTargetItemUid, string addTargetFormUid)
        {
            string addTargetColUid = eventForm.UserDatasources[UserDatasources.AddTargetColUid].ValueAsString;
            int addTargetRow = eventForm.UserDatasources[UserDatasources.AddTargetRow].ValueAsInteger;
            string reportActionId = eventForm.UserDatasources[UserDatasources.AddTargetReportAction].ValueAsString;
            string copyOfReportActionId = reportActionId;

            try
            {
                B1Form addTargetForm = B1Form.GetForm(addTargetFormUid);

                // An empty column UID means the target is an edit text on the opener form.
                // Otherwise the target item's type picks grid or matrix, and any other item type
                // gets no value but the form still closes.
                if (addTargetColUid == string.Empty)
                {
                    addTargetForm.EditTexts[addTargetItemUid].ValueAsString = copyOfReportActionId;
                }
                else
                {
                    switch (addTargetForm.Items[addTargetItemUid].Type)
                    {
                        case BoFormItemTypes.it_GRID:
                            addTargetForm.Grids[addTargetItemUid].DataTable.SetValue(addTargetColUid, addTargetRow, copyOfReportActionId);
                            break;
                        case BoFormItemTypes.it_MATRIX:
                            addTargetForm.Matrixes[addTargetItemUid].Columns[addTargetColUid].SetValue(addTargetRow, copyOfReportActionId);
                            break;
                    }
                }

                eventForm.Close();
            }
            catch
            {
                // Any exception keeps this form open. In add mode a fresh code is suggested, so
                // the next add does not reuse the code just saved.
                if (pVal.IsFormModeAdd)
                {
                    SetNewAutoCode(eventForm);
                }
            }
        }

        /// <summary>
        /// Refreshes both SMTP combos after the configurations change.
        /// </summary>
        public static void UpdateSmtpData(B1Form eventForm)
        {
            UpdateSmtp(eventForm, eventForm.ComboBoxes[ComboBox.Email.ClientSmtpConfig]);
            UpdateSmtp(eventForm, eventForm.ComboBoxes[ComboBox.Email.ServerSmtpConfig]);
        }

        private static void UpdateSmtp(B1Form eventForm, B1ComboBox comboBox)
        {
            // Reloads the combo's valid values and then tries to reselect the old code. If
            // SelectByValue throws, for example because the old code is no longer in the list, the
            // bound value is cleared.
            string oldSmtpId = comboBox.GetDataSourceValueAsString();
            comboBox.Clear();
            comboBox.SetValidValues(SmtpConfigurationController.GetStmpConfigurationsAsValidValues());

            try
            {
                comboBox.SelectByValue(oldSmtpId);
                eventForm.Update();
            }
            catch
            {
                comboBox.SetDatasourceValue(string.Empty);
            }
        }

        /// <summary>
        /// Refreshes both Exchange combos in the same way as UpdateSmtpData.
        /// </summary>
        public static void UpdateExchangeData(B1Form eventForm)
        {
            UpdateExchange(eventForm, eventForm.ComboBoxes[ComboBox.Email.ClientExchangeConfig]);
            UpdateExchange(eventForm, eventForm.ComboBoxes[ComboBox.Email.ServerExchangeConfig]);
        }

        private static void UpdateExchange(B1Form eventForm, B1ComboBox comboBox)
        {
            string oldExchangeId = comboBox.GetDataSourceValueAsString();
            comboBox.Clear();
            comboBox.SetValidValues(ExchangeConfigurationController.GetExchangeConfigurationsAsValidValues());

            try
            {
                comboBox.SelectByValue(oldExchangeId);
                eventForm.Update();
            }
            catch
            {
                comboBox.SetDatasourceValue(string.Empty);
            }
        }

        /// <summary>
        /// Stores a new attachment list and recounts the button caption. An OK-mode form switches
        /// to update mode, so the change can be saved.
        /// </summary>
        public static void UpdateAdditionalAttachments(B1Form eventForm, string additionalAttachmetns)
        {
            eventForm.EditTexts[EditText.Email.AdditionalAttachments].SetDatasourceValue(additionalAttachmetns);
            SetAdditionalAttachmentText(eventForm);
            if (eventForm.Mode == BoFormMode.fm_OK_MODE)
            {
                eventForm.SwitchToUpdate();
            }
        }

        /// <summary>
        /// Opens the HTML editor in its own thread over this form, 5 units right and 65 down from
        /// the form's desktop position and 5 units taller than the form. Failures go to
        /// Addon.ShowError instead of propagating.
        /// </summary>
        private static void ShowEditor(B1Form eventForm, string item)
        {
            try
            {
                // Increments the shared counter of editor openings before the editor opens, so the
                // count includes attempts that then fail.
                Shared.Module.HtmlEditorOpenCount++;
                var initialValue = eventForm.EditTexts[item].ValueAsString;
                var left = Connection.SboApplication.Desktop.Left + eventForm.Left + 5;
                var top = Connection.SboApplication.Desktop.Top + eventForm.Top + 65;
                var width = eventForm.Width;
                var height = eventForm.Height + 5;
                Elderix.HtmlEditor.OpenEditor.OpenEditorInThread(initialValue, eventForm.UniqueID, item, left, top, width, height);
            }
            catch (Exception e)
            {
                Addon.ShowError(e);
            }
        }
    }
}
