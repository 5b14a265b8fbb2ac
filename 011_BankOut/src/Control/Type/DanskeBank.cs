/*
 * Turns a recordset of outgoing payments into a comma-separated transfer file for Danske Bank, one
 * quoted line per payment. CreateFile walks the recordset once and picks a line layout from each
 * row's U_BOY_BAFO value. Depending on samletBeløb, a foreign transfer is either written at once
 * or collected as an OvuTransferDbo in the caller's list. After the loop the collected objects are
 * sorted by CardCode and date, merged per group and written. A running count is shown in the
 * status bar at the end.
 */
using System;
using System.Collections.Generic;
using System.Text;
using SBO.Businesslogic;
using SBO.UI;
using SBO.DataAccess;
using BankOut.Model;

namespace BankOut.Control.Type
{
    public static class DanskeBank
    {
        /// <summary>
        /// sti and filNavn are joined as they are, so sti must already end with a path separator.
        /// rsData must expose every column read below. internValuta decides which amount column the
        /// foreign transfers use, and companyName feeds their "From:" message.
        /// </summary>
        public static void CreateFile(SBO.DI.B1Recordset rsData, string sti, string filNavn, string internValuta, bool samletBeløb, string companyName, List<OvuTransferDbo> dboList )
        {

            // The writer overwrites any existing file (append is false) and uses Encoding.Default.
            // The bytes written for letters such as æ, ø and å therefore depend on the platform's
            // default encoding.
            System.IO.StreamWriter sw = new System.IO.StreamWriter(sti + filNavn, false, System.Text.Encoding.Default);
            // cnt is the number reported at the end. It grows for each DBO_KTO or DBO_INB row and
            // for each transfer line written in the DBO_OVU and DBO_OVUDE paths.
            int cnt = 0;

            // MoveNext at the bottom of the body is the only advance, so each row is read once and
            // the recordset is left at EoF.
            while (!rsData.EoF)
            {
                var docNum = rsData.GetValueAsInteger("DocNum");
                var cardCode = rsData.GetValueAsString("CardCode");
                var cardName = rsData.GetValueAsString("CardName");
                var dueDate = rsData.GetValueAsDateTime("DocDueDate");
                var docCurr = rsData.GetValueAsString("DocCurr");
                var trsRef = rsData.GetValueAsString("TrsfrRef");
                var trsSum = rsData.GetValueAsDouble("TrsfrSum");
                var trsSumFC = rsData.GetValueAsDouble("TrsfrSumFC");
                var recAccount = rsData.GetValueAsString("RecieverAccount");
                var senderBranch = rsData.GetValueAsString("DflBranch");
                var recSWIFT = rsData.GetValueAsString("SwiftNum");
                var ibkNumber = rsData.GetValueAsString("UsrNumber1");
                var iban = rsData.GetValueAsString("IBAN");
                var senderAccount = rsData.GetValueAsString("SenderAccount");
                var branch = rsData.GetValueAsString("Branch");
                // U_BOY_BAFO selects the layout. A row matching none of the four tested codes, or
                // a DBO_INB row with another TrnsType, writes nothing.
                var bafo = rsData.GetValueAsString("U_BOY_BAFO");
                var trnsType = rsData.GetValueAsString("TrnsType");
                var omkostning = rsData.GetValueAsString("U_BOY_OMK");
                var bankkode = rsData.GetValueAsString("U_BOY_BKKO");
                var bankid = rsData.GetValueAsString("U_BOY_BKID");

                // This progress counter runs before the TrnsType test below, so DBO_INB rows that
                // are not type 71 are counted too.
                if (bafo == "DBO_KTO" || bafo == "DBO_INB")
                {
                    cnt++;
                    Notification.StatusbarWarning("Udskriver betaling " + cnt);
                }

                // Domestic account transfer. It writes one CMBO line in which sender and receiver
                // are each a branch followed by a ten-digit account number.
                if (bafo == "DBO_KTO")
                {
                    var bfra = branch;
                    var kfra = senderAccount;
                    // Left-pads the account with zeros to ten characters, e.g. "12345" becomes
                    // "0000012345". Longer numbers stay unchanged.
                    while (kfra.Length < 10)
                        kfra = '0' + kfra;

                    var e1 = "\"" + bfra + kfra + "\"";
                    var bto = senderBranch;
                    var kto = recAccount;
                    while (kto.Length < 10)
                        kto = '0' + kto;

                    var e2 = "\"" + bto + kto + "\"";
                    // Invariant "N" gives two decimals with comma grouping, e.g. 1234.5 becomes
                    // "1,234.50". Removing the commas and turning the point into a comma then
                    // yields "1234,50".
                    var e3 = "\"" + trsSum.ToString("N", System.Globalization.CultureInfo.InvariantCulture).Replace(",", "").Replace(".", ",") + "\"";
                    // Due date is written as two-digit day, two-digit month and four-digit year
                    // with no separators.
                    var e6 = "\"" + dueDate.ToString("ddMMyyyy", System.Globalization.CultureInfo.InvariantCulture) + "\"";
                    var e9 = "\"" + docCurr + "\"";
                    // The text is cut to 20 characters, which can drop part of the document
                    // number. For example, "ABCDEFGHIJKL" with DocNum 500 gives 22 characters and
                    // keeps only "ABCDEFGHIJKL, udg. 5".
                    var a = cardName + ", udg. " + docNum;
                    if (a.Length > 20)
                        a = a.Substring(0, 20);

                    var e12 = "\"" + a + "\"";
                    var e15 = "\"" + a + "\"";
                    // The two length tests together cover every length: k is the whole reference,
                    // or its first 20 characters when it is longer.
                    var k = string.Empty;
                    if (trsRef.Length > 20)
                        k = trsRef.Substring(0, 20);

                    if (trsRef.Length <= 20)
                        k = trsRef;

                    var e16 = "\"" + k + "\"";
                    // Fields sit at fixed comma positions. The empty quoted fields keep e12, e15
                    // and e16 in their columns, and "M" is a constant field.
                    var sw1 = "\"CMBO\"," + e1 + "," + e2 + "," + e3 + "," + e6 + "," + e9 + ",\"\",\"M\",\"\",\"\",\"\",\"\",\"\",\"\",\"\"," + e12 + ",\"\",\"\",\"\"," + e15 + ",\"\"," + e16;
                    sw.WriteLine(sw1);
                }

                //Kun DKK
                if (bafo == "DBO_INB" && trnsType == "71")
                {
                    var bfra = branch;
                    var kfra = senderAccount;
                    while (kfra.Length < 10)
                        kfra = '0' + kfra;

                    var e1 = "\"" + bfra + kfra + "\"";
                    // The receiver is "IK" followed by the UsrNumber1 value, instead of a branch
                    // and account.
                    var e2 = "\"IK" + ibkNumber + "\"";
                    var e3 = "\"" + trsSum.ToString("N", System.Globalization.CultureInfo.InvariantCulture).Replace(",", "").Replace(".", ",") + "\"";
                    var e6 = "\"" + dueDate.ToString("ddMMyyyy", System.Globalization.CultureInfo.InvariantCulture) + "\"";
                    var e9 = "\"" + docCurr + "\"";
                    var a = cardName + ", udg. " + docNum;
                    if (a.Length > 20)
                        a = a.Substring(0, 20);

                    var e12 = "\"" + a + "\"";
                    var e18 = string.Format("\"{0}\"", trnsType);
                    // Zero-fills the reference on the left to 15 characters, e.g. "4711" becomes
                    // "000000000004711". Longer references are kept whole, not cut. e18 is always
                    // "71" here because of the branch test.
                    var e21 = trsRef.PadLeft(15, '0');
                    var e22 = string.Format("\"{0}\"", e21);

                    // This layout has no e15 or e16; the transaction type and the padded reference
                    // fill the last two fields instead.
                    var sw1 = "\"CMBO\"," + e1 + "," + e2 + "," + e3 + "," + e6 + "," + e9 + ",\"\",\"\",\"\",\"\",\"\",\"\",\"\",\"\",\"\",\"\",\"\",\"\",\"\"," + e12 + ",\"\",\"\"," + e18 + "," + e22;
                    sw.WriteLine(sw1);
                }

                // Foreign transfer (CMUO). The fields go into an OvuTransferDbo whose ToString
                // renders the full quoted line. Properties not set here keep the empty strings
                // from its constructor.
                if (bafo == "DBO_OVU")
                {
                    var dboOvu = new OvuTransferDbo();

                    dboOvu.Punkt = "CMUO";
                    var bfra = branch;
                    var kfra = senderAccount;
                    while (kfra.Length < 10)
                        kfra = '0' + kfra;
                    dboOvu.Fra = bfra + kfra;
                    dboOvu.Til = iban;
                    dboOvu.ValutaKode = docCurr;
                    // TrsfrSum is used when DocCurr equals internValuta, otherwise TrsfrSumFC. For
                    // example, internValuta "DKK" with DocCurr "EUR" takes TrsfrSumFC.
                    dboOvu.Beløb = docCurr == internValuta ? trsSum : trsSumFC;
                    //Tom (6)
                    dboOvu.AnvendesIkke6 = string.Empty;
                    dboOvu.Dato = dueDate;
                    dboOvu.Overførelsestype = "1";
                    //Modtagers navn og addresse (17-23)
                    dboOvu.NavnOgAdresse9 = cardName;
                    dboOvu.NavnOgAdresse10 = string.Empty;
                    dboOvu.NavnOgAdresse11 = string.Empty;
                    dboOvu.NavnOgAdresse12 = string.Empty;
                    dboOvu.NavnOgAdressePåModtagersBank13 = string.Empty;
                    dboOvu.NavnOgAdressePåModtagersBank14 = string.Empty;
                    dboOvu.NavnOgAdressePåModtagersBank15 = string.Empty;
                    dboOvu.NavnOgAdressePåModtagersBank16 = string.Empty;

                    // Cost texts map to codes 1 to 3. Any other U_BOY_OMK value leaves
                    // OmkostningerOverførsel empty.
                    if (omkostning == "Deles")
                        dboOvu.OmkostningerOverførsel = "1";

                    if (omkostning == "Afsender betaler")
                        dboOvu.OmkostningerOverførsel = "2";

                    if (omkostning == "Modtager betaler")
                        dboOvu.OmkostningerOverførsel = "3";

                    dboOvu.MeddelelseTilModtager18 = "From: " + companyName;
                    // The trailing space keeps references apart when the merge below appends them,
                    // e.g. "Ref: A1 Ref: B2 ". ToString later pads or cuts this message to 35
                    // characters.
                    if (trsRef != string.Empty)
                        dboOvu.MeddelelseTilModtager19 = "Ref: " + trsRef + " ";
                    else
                        dboOvu.MeddelelseTilModtager19 = string.Empty;
                    dboOvu.MeddelelseTilModtager20 = string.Empty;
                    dboOvu.MeddelelseTilModtager21 = string.Empty;
                    dboOvu.MeddelelseTilDanskeBank22 = string.Empty;
                    dboOvu.MeddelelseTilDanskeBank23 = string.Empty;
                    dboOvu.MeddelelseTilDanskeBank24 = string.Empty;
                    dboOvu.AnvendesIkke25 = string.Empty;
                    dboOvu.AnvendesIkke26 = string.Empty;
                    dboOvu.TerminskontrakNummer = string.Empty;
                    dboOvu.AftalekursNummer = string.Empty;
                    dboOvu.AnvendesIkke29 = string.Empty;
                    dboOvu.ModtagerLand = string.Empty;
                    dboOvu.AnvendesIkke31 = string.Empty;
                    dboOvu.AnvendesIkke32 = string.Empty;
                    dboOvu.AnvendesIkke33 = string.Empty;
                    dboOvu.AnvendesIkke34 = string.Empty;
                    dboOvu.AnvendesIkke35 = string.Empty;
                    dboOvu.AnvendesIkke36 = string.Empty;
                    dboOvu.AnvendesIkke37 = string.Empty;
                    dboOvu.AnvendesIkke38 = string.Empty;

                    var afd = cardName + ", udg. " + docNum;
                    if (afd.Length > 20)
                        afd = afd.Substring(0, 20);

                    dboOvu.AfsendersReference = afd;
                    dboOvu.AnvendesIkke40 = string.Empty;
                    dboOvu.AnvendesIkke41 = string.Empty;
                    dboOvu.CheckCrosses = string.Empty;
                    dboOvu.CheckSendesTil = string.Empty;
                    dboOvu.AnvendesIkke44 = string.Empty;
                    dboOvu.AnvendesIkke45 = string.Empty;
                    dboOvu.Kurstype = "2";
                    dboOvu.Afdeling = string.Empty;
                    dboOvu.OmkostningerCheck = string.Empty;
                    dboOvu.AnvendesIkke49 = string.Empty;
                    dboOvu.AnvendesIkke50 = string.Empty;
                    dboOvu.Swift = recSWIFT;
                    dboOvu.Bankkode = bankkode;
                    // A bank ID of "0" is skipped, leaving the constructor's empty string in the
                    // output.
                    if (bankid != "0")
                        dboOvu.Bankid = bankid;
                    dboOvu.AnvendesIkke54 = string.Empty;
                    dboOvu.AnvendesIkke55 = string.Empty;
                    dboOvu.AnvendesIkke56 = string.Empty;
                    // CardCode is not written to the line; it serves only as the first sort and
                    // merge key in OvuTransferDbo.CompareTo.
                    dboOvu.CardCode = cardCode;

                    // With samletBeløb the transfer is only collected here. It is written after
                    // the loop, summed with others that have the same CardCode and date.
                    if (samletBeløb)
                        dboList.Add(dboOvu);

                    else
                    {
                        cnt++;
                        sw.WriteLine(dboOvu);
                    }
                }

                //DKK og udland
                if (bafo == "DBO_OVUDE")
                {
                    var dboOvu = new OvuTransferDbo();

                    // Field mapping matches the DBO_OVU branch except for the record type. Because
                    // CompareTo ignores Punkt, CMUO and CMUODE entries with the same CardCode and
                    // date merge together and keep the first entry's type.
                    dboOvu.Punkt = "CMUODE";
                    var bfra = branch;
                    var kfra = senderAccount;
                    while (kfra.Length < 10)
                        kfra = '0' + kfra;
                    dboOvu.Fra = bfra + kfra;
                    dboOvu.Til = iban;
                    dboOvu.ValutaKode = docCurr;
                    dboOvu.Beløb = docCurr == internValuta ? trsSum : trsSumFC;
                    //Tom (6)
                    dboOvu.AnvendesIkke6 = string.Empty;
                    dboOvu.Dato = dueDate;
                    dboOvu.Overførelsestype = "1";
                    //Modtagers navn og addresse (17-23)
                    dboOvu.NavnOgAdresse9 = cardName;
                    dboOvu.NavnOgAdresse10 = string.Empty;
                    dboOvu.NavnOgAdresse11 = string.Empty;
                    dboOvu.NavnOgAdresse12 = string.Empty;
                    dboOvu.NavnOgAdressePåModtagersBank13 = string.Empty;
                    dboOvu.NavnOgAdressePåModtagersBank14 = string.Empty;
                    dboOvu.NavnOgAdressePåModtagersBank15 = string.Empty;
                    dboOvu.NavnOgAdressePåModtagersBank16 = string.Empty;

                    if (omkostning == "Deles")
                        dboOvu.OmkostningerOverførsel = "1";

                    if (omkostning == "Afsender betaler")
                        dboOvu.OmkostningerOverførsel = "2";

                    if (omkostning == "Modtager betaler")
                        dboOvu.OmkostningerOverførsel = "3";

                    dboOvu.MeddelelseTilModtager18 = "From: " + companyName;
                    if (trsRef != string.Empty)
                        dboOvu.MeddelelseTilModtager19 = "Ref: " + trsRef + " ";
                    else
                        dboOvu.MeddelelseTilModtager19 = string.Empty;
                    dboOvu.MeddelelseTilModtager20 = string.Empty;
                    dboOvu.MeddelelseTilModtager21 = string.Empty;
                    dboOvu.MeddelelseTilDanskeBank22 = string.Empty;
                    dboOvu.MeddelelseTilDanskeBank23 = string.Empty;
                    dboOvu.MeddelelseTilDanskeBank24 = string.Empty;
                    dboOvu.AnvendesIkke25 = string.Empty;
                    dboOvu.AnvendesIkke26 = string.Empty;
                    dboOvu.TerminskontrakNummer = string.Empty;
                    dboOvu.AftalekursNummer = string.Empty;
                    dboOvu.AnvendesIkke29 = string.Empty;
                    dboOvu.ModtagerLand = string.Empty;
                    dboOvu.AnvendesIkke31 = string.Empty;
                    dboOvu.AnvendesIkke32 = string.Empty;
                    dboOvu.AnvendesIkke33 = string.Empty;
                    dboOvu.AnvendesIkke34 = string.Empty;
                    dboOvu.AnvendesIkke35 = string.Empty;
                    dboOvu.AnvendesIkke36 = string.Empty;
                    dboOvu.AnvendesIkke37 = string.Empty;
                    dboOvu.AnvendesIkke38 = string.Empty;

                    var afd = cardName + ", udg. " + docNum;
                    if (afd.Length > 20)
                        afd = afd.Substring(0, 20);

                    dboOvu.AfsendersReference = afd;
                    dboOvu.AnvendesIkke40 = string.Empty;
                    dboOvu.AnvendesIkke41 = string.Empty;
                    dboOvu.CheckCrosses = string.Empty;
                    dboOvu.CheckSendesTil = string.Empty;
                    dboOvu.AnvendesIkke44 = string.Empty;
                    dboOvu.AnvendesIkke45 = string.Empty;
                    dboOvu.Kurstype = "2";
                    dboOvu.Afdeling = string.Empty;
                    dboOvu.OmkostningerCheck = string.Empty;
                    dboOvu.AnvendesIkke49 = string.Empty;
                    dboOvu.AnvendesIkke50 = string.Empty;
                    dboOvu.Swift = recSWIFT;
                    dboOvu.Bankkode = bankkode;
                    if (bankid != "0")
                        dboOvu.Bankid = bankid;
                    dboOvu.AnvendesIkke54 = string.Empty;
                    dboOvu.AnvendesIkke55 = string.Empty;
                    dboOvu.AnvendesIkke56 = string.Empty;
                    dboOvu.CardCode = cardCode;

                    if (samletBeløb)
                        dboList.Add(dboOvu);
                    else
                    {
                        cnt++;
                        sw.WriteLine(dboOvu);
                    }
                }

                // MoveNext must stay the last step of the body, because every branch above reads
                // the current row.
                rsData.MoveNext();

            }
            // dboList is the caller's list, so anything already in it before the call is also
            // sorted, merged and written. This method adds to it only when samletBeløb is true.
            if (dboList.Count > 0)
            {
                if (samletBeløb)
                {
                    // Sort uses OvuTransferDbo.CompareTo (CardCode, then Dato). This makes equal
                    // keys adjacent so a single pass can merge them.
                    dboList.Sort();
                    
                    // dboOvu accumulates in place, so the first object of each group in the list
                    // is changed: later amounts and reference texts are added to it.
                    var dboOvu = dboList[0];
                    for (var i = 1; i < dboList.Count; i++)
                    {
                        // Trace with entries A/day1 100, A/day1 50 and B/day1 20. The first two
                        // merge into one A line of 150 carrying both references, and that line is
                        // written when the key changes to B.
                        if (dboOvu.CompareTo(dboList[i]) == 0)
                        {
                            dboOvu.Beløb += dboList[i].Beløb;
                            dboOvu.MeddelelseTilModtager19 += dboList[i].MeddelelseTilModtager19;
                        }
                        else
                        {
                            cnt++;
                            sw.WriteLine(dboOvu);
                            dboOvu = dboList[i];
                        }
                    }
                    // The last group is never written inside the loop, so it is written here. A
                    // one-item list passes only through this line.
                    cnt++;
                    sw.WriteLine(dboOvu);
                }
            }
            // The file is complete only after the writer is flushed and closed, which happens
            // before the status message is shown.
            sw.Flush();
            sw.Close();
            sw.Dispose();
            // The message shows cnt and the full path built from sti and filNavn.
            Notification.StatusbarSuccess(cnt + " udbetalinger skrevet til fil: " + sti + filNavn);
        }
    }
}
