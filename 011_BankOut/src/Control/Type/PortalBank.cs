/*
 * Turns a recordset of payment rows into a fixed-width bank file, one text line per payment,
 * written to sti + filNavn. Each row is routed by its U_BOY_BAFO value. KAS_KTO rows become "3"
 * records, and KAS_INB rows become K020, K073 or K075 records depending on the transaction type.
 * KAS_OVU rows become OvuTransferKas objects, which are either written at once or, when
 * samletBeløb is set, collected in the caller's kasList, sorted and merged so that entries
 * comparing equal leave as one line with a summed amount. A running payment count is reported on
 * the status bar once the file is closed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using SBO.UI;
using SBO.DI;
using BankOut.Model;

namespace BankOut.Control.Type
{
    /// <summary>
    /// Holds no state; CreateFile is its only member and keeps everything in locals.
    /// </summary>
    public static class PortalBank
    {
        /// <summary>
        /// Reads rsData forward from its current position until EoF, so the caller positions it and
        /// its query must supply every column read below under exactly these names. kasList belongs
        /// to the caller: with samletBeløb, OVU entries are appended to it and merged entries are
        /// changed in place, so its contents differ after the call. companyName only feeds the
        /// "From: " prefix of merged OVU lines, and internValuta decides which amount an OVU
        /// transfer carries.
        /// </summary>
        public static void CreateFile(B1Recordset rsData, string sti, string filNavn, string internValuta, bool samletBeløb, List<OvuTransferKas> kasList, string companyName)
        {
            // Amounts use "N" under this format: two decimals, a comma as decimal separator and no
            // thousands separator, so 1234.5 becomes "1234,50" on any machine culture. The zero
            // padding below then turns it into the 15-character field "000000001234,50".
            System.Globalization.NumberFormatInfo numberFormat = new System.Globalization.NumberFormatInfo();
            numberFormat.NumberDecimalDigits = 2;
            numberFormat.NumberDecimalSeparator = ",";
            numberFormat.NumberGroupSeparator = string.Empty;

            // append=false overwrites an existing file. sti and filNavn are joined by plain
            // concatenation, so sti must already end with a path separator. Encoding.Default makes
            // the bytes written for letters such as æ, ø and å depend on the machine's default
            // encoding.
            StreamWriter stream = new StreamWriter(sti + filNavn, false, Encoding.Default);

            // KAS_KTO and KAS_INB rows are counted as they are read, but OVU transfers only when a
            // line is written, so merged transfers count once per output line.
            int count = 0;
            while (!rsData.EoF)
            {
                int docNum = rsData.GetValueAsInteger("DocNum");
                string sendercode = rsData.GetValueAsString("CardCode");
                string sendername = rsData.GetValueAsString("CardName");
                DateTime paydate = rsData.GetValueAsDateTime("DocDueDate");
                string paycurrency = rsData.GetValueAsString("DocCurr"); // in (invoice) document currency
                string paytext = rsData.GetValueAsString("TrsfrRef"); // free text
                double paysum = rsData.GetValueAsDouble("TrsfrSum"); // in local currency
                double sumfc = rsData.GetValueAsDouble("TrsfrSumFC"); // in document currency
                string recieverAccount = rsData.GetValueAsString("RecieverAccount");
                string recieverBranch = rsData.GetValueAsString("DflBranch");
                string recieverSwift = rsData.GetValueAsString("SwiftNum");
                string recieverCountry = rsData.GetValueAsString("UsrNumber1");
                string recieverIban = rsData.GetValueAsString("IBAN");
                string senderAccount = rsData.GetValueAsString("SenderAccount");
                string senderBranch = rsData.GetValueAsString("Branch");
                string bankFormat = rsData.GetValueAsString("U_BOY_BAFO");
                string trnstype = rsData.GetValueAsString("TrnsType");
                string u_boy_omk = rsData.GetValueAsString("U_BOY_OMK");

                // Progress messages appear only for the domestic formats; OVU rows show none while
                // being read.
                if (bankFormat == "KAS_KTO" || bankFormat == "KAS_INB")
                {
                    count++;
                    Notification.StatusbarWarning("Udskriver betaling " + count);
                }

                // Domestic account transfer. The sender branch stays unpadded while the account is
                // zero-padded on the left to 10 digits, so branch "1234" with account "56789"
                // gives "12340000056789". Padding never truncates, so an account longer than 10
                // digits widens the line.
                if (bankFormat == "KAS_KTO")
                {
                    string xBr = senderBranch;

                    string xKo = senderAccount;
                    while (xKo.Length < 10)
                        xKo = "0" + xKo;
                    string accountno = xBr + xKo;

                    // Six-digit day-month-year here, while the INB records use eight.
                    // InvariantInfo keeps the digits and calendar independent of the current
                    // culture.
                    string date = paydate.ToString("ddMMyy", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                    string due = paysum.ToString("N", numberFormat);
                    while (due.Length < 15)
                        due = "0" + due;

                    // Fixed 20-character text field. "Acme" with DocNum 512 gives "Acme, udg. 512"
                    // (14 characters) plus six trailing spaces, and longer texts are cut at 20.
                    string text = sendername + ", udg. " + docNum;
                    if (text.Length > 20)
                    {
                        text = text.Substring(0, 20);
                    }
                    else
                        while (text.Length < 20)
                            text = text + " ";

                    string branch = recieverBranch;
                    string number = recieverAccount;
                    while (number.Length < 10)
                        number = "0" + number;
                    // The payment reference fills a 10-character field: it is cut to its first 10
                    // characters or right-padded with spaces.
                    string invoice = String.Empty;
                    if (paytext.Length > 10)
                        invoice = paytext.Substring(0, 10);
                    else if (paytext.Length <= 10)
                    {
                        invoice = paytext;
                        while (invoice.Length < 10)
                            invoice = invoice + " ";
                    }

                    // Layout in order: "3", sender branch and account, ddMMyy date, 15-character
                    // amount, "N", 20-character text, receiver branch as stored, 10-digit receiver
                    // account, four spaces, then the 10-character reference.
                    stream.WriteLine("3" + accountno + date + due + "N" + text + branch + number + "    " + invoice);
                }
                #region INB 71,73,75
                // Only transaction types 71, 73 and 75 produce a line. The sender account,
                // eight-digit date, amount and 20-character text are built the same way in all
                // three branches.
                if (bankFormat == "KAS_INB")
                {
                    if (trnstype == "71")
                    {
                        string xBr = senderBranch;
                        string xKo = senderAccount;
                        while (xKo.Length < 10)
                            xKo = "0" + xKo;
                        string accountno = xBr + xKo;
                        string date = paydate.ToString("ddMMyyyy", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                        string paysum2 = paysum.ToString("N", numberFormat);
                        while (paysum2.Length < 15)
                            paysum2 = "0" + paysum2;

                        string text = sendername + ", udg. " + docNum;
                        if (text.Length > 20)
                            text = text.Substring(0, 20);
                        else
                            while (text.Length < 20)
                                text = text + " ";

                        // The row's UsrNumber1 value follows the text field directly, followed by
                        // the transaction type itself.
                        string bankformat = recieverCountry;
                        string transtype = trnstype;
                        // The free-text reference is zero-padded on the left to 15 characters but
                        // never cut, so a longer reference widens the line.
                        string details = paytext;
                        while (details.Length < 15)
                            details = "0" + details;

                        stream.WriteLine("K020" + accountno + date + paysum2 + "N" + text + bankformat + transtype + details);
                    }
                    if (trnstype == "73")
                    {
                        string xBr = senderBranch;
                        string xKo = senderAccount;
                        while (xKo.Length < 10)
                            xKo = "0" + xKo;
                        string accountno = xBr + xKo;
                        string date = paydate.ToString("ddMMyyyy", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                        string paysum2 = paysum.ToString("N", numberFormat);
                        while (paysum2.Length < 15)
                            paysum2 = "0" + paysum2;

                        string text = sendername + ", udg. " + docNum;
                        if (text.Length > 20)
                            text = text.Substring(0, 20);
                        else
                            while (text.Length < 20)
                                text = text + " ";

                        string bankformat = recieverCountry;
                        string transtype = trnstype;
                        // Blank fields of 18, 32, 32 and 4 spaces sit between the second "N"
                        // marker and the constant "001".
                        string blankSpaces = string.Empty;
                        while (blankSpaces.Length < 18)
                            blankSpaces += " ";
                        string _reserve = string.Empty;
                        while (_reserve.Length < 32)
                            _reserve += " ";
                        string _reserve2 = string.Empty;
                        while (_reserve2.Length < 32)
                            _reserve2 += " ";

                        string _reserve3 = string.Empty;
                        while (_reserve3.Length < 4)
                            _reserve3 += " ";
                        // The reference is cut or right-padded with spaces to exactly 35
                        // characters and closes the line.
                        string _Account = string.Empty;
                        if (paytext.Length > 35)
                            _Account = paytext.Substring(0, 35);
                        else if (paytext.Length <= 35)
                        {
                            _Account = paytext;
                            while (_Account.Length < 35)
                                _Account = _Account + " ";
                        }
                        stream.WriteLine("K073" + accountno + date + paysum2 + "N" + text + bankformat + transtype + "N" + blankSpaces + _reserve + _reserve2 + _reserve3 + "001" + _Account);
                    }
                    if (trnstype == "75")
                    {
                        string xBr = senderBranch;
                        string xKo = senderAccount;
                        while (xKo.Length < 10)
                            xKo = "0" + xKo;
                        string accountno = xBr + xKo;
                        string date = paydate.ToString("ddMMyyyy", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                        string paysum2 = paysum.ToString("N", numberFormat);
                        while (paysum2.Length < 15)
                            paysum2 = "0" + paysum2;

                        string text = sendername + ", udg. " + docNum;
                        if (text.Length > 20)
                            text = text.Substring(0, 20);
                        else
                            while (text.Length < 20)
                                text = text + " ";

                        string bankformat = recieverCountry;
                        string transtype = trnstype;
                        // The reference is zero-padded on the left to 16 characters and never cut.
                        // _return stays empty, so "001" ends the line.
                        string _invoice = paytext;
                        while (_invoice.Length < 16)
                            _invoice = "0" + _invoice;
                        string _return = string.Empty;
                        stream.WriteLine("K075" + accountno + date + paysum2 + "N" + text + bankformat + transtype + _invoice + "001" + _return);
                    }
                }
                #endregion
                #region OVU
                // Foreign transfer. The fields are stored on an OvuTransferKas whose ToString
                // renders the line, so entries can be collected and merged before anything is
                // written.
                if (bankFormat == "KAS_OVU")
                {
                    OvuTransferKas windowsOvu = new OvuTransferKas();

                    windowsOvu.RecordType = "K037";
                    windowsOvu.Betalingsdato = paydate;
                    windowsOvu.Overførselstype = "001";

                    string xKo = senderAccount;
                    while (xKo.Length < 10)
                        xKo = "0" + xKo;

                    // Sender branch followed by the account zero-padded to 10 digits, built as in
                    // the domestic records.
                    windowsOvu.FraKonto = senderBranch + xKo;

                    string kreditorkontonr = recieverAccount;
                    while (kreditorkontonr.Length < 10)
                        kreditorkontonr = "0" + kreditorkontonr;

                    // The IBAN is right-padded with spaces to 35 characters; longer values are
                    // kept whole.
                    string iban = recieverIban;
                    while (iban.Length < 35)
                        iban += " ";

                    windowsOvu.ModtagerIbanKontonr = iban;
                    windowsOvu.ModtagerValutaKode = paycurrency;
                    // Picks the amount in the paying currency. If the document currency equals the
                    // local currency internValuta, TrsfrSum is used, otherwise TrsfrSumFC. For
                    // example, with internValuta "DKK" and an EUR invoice, a TrsfrSumFC of 100
                    // gives 100.
                    windowsOvu.Modtagerbeløb = (paycurrency == internValuta ? paysum : sumfc);
                    windowsOvu.Afsendervaluta = paycurrency;

                    #region Modtagerinformationer

                    // The business partner name fills the 140-character name-and-address field;
                    // the bank field below holds the SWIFT code, also padded to 140.
                    string modtagerNavnAdresse = sendername;
                    while (modtagerNavnAdresse.Length < 140)
                        modtagerNavnAdresse += " ";

                    windowsOvu.ModtagerNavnAdresse = modtagerNavnAdresse;

                    string modtagerBank = recieverSwift;
                    while (modtagerBank.Length < 140)
                        modtagerBank += " ";

                    windowsOvu.ModtagerBank = modtagerBank;

                    // Without a free-text reference, the message keeps whatever OvuTransferKas
                    // starts with. The trailing space separates references that are appended
                    // together when transfers merge.
                    if (paytext != string.Empty)
                        windowsOvu.MeddelelseTilModtager = "Ref: " + paytext + " ";

                    string Blanks10 = string.Empty;
                    while (Blanks10.Length < 210)
                        Blanks10 += " ";

                    windowsOvu.MeddelelseTilAfsenderBank = Blanks10;

                    #endregion

                    windowsOvu.Kurstype = "N";

                    string Blanks11 = string.Empty;
                    while (Blanks11.Length < 10)
                        Blanks11 += " ";

                    windowsOvu.Terminskontraktnr = Blanks11;

                    string Blanks13 = string.Empty;
                    while (Blanks13.Length < 14)
                        Blanks13 += " ";

                    windowsOvu.TerminskursAftaltkurs = Blanks13;

                    string Blanks15 = string.Empty;
                    while (Blanks15.Length < 14)
                        Blanks15 += " ";

                    windowsOvu.Omkostningskonto = Blanks15;

                    // Maps the partner field U_BOY_OMK, whose default set in Module is "Deles", to
                    // cost codes 1, 2 or 3. Any other text leaves Omkostninger unset here.
                    if (u_boy_omk == "Deles")
                        windowsOvu.Omkostninger = "1";
                    if (u_boy_omk == "Afsender betaler")
                        windowsOvu.Omkostninger = "2";
                    if (u_boy_omk == "Modtager betaler")
                        windowsOvu.Omkostninger = "3";

                    windowsOvu.Anmeldelse = " ";
                    windowsOvu.ModtagersHjemland = "  ";
                    windowsOvu.Formålskode = "    ";
                    windowsOvu.Indførsel = "      ";

                    string Blanks19 = string.Empty;
                    while (Blanks19.Length < 140)
                        Blanks19 += " ";

                    windowsOvu.Betalingsformål = Blanks19;
                    windowsOvu.CardCode = sendercode;

                    // With samletBeløb the entry is only collected; its line is written after the
                    // loop.
                    if (samletBeløb)
                    {
                        kasList.Add(windowsOvu);
                    }
                    else
                    {
                        count++;
                        stream.WriteLine(windowsOvu.ToString());
                    }
                }
                #endregion
                // Must run for every row, whatever its format; without it the loop never reaches
                // EoF.
                rsData.MoveNext();
            }
            #region Skriv OVU Samlet Beløb
            // Entries in kasList, including any the caller already put there, are written only
            // when samletBeløb is true.
            if (kasList.Count > 0)
            {
                if (samletBeløb)
                {
                    // Sorting by OvuTransferKas's own ordering puts entries whose CompareTo
                    // returns 0 next to each other. The single pass below depends on that, because
                    // it only merges neighbours.
                    kasList.Sort();
                    OvuTransferKas gammelLinje = kasList[0];
                    for (int i = 1; i < kasList.Count; i++)
                    {
                        // Equal entries fold into gammelLinje: amounts add up and reference texts
                        // concatenate. With A(100, "Ref: 1 "), A(50, "Ref: 2 ") and B(20), the
                        // pass writes A with 150 and "Ref: 1 Ref: 2 ", then B with 20.
                        if (gammelLinje.CompareTo(kasList[i]) == 0)
                        {
                            gammelLinje.Modtagerbeløb += kasList[i].Modtagerbeløb;
                            gammelLinje.MeddelelseTilModtager += kasList[i].MeddelelseTilModtager;
                        }
                        else
                        {
                            count++;
                            // The company prefix is added once per written line, only after all
                            // merging for that group has finished.
                            gammelLinje.MeddelelseTilModtager = "From: " + companyName + " " + gammelLinje.MeddelelseTilModtager;
                            stream.WriteLine(gammelLinje.ToString());
                            gammelLinje = kasList[i];
                        }
                    }
                    // The last group is never written inside the loop, so it is written here.
                    // kasList is non-empty at this point, so gammelLinje always holds an entry.
                    count++;
                    gammelLinje.MeddelelseTilModtager = "From: " + companyName + " " + gammelLinje.MeddelelseTilModtager;
                    stream.WriteLine(gammelLinje.ToString());
                }
            }
            #endregion
            // Flush and Close put the buffered lines on disk before the success message names the
            // file.
            stream.Flush();
            stream.Close();
            stream.Dispose();
            Notification.StatusbarSuccess(count + " udbetalinger skrevet til fil: " + sti + filNavn);
        }
    }
}
