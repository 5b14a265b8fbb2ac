/*
 * Plugs the account balance add-on into the host framework through ModuleAdapter overrides. It
 * reports two static usage counters as summed feedback entries, creates two user-defined tables
 * and then their fields, adds and removes three menu entries, and limits which UI events reach the
 * add-on's forms. The counters are internal statics, so any class in the assembly can raise them,
 * and the feedback report reads whatever they hold at that moment. ValidateNumericValue is a
 * shared helper that item event handlers can call to hold a field to an inclusive integer range.
 */
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using Metadata = SBO.DI.Metadata;
using SBO.Feedback.Control;
using SBO.Feedback.Model;
using SBO.UI;
using SBO.UI.Events;
using System;
using System.Globalization;
using AccountBalance.IXVONIX;

namespace AccountBalance
{
    public class Module : ModuleAdapter
    {
        #region Fields / Properties

        public static bool UseBankModule;
        /// <summary>
        /// Running total reported under "Usage count"; it starts at zero for each process and,
        /// being static, is shared by every Module instance.
        /// </summary>
        internal static int FeedbackUsage = 0;
        /// <summary>
        /// Separate total reported as "Usage Pay In Form count", kept apart from FeedbackUsage so
        /// each can be raised on its own.
        /// </summary>
        internal static int FeedbackUsageGotCode = 0;

        #endregion Fields / Properties

        /// <summary>
        /// No state of its own is set up here; the AddonData is only passed on to ModuleAdapter.
        /// </summary>
        public Module(AddonData addonData) : base(addonData)
        {
        }

        #region Feedback Module

        /// <summary>
        /// Implement <see cref="ReportFeedback"/> to use the Feedback module. This is used to report usage data.
        /// </summary>
        public override FeedbackModule ReportFeedback()
        {
            // A fresh report is built on each call from the counters' current values, under a
            // fixed module identifier and display name.
            var module = new FeedbackModule("BOY_10", "Account Balance");
            // Operation.Sum tags this figure for summing, so the counter is reported as a running
            // count.
            module.AddEntry(new ModuleEntry("Usage count", FeedbackUsage, Operation.Sum));
            module.AddEntry(new ModuleEntry("Usage Pay In Form count", FeedbackUsageGotCode, Operation.Sum));
            return module;
        }
        #endregion

        #region Installation methods

        /// <summary>
        /// Creates the configuration table and the invoice table as plain tables with no business
        /// object attached (bott_NoObject); metadataChanges is passed by reference, so the base
        /// call and both Add calls share one flag.
        /// </summary>
        public override void SetupTables(ref bool metadataChanges)
        {
            base.SetupTables(ref metadataChanges);

            Metadata.UserDefinedTables.Add("BOY_ACCT_CONFIG", "Account Balance Config", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges);
            Metadata.UserDefinedTables.Add("BOY_ACCOUNT_BANK", "Account Balance Invoice table", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges);
        }

        /// <summary>
        /// Adds the columns of both tables created in SetupTables, so it relies on those tables
        /// already existing. The configuration table gets report settings: date rules, feature
        /// switches, layout counts and, for each printed text block, a size, a font name and bold
        /// and italic flags; the invoice table gets one column per InvoiceLine value plus a FIK
        /// number.
        /// </summary>
        public override void SetupFields(ref bool metadataChanges)
        {
            base.SetupFields(ref metadataChanges);

            // Single-character code defaulting to "C"; the date-type codes below follow the same
            // pattern with two characters and defaults "FM" and "SM", each paired with a fixed
            // date column.
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_ACCT_CONFIG", "BOY_FP", "Customer or supplier", 1, "C", false, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_ACCT_CONFIG", "BOY_FDA1", "From date type", 2, "FM", false, ref metadataChanges);
            Metadata.UserDefinedFields.AddDate("BOY_ACCT_CONFIG", "BOY_DAT1", "Fixed From date", ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_ACCT_CONFIG", "BOY_FDA2", "To date type", 2, "SM", false, ref metadataChanges);
            Metadata.UserDefinedFields.AddDate("BOY_ACCT_CONFIG", "BOY_DAT2", "Fixed To date", ref metadataChanges);
            // One-character Y/N switches, each with its own default: open transactions on, both
            // pay-in form options off.
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_ACCT_CONFIG", "BOY_VKAT", "Use open transactions", 1, "Y", false, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_ACCT_CONFIG", "BOY_PAYI", "Use payin-form", 1, "N", false, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_ACCT_CONFIG", "BOY_VBOF", "Use payin-form amounts", 1, "N", false, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_ACCT_CONFIG", "BOY_TTFT", "Add to invoice table", 1, "N", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_ACCT_CONFIG", "BOY_OFIK", "Only FIK number", 1, "N", true, ref metadataChanges);
            // Ten-digit numeric columns defaulting to 10, one per printed block; the font, bold
            // and italic groups below keep the same block order: address, header, header info,
            // line header, lines, due amount, the four pay-in form blocks (creditor, address,
            // amount, FIK) and the text.
            Metadata.UserDefinedFields.AddNumeric("BOY_ACCT_CONFIG", "BOY_ADRS", "Adress size", 10, "10", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric("BOY_ACCT_CONFIG", "BOY_OVSS", "Header size", 10, "10", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric("BOY_ACCT_CONFIG", "BOY_HIS", "Header info size", 10, "10", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric("BOY_ACCT_CONFIG", "BOY_LHS", "Line header size", 10, "10", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric("BOY_ACCT_CONFIG", "BOY_LINS", "Lines size", 10, "10", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric("BOY_ACCT_CONFIG", "BOY_FFBS", "Due amount size", 10, "10", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric("BOY_ACCT_CONFIG", "BOY_GKNS", "Payin-form creditor size", 10, "10", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric("BOY_ACCT_CONFIG", "BOY_GAS", "Payin-form Address size", 10, "10", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric("BOY_ACCT_CONFIG", "BOY_GBS", "Payin-form Amount size", 10, "10", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric("BOY_ACCT_CONFIG", "BOY_GFNS", "Payin-form FIK size", 10, "10", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric("BOY_ACCT_CONFIG", "BOY_TXST", "Text size", 10, "10", true, ref metadataChanges);
            // Font names up to 50 characters, each defaulting to Helvetica.
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_ACCT_CONFIG", "BOY_ADRT", "Address font", 50, "Helvetica", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_ACCT_CONFIG", "BOY_OVST", "Header font", 50, "Helvetica", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_ACCT_CONFIG", "BOY_HIT", "Header info font", 50, "Helvetica", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_ACCT_CONFIG", "BOY_LHT", "Line header font", 50, "Helvetica", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_ACCT_CONFIG", "BOY_LINT", "Lines font", 50, "Helvetica", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_ACCT_CONFIG", "BOY_FFBT", "Due amount font", 50, "Helvetica", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_ACCT_CONFIG", "BOY_GKNT", "Payin-form creditor font", 50, "Helvetica", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_ACCT_CONFIG", "BOY_GAT", "Payin-form address font", 50, "Helvetica", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_ACCT_CONFIG", "BOY_GBT", "Payin-form amount font", 50, "Helvetica", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_ACCT_CONFIG", "BOY_GFNT", "Payin-form FIK font", 50, "Helvetica", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_ACCT_CONFIG", "BOY_TXT", "Payin-form text font", 50, "Helvetica", true, ref metadataChanges);
            // Bold flags come first, then italic flags from BOY_ADRI on; each is Y/N defaulting to
            // N, so a new installation starts with neither style set for any block.
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_ACCT_CONFIG", "BOY_ADRB", "Address - Bold", 1, "N", false, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_ACCT_CONFIG", "BOY_OVSB", "Header - Bold", 1, "N", false, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_ACCT_CONFIG", "BOY_HIB", "Header info - Bold", 1, "N", false, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_ACCT_CONFIG", "BOY_LHB", "Lineheader - Bold", 1, "N", false, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_ACCT_CONFIG", "BOY_LINB", "Lines - Bold", 1, "N", false, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_ACCT_CONFIG", "BOY_FFBB", "Due Amount - Bold", 1, "N", false, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_ACCT_CONFIG", "BOY_GKNB", "Payin-form creditor - Bold", 1, "N", false, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_ACCT_CONFIG", "BOY_GAB", "Payin-form Address - Bold", 1, "N", false, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_ACCT_CONFIG", "BOY_GBB", "Payin-form Amount - Bold", 1, "N", false, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_ACCT_CONFIG", "BOY_GFNB", "Payin-form FIK - Bold", 1, "N", false, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_ACCT_CONFIG", "BOY_TXB", "Text - Bold", 1, "N", false, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_ACCT_CONFIG", "BOY_ADRI", "Address - Italic", 1, "N", false, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_ACCT_CONFIG", "BOY_OVSI", "Header - Italic", 1, "N", false, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_ACCT_CONFIG", "BOY_HII", "Header info - Italic", 1, "N", false, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_ACCT_CONFIG", "BOY_LHI", "Lineheader - Italic", 1, "N", false, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_ACCT_CONFIG", "BOY_LINI", "Lines - Italic", 1, "N", false, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_ACCT_CONFIG", "BOY_FFBI", "Due Amount - Italic", 1, "N", false, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_ACCT_CONFIG", "BOY_GKNI", "Payin-form creditor - Italic", 1, "N", false, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_ACCT_CONFIG", "BOY_GAI", "Payin-form Address - Italic", 1, "N", false, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_ACCT_CONFIG", "BOY_GBI", "Payin-form Amount - Italic", 1, "N", false, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_ACCT_CONFIG", "BOY_GFNI", "Payin-form FIK - Italic", 1, "N", false, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_ACCT_CONFIG", "BOY_TXI", "Text - Italic", 1, "N", false, ref metadataChanges);
            // Display switches that default to Y: due amounts, header and firm info on the pay-in
            // form.
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_ACCT_CONFIG", "BOY_VIFB", "Show due amounts", 1, "Y", false, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_ACCT_CONFIG", "BOY_OVES", "Show header", 1, "Y", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_ACCT_CONFIG", "BOY_FIRS", "Show firm info on payin-form", 1, "Y", true, ref metadataChanges);
            // Three-digit numeric columns, so values are limited to three digits; defaults are 25
            // lines per page and 10 lines from the top.
            Metadata.UserDefinedFields.AddNumeric("BOY_ACCT_CONFIG", "BOY_ANTA", "Number of lines pr. page", 3, "25", false, ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric("BOY_ACCT_CONFIG", "BOY_ALFT", "Number of lines from top", 3, "10", false, ref metadataChanges);
            // Free text column, added with neither a size nor a default.
            Metadata.UserDefinedFields.AddText("BOY_ACCT_CONFIG", "BOY_TEKS", "Text", ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_ACCT_CONFIG", "BOY_FADR", "Show firm address", 1, "N", false, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_ACCT_CONFIG", "BOY_BAOP", "Show firm address", 1, "N", false, ref metadataChanges);
            // These columns line up with InvoiceLine by description: document number, document
            // type, customer number, debit and credit, plus a 27-character FIK number. Debit and
            // credit are 41-character text, matching InvoiceLine's string properties, and none of
            // these calls passes a default.
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_ACCOUNT_BANK", "BOY_FIK", "FIK number", 27, ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric("BOY_ACCOUNT_BANK", "BOY_BINR", "Document number", 10, ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric("BOY_ACCOUNT_BANK", "BOY_BITY", "Document type", 10, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_ACCOUNT_BANK", "BOY_CUS", "Customer number", 15, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_ACCOUNT_BANK", "BOY_DEB", "Debit", 41, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_ACCOUNT_BANK", "BOY_CRE", "Credit", 41, ref metadataChanges);
        }
        #endregion

        #region SAP user interface installation
        public override void SetupMenuItems()
        {
            base.SetupMenuItems();
            // The same report entry is placed under two existing host menus; each copy needs its
            // own UID because menu UIDs must be unique across the client.
            B1MenuItem.GetMenuItem("43547").AddMenuItem("BOY_10_KONTOUDTOG1", Translation.AccountBalanceReport);
            B1MenuItem.GetMenuItem("13056").AddMenuItem("BOY_10_KONTOUDTOG2", Translation.AccountBalanceReport);
            // The configuration entry goes under the add-on's own menu header rather than a host
            // menu.
            AddonData.AddonMenuItemHeader.AddMenuItem("BOY_10_KONFIG", Translation.AccountBalanceConfiguration);
        }

        #endregion

        #region Events

        /// <summary>
        /// Removes exactly the three UIDs added in SetupMenuItems; keep both lists in step when a
        /// menu entry is added or renamed.
        /// </summary>
        public override void RemoveMenuItems()
        {
            base.RemoveMenuItems();
            B1MenuItem.RemoveMenuItem("BOY_10_KONFIG");
            B1MenuItem.RemoveMenuItem("BOY_10_KONTOUDTOG1");
            B1MenuItem.RemoveMenuItem("BOY_10_KONTOUDTOG2");
        }
        /// <summary>
        /// Events not registered here never reach the add-on's handlers, so a new form type or
        /// event must be added here before its handler can fire. Menu clicks are registered without
        /// a form type; every other event type is limited to the listed form types.
        /// </summary>
        public override AddonEventFilter SetupEventFilter()
        {
            EventFilter.Add(BoEventTypes.et_MENU_CLICK);
            // BOY_10_PROPERTIES is PropertiesForm.FormType; its item presses cover the buttons and
            // the grid header checkbox handled in PropertiesForm.EventItem.
            EventFilter.Add(BoEventTypes.et_ITEM_PRESSED, "BOY_10_KU_CONFIG", "BOY_10_KONTOUDTOG", "BOY_10_PROPERTIES");
            EventFilter.Add(BoEventTypes.et_VALIDATE, "BOY_10_KU_CONFIG", "BOY_10_KONTOUDTOG");
            EventFilter.Add(BoEventTypes.et_CHOOSE_FROM_LIST, "BOY_10_KONTOUDTOG");
            EventFilter.Add(BoEventTypes.et_CLICK, "BOY_10_PROPERTIES");
            return EventFilter;
        }

        #endregion

        /// <summary>
        /// Checks the item named by the event against the inclusive range min..max. A value that is
        /// not a plain integer under the invariant culture, or lies outside the range, shows the
        /// message and sets BubbleEvent to false so the host cancels the event. An empty value
        /// shows the same message but leaves the event bubbling. With min 1 and max 25: "12"
        /// passes, while "30" and "1.5" are rejected.
        /// </summary>
        public static void ValidateNumericValue(B1ItemEvent pVal, B1Form eventForm, int min, int max)
        {
            // Built up front because both failure branches show the same text.
            var errorMessage = string.Format(Translation.HasToBeBetween, min, max);
            var strValue = eventForm.Items[pVal.ItemUID].ItemValue;
            if (strValue != string.Empty)
            {
                int value;
                // NumberStyles.Integer allows surrounding whitespace and a leading sign, so " 7"
                // and "-3" both parse; the range check then rejects -3 when min is 1.
                if (!int.TryParse(strValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) || value < min || value > max)
                {
                    Notification.StatusbarError(errorMessage);
                    pVal.BubbleEvent = false;
                }
            }
            else
                Notification.StatusbarError(errorMessage);
        }
    }
}
