/*
 * Supplies code-to-label dictionaries used as valid values: export file types, e-mail categories
 * read from a user table, and viewer types. Enum-based keys are the enum's integer value written
 * as a string, so a stored value can be matched back to the enum.
 */
using System;
using System.Collections.Generic;
using B1Print.LRF;
using B1Print.Model;
using SBO.QuariFen;
using SBO.DataAccess;

namespace B1Print.Control {
    public static class ValidValuesController {
        /// <summary>
        /// Each key is the integer of a ReportExportType member as text; some labels come from
        /// Translation, others are fixed English text.
        /// </summary>
        public static Dictionary <string, string> GetFileExportTypesValidValues (bool includeNoAttachmentOption) {
            var dictionary = new Dictionary <string, string> {
                {Convert.ToInt32 (ReportExportType.Pdf).ToString (), Translation.Pdf},
                {Convert.ToInt32 (ReportExportType.Excel).ToString (), Translation.Excel},
                {Convert.ToInt32 (ReportExportType.Rtf).ToString (), Translation.Rtf},
                {Convert.ToInt32 (ReportExportType.Word).ToString (), Translation.Word},
                {Convert.ToInt32 (ReportExportType.Csv).ToString (), "CSV"},
                {Convert.ToInt32 (ReportExportType.EditableRtf).ToString (), "RTF (Editable)"},
                {Convert.ToInt32 (ReportExportType.ExcelRecord).ToString (), "Excel (Records)"},
                {Convert.ToInt32 (ReportExportType.Html).ToString (), "HTML"},
                {Convert.ToInt32 (ReportExportType.TabSeperatedText).ToString (), "Tab Seperated Text"},
                {Convert.ToInt32 (ReportExportType.Text).ToString (), "Text"},
                {Convert.ToInt32 (ReportExportType.WordForWindows).ToString (), "Word For Windows"},
                {Convert.ToInt32 (ReportExportType.Xml).ToString (), "XML"}
            };
            // The no-attachment entry is added last and only when the caller asks for it.
            if (includeNoAttachmentOption) {
                dictionary.Add (Convert.ToInt32 (ReportExportType.NoType).ToString (), Translation.NoAttachment);
            }

            return dictionary;
        }

        public static Dictionary <string, string> GetEmailCategoriesAsValidValues() {
            // The empty first entry gives the list a blank choice ahead of the table rows.
            var emailCategories = new Dictionary <string, string> {
                {string.Empty, string.Empty}
            };

            // Rows are ordered by Name, so the dictionary is filled in name order after the blank
            // entry.
            var records = DataLayer.GetRecords (string.Format ("SELECT Code, Name FROM [@{0}] ORDER BY Name", "BOY_85_EMAIL_CAT"));
            try {
                foreach (var row in records.Rows) {
                    // Dictionary.Add throws ArgumentException on a key already present, including
                    // a Code that is empty and collides with the blank entry.
                    emailCategories.Add (row.GetValueAsString ("Code"), row.GetValueAsString ("Name"));
                }
            } finally {
                // Closed in finally so the recordset is released even if a row fails to read.
                records.Close();
            }

            return emailCategories;
        }

        /// <summary>
        /// Offers just the internal and external viewer, keyed by their ReportViewerType integers.
        /// </summary>
        public static Dictionary<string, string> GetShowViewerTypesValidValues() {
            var showViewerTypesValidValues = new Dictionary <string, string> {
                {Convert.ToInt32 (ReportViewerType.InternalViewer).ToString (), Translation.ShowInInternalViewer},
                {Convert.ToInt32 (ReportViewerType.ExternalViewer).ToString (), Translation.ShowInExternalViewer}
            };

            return showViewerTypesValidValues;
        }

    }
}
