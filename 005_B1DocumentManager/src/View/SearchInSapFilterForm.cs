/*
 * Runs a dialog for choosing which object types the search form covers, shown as a grid of check
 * boxes over a data table of type codes. OpenForm stores the calling form's uid in a user data
 * source and fills one row per code from GetAllObjectTypes, checked where the code is in the given
 * selection. FormatGrid turns the code column into a read-only combo that shows captions. OK
 * collects the checked codes, closes the dialog and passes them to SearchForm if the parent is
 * still open; Save as default stores the same list without closing.
 */
using System.Collections.Generic;
using B1DocumentManager.Control;
using B1DocumentManager.LRF;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.Enviroment;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace B1DocumentManager.View
{
    public class SearchInSapFilterForm : ModuleFormAdapter
    {
        public const string FormType = "BOY_95_SISFF";

        public SearchInSapFilterForm(AddonData addonData)
            : base(addonData)
        {
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx == FormType)
            {
                // Both buttons read the check column through GetSelectedObjectTypes.
                if (pVal.IsItemPressed(Button.Ok))
                {
                    List<string> selectedObjectTypes = GetSelectedObjectTypes(eventForm);
                    // Read before Close, while the dialog and its data source still exist.
                    string parentFormUid = eventForm.UserDatasources[UserdataSource.ParentFormUid].ValueAsString;

                    eventForm.Close();

                    // The list goes to the form that is active after the close; the stored uid
                    // only decides whether it is sent.
                    if (B1Form.IsFormOpen(parentFormUid))
                        SearchForm.UpdateSelectedObjectTypes(B1Form.ActiveForm, selectedObjectTypes);
                }
                else if (pVal.IsItemPressed(Button.SaveAsDefault))
                {
                    List<string> selectedObjectTypes = GetSelectedObjectTypes(eventForm);

                    // The dialog stays open and nothing is passed to the search form.
                    SearchableBusinessObjectController.Update(selectedObjectTypes);

                    Notification.StatusbarSuccess(Translation.SelectionSaved);
                }
            }
        }

        /// <summary>
        /// Returns codes of rows whose check column is exactly "Y", in grid order and without
        /// duplicates.
        /// </summary>
        private static List<string> GetSelectedObjectTypes(B1Form eventForm)
        {
            List<string> selectedObjectTypes = new List<string>();
            B1DataTable dt = eventForm.DataTables[DataTable.ObjectTypes.Uid];

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                string check = dt.GetValueAsString(DataTable.ObjectTypes.Columns.Checked, i);

                if (check =="Y")
                {
                    string objecttype = dt.GetValueAsString(DataTable.ObjectTypes.Columns.ObjectType, i);

                    if (!selectedObjectTypes.Contains(objecttype))
                        selectedObjectTypes.Add(objecttype);
                }
            }
            return selectedObjectTypes;
        }

        /// <summary>
        /// UnFreeze is in finally, so the dialog is left unfrozen even if filling or formatting
        /// throws.
        /// </summary>
        public static void OpenForm(string parentFormUid, List<string> selectedObjectTypes)
        {
            B1Form form = DesignForm();

            try
            {
                form.Freeze();

                form.UserDatasources[UserdataSource.ParentFormUid].ValueAsString = parentFormUid;

                FillDataTableWithAllObjectTypesAndMarkSelected(form, selectedObjectTypes);

                FormatGrid(form);
            }
            finally
            {
                form.UnFreeze();
            }
        }

        /// <summary>
        /// Sets column captions and the combo display. Valid values are added only while the column
        /// has none, so they are set once. Each code from GetAllObjectTypes has a caption here, and
        /// 540000006 is added in both places under the same SboVersion check.
        /// </summary>
        private static void FormatGrid(B1Form eventForm)
        {
            B1Grid grObjectTypes = eventForm.Grids[Grid.ObjectTypes];

            B1GridColumnCheckBox cbInclude = grObjectTypes.CheckBoxColumns[DataTable.ObjectTypes.Columns.Checked];
            cbInclude.TitleObject.Caption = string.Empty;

            B1GridColumnComboBox cbType = grObjectTypes.ComboBoxColumns[DataTable.ObjectTypes.Columns.ObjectType];
            cbType.Editable = false;
            cbType.TitleObject.Caption = SboTranslation.Type;

            if (cbType.ValidValues.Count == 0)
            {
                // Description display shows each row's caption instead of its code.
                cbType.DisplayType = BoComboDisplayType.cdt_Description;

                Dictionary<string, string> validValues = new Dictionary<string, string>
                    {
                        {"23", SboTranslation.Quotation},
                        {"17", SboTranslation.SalesOrder},
                        {"15", SboTranslation.Delivery},
                        {"16", SboTranslation.Return},
                        {"203", SboTranslation.ArDownPayment},
                        {"13", SboTranslation.ArInvoice},
                        {"14", SboTranslation.ArCreditMemo},
                        {"19", SboTranslation.ApCreditMemo},
                        {"204", SboTranslation.ApDownPayment},
                        {"20", SboTranslation.GoodsReceiptPo},
                        {"18", SboTranslation.ApInvoice}
                    };

                if (SboVersion.IsPurchaseQuotationSupported())
                    validValues.Add("540000006", SboTranslation.PurchaseQuotation);
                
                validValues.Add("22", SboTranslation.PurchaseOrder);
                validValues.Add("21", SboTranslation.GoodsReturns);
                validValues.Add("33", SboTranslation.Activity);
                validValues.Add("2", SboTranslation.BusinessPartner);
                validValues.Add("4", SboTranslation.Item);
                validValues.Add("97", SboTranslation.SalesOpportunity);
                validValues.Add("191", SboTranslation.ServiceCall);
                validValues.Add("24", SboTranslation.IncomingPayment);
                validValues.Add("46", SboTranslation.OutgoingPayment);
                validValues.Add("202", SboTranslation.ProductionOrder);
                validValues.Add("171", SboTranslation.Employee);

                cbType.SetValidValues(validValues);
            }

            grObjectTypes.AutoResizeColumns();
        }

        /// <summary>
        /// Adds all rows in one call, then writes each code with Y or N. Example: with a selection
        /// of 13 and 24, those two rows read Y and the rest N. A selected code missing from the
        /// list gets no row and is dropped at the next OK.
        /// </summary>
        private static void FillDataTableWithAllObjectTypesAndMarkSelected(B1Form eventForm, List<string> selectedObjectTypes)
        {
            B1DataTable dt = eventForm.DataTables[DataTable.ObjectTypes.Uid];

            List<string> objectTypes = GetAllObjectTypes();
            dt.Rows.Add(objectTypes.Count);
            for (int i = 0; i < objectTypes.Count; i++)
            {
                string objectType = objectTypes[i];

                dt.SetValue(DataTable.ObjectTypes.Columns.ObjectType, i, objectType);
                dt.SetValue(DataTable.ObjectTypes.Columns.Checked, i, selectedObjectTypes.Contains(objectType) ? "Y" : "N");
            }
        }

        /// <summary>
        /// The order here is the grid's row order; the conditional code, when present, follows the
        /// first twelve.
        /// </summary>
        private static List<string> GetAllObjectTypes()
        {
            List<string> objectTypes = new List<string>
                {
                    "2",
                    "4",
                    "171",
                    "33",
                    "97",
                    "23",
                    "17",
                    "15",
                    "16",
                    "13",
                    "14",
                    "203"
                };

            if (SboVersion.IsPurchaseQuotationSupported())
                objectTypes.Add("540000006");
            
            objectTypes.Add("22");
            objectTypes.Add("20");
            objectTypes.Add("21");
            objectTypes.Add("18");
            objectTypes.Add("19");
            objectTypes.Add("204");
            objectTypes.Add("191");
            objectTypes.Add("24");
            objectTypes.Add("46");
            objectTypes.Add("202");

            return objectTypes;
        }

        /// <summary>
        /// Builds the dialog only when no stored XML design is found, then saves it for later
        /// calls; the one-character check column holds Y or N.
        /// </summary>
        private static B1Form DesignForm()
        {
            B1Form form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                form = new B1Form(Translation.SearchInSapFilter, FormType, BoFormBorderStyle.fbs_Fixed, 430,
                                  480, false);

                form.UserDatasources.Add(UserdataSource.ParentFormUid, BoDataType.dt_SHORT_TEXT, 254);

                B1DataTable dtObjectTypes = form.DataTables.Add(DataTable.ObjectTypes.Uid);
                dtObjectTypes.Columns.Add(DataTable.ObjectTypes.Columns.Checked, BoFieldsType.ft_AlphaNumeric, 1);
                dtObjectTypes.Columns.Add(DataTable.ObjectTypes.Columns.ObjectType, BoFieldsType.ft_AlphaNumeric, 20);

                B1Grid grObjectTypes = form.Grids.Add(Grid.ObjectTypes, dtObjectTypes, width: 400, height: 400);

                form.Buttons.AddBottomRight(Button.SaveAsDefault, Translation.SaveAsMyDefault, 150);
                form.Buttons.AddOk(Button.Ok, SboTranslation.Ok);
                form.Buttons.AddCancel();

                grObjectTypes.Move(5, 5);

                form.AddSupportForHebrewLanguage();

                form.SaveToXML();
            }

            return form;
        }

        private struct DataTable
        {
            public struct ObjectTypes
            {
                #region Constants

                public const string Uid = "BOY_1";

                #endregion

                public struct Columns
                {
                    #region Constants

                    public const string ObjectType = "BOY_2";
                    public const string Checked = "BOY_6";

                    #endregion
                }
            }
        }

        private struct Grid
        {
            #region Constants

            public const string ObjectTypes = "BOY_3";

            #endregion
        }

        private struct UserdataSource
        {
            #region Constants

            public const string ParentFormUid = "BOY_4";

            #endregion
        }

        private struct Button
        {
            #region Constants

            public const string Ok = "BOY_5";
            public const string SaveAsDefault = "BOY_7";

            #endregion
        }
    }
}
