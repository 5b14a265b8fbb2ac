/*
 * Runs the category administration form. The user picks a root type in a combo box and edits the
 * matching rows of @BOY_95_CATC in a matrix. EventItem sends each event to a handler: Add and
 * Remove edit lines, a combo change reloads rows through SetData after CheckForUpdate offers to
 * discard unsaved edits, and OK in update mode saves through Update. Codes of removed saved rows
 * wait in the CategorysToRemove data table. Update then deletes them together with the updates and
 * inserts in one transaction, or a discarded edit clears them.
 */
using System.Collections.Generic;
using B1DocumentManager.Control;
using B1DocumentManager.LRF;
using B1DocumentManager.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.DI;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace B1DocumentManager.View
{
    public class CategoryConfigurationForm : ModuleFormAdapter
    {
        /// <summary>
        /// The same value is listed as a form type of the category administration permission.
        /// </summary>
        public const string FormType = "BOY_95_CCF";

        public CategoryConfigurationForm(AddonData addonData)
            : base(addonData)
        {
        }

        #region EventHandling

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            pVal.DisableMatrixColumnSelectEx(FormType, Matrix.Lines.Uid, Matrix.Lines.Columns.Hash);

            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsItemPressed(Buttons.AddCategory))
                {
                    AddLine(pVal, eventForm);
                }
                else if (pVal.IsItemPressed(Buttons.RemoveCategory))
                {
                    RemoveLine(pVal, eventForm);
                }
                else if (pVal.IsComboSelect(ComboBox.RootType, EventState.Before))
                {
                    // Handled before the selection so a refusal can cancel it; SetData then runs
                    // on the After event with the new value.
                    CheckForUpdate(pVal, eventForm);
                }
                else if (pVal.IsComboSelect(ComboBox.RootType, EventState.After))
                {
                    SetData(eventForm);
                }
                else if (pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE, EventState.Before))
                {
                    // Item "1" is the form's standard OK button; saving is handled only in update
                    // mode and before the action, so failed validation can cancel it.
                    Update(pVal, eventForm);
                }
                else if (pVal.IsValidate(Matrix.Lines.Uid, Matrix.Lines.Columns.FolderName))
                {
                    CheckForValidFolderName(pVal, eventForm);
                }
            }
        }

        /// <summary>
        /// Reads the edited folder-name cell of the event row and, when FileHandler rejects it,
        /// shows the error with the value and cancels the validate event.
        /// </summary>
        private static void CheckForValidFolderName(B1ItemEvent pVal, B1Form eventForm)
        {
            string folderName = eventForm.Matrixes[Matrix.Lines.Uid].Columns[Matrix.Lines.Columns.FolderName].
                GetValueAsString(pVal.Row);

            if (!FileHandler.IsValidFolderName(folderName))
            {
                Notification.StatusbarError(Translation.InvalidFolderName + " " + folderName);
                pVal.BubbleEvent = false;
            }
        }

        #region update

        /// <summary>
        /// Update mode is the sign of unsaved edits here, because the combo does not change the
        /// form mode by itself. Confirming drops the queued removals and returns to OK mode;
        /// declining cancels the combo selection.
        /// </summary>
        private static void CheckForUpdate(B1ItemEvent pVal, B1Form eventForm)
        {
            if (eventForm.Mode == BoFormMode.fm_UPDATE_MODE)
            {
                if (Notification.Prompt(Translation.ContinueWithoutSavingData))
                {
                    eventForm.DataTables[DataTable.CategorysToRemove.Uid].Rows.Clear();
                    eventForm.SwitchToOK();
                }
                else
                    pVal.BubbleEvent = false;
            }
        }

        /// <summary>
        /// Removes the selected line after confirmation, unless its code is the default item or
        /// business partner category. The code is read before removal: GetNextSelectedRow from 0
        /// gives the first selected row or -1, and GetLineData copies that row into the data source
        /// so Code can be read there. Lines never saved have an empty code and skip both the
        /// default check and the queue.
        /// </summary>
        private static void RemoveLine(B1ItemEvent pVal, B1Form eventForm)
        {
            B1Matrix matrix = eventForm.Matrixes[Matrix.Lines.Uid];
            B1DBDatasource dbds = eventForm.DBDatasources["@BOY_95_CATC"];

            if (Notification.Prompt(Translation.AreYouSureYouWishToDeleteThisCategory))
            {
                // category configured as default?

                string category = null;
                int selectedRow = matrix.GetNextSelectedRow(0, BoOrderType.ot_RowOrder);
                {
                    if (selectedRow != -1)
                    {
                        matrix.GetLineData(selectedRow);
                        category = dbds.GetValueAsString("Code");
                    }
                }

                if (!string.IsNullOrEmpty(category))
                {
                    DefaultConfig defaults = DefaultConfigurationController.GetDefaultConfig();

                    if (defaults.CategoyItem == category || defaults.CategoryBusinessPartner == category)
                    {
                        Notification.StatusbarError(Translation.CannotRemoveSelectedSinceItIsTheDefaultCategory);
                        pVal.BubbleEvent = false;
                    }
                }

                // The default-category check above sets this to false to skip the removal.
                if (pVal.BubbleEvent)
                {
                    //remove lines
                    if (matrix.Data.RemoveSelected(pVal, dbds, true, SboTranslation.NoLineSelected))
                    {
                        // Only saved rows are queued, because only they exist in the table for
                        // Update to delete.
                        if (!string.IsNullOrEmpty(category))
                        {
                            B1DataTable item = eventForm.DataTables[DataTable.CategorysToRemove.Uid];

                            // A new row is appended and the code is written at the last index,
                            // Rows.Count - 1.
                            item.Rows.Add();
                            item.SetValue(DataTable.CategorysToRemove.Columns.Code, item.Rows.Count - 1, category);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reloads the matrix with the rows whose U_BOY_TYPE equals the root type held in the user
        /// data source bound to the combo. UnFreeze sits in finally, so the form is left unfrozen
        /// even if the query throws.
        /// </summary>
        private static void SetData(B1Form eventForm)
        {
            try
            {
                eventForm.Freeze();

                int objectType = eventForm.UserDatasources[UserdataSource.RootType].ValueAsInteger;

                B1DBDatasource dbds = eventForm.DBDatasources["@BOY_95_CATC"];

                dbds.Query(new B1Conditions("U_BOY_TYPE", objectType.ToString()));

                eventForm.Matrixes[Matrix.Lines.Uid].Clear();
                eventForm.Matrixes[Matrix.Lines.Uid].LoadFromDataSource();
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Flushing first moves matrix edits into the data source, which Validate and the loops
        /// below read; without it the saved values would not include the latest edits.
        /// </summary>
        private static void Update(B1ItemEvent pVal, B1Form eventForm)
        {
            B1Matrix matrix = eventForm.Matrixes[Matrix.Lines.Uid];
            B1DBDatasource dbds = eventForm.DBDatasources["@BOY_95_CATC"];

            matrix.FlushToDataSource();

            if (Validate(dbds, pVal))
            {
                List<Category> insertList = new List<Category>();
                List<Category> updateList = new List<Category>();
                List<string> deleteList = new List<string>();

                B1DataTable dt = eventForm.DataTables[DataTable.CategorysToRemove.Uid];

                // A row with a code is a saved row to update, a row without a code but with a
                // folder name is new and goes to insert, and a row with neither is skipped. Every
                // row takes the root type currently shown in the combo.
                for (int i = 0; i < dbds.Size; i++)
                {
                    string code = dbds.GetValueAsString("Code", i);
                    string folderName = dbds.GetValueAsString("U_BOY_FNAME", i);
                    string description = dbds.GetValueAsString("U_BOY_DESC", i);
                    RootType rootType = (RootType)eventForm.ComboBoxes[ComboBox.RootType].GetDataSourceValueAsInteger();

                    Category cc = new Category(code, folderName, description, rootType);

                    if (!string.IsNullOrEmpty(code))
                    {
                        updateList.Add(cc);
                    } else if (!string.IsNullOrEmpty(folderName))
                    {
                        insertList.Add(cc);
                    }
                }

                // Empty entries in the removal queue are ignored.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    string item = dt.GetValueAsString(DataTable.CategorysToRemove.Columns.Code, i);

                    if (!string.IsNullOrEmpty(item))
                        deleteList.Add(item);
                }

                // Deletes run first, then updates, then inserts, all in one transaction; the queue
                // is cleared inside it and the matrix is reloaded from the database after the
                // commit.
                Transactions.Start();

                try
                {
                    CategoryController.RemoveCategorys(deleteList);
                    CategoryController.UpdateCategorys(updateList);
                    CategoryController.AddCategorys(insertList);
                    dt.Rows.Clear();

                    Transactions.EndAndCommit();
                    SetData(eventForm);
                }
                catch (System.Exception)
                {
                    // Any failure rolls back all steps, cancels the OK press and rethrows.
                    Transactions.EndAndRollback();
                    pVal.BubbleEvent = false;
                    throw;
                }
            }
        }

        /// <summary>
        /// Flags every row that has exactly one of description and folder name, and scans all rows
        /// instead of stopping at the first bad one, so the error appears once per such row.
        /// Example: folder name Contracts with an empty description fails; a row with both empty
        /// passes and Update skips it.
        /// </summary>
        private static bool Validate(B1DBDatasource dbds, B1ItemEvent pVal)
        {
            bool isValid = true;

            for (int i = 0; i < dbds.Size; i++)
            {
                string description = dbds.GetValueAsString("U_BOY_DESC", i);
                string name = dbds.GetValueAsString("U_BOY_FNAME", i);

                if (!string.IsNullOrEmpty(description) || !string.IsNullOrEmpty(name))
                {
                    if (string.IsNullOrEmpty(description) || string.IsNullOrEmpty(name))
                    {
                        pVal.BubbleEvent = false;
                        isValid = false;
                        Notification.StatusbarError(Translation.OneOrMoreLinesIsMissingANameOrDescription);
                    }
                }
            }

            return isValid;
        }

        #endregion update

        /// <summary>
        /// Adds a line to the lines matrix through the category data source, passing the
        /// folder-name column id.
        /// </summary>
        private static void AddLine(B1ItemEvent pVal, B1Form eventForm)
        {
            B1DBDatasource dbds = eventForm.DBDatasources["@BOY_95_CATC"];

            eventForm.Matrixes[Matrix.Lines.Uid].Data.Add(pVal, dbds, true, Matrix.Lines.Columns.FolderName);
        }

        #endregion EventHandling

        /// <summary>
        /// Shows the form only when the folder configuration passes IsConfigurationValid, otherwise
        /// puts its error in the status bar. The combo offers only the root types marked active,
        /// keyed by the RootType value as text; selecting index 0 and calling SetData loads the
        /// rows of the first one.
        /// </summary>
        public static void OpenForm()
        {
            FolderConfig configuration = FolderConfigurationController.GetConfiguration();
            ConfigurationValidationResult b1Dm0001 =
                FolderConfigurationController.IsConfigurationValid(configuration);

            if (b1Dm0001.Success)
            {
                B1Form form = DesignForm();
                try
                {
                    form.Freeze();
                    form.AddEnviromentInformationToTitle();

                    Dictionary<string, string> validValues = new Dictionary<string, string>();

                    if (configuration.BpActive)
                        validValues.Add(((int)RootType.BusinessPartner).ToString(), SboTranslation.BusinessPartner);
                    if (configuration.ItemsActive)
                        validValues.Add(((int)RootType.Items).ToString(), SboTranslation.Items);

                    B1ComboBox cbRootType = form.ComboBoxes[ComboBox.RootType];
                    cbRootType.ExpandType = BoExpandType.et_ValueDescription;
                    cbRootType.SetValidValues(validValues);
                    cbRootType.SelectByIndex(0);

                    SetData(form);

                    form.Update();
                }
                finally
                {
                    form.UnFreeze();
                }
            }
            else
            {
                Notification.StatusbarError(b1Dm0001.ErrorMessage);
            }
        }

        #region Design
        /// <summary>
        /// GetFromXml returns a design stored by an earlier SaveToXML; only when none exists is the
        /// form built in code and then saved, so later calls skip the building.
        /// </summary>
        private static B1Form DesignForm()
        {
            B1Form form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                form = new B1Form(Translation.CategoryConfiguration, FormType, BoFormBorderStyle.fbs_Fixed, 560, 350, true);

                //Database
                form.DBDatasources.Add("@BOY_95_CATC");

                // Userdatasource
                form.UserDatasources.Add(UserdataSource.RootType, BoDataType.dt_SHORT_TEXT, 8);

                // Datatable
                B1DataTable dtCagetoriesForRemove = form.DataTables.Add(DataTable.CategorysToRemove.Uid);
                // Queue of codes of removed saved categories, emptied by Update or by a discarded
                // edit.
                dtCagetoriesForRemove.Columns.Add(DataTable.CategorysToRemove.Columns.Code, BoFieldsType.ft_AlphaNumeric, 8);
               
                // Items
                B1StaticText stLabel = form.StaticTexts.Add(StaticText.ComboboxLabel, Translation.AdministrateCategoryFor, 150);
                B1ComboBox cbNumbering = form.ComboBoxes.Add(ComboBox.RootType, true, UserdataSource.RootType, 150);
                // Switching root type must not put the form into update mode, since CheckForUpdate
                // reads update mode as unsaved edits.
                cbNumbering.AffectsFormMode = false;

                // Single selection, so RemoveLine has at most one selected row to read.
                B1Matrix matrix = form.Matrixes.Add(Matrix.Lines.Uid, 453, 250, BoMatrixSelect.ms_Single);
                matrix.Columns.AddEditText(Matrix.Lines.Columns.Hash, string.Empty, width: 20, editable: false, visible: true);
                // Hidden, read-only code column; Update treats an empty code as a new line.
                matrix.Columns.AddEditText(Matrix.Lines.Columns.Code, string.Empty, width: 20, editable: false, visible: false, table: "@BOY_95_CATC", field: "Code");
                matrix.Columns.AddEditText(Matrix.Lines.Columns.FolderName, Translation.FolderName, width: 140, editable: true, visible: true, table: "@BOY_95_CATC", field: "U_BOY_FNAME");
                matrix.Columns.AddEditText(Matrix.Lines.Columns.Description, SboTranslation.Description, width: 275, editable: true, visible: true, table: "@BOY_95_CATC", field: "U_BOY_DESC");

                B1Button btAdd = form.Buttons.Add(Buttons.AddCategory, SboTranslation.Add);
                B1Button btRemove = form.Buttons.Add(Buttons.RemoveCategory, SboTranslation.Remove);

                stLabel.Move(5, 5);
                cbNumbering.PlaceRightTo(stLabel);
                matrix.PlaceBelow(stLabel);
                matrix.PlaceRelatedButtons(btAdd, btRemove);

                form.AddSupportForHebrewLanguage();
                form.SaveToXML();
            }

            return form;
        }
        #endregion //Design

        /// <summary>
        /// Opens the form for menu BOY_95_10, before the menu action runs.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            switch (pVal.MenuUID)
            {
                case "BOY_95_10":
                    if (pVal.BeforeAction)
                    {
                        OpenForm();
                    }
                    break;
            }
        }

        #region Constants

        private struct Buttons
        {
            public const string AddCategory = "BOY_5";
            public const string RemoveCategory = "BOY_6";
        }

        private struct ComboBox
        {
            public const string RootType = "BOY_3";
        }

        private struct DataTable
        {
            public struct CategorysToRemove
            {
                public const string Uid = "BOY_7";

                public struct Columns
                {
                    public const string Code = "BOY_8";
                }
            }
        }

        private struct Matrix
        {
            public struct Lines
            {
                public const string Uid = "BOY_1";

                public struct Columns
                {
                    public const string Hash = "BOY_1a";
                    public const string Code = "b";
                    public const string Description = "BOY_1c";
                    public const string FolderName = "BOY_1d";
                }
            }
        }

        private struct StaticText
        {
            public const string ComboboxLabel = "BOY_2";
        }

        private struct UserdataSource
        {
            public const string RootType = "BOY_4";
        }

        #endregion //Constants
    }
}
