/*
 * Shows an SAP Business One form listing time registrations, so the user can pick one for the form
 * that opened it or start a new one. OpenForm gets the layout from DesignForm, fills the grid from
 * registration doc entries and stores the date, task id and caller form id in user data sources.
 * EventItem later reads those same sources. A row-header click stores the chosen DocEntry.
 * Pressing item "1" hands that entry to the caller, by opening RegistrationForm or by writing it
 * into the caller and clicking the caller's "1", then closes. The New button opens a new
 * registration for the stored task and date. The id column's linked button opens that registration
 * directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using B1TimeTask.Control;
using B1TimeTask.LRF;
using B1TimeTask.Model;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace B1TimeTask.View
{
    public class RegistrationChooserForm : ModuleFormAdapter
    {
        public const string FormType = "BOY_TIME_CHOOSE";

        public RegistrationChooserForm(AddonData addonData) : base(addonData)
        {
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            pVal.DisableGridColumnSelect(FormType, Grid.Uid, "RowsHeader");

            if (pVal.FormTypeEx == FormType)
            {
                // Handled in the before phase and followed by a return, so none of the other
                // branches below run for this press. A stored value of 0 skips the hand-off, but
                // the form still closes.
                if (pVal.IsItemPressed("1", EventState.Before))
                {
                    int docEntry = eventForm.UserDatasources[UserDataSource.SelectedDocEntry].ValueAsInteger;
                    if (docEntry != 0)
                    {
                        string callingFormId = eventForm.UserDatasources[UserDataSource.CallingFormId].ValueAsString;
                        var callingForm = B1Form.GetForm(callingFormId);

                        // The caller's form type decides how the entry is passed back; callers of
                        // any other type receive nothing.
                        if (callingForm.TypeEx == "BOY_38_WEEK")
                            RegistrationForm.OpenForm(docEntry, callingFormId);
                        else if (callingForm.TypeEx == "BOY_38_TIMEREG")
                        {
                            // The entry goes into the caller's doc entry field, and the caller's
                            // "1" button is clicked so that the caller loads it.
                            callingForm.EditTexts[RegistrationForm.DocEntryEditText].ValueAsInteger = docEntry;
                            callingForm.Buttons["1"].Click();
                        }

                    }
                    eventForm.Close();
                    return;
                }

                if (pVal.IsItemPressed(Grid.Uid, "RowsHeader"))
                {
                    // Presses at row -1 are ignored, so only a press on a real row stores a
                    // selection.
                    if (pVal.Row != -1)
                    {
                        // The grid row is converted to a data table row before the id is read, so
                        // the value comes from the data table row that this grid row shows.
                        int row = eventForm.Grids[Grid.Uid].GetDataTableRowIndex(pVal.Row);
                        eventForm.UserDatasources[UserDataSource.SelectedDocEntry].ValueAsInteger = eventForm.DataTables[DataTable.Uid].GetValueAsInteger(DataTable.Fields.TimeRegId, row);
                    }
                }
                else if (pVal.IsItemPressed(Button.NewTimeReg))
                {
                    int taskId = eventForm.UserDatasources[UserDataSource.SelectedTaskId].ValueAsInteger;
                    DateTime date = eventForm.UserDatasources[UserDataSource.SelectedDate].ValueAsDateTime;
                    var callingFormId = eventForm.UserDatasources[UserDataSource.CallingFormId].ValueAsString;
                    // The task id and date stored by OpenForm are used here. The chooser closes
                    // once the new registration form is open.
                    RegistrationForm.OpenForm(taskId, date, callingFormId);
                    eventForm.Close();
                }
                else if (pVal.IsColumnLinkedButtonPressed(Grid.Uid, DataTable.Fields.TimeRegId))
                {
                    B1Grid grid = eventForm.Grids[Grid.Uid];
                    int row = grid.GetDataTableRowIndex(pVal.Row);
                    int docEntry = grid.DataTable.GetValueAsInteger(DataTable.Fields.TimeRegId, row);

                    // Opened with an empty caller id, so this registration form is not tied back
                    // to any calling form.
                    RegistrationForm.OpenForm(docEntry, string.Empty);
                    // Turning off bubbling stops the default linked-button action, so only the
                    // registration form opens.
                    pVal.BubbleEvent = false;
                }
            }
        }

        /// <summary>
        /// The try/finally unfreezes the form even if loading data or formatting throws. The
        /// formType argument only controls whether the New button is shown. The caller's type
        /// checked on item "1" is read again later from the caller form itself.
        /// </summary>
        public static void OpenForm(IEnumerable<string> docEntries, int taskId, DateTime date, string callingFormId, string formType)
        {
            var b1Form = DesignForm();
            try
            {
                b1Form.Freeze();

                SetData(b1Form, docEntries);

                b1Form.UserDatasources[UserDataSource.SelectedDate].ValueAsDateTime = date;
                b1Form.UserDatasources[UserDataSource.SelectedTaskId].ValueAsInteger = taskId;
                b1Form.UserDatasources[UserDataSource.CallingFormId].ValueAsString = callingFormId;

                FormatGrid(b1Form);

                if (formType == "BOY_38_TIMEREG")
                {
                    b1Form.Buttons[Button.NewTimeReg].Visible = false;
                }
            }
            finally
            {
                b1Form.UnFreeze();
            }
        }

        private static void FormatGrid(B1Form b1Form)
        {
            B1Grid grid = b1Form.Grids[Grid.Uid];
            // Disabling the grid makes its cells read-only, so selection happens only through the
            // row headers that EventItem handles.
            grid.Enabled = false;

            B1GridColumnEditText timeReg = grid.EditTextColumns[DataTable.Fields.TimeRegId];
            timeReg.TitleObject.Caption = SboTranslation.Number;
            // Giving the id column a linked object type adds the linked button that EventItem
            // handles with IsColumnLinkedButtonPressed.
            timeReg.LinkedObjectType = "143";

            B1GridColumnEditText cardCode = grid.EditTextColumns[DataTable.Fields.TimeRegCustomerId];
            cardCode.TitleObject.Caption = SboTranslation.Customer;

            B1GridColumnEditText cardName = grid.EditTextColumns[DataTable.Fields.TimeRegCustomerName];
            cardName.TitleObject.Caption = SboTranslation.Customer;

            B1GridColumnEditText remark = grid.EditTextColumns[DataTable.Fields.ExternalRemark];
            remark.TitleObject.Caption = Translation.ExternalRemark;

            B1GridColumnEditText invoiceTime = grid.EditTextColumns[DataTable.Fields.InvoiceHours];
            invoiceTime.TitleObject.Caption = Translation.HoursToBeBilled;

            B1GridColumnEditText hours = grid.EditTextColumns[DataTable.Fields.Hours];
            hours.TitleObject.Caption = Translation.Hours;

            B1GridColumnEditText internalRemark = grid.EditTextColumns[DataTable.Fields.InternalRemark];
            internalRemark.TitleObject.Caption = Translation.InternalRemark;

            grid.AutoResizeColumns();
        }

        /// <summary>
        /// All rows are added in one call sized to the registration count, then filled by index, in
        /// the order the doc entries were given. Passing no entries leaves the table empty.
        /// </summary>
        private static void SetData(B1Form b1Form, IEnumerable<string> registrationDocEntries)
        {
            List<Registration> registrations = GetTimeRegistrations(registrationDocEntries);

            B1DataTable dataTable = b1Form.DataTables[DataTable.Uid];
            dataTable.Rows.Add(registrations.Count);

            int i = 0;
            foreach (Registration registration in registrations)
            {
                dataTable.SetValue(DataTable.Fields.TimeRegId, i, registration.DocEntry);
                dataTable.SetValue(DataTable.Fields.TimeRegCustomerId, i, registration.Task.ConnectedObject.CardCode);
                dataTable.SetValue(DataTable.Fields.TimeRegCustomerName, i, registration.Task.ConnectedObject.CardName);
                dataTable.SetValue(DataTable.Fields.ExternalRemark, i, registration.ExternalRemarks);
                dataTable.SetValue(DataTable.Fields.InvoiceHours, i, registration.BillableHours);
                dataTable.SetValue(DataTable.Fields.Hours, i, registration.Hours);
                dataTable.SetValue(DataTable.Fields.InternalRemark, i, registration.InternalRemark);
                i++;
            }
        }

        /// <summary>
        /// Each doc entry string is parsed with Convert.ToInt32, so a non-numeric entry throws
        /// FormatException before any row is written.
        /// </summary>
        private static List<Registration> GetTimeRegistrations(IEnumerable<string> registrationDocEntries)
        {
            return registrationDocEntries
                .Select(docEntry => RegistrationController.GetEntry(Convert.ToInt32(docEntry))).ToList();
        }

        /// <summary>
        /// A layout returned by GetFromXml is reused as is. Otherwise the form, its data sources,
        /// data table, grid and button are built once and saved with SaveToXML, so that later opens
        /// load the saved layout.
        /// </summary>
        private static B1Form DesignForm()
        {
            B1Form b1Form = B1Form.GetFromXml(FormType);

            if (b1Form == null)
            {
                b1Form = new B1Form(Translation.ChooseRegistration, FormType,
                    SAPbouiCOM.BoFormBorderStyle.fbs_Sizable, 700, 500, true);

                // User datasources
                b1Form.UserDatasources.Add(UserDataSource.SelectedDocEntry, SAPbouiCOM.BoDataType.dt_LONG_NUMBER);
                b1Form.UserDatasources.Add(UserDataSource.SelectedDate, SAPbouiCOM.BoDataType.dt_DATE);
                b1Form.UserDatasources.Add(UserDataSource.SelectedTaskId, SAPbouiCOM.BoDataType.dt_LONG_NUMBER);
                b1Form.UserDatasources.Add(UserDataSource.CallingFormId, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);
                b1Form.UserDatasources.Add(UserDataSource.RegistrationEntryType, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);

                B1DataTable dataTable = b1Form.DataTables.Add(DataTable.Uid);
                dataTable.Columns.Add(DataTable.Fields.TimeRegId, SAPbouiCOM.BoFieldsType.ft_Integer, 254);
                dataTable.Columns.Add(DataTable.Fields.TimeRegCustomerId, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 20);
                dataTable.Columns.Add(DataTable.Fields.TimeRegCustomerName, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 100);
                dataTable.Columns.Add(DataTable.Fields.ExternalRemark, SAPbouiCOM.BoFieldsType.ft_Text, 254);
                dataTable.Columns.Add(DataTable.Fields.InvoiceHours, SAPbouiCOM.BoFieldsType.ft_Float, 254);
                dataTable.Columns.Add(DataTable.Fields.Hours, SAPbouiCOM.BoFieldsType.ft_Float, 254);
                dataTable.Columns.Add(DataTable.Fields.InternalRemark, SAPbouiCOM.BoFieldsType.ft_Text, 254);

                B1Grid grid = b1Form.Grids.Add(Grid.Uid, dataTable, 680, 400, SAPbouiCOM.BoMatrixSelect.ms_Auto);

                B1Button newButton = b1Form.Buttons.Add(Button.NewTimeReg, SboTranslation.New);

                grid.Move(5, 5);
                // The New button is placed relative to item "2", which this code never creates, so
                // that item has to be present on the form already.
                newButton.PlaceRightTo("2", 15);
                b1Form.AddSupportForHebrewLanguage();
                b1Form.SaveToXML();
            }

            return b1Form;
        }

        #region Constants

        /// <summary>
        /// These UIDs are used both when building the form and when reading it back, including from
        /// a saved layout, so changing one must keep both sides in step.
        /// </summary>
        struct Button
        {
            public const string NewTimeReg = "BOY_3";
        }

        struct DataTable
        {
            public const string Uid = "BOY_1";
            public struct Fields
            {
                public const string TimeRegId = "BOY_1a";
                public const string TimeRegCustomerId = "BOY_1b";
                public const string TimeRegCustomerName = "BOY_1c";
                public const string ExternalRemark = "BOY_1d";
                public const string Hours = "BOY_1e";
                public const string InvoiceHours = "BOY_1f";
                public const string InternalRemark = "BOY_1g";
            }
        }

        struct Grid
        {
            public const string Uid = "BOY_2";
        }

        struct UserDataSource
        {
            public const string SelectedDocEntry = "BOY_4";
            public const string SelectedTaskId = "BOY_5";
            public const string SelectedDate = "BOY_6";
            public const string CallingFormId = "BOY_7";
            public const string RegistrationEntryType = "BOY_8";
        }

        #endregion
    }
}
