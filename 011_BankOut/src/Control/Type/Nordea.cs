/*
 * Writes a payment file from a recordset of outgoing payments, one line per row whose U_BOY_BAFO
 * value is UNI_KTO, UNI_INB or UNI_OVU, the UnitelEdi4 sub-format codes. Rows with any other value
 * are read and skipped. Account transfers and payment-card rows are built inline as fixed-width
 * records of padded fields. Foreign transfers are filled into an OvuTransferUni object and written
 * through its string form. After the loop the file is flushed and closed, and a status-bar message
 * reports how many payments were written.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using BankOut.Model;
using SBO;
using SBO.DI;
using SBO.UI;

namespace BankOut.Control.Type
{
    public static class Nordea
    {
        /// <summary>
        /// Reads from the recordset's current row to the end, so the caller must position it first.
        /// sti is joined to filNavn with no separator added, so it must end with one. internValuta
        /// decides which amount a foreign transfer carries, and companyName fills the sender name
        /// of account transfers.
        /// </summary>
        public static void CreateFile(B1Recordset rsData, string sti, string filNavn, string internValuta, bool samletBeløb, string companyName, System.Collections.Generic.List<OvuTransferUni> uniList)
        {
            // Passing false for append replaces any existing file; text is written in the
            // platform's default encoding.
            var sw = new StreamWriter(sti + filNavn, false, Encoding.Default);
            // Counts written payments for the progress messages and the final summary.
            int count = 0;

            while (!rsData.EoF)
            {
                // Alle felter
                int docNum = rsData.GetValueAsInteger("DocNum");
                string cardCode = rsData.GetValueAsString("CardCode");
                string cardName = rsData.GetValueAsString("CardName");
                DateTime docDueDate = rsData.GetValueAsDateTime("DocDueDate");
                string docCurr = rsData.GetValueAsString("DocCurr");
                string trsfrRef = rsData.GetValueAsString("TrsfrRef");
                double trsfrSum = rsData.GetValueAsDouble("TrsfrSum");
                double trsfrSumFC = rsData.GetValueAsDouble("TrsfrSumFC");
                string bankCountr = rsData.GetValueAsString("BankCountr");
                string recieverAccount = rsData.GetValueAsString("RecieverAccount");
                string dflBranch = rsData.GetValueAsString("DflBranch");
                string bankName = rsData.GetValueAsString("BankName");
                string swiftNum = rsData.GetValueAsString("SwiftNum");
                string usrNumber1 = rsData.GetValueAsString("UsrNumber1");
                string recieverBankAddress = rsData.GetValueAsString("RecieverBankAddress"); // Adresse
                string recieverBankZipCode = rsData.GetValueAsString("RecieverBankZipCode");
                string recieverBankCity = rsData.GetValueAsString("RecieverBankCity");
                string iBan = rsData.GetValueAsString("IBAN");
                string senderAccount = rsData.GetValueAsString("SenderAccount");
                string branch = rsData.GetValueAsString("Branch"); // Regnr
                string bankFormat = rsData.GetValueAsString("U_BOY_BAFO");
                string trnsType = rsData.GetValueAsString("TrnsType");
                string costs = rsData.GetValueAsString("U_BOY_OMK");

                // Unitel
                string recordId;
                string recordName;
                string amount;
                string currency;
                string paymentDate;
                string senderReference;
                string senderName;

                string receiverAccountNo;
                string receiverIBAN;
                string receiverReference;
                string receiverSwift;
                string receiverName;
                string receiverAddress;
                string paymentText;

                // Only account-transfer and payment-card rows post a progress message. count is
                // raised before the record is written, so the first message says 1.
                if (bankFormat == "UNI_KTO" || bankFormat == "UNI_INB") // Kontooverførsel
                {
                    count++;
                    Notification.StatusbarWarning("Udskriver betaling " + count, new object[0]);
                }


                if (bankFormat == "UNI_KTO") // Kontooverførsel
                {
                    recordId = "UBT0450000";
                    // The register number is followed by the sender account zero-filled to 10
                    // digits, then the whole is space-padded to 35. Example: branch 1234 and
                    // account 56789 give 12340000056789 plus 21 spaces.
                    recordName = (branch + senderAccount.PadLeft(10, '0')).PadRight(35, ' ');

                    // The invariant N format shows two decimals with comma group separators.
                    // Stripping both separators leaves the amount in hundredths, which is then
                    // zero-filled to 15. Example: 1234.5 becomes 1,234.50, then 123450, then
                    // 000000000123450.
                    amount = trsfrSum.ToString("N", CultureInfo.InvariantCulture).Replace(".", string.Empty).Replace(",", string.Empty).PadLeft(15, '0');

                    currency = docCurr;
                    paymentDate = docDueDate.ToString("yyyyMMdd", CultureInfo.InvariantCulture);

                    // Takes the first 20 characters of the name, ", udg. " and the document
                    // number, and pads shorter text to 20. Example: Supplier One with document 45
                    // gives Supplier One, udg. 45, which has 21 characters and is cut to Supplier
                    // One, udg. 4.
                    senderReference = (cardName + ", udg. " + docNum).Substring(0, (cardName + ", udg. " + docNum).Length > 20 ? 20 : (cardName + ", udg. " + docNum).Length).PadRight(20, ' ');
                    // Padding before Substring makes the result exactly 20 characters whether the
                    // company name is shorter or longer.
                    senderName = companyName.PadRight(20, ' ').Substring(0, 20);

                    receiverAccountNo = (dflBranch + recieverAccount.PadLeft(10, '0')).PadRight(35, ' ');
                    receiverIBAN = string.Empty.PadRight(35, ' ');
                    // PadRight only pads, so a reference longer than 35 characters is written at
                    // full length.
                    receiverReference = trsfrRef.PadRight(35, ' ');

                    // Pads to 35 and cuts anything longer, so the name is always exactly 35
                    // characters.
                    receiverName = cardName.PadRight(35, ' ').Substring(0, cardName.PadRight(35, ' ').Length > 35 ? 35 : cardName.PadRight(35, ' ').Length);

                    paymentText = ("Betaling af: " + trsfrRef).PadRight(35, ' ').Substring(0, 35);

                    receiverAddress = string.Empty;
                    string line1;
                    // The array order is the field order of the record. The literal strings sit at
                    // fixed positions between the variable fields, and the record ends with the
                    // empty receiverAddress.
                    var uLine1 = new[]
                        {
                            recordId,
                            recordName,
                            amount,
                            currency,
                            "N",
                            paymentDate,
                            senderReference,
                            receiverAccountNo,
                            "N100",
                            senderName,
                            receiverIBAN,
                            receiverReference,
                            "00001",
                            receiverName,
                            "01",
                            paymentText,
                            "00",
                            receiverAddress
                        };
                    line1 = string.Concat(uLine1);

                    sw.WriteLine(line1);
                }

                if (bankFormat == "UNI_INB") // Indbetalingskort
                {
                    recordId = "UBT0460000";

                    recordName = (branch + senderAccount.PadLeft(10, '0')).PadRight(35, ' ');

                    amount = trsfrSum.ToString("N", CultureInfo.InvariantCulture).Replace(".", string.Empty).Replace(",", string.Empty).PadLeft(15, '0');

                    currency = docCurr;

                    paymentDate = docDueDate.ToString("yyyyMMdd", CultureInfo.InvariantCulture);


                    senderReference = (cardName + ", udg. " + docNum).Substring(0, (cardName + ", udg. " + docNum).Length > 20 ? 20 : (cardName + ", udg. " + docNum).Length).PadRight(20, ' ');

                    // Prefixes 00 to usrNumber1 and right-fills with zeros to 10 characters: 12345
                    // gives 0012345000. A value longer than 8 characters is not cut.
                    receiverAccountNo = ("00" + usrNumber1).PadRight(10, '0');

                    // In this record the field after the receiver account takes the TrnsType
                    // column.
                    receiverSwift = trnsType;

                    // Kreditornavn
                    receiverName = cardName.PadRight(35, ' ').Substring(0, (cardName.PadRight(35, ' ').Length > 35 ? 35 : cardName.PadRight(35, ' ').Length));


                    // Zero-fills the reference on the left to 19 characters without cutting a
                    // longer one.
                    receiverReference = trsfrRef.PadLeft(19, '0');

                    // Starts with the same fields as the account-transfer record, then
                    // receiverSwift, the reference, the fixed values and a closing 0000. It has no
                    // sender name, IBAN or payment text.
                    var line2 = new[]
                        {
                            recordId,

                            recordName,

                            amount,
                            currency,

                            "N",
                            paymentDate,

                            senderReference,
                            receiverAccountNo,
                            receiverSwift,

                            receiverReference,
                            "00001",
                            receiverName,

                            string.Empty.PadLeft(4, '0'),
                        };

                    var line2join = string.Concat(line2);
                    sw.WriteLine(line2join);
                }

                if (bankFormat == "UNI_OVU") // Udlandsbetaling
                {
                    var transfer = new OvuTransferUni
                    {
                        System = "UBT",
                        Type = "049",
                        Art = "00",
                        AdvisType = "00"
                    };

                    // Here branch and sender account are joined without zero-filling, then padded
                    // to 35. The amount that follows uses trsfrSum when docCurr equals
                    // internValuta and trsfrSumFC otherwise. It is stripped to hundredths and
                    // zero-filled to 15, as in the other records.
                    transfer.KontoinformationBeløbsafsender = (branch + senderAccount).PadRight(35, ' ');
                    // NB: Hvis en faktura er i en fremmed valuta, skal det udenlandske beløb anføres i posten.
                    transfer.Beløb = (docCurr == internValuta ? trsfrSum.ToString("N", CultureInfo.InvariantCulture).Replace(".", string.Empty).Replace(",", string.Empty) : trsfrSumFC.ToString("N", CultureInfo.InvariantCulture).Replace(".", string.Empty).Replace(",", string.Empty)).PadLeft(15, '0');
                    transfer.Valutakode = docCurr;
                    transfer.Modværdi = "N";
                    transfer.Overførselsdato = docDueDate.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
                    transfer.Egenreference = (cardName + ", udg. " + docNum).Substring(0, (cardName + ", udg. " + docNum).Length > 20 ? 20 : (cardName + ", udg. " + docNum).Length).PadRight(20, ' ');
                    transfer.Kursreference = string.Empty.PadRight(11, ' ');
                    transfer.Kurs = "000000000000";

                    // Maps the stored cost text by exact match with the CostController.Costs
                    // strings. Any other text, including "-", leaves Omkostningskode unassigned
                    // here.
                    if (costs == "Deles")
                        transfer.Omkostningskode = "N";
                    if (costs == "Afsender betaler")
                        transfer.Omkostningskode = "A";
                    if (costs == "Modtager betaler")
                        transfer.Omkostningskode = "M";
                    transfer.Bankkode = string.Empty.PadRight(17, ' ');
                    transfer.KontoinformationBeløbsmodtager = iBan.PadRight(35, ' ');
                    string ModtagerBank1 = bankName.PadRight(35, ' ');
                    string ModtagerBank2 = recieverBankAddress.PadRight(35, ' ');
                    string ModtagerBank3 = (bankCountr + " " + recieverBankZipCode).PadRight(35, ' ');
                    string ModtagerBank4 = recieverBankCity.PadRight(35, ' ');
                    // Joins four blocks of 35 characters: bank name, address, country plus
                    // postcode, and city. With inputs of at most 35 characters the field is 140
                    // characters long.
                    transfer.Modtagerbank = (ModtagerBank1 + ModtagerBank2 + ModtagerBank3 + ModtagerBank4);
                    transfer.SwiftAdresse = swiftNum.PadRight(11, ' ');
                    transfer.Landekode = bankCountr;
                    transfer.Filler = string.Empty.PadRight(153, ' ');

                    transfer.ModtagernavnAntal = "01";
                    // Exactly 35 characters, as in the other records.
                    transfer.Modtagernavn = cardName.PadRight(35, ' ').Substring(0, cardName.PadRight(35, ' ').Length > 35 ? 35 : cardName.PadRight(35, ' ').Length);
                    transfer.ModtagerMeddelelseAntal = "01";
                    transfer.ModtagerMeddelelse = ("Payment af: " + trsfrRef).PadRight(35, ' ');
                    transfer.AlternativAfsenderAntalLinier = "00";
                    transfer.AlternativAfsender = string.Empty;
                    transfer.MeddelelseTilNordea = string.Empty.PadRight(40, ' ');

                    // CardCode is carried on the object alongside the file fields.
                    transfer.CardCode = cardCode;
                    // Foreign transfers are counted but post no progress message.
                    count++;
                    // WriteLine(object) writes the object's ToString result, so OvuTransferUni
                    // decides the layout of this line.
                    sw.WriteLine(transfer);
                }

                // Advances for every row, including skipped ones; without it EoF never becomes
                // true and the loop never ends.
                rsData.MoveNext();
            }

            // Flushes the buffered lines before closing, so the file holds every record by the
            // time the summary message is shown.
            sw.Flush();
            sw.Close();
            sw.Dispose();
            Notification.StatusbarSuccess(count + " udbetalinger skrevet til fil: " + sti + filNavn, new object[0]);
        }
    }
}
