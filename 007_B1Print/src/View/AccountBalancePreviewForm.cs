/*
 * Shows a fixed-size form listing chosen business partners with their balances, each with a
 * checkbox, and hands the checked ones to a background report worker. OpenForm builds or reloads
 * the form, fills its result table from OCRD, and stores the report event and to-date in user
 * datasources. EventItem later reads those same datasources when OK is pressed, so OpenForm must
 * have run first. The executing-flag datasource and the OK button UID are passed to the worker.
 * While that flag reads "Y", closing the form is refused.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using B1Print.Control;
using B1Print.LRF;
using B1Print.Model;
using Elderix.Utilities;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.Businesslogic;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace B1Print.View
{
    public class AccountBalancePreviewForm : ModuleFormAdapter
    {
        public const string FormType = "BOY_95_ABPRE";

        public AccountBalancePreviewForm(AddonData addonData) : base(addonData)
        {
        }

        /// <summary>
        /// The base adapter sees every event first; the checks below only act on events from this
        /// form type. Each matching branch returns so that one event triggers at most one action.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx != FormType) return;

            if (pVal.IsItemPressed(Button.Ok))
            {
                LaunchReports(eventForm);
                return;
            }

            if (pVal.IsItemPressed(Button.SelectAll))
            {
                // Freezing around the row loop keeps the grid from redrawing once per row;
                // UnFreeze has to be reached or the form stays frozen.
                eventForm.Freeze();
                var table = eventForm.DataTables[DataTable.Result.Uid];
                foreach (B1DataRow row in table.Rows)
                {
                    row.SetValue(DataTable.Result.Columns.Checked, true);
                }
                eventForm.UnFreeze();
                return;
            }

            if (pVal.IsItemPressed(Button.SelectNone))
            {
                eventForm.Freeze();
                var table = eventForm.DataTables[DataTable.Result.Uid];
                foreach (B1DataRow row in table.Rows)
                {
                    row.SetValue(DataTable.Result.Columns.Checked, false);
                }
                eventForm.UnFreeze();
                return;
            }

            // Row -1 with the checkbox column means the column header was clicked, not a cell, and
            // it is handled after the action. It toggles the whole column instead of one row.
            if (pVal.EventType == BoEventTypes.et_ITEM_PRESSED && !pVal.BeforeAction && pVal.Row == -1
                && pVal.ItemUID == Grid.Result && pVal.ColUID == DataTable.Result.Columns.Checked)
            {
                SelectOrdeselctAll(eventForm);
                return;
            }

            // This runs before the close happens, so setting BubbleEvent to false cancels the
            // close. Any value other than "Y" lets the form close normally.
            if (pVal.EventType == BoEventTypes.et_FORM_CLOSE && pVal.BeforeAction)
            {
                var isCurrentlyExecuting = eventForm.UserDatasources[Userdatasource.IsCurrentlyExecuting].ValueAsString;
                if (isCurrentlyExecuting == "Y")
                {
                    Notification.MessageBox(Translation.YouCannotCloseThisWindowWhileExecutingBatchRun);
                    pVal.BubbleEvent = false;
                    return;
                }
            }
        }

        /// <summary>
        /// Builds one BusinessPartnerModel per row whose checkbox holds "Y", in grid order. The
        /// language is read only when the company has multi-language support and is null otherwise.
        /// If no row is checked, it only shows a status-bar warning and starts nothing.
        /// </summary>
        private static void LaunchReports(B1Form eventForm)
        {
            var bpModels = new List<BusinessPartnerModel>();

            var table = eventForm.DataTables[DataTable.Result.Uid];
            for (var i = 0; i < table.Rows.Count; i++)
            {
                if (table.GetValueAsString(DataTable.Result.Columns.Checked, i) == "Y")
                {
                    int? currentBpLanguage = null;
                    if (B1CompanyInfo.GetCompanyInfo().MultiLanguageSupport)
                    {
                        currentBpLanguage = table.GetValueAsInteger(DataTable.Result.Columns.BpLanguage, i);
                    }
                    bpModels.Add(new BusinessPartnerModel(
                        table.GetValueAsString(DataTable.Result.Columns.BpCode, i), 
                        currentBpLanguage
                        )
                    );
                }
            }

            if (bpModels.Count > 0)
            {
                // These values were written by OpenForm; the report event is stored as its integer
                // value and cast back here.
                var reportEvent = (ReportEvent)eventForm.UserDatasources[Userdatasource.ReportEvent].ValueAsInteger;
                DateTime? toDate = eventForm.UserDatasources[Userdatasource.ToDate].ValueAsDateTime;
                // OpenForm stores a missing to-date as DateTime.MinValue, because a date
                // datasource cannot hold null. That value is turned back into null here, so the
                // worker gets the same optional date the caller passed.
                if (toDate != null && toDate == DateTime.MinValue) toDate = null;

                var wc = new AccountBalanceForm.WorkerClass(eventForm, bpModels, reportEvent, Userdatasource.IsCurrentlyExecuting, Button.Ok, toDate);
                // The worker runs on its own thread, so this event handler returns at once while
                // reports are generated. The form, the flag's UID and the OK button's UID go with
                // it.
                var thread = new Thread(wc.Generer);
                thread.Start();
            }
            else
            {
                Notification.StatusbarWarning(SboTranslation.NoData);
            }
        }
        
        /// <summary>
        /// Fills the form for the given partners, with every row checked and sorted as the base
        /// configuration says. Freeze and UnFreeze sit in try/finally, so a failing query or an
        /// unknown sort setting still unfreezes the form before the exception leaves.
        /// </summary>
        public static void OpenForm(IEnumerable<BusinessPartnerModel> bpModels, ReportEvent reportEvent, DateTime? toDate)
        {
            var form = DesignForm();
            try
            {
                form.Freeze();

                form.EnableMenu("519", false);
                form.EnableMenu("520", false);
                form.EnableMenu("7176", false);
                form.EnableMenu("6657", false);

                // Each code is escaped and quoted, then followed by ", ". For codes C1 and C2 this
                // gives "'C1', 'C2', ", and Remove drops the last two characters to leave "'C1',
                // 'C2'". With no partners the string is empty, Remove gets -2 and throws, so at
                // least one partner is required.
                string cardCodes = bpModels.Aggregate(string.Empty, (current, bpModel) => current + string.Format("'{0}', ", StringHelper.PrepareAsSqlValue(bpModel.BpCode)));
                cardCodes = cardCodes.Remove(cardCodes.Length - 2);

                StringBuilder query = new StringBuilder();
                query.AppendFormat("SELECT ");
                // Every row starts selected because each row's checkbox column is the literal 'Y'.
                query.AppendFormat("'Y' AS {0}, ", DataTable.Result.Columns.Checked);
                query.AppendFormat("T0.CardCode AS {0}, ", DataTable.Result.Columns.BpCode);
                query.AppendFormat("T0.CardName AS {0}, ", DataTable.Result.Columns.BpName);
                // The language code is loaded but hidden in the grid; LaunchReports reads it back
                // per row when multi-language support is on.
                query.AppendFormat("T0.LangCode AS {0}, ", DataTable.Result.Columns.BpLanguage);
                query.AppendFormat("T0.Balance AS {0} ", DataTable.Result.Columns.BpBalance);
                query.AppendFormat("FROM  OCRD T0 ");
                query.AppendFormat("WHERE T0.CardCode IN ("+cardCodes+") ");

                var baseConfig = BaseConfigurationController.GetBaseConfiguration();
                // Any sorting value without a case throws before the query runs, leaving the table
                // as it was.
                switch (baseConfig.AccountBalanceSortingMethod)
                {
                    case AccountBalanceSortingMethod.ByBalanceAsc:
                        query.AppendFormat("ORDER BY T0.Balance ");
                        break;
                    case AccountBalanceSortingMethod.ByBalanceDesc:
                        query.AppendFormat("ORDER BY T0.Balance DESC ");
                        break;
                    case AccountBalanceSortingMethod.ByCardCodeAsc:
                        query.AppendFormat("ORDER BY T0.CardCode ");
                        break;
                    case AccountBalanceSortingMethod.ByCardCodeDesc:
                        query.AppendFormat("ORDER BY T0.CardCode DESC ");
                        break;
                    case AccountBalanceSortingMethod.ByCardNameAsc:
                        query.AppendFormat("ORDER BY T0.CardName ");
                        break;
                    case AccountBalanceSortingMethod.ByCardNameDesc:
                        query.AppendFormat("ORDER BY T0.CardName DESC ");
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }



                // Each column is aliased to its datatable column UID, so FormatGrid and the event
                // handlers can find the columns by those constants.
                form.DataTables[DataTable.Result.Uid].ExecuteQuery(query.ToString());

                FormatGrid(form);

                form.UserDatasources[Userdatasource.ReportEvent].ValueAsInteger = Convert.ToInt32(reportEvent);
                // Null is stored as DateTime.MinValue, which LaunchReports turns back into null.
                form.UserDatasources[Userdatasource.ToDate].ValueAsDateTime = (toDate == null) ? DateTime.MinValue : toDate.Value;
            }
            finally
            {
                form.UnFreeze();
            }
        }



        /// <summary>
        /// The nested structs only group the string UIDs of the form's items, table columns and
        /// user datasources. They are shared by the designer, the query and the event handlers.
        /// </summary>
        private struct Grid
        {
            public const string Result = "BOY_1";
        }

        private struct DataTable
        {
            public struct Result
            {
                public const string Uid = "BOY_2";

                public struct Columns
                {
                    public const string Checked = "BOY_3";
                    public const string BpCode = "BOY_4";
                    public const string BpName = "BOY_5";
                    public const string BpBalance = "BOY_6";
                    public const string BpLanguage = "BOY_10";
                }
            }
        }

        private struct Button
        {
            public const string Ok = "BOY_7";
            public const string SelectAll = "BOY_13";
            public const string SelectNone = "BOY_14";
        }

        private struct Userdatasource
        {
            public const string ToDate = "BOY_11";
            public const string ReportEvent = "BOY_8";
            public const string IsCurrentlyExecuting = "BOY_9";
        }
        
        /// <summary>
        /// Sets captions, makes the code, name and balance columns read-only and right-aligns the
        /// balance. It hides the language column and resizes columns to fit. It must run after
        /// ExecuteQuery, because the columns it looks up come from the query result.
        /// </summary>
        private static void FormatGrid(B1Form eventForm)
        {
            var grid = eventForm.Grids[Grid.Result];

            B1GridColumnCheckBox checkBoxColumn = grid.CheckBoxColumns[DataTable.Result.Columns.Checked];
            // The checkbox column gets an empty caption; clicking its header toggles all rows
            // through SelectOrdeselctAll.
            checkBoxColumn.TitleObject.Caption = string.Empty;

            B1GridColumnEditText colBpCode = grid.EditTextColumns[DataTable.Result.Columns.BpCode];
            colBpCode.TitleObject.Caption = SboTranslation.BpCode;
            colBpCode.LinkedObjectType = "2";
            colBpCode.Editable = false;

            B1GridColumnEditText colBpName = grid.EditTextColumns[DataTable.Result.Columns.BpName];
            colBpName.TitleObject.Caption = SboTranslation.Name;
            colBpName.Editable = false;

            B1GridColumnEditText colBpBalance = grid.EditTextColumns[DataTable.Result.Columns.BpBalance];
            colBpBalance.TitleObject.Caption = Translation.AccountBalance;
            colBpBalance.Editable = false;
            colBpBalance.RightJustified = true;

            grid.Columns[DataTable.Result.Columns.BpLanguage].Visible = false;

            grid.AutoResizeColumns();
        }

        /// <summary>
        /// If form does not exists in Xml, create it in memory
        /// </summary>
        /// <returns></returns>
        private static B1Form DesignForm()
        {
            // A form saved earlier as XML is reused. Only on the first call is the layout built in
            // code and saved with SaveToXML, so later calls take the XML path.
            B1Form form = B1Form.GetFromXml(FormType);
            if (form == null)
            {
                form = new B1Form(Translation.AccountBalancePreview, FormType, BoFormBorderStyle.fbs_Fixed, 800, 600, false);

                form.UserDatasources.Add(Userdatasource.ReportEvent, BoDataType.dt_LONG_NUMBER, 11);
                // One character is enough for the "Y" tested by the close guard.
                form.UserDatasources.Add(Userdatasource.IsCurrentlyExecuting, BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(Userdatasource.ToDate, BoDataType.dt_DATE);

                var table = form.DataTables.Add(DataTable.Result.Uid);
                table.Columns.Add(DataTable.Result.Columns.Checked, BoFieldsType.ft_AlphaNumeric, 1);
                table.Columns.Add(DataTable.Result.Columns.BpCode, BoFieldsType.ft_AlphaNumeric, 15);
                table.Columns.Add(DataTable.Result.Columns.BpName, BoFieldsType.ft_AlphaNumeric, 100);
                table.Columns.Add(DataTable.Result.Columns.BpBalance, BoFieldsType.ft_Float, -1);

                var grid = form.Grids.Add(Grid.Result, table, 770, 520);
                grid.Move(5, 5);
                
                form.Buttons.AddOk(Button.Ok, SboTranslation.Ok);
                form.Buttons.AddCancel();
                form.Buttons.AddBottomRight(Button.SelectNone, SboTranslation.SelectNone);
                var btnSelectAll = form.Buttons.Add(Button.SelectAll, SboTranslation.SelectAll);
                btnSelectAll.PlaceLeftTo(Button.SelectNone);

                form.AddSupportForHebrewLanguage();

                form.SaveToXML();
            }
            return form;
        }

        /// <summary>
        /// Clears every checkbox if at least one row is checked, and checks every row otherwise.
        /// The first loop stops at the first "Y". For rows Y, N, N, select becomes true and all
        /// three become "N". For rows N, N, both become "Y", and an empty table changes nothing.
        /// </summary>
        private static void SelectOrdeselctAll(B1Form eventForm)
        {
            eventForm.Freeze();
            var table = eventForm.DataTables[DataTable.Result.Uid];

            bool select = false;
            for (int i = 0; !select && i < table.Rows.Count; i++)
            {
                if (table.GetValueAsString(DataTable.Result.Columns.Checked, i) == "Y")
                {
                    select = true;
                }
            }

            for (int i = 0; i < table.Rows.Count; i++)
            {
                table.SetValue(DataTable.Result.Columns.Checked, i, select ? "N" : "Y");
            }

            eventForm.UnFreeze();
        }
    }
}
