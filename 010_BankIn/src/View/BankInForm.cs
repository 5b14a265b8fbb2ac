/*
 * Runs a bank-import form. The user picks a configuration, its bank file is read into a line
 * matrix, and the lines are matched against customers and documents. They are then validated, and
 * on Add they are handed to BankInDataController to book payments. EventItem and EventMenu send
 * events to private static handlers. The handlers share state only through the form's
 * "@BOY_BANK_IND_LINES" data source and the lines matrix. Before reading, they call
 * FlushToDataSource or GetLineData; after writing, they call LoadFromDataSource or SetLineData, so
 * the screen and the data source stay in step. ValidateData serves both the Validér button and,
 * with extra checks, the step before booking.
 */
using System;
using System.Collections.Generic;
using BankIn.Control;
using BankIn.Model;
using SAPbobsCOM;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.Businesslogic;
using SBO.DataAccess;
using SBO.DI;
using SBO.UI;
using static SBO.UI.B1Conditions;
using SBO.UI.Events;
using SBO.UI.FormItems;
using BoObjectTypes=SAPbobsCOM.BoObjectTypes;
using File=System.IO.File;
using ExchangeRateCheck=BankOut.Control.ExchangeRateCheck;

namespace BankIn.View
{
    /// <summary>
    /// Module form adapter for the bank-import form type. Every handler is static and works only on
    /// the form passed in with the event, so several open forms of this type do not share state
    /// through the class.
    /// </summary>
    public class BankInForm : ModuleFormAdapter
    {
        #region Constants

        /// <summary>
        /// Used for three things: the XML key in DesignForm, the form-type filter in both event
        /// methods, and the key for the auto-number that goes into the comment field.
        /// </summary>
        public const string FormType = "BOY_BANK_IN";

        #endregion

        public BankInForm(AddonData addonData) : base(addonData)
        {
        }

        #region Events

        /// <summary>
        /// Only one branch runs per event, because the conditions are tested in order as an else-if
        /// chain. The after-add test on item "1" comes before the before-add test on the same item.
        /// Their EventState values differ, so each press of the Add button reaches exactly one of
        /// them.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            // Called with this form's type before the form-type check, so it runs for every item
            // event routed here.
            pVal.SetNextAutoNumberOnActionSucess(FormType, EditText.Kommentar);
            if (pVal.FormTypeEx == FormType)
            {
                // After the add, the new empty document gets its default date, total and
                // configuration again.
                if (pVal.IsItemPressed("1", BoFormMode.fm_ADD_MODE, EventState.After))
                {
                    ShowDefaultData(eventForm);
                }
                else if (pVal.EventType == BoEventTypes.et_DOUBLE_CLICK && pVal.ItemUID == Matrix.Linier.Uid &&
                         pVal.ColUID == Matrix.Linier.Columns.Hash && pVal.IsFormModeAdd &&
                         pVal.BeforeAction == false && pVal.Row != 0)
                {
                    // Fires only in add mode, after the action, on a data row (Row 0 is the
                    // header). The chosen line then prefills a new document.
                    OpenLineToManualTransaction(pVal, eventForm);
                }
                else if (pVal.IsItemPressed(Button.Recheck))
                {
                    RecheckData(eventForm);
                }
                else if (pVal.IsColumnLinkedButtonPressed(Matrix.Linier.Uid, Matrix.Linier.Columns.DocNum))
                {
                    // Opens either an invoice or a down payment, depending on the line's Type
                    // column. OpenDocument does the lookup.
                    OpenDocument(pVal, eventForm); 
                }
                else if (pVal.IsValidate(Matrix.Linier.Uid, Matrix.Linier.Columns.DocNum))
                {
                    // Runs when the Nummer column is validated. ValidateDocNum can set BubbleEvent
                    // to false, which keeps the user in the cell.
                    ValidateDocNum(pVal, eventForm); 
                }
                else if (pVal.IsColumnLinkedButtonPressed(Matrix.Linier.Uid, Matrix.Linier.Columns.RefBank))
                {
                    OpenBankRef(pVal, eventForm);
                }
                else if (pVal.IsItemPressed("1", BoFormMode.fm_ADD_MODE, EventState.Before))
                {
                    // Runs before the add, so AddData can still cancel it through BubbleEvent. The
                    // after-add branch above resets the defaults only once the add has gone
                    // through.
                    AddData(pVal, eventForm); 
                }
                else if (pVal.IsComboSelect(ComboBox.Konfiguration))
                {
                    var kontonr = eventForm.ComboBoxes[ComboBox.Konfiguration].SelectedValue;
                    // The selected value is a configuration code. ShowAccount shows that
                    // configuration's bank account in the header.
                    ShowAccount(eventForm, kontonr);
                }
                else if (pVal.IsClick(Matrix.Linier.Uid, EventState.Before) && pVal.Row == 0 && pVal.ColUID != Matrix.Linier.Columns.Hash && pVal.ColUID != Matrix.Linier.Columns.Manuel)
                {
                    // Cancels before-clicks on the header row, except on the # and Manuel columns.
                    // The Manuel header is left free for the double-click toggle below.
                    pVal.BubbleEvent = false;
                }
                else if (pVal.IsDoubleClick(Matrix.Linier.Uid, EventState.Before) && pVal.ColUID == Matrix.Linier.Columns.Manuel && pVal.Row == 0 && pVal.IsFormModeAdd)
                {
                    // Double-clicking the Manuel header in add mode sets or clears Manuel on every
                    // line that is not Auto.
                    SelectDeselectManualCheckboxes(pVal, eventForm);
                }
                else if (pVal.IsClick(Matrix.Linier.Uid, EventState.Before) && pVal.ColUID == Matrix.Linier.Columns.Manuel && pVal.Row != 0)
                {
                    // These two click checks run before the checkbox changes. Cancelling them
                    // stops Auto, Manuel and Kontoudtog from being ticked together on one line.
                    DisableOptionToCheckManualForAutoRow(pVal, eventForm);
                }
                else if (pVal.IsClick(Matrix.Linier.Uid, EventState.Before) && pVal.ColUID == Matrix.Linier.Columns.Kontoudtog && pVal.Row != 0)
                {
                    DisableOptionToCheckAccountBalanceForAutoRow(pVal, eventForm);
                }
                else if (pVal.IsChooseFromList(Matrix.Linier.Uid, Matrix.Linier.Columns.CustomerCode, ChooseFromList.Customer))
                {
                    // Fills customer code and name on the row from the choose-from-list selection.
                    ChooseCustomer(pVal, eventForm);
                }
                else if (pVal.IsItemPressed(Button.Indlæs))
                {
                    // Replaces all lines with the contents of the bank file for the chosen
                    // configuration.
                    ReadDataFromFile(eventForm);
                }
                else if (pVal.IsItemPressed(LinkedButton.Config))
                {
                    // Opens the configuration form on the currently selected configuration code.
                    ConfigurationForm.OpenForm(eventForm.ComboBoxes[ComboBox.Konfiguration].SelectedValue);
                }
            }
        }

        /// <summary>
        /// Handles the menu entry that opens this form, the refresh after menu 1282, and the print
        /// menus 519 and 520. The last three only act when the event's form is of this form type.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);
            pVal.SetupAutoNumberControl(eventForm, FormType, EditText.Kommentar);
            switch (pVal.MenuUID)
            {
                case ("BOY_BANK_IND"):
                    if (pVal.BeforeAction)
                    {
                        // Runs before the action, so the add-on opens its own form when the menu
                        // is chosen.
                        OpenForm();
                    }
                    break;
                case "1282" when eventForm.TypeEx == FormType && !pVal.BeforeAction:
                    // Runs after the action has completed. The defaults are written onto the new
                    // empty document that the action produced.
                    ShowDefaultData(eventForm);
                    break;
                case "519" when eventForm.TypeEx == FormType && pVal.BeforeAction:
                case "520" when eventForm.TypeEx == FormType && pVal.BeforeAction:
                    // Both menus print through PrintController. Print sets BubbleEvent to false,
                    // so the standard print handling does not follow.
                    Print(pVal, eventForm);
                    break;
            }
        }

        #endregion

        #region Private DI tjeck metoder

        /// <summary>
        /// Builds a PrintParams from the five header fields plus one PrintParamsLine per
        /// data-source record, read in record order. The lines are read straight from the DB data
        /// source, so they reflect what the data source held when the menu was chosen.
        /// </summary>
        private static void Print(B1MenuEvent pVal, B1Form eventForm)
        {
            pVal.BubbleEvent = false;
            string autoNr = eventForm.EditTexts[EditText.Nummer].String;
            string konfiguration = eventForm.ComboBoxes[ComboBox.Konfiguration].SelectedValue;
            string indlæsnDato = eventForm.EditTexts[EditText.Indlæsningsdato].String;
            string bankKonto = eventForm.EditTexts[EditText.Bankkonto].String;
            string kommentar = eventForm.EditTexts[EditText.Kommentar].String;
            double total = eventForm.EditTexts[EditText.SumTotal].ValueAsDouble;
            var printParams = new PrintParams(autoNr, indlæsnDato, konfiguration, bankKonto, total, kommentar);
            var dbds = eventForm.DBDatasources["@BOY_BANK_IND_LINES"];
            // Goes over every record in the lines data source, so an empty import prints a header
            // with no lines.
            for (int i = 0; i < dbds.Size; i++)
            {
                string lineNr = dbds.GetValueAsString("U_BOY_LNR", i);
                DateTime dato = dbds.GetValueAsDateTime("U_BOY_DATO", i);
                string cardCode = dbds.GetValueAsString("U_BOY_CUSC", i);
                string cardName = dbds.GetValueAsString("U_BOY_CUSN", i);
                // The document and reference columns are read as integers. The amounts are read as
                // doubles.
                int docNum = dbds.GetValueAsInteger("U_BOY_INV", i);
                double fakturaBeløb = dbds.GetValueAsDouble("U_BOY_IAMO", i);
                double banBeløb = dbds.GetValueAsDouble("U_BOY_BAMO", i);
                string auto = dbds.GetValueAsString("U_BOY_AUTO", i);
                string manu = dbds.GetValueAsString("U_BOY_MANU", i);
                string komme = dbds.GetValueAsString("U_BOY_COMM", i);
                int refBank = dbds.GetValueAsInteger("U_BOY_REFB", i);
                int refJournal = dbds.GetValueAsInteger("U_BOY_REFJ", i);
                printParams.Lines.Add(new PrintParamsLine(lineNr, dato, cardCode, cardName, docNum, fakturaBeløb,
                    banBeløb, auto, manu, komme, refBank, refJournal));
            }
           PrintController.Print(printParams);
        }

        /// <summary>
        /// Only the first selected object is used. An empty card code leaves the row as it was.
        /// </summary>
        private static void ChooseCustomer(B1ItemEvent pVal, B1Form eventForm)
        {
            var cardCode = pVal.SelectedObjects.GetValueAsString("CardCode",0);
            var cardName = pVal.SelectedObjects.GetValueAsString("CardName",0);
            if (cardCode != string.Empty)
            {
                // GetLineData copies the matrix row into the data source's current record. The two
                // column writes change that record, and SetLineData puts it back onto the same
                // row.
                eventForm.Matrixes[Matrix.Linier.Uid].GetLineData(pVal.Row);
                eventForm.Matrixes[Matrix.Linier.Uid].Columns[Matrix.Linier.Columns.CustomerCode].SetDatasourceValue(cardCode);
                eventForm.Matrixes[Matrix.Linier.Uid].Columns[Matrix.Linier.Columns.CustomerName].SetDatasourceValue(cardName);
                eventForm.Matrixes[Matrix.Linier.Uid].SetLineData(pVal.Row);
            }
        }

        /// <summary>
        /// Cancels the click that would tick Kontoudtog when the row is already Auto or Manuel. The
        /// values are read from the matrix cells, so unflushed edits count.
        /// </summary>
        private static void DisableOptionToCheckAccountBalanceForAutoRow(B1ItemEvent pVal, B1Form eventForm)
        {
            if (eventForm.Matrixes[Matrix.Linier.Uid].Columns[Matrix.Linier.Columns.Auto].GetValueAsString(pVal.Row) == "Y" ||
                eventForm.Matrixes[Matrix.Linier.Uid].Columns[Matrix.Linier.Columns.Manuel].GetValueAsString(pVal.Row) == "Y")
            {
                Notification.StatusbarWarning("En automatisk markeret linie kan ikke også markeres som kontoudtog");
                pVal.BubbleEvent = false;
            }
        }

        private static void DisableOptionToCheckManualForAutoRow(B1ItemEvent pVal, B1Form eventForm)
        {
            // The second check reads column "BOY_17m", which is the same UID as
            // Matrix.Linier.Columns.Kontoudtog. A row that is Auto or Kontoudtog therefore cannot
            // be ticked Manuel.
            if (eventForm.Matrixes[Matrix.Linier.Uid].Columns[Matrix.Linier.Columns.Auto].GetValueAsString(pVal.Row) == "Y" ||
                eventForm.Matrixes[Matrix.Linier.Uid].Columns["BOY_17m"].GetValueAsString(pVal.Row) == "Y")
            {
                Notification.StatusbarWarning("En automatisk markeret linie kan ikke også markeres som manuel");
                pVal.BubbleEvent = false;
            }
        }

        /// <summary>
        /// Sets the Manuel flag to the same value on every line whose Auto flag is false, then
        /// redraws the matrix. Auto lines keep their Manuel value.
        /// </summary>
        private static void SelectDeselectManualCheckboxes(B1ItemEvent pVal, B1Form eventForm)
        {
            if (eventForm.Matrixes[Matrix.Linier.Uid].RowCount != 0)
            {
                // Flushes first, so edits made on screen are in the data source before the flags
                // are rewritten. Without this, LoadFromDataSource would throw those edits away.
                eventForm.Matrixes[Matrix.Linier.Uid].FlushToDataSource();
                var dbds = eventForm.DBDatasources["@BOY_BANK_IND_LINES"];
                for (int i = 0; i < dbds.Size; i++)
                {
                    var auto = dbds.GetValueAsBoolean("U_BOY_AUTO", i);
                    if (auto == false)
                    {
                        // When the event's Modifiers value is 512, the flag is cleared; any other
                        // value sets it.
                        dbds.SetValue("U_BOY_MANU", i, (int)pVal.Modifiers != 512);
                    }
                }
            }
            eventForm.Matrixes[Matrix.Linier.Uid].LoadFromDataSource();
        }

        /// <summary>
        /// Gates the add. It first requires at least one line, then asks the user to confirm. It
        /// then runs ValidateData with the full checks and hands the lines to
        /// BankInDataController.AddData. Any failure sets BubbleEvent to false, so the standard add
        /// does not go ahead. Exceptions end in the outer catch, which shows their message in the
        /// status bar.
        /// </summary>
        private static void AddData(B1ItemEvent pVal, B1Form eventForm)
        {
            try
            {
                var succes = true;
                var matrix = eventForm.Matrixes[Matrix.Linier.Uid];
                if (matrix.RowCount == 0)
                {
                    pVal.BubbleEvent = false;
                    Notification.StatusbarError("Ingen linier indlæst");
                    succes = false;
                }
                if (succes)
                {
                    // The prompt states that booking cannot be undone. Declining cancels the add
                    // with a warning.
                    bool ok = Notification.Prompt("Opret bankbetalinger. Dette kan ikke tilbageføres?");
                    if (ok)
                    {
                        matrix.FlushToDataSource();
                        var dbds = eventForm.DBDatasources["@BOY_BANK_IND_LINES"];

                        Notification.StatusbarWarning("Validerer data, vent venligst...");
                        int antalAutomatiske;
                        // Passing true adds the missing-marking and exchange-rate checks and
                        // counts the Auto lines. A false result blocks the add, and the status bar
                        // keeps the error that ValidateData wrote.
                        var noErros = ValidateData(matrix, dbds, true, out antalAutomatiske);
                        if (noErros == false)
                        {
                            pVal.BubbleEvent = false;
                            succes = false;
                        }

                        if (succes)
                        {
                            Notification.StatusbarClear();
                            // Read from the data source, not from the screen cell, because the
                            // header field is disabled for editing.
                            string bankAccount = eventForm.EditTexts[EditText.Bankkonto].GetDataSourceValueAsString();

                            try
                            {
                                // The controller's return value decides whether the standard add
                                // goes ahead. The matrix is then reloaded so that any values the
                                // controller wrote to the data source appear.
                                pVal.BubbleEvent = BankInDataController.AddData(antalAutomatiske, bankAccount, dbds);
                                matrix.LoadFromDataSource();
                            }
                            catch
                            {
                                // Cancels the add before rethrowing. The outer catch then reports
                                // the error.
                                pVal.BubbleEvent = false;
                                throw;
                            }
                        }
                    }
                    else
                    {
                        Notification.StatusbarWarning("Tilføjelse af indlæsning afbrudt");
                        pVal.BubbleEvent = false;
                    }
                }
            }
            catch (Exception e)
            {
                Notification.StatusbarError("Der skete en ukendt fejl under tilføjelse: " + e.Message);
                pVal.BubbleEvent = false;
            }
        }

        /// <summary>
        /// Clears the lines data source and refills it from the bank file of the selected
        /// configuration. It then reloads the matrix and writes the sum of the bank amounts into
        /// the total field. If lines already exist, the user must confirm the re-read first.
        /// </summary>
        private static void ReadDataFromFile(B1Form eventForm)
        {
            bool ok = true;
            if (eventForm.Matrixes[Matrix.Linier.Uid].RowCount != 0)
            {
                ok = Notification.Prompt("Skal der genindlæses fra fil?");
            }
            if (ok)
            {
                var dbds = eventForm.DBDatasources["@BOY_BANK_IND_LINES"];
                dbds.Clear();
                var selectedConfig = eventForm.ComboBoxes[ComboBox.Konfiguration].SelectedValue;
                if (selectedConfig != string.Empty)
                {
                    try
                    {
                        // FileHandler does the parsing and matching for the given configuration
                        // code. Its errors land in the catch below, which offers the message to
                        // the user.
                        var fileHandler = new FileHandler(selectedConfig);
                        var bankLines = fileHandler.GetBankLines();
                        double bankDocTotal = 0;
                        for (int i = 0; i < bankLines.Count; i++)
                        {
                            var bankLine = bankLines[i];
                            // InsertRecord appends one record per bank line, so index i addresses
                            // the record just added.
                            dbds.InsertRecord();
                            // Line numbers start at 1 (index 0 gets 1). ValidateData reports
                            // errors by this number.
                            dbds.SetValue("U_BOY_LNR", i, i + 1);
                            dbds.SetValue("U_BOY_DATO", i, bankLine.BankDate);
                            // Auto comes from the file's validity only on lines that are not
                            // account-balance lines. Kontoudtog is set only on lines that are. A
                            // line read from file is therefore never both Auto and Kontoudtog.
                            if (!bankLine.AccountBalance)
                            {
                                dbds.SetValue("U_BOY_AUTO", i, bankLine.Valid);
                            }
                            dbds.SetValue("U_BOY_COMM", i, bankLine.Comments);
                            dbds.SetValue("U_BOY_BAMO", i, bankLine.BankAmount);
                            dbds.SetValue("U_BOY_CUSC", i, bankLine.CardCode);
                            dbds.SetValue("U_BOY_CUSN", i, bankLine.CardName);
                            dbds.SetValue("U_BOY_BLT", i, Convert.ToInt32(bankLine.BankLineType));
                            if (bankLine.AccountBalance)
                            {
                                dbds.SetValue("U_BOY_KONT", i, bankLine.AccountBalance);
                            }
                            // A DocNum of -1 means no document was matched. The document amount
                            // and number are then left unset.
                            if (bankLine.DocNum != -1)
                            {
                                dbds.SetValue("U_BOY_IAMO", i, bankLine.DocAmount);
                                dbds.SetValue("U_BOY_INV", i, bankLine.DocNum);
                            }
                            // Every line counts toward the total, account-balance lines included.
                            // For example, 100.00 and 250.50 give 350.50.
                            bankDocTotal += bankLine.BankAmount;
                        }
                        eventForm.Matrixes[Matrix.Linier.Uid].LoadFromDataSource();
                        // "BOY_18" is the same UID as EditText.SumTotal.
                        eventForm.EditTexts["BOY_18"].SetDatasourceValue(bankDocTotal);
                        eventForm.EditTexts["BOY_18"].Update();
                        Notification.StatusbarSuccess("Indlæsning komplet");
                    }
                    catch (Exception e)
                    {
                        // A read error leaves the data source empty from the Clear above. The
                        // detailed message is shown only if the user asks for it.
                        if (
                            Notification.Prompt(
                                "Fejl under læsning af bankfil. Kontroller opsætning og fil. Vil du se en detaljeret fejlbesked?"))
                        {
                            Notification.MessageBox(e.Message);
                        }
                    }
                }
                else
                {
                    Notification.StatusbarError("Ingen konfigurationer valgt eller ingen oprettet.");
                }
            }
            else
            {
                Notification.StatusbarWarning("Indlæsning afbrudt");
            }
        }

        /// <summary>
        /// Opens the document behind the line's bank reference. It activates menu 2817, switches
        /// the new active form to find mode, puts the reference into its item "3" and presses its
        /// item "1".
        /// </summary>
        private static void OpenBankRef(B1ItemEvent pVal, B1Form eventForm)
        {
            eventForm.Matrixes[Matrix.Linier.Uid].GetLineData(pVal.Row);
            // Read from the data source after GetLineData, so the value is the stored integer, not
            // the cell's display text.
            var bankRef = eventForm.Matrixes[Matrix.Linier.Uid].Columns[Matrix.Linier.Columns.RefBank].GetDataSourceValueAsInteger();
            B1MenuItem.ActivateMenuItem("2817");
            var findForm = B1Form.ActiveForm;
            findForm.SwitchToFind();
            findForm.EditTexts["3"].ValueAsInteger = bankRef;
            findForm.Buttons["1"].Click();
        }

        /// <summary>
        /// Looks the typed number up first as an invoice, then as a down payment. On a match, the
        /// line gets that document's total and type, and Auto is cleared. If a number exists as
        /// both, the invoice match wins.
        /// </summary>
        private static void ValidateDocNum(B1ItemEvent pVal, B1Form eventForm)
        {
            // "BOY_17" is the same UID as Matrix.Linier.Uid.
            var documentNumber = eventForm.Matrixes["BOY_17"].Columns[Matrix.Linier.Columns.DocNum].GetValueAsString(pVal.Row);
            if (documentNumber != string.Empty)
            {
                if (B1BusinessObjects.Documents.ExistDocumentWithDocNum(BoObjectTypes.oInvoices, documentNumber))
                {
                    var documentTotal = DocumentController.GetDocTotalFromInvoice(documentNumber);
                    eventForm.Matrixes[Matrix.Linier.Uid].GetLineData(pVal.Row);
                    eventForm.Matrixes[Matrix.Linier.Uid].Columns[Matrix.Linier.Columns.BeløbFaktura].SetDatasourceValue(documentTotal);
                    eventForm.Matrixes[Matrix.Linier.Uid].Columns[Matrix.Linier.Columns.BankLineType].SetDatasourceValue(Convert.ToInt32(BankLineType.Invoice));
                    // Auto is cleared because the user has chosen the document by hand.
                    eventForm.Matrixes[Matrix.Linier.Uid].Columns[Matrix.Linier.Columns.Auto].SetDatasourceValue("N");
                    eventForm.Matrixes[Matrix.Linier.Uid].SetLineData(pVal.Row);
                }
                else if (B1BusinessObjects.Documents.ExistDocumentWithDocNum(BoObjectTypes.oDownPayments, documentNumber))
                {
                    var documentTotal = DocumentController.GetDocTotalFromDownPayment(documentNumber);
                    eventForm.Matrixes[Matrix.Linier.Uid].GetLineData(pVal.Row);
                    eventForm.Matrixes[Matrix.Linier.Uid].Columns[Matrix.Linier.Columns.BeløbFaktura].SetDatasourceValue(documentTotal);
                    eventForm.Matrixes[Matrix.Linier.Uid].Columns[Matrix.Linier.Columns.BankLineType].SetDatasourceValue(Convert.ToInt32(BankLineType.DownPayment));
                    eventForm.Matrixes[Matrix.Linier.Uid].Columns[Matrix.Linier.Columns.Auto].SetDatasourceValue("N");
                    eventForm.Matrixes[Matrix.Linier.Uid].SetLineData(pVal.Row);
                }
                else
                {
                    // "0" is accepted without changing the line. Any other unknown number is
                    // rejected. On Kontoudtog lines the error message says the number must be 0.
                    if (eventForm.Matrixes[Matrix.Linier.Uid].Columns[Matrix.Linier.Columns.Kontoudtog].GetValueAsString(pVal.Row) == "Y" && documentNumber != "0")
                    {
                        pVal.BubbleEvent = false;
                        Notification.StatusbarError("Dokument skal være 0 ved udligning af kontoudtog!");
                    }
                    else if (documentNumber != "0")
                    {
                        pVal.BubbleEvent = false;
                        Notification.StatusbarError("Document blev ikke fundet");
                    }
                }
            }
            else
            {
                // Clearing the number resets the line to an invoice line with amount 0 and Auto
                // off.
                eventForm.Matrixes[Matrix.Linier.Uid].GetLineData(pVal.Row);
                eventForm.Matrixes[Matrix.Linier.Uid].Columns[Matrix.Linier.Columns.BeløbFaktura].SetDatasourceValue(0d);
                eventForm.Matrixes[Matrix.Linier.Uid].Columns[Matrix.Linier.Columns.BankLineType].SetDatasourceValue(Convert.ToInt32(BankLineType.Invoice));
                eventForm.Matrixes[Matrix.Linier.Uid].Columns[Matrix.Linier.Columns.Auto].SetDatasourceValue("N");
                eventForm.Matrixes[Matrix.Linier.Uid].SetLineData(pVal.Row);
            }
        }

        /// <summary>
        /// Opens the invoice or down payment whose number is in the row, in find mode. The Type
        /// column picks which document kind is searched. If no such document exists, or the type is
        /// neither value, nothing happens.
        /// </summary>
        private static void OpenDocument(B1ItemEvent pVal, B1Form eventForm)
        {
            // Despite its name, this variable holds the document number typed in the row.
            var documentType = eventForm.Matrixes["BOY_17"].Columns[Matrix.Linier.Columns.DocNum].GetValueAsString(pVal.Row);
            var bankLineType =
                (BankLineType)
                    eventForm.Matrixes[Matrix.Linier.Uid].Columns[Matrix.Linier.Columns.BankLineType].GetValueAsInteger(pVal.Row);
            switch (bankLineType)
            {
                case BankLineType.Invoice:
                    if (B1BusinessObjects.Documents.ExistDocumentWithDocNum(BoObjectTypes.oInvoices, documentType))
                    {
                        // Menu 2053 is used for invoices and menu 2071 for down payments. In both
                        // cases the number goes into item "8" of the opened form, and item "1" is
                        // pressed to search.
                        B1MenuItem.ActivateMenuItem("2053");
                        var findForm = B1Form.ActiveForm;
                        findForm.SwitchToFind();
                        findForm.EditTexts["8"].Value = documentType;
                        findForm.Buttons["1"].Click();
                    }
                    break;
                case BankLineType.DownPayment:
                    if (B1BusinessObjects.Documents.ExistDocumentWithDocNum(BoObjectTypes.oDownPayments, documentType))
                    {
                        B1MenuItem.ActivateMenuItem("2071");
                        var findForm = B1Form.ActiveForm;
                        findForm.SwitchToFind();
                        findForm.EditTexts["8"].Value = documentType;
                        findForm.Buttons["1"].Click();
                    }
                    break;
            }
        }

        /// <summary>
        /// Opens the form for menu 2817 and prefills item "5" with the row's customer code, item
        /// "10" with the bank date, and item "26" with a remark that holds the bank amount. Nothing
        /// is saved; the user finishes the document.
        /// </summary>
        private static void OpenLineToManualTransaction(B1ItemEvent pVal, B1Form eventForm)
        {
            var matrix = eventForm.Matrixes[Matrix.Linier.Uid];
            matrix.GetLineData(pVal.Row);
            var cardCode = matrix.Columns[Matrix.Linier.Columns.CustomerCode].GetDataSourceValueAsString();
            var postingDate = matrix.Columns[Matrix.Linier.Columns.Bankdato].GetDataSourceValueAsDateTime();
            var sum = matrix.Columns[Matrix.Linier.Columns.BeløbBank].GetDataSourceValueAsDouble();
            B1MenuItem.ActivateMenuItem("2817");
            var addForm = B1Form.ActiveForm;
            // The writes happen between Freeze and UnFreeze, so the form is redrawn once.
            addForm.Freeze();
            addForm.EditTexts["5"].Value = cardCode;
            addForm.EditTexts["10"].ValueAsDateTime = postingDate;
            // "C" formats the amount as currency using the current culture.
            addForm.EditTexts["26"].Value = "FIK: Manuel" + Environment.NewLine + "Indbetalt: " + sum.ToString("C");
            addForm.UnFreeze();
        }

        /// <summary>
        /// Revalidates the Auto flags and comments for the existing lines. The success message is
        /// shown whatever ValidateData returns.
        /// </summary>
        private static void RecheckData(B1Form eventForm)
        {
            if (eventForm.Matrixes["BOY_17"].RowCount != 0)
            {
                ValidateData(eventForm.Matrixes["BOY_17"], eventForm.DBDatasources["@BOY_BANK_IND_LINES"]);
                Notification.StatusbarSuccess("Validering komplet");
            }
            else
            {
                Notification.StatusbarWarning("Der skal laves en indlæsning før validering");
            }
        }

        #endregion

        #region Private medtoder

        /// <summary>
        /// Overload for the Validér button. It discards the Auto count.
        /// </summary>
        private static void ValidateData(B1Matrix matrix, B1DBDatasource dbds)
        {
            int antalAutomatiske;
            ValidateData(matrix, dbds, false, out antalAutomatiske);
        }

        /// <summary>
        /// validerMarkeringerOgDatoer = false (the Validér button) only refreshes the Auto flags
        /// and comments. In that case the method returns false only if the error string is
        /// non-empty, and with the flag off nothing is ever added to it. antalAutomatiske is the
        /// number of rows that are Auto after revalidation, and it is passed on to booking.
        /// </summary>
        private static bool ValidateData(B1Matrix matrix, B1DBDatasource dbds, bool validerMarkeringerOgDatoer, out int antalAutomatiske)
        {
            // Flushing first makes on-screen ticks of Manuel and Kontoudtog visible to the loop.
            antalAutomatiske = 0;
            matrix.FlushToDataSource();
            List<int> rowsMissingMarkings = new List<int>();
            List<DateTime> datesMissingCurrencyRate = new List<DateTime>();
            for (int i = 0; i < dbds.Size; i++)
            {
                var manuel = dbds.GetValueAsBoolean("U_BOY_MANU", i);
                var kontoudtog = dbds.GetValueAsBoolean("U_BOY_KONT", i);
                // Lines ticked Manuel or Kontoudtog are skipped entirely. They are not
                // revalidated, not counted as Auto, and not checked for exchange rates.
                if (manuel == false && kontoudtog == false)
                {
                    var cardCode = dbds.GetValueAsString("U_BOY_CUSC", i);
                    int docNum = dbds.GetValueAsInteger("U_BOY_INV", i);
                    var bankAmount = dbds.GetValueAsDouble("U_BOY_BAMO", i);
                    // The match is checked against customer, document number and bank amount
                    // together. Comments and the Auto flag come from its result.
                    var validationResult = FileHandler.ValidateData(new ValidationData(cardCode, docNum, bankAmount));
                    if (docNum == -1)
                    {
                        // -1 marks a line with no document. It is blanked here, so the number
                        // column shows empty.
                        dbds.SetValue("U_BOY_INV", i, string.Empty);
                    }
                    var rowNumber = dbds.GetValueAsInteger("U_BOY_LNR", i);
                    var manual = dbds.GetValueAsBoolean("U_BOY_MANU", i);
                    // Read before the Auto flag is overwritten below, so it holds the value from
                    // the file or from the previous validation.
                    var auto = dbds.GetValueAsBoolean("U_BOY_AUTO", i);
                    // An existing comment is kept only on a line that was Auto and is still valid.
                    // Every other line gets the new comment.
                    if (auto == false || validationResult.Valid == false)
                    {
                        dbds.SetValue("U_BOY_COMM", i, validationResult.Comments);
                    }
                    // The Auto flag is always overwritten with the new result, and that new result
                    // is what gets counted below.
                    dbds.SetValue("U_BOY_AUTO", i, validationResult.Valid);
                    if (validerMarkeringerOgDatoer)
                    {
                        if (validationResult.Valid)
                        {
                            antalAutomatiske++;
                        }
                        // Only rows that are neither Manuel nor Auto after this validation are
                        // reported as missing a marking. They are reported by their line number,
                        // not by their index.
                        if (manual == false && validationResult.Valid == false)
                        {
                            rowsMissingMarkings.Add(rowNumber);
                        }
                        // Each distinct posting date whose system-currency rate check fails is
                        // collected once. Only these lines are checked, so booked lines need a
                        // rate on their date.
                        DateTime date = dbds.GetValueAsDateTime("U_BOY_DATO", i);
                        if (!ExchangeRateCheck.SystemCurrencyRateCheck(date))
                        {
                            if (datesMissingCurrencyRate.Contains(date) == false)
                            {
                                datesMissingCurrencyRate.Add(date);
                            }
                        }
                    }
                }
                // The progress message is updated for every record, skipped ones included. For
                // example, "(3/10)".
                Notification.StatusbarWarning("Validerer linier (" + (i + 1) + "/" + dbds.Size + ")");
            }
            // Reloading shows the new Auto flags and comments, whether or not validation passes.
            matrix.LoadFromDataSource();
            var errorString = string.Empty;
            if (rowsMissingMarkings.Count != 0)
            {
                errorString += " Manglende markering [";
                for (int i = 0; i < rowsMissingMarkings.Count; i++)
                {
                    errorString += rowsMissingMarkings[i];
                    errorString += ", ";
                }
                // Removes the trailing ", ". For example, rows 3 and 7 give " Manglende markering
                // [3, 7]".
                errorString = errorString.Substring(0, errorString.Length - 2);
                errorString += "]";
            }
            if (datesMissingCurrencyRate.Count != 0)
            {
                errorString += " Manglende valutakursdage [";
                foreach (var date in datesMissingCurrencyRate)
                {
                    // Dates are formatted through B1BOB's FormatDateToString rather than
                    // DateTime.ToString. The same trailing-separator trim follows.
                    B1BOB bob = new B1BOB();
                    errorString += bob.FormatDateToString(date);
                    errorString += ", ";
                }
                errorString = errorString.Substring(0, errorString.Length - 2);
                errorString += "]";
            }

            if (errorString != string.Empty)
            {
                Notification.StatusbarError("Fejl: " + errorString);
                if (datesMissingCurrencyRate.Count != 0)
                {
                    // Opens the form for menu 3333 and selects the month (item "13") and year
                    // (item "12") of the first missing date in row order. Other missing dates
                    // appear only in the error text.
                    B1MenuItem.ActivateMenuItem("3333");
                    var currencyform = B1Form.ActiveForm;
                    currencyform.Freeze();
                    var month = datesMissingCurrencyRate[0].Month.ToString();
                    var year = datesMissingCurrencyRate[0].Year.ToString();
                    currencyform.ComboBoxes["13"].SelectByValue(month);
                    currencyform.ComboBoxes["12"].SelectByValue(year);
                    currencyform.UnFreeze();
                }
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds or loads the form, fills the configuration combo and sets the enabled state per
        /// form mode. It then shows the defaults and the next auto-number.
        /// </summary>
        private static void OpenForm()
        {
            var form = DesignForm();
            #region Opsætning af kombinationsfelter

            var dict = new Dictionary<string, string>();
            // Each configuration Code is used as both the value and the description of the combo.
            // Dictionary.Add throws if the query returns the same code twice, and the record set
            // is closed in the finally block either way.
            var konfigurationsRecord = DataLayer.GetRecords("SELECT Code,Code FROM [@BOY_BANK_CONFIG]");
            try
            {
                foreach (var konfigurationsRow in konfigurationsRecord.Rows)
                {
                    dict.Add(konfigurationsRow.GetValueAsString("Code"), konfigurationsRow.GetValueAsString("Code"));
                }
            }
            finally
            {
                konfigurationsRecord.Close();
            }
            form.ComboBoxes[ComboBox.Konfiguration].SetValidValues(dict);

            #endregion

            // Header fields are disabled in every mode and then enabled again in find mode, so
            // they can only be used to search. The order matters: the afm_All call would undo the
            // find-mode setting if it ran second.
            form.MassSetEnabledStatus(BoAutoFormMode.afm_All, false, EditText.Bankkonto, 
                EditText.Indlæsningsdato, EditText.Nummer , EditText.SumTotal);
            form.MassSetEnabledStatus(BoAutoFormMode.afm_Find, true, EditText.Bankkonto,
                EditText.Indlæsningsdato, EditText.Nummer , EditText.SumTotal);
            form.MassSetEnabledStatus(BoAutoFormMode.afm_Find, false, Button.Indlæs, Button.Recheck);
            // In OK mode, which shows a saved import, the lines, both buttons and the
            // configuration combo are locked, so a booked import cannot be reloaded or
            // revalidated.
            form.MassSetEnabledStatus(BoAutoFormMode.afm_Ok, false, Matrix.Linier.Uid, Button.Indlæs, ComboBox.Konfiguration, Button.Recheck);
            ShowDefaultData(form);
            form.SetNextAutoNumber(EditText.Kommentar);
        }

        /// <summary>
        /// Reuses the form saved as XML under FormType when one exists. Only when none is found
        /// does it build the form in code and save it with SaveToXML. Design changes below
        /// therefore take effect only when no saved XML is found.
        /// </summary>
        private static B1Form DesignForm()
        {
            var form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                form = new B1Form("Bank indlæsning", FormType, BoFormBorderStyle.fbs_Fixed, 800, 580,
                    "BOY_BANK_IND", true);
                // Restricts the customer choose-from-list to customers. The list is attached to
                // the Kunde column further down.
                form.ChooseFromLists.Add(ChooseFromList.Customer, "2", false, CommonConditions.BpOnlyCustomers);
                var lblFormCode = form.StaticTexts.Add(StaticText.Bankkonto, "Bankkonto");
                var lblDate = form.StaticTexts.Add(StaticText.Indlæsningsdato, "Indlæsningsdato");
                var lblComment = form.StaticTexts.Add(StaticText.Kommentar, "Kommentar");
                var lblConfiguration = form.StaticTexts.Add(StaticText.Konfiguration, "Konfiguration");
                var lblNummer = form.StaticTexts.Add(StaticText.Nummer, "Nummer");
                var lblSum = form.StaticTexts.Add(StaticText.Total, "Total for indlæsning", 100);
                var eTxtAccount = form.EditTexts.Add(EditText.Bankkonto, "Artskonto", "@BOY_BANK_IND", "U_BOY_ACCT");
                // AffectsFormMode is false on the header fields that ShowDefaultData fills, so
                // setting defaults does not change the form mode.
                eTxtAccount.AffectsFormMode = false;
                var eTxtDate = form.EditTexts.Add(EditText.Indlæsningsdato, "Indlæsningsdato", "@BOY_BANK_IND", "U_BOY_DATO");
                eTxtDate.AffectsFormMode = false;
                var eTxtComment = form.EditTexts.AddTextArea(EditText.Kommentar, "Kommentar", "@BOY_BANK_IND", "U_BOY_COMM", 400, 100, false);
                var eTxtDocNumber = form.EditTexts.Add(EditText.Nummer, "Nummer", "@BOY_BANK_IND", "DocNum");
                eTxtDocNumber.AffectsFormMode = false;
                var eTxtTotal = form.EditTexts.Add(EditText.SumTotal, "Total", "@BOY_BANK_IND", "U_BOY_TOT", 127);
                eTxtTotal.RightJustified = true;
                eTxtTotal.AffectsFormMode = false;
                // Bound to U_BOY_CONF, so a saved import remembers which configuration it was read
                // with.
                var cbConfig = form.ComboBoxes.Add(ComboBox.Konfiguration, true, "@BOY_BANK_IND", "U_BOY_CONF");
                cbConfig.AffectsFormMode = false;
                var btnExecute = form.Buttons.AddBottomRight(Button.Indlæs, "Indlæs");
                var btnRecheck = form.Buttons.Add(Button.Recheck, "Validér");
                var matLines = form.Matrixes.Add(Matrix.Linier.Uid, 770, 350, BoMatrixSelect.ms_Auto);
                #region Linier kolonner
                
                matLines.Columns.AddEditText(Matrix.Linier.Columns.Hash, "#", 25, false, true, "@BOY_BANK_IND_LINES", "U_BOY_LNR");
                matLines.Columns.AddEditText(Matrix.Linier.Columns.Bankdato, "Bank dato", 70, false, true, "@BOY_BANK_IND_LINES", "U_BOY_DATO");
                var cbCardCode = matLines.Columns.AddLinkedButton(Matrix.Linier.Columns.CustomerCode, "Kunde", 100, true, true, "@BOY_BANK_IND_LINES", "U_BOY_CUSC", BoLinkedObject.lf_BusinessPartner);
                cbCardCode.SetChooseFromList(ChooseFromList.Customer, "CardCode");
                matLines.Columns.AddEditText(Matrix.Linier.Columns.CustomerName, "Kundenavn", 150, false, true, "@BOY_BANK_IND_LINES", "U_BOY_CUSN");
                var ccValidValues = new Dictionary<string, string>();
                // The Type combo stores the BankLineType as its integer string, matching the
                // Convert.ToInt32 values written in ReadDataFromFile and ValidateDocNum.
                ccValidValues.Add(Convert.ToInt32(BankLineType.Invoice).ToString(), "Faktura");
                ccValidValues.Add(Convert.ToInt32(BankLineType.DownPayment).ToString(), "Forudbetaling");
                var ccBankLineType = matLines.Columns.AddComboBox(Matrix.Linier.Columns.BankLineType, "Type", 75, false, true, "@BOY_BANK_IND_LINES", "U_BOY_BLT");
                ccBankLineType.SetValidValues(ccValidValues);
                // Uses lf_None because OpenDocument opens the target itself, choosing invoice or
                // down payment by the line's Type.
                matLines.Columns.AddLinkedButton(Matrix.Linier.Columns.DocNum, "Nummer", 75, true, true, "@BOY_BANK_IND_LINES", "U_BOY_INV", BoLinkedObject.lf_None);
                var invoiceBeløbColumn = matLines.Columns.AddEditText(Matrix.Linier.Columns.BeløbFaktura, "Beløb (Bilag)", 80, false, true, "@BOY_BANK_IND_LINES", "U_BOY_IAMO");
                invoiceBeløbColumn.RightJustified = true;
                var bankBeløbColumn = matLines.Columns.AddEditText(Matrix.Linier.Columns.BeløbBank, "Beløb (Bank)", 75, false, true, "@BOY_BANK_IND_LINES","U_BOY_BAMO");
                bankBeløbColumn.RightJustified = true;
                matLines.Columns.AddCheckBox(Matrix.Linier.Columns.Auto, "Auto", 35, false, true, "@BOY_BANK_IND_LINES", "U_BOY_AUTO");
                matLines.Columns.AddCheckBox(Matrix.Linier.Columns.Manuel, "Manuel", 45, true, true, "@BOY_BANK_IND_LINES", "U_BOY_MANU");
                matLines.Columns.AddCheckBox(Matrix.Linier.Columns.Kontoudtog, "Kontoudtog", 70, true, true, "@BOY_BANK_IND_LINES", "U_BOY_KONT");
                matLines.Columns.AddEditText(Matrix.Linier.Columns.Kommentar, "Kommentar", 300, true, true, "@BOY_BANK_IND_LINES", "U_BOY_COMM");
                // Also lf_None: OpenBankRef handles the click and searches by the integer
                // reference. Ref (Journal) instead uses the built-in journal-posting link.
                matLines.Columns.AddLinkedButton(Matrix.Linier.Columns.RefBank, "Ref (Bank)", 75, false, true, "@BOY_BANK_IND_LINES", "U_BOY_REFB", BoLinkedObject.lf_None);
                matLines.Columns.AddLinkedButton(Matrix.Linier.Columns.RefJournal, "Ref (Journal)", 75, false, true, "@BOY_BANK_IND_LINES", "U_BOY_REFJ", BoLinkedObject.lf_JournalPosting);

                #endregion
                #region Linked buttons

                var lbBankKonto = form.LinkedButtons.Add(LinkedButton.Bankkonto, EditText.Bankkonto, BoLinkedObject.lf_GLAccounts);
                var lbConfig = form.LinkedButtons.Add(LinkedButton.Config, ComboBox.Konfiguration);

                #endregion
                #region layout
                
                // Every item is placed relative to lblNummer at (5,5), so moving that label moves
                // the whole layout.
                lblNummer.Move(5, 5);
                eTxtDocNumber.PlaceRightTo(lblNummer);
                lblDate.PlaceRightTo(eTxtDocNumber);
                eTxtDate.PlaceRightTo(lblDate);
                lblConfiguration.PlaceBelow(lblNummer);
                cbConfig.PlaceRightTo(lblConfiguration);
                lblFormCode.PlaceRightTo(cbConfig);
                eTxtAccount.PlaceRightTo(lblFormCode);
                matLines.PlaceBelow(lblConfiguration, 10);
                lblComment.PlaceBelow(matLines, 10);
                eTxtComment.PlaceRightTo(lblComment);
                lblSum.PlaceRightTo(eTxtComment);
                eTxtTotal.PlaceRightTo(lblSum);

                lblFormCode.LinkTo(eTxtAccount);
                lblDate.LinkTo(eTxtDate);
                lblComment.LinkTo(eTxtComment);
                lblConfiguration.LinkTo(cbConfig);
                lblNummer.LinkTo(eTxtDocNumber);
                lblSum.LinkTo(eTxtTotal);
                eTxtAccount.LinkToLinkButton(lbBankKonto);
                cbConfig.LinkToLinkButton(lbConfig);
                btnRecheck.PlaceLeftTo(btnExecute);

                #endregion

                // Browsing between saved imports goes by the DocNum field.
                form.BrowseBy = EditText.Nummer;
                form.SaveToXML();
            }

            return form;
        }

        /// <summary>
        /// Resets the header for a new import: today's date, a total of 0 and, if one exists, the
        /// default configuration with its bank account. Without a default configuration, the combo
        /// and the account keep their previous values.
        /// </summary>
        private static void ShowDefaultData(B1Form eventForm)
        {
            eventForm.EditTexts[EditText.Indlæsningsdato].SetDatasourceValue(DateTime.Today);
            eventForm.EditTexts[EditText.Indlæsningsdato].Update();
            eventForm.EditTexts[EditText.SumTotal].SetDatasourceValue(0d);
            eventForm.EditTexts[EditText.SumTotal].Update();
            if (ConfigurationController.IsThereADefaultConfiguration())
            {
                string defaultConfiguration = ConfigurationController.GetDefaultConfiguration();
                // SelectByValue alone does not change the account field, so ShowAccount is called
                // explicitly.
                eventForm.ComboBoxes[ComboBox.Konfiguration].SelectByValue(defaultConfiguration);
                ShowAccount(eventForm, defaultConfiguration);
            }
        }

        /// <summary>
        /// Shows the account stored on the given configuration in the Bankkonto field. Update
        /// refreshes the item from its data source.
        /// </summary>
        private static void ShowAccount(B1Form eventForm, string valgteKonfiguration)
        {
            var account = ConfigurationController.GetAccountFromConfiguration(valgteKonfiguration);
            eventForm.EditTexts[EditText.Bankkonto].SetDatasourceValue(account);
            eventForm.EditTexts[EditText.Bankkonto].Update();
        }

        #endregion

        #region structs

        /// <summary>
        /// Item UIDs for the form. They must match the saved form XML, because DesignForm reuses it
        /// instead of rebuilding.
        /// </summary>
        private struct Button
        {
            public const string Indlæs = "BOY_8";
            public const string Recheck = "BOY_5";
        }

        private struct ChooseFromList
        {
            public const string Customer = "BOY_20";
        }

        private struct ComboBox
        {
            public const string Konfiguration = "BOY_9";
        }

        private struct EditText
        {
            public const string Nummer = "BOY_11";
            public const string Indlæsningsdato = "BOY_12";
            public const string Bankkonto = "BOY_13";
            public const string Kommentar = "BOY_16";
            public const string SumTotal = "BOY_18";
        }

        private struct LinkedButton
        {
            public const string Bankkonto = "BOY_10";
            public const string Config = "BOY_21";
        }

        /// <summary>
        /// Column UIDs of the lines matrix. Their letter suffixes do not follow display order. Some
        /// UIDs also appear as literals elsewhere ("BOY_17", "BOY_17m", "BOY_18"), so a rename must
        /// change those too.
        /// </summary>
        private struct Matrix
        {
            public struct Linier
            {
                public const string Uid = "BOY_17";
                public struct Columns
                {
                    public const string Hash = "BOY_17a";
                    public const string Bankdato = "BOY_17b";
                    public const string CustomerCode = "BOY_17c";
                    public const string Auto = "BOY_17d";
                    public const string Manuel = "BOY_17e";
                    public const string BeløbBank = "BOY_17f";
                    public const string DocNum = "BOY_17g";
                    public const string RefBank = "BOY_17h";
                    public const string RefJournal = "BOY_17i";
                    public const string BeløbFaktura = "BOY_17j";
                    public const string Kommentar = "BOY_17k";
                    public const string CustomerName = "BOY_17l";
                    public const string Kontoudtog = "BOY_17m";
                    public const string BankLineType = "BOY_17n";
                }
            }
        }

        /// <summary>
        /// UIDs of the header labels. Each one is linked to its field in DesignForm.
        /// </summary>
        private struct StaticText
        {
            public const string Nummer = "BOY_1";
            public const string Konfiguration = "BOY_2";
            public const string Indlæsningsdato = "BOY_3";
            public const string Bankkonto = "BOY_4";
            public const string Kommentar = "BOY_7";
            public const string Total = "BOY_19";
        }

        #endregion
    }
}
