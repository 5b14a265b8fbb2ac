/*
 * Shows a fixed-size window that lists errors from a payment run, one matrix row per error with a
 * running number, the customer code as a business-partner link and the description, followed by a
 * note. OpenForm gets the window from DesignForm, which either loads a stored design by form type
 * or builds and saves one. OpenForm then clears the matrix and fills it row by row through three
 * user datasources.
 */
using BankOut.Control;
using BankOut.Model;
using SBO.QuariFen;
using SBO.UI;
using System.Collections.Generic;

namespace BankOut.View
{
    public class BankOutAddPaymentsErrorForm : ModuleFormAdapter
    {
        public const string FormType = "BOY_BANKOUT_FEJL";

        public BankOutAddPaymentsErrorForm(AddonData addonData) : base(addonData) { }

        // Opret formen
        public static void OpenForm(List<ErrorObject> errorResultat)
        {
            // Design formen
            var form = DesignForm();

            // Ryd matrix
            var mtx = form.Matrixes[Matrix.ErrorLines.Uid];
            // Clearing first means a reused window shows only the current errors; an empty list
            // leaves the matrix with no rows.
            mtx.Clear();

            // Tilføj datasourcer til de fejl linjer der skal vises
            mtx.AddRow(errorResultat.Count);
            // Matrix rows are 1-based, so item a goes to row a + 1, and the # column shows that
            // same number.
            for (int a = 0; a < errorResultat.Count; a++)
            {
                var line = errorResultat[a];
                // The three datasources hold one row's values at a time, so all three must be set
                // before SetLineData fills the row.
                form.UserDatasources[Matrix.ErrorLines.Userdatasource.Hash].ValueAsString = (a + 1).ToString();
                form.UserDatasources[Matrix.ErrorLines.Userdatasource.Customer].ValueAsString = line.CardCode;
                form.UserDatasources[Matrix.ErrorLines.Userdatasource.Error].ValueAsString = line.ErrorDescription;
                mtx.SetLineData(a + 1);
            }
        }

        // Design Form
        private static B1Form DesignForm()
        {
            // A non-null result is used as it is. Only a null result leads to building and saving
            // the design, so changes to the block below do not show where a design is already
            // stored under this form type.
            var result = B1Form.GetFromXml(FormType);
            if (result == null)
            {
                // Opret Form
                result = new B1Form("Følgende fejl opstod under bank udbetaling", FormType, SAPbouiCOM.BoFormBorderStyle.fbs_Fixed, 710, 300);
                // The datasource sizes are 3 characters for the row number (enough for up to 999),
                // 15 for the customer code and 100 for the error text.
                result.UserDatasources.Add(Matrix.ErrorLines.Userdatasource.Hash, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 3);
                result.UserDatasources.Add(Matrix.ErrorLines.Userdatasource.Customer, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 15);
                result.UserDatasources.Add(Matrix.ErrorLines.Userdatasource.Error, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 100);
                var mtx = result.Matrixes.Add(Matrix.ErrorLines.Uid, 690, 200);
                // Each column is bound to the datasource named by the matching Userdatasource
                // constant.
                mtx.Columns.AddEditText(Matrix.ErrorLines.Column.Hash, "#", 25, false, true, Matrix.ErrorLines.Userdatasource.Hash);
                mtx.Columns.AddLinkedButton(Matrix.ErrorLines.Column.Customer, "Kunde", 100, false, true, Matrix.ErrorLines.Userdatasource.Customer, SAPbouiCOM.BoLinkedObject.lf_BusinessPartner);
                mtx.Columns.AddEditText(Matrix.ErrorLines.Column.Error, "Fejl", 345, false, true, Matrix.ErrorLines.Userdatasource.Error);
                result.StaticTexts.Add(StaticText.Remarks, "NB: Ingen udbetalinger blev gennemført. Ret ovenstående fejl og prøv igen", 400);

                // Placer felterne
                mtx.Move(5, 5);
                // The note is placed 10 below the matrix, which is first moved to 5, 5.
                result.Items[StaticText.Remarks].PlaceBelow(Matrix.ErrorLines.Uid, 10);

                // Vis formen og gem
                result.SupportedModes = SAPbouiCOM.BoAutoFormMode.afm_Ok;
                // The window supports only OK mode. The design is saved to XML after it is built,
                // so later calls find it through GetFromXml.
                result.SwitchToOK();
                result.SaveToXML();
            }

            return result;
        }

        /// <summary>
        /// Holds the identifiers for the matrix, its columns and their datasources; each must stay
        /// unique within the form.
        /// </summary>
        private struct Matrix
        {
            public struct ErrorLines
            {
                public const string Uid = "BOY_1";

                public struct Column
                {
                    public const string Hash = "BOY_1a";
                    public const string Customer = "BOY_1b";
                    public const string Error = "BOY_1c";
                }

                public struct Userdatasource
                {
                    public const string Hash = "BOY_1aU";
                    public const string Customer = "BOY_1bU";
                    public const string Error = "BOY_1cU";
                }
            }
        }

        private struct StaticText
        {
            public const string Remarks = "BOY_2";
        }
    }
}
