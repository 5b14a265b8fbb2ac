/*
 * Holds a fixed table of layout data for each supported form type and answers lookups on it. The
 * private GetWindowData builds the whole list on every call. It picks the tab item UIDs for three
 * form types according to the running SboVersion. The public methods search that list by FormType.
 * Each form type appears once while several share a table name, so every lookup has at most one
 * answer.
 */
using System.Collections.Generic;
using System.Linq;
using SBO.Enviroment;
using ValidationSystem.Model;

namespace ValidationSystem.Control
{
    internal static class WindowDataController
    {
        /// <summary>
        /// Rebuilds and returns the full list each time, so every public lookup allocates about
        /// forty entries and scans them.
        /// </summary>
        private static IEnumerable<WindowData> GetWindowData()
        {
            List<WindowData> retVal = new List<WindowData>();

            // Arguments follow the WindowData constructor order. Here form type "134" gets
            // MainTabUid "3", LastTabUid "9", Table "OCRD", StartLeft 10, StaticTextWidth 130,
            // ItemWidth 143 and a tab-area height of 455.
            retVal.Add(new WindowData("134", "3", "9", "OCRD", 10, 130, 143, 455));
            retVal.Add(new WindowData("651", "65", "51", "OCLG", 11, 90, 137, 280));
            retVal.Add(new WindowData("149", "112", "138", "OQUT", 10, 120, 143, 320));
            retVal.Add(new WindowData("139", "112", "138", "ORDR", 10, 120, 143, 320));
            retVal.Add(new WindowData("140", "112", "138", "ODLN", 10, 120, 143, 320));
            retVal.Add(new WindowData("180", "112", "138", "ORDN", 10, 120, 143, 320));
            retVal.Add(new WindowData("65308", "112", "138", "ODPI", 10, 120, 143, 320));
            retVal.Add(new WindowData("65300", "112", "138", "ODPI", 10, 120, 143, 320));
            retVal.Add(new WindowData("133", "112", "138", "OINV", 10, 120, 143, 320));
            retVal.Add(new WindowData("60090", "112", "138", "OINV", 10, 120, 143, 320)); // Sales Invoice POS
            retVal.Add(new WindowData("179", "112", "138", "ORIN", 10, 120, 143, 320));
            retVal.Add(new WindowData("60091", "112", "138", "OINV", 10, 120, 143, 320)); // A/R Invoice+
            retVal.Add(new WindowData("65302", "112", "138", "OINV", 10, 120, 143, 320)); // A/R Invoice Localized (Brazil etc.)
            retVal.Add(new WindowData("65303", "112", "138", "OINV", 10, 120, 143, 320)); // A/R Down Payment Invoice Localized (Brazil etc.)
            retVal.Add(new WindowData("65304", "112", "138", "OINV", 10, 120, 143, 320)); // A/R Down Payment Credit Note Localized (Brazil etc.)
            retVal.Add(new WindowData("65305", "112", "138", "OINV", 10, 120, 143, 320)); // A/R Credit Note Localized (Brazil etc.)
            retVal.Add(new WindowData("65307", "112", "138", "OINV", 10, 120, 143, 320)); // Sales Invoice POS Localized (Brazil etc.)
            retVal.Add(new WindowData("540000988", "112", "138", "OPQT", 10, 120, 143, 320));
            retVal.Add(new WindowData("142", "112", "138", "OPOR", 10, 120, 143, 320));
            retVal.Add(new WindowData("143", "112", "138", "OPDN", 10, 120, 143, 320));
            retVal.Add(new WindowData("182", "112", "138", "ORPD", 10, 120, 143, 320));
            retVal.Add(new WindowData("65309", "112", "138", "ODPO", 10, 120, 143, 320)); // A/P Down Payment Invoice Localized (Brazil etc.)
            retVal.Add(new WindowData("65301", "112", "138", "ODPO", 10, 120, 143, 320)); // A/P Down Payment Invoice
            retVal.Add(new WindowData("141", "112", "138", "OPCH", 10, 120, 143, 320));
            retVal.Add(new WindowData("181", "112", "138", "ORPC", 10, 120, 143, 320));
            retVal.Add(new WindowData("60092", "112", "138", "OPCH", 10, 120, 143, 320)); // A/P Invoice+
            retVal.Add(new WindowData("65306", "112", "138", "OPCH", 10, 120, 143, 320)); // A/P Invoice Localized (Brazil etc.)
            retVal.Add(new WindowData("150", "3", "9", "OITM", 10, 130, 143, 440));

            // Form types 720, 721 and 940 get different tab item UIDs depending on whether
            // SboVersion.Raw exceeds this threshold. Form 940 also gets a tab-area height of 300
            // instead of 285. The check runs on every call, so the list always follows the version
            // in use.
            if (SboVersion.Raw > 882061)
            {
                retVal.Add(new WindowData("720", "1320000079", "1320000080", "OIGE", 10, 100, 130, 270));
                retVal.Add(new WindowData("721", "1320000079", "1320000080", "OIGN", 10, 100, 130, 270));
                retVal.Add(new WindowData("940", "1320000081", "1320000082", "OWTR", 10, 100, 130, 300));
            }
            else
            {
                retVal.Add(new WindowData("720", "540000079", "540000080", "OIGE", 10, 100, 130, 270));
                retVal.Add(new WindowData("721", "540000079", "540000080", "OIGN", 10, 100, 130, 270));
                retVal.Add(new WindowData("940", "540000067", "540000068", "OWTR", 10, 100, 130, 285));
            }

            retVal.Add(new WindowData("65211", "35", "36", "OWOR", 10, 130, 143, 320));
            retVal.Add(new WindowData("320", "4", "7", "OOPR", 10, 130, 143, 300));
            retVal.Add(new WindowData("60110", "146", "158", "OSCL", 10, 115, 165, 340));
            retVal.Add(new WindowData("60150", "106", "39", "OINS", 10, 134, 122, 340));
            retVal.Add(new WindowData("60126", "48", "51", "OCTR", 10, 120, 120, 280));
            retVal.Add(new WindowData("60120", "33", "34", "OSLT", 10, 100, 100, 220));
            retVal.Add(new WindowData("60100", "26", "143", "OHEM", 10, 115, 90, 470));

            return retVal;
        }

        /// <summary>
        /// Returns the first entry whose FormType equals the argument by ordinal string comparison.
        /// It returns null for a form type not in the table, so callers must handle null.
        /// </summary>
        public static WindowData GetWindowData(string formType)
        {
            return GetWindowData().FirstOrDefault(windowData => windowData.FormType == formType);
        }

        /// <summary>
        /// The argument is matched against FormType. This returns true exactly when
        /// GetWindowData(string) would return a non-null entry.
        /// </summary>
        public static bool IsActiveForForm(string formUid)
        {
            return GetWindowData().Any(windowData => windowData.FormType == formUid);
        }
    }
}
