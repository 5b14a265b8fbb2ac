using System;
using System.Collections.Generic;
using RecurringInvoices.Controller;
using RecurringInvoices.Model;
using RecurringInvoices.View;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.DI;
using SBO.Logging;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace RecurringInvoices.View
{
    /// <summary>
    /// View for the form displaying error list from the invoicingprocess
    /// </summary>
    public class ErrorForm : ModuleFormAdapter
    {
        /// <summary>
        /// Form type identifier; it is both the key passed to GetFromXml and the value compared
        /// against FormTypeEx, so changing it orphans any form already saved in the XML table.
        /// </summary>
        public new const string FormType = "BOY_FAK_FEJL";

        public ErrorForm(AddonData addonData) : base(addonData)
        {
        }

        /// <summary>
        /// Base handling runs first, then only linked-button presses in the error column of this
        /// form type open the template.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            if ((pVal.FormTypeEx == FormType)
                && pVal.IsColumnLinkedButtonPressed(Matrix.ErrorLines.Uid, Matrix.ErrorLines.Column.Error))
            {
                GoToRecurringInvoice(pVal, eventForm);
            }
        }

        #region Methods
        /// <summary>
        /// Button event handler
        /// Opens the selected item in the invoice template form in find mode
        /// </summary>
        /// <param name="pVal"></param>
        /// <param name="eventForm"></param>
        static void GoToRecurringInvoice(B1ItemEvent pVal, B1Form eventForm)
        {
            // The hidden template id column is read for the clicked row; pVal.Row is the matrix
            // row, which starts at 1 as set by SetLineData in OpenForm.
            var rowNumber = eventForm.Matrixes[Matrix.ErrorLines.Uid];
            var docEntry = rowNumber.Columns[Matrix.ErrorLines.Column.RecurringInvoiceId].GetValueAsString(pVal.Row);

            // Opening the setup menu makes the template form the active form, so ActiveForm on the
            // next line depends on this call coming first.
            B1MenuItem.ActivateMenuItem("BOY_ABON_SETUP");

            var invoiceTemplate = B1Form.ActiveForm;

            // Find mode must be set before filling the key field, otherwise the value would be
            // written into the displayed record instead of used as a search filter.
            invoiceTemplate.SwitchToFind();

            //Set the filter to find the selected invoice template
            invoiceTemplate.EditTexts["BOY_35"].Value = docEntry;
            //perform the search for the invoice template
            invoiceTemplate.Buttons["1"].Click();
        }

        /// <summary>
        /// Fills the error matrix with one row per error, numbered from 1. An empty list gives an
        /// empty matrix; a null list throws on errors.Count after the form is created.
        /// </summary>
        public static void OpenForm(List<Error> errors)
        {
            B1Form form = DesignForm();
            try
            {
                // Freezing suppresses redraws while rows are filled; the finally block unfreezes
                // even if filling throws, so the form is never left frozen.
                form.Freeze();
                form.AddEnviromentInformationToTitle();

                B1Matrix matrix = form.Matrixes[Matrix.ErrorLines.Uid];
                matrix.Clear();
                matrix.AddRow(errors.Count);
                for (int i = 0; i < errors.Count; i++)
                {
                    Error error = errors[i];

                    // Each row is written by loading the user datasources and then copying them
                    // into matrix line i + 1, so all five values must be set before SetLineData.
                    form.UserDatasources[Matrix.ErrorLines.Userdatasource.Hash].ValueAsString = (i + 1).ToString(); //Nr.
                    form.UserDatasources[Matrix.ErrorLines.Userdatasource.Customer].ValueAsString = error.CardCode; //BP
                    form.UserDatasources[Matrix.ErrorLines.Userdatasource.Error].ValueAsString = error.Description; //Fejl
                    form.UserDatasources[Matrix.ErrorLines.Userdatasource.RecurringInvoiceId].ValueAsString = error.DocEntry; //Abon Id
                    form.UserDatasources[Matrix.ErrorLines.Userdatasource.Name].ValueAsString = error.CardName; //Name

                    matrix.SetLineData(i + 1);
                }
            }
            finally
            {
                form.UnFreeze();
            }
        }

        #region Design
        /// <summary>
        /// Returns the error form, taking it from the stored XML when present and otherwise
        /// building it and saving it for later loads.
        /// </summary>
        static B1Form DesignForm()
        {
            try
            {
                    //If the form is not found in the AddonData it can be loaded from the XML table in SAP 
                //if the form is present in the XML table in SAP, it is loaded, but the 
                //events are not bound to the form. 
                B1Form form = B1Form.GetFromXml(FormType);

                if (form == null)
                {
                    //If in SAP XML table the form is not present, so it's created here
                    form = new B1Form(LRF.Translation.ErrorResult, FormType, BoFormBorderStyle.fbs_Fixed, 720, 300, true);

            //Define the userdatasources for the matrix
                    form.UserDatasources.Add(Matrix.ErrorLines.Userdatasource.Hash, BoDataType.dt_SHORT_TEXT, 5);       //Nr.
                    form.UserDatasources.Add(Matrix.ErrorLines.Userdatasource.Customer, BoDataType.dt_SHORT_TEXT, 15);  //BP
                    form.UserDatasources.Add(Matrix.ErrorLines.Userdatasource.Error, BoDataType.dt_SHORT_TEXT, 254);    //Fejl
                    // Stored as a number so the template key compares as an integer; the width of
                    // 11 bounds the ids it can hold.
                    form.UserDatasources.Add(Matrix.ErrorLines.Userdatasource.RecurringInvoiceId, BoDataType.dt_SHORT_NUMBER, 11); //invoice template
                    form.UserDatasources.Add(Matrix.ErrorLines.Userdatasource.Name, BoDataType.dt_SHORT_TEXT, 100);

            //Create an item and get reference 
                    B1Matrix matrix = form.Matrixes.Add(Matrix.ErrorLines.Uid, 690, 200);

            //Define the columns for the matrix
                    matrix.Columns.AddEditText(Matrix.ErrorLines.Column.Hash, "#", 25, false, true, Matrix.ErrorLines.Userdatasource.Hash);
                    matrix.Columns.AddLinkedButton(Matrix.ErrorLines.Column.Customer, LRF.Translation.CustomerNumber, 100, false, true, Matrix.ErrorLines.Userdatasource.Customer, BoLinkedObject.lf_BusinessPartner);
                    matrix.Columns.AddEditText(Matrix.ErrorLines.Column.Name, SBO.QuariFen.LRF.SboTranslation.Name, 200, false, true, Matrix.ErrorLines.Userdatasource.Name);
                    // Linked button with no linked object, so pressing it raises only the item
                    // event that EventItem handles to open the template.
                    matrix.Columns.AddLinkedButton(Matrix.ErrorLines.Column.Error, SBO.QuariFen.LRF.SboTranslation.Error, 345, false, true, Matrix.ErrorLines.Userdatasource.Error, BoLinkedObject.lf_None);             
                    // Width 0 and not visible: the column only carries the template id for
                    // GoToRecurringInvoice.
                    matrix.Columns.AddEditText(Matrix.ErrorLines.Column.RecurringInvoiceId, "abon_id", 0, false, false, Matrix.ErrorLines.Userdatasource.RecurringInvoiceId);

                    form.StaticTexts.Add(StaticText.Remarks, LRF.Translation.NoteNoInvoicesWereCreatedRollback, 400);
                    
            //Place the item on the form
                    matrix.Move(5, 5);
                    // The remark is positioned after the matrix is moved, because PlaceBelow uses
                    // the matrix's current position.
                    form.Items[StaticText.Remarks].PlaceBelow(Matrix.ErrorLines.Uid, 10);

                    form.SwitchToOK();

                    form.AddSupportForHebrewLanguage();

            //Save the form in the SAP XML table to avoid that the form has to be created next time the addon is loaded
                    form.SaveToXML();
        }
        
                return form;
            }
            catch (Exception exc)
            { 
                // Only the message is carried over; the original exception type and stack trace
                // are lost.
                throw new Exception(exc.Message);
            }
        }
        #endregion

        #endregion


        struct StaticText
        {
            public const string Remarks = "BOY_2";
        }

        struct Matrix
        {
            public struct ErrorLines //Fejl
            {
                public const string Uid = "BOY_1";

                public struct Column
                {
                    public const string Hash = "BOY_1a";
                    public const string Customer = "BOY_1b";
                    public const string Name = "BOY_1e"; //BP name
                    public const string Error = "BOY_1c";
                    public const string RecurringInvoiceId = "BOY_1d";
                }

                public struct Userdatasource
                {
                    public const string Hash = "BOY_1aU";
                    public const string Customer = "BOY_1bU";
                    public const string Name = "BOY_1eU";
                    public const string Error = "BOY_1cU";
                    public const string RecurringInvoiceId = "BOY_1dU";
                }
            }
        }
    }
}
