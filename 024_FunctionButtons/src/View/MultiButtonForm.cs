/*
 * Builds and runs the SAP Business One form for editing a multi-button configuration: a code, a
 * description and a matrix of lines, each with a caption, a function type taken from FunctionTypes
 * and, for the universal-function type, a universal-function code. OpenForm designs the form or
 * loads it from XML, then either finds an existing configuration by code or starts a new one in
 * add mode, keeping the parent form, item, column and row in user data sources. EventItem routes
 * validation, choose-from-list picks, adding and removing lines, and import and export. EventMenu
 * reacts to four menu ids by assigning a new code, asking before removal and duplicating the
 * current record. EventFormData refreshes MultiButtonController after each successful add, update
 * or delete. After a successful add that came from a parent, the new code is written back to the
 * parent and this form closes.
 */
using System;
using FunctionButtons.Constants;
using FunctionButtons.Control;
using FunctionButtons.LRF;
using FunctionButtons.Model;
using SBO;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using UniversalFunctions.View;
using SAPbouiCOM;
using System.IO;
using SBO.UI.Dialogs;

namespace FunctionButtons.View
{
    public class MultiButtonForm : ModuleFormAdapter
    {
	    /// <summary>
	    /// Form type and XML key: EventFormData and EventItem act only on events whose FormTypeEx
	    /// equals it, and DesignForm uses it to load or save the layout.
	    /// </summary>
	    public const string FormType = "BOY_99_MBC";
	    
        public MultiButtonForm(AddonData addonData)
            : base(addonData)
	    {

	    }
	    
        /// <summary>
        /// On a successful load the form enables menu 1287, which EventMenu handles as duplication,
        /// and renumbers the row headers. Any successful add, update or delete calls
        /// MultiButtonController.Refresh, and failed actions skip that call.
        /// </summary>
        public override void EventFormData(B1FormDataEvent pVal, B1Form eventForm)
        {
            base.EventFormData(pVal, eventForm);
            switch (pVal.FormTypeEx)
            {
                case FormType:
                    if (pVal.IsDataLoad() && pVal.ActionSuccess)
                    {
                        // Duplication is offered only once a stored record is shown; the 1281,
                        // 1282 and 1287 handlers in EventMenu switch it off again.
                        eventForm.EnableMenu("1287", true);
                        eventForm.Matrixes[MultiButtonForm.Matrix.Lines.Uid].UpdateRowHeaderNumbers(UpdateRowHeaderNumbersReasonForUpdate.Load);
                    }
                    else if (pVal.IsDataAdd() || pVal.IsDataUpdate() || pVal.IsDataDelete())
                    {
                        if (pVal.ActionSuccess)
                        {
                            MultiButtonController.Refresh();
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Opens an existing configuration: it passes null parents and row -1, so the private
        /// overload takes its find branch with this code.
        /// </summary>
        public static void OpenForm(string multiButtionCode)
        {
            OpenForm(null, null, null, -1, multiButtionCode);
        }

        /// <summary>
        /// Opens a blank configuration from another form. The parent location is stored so that a
        /// successful add can send the new code back to it.
        /// </summary>
        public static void OpenForm(string parentFormUid, string parentItem, string parentColum, int parentRow)
        {
            OpenForm(parentFormUid, parentItem, parentColum, parentRow, null);
        }

        /// <summary>
        /// A non-empty code puts the form in find mode, types the code and clicks button "1" to run
        /// the search. Otherwise the parent location goes into user data sources and the form
        /// enters add mode with a generated code. UnFreeze sits in finally, so the form is unfrozen
        /// even when a step throws.
        /// </summary>
        private static void OpenForm(string parentFormUid, string parentItem, string parentColum, int parentRow, string code)
        {
            B1Form form = DesignForm();
            try
            {
                form.Freeze();
                // The Code field stays editable in other modes but is locked while a loaded record
                // is shown in OK mode.
                form.EditTexts[MultiButtonForm.EditText.Code].SetEnabledStatus(BoAutoFormMode.afm_Ok, false);
                // The combo values are set on every open, after DesignForm, whether the layout
                // came from saved XML or was just built.
                AddFunctions(form);
                if (!string.IsNullOrEmpty(code))
                {
					form.SwitchToFind();
					form.EditTexts[EditText.Code].Value = code;
					form.Buttons["1"].Click();
                }
                else
                {
                    // These four values are read after a successful add by
                    // SendNewlyCreatedToWindowThatOpenedConfiguration.
                    form.UserDatasources[UserdataSource.ParentFormUid].ValueAsString = parentFormUid;
                    form.UserDatasources[UserdataSource.ParentItem].ValueAsString = parentItem;
                    form.UserDatasources[UserdataSource.ParentColum].ValueAsString = parentColum;
                    form.UserDatasources[UserdataSource.ParentRow].ValueAsInteger = parentRow;
                    form.SwitchToAdd();
	                SetNewCode(form);
                }
				// Focus lands on the description in both branches, because Code is already filled.
				form.EditTexts[EditText.Name].Focus();
            }
            finally
            {
                form.UnFreeze();
            }
        }

        /// <summary>
        /// Fills the Function combo column with 22 pairs, one per FunctionTypes code, each with a
        /// translated description. The combo is bound to U_BOY_TYPE, so the value stored for a line
        /// is the code, such as "036" for a universal function. A key repeated in the initializer
        /// would throw when the dictionary is built.
        /// </summary>
        private static void AddFunctions(B1Form f)
        {
            B1Column functionTypeColumn = f.Matrixes[MultiButtonForm.Matrix.Lines.Uid].Columns[MultiButtonForm.Matrix.Lines.Columns.Function];
            functionTypeColumn.ExpandType = BoExpandType.et_ValueDescription;
            var validValues = new System.Collections.Generic.Dictionary<string, string>
            {
                { FunctionTypes.Opportunity,SboTranslation.SalesOpportunity }
                ,{ FunctionTypes.Quotation, SboTranslation.Quotation }
                ,{ FunctionTypes.Order, SboTranslation.Order }
                ,{ FunctionTypes.Delivery, Translation.DeliveryOrGoodsReceiptPo }
                , { FunctionTypes.Return, SboTranslation.Return }
                ,{ FunctionTypes.Invoice, SboTranslation.Invoice }
                ,{ FunctionTypes.CreditNote, SboTranslation.CreditNote }
                ,{ FunctionTypes.Activity, SboTranslation.Activity }
                ,{ FunctionTypes.IncomingPayment, SboTranslation.IncomingPayment }
                ,{ FunctionTypes.OutgoingPayment, SboTranslation.OutgoingPayment }
                ,{ FunctionTypes.ServiceCall, SboTranslation.ServiceCall }
                ,{ FunctionTypes.PostingPeriods, Translation.PostingPeriods }
                ,{ FunctionTypes.Reconciliation, Translation.Reconciliation }
                ,{ FunctionTypes.GoodsReceipt, SboTranslation.GoodsReceipt }
                ,{ FunctionTypes.GoodsIssue, SboTranslation.GoodsIssue }
                ,{ FunctionTypes.InventoryTransfer, SboTranslation.InventoryTransfer }
                ,{ FunctionTypes.LastPrices, Translation.LastPricesReport }
                ,{ FunctionTypes.SpecialPrices,  Translation.SpecialPrices}
                , { FunctionTypes.DiscountGroups,  Translation.DiscountGroups}
                , { FunctionTypes.Aging,  Translation.Aging}
                ,{ FunctionTypes.UniversalFunction, Translation.UniversalFunction }
                ,{ FunctionTypes.DoNothing,  Translation.DoNothingB1ValidationSystem}
            };

            functionTypeColumn.SetValidValues(validValues);
        }

        /// <summary>
        /// Returns the layout saved as XML under FormType if one exists. Otherwise the layout is
        /// built here in code and saved with SaveToXML, so later opens load the saved XML instead.
        /// Because of this, edits to the building code show only where no saved layout exists yet.
        /// </summary>
        private static B1Form DesignForm()
        {
            B1Form f = B1Form.GetFromXml(FormType);
            if (f == null)
            {
                f = new B1Form(Translation.MultiButtonConfiguration, FormType, BoFormBorderStyle.fbs_Fixed, 600, 400, FormType, true);
				// AddTargetMb holds the code given in add mode, and the four Parent sources hold
				// where that code is sent back.
				f.UserDatasources.Add(UserdataSource.AddTargetMb, BoDataType.dt_SHORT_TEXT, 30);
				f.UserDatasources.Add(UserdataSource.ParentColum, BoDataType.dt_SHORT_TEXT, 20);
				f.UserDatasources.Add(UserdataSource.ParentFormUid, BoDataType.dt_SHORT_TEXT, 254);
				f.UserDatasources.Add(UserdataSource.ParentItem, BoDataType.dt_SHORT_TEXT, 20);
				f.UserDatasources.Add(UserdataSource.ParentRow, BoDataType.dt_LONG_NUMBER);
                // This list on object BOY_41_FUNCTIONS feeds the UniversalFunction column and is
                // matched by its uid in EventItem.
                f.ChooseFromLists.Add(ChooseFromList.UniversalFunction, "BOY_41_FUNCTIONS", false);

                B1StaticText codeStaticText = f.StaticTexts.Add(StaticText.Code, SboTranslation.Code);
                B1StaticText nameStaticText = f.StaticTexts.Add(StaticText.Name, SboTranslation.Name);
                B1EditText codeEditText = f.EditTexts.Add(EditText.Code, SboTranslation.Code, "@BOY_99_MBC", "Code");
                B1EditText nameEditText = f.EditTexts.Add(EditText.Name, SboTranslation.Description, "@BOY_99_MBC", "Name", 200);
                B1Matrix b = f.Matrixes.Add(MultiButtonForm.Matrix.Lines.Uid,488, 300, BoMatrixSelect.ms_Single);
                // The columns bind to @BOY_99_MBCL fields LineId, U_BOY_CAP, U_BOY_TYPE and
                // U_BOY_UF, which are the fields Validate reads row by row.
                b.Columns.AddEditText(MultiButtonForm.Matrix.Lines.Columns.Hash, "#", 25, false, true, "@BOY_99_MBCL", "LineId");
                b.Columns.AddEditText(MultiButtonForm.Matrix.Lines.Columns.Caption, FunctionButtons.LRF.Translation.Caption, 150, true, true, "@BOY_99_MBCL", "U_BOY_CAP");
                b.Columns.AddComboBox(MultiButtonForm.Matrix.Lines.Columns.Function, FunctionButtons.LRF.Translation.Function, 150, true, true, "@BOY_99_MBCL", "U_BOY_TYPE");
                B1Column universalFunction = b.Columns.AddLinkedButton(MultiButtonForm.Matrix.Lines.Columns.UniversalFunction, FunctionButtons.LRF.Translation.UniversalFunction, 145, true, true, "@BOY_99_MBCL", "U_BOY_UF", BoLinkedObject.lf_None);
                // The selected row's Code field is the value ChooseUniversalFunction reads from
                // the selection.
                universalFunction.SetChooseFromList(MultiButtonForm.ChooseFromList.UniversalFunction, "Code");
                B1Button addLinesButton = f.Buttons.Add(MultiButtonForm.Button.Add, SboTranslation.Add);
                B1Button removeLinesButton = f.Buttons.Add(MultiButtonForm.Button.Remove, SboTranslation.Remove);
                B1Button importButton = f.Buttons.Add(MultiButtonForm.Button.Import, SboTranslation.Import);
                B1Button exportButton = f.Buttons.AddBottomRight(MultiButtonForm.Button.Export, SboTranslation.Export);
                // Positions are relative: Code is anchored at 5,5, and the matrix, line buttons
                // and import/export buttons are placed from it and from each other.
                codeStaticText.Move(5, 5);
	            f.PlaceItems(4, true, codeStaticText, codeEditText, nameStaticText, nameEditText);
	            b.PlaceBelow(codeStaticText, 10);
                b.PlaceRelatedButtons(3, addLinesButton, removeLinesButton);
                importButton.PlaceLeftTo(exportButton);
                f.AddSupportForHebrewLanguage();
                // Browsing between records goes by the Code field.
                f.BrowseBy = MultiButtonForm.EditText.Code;
                f.SaveToXML();
            }
            return f;
        }

        /// <summary>
        /// Takes the Code of the first selected object and writes it, together with the
        /// UniversalFunction type, into the clicked row, so picking a function also sets that row's
        /// type. GetLineData copies the row into the data source before the change and SetLineData
        /// copies it back, so the row's other cells return unchanged. A form in OK mode is switched
        /// to update mode so the edit can be saved.
        /// </summary>
        private static void ChooseUniversalFunction(B1ItemEvent pVal, B1Form eventForm)
        {
            string universalFunctionCode = pVal.SelectedObjects.GetValueAsString("Code", 0);
            B1Matrix matrix = eventForm.Matrixes[pVal.ItemUID];
            matrix.GetLineData(pVal.Row);
            matrix.Columns[pVal.ColUID].SetDatasourceValue(universalFunctionCode);
            matrix.Columns[MultiButtonForm.Matrix.Lines.Columns.Function].SetDatasourceValue(FunctionTypes.UniversalFunction);
            matrix.SetLineData(pVal.Row);
            if (eventForm.Mode == BoFormMode.fm_OK_MODE)
            {
                eventForm.SwitchToUpdate();
            }
        }

        /// <summary>
        /// A code is assigned only when the Code data source is empty, so the many calls (on open,
        /// after an add, in Validate and from menus) leave an existing code alone. The value from
        /// GetNextCode(null) is also copied to AddTargetMb for the write-back to the parent.
        /// </summary>
        private static void SetNewCode(B1Form eventForm)
        {
            string code = eventForm.EditTexts[MultiButtonForm.EditText.Code].GetDataSourceValueAsString();
            if (code == string.Empty)
            {
                string newCode = MultiButtonController.GetNextCode(null);
                eventForm.EditTexts[MultiButtonForm.EditText.Code].SetDatasourceValue(newCode);
				eventForm.UserDatasources[MultiButtonForm.UserdataSource.AddTargetMb].ValueAsString = newCode;
            }
        }

        /// <summary>
        /// DisableMatrixColumnSelectEx runs for every form type, before the FormType check. Within
        /// this form the branches are tested in order and only the first match runs.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            pVal.DisableMatrixColumnSelectEx(MultiButtonForm.FormType, MultiButtonForm.Matrix.Lines.Uid,
                                             MultiButtonForm.Matrix.Lines.Columns.Hash);
			if (pVal.FormTypeEx == FormType)
			{
                // Validate runs before the OK button acts, and only in add or update mode; it can
                // cancel the save through BubbleEvent.
                if (pVal.IsItemPressed("1", EventState.BeforeAction) && (pVal.IsFormModeAdd || pVal.IsFormModeUpdate))
                {
                    Validate(pVal, eventForm);
                }
                else if (pVal.IsItemPressed("1", EventState.AfterSuccess))
                {
	                string parentItem = eventForm.UserDatasources[MultiButtonForm.UserdataSource.ParentItem].ValueAsString;
	                string parentFormUid = eventForm.UserDatasources[MultiButtonForm.UserdataSource.ParentFormUid].ValueAsString;
                    // In add mode with a known parent, the code is sent back and the form closes.
                    // Without a parent, the form stays open and SetNewCode fills the code again if
                    // it is empty, ready for the next entry.
                    if (!string.IsNullOrEmpty(parentItem) && !string.IsNullOrEmpty(parentFormUid) && pVal.IsFormModeAdd)
                    {
                        SendNewlyCreatedToWindowThatOpenedConfiguration(pVal, eventForm, parentItem, parentFormUid);
                    }
                    else if (pVal.IsFormModeAdd)
                    {
	                    SetNewCode(eventForm);
                    }
                }
                else if (pVal.IsChooseFromList(MultiButtonForm.Matrix.Lines.Uid, MultiButtonForm.Matrix.Lines.Columns.UniversalFunction, MultiButtonForm.ChooseFromList.UniversalFunction))
                {
                    ChooseUniversalFunction(pVal, eventForm);
                }
                else if (pVal.IsColumnLinkedButtonPressed(MultiButtonForm.Matrix.Lines.Uid, MultiButtonForm.Matrix.Lines.Columns.UniversalFunction))
                {
                    // The linked button opens ConfigurationForm on the universal-function code
                    // held in the clicked cell.
                    string code = eventForm.Matrixes[pVal.ItemUID].Columns[pVal.ColUID].GetValueAsString(pVal.Row);
                    ConfigurationForm.OpenForm(code);
                }
                else if (pVal.IsChooseFromList(MultiButtonForm.Matrix.Lines.Uid, MultiButtonForm.Matrix.Lines.Columns.UniversalFunction, MultiButtonForm.ChooseFromList.UniversalFunction, EventState.BeforeAction))
                {
                    // Before the list opens, ChooseFromListForm receives this form's UniqueID and
                    // the matrix, column and row the choice will go to.
                    ChooseFromListForm.ReadyForOpen(eventForm.UniqueID, AddTargetType.UniversalFunction, pVal.ItemUID, pVal.ColUID, pVal.Row);
                }
                else if (pVal.IsItemPressed(MultiButtonForm.Button.Add))
                {
                    AddLine(pVal, eventForm);
                }
                else if (pVal.IsItemPressed(MultiButtonForm.Button.Remove))
                {
                    RemoveLine(pVal, eventForm);
                }
                else if (pVal.IsItemPressed(MultiButtonForm.Button.Export))
                {
                    Export(eventForm);
                }
                else if (pVal.IsItemPressed(MultiButtonForm.Button.Import))
                {
                    Import(eventForm);
                }
			}
        }

        /// <summary>
        /// Asks whether to import one configuration or several. For one, the chosen XML file must
        /// pass IsMultiButtonConfiguration and is then loaded into the lines matrix; otherwise an
        /// error message names the expected file kind. Several opens the import panel of
        /// MultiButtonImportExportForm, and Cancel matches no case, so nothing happens.
        /// </summary>
        private static void Import(B1Form eventForm)
        {
            MessageBoxButton answer = Notification.Prompt(SboTranslation.ImportOneOrMultipleConfigurations, SboTranslation.One, SboTranslation.Multiple, SboTranslation.Cancel, MessageBoxButton.First);
            switch (answer)
            {
                case MessageBoxButton.First:
                    string file = OpenFileDialog.ChooseFile(CommonDialogFilterTypes.Xml);
                    if (!string.IsNullOrEmpty(file))
                    {
						// Menu 1282, which EventMenu handles, is activated first when the form is
						// not already in add mode.
						if (eventForm.Mode != BoFormMode.fm_ADD_MODE)
						{
							B1MenuItem.ActivateMenuItem("1282");
						}
						if (MultiButtonImportExportController.IsMultiButtonConfiguration(file))
                        {
                            MultiButtonImportExportController.Import(file, eventForm, MultiButtonForm.Matrix.Lines.Uid);
                        }
                        else
                        {
                            Notification.MessageBox(string.Format(SboTranslation.TheFileYouHaveSelectedIsNotValid, FunctionButtons.LRF.Translation.FunctionbuttonsConfiguration));
                        }
                    }
                    break;
                case MessageBoxButton.Second:
                    MultiButtonImportExportForm.OpenForm(MultiButtonImportExportForm.Panelevel.Import);
                    break;
            }
        }

        /// <summary>
        /// A record in OK or update mode can be exported alone or with others; in any other mode
        /// the multi export opens directly. The single-file name is "Code - Name" with every
        /// invalid file-name character replaced by '_'; for example, code MB1 with name A/B gives
        /// "MB1 - A_B".
        /// </summary>
        private static void Export(B1Form eventForm)
        {
            if (eventForm.Mode == BoFormMode.fm_OK_MODE || eventForm.Mode == BoFormMode.fm_UPDATE_MODE)
            {
                MessageBoxButton answer = Notification.Prompt(SboTranslation.ExportThisOrMultipleConfigurations, SboTranslation.This, SboTranslation.Multiple, SboTranslation.Cancel, MessageBoxButton.First);
                switch (answer)
                {
                    case MessageBoxButton.First:
                        string fileName = eventForm.EditTexts[MultiButtonForm.EditText.Code].ValueAsString + " - " + eventForm.EditTexts[MultiButtonForm.EditText.Name].ValueAsString;
                        foreach (char invalidFileNameChar in Path.GetInvalidFileNameChars())
                        {
                            fileName = fileName.Replace(invalidFileNameChar, '_');
                        }
                        var saveFileDialog = new System.Windows.Forms.SaveFileDialog
                                                 {
                                                     RestoreDirectory = true,
                                                     Filter = CommonDialogFunctions.GetFilter(CommonDialogFilterTypes.Xml),
                                                     FileName = fileName
                                                 };
                        string file = SaveFileDialog.ChooseFile(saveFileDialog);
                        if (!string.IsNullOrEmpty(file))
                        {
                            // The status bar reports success only when a file path was chosen;
                            // cancelling the dialog leaves the form as it was.
                            MultiButtonImportExportController.Export(eventForm, file);
                            Notification.StatusbarSuccess(SboTranslation.ExportComplete);
                        }
                        break;
                    case MessageBoxButton.Second:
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
        /// The controller is refreshed before the export panel opens.
        /// </summary>
        private static void ExportMultiple()
        {
            MultiButtonController.Refresh();
            MultiButtonImportExportForm.OpenForm(MultiButtonImportExportForm.Panelevel.Export);
        }

        /// <summary>
        /// In add mode a missing code is generated first and AddTargetMb is set to the code about
        /// to be saved. An empty Code or Name cancels the save with an error message, but the line
        /// checks still run.
        /// </summary>
        private static void Validate(B1ItemEvent pVal, B1Form eventForm)
        {
			if (pVal.IsFormModeAdd)
			{
				SetNewCode(eventForm);
				eventForm.UserDatasources[MultiButtonForm.UserdataSource.AddTargetMb].ValueAsString = eventForm.EditTexts[MultiButtonForm.EditText.Code].GetDataSourceValueAsString();
			}
			if (string.IsNullOrEmpty(eventForm.EditTexts[MultiButtonForm.EditText.Code].GetDataSourceValueAsString()) || string.IsNullOrEmpty(eventForm.EditTexts[MultiButtonForm.EditText.Name].GetDataSourceValueAsString()))
            {
                Notification.StatusbarError(FunctionButtons.LRF.Translation.CodeAndNameNeedToBeEntered);
                pVal.BubbleEvent = false;
            }
			B1Matrix matrix = eventForm.Matrixes[MultiButtonForm.Matrix.Lines.Uid];
		    // The matrix is flushed so that the @BOY_99_MBCL rows read below include edits not yet
		    // written to the data source.
		    matrix.FlushToDataSource();
			B1DBDatasource datasource = eventForm.DBDatasources["@BOY_99_MBCL"];
			
		    // Each row needs a caption, and a universal-function type needs a U_BOY_UF code. The
		    // first bad row reports its error, cancels the save and ends the loop, so only one
		    // message appears.
		    foreach (B1DBDatasourceRow row in datasource.Rows)
            {
                string caption = row.GetValueAsString("U_BOY_CAP");
                string functionType = row.GetValueAsString("U_BOY_TYPE");
                string universalFunction = row.GetValueAsString("U_BOY_UF");
                if (string.IsNullOrEmpty(caption))
                {
                    Notification.StatusbarError(FunctionButtons.LRF.Translation.AllLinesNeedACaption);
                    pVal.BubbleEvent = false;
                    break;
                }
                if (functionType == FunctionTypes.UniversalFunction && string.IsNullOrEmpty(universalFunction))
                {
                    Notification.StatusbarError(FunctionButtons.LRF.Translation.AllLinesWithUniversalFunctionFuntionTypeNeedAUniversalFunctionCode);
                    pVal.BubbleEvent = false;
                    break;
                }
                
            }
        }

        private static void AddLine(B1ItemEvent pVal, B1Form eventForm)
        {
            B1DBDatasource datasource = eventForm.DBDatasources["@BOY_99_MBCL"];
            eventForm.Matrixes[MultiButtonForm.Matrix.Lines.Uid].Data.Add(pVal, datasource, true, MultiButtonForm.Matrix.Lines.Columns.Caption, true);
        }

        /// <summary>
        /// Declining the confirmation leaves the lines untouched. RemoveSelected is passed the
        /// NoLineSelected message for the case where no row is selected.
        /// </summary>
        private static void RemoveLine(B1ItemEvent pVal, B1Form eventForm)
        {
			if (Notification.Prompt(SboTranslation.AreYouSureYouWantToDeleteTheSelectedLine))
			{
				B1DBDatasource datasource = eventForm.DBDatasources["@BOY_99_MBCL"];
				eventForm.Matrixes[MultiButtonForm.Matrix.Lines.Uid].Data.RemoveSelected(pVal, datasource, true, SboTranslation.NoLineSelected, true);
			}
        }

        /// <summary>
        /// Every branch acts only when the form's TypeEx is this form type. The 1281 and 1282
        /// handlers run after the menu action, and the 1283 and 1287 handlers run before it.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);
            switch (pVal.MenuUID)
            {
				case "1282":
				    if (!pVal.BeforeAction && eventForm.TypeEx == FormType)
				    {
				        // After the form is cleared, a fresh code is set, pane 0 is shown and
				        // duplication stays off until a record is loaded.
				        SetNewCode(eventForm);
				        eventForm.PaneLevel = 0;
				        eventForm.EditTexts[MultiButtonForm.EditText.Code].Focus();
				        eventForm.EnableMenu("1287", false);
				    }
				    break;

				case "1281":
				    if (!pVal.BeforeAction && eventForm.TypeEx == FormType)
				    {
				        eventForm.PaneLevel = 0;
				        eventForm.EditTexts[MultiButtonForm.EditText.Code].Focus();
				        eventForm.EnableMenu("1287", false);
				    }
				    break;

                case "1283":
                    // Declining the prompt cancels the removal before it happens.
                    if (pVal.BeforeAction && eventForm.TypeEx == FormType && !Notification.Prompt(FunctionButtons.LRF.Translation.AreYouSureYouWantToRemoveThisMultiButtonConfiguration))
                    {
                        pVal.BubbleEvent = false;
                    }
                    break;
				case "1287":
					if (pVal.BeforeAction && eventForm.TypeEx == FormType)
					{
						try
                        {
                            eventForm.Freeze();
							// The controller duplicates the current form and lines. Code is then
							// cleared so that SetNewCode generates a new one, and BubbleEvent
							// false stops the default menu action. If an exception is thrown, its
							// message is shown and BubbleEvent is left as it was.
							MultiButtonImportExportController.Duplicate(eventForm, MultiButtonForm.Matrix.Lines.Uid);
							eventForm.EditTexts[MultiButtonForm.EditText.Code].SetDatasourceValue(string.Empty);
							SetNewCode(eventForm);
							eventForm.EnableMenu("1287", false);
							pVal.BubbleEvent = false;
						}
						catch (Exception ex)
						{
							Notification.MessageBox(string.Format("{0} ({1})", FunctionButtons.LRF.Translation.ErrorDuplicatingData, ex.Message));
						}
                        finally 
                        {
                            eventForm.UnFreeze();
                        }
					}
				    break;
            }
        }

        /// <summary>
        /// Sends the code saved in AddTargetMb to the place this form was opened from: the parent's
        /// edit text when no column was stored, or else the stored row and column of a grid's
        /// DataTable or a matrix. Other item types get nothing. The form closes only if this
        /// succeeds; any exception is swallowed, and in add mode a new code is prepared instead.
        /// </summary>
        private static void SendNewlyCreatedToWindowThatOpenedConfiguration(B1ItemEvent pVal, B1Form eventForm, string addTargetItemUid, string addTargetFormUid)
        {
            string addTargetColumUid = eventForm.UserDatasources[MultiButtonForm.UserdataSource.ParentColum].ValueAsString;
            int addTargetRow = eventForm.UserDatasources[MultiButtonForm.UserdataSource.ParentRow].ValueAsInteger;
            string value = eventForm.UserDatasources[MultiButtonForm.UserdataSource.AddTargetMb].ValueAsString;
            string oldCode = value;
			try
			{
				B1Form addTargetForm = B1Form.GetForm(addTargetFormUid);
				// An empty stored column means the parent item is addressed as an edit text, not
				// as a grid or matrix.
				if (addTargetColumUid == string.Empty)
				{
					addTargetForm.EditTexts[addTargetItemUid].ValueAsString = oldCode;
				}
				else
				{
                    switch (addTargetForm.Items[addTargetItemUid].Type)
					{
						case BoFormItemTypes.it_GRID:
							addTargetForm.Grids[addTargetItemUid].DataTable.SetValue(addTargetColumUid, addTargetRow, oldCode);
							break;
						case BoFormItemTypes.it_MATRIX:
							addTargetForm.Matrixes[addTargetItemUid].Columns[addTargetColumUid].SetValue(addTargetRow, value);
							break;
					}
				}
                eventForm.Close();
			}
			catch
			{
                if (pVal.IsFormModeAdd)
                {
                    SetNewCode(eventForm);
                }	
			}
            
        }

        /// <summary>
        /// Item UIDs shared by DesignForm, which creates these items, and EventItem, which matches
        /// events on them.
        /// </summary>
        private struct Button
        {
            public const string Add = "BOY_B1";
            public const string Remove = "BOY_B2";
            public const string Import = "BOY_B3";
            public const string Export = "BOY_B4";
        }
	    
        private struct ChooseFromList 
        {
		    public const string UniversalFunction = "BOY_C1";
	    }
	    
        private struct EditText
        {
    	    public const string Code = "BOY_E1";
            public const string Name = "BOY_E2";
	    }
	    
        /// <summary>
        /// UIDs of the lines matrix and its columns. Hash is the LineId column whose column
        /// selection EventItem disables.
        /// </summary>
        private struct Matrix 
        {
		    public struct Lines 
            {
			    public const string Uid = "BOY_M1";
			    public struct Columns
                {
				    public const string Hash = "BOY_M1a";
				    public const string Function = "BOY_M1b";
				    public const string UniversalFunction = "BOY_M1c";
				    public const string Caption = "BOY_M1d";
			    }
		    }
	    }
	    
        private struct StaticText
        {
    	    public const string Code = "BOY_S1";
    	    public const string Name = "BOY_S2";
		}
	    
        /// <summary>
        /// Values kept only on the form: the parent location passed to OpenForm, and in AddTargetMb
        /// the code that is sent back to that parent.
        /// </summary>
        private struct UserdataSource
        {
		    public const string ParentFormUid = "BOY_U1";
		    public const string ParentItem = "BOY_U2";
		    public const string ParentColum = "BOY_U3";
		    public const string ParentRow = "BOY_U4";
            public const string AddTargetMb = "BOY_U5";
		}
    }
}
