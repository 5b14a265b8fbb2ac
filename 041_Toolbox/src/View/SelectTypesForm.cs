/*
 * Shows a checklist of form types, lets the user tick some, and writes the ticked types back into
 * a parent form's @BOY_TOOLBOX_CONFIG data source. OpenForm obtains the form through DesignForm
 * and fills its data table from FormTypeController.GetList. It also stores the parent form uid and
 * display type in two user data sources, which are the only link back to the parent. Pressing OK
 * triggers SelectDataBack, which reads those values, builds a semicolon-terminated list of the
 * ticked types, sets the matching fields on the parent and closes the dialog.
 */
using System;
using System.Text;
using Elderix.HtmlEditor;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Toolbox.Control;
using Toolbox.LRF;
using Toolbox.Model;

namespace Toolbox.View
{
    public class SelectTypesForm : ModuleFormAdapter
    {
        public const String FormType = "BOY_TOOLBOX_GOTOC";

        public SelectTypesForm(AddonData addonData)
            : base(addonData)
        {
        }

        /// <summary>
        /// The base handler runs first. The OK handling is limited to this form type and to the
        /// phase after the press.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            pVal.DisableGridColumnSelect(FormType, Grid.Select, "RowsHeader");

            if (pVal.FormTypeEx == FormType && pVal.IsItemPressed(Button.Ok, EventState.After))
            {
                SelectDataBack(eventForm);
            }
        }

        /// <summary>
        /// Each ticked row appends its hidden form type plus a semicolon, so rows A ticked, B
        /// unticked and C ticked give "A;C;". With nothing ticked, the matching flag field is also
        /// set to "N" and the list field receives an empty string.
        /// </summary>
        private static void SelectDataBack(B1Form eventForm)
        {
            var dataTable = eventForm.DataTables[DataTable.Select.Uid];
            var sb = new StringBuilder();

            for (var i = 0; i < dataTable.Rows.Count; i++)
            {
                if (dataTable.GetValueAsString(DataTable.Select.Columns.Selected, i) == "Y")
                {
                    sb.AppendFormat("{0};", dataTable.GetValueAsString(@DataTable.Select.Columns.FormType, i));
                }
            }

            var parentFormUid = eventForm.UserDatasources[UserDataSource.ParentFormUid].ValueAsString;
            var displayType = (DisplayTypeEnum)eventForm.UserDatasources[UserDataSource.DisplayType].ValueAsInteger;

            // If the parent form has been closed in the meantime, nothing is written, but the
            // dialog still closes.
            if (B1Form.IsFormOpen(parentFormUid, false))
            {
                var parentForm = B1Form.GetForm(parentFormUid);
                var dbDataSource = parentForm.DBDatasources["@BOY_TOOLBOX_CONFIG"];

                switch (displayType)
                {
                    case DisplayTypeEnum.SalesDocuments:
                        if (String.IsNullOrEmpty(sb.ToString()))
                        {
                            dbDataSource.SetValue("U_BOY_GTNS", "N");
                        }

                        dbDataSource.SetValue("U_BOY_GTNSS", sb.ToString());
                        break;
                    case DisplayTypeEnum.PurchaseDocument:
                        if (String.IsNullOrEmpty(sb.ToString()))
                        {
                            dbDataSource.SetValue("U_BOY_GTNP", "N");
                        }

                        dbDataSource.SetValue("U_BOY_GTNPS", sb.ToString());
                        break;
                    // Any other display type throws before Close is reached, which leaves this
                    // dialog open.
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                // Only a parent in OK mode is switched to update mode; a parent in any other mode
                // keeps its mode.
                if (parentForm.Mode == BoFormMode.fm_OK_MODE)
                    parentForm.SwitchToUpdate();
            }

            eventForm.Close();
        }

        /// <summary>
        /// alreadySelected is handed to FormTypeController.GetList, whose entries decide which rows
        /// start ticked. The table is filled inside a freeze that is released in finally.
        /// </summary>
        public static void OpenForm(String parentFormUid, DisplayTypeEnum displayType, String alreadySelected)
        {
            var form = DesignForm();

            try
            {
                form.Freeze();
                var data = form.DataTables[DataTable.Select.Uid];

                var list = FormTypeController.GetList(displayType, alreadySelected);
                // All rows are added in one call and then filled by index, so row i matches
                // list[i]. The check column stores "Y" or "N", which SelectDataBack compares
                // against.
                data.Rows.Add(list.Count);

                for (var i = 0; i < list.Count; i++)
                {
                    var entry = list[i];
                    data.SetValue(DataTable.Select.Columns.Selected, i, entry.Selected ? "Y" : "N");
                    data.SetValue(DataTable.Select.Columns.Title, i, entry.Title);
                    data.SetValue(DataTable.Select.Columns.FormType, i, entry.FormType);
                }

                var grid = form.Grids[Grid.Select];

                var checkBoxColumn = grid.CheckBoxColumns[DataTable.Select.Columns.Selected];
                checkBoxColumn.TitleObject.Caption = String.Empty;

                var titleColumn = grid.EditTextColumns[DataTable.Select.Columns.Title];
                titleColumn.Editable = false;
                titleColumn.TitleObject.Caption = SboTranslation.Title;
                titleColumn.TitleObject.Sortable = true;

                // The form type column is hidden but still carries the value that SelectDataBack
                // reads back.
                var formTypeColumn = grid.EditTextColumns[DataTable.Select.Columns.FormType];
                formTypeColumn.Visible = false;

                grid.AutoResizeColumns();

                form.UserDatasources[UserDataSource.ParentFormUid].ValueAsString = parentFormUid;
                // The enum is stored as an integer and cast back to DisplayTypeEnum in
                // SelectDataBack.
                form.UserDatasources[UserDataSource.DisplayType].ValueAsInteger = (Int32)displayType;
            }
            finally
            {
                form.UnFreeze();
            }
        }

        /// <summary>
        /// When GetFromXml returns null, the form is built in code and then saved with SaveToXML.
        /// Otherwise the returned form is used as it is, so changes made to the building code only
        /// take effect when no stored definition is returned.
        /// </summary>
        private static B1Form DesignForm()
        {
            var form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                form = new B1Form(Translation.SelectTypes, FormType, BoFormBorderStyle.fbs_Fixed, 250, 270, false);
                form.UserDatasources.Add(UserDataSource.ParentFormUid, BoDataType.dt_LONG_TEXT, 254);
                form.UserDatasources.Add(UserDataSource.DisplayType, BoDataType.dt_SHORT_NUMBER);
                var dataTable = form.DataTables.Add(DataTable.Select.Uid);
                dataTable.Columns.Add(DataTable.Select.Columns.Selected, BoFieldsType.ft_AlphaNumeric, 1);
                dataTable.Columns.Add(DataTable.Select.Columns.Title, BoFieldsType.ft_AlphaNumeric, 254);
                dataTable.Columns.Add(DataTable.Select.Columns.FormType, BoFieldsType.ft_AlphaNumeric, 20);
                var grid = form.Grids.Add(Grid.Select, dataTable, 220, 190, BoMatrixSelect.ms_None);
                grid.Move(5, 5);
                form.Buttons.AddOk(Button.Ok, SboTranslation.Ok);
                form.Buttons.AddCancel();
                form.AddSupportForHebrewLanguage();
                form.SaveToXML();
            }

            return form;
        }

        #region Structures

        /// <summary>
        /// These nested structs only group uid constants. The same values are used both when the
        /// form is built and when its data is read back.
        /// </summary>
        private struct DataTable
        {
            public struct Select
            {
                public const String Uid = "BOY_1";

                public struct Columns
                {
                    public const String Selected = "BOY_2";
                    public const String Title = "BOY_3";
                    public const String FormType = "BOY_4";
                }
            }
        }

        private struct Grid
        {
            public const String Select = "BOY_2";
        }

        private struct Button
        {
            public const String Ok = "BOY_7";
        }

        private struct UserDataSource
        {
            public const String ParentFormUid = "BOY_5";
            public const String DisplayType = "BOY_6";
        }

        #endregion
    }
}
