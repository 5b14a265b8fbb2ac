/*
 * Lists every GroupName from the OCQG table in a grid with one check box per row, lets the user
 * pick some, and hands the picks back to the form that opened the dialog. OpenForm loads or builds
 * the form, stores the caller's UniqueID in a user datasource and applies an incoming selection.
 * EventItem routes button and header clicks, and SelectProperties later reads the stored ID to
 * find the caller again. A selection travels as one Y or N per row in GroupCode order, together
 * with an ignore flag of Y or N and a join letter of O or A.
 */
using Microsoft.Exchange.WebServices.Data;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace B1Print.View
{
    partial class BpPropertiesForm
    {
        /// <summary>
        /// Used as the type of the created form, passed to GetFromXml to reload the saved layout,
        /// and used to limit EventItem's dispatch to this dialog.
        /// </summary>
        public const string FormType = "SBO_85_PROP";

        public BpPropertiesForm(AddonData addonData)
            : base(addonData)
        {
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            //For preventing select ding all items to grid, not necessary
            //But also prevent the sort "bug" when you double-click on the grid column header
            pVal.DisableGridColumnSelect(FormType, "BOY_7");

            // The base handler and the column select suppression above run for events of any form
            // type. Only the dispatch below is limited to this dialog, and the else-if chain runs
            // at most one action per event. A BeforeAction press on the CHECKBOX column with Row
            // -1 is a header click and toggles all rows.
            if (pVal.FormTypeEx != FormType)
                return;

            // Send the properties
            if (pVal.IsItemPressed(Buttons.Ok))
                SelectProperties(eventForm);

            //Unselect all
            else if (pVal.IsItemPressed(Buttons.ClearSelection))
                SelectOrDeselectAllPropertiesInGrid(eventForm, "N");

            //Select all
            else if (pVal.IsItemPressed(Buttons.SelectAll))
                SelectOrDeselectAllPropertiesInGrid(eventForm, "Y");

            //Check or uncheck select column
            else if (pVal.IsItemPressed(Grid.Properties, "CHECKBOX", EventState.BeforeAction) && pVal.Row == -1)
                CheckAndSelectAllOrNoCheckBoxesInProperties(eventForm);
        }


        #region Logic

        /// <summary>
        /// The properties argument must not be null, because it is walked character by character.
        /// For example, with three groups and properties "NYY", rows 1 and 2 get checked and row 0
        /// keeps the query's N; a shorter string leaves the later rows at N. propertiesIgnore goes
        /// straight into the datasource behind the ignore check box. A propertiesAndOr of "O"
        /// selects Or, and any other value selects And.
        /// </summary>
        public static void OpenForm(B1Form eventForm, string properties, string propertiesAndOr, string propertiesIgnore)
        {
            //Design the form
            B1Form form = DesignForm();

            // The form stays frozen while it is filled. The finally block unfreezes it even if the
            // query or a column lookup throws.
            try
            {
                form.Freeze();
                // SelectProperties reads this value back to locate the caller, so it has to be set
                // before the user can press OK. The datasource holds up to 20 characters.
                form.UserDatasources[UserDatasources.ParentForm].ValueAsString = eventForm.UniqueID;

                B1Grid grid = form.Grids[Grid.Properties];
                B1DataTable dt = form.DataTables[DataTable.Properties.Uid];

                //Add all the properties
                dt.ExecuteQuery("SELECT GroupName AS PROPERTY, 'N' AS CHECKBOX FROM OCQG ORDER BY GroupCode");

                //Check or uncheck depending on input
                int rowNumber = 0;
                // The character index equals the row index. Any character other than Y leaves that
                // row as the query returned it.
                foreach (char character in properties)
                {
                    if (character == 'Y')
                        dt.SetValue(DataTable.Properties.Columns.CheckBox, rowNumber, "Y");

                    rowNumber += 1;
                }

                //Set captions
                B1GridColumnCheckBox columnSelect = grid.CheckBoxColumns[DataTable.Properties.Columns.CheckBox];
                columnSelect.Title = string.Empty;

                B1GridColumnEditText columnProperty = grid.EditTextColumns[DataTable.Properties.Columns.Property];
                columnProperty.Title = SboTranslation.Property;
                columnProperty.Editable = false;

                //For ignore checkbox
                form.UserDatasources[UserDatasources.IgnoreProperties].ValueAsString = propertiesIgnore;

                //For and/or option buttons
                if (propertiesAndOr == "O")
                    form.OptionBtns[OptionButtons.Or].Selected = true;
                else
                    form.OptionBtns[OptionButtons.And].Selected = true;

                grid.AutoResizeColumns();
            }

            finally
            {
                form.UnFreeze();
            }
        }

        /// <summary>
        /// When GetFromXml finds a saved layout, that form is reused. Only when it returns null is
        /// the form built item by item and saved with SaveToXML, so later openings skip
        /// construction. Positions are relative: Clear sits right of item "2", Select all right of
        /// Clear, and the And option below Or.
        /// </summary>
        private static B1Form DesignForm()
        {
            B1Form form = B1Form.GetFromXml(FormType);
            if (form == null)
            {
                form = new B1Form(SboTranslation.Properties, FormType, BoFormBorderStyle.fbs_Fixed, 365, 350, false);
                form.UserDatasources.Add(UserDatasources.IgnoreProperties, BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(UserDatasources.And, BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(UserDatasources.ParentForm, BoDataType.dt_SHORT_TEXT, 20);

                //Define, add grid items and columns
                B1DataTable dtProperties = form.DataTables.Add(DataTable.Properties.Uid);
                dtProperties.Columns.Add(DataTable.Properties.Columns.Property, BoFieldsType.ft_AlphaNumeric, 50);
                dtProperties.Columns.Add(DataTable.Properties.Columns.CheckBox, BoFieldsType.ft_Integer, 1);
                B1Grid properties = form.Grids.Add(Grid.Properties, dtProperties, 335, 240, BoMatrixSelect.ms_Auto);

                //Other items
                B1CheckBox cbIgnore = form.CheckBoxes.Add(CheckBoxes.IgnoreProperties, B1Print.LRF.Translation.IgnoreProperties, UserDatasources.IgnoreProperties, 100);
                B1Button btnClear = form.Buttons.Add(Buttons.ClearSelection, B1Print.LRF.Translation.ClearSelection, 100);
                B1Button btnAll = form.Buttons.Add(Buttons.SelectAll, SboTranslation.SelectAll, 100);
                B1Button btnCancel = form.Buttons.AddCancel();
                B1Button btnOK = form.Buttons.AddOk(Buttons.Ok, SboTranslation.Ok);
                B1OptionBtn optAnd = form.OptionBtns.Add(OptionButtons.And, SboTranslation.And, UserDatasources.And, string.Empty);
                // Both option buttons bind to the same one-character datasource, and Or is grouped
                // with And. SelectProperties checks only whether Or is selected.
                B1OptionBtn optOr = form.OptionBtns.Add(OptionButtons.Or, SboTranslation.Or, UserDatasources.And, OptionButtons.And);
                B1StaticText lblLink = form.StaticTexts.Add(StaticTexts.Link, B1Print.LRF.Translation.Link, 20);

                btnClear.PlaceRightTo("2", 2);
                btnAll.PlaceRightTo(btnClear, 2);
                properties.Move(5, 45);
                cbIgnore.Move(5, 5);
                optOr.Move(285, 5);
                optAnd.PlaceBelow(optOr, 2);
                lblLink.PlaceLeftTo(optOr, 2);

                form.AddSupportForHebrewLanguage();
                form.SaveToXML();
            }

            return form;
        }

        /// <summary>
        /// Appends each row's check value in row order and counts the Y values. For example, rows
        /// N, Y, Y give "NYY" and numberSelected 2, which is the same format OpenForm accepts. The
        /// ignore check box becomes Y or N, and the option buttons become O for Or and A otherwise.
        /// </summary>
        private static void SelectProperties(B1Form eventForm)
        {
            B1DataTable dt = eventForm.DataTables[DataTable.Properties.Uid];

            string selectedProperties = string.Empty;
            int numberSelected = 0;

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                string selected = dt.GetValueAsString(DataTable.Properties.Columns.CheckBox, i);

                selectedProperties += selected;
                if (selected == "Y")
                    numberSelected += 1;
            }

            //Check "ignore properties" check box
            string ignoreProperties = eventForm.CheckBoxes[CheckBoxes.IgnoreProperties].Checked ? "Y" : "N";

            //"And" or "Or" option buttons
            string propertiesAndOr = eventForm.OptionBtns[OptionButtons.Or].Selected ? "O" : "A";

            B1Form preview = B1Form.GetForm(eventForm.UserDatasources[UserDatasources.ParentForm].ValueAsString);

            // Only the account balance and schedule form types receive the data. For any other
            // caller type nothing is passed back, but the dialog still closes.
            switch (preview.TypeEx)
            {
                case "BOY_85_ACCTBAL":
                    AccountBalanceForm.SetPropertiesData(preview, selectedProperties, numberSelected, ignoreProperties, propertiesAndOr);
                    break;


                case "BOY_85_SFPRINT":
                    ScheduleForm.SetPropertiesData(preview, selectedProperties, numberSelected, ignoreProperties, propertiesAndOr);
                    break;


            }

            eventForm.Close();
        }

        private static void SelectOrDeselectAllPropertiesInGrid(B1Form formProperties, string value)
        {
            B1DataTable dtProperties = formProperties.DataTables[DataTable.Properties.Uid];

            formProperties.Freeze();

            for (int i = 0; i < dtProperties.Rows.Count; i++)
                dtProperties.SetValue(DataTable.Properties.Columns.CheckBox, i, value);

            formProperties.UnFreeze();
        }

        /// <summary>
        /// The scan stops at the first Y. For example, rows N, Y, N set checkAll to false at row 1,
        /// so every row becomes N. Rows N, N, N leave checkAll true, so every row becomes Y. An
        /// empty table does nothing.
        /// </summary>
        private static void CheckAndSelectAllOrNoCheckBoxesInProperties(B1Form eventForm)
        {
            B1DataTable dtProperties = eventForm.DataTables[DataTable.Properties.Uid];
            if (dtProperties.Rows.Count > 0)
            {
                bool checkAll = true;
                for (int i = 0; i < dtProperties.Rows.Count && checkAll != false; i++)
                {
                    string value = dtProperties.GetValueAsString(DataTable.Properties.Columns.CheckBox, i);
                    if (value == "Y")
                        checkAll = false;
                }

                SelectOrDeselectAllPropertiesInGrid(eventForm, checkAll ? "Y" : "N");
            }
        }

        #endregion
    }
}
