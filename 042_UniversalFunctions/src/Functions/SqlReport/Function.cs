/*
 * Opens SQL reports and resolves document links for SAP Business One forms. ActivateFunction loads
 * the report configuration for the activation code and fills keywords in the SQL, title and
 * variable text from the current form and target row. It then opens either a variables form or the
 * report form. GetLinkedButtonEntry maps a table name and a document number to the DocEntry and
 * object type a link should open; for a few tables it opens the target form itself through the
 * menu instead.
 */
using System;
using BoObjectTypes = SAPbobsCOM.BoObjectTypes;
using SBO.DataAccess;
using static SBO.DI.B1BusinessObjects;
using SBO.UI;
using SBO.UI.FormItems;
using UniversalFunctions.Functions.SqlReport.Model;
using UniversalFunctions.Functions.SqlReport.View;
using UniversalFunctions.LRF;
using UniversalFunctions.Model;
using UniversalFunctions.Control;
using Configuration = UniversalFunctions.Model.Configuration;

namespace UniversalFunctions.Functions.SqlReport
{
    public class Function : IFunction
    {
        public void ActivateFunction(IFunctionActivationArguments activationsArguments)
        {
            // The add-on data, current form and event are all needed later, for keyword filling
            // and for the forms opened below. If any of them is missing, the translated message is
            // thrown before anything opens.
            if (activationsArguments.AddOnData == null || activationsArguments.CurrentForm == null || activationsArguments.CommonEvent == null)
            {
                throw new Exception(Translation.InOrderToActivateASqlReport);
            }

            // A missing configuration, or one without an SQL report part, ends in the status bar
            // message in the else branch, and no form opens.
            Configuration configuration = ConfigurationController.GetConfiguration(activationsArguments.Code);
            if (configuration != null && configuration.SqlReport != null)
            {
                // The values below are read from a clone of the stored SQL report settings rather
                // than from the stored object.
                ConfigurationSqlReport configurationSqlReport = configuration.SqlReport.Clone();

                string  sql                 = configurationSqlReport.Sql;
                int     formWidth           = configurationSqlReport.FormWidth;
                int     formHeight          = configurationSqlReport.FormHeight;
                int     collapseLevel       = configurationSqlReport.CollapseLevel;
                bool    startCollapsed      = configurationSqlReport.StartCollapsed;
                string  formTitle           = configurationSqlReport.FormTitle;
                string  formState           = configurationSqlReport.FormState;
                string  format              = configurationSqlReport.Format;
                string  sqlVars             = configurationSqlReport.SqlVars;
                // The variable text only gets form data filled in, not the special keywords that
                // are applied to the SQL and the title.
                sqlVars = SBO.Businesslogic.DynamicItemData.ReplaceDynamicKeywordsWithData(activationsArguments.CommonEvent.TargetRow,
                                                                                   activationsArguments.CurrentForm, sqlVars,
                                                                                   activationsArguments.CommonEvent.FormDataObjectKey);
                RefreshOption refresh           = configurationSqlReport.Refresh;
                string  selectDataTarget    = configurationSqlReport.SelectDataTarget;
                int     autoRefreshSeconds  = configurationSqlReport.AutoRefreshSeconds;

                // Special keywords are replaced first, then form data for the event's target row.
                // The SQL passes true and the title passes false to ReplaceSpecialKeywords, and
                // the title also uses the raw output style.
                sql         = Module.ReplaceSpecialKeywords(sql, true);
                sql         = SBO.Businesslogic.DynamicItemData.ReplaceDynamicKeywordsWithData(activationsArguments.CommonEvent.TargetRow,
                    activationsArguments.CurrentForm, sql, activationsArguments.CommonEvent.FormDataObjectKey);
                formTitle   = Module.ReplaceSpecialKeywords(formTitle, false);
                formTitle   = SBO.Businesslogic.DynamicItemData.ReplaceDynamicKeywordsWithData(activationsArguments.CommonEvent.TargetRow,
                    activationsArguments.CurrentForm, formTitle, SBO.Businesslogic.DynamicItemDataOutputStyle.RawStyle,  activationsArguments.CommonEvent.FormDataObjectKey);

                // Only the literal markers [%0] through [%19] are checked, so SQL whose only
                // marker is [%20] or higher goes straight to the report form. For example, a WHERE
                // clause ending in '[%0]' opens the variables form first.
                if (sql.Contains("[%0]") || sql.Contains("[%1]") || sql.Contains("[%2]") || sql.Contains("[%3]") ||
                    sql.Contains("[%4]") || sql.Contains("[%5]") || sql.Contains("[%6]") || sql.Contains("[%7]") || 
                    sql.Contains("[%8]") || sql.Contains("[%9]") || sql.Contains("[%10]") || sql.Contains("[%11]") || 
                    sql.Contains("[%12]") || sql.Contains("[%13]") || sql.Contains("[%14]") || sql.Contains("[%15]") ||
                    sql.Contains("[%16]") || sql.Contains("[%17]") || sql.Contains("[%18]") || sql.Contains("[%19]"))
                {
                    // The variables form gets the whole argument set and the variable text; note
                    // that formState comes before format here.
                    SqlReportVarsForm.OpenForm(activationsArguments, sql, formWidth, formHeight, collapseLevel, startCollapsed, formTitle, formState, format, sqlVars, refresh, selectDataTarget, autoRefreshSeconds);
                }
                else
                {
                    // The report form gets the current form's UniqueID and the activation code
                    // instead, and takes format before formState.
                    SqlReportForm.OpenForm(sql, formWidth, formHeight, collapseLevel, startCollapsed, formTitle, format, formState, refresh, selectDataTarget, activationsArguments.CurrentForm.UniqueID, autoRefreshSeconds, activationsArguments.Code);
                }
            }
            else
            {
                Notification.StatusbarError(Translation.WantedFunctionNotFoundInConfiguration);
            }

            // Runs after both branches, but is skipped when the argument check throws.
            GC.Collect();
        }

        /// <summary>
        /// Returns the DocEntry as text and sets finalObjectType; a table that is not listed leaves
        /// both empty. For table ORDR and value "1005", an order DocEntry of 87 comes back as "87"
        /// with type "17". The down payment, contact person and landed cost tables open their form
        /// here and also return empty strings.
        /// </summary>
        public static string GetLinkedButtonEntry(string value, string table, out string finalObjectType)
        {
            string target = string.Empty;
            finalObjectType = string.Empty;

            // The match is case-sensitive, so "ordr" falls through to the empty result.
            switch (table)
            {
                case "OJDT":
                    // Journal entries and production orders take the number as an int, so a value
                    // that is not an integer makes Convert.ToInt32 throw FormatException; the
                    // other tables pass the string on.
                    int asJEEntry = JournalEntries.GetDocEntryFromDocNum(Convert.ToInt32(value));
                    target = asJEEntry.ToString();
                    finalObjectType = "30";
                    break;
                case "OQUT":
                    int asQuoteEntry = Documents.GetDocEntryFromDocNumber(BoObjectTypes.oQuotations, value);
                    target = asQuoteEntry.ToString();
                    finalObjectType = "23";
                    break;
                case "ORDR":
                    int asOrderEntry = Documents.GetDocEntryFromDocNumber(BoObjectTypes.oOrders, value);
                    target = asOrderEntry.ToString();
                    finalObjectType = "17";
                    break;
                case "ODLN":
                    int asDeliveryEntry = Documents.GetDocEntryFromDocNumber(BoObjectTypes.oDeliveryNotes, value);
                    target = asDeliveryEntry.ToString();
                    finalObjectType = "15";
                    break;
                case "ORDN":
                    int asReturnEntry = Documents.GetDocEntryFromDocNumber(BoObjectTypes.oReturns, value);
                    target = asReturnEntry.ToString();
                    finalObjectType = "16";
                    break;
                case "OINV":
                    int asInvEntry = Documents.GetDocEntryFromDocNumber(BoObjectTypes.oInvoices, value);
                    target = asInvEntry.ToString();
                    finalObjectType = "13";
                    break;
                case "ORIN":
                    int asCrediNoteEntry = Documents.GetDocEntryFromDocNumber(BoObjectTypes.oCreditNotes, value);
                    target = asCrediNoteEntry.ToString();
                    finalObjectType = "14";
                    break;
                case "OPOR":
                    int asPOEntry = Documents.GetDocEntryFromDocNumber(BoObjectTypes.oPurchaseOrders, value);
                    target = asPOEntry.ToString();
                    finalObjectType = "22";
                    break;
                case "OPQT":
                    int asPOQEntry = Documents.GetDocEntryFromDocNumber(BoObjectTypes.oPurchaseQuotations, value);
                    target = asPOQEntry.ToString();
                    finalObjectType = "540000006";
                    break;
                case "OPDN":
                    int asPurchaseDelivery = Documents.GetDocEntryFromDocNumber(BoObjectTypes.oPurchaseDeliveryNotes, value);
                    target = asPurchaseDelivery.ToString();
                    finalObjectType = "20";
                    break;
                case "ORPD":
                    int asPurchaseReturn = Documents.GetDocEntryFromDocNumber(BoObjectTypes.oPurchaseReturns, value);
                    target = asPurchaseReturn.ToString();
                    finalObjectType = "21";
                    break;
                case "OPCH":
                    int asPurchaseInvoice = Documents.GetDocEntryFromDocNumber(BoObjectTypes.oPurchaseInvoices, value);
                    target = asPurchaseInvoice.ToString();
                    finalObjectType = "18";
                    break;
                case "ORPC":
                    int asPurchaseReturnsCM = Documents.GetDocEntryFromDocNumber(BoObjectTypes.oPurchaseCreditNotes, value);
                    target = asPurchaseReturnsCM.ToString();
                    finalObjectType = "19";
                    break;
                case "ORCT":
                    // Payments are resolved through the Payments helper rather than Documents.
                    int asIncomingPayment = Payments.GetDocEntryFromDocNumber(BoObjectTypes.oIncomingPayments, value);
                    target = asIncomingPayment.ToString();
                    finalObjectType = "24";
                    break;
                case "OVPM":
                    int asOutgoingPayment = Payments.GetDocEntryFromDocNumber(BoObjectTypes.oVendorPayments, value);
                    target = asOutgoingPayment.ToString();
                    finalObjectType = "46";
                    break;
                case "OIGN":
                    int asInventoryGenEntry = Documents.GetDocEntryFromDocNumber(BoObjectTypes.oInventoryGenEntry, value);
                    target = asInventoryGenEntry.ToString();
                    finalObjectType = "59";
                    break;
                case "OIGE":
                    int asInventoryGenExit = Documents.GetDocEntryFromDocNumber(BoObjectTypes.oInventoryGenExit, value);
                    target = asInventoryGenExit.ToString();
                    finalObjectType = "60";
                    break;
                case "OWOR":
                    int asProudctionOrder = ProductionOrders.GetDocEntryFromDocNum(Convert.ToInt32(value));
                    target = asProudctionOrder.ToString();
                    // The type code here is taken from the enum's numeric value instead of a
                    // literal.
                    finalObjectType = ((int)BoObjectTypes.oProductionOrders).ToString();
                    break;
                case "ODPI":
                    // Both down payment tables share one helper and differ only in the menu ID
                    // they pass.
                    SpecialOpenDownPayment(value, "2071");
                    break;
                case "ODPO":
                    SpecialOpenDownPayment(value, "2317");
                    break;
                case "OCPR":
                    SpecialOpenContactPerson(value);
                    break;
                case "OIPF":
                    SpecialOpenLandedCost(value);
                    break;
            }

            return target;
        }

        /// <summary>
        /// Relies on the menu opening its form as B1Form.ActiveForm. That form is put in find mode,
        /// the value goes into edit text 5, and button 1 is clicked to run the search.
        /// </summary>
        private static void SpecialOpenLandedCost(string value)
        {
            B1MenuItem.ActivateMenuItem("2310");

            var form            = B1Form.ActiveForm;
            form.SwitchToFind();

            form.EditTexts["5"].Value              = value;
            ((B1Item) form.Buttons["1"]).Click();
        }

        /// <summary>
        /// Same steps as SpecialOpenLandedCost, but the number goes into edit text 8 of the form
        /// that the given menu opens.
        /// </summary>
        private static void SpecialOpenDownPayment(string value, string menuUid)
        {
            B1MenuItem.ActivateMenuItem(menuUid);

            var form            = B1Form.ActiveForm;
            form.SwitchToFind();

            form.EditTexts["8"].Value              = value;
            ((B1Item) form.Buttons["1"]).Click();
        }

        /// <summary>
        /// Finds the business partner of the contact, opens that partner's form, switches to folder
        /// 13 and selects the matching row in matrix 112. Any exception is caught and shown with
        /// its message.
        /// </summary>
        private static void SpecialOpenContactPerson(string value)
        {
            try
            {
                int contactCode;
                // The parse result is not checked, so a value that is not an integer queries
                // contact code 0. The matrix search below compares the original text.
                int.TryParse(value, out contactCode);

                var sb =new System.Text.StringBuilder();
                sb.AppendFormat("SELECT ");
                sb.AppendFormat("T0.CardCode ");
                sb.AppendFormat("FROM {0} T0 ", "OCPR");
                sb.AppendFormat("WHERE T0.CntctCode = {0}", contactCode);
                var businessPartner = DataLayer.GetValueAsString(sb.ToString());
                // An empty result means no contact has that code, and only a status bar error is
                // shown.
                if (businessPartner != string.Empty)
                {
                    B1MenuItem.ActivateMenuItem("2561");
                    
                    var form        = B1Form.ActiveForm;
                    // The form stays frozen while the partner is loaded and the matrix is
                    // searched, and is unfrozen after the search on the normal path.
                    form.Freeze();

                    form.EditTexts["5"].ValueAsString          = businessPartner;
                    ((B1Item)form.Buttons["1"]).Click();
                    ((B1Item)form.Folders["13"]).Click();
                    var matrix      = form.Matrixes["112"];
                    bool found      = false;
                    int i           = 1;

                    // Matrix rows are 1-based. The scan stops at the first row whose column 12
                    // text equals the value, leaving i on that row.
                    while (!found && i <= matrix.RowCount)
                    {
                        var contactCodeCurrent = matrix.Columns["12"].GetValueAsString(i);
                        if (contactCodeCurrent == value)
                        {
                            found = true;
                        }
                        else
                        {
                            i++;
                        }
                    }

                    if (found)
                    {
                        // When no row matches, nothing gets focus and the partner form stays open
                        // as loaded.
                        matrix.Columns["0"].Focus(i);
                    }

                    form.UnFreeze();
                }
                else
                {
                    Notification.StatusbarError(Translation.ContactPersonNotFound);
                }
            }
            catch (Exception ex)
            {
                Notification.StatusbarError(Translation.FailedToGoToContactPerson + " (" + ex.Message + ")");
            }
        }
    }
}
