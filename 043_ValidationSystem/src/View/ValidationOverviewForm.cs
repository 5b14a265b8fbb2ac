/*
 * Shows a read-only grid of the validation configurations for one parent form type, sorted by
 * DocEntry. Pressing a row's number link opens the configuration form for that row. OpenForm loads
 * or builds the form through DesignForm, stores the parent's form type in a user data source and
 * fills the grid from the collection it is given. The Refresh button later reloads the list from
 * ConfigurationController using that stored form type. ShowData writes rows into the bound data
 * table, and FormatGrid then sets captions, combo values and the read-only state.
 */
using System;
using System.Linq;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using ValidationSystem.Control;

namespace ValidationSystem.View
{
    public class ValidationOverviewForm : ModuleFormAdapter
    {
        /// <summary>
        /// Used both to load the saved XML layout and to recognise this form's own item events.
        /// </summary>
        public const string FormType = "BOY_40_VAL_OVR";

        /// <summary>
        /// UIDs of the data table and its columns; the grid is created from this table, so
        /// FormatGrid reaches grid columns through the same column UIDs.
        /// </summary>
        private struct DataTable
        {
            public struct Validations
            {
                public const string Uid = "BOY_1";

                public struct Columns
                {
                    public const string Number = "BOY_2";
                    public const string Name = "BOY_3";
                    public const string Event = "BOY_4";
                    public const string Condition = "BOY_5";
                    public const string Item = "BOY_7";
                    public const string Column = "BOY_8";
                    public const string MenuUid = "BOY_9";
                    public const string Active = "BOY_10";
                }
            }
        }

        private struct Grid
        {
            public const string Validations = "BOY_6";
        }

        private struct Button
        {
            public const string Refresh = "BOY_b1";
        }

        private struct Userdatasource
        {
            /// <summary>
            /// Holds the parent form's type so Refresh can query the same configurations after
            /// OpenForm has returned.
            /// </summary>
            public const string ParentFormFormType = "BOY_u1";
        }

        public ValidationOverviewForm(AddonData addonData)
            : base(addonData)
        {
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            // Item events of other form types get only the base handling.
            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsColumnLinkedButtonPressed(Grid.Validations, DataTable.Validations.Columns.Number))
                {

                    // The grid is sortable, so the clicked display row is mapped to its data table
                    // row before the number is read; otherwise a sorted grid would open the wrong
                    // configuration.
                    int row = eventForm.Grids[Grid.Validations].GetDataTableRowIndex(pVal.Row);
                    int value = eventForm.DataTables[DataTable.Validations.Uid]
                                         .GetValueAsInteger(DataTable.Validations.Columns.Number, row);
                    ValidationConfigForm.OpenForm(value);

                    // Cancels B1's own handling of the linked button, so only the configuration
                    // form opens.
                    pVal.BubbleEvent = false;
                    return;
                }
                if (pVal.IsItemPressed(Button.Refresh))
                {
                    Refresh(eventForm);
                }
            }
        }

        private static void Refresh(B1Form eventForm)
        {
            try
            {
                // UnFreeze sits in finally so the form does not stay frozen when loading or
                // formatting throws.
                eventForm.Freeze();
                // Relies on the value written by OpenForm; an empty value would query
                // configurations for an empty form type.
                string formtype = eventForm.UserDatasources[Userdatasource.ParentFormFormType].ValueAsString;
                var configurations = ConfigurationController.GetConfigurationsByFormType(formtype);
                ShowData(eventForm, configurations);
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        public static void OpenForm(B1Form parentForm, Model.ValidationConfigCollection validationConfigCollection)
        {
            B1Form form = DesignForm();
            try
            {
                string formtype = parentForm.TypeEx;

                // Appends the parent's type and title to the base title; type X and title Y give "
                // (X - Y)".
                form.Title = form.Title + string.Format(" ({0} - {1})", formtype, parentForm.Title);


                // Freezing after the title is set keeps the data fill and grid formatting from
                // redrawing the form row by row.
                form.Freeze();
                form.UserDatasources[Userdatasource.ParentFormFormType].ValueAsString = formtype;

                ShowData(form, validationConfigCollection);
            }
            finally
            {
                form.UnFreeze();
            }
        }

        private static void ShowData(B1Form f, System.Collections.Generic.ICollection<Model.ValidationConfig> validationConfigCollection)
        {
            B1DataTable validations = f.DataTables[DataTable.Validations.Uid];
            // Clearing and then adding exactly Count rows sizes the table to the collection, so no
            // rows from a previous load remain.
            validations.Rows.Clear();
            validations.Rows.Add(validationConfigCollection.Count);

            // Rows are written in DocEntry order, and rowindex advances by one for each
            // configuration.
            var data = validationConfigCollection.OrderBy(x => x.DocEntry);
            int rowindex = 0;
            foreach (var validationConfig in data)
            {
                validations.SetValue(DataTable.Validations.Columns.Number, rowindex, validationConfig.DocEntry);
                // Stored as Y or N to drive the check box column.
                validations.SetValue(DataTable.Validations.Columns.Active, rowindex, validationConfig.Active ? "Y" : "N");
                validations.SetValue(DataTable.Validations.Columns.Name, rowindex, validationConfig.Name);
                validations.SetValue(DataTable.Validations.Columns.Event, rowindex, validationConfig.Trigger.EventType);
                validations.SetValue(DataTable.Validations.Columns.Condition, rowindex, validationConfig.ConditionType);
                validations.SetValue(DataTable.Validations.Columns.Item, rowindex, validationConfig.Trigger.ItemUid);
                validations.SetValue(DataTable.Validations.Columns.Column, rowindex, validationConfig.Trigger.ColumnUid);
                validations.SetValue(DataTable.Validations.Columns.MenuUid, rowindex, validationConfig.Trigger.MenuUid);
                rowindex++;
            }
            // Formatting is reapplied after every fill, including each refresh.
            FormatGrid(f);
        }

        private static void FormatGrid(B1Form eventForm)
        {
            B1Grid validationsgrid = eventForm.Grids[Grid.Validations];
            // Disabling the grid keeps its cells from being edited.
            validationsgrid.Enabled = false;
            B1GridColumnEditText number =
                validationsgrid.EditTextColumns[DataTable.Validations.Columns.Number];
            number.TitleObject.Caption = SboTranslation.Number;
            // Gives the number column its link arrow, which EventItem intercepts.
            number.LinkedObjectType = "143";
            number.TitleObject.Sortable = true;

            B1GridColumnCheckBox active =
                validationsgrid.CheckBoxColumns[DataTable.Validations.Columns.Active];
            active.TitleObject.Caption = SboTranslation.Active;
            active.Editable = false;
            active.TitleObject.Sortable = true;

            B1GridColumnEditText name =
                validationsgrid.EditTextColumns[DataTable.Validations.Columns.Name];
            name.TitleObject.Caption = SboTranslation.Name;
            name.TitleObject.Sortable = true;

            B1GridColumnEditText item =
                validationsgrid.EditTextColumns[DataTable.Validations.Columns.Item];
            item.TitleObject.Caption = SboTranslation.GuiItem;
            item.TitleObject.Sortable = true;

            B1GridColumnEditText column =
                validationsgrid.EditTextColumns[DataTable.Validations.Columns.Column];
            column.TitleObject.Caption = SboTranslation.Column;
            column.TitleObject.Sortable = true;

            B1GridColumnEditText menuUid =
                validationsgrid.EditTextColumns[DataTable.Validations.Columns.MenuUid];
            menuUid.TitleObject.Caption = SboTranslation.MenuUid;
            menuUid.TitleObject.Sortable = true;

            B1GridColumnComboBox eventcombobox =
                validationsgrid.ComboBoxColumns[DataTable.Validations.Columns.Event];
            eventcombobox.DisplayType = BoComboDisplayType.cdt_Description;
            eventcombobox.TitleObject.Caption = LRF.Translation.Event;
            eventcombobox.TitleObject.Sortable = true;

            // Valid values are added only while the combo is empty, so repeated ShowData calls
            // during refresh do not duplicate entries.
            if (eventcombobox.ValidValues.Count == 0)
            {
                eventcombobox.SetValidValues(EventController.GetEventsAsValidValues());
            }
            B1GridColumnComboBox conditiontypecombobox =
                validationsgrid.ComboBoxColumns[DataTable.Validations.Columns.Condition];
            conditiontypecombobox.DisplayType = BoComboDisplayType.cdt_Description;
            conditiontypecombobox.TitleObject.Caption = SboTranslation.Condition;
            conditiontypecombobox.TitleObject.Sortable = true;

            if (conditiontypecombobox.ValidValues.Count == 0)
            {
                // Keys are the integer values of ValidationConditionType as text, so each stored
                // condition type shows its translated description; every '&' is removed from those
                // texts.
                var data = new System.Collections.Generic.Dictionary<string, string>
                               {
                                   {
                                       Convert.ToInt32(Model.ValidationConditionType.NoCondition).ToString(),
                                       LRF.Translation.NoConditionJustExecuteFunction.Replace("&", string.Empty)
                                       },
                                   {
                                       Convert.ToInt32(Model.ValidationConditionType.Simple).ToString(),
                                       LRF.Translation.SimpleCondition.Replace("&", string.Empty)
                                       },
                                   {
                                       Convert.ToInt32(Model.ValidationConditionType.Advanced).ToString(),
                                       LRF.Translation.SqlCondition.Replace("&", string.Empty)
                                       },
                               };
                conditiontypecombobox.SetValidValues(data);
            }
            // Runs last so column widths fit the captions set above.
            validationsgrid.AutoResizeColumns();
        }

        private static B1Form DesignForm()
        {
            // A saved layout is reused when present; otherwise the form is built here and saved to
            // XML, so later opens load it instead.
            var f = B1Form.GetFromXml(FormType);
            if (f == null)
            {
                f = new B1Form(LRF.Translation.B1Validations, FormType, BoFormBorderStyle.fbs_Fixed, 700, 400, true);

                // Long text so any parent form type fits.
                f.UserDatasources.Add(Userdatasource.ParentFormFormType, BoDataType.dt_LONG_TEXT);

                var validations = f.DataTables.Add(DataTable.Validations.Uid);
                validations.Columns.Add(DataTable.Validations.Columns.Number, BoFieldsType.ft_ShortNumber, 254);
                validations.Columns.Add(DataTable.Validations.Columns.Active, BoFieldsType.ft_AlphaNumeric, 1);
                validations.Columns.Add(DataTable.Validations.Columns.Name, BoFieldsType.ft_AlphaNumeric, 100);
                validations.Columns.Add(DataTable.Validations.Columns.Item, BoFieldsType.ft_AlphaNumeric, 100);
                validations.Columns.Add(DataTable.Validations.Columns.Column, BoFieldsType.ft_AlphaNumeric, 100);
                validations.Columns.Add(DataTable.Validations.Columns.MenuUid, BoFieldsType.ft_AlphaNumeric, 254);
                // Event and Condition hold their combo keys as text of up to 20 characters.
                validations.Columns.Add(DataTable.Validations.Columns.Event, BoFieldsType.ft_AlphaNumeric, 20);
                validations.Columns.Add(DataTable.Validations.Columns.Condition, BoFieldsType.ft_AlphaNumeric, 20);

                // The grid is bound to the data table when it is created, which is how ShowData's
                // writes appear in it; ms_None turns off row selection.
                B1Grid validationsgrid = f.Grids.Add(Grid.Validations, validations, 670, 330, BoMatrixSelect.ms_None);
                validationsgrid.Move(5, 5);

                f.Buttons.AddBottomRight(Button.Refresh, SboTranslation.Refresh);

                f.AddSupportForHebrewLanguage();
                f.SaveToXML();
            }
            return f;
        }
    }
}
