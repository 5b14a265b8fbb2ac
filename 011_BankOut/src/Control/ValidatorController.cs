/*
 * Validates outgoing bank payment lines and supplier bank data in SAP Business One forms, and
 * turns valid lines into vendor payments inside one transaction. ValidateData and
 * ValidateAndAddPayments both run ValiderData on the @BOY_BANK_UD_LINES datasource. ValiderData
 * drops unmarked lines, checks each remaining line's dates, exchange rates, amounts, supplier
 * setup and payment reference, and writes the invoice and payment totals back to the form.
 * Supplier checks go through ValiderBpData, which reads the supplier from the database, while
 * ValiderBankData applies the same rules to the values held in an open form's datasources. Payment
 * references are checked with ModulusKontrol, and CreatePayment adds one vendor payment per line;
 * each entry point blocks the triggering UI event by setting BubbleEvent to false when a check
 * fails or the user declines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elderix.Utilities;
using SBO.Businesslogic;
using SBO.DataAccess;
using SBO.DI;
using SBO.UI;
using SBO.UI.FormItems;
using SBO.UI.Events;

namespace BankOut.Control
{
  /// <summary>
  /// Holds no state of its own: every method works only on the form, matrix, edit texts and
  /// datasources passed in plus database lookups, so callers must pass forms whose datasources
  /// carry the table names used below.
  /// </summary>
  public static class ValidatorController
  {
    #region ValiderData
    
    /// <summary>
    /// Udregne faktura og betalings beløb, validere data på ev. leverandør og tjekker for rettighet på bogføringsdato hvorfra valutakursen trækkes
    /// </summary>
    /// <param name="matrix"></param>
    /// <param name="dbds"></param>
    /// <param name="invoiceTotalEditText"></param>
    /// <param name="paymentTotalEditText"></param>
    /// <param name="antal">Ud skrift af brugt i fremtidig metode</param>
    /// <returns></returns>
    private static bool ValiderData(B1Matrix matrix, B1DBDatasource dbds, B1EditText invoiceTotalEditText, B1EditText paymentTotalEditText, out int antal)
    {
      // Pushes unsaved matrix edits into the datasource first, so the removal and checks below see
      // what the user typed. Returns false after showing either the exchange-rate form or the
      // validation error form, and returns true only when no error text was collected; antal
      // receives the number of lines kept for payment.
      matrix.FlushToDataSource();
      // Distinct dates whose exchange rate checks failed, kept in order of first failure; the
      // first entry later decides the month and year preselected on the opened form.
      var errorMissingExchangeRate = new List<DateTime>();
      string localCurr = new B1BOB().GetLocalCurrency();

      //Slet records i linje dbds
      for (int i = dbds.Size - 1; i >= 0; i--)
      {
        // Walks backwards so RemoveRecord does not shift rows that still have to be visited; every
        // line whose payment flag U_BOY_MPAY is not set is deleted from the datasource, not only
        // hidden.
        bool pay = dbds.GetValueAsBoolean("U_BOY_MPAY", i);
        if (!pay)
        {
          dbds.RemoveRecord(i);
        }
      }

      // Reloads the matrix so its rows match the datasource after the removals.
      matrix.LoadFromDataSource();
      //Computer
      string errorMessage = string.Empty;
      antal = 0;
      double tjekFakturaTotalt = 0.0;
      double tjekBetalingTotalt = 0.0;
      for (int i = 0; i < dbds.Size; i++)
      {
        // After the removal loop every remaining row has the payment flag, so antal equals i here
        // and row i gets line number i+1; three rows are numbered 1, 2, 3.
        dbds.SetValue("U_BOY_LNR", antal, antal + 1);
        bool pay = dbds.GetValueAsBoolean("U_BOY_MPAY", i);
        if (pay)
        {
          // The final count is handed back through antal and becomes the progress bar maximum in
          // ValidateAndAddPayments.
          antal = antal + 1;
          //hent record værdier
          string bpCardCode = dbds.GetValueAsString("U_BOY_SUPP", i);
          string docDate = dbds.GetValueAsString("U_BOY_DODA", i);
          string dueDate = dbds.GetValueAsString("U_BOY_DUDA", i);
          DateTime docDateAsDt = dbds.GetValueAsDateTime("U_BOY_DODA", i);
          DateTime dueDateAsDt = dbds.GetValueAsDateTime("U_BOY_DUDA", i);
          string bankFormat = dbds.GetValueAsString("U_BOY_FORM", i);

          string paymentRef = dbds.GetValueAsString("U_BOY_PARE", i);
          string invoiceAmount = dbds.GetValueAsString("U_BOY_AMOU", i);
          double invoiceAmountAsNum = dbds.GetValueAsDouble("U_BOY_AMOU", i);
          string paymentAmount = dbds.GetValueAsString("U_BOY_BEAM", i);
          double paymentAmountAsNum = dbds.GetValueAsDouble("U_BOY_BEAM", i);
          string docCurr = dbds.GetValueAsString("U_BOY_CUR", i);

          //Tjek på leverandør om standard betalingsmetoden er sat

          var checkPaymentmethod = $"SELECT PymCode FROM OCRD WHERE CardCode = N'{StringHelper.PrepareAsSqlValue(bpCardCode)}'";
          // A returned value of "-1" is treated as a missing default payment method on the
          // supplier.
          string paymentmethod = DataLayer.GetValueAsString(checkPaymentmethod);
          if (paymentmethod == "-1")
          {
            errorMessage = errorMessage + $"Der mangler standard betalingsmåde på forretningspartner [{bpCardCode}]" + $"{Environment.NewLine}";
          }

          //Check om datoer er tilladt til betaling ved lukket bogføringsperiode på level
          if (docDate != string.Empty)
          {
            // The document date is checked against the system currency rate and, for foreign
            // currency documents, against the document currency rate. Each failing date is
            // recorded once, and no text is added to errorMessage here because the date list is
            // appended after the loop.
            if (!ExchangeRateCheck.SystemCurrencyRateCheck(docDateAsDt))
            {
              if (!errorMissingExchangeRate.Contains(docDateAsDt))
                errorMissingExchangeRate.Add(docDateAsDt);
            }
            if (docCurr != localCurr)
            {
              if (!ExchangeRateCheck.CurrencyRateCheck(docDateAsDt, docCurr))
              {
                if (!errorMissingExchangeRate.Contains(docDateAsDt))
                  errorMissingExchangeRate.Add(docDateAsDt);
              }
            }
          }
          else
          {
            errorMessage = errorMessage + "Bogføringsdato mangler!" + $"{Environment.NewLine}";
          }
          // The due date gets the same two rate checks as the document date, in the opposite
          // order; a missing due date adds its own message instead.
          if (dueDate != string.Empty)
          {
            if (docCurr != localCurr)
            {
              if (!ExchangeRateCheck.CurrencyRateCheck(dueDateAsDt, docCurr))
              {
                if (!errorMissingExchangeRate.Contains(dueDateAsDt))
                  errorMissingExchangeRate.Add(dueDateAsDt);
              }
            }
            if (!ExchangeRateCheck.SystemCurrencyRateCheck(dueDateAsDt))
            {
              if (!errorMissingExchangeRate.Contains(dueDateAsDt))
                errorMissingExchangeRate.Add(dueDateAsDt);
            }
          } else
          {
            errorMessage = errorMessage + "Forfaldsdato mangler!" + $"{Environment.NewLine}";
          }
          //Check at faktura og betalings belØb er sat
          if (invoiceAmount == "0.0")
          {
            errorMessage = errorMessage + $"Faktura beløb mangler [Linie: {i+1}]{Environment.NewLine}";
          }
          else
          {
            tjekFakturaTotalt += invoiceAmountAsNum;
          }
          if (paymentAmount == "0.0")
          {
            errorMessage = errorMessage + $"Betalingsbeløb mangler [Linie: {i+1}]{Environment.NewLine}";
          }
          else
          {
            tjekBetalingTotalt += paymentAmountAsNum;
          }

          //Check af bankdata på leverandør
          var errorlist = ValiderBpData(bpCardCode, true);
          if (errorlist.Count > 0)
          {
            string data = MakeDataStringController.MakeDataString(errorlist);
            errorMessage = errorMessage + $"Leverandør [{bpCardCode}] mangler data: {data}{Environment.NewLine}";

          }
          // For INB lines, the transaction type of the supplier's default payment method decides
          // whether the payment reference must pass ModulusKontrol. Only types 04, 15, 71 and 75
          // are checked here, and unlike ValidatePurchaseInvoice no length rule is applied.
          if (bankFormat.Contains("INB"))
          {
            var query = $"SELECT TrnsType FROM OPYM T0 JOIN OCRD T1 ON T1.PymCode = T0.PayMethCod WHERE T1.CardCode = N'{StringHelper.PrepareAsSqlValue(bpCardCode)}'";
            string trnsType = DataLayer.GetValueAsString(query);
            if (trnsType == "04" || trnsType == "15" || trnsType == "71" || trnsType == "75")
            {
              if (!ModulusKontrol(paymentRef))
              {
                errorMessage = errorMessage + $"Betalingsreference [Linie: {i+1}] er ikke korrekt" + $"{Environment.NewLine}";
              }
            }
          }
          // Shows progress as line index over datasource size, for example (2/5).
          Notification.StatusbarWarning($"Validerer linier ({i + 1}/{dbds.Size})");
        }
      }

      //Opdatere felt med værdier pga manglende opdatering på RELOAD=N, for at bypasse Beta fejl
      invoiceTotalEditText.SetDatasourceValue(tjekFakturaTotalt);
      paymentTotalEditText.SetDatasourceValue(tjekBetalingTotalt);
      // Reloads the matrix so the renumbered lines and updated values appear.
      matrix.LoadFromDataSource();

      if (errorMissingExchangeRate.Count != 0)
      {
        // Appends the missing dates as one bracketed list: the loop adds ", " after each date and
        // the Substring then drops the last two characters, so dates d1 and d2 give " Manglende
        // valutakursdage [d1, d2]".
        errorMessage = errorMessage + " Manglende valutakursdage [";
        foreach (var date in errorMissingExchangeRate)
        {
          var bob = new B1BOB();
          errorMessage = errorMessage + bob.FormatDateToString(date);
          errorMessage = errorMessage + ", ";
        }
        errorMessage = errorMessage.Substring(0, errorMessage.Length - 2);
        errorMessage = errorMessage + "]" + Environment.NewLine;
      }
      if (errorMessage != string.Empty)
      {
        // When any exchange rate is missing, all collected text goes to the status bar instead of
        // the validation form. The form behind menu item "3333" is then opened, and its combo
        // boxes "13" and "12" are set to the month and year of the first missing date.
        if (errorMissingExchangeRate.Count != 0)
        {
          Notification.StatusbarError("Fejl: " + errorMessage);
          B1MenuItem.ActivateMenuItem("3333");
          var form = B1Form.ActiveForm;
          form.Freeze();
          // The "MM" text is turned into an integer to drop a leading zero: March gives "03", then
          // 3, then "3" as the selected value.
          var month = Convert.ToInt32(errorMissingExchangeRate[0].ToString("MM"));
          form.ComboBoxes["13"].SelectByValue(month.ToString());
          var year = errorMissingExchangeRate[0].ToString("yyyy");
          form.ComboBoxes["12"].SelectByValue(year);
          form.UnFreeze();
        }
        else
        {
          // Without exchange rate problems, all collected messages are shown together in the
          // validation form.
          BankOut.View.BankOutValidationForm.OpenForm(errorMessage);
        }
        return false;
      }
      return true;
    }
    /// <summary>
    /// Kontroller data og betalingsregler på alle valgte linier ( valider og kontroller)
    /// </summary>
    /// <param name="pVal"></param>
    /// <param name="eventForm"></param>
    /// <param name="matrix"></param>
    public static void ValidateData(B1ItemEvent pVal, B1Form eventForm, B1Matrix matrix, B1EditText invoiceTotalEditText, B1EditText paymentTotalEditText)
    {

      // flag carries the outcome through the steps; once it is false, later steps are skipped and
      // BubbleEvent has already been set to false, so the triggering action does not continue.
      bool flag = true;

      // An empty matrix stops here without touching the datasource.
      if (matrix.RowCount == 0)
      {
        //Stop metoden - 
        pVal.BubbleEvent = false;
        Notification.StatusbarError("Ingen linier i tabel!");
        flag = false;
      }
      if (flag)
      {
        var dbds = eventForm.DBDatasources["@BOY_BANK_UD_LINES"];
        int antal;
        // ValiderData removes unmarked lines from the datasource as a side effect, so afterwards
        // only lines marked for payment remain on the form, even when validation fails. The
        // returned line count is not used here.
        bool validDataCheck =  ValiderData(matrix, dbds, invoiceTotalEditText, paymentTotalEditText, out antal);
        if (!validDataCheck)
        {
          pVal.BubbleEvent = false;
          flag = false;
        }
        if (flag)
        {
          
          Notification.StatusbarSuccess("Validering gennemført!");
        }
      }
    }
    #endregion

    /// <summary>
    /// Validere om leverandør har de nødvendige data til udlæsning.
    /// Kig på standart betalings transaktionsart for INB. 
    /// Omk. ved udenlandsk - skal være valgt, når der sendes til udlandet. (Ved int. bank)
    /// </summary>
    /// <param name="cardCode">Leverandør</param>
    /// <returns>Fejlmeddelelse</returns>
    public static List<string> ValiderBpData(string cardCode,bool checkForBankFormat)
    {
      // Loads the supplier's master record once and reads every needed field inside try, so the
      // record is closed in finally even if a read throws. The returned list holds short field
      // names for each missing or malformed value and is empty when nothing is wrong.
      var query = $"SELECT * FROM OCRD WHERE CardCode = N'{StringHelper.PrepareAsSqlValue(cardCode)}'";
      var row = DataLayer.GetRecord(query);
      string bankCountry;
      string bankId;
      string bankAccount;
      string bankRegNo;
      string bankFormat;
      string costDevide;
      string paymentMethod;
      string bankEntry;
      try
      {
        bankCountry = row.GetValueAsString("BankCountr");
        bankId = row.GetValueAsString("BankCode");
        bankAccount = row.GetValueAsString("DflAccount");
        bankRegNo = row.GetValueAsString("DflBranch");
        bankFormat = row.GetValueAsString("U_BOY_BAFO");
        costDevide = row.GetValueAsString("U_BOY_OMK");
        paymentMethod = row.GetValueAsString("PymCode");
        bankEntry = row.GetValueAsString("DflBankKey");
      }
      finally
      {
        row.Close();
      }
      var errorMessageList = new List<string>();
      // With checkForBankFormat false, a supplier with an empty bank format is not checked at all,
      // which lets ValidatePurchaseInvoice pass such suppliers. A "-" format is not covered by
      // this early return and is reported below.
      if (!checkForBankFormat && bankFormat == string.Empty)
        return errorMessageList;
      //Standart betalingsmåde
      if (paymentMethod == string.Empty || paymentMethod == "NULL")
      {
        errorMessageList.Add("Standard betalingsmåde");
      }
      // The format string picks one rule set by substring, tested in the order KTO, INB, OVU; a
      // format containing more than one of these follows only the first match, and a format
      // containing none of them adds no further errors.
      if (bankFormat == string.Empty || bankFormat == "-")
      {
        errorMessageList.Add("Bank Format");
      }
      else if (bankFormat.Contains("KTO"))
      {
        if (bankCountry == string.Empty)
        {
          errorMessageList.Add("Land bankdata");
        }
        if (bankId == string.Empty)
        {
          errorMessageList.Add("Bank");
        }
        if (bankAccount == string.Empty)
        {
          errorMessageList.Add("Konto");
        }
        if (bankRegNo == string.Empty)
        {
          errorMessageList.Add("RegNr");
        }
      }
      else
      {
        //Find records i bankkonti lister
        if (bankFormat.Contains("INB"))
        {
          // Looks up the supplier bank account row matching the default country, bank, account and
          // branch (or with no branch). Its UsrNumber1 must be present and exactly 8 characters
          // long, and an empty or "NULL" result is reported as missing. Every value passes through
          // PrepareAsSqlValue before it is placed in the query text.
          var query1 = "SELECT UsrNumber1 FROM OCRB WHERE CardCode = N'" + StringHelper.PrepareAsSqlValue(cardCode) +
                       "' AND Country = '" + StringHelper.PrepareAsSqlValue(bankCountry) + "' AND BankCode = '" + StringHelper.PrepareAsSqlValue(bankId) + "' AND Account = '" +
                       StringHelper.PrepareAsSqlValue(bankAccount) + "' AND (Branch = '" + StringHelper.PrepareAsSqlValue(bankRegNo) + "' OR Branch IS NULL)";
          var row1 = DataLayer.GetValueAsString(query1);
          if (row1 != string.Empty && row1 != "NULL")
          {
            if (row1.Length != 8)
            {
              errorMessageList.Add("Brugernummer 1 (kreditor nummer) skal være 8 cifre");
            }
          }
          else
          {
            errorMessageList.Add("Brugernummer 1 (kreditor nummer)");
          }
         //Standart betalingsmåde Transaktionsart
          if (paymentMethod != string.Empty && paymentMethod != "NULL")
          {

            // Only when a default payment method exists, its transaction type must be present and
            // exactly 2 characters long, such as "04"; a missing method is already reported above.
            var query2 = "SELECT TrnsType FROM OPYM WHERE PayMethCod = '" + StringHelper.PrepareAsSqlValue(paymentMethod) + "'";
            var row2 = DataLayer.GetValueAsString(query2);
            if (row2 != string.Empty)
            {
              if (row2.Length != 2)
              {
                errorMessageList.Add("Standard betalingsmåde Transaktionsart skal være 2 cifre");
              }
            }
            else
            {
              errorMessageList.Add("Standard betalingsmåde Transaktionsart");
            }
          }
        }
        //Omkostning ved udenlandsk
        else if (bankFormat.Contains("OVU"))
        {
          // OVU formats need a cost split setting plus bank country, bank and account, then an
          // IBAN on the matching bank account row and a SWIFT code on the bank definition found
          // through DflBankKey. The branch is not required here but is still used to match the
          // account row.
          if (costDevide == string.Empty || costDevide == "-")
          {
            errorMessageList.Add("Omk. ved udenlandsk");
          }
          //Land
          if (bankCountry == string.Empty)
          {
            errorMessageList.Add("Land bankdata");
          }
          if (bankId == string.Empty)
          {
            errorMessageList.Add("Bank");
          }
          if (bankAccount == string.Empty)
          {
            errorMessageList.Add("Konto");
          }
          var query1 = "SELECT IBAN FROM OCRB WHERE CardCode = N'" + StringHelper.PrepareAsSqlValue(cardCode) +
                       "' AND Country = '" + StringHelper.PrepareAsSqlValue(bankCountry) + "' AND BankCode = '" + StringHelper.PrepareAsSqlValue(bankId) + "' AND Account = '" +
                       StringHelper.PrepareAsSqlValue(bankAccount) + "' AND (Branch = '" + StringHelper.PrepareAsSqlValue(bankRegNo) + "' OR Branch IS NULL)";
          var row1 = DataLayer.GetValueAsString(query1);
          // An empty result for the IBAN lookup is reported as missing IBAN.
          if (row1 == string.Empty)
          {
            errorMessageList.Add("Bank konti - IBAN");
          }
          // The bank definition is looked up by the supplier's DflBankKey, and an empty SWIFT
          // result is reported.
          var query2 = "SELECT SwiftNum FROM ODSC WHERE AbsEntry = '" + StringHelper.PrepareAsSqlValue(bankEntry) + "'";
          var row2 = DataLayer.GetValueAsString(query2);
          if (row2 == string.Empty)
          {
            errorMessageList.Add("Bank definition - SWIFT-kode");
          }
        }
      }
      return errorMessageList;
    }

    /// <summary>
    /// Validere om der er udfyldt data på BANKOUT_CONFIG
    /// </summary>
    /// <param name="eventForm"></param>
    /// <returns></returns>
    public static void ValidateConfig(B1ItemEvent pVal, B1Form eventForm)
    {
      // Checks the config record held in @BOY_BANKOUT_CONFIG. Missing field names are joined with
      // ", " and the last two characters are cut, so a missing name and type give "Navn, Filtype";
      // any missing field blocks the event.
      var dbds = eventForm.DBDatasources["@BOY_BANKOUT_CONFIG"];
      var configName = dbds.GetValueAsString("Code");
      var path = dbds.GetValueAsString("U_BOY_PATH");
      var fileName = dbds.GetValueAsString("U_BOY_NAVN");
      var account = dbds.GetValueAsString("U_BOY_ACCT");
      var type = dbds.GetValueAsString("U_BOY_TYPE");
      string errorMessage = string.Empty;
      if (configName == string.Empty)
      {
        errorMessage = errorMessage + "Navn, ";
      }
      if (path == string.Empty)
      {
        errorMessage = errorMessage + "Mappe, ";
      }
      // Makes the folder path end with a backslash and refreshes the form. This also runs for an
      // empty path, which then becomes "\", while the missing-folder message is still added
      // because it was decided from the value read earlier.
      if (!path.EndsWith("\\"))
      {
        dbds.SetValue("U_BOY_PATH", path + @"\");
        eventForm.Update();
      }
      if (fileName == string.Empty)
      {
        errorMessage = errorMessage + "Fil navn, ";
      }
      if (account == string.Empty)
      {
        errorMessage = errorMessage + "Konto, ";
      }
      if (type == string.Empty)
      {
        errorMessage = errorMessage + "Filtype, ";
      }
      if (errorMessage != string.Empty)
      {
        errorMessage = errorMessage.Substring(0, errorMessage.Length - 2);
        Notification.StatusbarError("Følgende felter var ikke udfyldt: " + errorMessage);
        pVal.BubbleEvent = false;
      }
    }
    /// <summary>
    /// Validere på inkøbsfaktura om der er sket ændringer på leverandør eller betalingsreference
    /// Kortartskode Transaktionsart
    /// 00 US betalingsart 05 NemKonto
    /// 04 036 OCR 
    /// 15 037 OCR
    /// 16 041 Frit (tekst) + 6 cifret clearing + konto nr.
    /// 17 042 Erhvervsgiro med KID
    /// 21 037 OCR-I1 med 
    /// 25 037 Virk. renter konto
    /// 29 037 Virk. rentekonto
    /// 41 Indland 
    /// 57 Indland 
    /// 70 053 Frit (tekst)
    /// 71 055 Frit (tekst) OCR-E+5d.
    /// 75 097 OCR-E (konto)
    /// 76 099 OCR-E (konto+rettighed) 
    /// 78 090 Frit (alfa) + 6 cifret clearing + konto nr.   
    /// </summary>
    /// <param name="pVal"></param>
    /// <param name="eventForm"></param>
    /// <returns></returns>
    public static void ValidatePurchaseInvoice(B1ItemEvent pVal, B1Form eventForm)
    {
      // Reads the supplier code and payment reference from items "4" and "128", so it must be
      // called with the purchase invoice form. The bank format is read with a command parameter
      // instead of inline query text.
      var cardCode = eventForm.EditTexts["4"].ValueAsString;
      var paymentRef = eventForm.EditTexts["128"].ValueAsString;
      const string query = "SELECT U_{0} FROM OCRD WHERE CardCode = @CardCode";
      var cmd = new DataLayerCommand(string.Format(query, "BOY_BAFO"));
      cmd.AddParameter("@CardCode", cardCode, 254);
      var getBankFormat = DataLayer.GetValueAsString(cmd);

      // Returns an empty list for suppliers without a bank format, and such suppliers also skip
      // the INB reference checks below, so they pass with no prompt.
      var checkForDataErrors = ValiderBpData(cardCode, false);
      //Kontroler bank betalings format og ev. betalingsreference (Modulus kontrol)
      if (getBankFormat.Contains("INB"))
      {
        var query1 = $"SELECT TrnsType FROM OPYM T0 JOIN OCRD T1 ON T1.PymCode = T0.PayMethCod WHERE T1.CardCode = N'{StringHelper.PrepareAsSqlValue(cardCode)}'";
        string value = DataLayer.GetValueAsString(query1);
        // Reference rules per transaction type: 04 and 15 accept 13 to 16 characters, 71 needs
        // exactly 15 and 75 exactly 16. Only a reference of the right length goes to
        // ModulusKontrol, so each bad reference adds one message; other types are not checked.
        if (value == "04" || value == "15")
        {
          if (paymentRef.Length >= 13 && paymentRef.Length <= 16)
          {
            if (!ModulusKontrol(paymentRef))
            {
              checkForDataErrors.Add("Betalingsreferencen er ikke korrekt ved Modulus 10 kontrol");
            }
          }
          else
          {
            checkForDataErrors.Add("Betalingsreference skal være 13-16 tegn ved kortartskode 04 og 15");
          }
        }
        else if (value == "71")
        {
          if (paymentRef.Length == 15)
          {
            if (!ModulusKontrol(paymentRef))
            {
              checkForDataErrors.Add("Betalingsreferencen er ikke korrekt ved Modulus 10 kontrol");
            }
          }
          else
          {
            checkForDataErrors.Add("Betalingsreference skal være 15 tegn ved kortartskode 71");
          }
        }
        else if (value == "75")
        {
          if (paymentRef.Length == 16)
          {
            if (!ModulusKontrol(paymentRef))
            {
              checkForDataErrors.Add("Betalingsreferencen er ikke korrekt ved Modulus 10 kontrol");
            }
          }
          else
          {
            checkForDataErrors.Add("Betalingsreference skal være 16 tegn ved kortartskode 75");
          }
        }
      }
      // Errors do not block on their own: the user is asked whether to continue, and only "Nej"
      // stops the event.
      if (checkForDataErrors.Count > 0)
      {
        var errorData = MakeDataStringController.MakeDataString(checkForDataErrors);
        if (!Notification.Prompt("Modul [Udgående bank]" + Environment.NewLine +
                                 "Leverandør mangler følgende data:" + Environment.NewLine +
                                 errorData + Environment.NewLine +
                                 "Forsæt?", "Ja", "Nej"))
        {
          pVal.BubbleEvent = false;
        }
      }

    }
    /// <summary>
    /// Betalings formaterne findes på hhv. leverandør og indbetalingsbankkontoen (Omk ved udlands betaling som sætning BOY_OVU)
    /// </summary>
    /// <param name="pVal"></param>
    /// <param name="eventForm"></param>
    /// <param name="bpBankDataValidation"></param>
    public static void ValiderBankData(B1ItemEvent pVal, B1Form eventForm, Model.BpBankDataValidation bpBankDataValidation)
    {
      // Applies the ValiderBpData rules to the values in bpBankDataValidation and to the form's
      // OCRB and OPYM datasources, so unsaved edits on the open form are checked. Only the SWIFT
      // code is read from the database.
      var bankAccounts = eventForm.DBDatasources["OCRB"];
      var paymentMetode = eventForm.DBDatasources["OPYM"];
      var errorMessage = new List<string>();
      if (bpBankDataValidation.PaymentMethod == string.Empty || bpBankDataValidation.PaymentMethod == "NULL")
      {
        errorMessage.Add("Standard betalingsmåde");
      }
      if (bpBankDataValidation.BankFormat == string.Empty || bpBankDataValidation.BankFormat == "-")
      {
        errorMessage.Add("Bank Format");
      }
      else if (bpBankDataValidation.BankFormat.Contains("KTO"))
      {
        if (bpBankDataValidation.BankCountry == string.Empty)
        {
          errorMessage.Add("Land bankdata");
        }
        if (bpBankDataValidation.BankId == string.Empty)
        {
          errorMessage.Add("Bank");
        }
        if (bpBankDataValidation.BankAccount == string.Empty)
        {
          errorMessage.Add("Konto");
        }
        if (bpBankDataValidation.BankRegNo == string.Empty)
        {
          errorMessage.Add("RegNr");
        }

      }
      else if (bpBankDataValidation.BankFormat.Contains("INB"))
      {
        // INB: each bank account row whose country, bank, account and branch all equal the default
        // values is checked, and the branch must match exactly. If no row matches, no kreditor
        // number error is added; several matching rows can each add one.
        for (int i = 0; i < bankAccounts.Size; i++)
        {
          string bankCountry = bankAccounts.GetValueAsString("Country", i);
          string bankId = bankAccounts.GetValueAsString("BankCode", i);
          string bankAccount = bankAccounts.GetValueAsString("Account", i);
          string bankRegNo = bankAccounts.GetValueAsString("Branch", i);
          if (bpBankDataValidation.BankCountry == bankCountry && bpBankDataValidation.BankId == bankId &&
              bpBankDataValidation.BankAccount == bankAccount && bpBankDataValidation.BankRegNo == bankRegNo)
          {
            string kreditorNummer = bankAccounts.GetValueAsString("UsrNumber1", i);
            if (kreditorNummer != string.Empty)
            {
              if (kreditorNummer.Length != 8)
              {
                errorMessage.Add("Brugernummer 1 (kreditor nummer) skal være 8 cifre");
              }
            }
            else
            {
              errorMessage.Add("Brugernummer 1 (kreditor nummer)");
            }
          }
        }
        if (bpBankDataValidation.PaymentMethod != string.Empty && bpBankDataValidation.PaymentMethod != "NULL")
        {
          // Finds the default payment method among the form's OPYM rows; an empty transaction
          // type, or one not exactly 2 characters long, is reported, and when no row matches
          // nothing is added.
          for (int i = 0; i < paymentMetode.Size; i++)
          {
            var code = paymentMetode.GetValueAsString("PayMethCod", i);
            if (bpBankDataValidation.PaymentMethod == code)
            {
              var transType = paymentMetode.GetValueAsString("TrnsType", i);
              if (transType != string.Empty)
              {
                if (transType.Length != 2)
                {
                  errorMessage.Add("Standard betalingsmåde Transaktionsart skal være 2 cifre");
                }
              }
              else
              {
                errorMessage.Add("Standard betalingsmåde Transaktionsart mangler");
              }
            }
          }
        }
      }
      else if (bpBankDataValidation.BankFormat.Contains("OVU"))
      {
        // OVU: the same field checks as ValiderBpData, with the IBAN taken from each matching bank
        // account row in the form.
        if (bpBankDataValidation.CostDevide == string.Empty || bpBankDataValidation.CostDevide == "-")
        {
          errorMessage.Add("Omk. ved udenlandsk");
        }
        //Land
        if (bpBankDataValidation.BankCountry == string.Empty)
        {
          errorMessage.Add("Land bankdata");
        }
        if (bpBankDataValidation.BankId == string.Empty)
        {
          errorMessage.Add("Bank");
        }
        if (bpBankDataValidation.BankAccount == string.Empty)
        {
          errorMessage.Add("Konto");
        }
        for (int i = 0; i < bankAccounts.Size; i++)
        {
          string bankCountry = bankAccounts.GetValueAsString("Country", i);
          string bankId = bankAccounts.GetValueAsString("BankCode", i);
          string bankAccount = bankAccounts.GetValueAsString("Account", i);
          string bankRegNo = bankAccounts.GetValueAsString("Branch", i);
          if (bpBankDataValidation.BankCountry == bankCountry && bpBankDataValidation.BankId == bankId &&
              bpBankDataValidation.BankAccount == bankAccount && bpBankDataValidation.BankRegNo == bankRegNo)
          {
            var iban = bankAccounts.GetValueAsString("IBAN", i);
            if (iban == string.Empty)
            {
              errorMessage.Add("Bank konti - IBAN");
            }
          }
        }
        // The SWIFT code still comes from the bank definition in the database, keyed by BankEntry.
        var query2 = "SELECT SwiftNum FROM ODSC WHERE AbsEntry = '" + StringHelper.PrepareAsSqlValue(bpBankDataValidation.BankEntry) + "'";
        var valStr = DataLayer.GetValueAsString(query2);
        if (valStr == string.Empty)
        {
          errorMessage.Add("Bank definition - SWIFT-kode");
        }
      }
      // As in ValidatePurchaseInvoice, errors only lead to a prompt, and choosing "Nej" blocks the
      // event.
      if (errorMessage.Count > 0)
      {
        string errData = MakeDataStringController.MakeDataString(errorMessage);
        if (!Notification.Prompt("Modul [Udgående bank]" + Environment.NewLine +
                                 "Leverandør mangler følgende data:" + Environment.NewLine +
                                 errData + Environment.NewLine +
                                 "Forsæt?", "Ja", "Nej"))
        {
          pVal.BubbleEvent = false;
        }
          
      }

    }
    /// <summary>
    /// Validere og tilføj betalinger til valgte leverandør fakturaer fra betalings udskriften
    /// </summary>
    /// <param name="pVal"></param>
    /// <param name="eventForm"></param>
    public static void ValidateAndAddPayments(B1ItemEvent pVal, B1Form eventForm, string transferAccount, B1Matrix matrix, B1EditText invoiceTotalEditText, B1EditText paymentTotalEditText)
    {
      // Runs in this order: row and posting period checks, the prompt for an action that cannot be
      // undone, ValiderData, then one vendor payment per marked line inside a single transaction
      // that is committed only if every payment was added.
      bool flag = true;

      if (matrix.RowCount == 0)
      {
        //Stop metoden - 
        pVal.BubbleEvent = false;
        Notification.StatusbarError("Ingen linier i tabel!");
        flag = false;
      }

      // A locked posting period for today blocks saving; this check runs even when the matrix is
      // empty, so both messages can appear.
      if (PostingPeriodHelper.IsPostingPeriodLocked(DateTime.Today))
      {
        //Stop metoden - 
        pVal.BubbleEvent = false;
        Notification.StatusbarError("Nuværende bogføringperiode er lukket for data så bankudlæsning kan ikke gemmes. Åben bogføringsperiode og prøv igen");
        flag = false;
      }
      if (flag)
      {
        //Er du sikker på at du vil trykke tilføjer
        if (Notification.Prompt("Opret bank udbetalinger. Dette kan ikke tilbageføres?"))
        {
          // Flushes the matrix before taking the datasource; ValiderData flushes again and removes
          // unmarked lines, so the loop below only meets lines to be paid.
          matrix.FlushToDataSource();
          var dbds = eventForm.DBDatasources["@BOY_BANK_UD_LINES"];
          Notification.StatusbarWarning("Validerer data, vent venligst...");
          int antal;
          bool validDataCheck = ValiderData(matrix, dbds, invoiceTotalEditText, paymentTotalEditText, out antal);
          if (!validDataCheck)
          {
            pVal.BubbleEvent = false;
            flag = false;
          }
          if (flag)
          {
            Notification.StatusbarClear();
            // The progress maximum is the line count returned by ValiderData.
            var progress = new B1Progressbar("Opretter udbetalinger", antal, false) { Value = 0 };
            B1Progressbar progressbar = progress;
            // All payments are added within one transaction, so a single failure can roll back
            // every payment already added in this run.
            Transactions.Start();
            try
            {
              bool createError = false;
              var errorList = new List<Model.ErrorObject>();
              int bankBankRef;
              int bankternalRowId;
              int counter = 0;
              for (int i = 0; i < dbds.Size; i++)
              {
                bool payment = dbds.GetValueAsBoolean("U_BOY_MPAY", i);
                if (payment)
                {
                  //Find feltværdier
                  string bpCardCode = dbds.GetValueAsString("U_BOY_SUPP", i);
                  string docCur = dbds.GetValueAsString("U_BOY_CUR", i);
                  int docEntry = dbds.GetValueAsInteger("U_BOY_DOCE", i); ;
                  DateTime docDate = dbds.GetValueAsDateTime("U_BOY_DODA", i); ;
                  DateTime docDueDate = dbds.GetValueAsDateTime("U_BOY_DUDA", i); ;
                  DateTime taxDate = dbds.GetValueAsDateTime("U_BOY_TADA", i); ;
                  string bankFormat = dbds.GetValueAsString("U_BOY_FORM", i); 
                  string paymentRef = dbds.GetValueAsString("U_BOY_PARE", i); 
                  var transferSum = dbds.GetValueAsDouble("U_BOY_BEAM", i);

                  // The due date is passed both as transferDate and as docDueDate, so the transfer
                  // date of each payment equals the line's due date.
                  var docCreated = CreatePayment(bpCardCode, docEntry, transferAccount, docDueDate, docDate, docDueDate,
                    taxDate, bankFormat, transferSum, paymentRef, docCur, out bankBankRef, out bankternalRowId);

                  // A failed add records the supplier with the last DI error text and marks the
                  // batch as failed; the loop goes on so every failing line is collected for the
                  // error form.
                  if (!docCreated)
                  {
                    errorList.Add(new Model.ErrorObject(bpCardCode, SBO.DI.GetLastError.ErrorDescription));
                    createError = true; 
                    Transactions.Start();
                  }
                  else
                  {
                    //Opdatere felter
                    dbds.SetValue("U_BOY_REFB", i, bankBankRef);
                    // Together with the previous line, stores the new payment's key and its
                    // journal transaction number on the line; both are cleared again if the batch
                    // is rolled back.
                    dbds.SetValue("U_BOY_REFJ", i, bankternalRowId);
                  }
                  counter++;
                  progressbar.Text = $"Opretter automatiske betalinger ({counter}/{antal})";
                  progressbar.Value += 1;
                }
              }
              //Stop progressbar processen
              progressbar.Stop();
              // Dispose of the progress bar.
              progressbar = null;
              GC.Collect();

              // On any failure the whole transaction is rolled back, the collected errors are
              // shown, and the reference fields on every row are cleared because the payments they
              // pointed to are no longer kept; BubbleEvent false stops the triggering event.
              if (createError)
              {
                Transactions.EndAndRollback();
                Notification.StatusbarError("En eller flere fejl opstod. Viser resultat");
                BankOut.View.BankOutAddPaymentsErrorForm.OpenForm(errorList);
                for (int i = 0; i < dbds.Size; i++)
                {
                  dbds.SetValue("U_BOY_REFB", i, String.Empty);
                  dbds.SetValue("U_BOY_REFJ", i, String.Empty);
                }
                pVal.BubbleEvent = false;
              }
              else
              {
                Transactions.EndAndCommit();
              }
              matrix.LoadFromDataSource();
            }
            catch (Exception e)
            {
              // An exception during creation stops the progress bar if it is still referenced,
              // rolls back the transaction, blocks the event and is rethrown with the same message
              // for the caller.
              if (progressbar != null)
              {
                progressbar.Stop();
              }
              GC.Collect();
              Transactions.EndAndRollback();
              Notification.StatusbarError("En eller flere fejl opstod");
              pVal.BubbleEvent = false;
              throw new Exception(e.Message);
            }
          }
        }
        else
        {
          // Declining the prompt stops the event before any data is flushed or checked.
          Notification.StatusbarWarning("Tilføjelse af udlæsning afbrudt");
          pVal.BubbleEvent = false;
        }
      }
    }
    #region Private funktioner
    /// <summary>
    /// Make two checks on our Reference number.
    /// You don’t need to check the sending account number, 
    /// not necessary. The first round is to check format and number of digits. 
    /// The second round (Modulus 10) is a division between the numbers but let’s keep 
    /// it as simple as possible. Multiply each number with 1, 2 alternately and add the sum of the digits in each product
    /// together to a sum (so, do not add only the tens position). Then perform some arithmetic to get the check digit (Round up to nearest 10 and subtract the starting value)
    /// </summary>
    /// <param name="betalingsreference"></param>
    /// <returns></returns>
    private static bool ModulusKontrol(string betalingsreference)
    {
      // Every character except the last must be a digit, weighted 1, 2, 1, 2 from the left;
      // products of 10 or more add their two digits, and the last character must equal (10 - sum
      // mod 10) mod 10. Example "125": 1*1 = 1, 2*2 = 4, sum 5, check digit 10 - 5 = 5, so it
      // passes. A non-digit or a null input throws inside try and yields false after logging.
      try
      {
        // An empty reference fails; a single character leaves the loop unused, so the sum is 0 and
        // only "0" passes.
        if (betalingsreference == string.Empty)
        {
          return false;
        }
        //Modulus kontrol
        int tal = 0;
        int gange = 1;
        for (int i = 0; i < betalingsreference.Length - 1; i++)
        {
          //Henter talværdien fra Betalingsreferencen den aktuelle række
          var hentTal = Convert.ToInt32(betalingsreference[i].ToString(),
            System.Globalization.CultureInfo.InvariantCulture);


          //Gange med 2 eller 1 og læg sammen
          var gangeTal = hentTal * gange;

          // Products are at most 18 (9 times 2), so taking two characters covers every case; 7
          // with weight 2 gives 14, which adds 1 + 4 = 5.
          if (gangeTal >= 10)
          {
            //Ved cifret større end ti deles cifferet i to klammer der adderes. 
            var deltal1 = Convert.ToInt32(gangeTal.ToString()[0].ToString(),
              System.Globalization.CultureInfo.InvariantCulture);
            var deltal2 = Convert.ToInt32(gangeTal.ToString()[1].ToString(),
              System.Globalization.CultureInfo.InvariantCulture);
            tal = tal + deltal1 + deltal2;
          }
          else
          {
            tal = tal + gangeTal;
          }
          //alternativt gange med 2 og 1 i sekvens
          gange = (gange == 1) ? 2 : 1;
        }
        int modulus = tal % 10; //Res skal være 0

        int sidsteCifferSkalVære;
        // A remainder of 0 needs check digit 0 rather than 10, keeping the expected value a single
        // digit; a sum of 23 gives remainder 3 and check digit 7.
        if (modulus == 0)
        {
          sidsteCifferSkalVære = 0;
        }
        else
        {
          sidsteCifferSkalVære = 10 - modulus;
        }
        //Returnere true eller false baseret om sidste ciffer er korrekt
        return betalingsreference[betalingsreference.Length - 1].ToString() == sidsteCifferSkalVære.ToString();
      }
      catch (Exception ex)
      {
        // Logged and treated as a failed check, so callers only add their own reference error
        // message.
        SBO.Logging.Log.WriteDefaultLogEntry("Error during Modulus check: " + ex.Message, SBO.Logging.LogEntryType.Error);
        return false;
      }
    }

    /// <summary>
    /// Builds one vendor payment from the template object for the invoice given by docEntry, as a
    /// bank transfer of transferSum to transferAccount, and adds it. On failure both out values are
    /// -1 and the caller reads the last DI error; on success bankRef holds the new payment key and
    /// journalRef its journal transaction.
    /// </summary>
    private static bool CreatePayment(string bpCardCode, int docEntry, string transferAccount,
      DateTime transferDate, DateTime docDate, DateTime docDueDate, DateTime taxDate, string bankFormat,
      double transferSum, string paymentRef, string docCurr, out int bankRef, out int journalRef)
    {

      var oPayment = B1BusinessObjects.Payments.VendorPayments.TemplateObject;
      oPayment.CardCode = bpCardCode;
      oPayment.DocDate = docDate;
      oPayment.DueDate = docDueDate;
      oPayment.TaxDate = taxDate;
      oPayment.Invoices.DocEntry = docEntry;
      oPayment.TransferAccount = transferAccount;
      oPayment.TransferDate = transferDate;
      oPayment.TransferReference = paymentRef;
      oPayment.TransferSum = transferSum;

      oPayment.Remarks = "Udbetaling - Bankmodul";
      oPayment.DocCurrency = docCurr;
      // UI-API kan ikke hente userfelt objekter, da de ikke vises på formen
      var userField = oPayment.UserFields.Fields.Item("U_BOY_BAFO");
      // The bank format is also stored on the payment in user field U_BOY_BAFO.
      userField.Value = bankFormat;

      //Tilføj betaling fra faktura
      int add = oPayment.Add();
      // A non-zero result from Add means the payment was not created.
      if (add != 0)
      {
        bankRef = -1;
        journalRef = -1;
        return false;
      }
      // The key of the payment just added is read straight after Add and used to look up its
      // journal TransId in OVPM.
      bankRef = SBO.DI.GetNewObjectKey.KeyAsInteger;
      journalRef =
        DataLayer.GetValueAsInteger("SELECT TransId FROM OVPM WHERE DocEntry='" + SBO.DI.GetNewObjectKey.KeyAsString +
                                    "'");
      return true;
    }
    #endregion
  }
}
