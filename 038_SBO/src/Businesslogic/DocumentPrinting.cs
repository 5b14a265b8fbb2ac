using System;
using SAPbobsCOM;
using SBO.Enviroment;
using SBO.UI;
using SBO.DI;

namespace SBO.Businesslogic
{
    /// <summary>
    /// Provides static methods to print documents in SAP
    /// </summary>
    /// <remarks>
    /// It is not suggested to use this functionality for large documents sets. In order to
    /// print a document set decorated with the appropriate "printed-marks" the user must check the
    /// check-box for each document printed. An alternative might be to utilize the SAP Crystal Reports
    /// Viewer (using the <see cref="B1CrystalReportViewer"/>) or
    /// utilize the service layer to set the respective document to printed.
    /// </remarks>
    public abstract class DocumentPrinting
    {
        /// <summary>
        /// Combo box indexes of the document type on the printing form. Pick list and production
        /// order move up by one from release 881305 on, so 0x1a is the pick list before that
        /// release and the production order after it.
        /// </summary>
        private const int DocumentTypePickList88AndOlder = 0x1a;
        private const int DocumentTypePickList881AndNewer = 0x1b;
        private const int DocumentTypeProductionsOrder88AndOlder = 0x19;
        private const int DocumentTypeProductionsOrder881AndNewer = 0x1a;

        /// <summary>
        /// Fills the document printing form for one document type. The type is a combo box index,
        /// and -999 is passed for a series that does not apply to that type.
        /// </summary>
        private static void OpenTemplateEx(int type, int series, int productionsSeries, bool onlyReleased, bool onlyNotPrinted, DateTime fromDate, DateTime toDate, string fromNumber, string toNumber, string numberOfCopies)
        {
            // Opening the menu makes the printing form the active form, which the next line relies
            // on to pick the form up.
            B1MenuItem.ActivateMenuItem("2058");
            var form = B1Form.ActiveForm;
            // The form stays frozen while all fields are set and is unfrozen at the end. An
            // exception in between skips UnFreeze and leaves the form frozen.
            form.Freeze();
            // The type must be selected first, because the series and checkbox items that follow
            // depend on the chosen type.
            form.ComboBoxes["3"].SelectByIndex(type);
            switch (type)
            {
                case 18:
                case 26:
                    break;
                default:
                    // Types 0x19, 0x1a and 0x1b are the pick list and production order indexes
                    // across both releases, and they take no document series here. Types 18 and 26
                    // skip it as well.
                    if (type != 0x1b && type != 0x19 && type != 0x1a)
                    {
                        form.ComboBoxes["25"].SelectByValue(series);
                    }
                    break;
            }
            // Item "25" receives the production series instead of the document series for 0x19 and
            // 26.
            if (type == 0x19 || type == 26)
            {
                form.ComboBoxes["25"].SelectByValue(productionsSeries);
            }
            // The only-released/only-open checkbox is left untouched for types 15 to 18.
            if (type != 15 && type != 16 && type != 17 && type != 18)
            {
                form.CheckBoxes["6"].Checked = onlyReleased;
            }
            if (type != 0x19 || type == 26)
            {
                form.CheckBoxes["5"].Checked = onlyNotPrinted;
            }
            // DateTime.MinValue means no date and clears the field. Any other date is formatted
            // for the client.
            form.EditTexts["7"].String = (fromDate != DateTime.MinValue) ? new B1BOB().FormatDateToString(fromDate) : string.Empty;
            form.EditTexts["9"].String = (toDate != DateTime.MinValue) ? new B1BOB().FormatDateToString(toDate) : string.Empty;
            form.Items["11"].ItemValue = fromNumber;
            form.Items["13"].ItemValue = toNumber;
            // Values longer than two characters are rejected and only a status bar error is shown.
            // For example, "100" leaves the copies field at whatever the form already holds, while
            // "99" is written.
            if (numberOfCopies.Length > 2)
            {
                Notification.StatusbarError(
                    "Too large number of copies entered: Addon have reduced the number to 1");
            }
            else
            {
                form.Items["22"].ItemValue = numberOfCopies;
            }
            form.UnFreeze();
            form.Update();
        }

        /// <summary>
        /// Opens the AP invoice, AP credit. Outgoing loan, AR invoice, AR credit note or marketing documents for printig
        /// </summary>
        /// <param name="type">The type of document. Use this with caution as documents are "renamed" from version 8.8 and newer</param>
        /// <param name="series">The series</param>
        /// <param name="onlyOpen">If open documents only are applicable</param>
        /// <param name="onlyNotPrinted">IF only not printed documents are applicable</param>
        /// <param name="fromDate">From date</param>
        /// <param name="toDate">To date</param>
        /// <param name="fromNumber">From number</param>
        /// <param name="toNumber">To number</param>
        /// <param name="numberOfCopies">Number of copies (up to 2 characters)</param>
        public static void OpenSalesAndPurchasingEx(DocumentTypeSalesAndPurchasing type, int series, bool onlyOpen, bool onlyNotPrinted, DateTime fromDate, DateTime toDate, string fromNumber, string toNumber, string numberOfCopies)
        {
            // The production series does not apply here, so -999 is passed. A null numberOfCopies
            // throws when its length is read.
            OpenTemplateEx((int)type, series, -999, onlyOpen, onlyNotPrinted, fromDate, toDate, fromNumber, toNumber,
                           numberOfCopies);
        }

        /// <summary>
        /// Opens the bill of exchange or bill of exchange transaction documents for printing
        /// </summary>
        /// <param name="type">The type. Use this with caution as documents are "renamed" from version 8.8 and newer</param>
        /// <param name="series">The series</param>
        /// <param name="onlyNotPrinted">If only not printed documents are applicable</param>
        /// <param name="fromDate">From date</param>
        /// <param name="toDate">To date</param>
        /// <param name="fromNumber">From number</param>
        /// <param name="toNumber">To number</param>
        /// <param name="numberOfCopies">Number of copies (up to 2 characters)</param>
        public static void OpenBankingEx(DocumentTypeBanking type, int series, bool onlyNotPrinted, DateTime fromDate, DateTime toDate, string fromNumber, string toNumber, string numberOfCopies)
        {
            // Banking documents have no only-open filter, so false is passed.
            OpenTemplateEx((int)type, series, -999, false, onlyNotPrinted, fromDate, toDate, fromNumber, toNumber,
                           numberOfCopies);
        }

        /// <summary>
        /// Opens the pick list documents for printing
        /// </summary>
        /// <param name="onlyOpen">If only open documents are applicable</param>
        /// <param name="onlyNotPrinted">If only not printed documents are applicable</param>
        /// <param name="fromDate">From date</param>
        /// <param name="toDate">To date</param>
        /// <param name="fromNumber">From number</param>
        /// <param name="toNumber">To number</param>
        /// <param name="numberOfCopies">Number of copies (up to 2 characters)</param>
        public static void OpenPickListEx(bool onlyOpen, bool onlyNotPrinted, DateTime fromDate, DateTime toDate, string fromNumber, string toNumber, string numberOfCopies)
        {
            // From raw version 881305 on, the pick list is at index 0x1b instead of 0x1a.
            if (SboVersion.Raw >= 881305)
            {
                OpenTemplateEx(DocumentTypePickList881AndNewer, -999, -999, onlyOpen, onlyNotPrinted, fromDate,
                               toDate, fromNumber, toNumber, numberOfCopies);
            }
            else
            {
                OpenTemplateEx(DocumentTypePickList88AndOlder, -999, -999, onlyOpen, onlyNotPrinted, fromDate, toDate, fromNumber, toNumber, numberOfCopies);
            }
        }

        /// <summary>
        /// Opens the production documents for printing
        /// </summary>
        /// <param name="series">The series</param>
        /// <param name="onlyReleased">If only released documents are applicable</param>
        /// <param name="fromDate">From date</param>
        /// <param name="toDate">To date</param>
        /// <param name="fromNumber">From number</param>
        /// <param name="toNumber">To number</param>
        /// <param name="numberOfCopies">Number of copies (up to 2 characters)</param>
        public static void OpenProductionEx(int series, bool onlyReleased, DateTime fromDate, DateTime toDate, string fromNumber, string toNumber, string numberOfCopies)
        {
            // Production order moves from index 0x19 to 0x1a at the same version, and its series
            // goes through productionsSeries, not series.
            if (SboVersion.Raw >= 881305)
            {
                OpenTemplateEx(DocumentTypeProductionsOrder881AndNewer, -999, series, onlyReleased, false, fromDate, toDate, fromNumber, toNumber, numberOfCopies);
            }
            else
            {
                OpenTemplateEx(DocumentTypeProductionsOrder88AndOlder, -999, series, onlyReleased, false, fromDate, toDate, fromNumber, toNumber, numberOfCopies);
            }
        }

    }
}
