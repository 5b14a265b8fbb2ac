/*
 * Turns a set of validation messages into user feedback. DisplaySimpleResult joins the messages
 * into one line with an optional prefix, suffix and per-message format, then sends it to the
 * status bar or a message box. DisplaySimpleForm instead lists each message as a row in a grid on
 * a separate form. The shorter DisplaySimpleResult overloads pass null for missing arguments,
 * which the full overload replaces with defaults. DesignSimpleForm loads or builds that form, and
 * the SimpleForm constants tie the item IDs used while building it to those used while filling it.
 */
using System;
using System.Collections.Generic;
using SAPbouiCOM;
using SBO.QuariFen.LRF;
using SBO.UI;
using SBO.UI.FormItems;
using DataTable=SBO.UI.FormItems.B1DataTable;
using Grid=SBO.UI.FormItems.B1Grid;
using StaticText=SBO.UI.FormItems.B1StaticText;

namespace SBO.Businesslogic {
    public static class ValidationResultHelper {
        /// <summary>
        /// The values are set explicitly to 1 through 4. DisplaySimpleResult throws
        /// ArgumentOutOfRangeException for any other value, and only after the message has been
        /// built.
        /// </summary>
        public enum DisplayType {
            StatusbarError=1,
            StatusbarWarning= 2,
            StatusbarSuccess = 3,
            Messagebox = 4,
        }

        /// <summary>
        /// Display method for simple result of an validationresults
        /// </summary>
        /// <param name="displayType"></param>
        /// <param name="result"></param>
        public static void DisplaySimpleResult(DisplayType displayType, IValidationResult result) {
            DisplaySimpleResult(displayType, result, null, null, null);
        }

        /// <summary>
        /// Display method for simple result of an validationresults
        /// </summary>
        /// <param name="displayType"></param>
        /// <param name="result"></param>
        /// <param name="resultPrefix"></param>
        /// <param name="resultSuffix"></param>
        public static void DisplaySimpleResult(DisplayType displayType, IValidationResult result, string resultPrefix,
            string resultSuffix) {
            DisplaySimpleResult(displayType, result, resultPrefix, resultSuffix, null);
        }

        /// <summary>
        /// Display method for simple result of an validationresults
        /// </summary>
        /// <param name="displayType"></param>
        /// <param name="result"></param>
        /// <param name="resultPrefix"></param>
        /// <param name="resultSuffix"></param>
        /// <param name="format"></param>
        public static void DisplaySimpleResult(DisplayType displayType, IValidationResult result, string resultPrefix,
            string resultSuffix, string format) {
            if (resultPrefix == null)
                resultPrefix = string.Empty;

            if (resultSuffix == null)
                resultSuffix = string.Empty;

            if (format == null)
                format = "[M] ";

            // A prefix or suffix that ends in a line break is kept untouched. Otherwise
            // surrounding whitespace is trimmed, so " Errors " becomes "Errors".
            if (!resultPrefix.EndsWith(Environment.NewLine))
                resultPrefix = resultPrefix.Trim();

            if (!resultSuffix.EndsWith(Environment.NewLine))
                resultSuffix = resultSuffix.Trim();

            var generatedMessage = string.Empty;

            if (!string.IsNullOrEmpty(resultPrefix)) {
                generatedMessage += string.Format("{0}", resultPrefix);

                // After a prefix with no trailing line break, ": " is added, or only a space when
                // the prefix already ends with a colon. Both "Errors" and "Errors:" therefore lead
                // to "Errors: ".
                if (!resultPrefix.EndsWith(Environment.NewLine))
                    generatedMessage += string.Format((!resultPrefix.EndsWith(":")) ? ": " : " ");
            }

            foreach (var entry in result.GetResultEntries()) {
                // Every uppercase M in the format is replaced by the message, so the default "[M]
                // " with messages A and B produces "[A] [B] ". An M meant as literal text in a
                // custom format is replaced too.
                var internalFormat = format.Replace("M", entry.Message.Replace("{", "{{").Replace("}", "}}"));
                // string.Format here has no arguments; braces in the message are escaped, so only
                // unescaped braces in the format make it throw FormatException.
                generatedMessage += string.Format(internalFormat);
            }

            //remove possible last seperator ;)
            generatedMessage = generatedMessage.TrimEnd();
            // Only one trailing separator is removed after trimming. Format "M, " with A and B
            // gives "A, B, ", then "A, B," and finally "A, B". A message that is just that single
            // character is left as it is.
            if (generatedMessage.EndsWith(",") ||
                generatedMessage.EndsWith("-") ||
                generatedMessage.EndsWith("=") ||
                generatedMessage.EndsWith("_") ||
                generatedMessage.EndsWith(";") ||
                generatedMessage.EndsWith("#") ||
                generatedMessage.EndsWith("+") ||
                generatedMessage.EndsWith("|")) {
                if (generatedMessage.Length > 1)
                    generatedMessage = generatedMessage.Remove(generatedMessage.Length - 1, 1);
            }

            // The suffix follows a period and a space, as in "Errors: [A] [B]. Check the lines".
            if (!string.IsNullOrEmpty(resultSuffix))
                generatedMessage += string.Format(". {0}", resultSuffix);

            // Message
            switch (displayType) {
                case DisplayType.StatusbarError:
                    Notification.StatusbarError(generatedMessage);
                    break;
                case DisplayType.StatusbarWarning:
                    Notification.StatusbarWarning(generatedMessage);
                    break;
                case DisplayType.StatusbarSuccess:
                    Notification.StatusbarSuccess(generatedMessage);
                    break;
                case DisplayType.Messagebox:
                    Notification.MessageBox(generatedMessage);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("displayType");
            }
        }

        /// <summary>
        /// Display method for simple result of an validationresults, that will show a grid with
        /// all messages in it. Could be helpfull, when the message contains many objects and
        /// the messagebox/statusbar would not be enough!
        /// </summary>
        /// <param name="validationResult"></param>
        /// <param name="title"></param>
        /// <param name="prefix"></param>
        /// <param name="suffix"></param>
        public static void DisplaySimpleForm(IValidationResult validationResult, string title, string prefix,
            string suffix) {
            // The form is either loaded from its saved XML layout or first built in code by
            // DesignSimpleForm.
            var form = DesignSimpleForm();

            try {
                form.Title = title;
                // The form stays frozen while rows are filled, and the finally block unfreezes it
                // even if filling throws.
                form.Freeze();

                form.StaticTexts[SimpleForm.StaticTexts.Prefix].Caption = prefix;
                form.StaticTexts[SimpleForm.StaticTexts.Suffix].Caption = suffix;

                var grid = form.Grids[SimpleForm.Grids.Data];
                var dt = grid.DataTable;

                var row = 0;
                var entries = validationResult.GetResultEntries();
                // All rows are added in one call and then filled by index, so row runs from 0 to
                // entries.Count - 1.
                dt.Rows.Add(entries.Count);
                foreach (var entry in entries) {
                    //Refresh the statusbar every 25th row to give the user
                    //the information that you are still working ;)
                    if (row%25 == 0)
                        Notification.StatusbarWarning("{0}/{1}", row + 1, entries.Count);

                    // Progress shows the one-based row number, so sixty entries show 1/60, 26/60
                    // and 51/60.
                    dt.SetValue(SimpleForm.Grids.Columns.Message, row, entry.Message);
                    row++;
                }

                // Column settings are applied after filling. They address the message column by
                // the same Columns.Message ID used for the data table column.
                grid.EditTextColumns["RowsHeader"].Width = 20; //row header
                grid.EditTextColumns[SimpleForm.Grids.Columns.Message].TitleObject.Sortable = true;
                grid.EditTextColumns[SimpleForm.Grids.Columns.Message].SetInfo(false, 542,
                    SboTranslation.Message);
            } finally {
                form.UnFreeze();
            }
        }

        /// <summary>
        /// Design simple form
        /// </summary>
        /// <returns></returns>
        private static B1Form DesignSimpleForm() {
            // GetFromXml is tried first. Only when it returns null is the form built in code and
            // then stored with SaveToXML.
            var form = B1Form.GetFromXml(SimpleForm.FormType);
            if (form == null) {
                // Builds a fixed-border form, 600 by 400, with an empty title; DisplaySimpleForm
                // sets the title afterwards.
                form = new B1Form(string.Empty, SimpleForm.FormType, BoFormBorderStyle.fbs_Fixed, 600, 400,
                    true);

                var lblPrefix = form.StaticTexts.Add(SimpleForm.StaticTexts.Prefix, string.Empty, 550);
                var lblSuffix = form.StaticTexts.Add(SimpleForm.StaticTexts.Suffix, string.Empty, 550);

                var dtItems = form.DataTables.Add(SimpleForm.Datatables.Data);
                // A single text column of length 254 holds each message, and the grid added next
                // shows this data table.
                dtItems.Columns.Add(SimpleForm.Grids.Columns.Message, BoFieldsType.ft_Text, 254);

                var grdItems = form.Grids.Add(SimpleForm.Grids.Data, dtItems, 580, 290, BoMatrixSelect.ms_None);
                grdItems.Enabled = false; //to make the border in white

                // The prefix label sits at 5,5, the grid 10 below it and the suffix label directly
                // under the grid.
                lblPrefix.Move(5, 5);
                grdItems.PlaceBelow(lblPrefix, 10);
                lblSuffix.PlaceBelow(grdItems, 0);

                form.AddSupportForHebrewLanguage();
                form.SaveToXML();
            }

            return form;
        }

        /// <summary>
        /// Item IDs shared by DesignSimpleForm and DisplaySimpleForm. Both the data table column
        /// and the grid column are looked up through Columns.Message, so changing a constant here
        /// keeps the two places in step.
        /// </summary>
        private struct SimpleForm {
            public const string FormType = "SBO_VALIDATIONRESULT";

            public struct Datatables {
                public const string Data = "03";
            }

            public struct Grids {
                public struct Columns {
                    public const string Message = "04a";
                }

                public const string Data = "04";
            }

            public struct StaticTexts {
                public const string Prefix = "01";
                public const string Suffix = "02";
            }
        }
    }
}
