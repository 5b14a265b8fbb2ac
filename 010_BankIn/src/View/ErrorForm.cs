/*
 * Shows a fixed-size form that lists the errors of a bank payment run. Each Error gets one matrix
 * row with a running number, the customer code as a business partner link and the error text.
 * Below the matrix a note says that no payments were carried out. DesignForm reuses the layout
 * saved as XML under FormType and builds and saves it only when no saved form exists. OpenForm
 * fills the matrix by writing each row's values into the form's user datasources and copying them
 * into a row.
 */
using System.Collections.Generic;
using BankIn.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.FormItems;

namespace BankIn.View
{
    public class ErrorForm : ModuleFormAdapter
    {
        /// <summary>
        /// The nested structs only group UIDs; each column is bound to a datasource whose UID is
        /// the column UID with a trailing U.
        /// </summary>
        private struct Matrix
        {
            public struct FejlLinier
            {
                public const string Uid = "BOY_1";

                public struct Userdatasource
                {
                    public const string Hash = "BOY_1aU";
                    public const string Kunde = "BOY_1bU";
                    public const string Fejl = "BOY_1cU";
                }
                public struct Column
                {
                    public const string Hash = "BOY_1a";
                    public const string Kunde = "BOY_1b";
                    public const string Fejl = "BOY_1c";
                }
            }
        }

        private struct StaticText
        {
            public const string Bemærkning = "BOY_2";
        }

        public const string FormType = "BOY_BANK_FEJL";

        public ErrorForm(AddonData addonData)
            : base(addonData)
        {
        }

        public static void OpenForm(List<Error> errorResult)
        {
            var form = DesignForm();
            form.AddEnviromentInformationToTitle();

            var matrix = form.Matrixes[Matrix.FejlLinier.Uid];

            // The matrix is cleared first, so a reopened form shows only the current errors.
            matrix.Clear();
            matrix.AddRow(errorResult.Count, -1);
            for (int i = 0; i < errorResult.Count; i++)
            {
                var error = errorResult[i];
                // Values are staged in the shared user datasources and then written into one row
                // by SetLineData. Matrix rows are one-based, hence i + 1.
                form.UserDatasources[Matrix.FejlLinier.Userdatasource.Hash].ValueAsString = (i + 1).ToString();
                form.UserDatasources[Matrix.FejlLinier.Userdatasource.Kunde].ValueAsString = error.CardCode;
                form.UserDatasources[Matrix.FejlLinier.Userdatasource.Fejl].ValueAsString = error.ErrorDescription;
                matrix.SetLineData(i + 1);
            }
        }

        private static B1Form DesignForm()
        {
            var form = B1Form.GetFromXml(FormType);
            // A null result means no saved layout exists yet, so the form is built here.
            if (form == null)
            {
                form = new B1Form("Følgende fejl opstod under bank-indbetaling", FormType, BoFormBorderStyle.fbs_Fixed, 710, 300, true);

                #region Datasources
                // Sizes are in characters: 3 fits row numbers up to 999, 15 the customer code and
                // 100 the error text.
                form.UserDatasources.Add(Matrix.FejlLinier.Userdatasource.Hash, BoDataType.dt_SHORT_TEXT, 3);
                form.UserDatasources.Add(Matrix.FejlLinier.Userdatasource.Kunde, BoDataType.dt_SHORT_TEXT, 15);
                form.UserDatasources.Add(Matrix.FejlLinier.Userdatasource.Fejl, BoDataType.dt_SHORT_TEXT, 100);
                #endregion Datasources

                #region Items
                var matrix = form.Matrixes.Add(Matrix.FejlLinier.Uid, 690, 200);
                matrix.Columns.AddEditText(Matrix.FejlLinier.Column.Hash, "#", 25, false, true, Matrix.FejlLinier.Userdatasource.Hash);
                matrix.Columns.AddLinkedButton(Matrix.FejlLinier.Column.Kunde, "Kunde", 100, false, true, Matrix.FejlLinier.Userdatasource.Kunde, BoLinkedObject.lf_BusinessPartner);
                matrix.Columns.AddEditText(Matrix.FejlLinier.Column.Fejl, "Fejl", 345, false, true, Matrix.FejlLinier.Userdatasource.Fejl);

                form.StaticTexts.Add(StaticText.Bemærkning, "NB: Ingen indbetalinger blev gennemført. Ret ovenstående fejl og prøv igen", 400);
                #endregion Items

                #region Settings
                matrix.Move(5, 5);
                form.Items[StaticText.Bemærkning].PlaceBelow(Matrix.FejlLinier.Uid, 10);
                #endregion Settings

                // Only OK mode is supported, and the form is switched into it before the design is
                // saved.
                form.SupportedModes = BoAutoFormMode.afm_Ok;
                form.SwitchToOK();

                // Saving the design lets the next call load it through GetFromXml instead of
                // building it again.
                form.SaveToXML();
            }

            return form;
        }
    }
}
