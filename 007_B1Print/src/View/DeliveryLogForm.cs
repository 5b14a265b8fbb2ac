/*
 * Lists logged delivery entries (action, object type, key, number, date, time, user, business
 * partner and remarks) in a read-only grid, filtered by object type, a single object, business
 * partner, action, user and date range. OpenForm gets the layout from DesignForm, fills the three
 * filter combo boxes and formats the grid. When a source form is passed, FillBasedOnSource copies
 * that form's object type, key and number into the filters and runs the search at once. EventItem
 * routes later events: choose-from-list picks write a key and a number into shared user data
 * sources, ChangeSelectedType clears them on each type change, and ShowDeliveries reads the
 * filters to fill the result data table. Link buttons read the same sources, or the grid's hidden
 * key column, to open the chosen object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SAPbouiCOM;
using SBO.Businesslogic;
using SBO.UI.FormItems;
using SBO.UI;
using SBO.UI.Events;
using B1Print.LRF;
using B1Print.Control;
using SBO.Enviroment;

using SBO.ID;
using SBO.QuariFen;
using SBO.QuariFen.LRF;

namespace B1Print.View
{
    /// <summary>
    /// Adapter whose work is done by static helpers that take the B1Form to act on. The instance
    /// only forwards construction to the base and overrides EventItem, so no per-form state is kept
    /// in fields; all state lives in the form's user data sources and data table.
    /// </summary>
    public class DeliveryLogForm : ModuleFormAdapter
    {
        /// <summary>
        /// Used twice: as the key DesignForm passes to GetFromXml, and as the filter in EventItem
        /// that keeps this handler from acting on events of other forms.
        /// </summary>
        public const string FormType = "BOY_85_DEL_LOG";

        /// <summary>
        /// Choose-from-list UIDs: one for the business partner field and one for each object type
        /// the number field can pick. DesignForm registers each against an object type code, and
        /// ChangeSelectedType later finds the right list by that code, not by these names.
        /// </summary>
        private struct ChooseFromList { public const string NumberSalesQuotation = "BOY_30", NumberSalesOrder = "BOY_31", NumberSalesDelivery = "BOY_32", NumberSalesReturn = "BOY_33", NumberSalesDownPayment = "BOY_34", NumberSalesInvoice = "BOY_35", NumberSalesCreditMemo = "BOY_36", NumberPurchaseQuotation = "BOY_37", NumberPurchaseOrder = "BOY_38", NumberPurchaseDelivery = "BOY_39", NumberPurchaseReturn = "BOY_40", NumberPurchaseDownPayment = "BOY_41", NumberPurchaseInvoice = "BOY_42", NumberPurchaseCreditMemo = "BOY_43", NumberIncomingPayment = "BOY_44", NumberOutgoingPayment = "BOY_45", NumberActivity = "BOY_46", NumberSalesOpportunity = "BOY_47", NumberServiceCall = "BOY_48", NumberServiceContract = "BOY_49", NumberCustomerEquipmentCard = "BOY_50", NumberSolutionKnowledgeBase = "BOY_51", BusinessPartner = "BOY_18", NumberPickList = "BOY_52", NumberProductionOrder = "BOY_53", BomCode = "BOY_54", NumberInventoryTransfer = "BOY_57", NumberGoodsIssue = "BOY_55", NumberGoodsReceipt = "BOY_56"; }

        private struct UserDataSource
        {
            /// <summary>
            /// Filter values bound to the form's controls. PrimaryKey is never shown and holds the
            /// key of the chosen object, while Number holds what the user sees. ShowDeliveries
            /// passes PrimaryKey to the search and does not read Number.
            /// </summary>
            public const string Action = "BOY_19", ObjectType = "BOY_20", Number = "BOY_21", PrimaryKey = "BOY_22", BusinessPartner = "BOY_23", User = "BOY_24", FromDate = "BOY_25", ToDate = "BOY_26";
        }

        private struct Combobox { public const string Action = "BOY_12", Type = "BOY_13", User = "BOY_14"; }

        private struct LinkedButton { public const string Number = "BOY_15", BusinessPartner = "BOY_16"; }

        private struct StaticText
        {
            public const string Action = "BOY_1", Type = "BOY_2", Number = "BOY_3", BusinessPartner = "BOY_4", User = "BOY_5", FromDate = "BOY_6", ToDate = "BOY_7";
        }

        private struct EditText { public const string Number = "BOY_8", BusinessPartner = "BOY_9", FromDate = "BOY_10", ToDate = "BOY_11"; }

        /// <summary>
        /// Column UIDs of the result table. ShowDeliveries writes every column, FormatGrid sets
        /// captions and display, and GoToLineDocument reads ObjectType, Id and PrimaryKey to decide
        /// where a link arrow leads.
        /// </summary>
        private struct DataTable { public struct Result { public const string Uid = "BOY_27"; public struct Columns { public const string Action = "BOY_27a", ObjectType = "BOY_27b", Id = "BOY_27c", PrimaryKey = "BOY_27d", Remarks = "BOY_27e", User = "BOY_27f", Date = "BOY_27g", Time = "BOY_27h", BusinessPartner = "BOY_27i"; } } }

        private struct Grid { public const string Result = "BOY_29"; }

        private struct Button { public const string Show = "BOY_28"; }

        public DeliveryLogForm(AddonData addonData)
            : base(addonData)
        { }

        /// <summary>
        /// Entry point. The optional source form lets a caller open the log already filtered to the
        /// object shown on that form.
        /// </summary>
        public static void OpenForm(B1Form sourceForm = null)
        {
            var form = DesignForm();

            try
            {
                // Freezing batches the combo, grid and filter changes into one redraw; the finally
                // block unfreezes even when filling throws.
                form.Freeze();

                var comUser = form.ComboBoxes[Combobox.User];
                comUser.ExpandType = BoExpandType.et_ValueDescription;
                // Users are keyed by internal key and shown by user name. The empty-key entry put
                // in front is labelled All; ShowDeliveries reads this source as an integer.
                var userValidValues = ValidValuesHelper.Common.GetUsers(UserValidValueKeyOption.InternalKey, UserValidValueValueOption.Username);
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(string.Empty, SboTranslation.All), ref userValidValues);
                comUser.SetValidValues(userValidValues);

                var comAction = form.ComboBoxes[Combobox.Action];
                comAction.ExpandType = BoExpandType.et_ValueDescription;
                // The same action list is given to the grid's action column in FormatGrid, so
                // filter and column share keys.
                var actionValidValues = B1Print.Control.ReportActionController.GetReportActionTypesAsValidValues();
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(string.Empty, SboTranslation.All), ref actionValidValues);
                comAction.SetValidValues(actionValidValues);

                var comType = form.ComboBoxes[Combobox.Type];
                comType.ExpandType = BoExpandType.et_ValueDescription;
                // The front entry has an empty key; ChangeSelectedType treats an empty type as "no
                // single object" and disables the number field.
                var objectTypes = DeliveryLogForm.GetObjectTypesAsValidValues();
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(string.Empty, SboTranslation.All), ref objectTypes);
                comType.SetValidValues(objectTypes);

                // The grid is formatted before FillBasedOnSource because that call may run
                // ShowDeliveries and fill the grid straight away.
                FormatGrid(form);
                FillBasedOnSource(sourceForm, form);
            }
            finally
            {
                form.UnFreeze();
            }
        }

        /// <summary>
        /// Presets the filters from the form the log was opened from, and runs the search. With a
        /// null source, or a source whose form type maps to no object type, nothing changes and no
        /// search runs.
        /// </summary>
        private static void FillBasedOnSource(B1Form sourceForm, B1Form f)
        {
            if (sourceForm != null)
            {
                var formType = sourceForm.TypeEx;
                var objectType = ObjectType.GetFromFormType(formType);

                if (!string.IsNullOrEmpty(objectType))
                {
                    // ChangeSelectedType clears PrimaryKey and Number and sets the number field's
                    // choose-from-list and enabled state for the type. It must run before the key
                    // and number are written below, or it would wipe them.
                    f.EditTexts[EditText.Number].Enabled = true;
                    f.UserDatasources[UserDataSource.ObjectType].ValueAsString = objectType;
                    DeliveryLogForm.ChangeSelectedType(f);

                    // The business partner is taken from the source form, so the search is
                    // narrowed to that partner as well as to the object.
                    var bpModel = B1Print.Control.UI.UiBusinessPartnerMapper.GetBpModel(sourceForm, null);

                    f.UserDatasources[UserDataSource.BusinessPartner].ValueAsString = bpModel.BpCode;

                    string tableName;

                    // The table for the source's form type names the DB data source on the source
                    // form that holds the header fields read below.
                    tableName = Table.GetFromFormType(formType);

                    var source = sourceForm.DBDatasources[tableName];

                    var primaryKey = f.UserDatasources[UserDataSource.PrimaryKey];
                    var number = f.UserDatasources[UserDataSource.Number];

                    // Sales and purchase documents are keyed by DocEntry while users see DocNum,
                    // so both are copied separately.
                    if (SBO.ID.FormType.IsSalesOrPurchaseDocument(formType))
                    {
                        primaryKey.ValueAsInteger = source.GetValueAsInteger("DocEntry");
                        number.ValueAsInteger = source.GetValueAsInteger("DocNum");
                    }
                    else
                    {
                        // The other form types mostly use one field as both key and shown number.
                        // For example, if the "651" form shows ClgCode 1234, PrimaryKey and Number
                        // both become 1234.
                        switch (formType)
                        {
                            case "320":
                                var opprId = source.GetValueAsInteger("OpprId");
                                primaryKey.ValueAsInteger = opprId;
                                number.ValueAsInteger = opprId;

                                break;
                            case "170":
                                primaryKey.ValueAsInteger = source.GetValueAsInteger("DocEntry");
                                number.ValueAsInteger = source.GetValueAsInteger("DocNum");

                                break;
                            case "426":
                                primaryKey.ValueAsInteger = source.GetValueAsInteger("DocEntry");
                                number.ValueAsInteger = source.GetValueAsInteger("DocNum");

                                break;
                            case "651":
                                var clgCode = source.GetValueAsInteger("ClgCode");
                                primaryKey.ValueAsInteger = clgCode;
                                number.ValueAsInteger = clgCode;

                                break;
                            case "60110":
                                var callId = source.GetValueAsInteger("callID");
                                primaryKey.ValueAsInteger = callId;
                                number.ValueAsInteger = callId;

                                break;
                            case "60150":
                                var insId = source.GetValueAsInteger("insID");
                                primaryKey.ValueAsInteger = insId;
                                number.ValueAsInteger = insId;

                                break;
                            case "60126":
                                var contractId = source.GetValueAsInteger("ContractId");
                                primaryKey.ValueAsInteger = contractId;
                                number.ValueAsInteger = contractId;

                                break;
                            case "60120":
                                var sltCode = source.GetValueAsInteger("SltCode");
                                primaryKey.ValueAsInteger = sltCode;
                                number.ValueAsInteger = sltCode;

                                break;
                            case "85":
                                var absEntry = source.GetValueAsInteger("AbsEntry");
                                primaryKey.ValueAsInteger = absEntry;
                                number.ValueAsInteger = absEntry;

                                break;
                            case "940":
                                primaryKey.ValueAsInteger = source.GetValueAsInteger("DocEntry");
                                number.ValueAsInteger = source.GetValueAsInteger("DocNum");

                                break;
                            case "720":
                                primaryKey.ValueAsInteger = source.GetValueAsInteger("DocEntry");
                                number.ValueAsInteger = source.GetValueAsInteger("DocNum");

                                break;
                            case "721":
                                primaryKey.ValueAsInteger = source.GetValueAsInteger("DocEntry");
                                number.ValueAsInteger = source.GetValueAsInteger("DocNum");

                                break;
                            // This type's key is a text code, so it is copied as a string rather
                            // than as an integer.
                            case "672":
                                var bomCode = source.GetValueAsString("Code");
                                primaryKey.ValueAsString = bomCode;
                                number.ValueAsString = bomCode;

                                break;
                            case "65211":
                                primaryKey.ValueAsInteger = source.GetValueAsInteger("DocEntry");
                                number.ValueAsInteger = source.GetValueAsInteger("DocEntry");

                                break;
                            // Unknown form types leave key and number empty, as ChangeSelectedType
                            // left them, so the search that follows filters only by type and
                            // business partner.
                            default:
                                break;
                        }
                    }

                    // Runs the search at once, so the grid opens already filled for the source
                    // object.
                    DeliveryLogForm.ShowDeliveries(f);
                }
            }
        }

        /// <summary>
        /// Sets captions, sorting and display for each result column. Column values come from
        /// ShowDeliveries; this only shapes how they look.
        /// </summary>
        private static void FormatGrid(B1Form f)
        {
            var grid = f.Grids[Grid.Result];
            // Disabling the grid makes the result read-only; link arrows still raise events
            // handled in EventItem.
            grid.Enabled = false;

            var actionCombo = grid.ComboBoxColumns[DataTable.Result.Columns.Action];
            actionCombo.TitleObject.Caption = Translation.Action;
            actionCombo.TitleObject.Sortable = true;
            // cdt_Description shows the caption of the stored key. For example, the user column
            // stores the internal key and shows the user name.
            actionCombo.DisplayType = BoComboDisplayType.cdt_Description;
            actionCombo.SetValidValues(B1Print.Control.ReportActionController.GetReportActionTypesAsValidValues());

            var userCombo = grid.ComboBoxColumns[DataTable.Result.Columns.User];
            userCombo.TitleObject.Caption = SboTranslation.User;
            userCombo.TitleObject.Sortable = true;
            userCombo.DisplayType = BoComboDisplayType.cdt_Description;
            userCombo.SetValidValues(ValidValuesHelper.Common.GetUsers(UserValidValueKeyOption.InternalKey, UserValidValueValueOption.Username));

            var objectTypeCombo = grid.ComboBoxColumns[DataTable.Result.Columns.ObjectType];
            objectTypeCombo.TitleObject.Caption = SboTranslation.Type;
            objectTypeCombo.TitleObject.Sortable = true;
            objectTypeCombo.DisplayType = BoComboDisplayType.cdt_Description;
            // Unlike the filter combo, this list has no All entry, because each row holds a real
            // object type.
            objectTypeCombo.SetValidValues(DeliveryLogForm.GetObjectTypesAsValidValues());

            var dateText = grid.EditTextColumns[DataTable.Result.Columns.Date];
            dateText.TitleObject.Caption = SboTranslation.Date;
            dateText.TitleObject.Sortable = true;

            var idText = grid.EditTextColumns[DataTable.Result.Columns.Id];
            idText.TitleObject.Caption = SboTranslation.Id;
            idText.TitleObject.Sortable = true;
            // This setting gives the Id column link arrows. Their press is cancelled in
            // GoToLineDocument, which chooses the target from the row's object type instead.
            idText.LinkedObjectType = "143";

            var bpText = grid.EditTextColumns[DataTable.Result.Columns.BusinessPartner];
            bpText.TitleObject.Caption = SboTranslation.BusinessPartner;
            bpText.TitleObject.Sortable = true;
            bpText.LinkedObjectType = "2";

            var timeText = grid.EditTextColumns[DataTable.Result.Columns.Time];
            timeText.TitleObject.Caption = SboTranslation.Time;
            timeText.TitleObject.Sortable = true;

            var remarksText = grid.EditTextColumns[DataTable.Result.Columns.Remarks];
            remarksText.TitleObject.Caption = SboTranslation.Remarks;
            remarksText.TitleObject.Sortable = true;

            var primaryKeyText = grid.EditTextColumns[DataTable.Result.Columns.PrimaryKey];
            // Hidden from view but still read by GoToLineDocument to open the row's object by its
            // key.
            primaryKeyText.Visible = false;

            grid.AutoResizeColumns();
        }

        /// <summary>
        /// Maps object type codes to captions. Dictionary.Add throws on a duplicate key, so every
        /// code here appears once. The map is used as-is for the grid column and with an All entry
        /// in front for the filter combo.
        /// </summary>
        private static Dictionary<String, String> GetObjectTypesAsValidValues()
        {
            var objectTypes = new Dictionary<String, String>();
            objectTypes.Add("23", SboTranslation.SalesQuotation);
            objectTypes.Add("17", SboTranslation.SalesOrder);
            objectTypes.Add("15", SboTranslation.Delivery);
            objectTypes.Add("16", SboTranslation.Return);
            objectTypes.Add("203", SboTranslation.ArDownPayment);
            objectTypes.Add("13", SboTranslation.ArInvoice);
            objectTypes.Add("14", SboTranslation.ArCreditMemo);

            // Added only under the same version check that guards its choose-from-list in
            // DesignForm, so the combo never offers a type with no list behind it.
            if (SboVersion.IsPurchaseQuotationSupported())
            {
                objectTypes.Add("540000006", SboTranslation.PurchaseQuotation);
            }

            objectTypes.Add("22", SboTranslation.PurchaseOrder);
            objectTypes.Add("20", SboTranslation.GoodsReceiptPo);
            objectTypes.Add("21", SboTranslation.GoodsReturns);
            objectTypes.Add("204", SboTranslation.ApDownPayment);
            objectTypes.Add("18", SboTranslation.ApInvoice);
            objectTypes.Add("19", SboTranslation.ApCreditMemo);
            objectTypes.Add("24", SboTranslation.IncomingPayment);
            objectTypes.Add("46", SboTranslation.OutgoingPayment);
            // Type "2" gets its own handling: ChangeSelectedType disables the number field for it,
            // and GoToLineDocument opens it by the Id column.
            objectTypes.Add("2", Translation.AccountBalance);
            objectTypes.Add("33", SboTranslation.Activity);
            objectTypes.Add("97", SboTranslation.SalesOpportunity);
            objectTypes.Add("191", SboTranslation.ServiceCall);
            objectTypes.Add("190", SboTranslation.ServiceContract);
            objectTypes.Add("176", SboTranslation.CustomerEquipmentCard);
            objectTypes.Add("189", SboTranslation.SolutionKnowledgebase);
            // A non-numeric key for dunning entries. ChangeSelectedType gives it no number filter,
            // and GoToLineDocument opens it through a menu rather than a link.
            objectTypes.Add("BOY_DUN", Translation.DunningWizard);
            objectTypes.Add("156", SboTranslation.PickList);
            objectTypes.Add("67", SboTranslation.InventoryTransfer);
            objectTypes.Add("60", SboTranslation.GoodsIssue);
            objectTypes.Add("59", SboTranslation.GoodsReceipt);
            objectTypes.Add("66", SboTranslation.BillOfMaterials);
            objectTypes.Add("202", SboTranslation.ProductionOrder);

            return objectTypes;
        }

        /// <summary>
        /// Returns the form from GetFromXml when that yields one; only when it yields null is the
        /// layout built here, ending with SaveToXML. Code that must run on every open, such as
        /// filling combo boxes, belongs in OpenForm, not here.
        /// </summary>
        private static B1Form DesignForm()
        {
            var f = B1Form.GetFromXml(FormType);

            if (f == null)
            {
                f = new B1Form(Translation.DeliveryLog, FormType, BoFormBorderStyle.fbs_Fixed, 900, 500);

                f.AddUniversalLinkButton();

                // Lengths match the result table columns for action (8), business partner (15) and
                // user (8), so values move between filter and grid without truncation.
                f.UserDatasources.Add(UserDataSource.Action, BoDataType.dt_SHORT_TEXT, 8);
                f.UserDatasources.Add(UserDataSource.BusinessPartner, BoDataType.dt_SHORT_TEXT, 15);
                f.UserDatasources.Add(UserDataSource.PrimaryKey, BoDataType.dt_SHORT_TEXT, 20);
                f.UserDatasources.Add(UserDataSource.FromDate, BoDataType.dt_DATE);
                f.UserDatasources.Add(UserDataSource.Number, BoDataType.dt_SHORT_TEXT, 20);
                f.UserDatasources.Add(UserDataSource.ToDate, BoDataType.dt_DATE);
                f.UserDatasources.Add(UserDataSource.ObjectType, BoDataType.dt_SHORT_TEXT, 20);
                f.UserDatasources.Add(UserDataSource.User, BoDataType.dt_SHORT_TEXT, 8);


                // Each list is registered against an object type code; ChangeSelectedType scans
                // these codes to attach the matching list to the number field.
                f.ChooseFromLists.Add(ChooseFromList.BusinessPartner, "2");
                f.ChooseFromLists.Add(ChooseFromList.NumberActivity, "33");
                f.ChooseFromLists.Add(ChooseFromList.NumberCustomerEquipmentCard, "176");
                f.ChooseFromLists.Add(ChooseFromList.NumberIncomingPayment, "24");
                f.ChooseFromLists.Add(ChooseFromList.NumberOutgoingPayment, "46");
                f.ChooseFromLists.Add(ChooseFromList.NumberPurchaseCreditMemo, "19");
                f.ChooseFromLists.Add(ChooseFromList.NumberPurchaseDelivery, "20");
                f.ChooseFromLists.Add(ChooseFromList.NumberPurchaseDownPayment, "204");
                f.ChooseFromLists.Add(ChooseFromList.NumberPurchaseInvoice, "18");
                f.ChooseFromLists.Add(ChooseFromList.NumberPurchaseOrder, "22");

                // Same version check as in GetObjectTypesAsValidValues, keeping lists and combo
                // entries in step.
                if (SboVersion.IsPurchaseQuotationSupported())
                {
                    f.ChooseFromLists.Add(ChooseFromList.NumberPurchaseQuotation, "540000006");
                }

                f.ChooseFromLists.Add(ChooseFromList.NumberPurchaseReturn, "21");
                f.ChooseFromLists.Add(ChooseFromList.NumberSalesCreditMemo, "14");
                f.ChooseFromLists.Add(ChooseFromList.NumberSalesDelivery, "15");
                f.ChooseFromLists.Add(ChooseFromList.NumberSalesDownPayment, "203");
                f.ChooseFromLists.Add(ChooseFromList.NumberSalesInvoice, "13");
                f.ChooseFromLists.Add(ChooseFromList.NumberSalesOpportunity, "97");
                f.ChooseFromLists.Add(ChooseFromList.NumberSalesOrder, "17");
                f.ChooseFromLists.Add(ChooseFromList.NumberSalesQuotation, "23");
                f.ChooseFromLists.Add(ChooseFromList.NumberSalesReturn, "16");
                f.ChooseFromLists.Add(ChooseFromList.NumberServiceCall, "191");
                f.ChooseFromLists.Add(ChooseFromList.NumberServiceContract, "190");
                f.ChooseFromLists.Add(ChooseFromList.NumberSolutionKnowledgeBase, "189");
                f.ChooseFromLists.Add(ChooseFromList.NumberPickList, "156");
                f.ChooseFromLists.Add(ChooseFromList.NumberProductionOrder, "202");
                f.ChooseFromLists.Add(ChooseFromList.BomCode, "66");
                f.ChooseFromLists.Add(ChooseFromList.NumberInventoryTransfer, "67");
                f.ChooseFromLists.Add(ChooseFromList.NumberGoodsIssue, "60");
                f.ChooseFromLists.Add(ChooseFromList.NumberGoodsReceipt, "59");


                // Backs the result grid. Date is a real date column, while Time is text because
                // ShowDeliveries writes Time.ToString().
                var dtResult = f.DataTables.Add(DataTable.Result.Uid);
                dtResult.Columns.Add(DataTable.Result.Columns.Action, BoFieldsType.ft_AlphaNumeric, 8);
                dtResult.Columns.Add(DataTable.Result.Columns.ObjectType, BoFieldsType.ft_AlphaNumeric, 20);
                dtResult.Columns.Add(DataTable.Result.Columns.PrimaryKey, BoFieldsType.ft_AlphaNumeric, 50);
                dtResult.Columns.Add(DataTable.Result.Columns.Id, BoFieldsType.ft_AlphaNumeric, 50);
                dtResult.Columns.Add(DataTable.Result.Columns.Date, BoFieldsType.ft_Date, -1);
                dtResult.Columns.Add(DataTable.Result.Columns.Time, BoFieldsType.ft_AlphaNumeric, 20);
                dtResult.Columns.Add(DataTable.Result.Columns.BusinessPartner, BoFieldsType.ft_AlphaNumeric, 15);
                dtResult.Columns.Add(DataTable.Result.Columns.User, BoFieldsType.ft_AlphaNumeric, 8);
                dtResult.Columns.Add(DataTable.Result.Columns.Remarks, BoFieldsType.ft_AlphaNumeric, 254);

                var stAction = f.StaticTexts.Add(StaticText.Action, Translation.Action, 50);
                var stBp = f.StaticTexts.Add(StaticText.BusinessPartner, SboTranslation.BusinessPartner, 80);
                var stFrom = f.StaticTexts.Add(StaticText.FromDate, SboTranslation.From, 80);
                var stNumber = f.StaticTexts.Add(StaticText.Number, SboTranslation.Number, 80);
                var stTo = f.StaticTexts.Add(StaticText.ToDate, SboTranslation.To, 80);
                var stType = f.StaticTexts.Add(StaticText.Type, SboTranslation.Type, 50);
                var stUser = f.StaticTexts.Add(StaticText.User, SboTranslation.User, 50);


                var etBp = f.EditTexts.Add(EditText.BusinessPartner, SboTranslation.BusinessPartner, UserDataSource.BusinessPartner, 80); etBp.SetChooseFromList(ChooseFromList.BusinessPartner, "CardCode");
                var etFrom = f.EditTexts.Add(EditText.FromDate, SboTranslation.From, UserDataSource.FromDate, 80);
                // The number field starts disabled and is enabled by ChangeSelectedType only for a
                // type that has a single-object pick.
                var etNumber = f.EditTexts.Add(EditText.Number, SboTranslation.Number, UserDataSource.Number, 80); etNumber.Enabled = false;
                var etTo = f.EditTexts.Add(EditText.ToDate, SboTranslation.To, UserDataSource.ToDate, 80);


                var cbAction = f.ComboBoxes.Add(Combobox.Action, true, UserDataSource.Action, 70);
                var cbType = f.ComboBoxes.Add(Combobox.Type, true, UserDataSource.ObjectType, 200);
                var cbUser = f.ComboBoxes.Add(Combobox.User, true, UserDataSource.User, 200);


                var lbBp = f.LinkedButtons.Add(LinkedButton.BusinessPartner, EditText.BusinessPartner, BoLinkedObject.lf_BusinessPartner);
                // lf_None gives the button no fixed target; GoToDocument decides at press time
                // from the selected object type and key.
                var lbNumber = f.LinkedButtons.Add(LinkedButton.Number, EditText.Number, BoLinkedObject.lf_None);

                var grResult = f.Grids.Add(Grid.Result, dtResult, 0, 870, 385, BoMatrixSelect.ms_None); grResult.Enabled = false;

                f.Buttons.AddOk("2", SboTranslation.Cancel);
                var btnShow = f.Buttons.Add(Button.Show, Translation.ShowDeliveries, 135);


                // Only the first label gets an absolute position; the other filters are placed
                // after it, and the grid is placed below it.
                stType.Move(5, 5);
                f.PlaceItems(8, true, stType, cbType, stNumber, etNumber, stBp, etBp, stAction, cbAction, stUser, cbUser, stFrom, etFrom, stTo, etTo, btnShow);
                grResult.PlaceBelow(stType, 30);
                etNumber.LinkToLinkButton(lbNumber);
                etBp.LinkToLinkButton(lbBp);

                // Tab order runs through the filters in the same order as their layout.
                f.SetTabOrder(cbType, etNumber, etBp, cbAction, cbUser, etFrom, etTo);

                // Makes Show the default button, so Enter runs the search.
                f.DefButton = Button.Show;
                f.AddSupportForHebrewLanguage();
                f.SaveToXML();
            }

            return f;
        }

        /// <summary>
        /// Dispatches item events of this form. The branches form one else-if chain, so at most one
        /// handler runs per event.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            // The base handler runs first for every event, before this form's own handling.
            base.EventItem(pVal, eventForm);

            // Events of other forms pass through untouched.
            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsItemPressed(Button.Show))
                {
                    ShowDeliveries(eventForm);
                }
                else if (pVal.IsChooseFromList(EditText.BusinessPartner, ChooseFromList.BusinessPartner))
                {
                    // A business partner pick writes CardCode straight into the data source bound
                    // to the field.
                    eventForm.UserDatasources[UserDataSource.BusinessPartner].ValueAsString = pVal.SelectedObjects.GetValueAsString("CardCode");
                }
                else if (pVal.IsComboSelect(Combobox.Type))
                {
                    DeliveryLogForm.ChangeSelectedType(eventForm);
                }
                else if (pVal.IsValidate(EditText.Number))
                {
                    // Clearing the number by hand also clears the hidden key; otherwise the search
                    // would still filter by the old object.
                    DeliveryLogForm.ClearDocEntryIfNumberIsCleared(eventForm);
                }
                else if (pVal.IsChooseFromList(EditText.Number, ChooseFromList.NumberSalesInvoice) ||
                    pVal.IsChooseFromList(EditText.Number, ChooseFromList.NumberSalesOrder) ||
                    pVal.IsChooseFromList(EditText.Number, ChooseFromList.NumberSalesDelivery) ||
                    pVal.IsChooseFromList(EditText.Number, ChooseFromList.NumberSalesReturn) ||
                    pVal.IsChooseFromList(EditText.Number, ChooseFromList.NumberSalesDownPayment) ||
                    pVal.IsChooseFromList(EditText.Number, ChooseFromList.NumberSalesQuotation) ||
                    pVal.IsChooseFromList(EditText.Number, ChooseFromList.NumberSalesCreditMemo) ||
                    pVal.IsChooseFromList(EditText.Number, ChooseFromList.NumberPurchaseDelivery) ||
                    pVal.IsChooseFromList(EditText.Number, ChooseFromList.NumberPurchaseDownPayment) ||
                    pVal.IsChooseFromList(EditText.Number, ChooseFromList.NumberPurchaseInvoice) ||
                    pVal.IsChooseFromList(EditText.Number, ChooseFromList.NumberPurchaseQuotation) ||
                    pVal.IsChooseFromList(EditText.Number, ChooseFromList.NumberPurchaseReturn) ||
                    pVal.IsChooseFromList(EditText.Number, ChooseFromList.NumberPurchaseCreditMemo) ||
                    pVal.IsChooseFromList(EditText.Number, ChooseFromList.NumberInventoryTransfer) ||
                    pVal.IsChooseFromList(EditText.Number, ChooseFromList.NumberPurchaseOrder) ||
                    pVal.IsChooseFromList(EditText.Number, ChooseFromList.NumberGoodsReceipt) ||
                    pVal.IsChooseFromList(EditText.Number, ChooseFromList.NumberGoodsIssue))
                {
                    // Document objects carry DocEntry as key and DocNum as the shown number, so
                    // both are copied from the picked row.
                    DeliveryLogForm.ChooseDocument(eventForm, pVal, "DocEntry", "DocNum");
                }
                else if (pVal.IsChooseFromList(EditText.Number, ChooseFromList.NumberPickList))
                {
                    // Pick lists have no separate document number, so AbsEntry fills both key and
                    // number.
                    DeliveryLogForm.ChooseDocument(eventForm, pVal, "AbsEntry", "AbsEntry");
                }
                else if (pVal.IsChooseFromList(EditText.Number, ChooseFromList.NumberActivity))
                {
                    // The one-field overload uses ClgCode as both key and shown number.
                    DeliveryLogForm.ChooseDocument(eventForm, pVal, "ClgCode");
                }
                else if (pVal.IsChooseFromList(EditText.Number, ChooseFromList.NumberCustomerEquipmentCard))
                {
                    DeliveryLogForm.ChooseDocument(eventForm, pVal, "insID");
                }
                else if (pVal.IsChooseFromList(EditText.Number, ChooseFromList.NumberIncomingPayment))
                {
                    // Payments, like the documents above, are keyed by DocEntry and shown by
                    // DocNum.
                    DeliveryLogForm.ChooseDocument(eventForm, pVal, "DocEntry", "DocNum");
                }
                else if (pVal.IsChooseFromList(EditText.Number, ChooseFromList.NumberOutgoingPayment))
                {
                    DeliveryLogForm.ChooseDocument(eventForm, pVal, "DocEntry", "DocNum");
                }
                else if (pVal.IsChooseFromList(EditText.Number, ChooseFromList.NumberSalesOpportunity))
                {
                    DeliveryLogForm.ChooseDocument(eventForm, pVal, "OpprId");
                }
                else if (pVal.IsChooseFromList(EditText.Number, ChooseFromList.NumberServiceCall))
                {
                    DeliveryLogForm.ChooseDocument(eventForm, pVal, "callID");
                }
                else if (pVal.IsChooseFromList(EditText.Number, ChooseFromList.NumberServiceContract))
                {
                    DeliveryLogForm.ChooseDocument(eventForm, pVal, "ContractId");
                }
                else if (pVal.IsChooseFromList(EditText.Number, ChooseFromList.NumberSolutionKnowledgeBase))
                {
                    DeliveryLogForm.ChooseDocument(eventForm, pVal, "SltCode");
                }
                else if (pVal.IsChooseFromList(EditText.Number, ChooseFromList.NumberProductionOrder))
                {
                    // For production orders, DocEntry is the key and DocNum the shown number.
                    DeliveryLogForm.ChooseDocument(eventForm, pVal, "DocEntry", "DocNum");
                }
                else if (pVal.IsChooseFromList(EditText.Number, ChooseFromList.BomCode))
                {
                    // Bill-of-materials codes are text and serve as both key and shown number.
                    DeliveryLogForm.ChooseDocument(eventForm, pVal, "Code");
                }
                else if (pVal.IsItemPressed(LinkedButton.Number))
                {
                    // Opens the object currently selected in the filter, not a grid row.
                    DeliveryLogForm.GoToDocument(eventForm);
                }
                else if (pVal.IsColumnLinkedButtonPressed(Grid.Result, DataTable.Result.Columns.Id) && pVal.Row != -1)
                {
                    // Row -1 addresses no data row, so a press outside the rows is ignored.
                    DeliveryLogForm.GoToLineDocument(eventForm, pVal);
                }
            }
        }

        /// <summary>
        /// Opens the object behind one result row, choosing the target from the row's object type.
        /// </summary>
        private static void GoToLineDocument(B1Form eventForm, B1ItemEvent pVal)
        {
            // Cancels the default link action, so only the navigation chosen below runs.
            pVal.BubbleEvent = false;

            var grid = eventForm.Grids[Grid.Result];
            // Columns are sortable, so a grid row index can differ from its data table row;
            // reading by the grid index after a sort would open the wrong entry.
            var dtRow = grid.GetDataTableRowIndex(pVal.Row);
            var objectType = grid.DataTable.GetValueAsString(DataTable.Result.Columns.ObjectType, dtRow);
            // For type "2" the Id column, not the hidden key, identifies the object to open.
            if (objectType == "2")
            {
                var id = grid.DataTable.GetValueAsString(DataTable.Result.Columns.Id, dtRow);

                eventForm.ActivateUniversalLinkButton(objectType, id);
            }
            else if (objectType == "BOY_DUN")
            {
                // Dunning entries are opened by activating a menu and filling the first form of
                // the resulting type. If no such form is found, nothing more happens.
                B1MenuItem.ActivateMenuItem("2063");

                var dunningFilterForm = B1Form.GetFirstFormOfType("60014");
                if (dunningFilterForm != null)
                {
                    var id = grid.DataTable.GetValueAsString(DataTable.Result.Columns.Id, dtRow);

                    // Clicks one item, writes the row's id into another and clicks a third, all
                    // inside a freeze so the steps show as one change.
                    dunningFilterForm.Freeze();
                    dunningFilterForm.Items["80"].Click();
                    dunningFilterForm.Items["9"].ItemValue = id;
                    dunningFilterForm.Items["7"].Click();
                    dunningFilterForm.UnFreeze();
                }
            }
            else if (objectType == "BOY_INT")
            {
                // Internal entries have no link target; the user only gets a status bar warning.
                Notification.StatusbarWarning(Translation.GoldenArrowNotEnabledForInternalDocuments);
            }
            else
            {
                // Every other type opens by its hidden primary key, e.g. DocEntry for documents,
                // rather than by the shown number.
                var primaryKey = grid.DataTable.GetValueAsString(DataTable.Result.Columns.PrimaryKey, dtRow);

                eventForm.ActivateUniversalLinkButton(objectType, primaryKey);
            }
        }

        /// <summary>
        /// Uses the key and type written by ChooseDocument or FillBasedOnSource. If no object was
        /// chosen, the key is empty.
        /// </summary>
        private static void GoToDocument(B1Form eventForm)
        {
            var primaryKey = eventForm.UserDatasources[UserDataSource.PrimaryKey].ValueAsString;
            var objectType = eventForm.UserDatasources[UserDataSource.ObjectType].ValueAsString;

            eventForm.ActivateUniversalLinkButton(objectType, primaryKey);
        }

        /// <summary>
        /// Runs on validate of the number field and only acts when the number is empty; an edited
        /// but non-empty number leaves the key as it was.
        /// </summary>
        private static void ClearDocEntryIfNumberIsCleared(B1Form eventForm)
        {
            var number = eventForm.UserDatasources[UserDataSource.Number].ValueAsString;

            if (string.IsNullOrEmpty(number))
            {
                eventForm.UserDatasources[UserDataSource.PrimaryKey].ValueAsString = string.Empty;
            }
        }

        /// <summary>
        /// For objects whose one field is both key and shown number, e.g. ClgCode for activities.
        /// </summary>
        private static void ChooseDocument(B1Form eventForm, B1ItemEvent pVal, string numberField)
        {
            DeliveryLogForm.ChooseDocument(eventForm, pVal, numberField, numberField);
        }

        /// <summary>
        /// Copies the picked row's key into the hidden PrimaryKey and its number into the shown
        /// Number, e.g. DocEntry 57 and DocNum 1002 for a sales order.
        /// </summary>
        private static void ChooseDocument(B1Form eventForm, B1ItemEvent pVal, string docEntryField, string numberField)
        {
            var docEntry = pVal.SelectedObjects.GetValueAsString(docEntryField);
            var number = pVal.SelectedObjects.GetValueAsString(numberField);

            eventForm.UserDatasources[UserDataSource.PrimaryKey].ValueAsString = docEntry;
            eventForm.UserDatasources[UserDataSource.Number].ValueAsString = number;
        }

        /// <summary>
        /// Called on every type change and from FillBasedOnSource. It resets the single-object
        /// filter and sets up the number field for the new type.
        /// </summary>
        private static void ChangeSelectedType(B1Form eventForm)
        {
            // A key or number chosen for the previous type would point at a different object under
            // the new type, so both are cleared first.
            eventForm.UserDatasources[UserDataSource.PrimaryKey].ValueAsString = string.Empty;
            eventForm.UserDatasources[UserDataSource.Number].ValueAsString = string.Empty;

            var selectedType = eventForm.UserDatasources[UserDataSource.ObjectType].ValueAsString;
            var etNumber = eventForm.EditTexts[EditText.Number];

            // Empty (All), "2", "BOY_DUN" and "BOY_INT" have no single-object pick, so the number
            // field is disabled for them.
            if (!string.IsNullOrEmpty(selectedType) &&
                selectedType != "2" &&
                selectedType != "BOY_DUN" &&
                selectedType != "BOY_INT")
            {
                etNumber.Enabled = true;

                // Linear scan over the form's lists that stops at the first one whose object type
                // equals the selected type; e.g. "17" finds the list registered as BOY_31.
                var synced = false;
                var i = 0;
                var j = eventForm.ChooseFromLists.Count;
                B1ChooseFormList cfl = null;
                while (!synced && i < j)
                {
                    cfl = eventForm.ChooseFromLists[i];
                    if (cfl.ObjectType == selectedType)
                    {
                        synced = true;
                    }

                    i++;
                }

                // The alias is the primary key field of the type's table, so a pick fills the
                // field from that field of the chosen row.
                if (cfl != null)
                {
                    var table = Table.GetFromObjectType(selectedType);
                    etNumber.SetChooseFromList(cfl.UniqueID, TableFields.GetPrimaryKeyFromTable(table));
                }
                else
                {
                    etNumber.InnerEditText.ChooseFromListUID = string.Empty;
                    etNumber.InnerEditText.ChooseFromListAlias = string.Empty;
                }
            }
            else
            {
                etNumber.Enabled = false;
            }
        }

        /// <summary>
        /// Runs the search with the current filters and refills the result table.
        /// </summary>
        private static void ShowDeliveries(B1Form eventForm)
        {
            try
            {
                // Builds the search options from every filter except Number. Action is read as an
                // integer and cast to the action enum, and User as an integer internal key.
                var lookup = new B1Print.Model.DeliveryLogSearchOptions
                (eventForm.UserDatasources[UserDataSource.ObjectType].ValueAsString,
                    eventForm.UserDatasources[UserDataSource.User].ValueAsInteger,
                    eventForm.UserDatasources[UserDataSource.PrimaryKey].ValueAsString,
                    eventForm.UserDatasources[UserDataSource.BusinessPartner].ValueAsString,
                    (B1Print.Model.ReportActionType)eventForm.UserDatasources[UserDataSource.Action].ValueAsInteger,
                    eventForm.UserDatasources[UserDataSource.FromDate].ValueAsDateTime,
                    eventForm.UserDatasources[UserDataSource.ToDate].ValueAsDateTime);

                eventForm.Freeze();

                var deliveryEntries = B1Print.Control.DeliveryLogControllerHelper.GetDeliveries(lookup);

                var dtResult = eventForm.DataTables[DataTable.Result.Uid];

                // Clearing and then adding exactly Count rows sizes the table to the result. Index
                // i then writes row 0 through Count-1 in enumeration order.
                dtResult.Rows.Clear();
                dtResult.Rows.Add(deliveryEntries.Count);

                var i = 0;
                foreach (var deliveryEntry in deliveryEntries)
                {
                    dtResult.SetValue(DataTable.Result.Columns.Action, i, deliveryEntry.ReportActionType);
                    dtResult.SetValue(DataTable.Result.Columns.PrimaryKey, i, deliveryEntry.Entry);
                    dtResult.SetValue(DataTable.Result.Columns.Date, i, deliveryEntry.Date);
                    dtResult.SetValue(DataTable.Result.Columns.Id, i, deliveryEntry.Id);
                    // Time is stored as text, matching the alphanumeric Time column in DesignForm.
                    dtResult.SetValue(DataTable.Result.Columns.Time, i, deliveryEntry.Time.ToString());
                    dtResult.SetValue(DataTable.Result.Columns.ObjectType, i, deliveryEntry.ObjectId);
                    dtResult.SetValue(DataTable.Result.Columns.User, i, deliveryEntry.UserSign);
                    dtResult.SetValue(DataTable.Result.Columns.Remarks, i, deliveryEntry.Remarks);
                    dtResult.SetValue(DataTable.Result.Columns.BusinessPartner, i, deliveryEntry.BusinessPartner);

                    i++;
                }

                // Columns are resized after every search, because their width depends on the new
                // values.
                eventForm.Grids[Grid.Result].AutoResizeColumns();
            }
            finally
            {
                // Unfreezes even when the search or the table filling throws.
                eventForm.UnFreeze();
            }
        }
    }
}
