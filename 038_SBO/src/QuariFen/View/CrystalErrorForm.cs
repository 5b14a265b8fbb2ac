/*
 * Shows a form that explains a failed Crystal report launch. It loads or builds the form layout,
 * fills in the exception text and file path, and composes suggested solutions based on the
 * exception text, whether the file exists and a live database connection test. A button on the
 * form opens the database information form so the credentials can be checked, and EventItem
 * handles that press.
 */
namespace SBO.QuariFen.View
{
    using System;
    using System.Text;
    using System.Windows.Forms;

    using LRF;
    using SBO.QuariFen.Control;
    using SBO.QuariFen.Model;
    using SBO;
    using UI;
    using UI.Events;
    using UI.FormItems;

    public class CrystalErrorForm : ModuleFormAdapter
    {
        /// <summary>
        /// Serves both as the key for the saved form layout and as the filter for events in
        /// EventItem.
        /// </summary>
        public const string FormType = "BOY_SBO_CRYSTALE";

        public CrystalErrorForm(AddonData addonData)
            : base(addonData)
        {
        }

        public static void OpenForm(Exception exception, string pathToCrystal)
        {
            // Created before the try so the finally block always has a form to unfreeze.
            B1Form form = DesignForm();
            try
            {
                // Freezing brackets all updates, and the finally unfreezes the form even if the
                // connection check below throws.
                form.Freeze();

                form.AddEnviromentInformationToTitle();

                string exceptionString = exception.ToString();

                form.StaticTexts[StaticText.Description].Caption = Addon.AddonData.AddonHumanName + SboTranslation.TriedToLaunchACrystalReportButEncounteredAProblem;
                form.StaticTexts[StaticText.FileName].Caption = SboTranslation.File + ": " + pathToCrystal;
                form.UserDatasources[UserdataSource.ErrorMessage].ValueAsString = exceptionString;

                StringBuilder solution = new StringBuilder();

                // The first hint needs both the CrystalReportsException name in the text and a
                // missing file; a CrystalReportsException with the file present falls through to
                // the LogOnException test, and if that also fails no specific hint is added.
                if (exceptionString.Contains("CrystalDecisions.Shared.CrystalReportsException") && !System.IO.File.Exists(pathToCrystal))
                {
                    solution.AppendLine("Error: A file not found exception occurred");
                    solution.AppendLine(string.Format("Possible solution: Please verify that the file '{0}' exist and that you have read access to it", pathToCrystal));
                }
                else if (exceptionString.Contains("CrystalDecisions.CrystalReports.Engine.LogOnException"))
                {
                    solution.AppendLine("Error: Could not login");
                    solution.AppendLine("Possible solution: Change the report options from 'This database' to 'This Database Compatible Connection'");
                }

                // Runs a real connection test every time the form opens; an exception from
                // GetDatabaseInformation, such as missing configuration, escapes after the form is
                // unfrozen.
                DatabaseInformationConnectionResult dbInfoconnectionResult = QuariFen.Control.DatabaseInformationController.CanConnect(QuariFen.Control.DatabaseInformationController.GetDatabaseInformation());
                if (!dbInfoconnectionResult.CanConnect)
                {
                    solution.AppendLine("Error: No database credentials provided");
                    solution.AppendLine("Possible solution: You have not provided Database information. Please check the connection via the button in the lower right corner.'");
                }

                // The general checklist is always appended, whether or not a specific hint was
                // found.
                solution.AppendLine();
                solution.AppendLine("General things to check:");
                solution.AppendLine("1) Test that you have provided " + Addon.AddonData.AddonHumanName + " with a username and password for the database");
                solution.AppendLine("2) Create a simple Sample Report and test using it (A simple test is provided in the Add-on installation)");
                solution.AppendLine("3) Make sure the machine have the connector defined in the Crystal Report installed and it is the correct version (Example: Made for Native Client 10 but user only have version 9)");
                solution.AppendLine("4) Change the connector in the Crystal Report to 'Type: OLE DB (ADO) - Subtype: SQLOLEDB'");
                solution.AppendLine("5) Re-install the Crystal Runtime");
                solution.AppendLine("6) Ask for possible solutions on http://sdn.sap.com");
                solution.AppendLine("7) Contact your SAP Partner and include Screenshot of this window + the used Crystal Report File");

                form.UserDatasources[UserdataSource.Solutions].ValueAsString = solution.ToString();
            }
            finally
            {
                form.UnFreeze();
            }
        }

        private static B1Form DesignForm()
        {
            // A saved layout for FormType is reused when found, so the design code below runs only
            // when none exists, and edits to it have no effect while a saved copy is present.
            B1Form form = B1Form.GetFromXml(FormType);
            if (form == null)
            {
                form = new B1Form(SboTranslation.IssueLaunchingCrystalReport, FormType, SAPbouiCOM.BoFormBorderStyle.fbs_Sizable, 840, 530, false);

                form.UserDatasources.Add(UserdataSource.ErrorMessage, SAPbouiCOM.BoDataType.dt_LONG_TEXT);
                form.UserDatasources.Add(UserdataSource.Solutions, SAPbouiCOM.BoDataType.dt_LONG_TEXT);

                B1StaticText description = form.StaticTexts.Add(StaticText.Description, string.Empty, 800);
                B1StaticText solutionsDescription = form.StaticTexts.Add(StaticText.Solutions, SboTranslation.RecommendedSolutions, 800);
                B1StaticText filename = form.StaticTexts.Add(StaticText.FileName, string.Empty, 800);

                B1EditText errorMessage = form.EditTexts.AddTextArea(EditText.ErrorMessage, SboTranslation.ErrorMessage,
                    UserdataSource.ErrorMessage, 800, 200, true);
                // Both text areas are disabled so the error and solution texts are shown
                // read-only.
                errorMessage.Enabled = false;

                B1EditText solution = form.EditTexts.AddTextArea(EditText.Solutions, SboTranslation.Solution, UserdataSource.Solutions, 800, 190, true);
                solution.Enabled = false;

                // Each PlaceBelow positions an item relative to one already placed, so the
                // description must be moved first and the order kept.
                description.Move(5, 5);
                filename.PlaceBelow(description);
                solutionsDescription.PlaceBelow(filename, 10);
                solution.PlaceBelow(solutionsDescription);
                errorMessage.PlaceBelow(solution, 10);

                form.Buttons.AddBottomRight(Button.CheckDatabaseInformation, SboTranslation.CheckDatabaseInformation, 200);
                form.Buttons.AddOk();
                form.AddSupportForHebrewLanguage();
                form.SaveToXML();
            }

            return form;
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            // Base handling runs first; only a press of the check button on this form type then
            // opens the database information form.
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx == FormType && pVal.IsItemPressed(Button.CheckDatabaseInformation))
            {
                DatabaseInformationInternalForm.OpenForm();
            }
        }

        private struct Button
        {
            public const string CheckDatabaseInformation = "BOY_8";
        }

        private struct EditText
        {
            public const string ErrorMessage = "BOY_2"; // must end with number higher than static text
            public const string Solutions = "BOY_3"; // must end with number higher than static text
        }

        private struct StaticText
        {
            public const string Description = "BOY_1";
            public const string Solutions = "BOY_4";
            public const string FileName = "BOY_7";
        }

        /// <summary>
        /// Data source IDs BOY_5 and BOY_6 sit in the same BOY_ range as the item IDs BOY_1 to
        /// BOY_4, BOY_7 and BOY_8, so new IDs must not reuse any of them.
        /// </summary>
        private struct UserdataSource
        {
            public const string ErrorMessage = "BOY_5";
            public const string Solutions = "BOY_6";
        }
    }
}
