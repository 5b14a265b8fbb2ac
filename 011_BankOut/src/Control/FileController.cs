/*
 * Builds and writes the bank payment file for one bank export document. It first reads the export
 * configuration (folder, file name, bank type) that the document points to. It then reads the
 * document's lines and collects the payment numbers they reference. From these it builds one query
 * over payments, invoices, vendors, payment methods and bank master data, and checks every vendor
 * in the result. If no vendor is missing data, the rewound result goes to the writer chosen by the
 * bank type code; otherwise a message box lists every gap.
 */
using System.Collections.Generic;
using BankOut.Model;
using SBO.DataAccess;
using SBO.DI;
using SBO.UI;
using BankOut.Control.Type;

namespace BankOut.Control
{
    public static class FileController
    {
        /// <summary>
        /// Eight digits with no separators: two-digit day, two-digit month, four-digit year.
        /// </summary>
        public const string FileDateFormat = "ddMMyyyy";

        public static void UdskrivTilFil(int udlæsningsDocNum, bool samletBeløb, string addonPath)
        {
            // Henter opsætningsinformation
            string strSQL = "SELECT [@BOY_BANKOUT_CONFIG].U_BOY_PATH, [@BOY_BANKOUT_CONFIG].U_BOY_TYPE, [@BOY_BANKOUT_CONFIG].U_BOY_NAVN " +
                            "FROM [@BOY_BANKOUT_CONFIG] JOIN [@BOY_BANK_UD] ON [@BOY_BANK_UD].U_BOY_CONF = [@BOY_BANKOUT_CONFIG].Code " +
                            "WHERE [@BOY_BANK_UD].DocNum = " + udlæsningsDocNum;
            IDataLayerRecord rsConfig = DataLayer.GetRecord(strSQL);
            string filPath, filNavn, typeBank;
            // The config record is closed in finally, so it is released even when a field read
            // throws.
            try
            {
                filPath = rsConfig.GetValueAsString("U_BOY_PATH");
                filNavn = rsConfig.GetValueAsString("U_BOY_NAVN");
                typeBank = rsConfig.GetValueAsString("U_BOY_TYPE");
            }
            finally
            {
                rsConfig.Close();
            }
            // Each line's U_BOY_REFB is read as the OVPM DocEntry of one outgoing payment to put
            // in the file.
            strSQL = "SELECT U_BOY_REFB FROM [@BOY_BANK_UD_LINES] " +
                     "JOIN [@BOY_BANK_UD] ON [@BOY_BANK_UD].DocEntry = [@BOY_BANK_UD_LINES].DocEntry " +
                     "WHERE [@BOY_BANK_UD].DocNum = " + udlæsningsDocNum;
            B1Recordset rsNumber = new B1Recordset(strSQL);

            // The statement deliberately ends in "WHERE"; the loop below appends one DocEntry test
            // per export line. ODSC and OCRB are LEFT JOINs, so a payment keeps its row when the
            // vendor has no matching bank records. OCRB also matches when the vendor has no
            // default branch.
            strSQL = "SELECT OCRB.Street AS RecieverBankAddress, OCRB.ZipCode AS RecieverBankZipCode, OCRB.City AS RecieverBankCity, OVPM.SysRate, OVPM.DocNum, OVPM.CardCode, OVPM.CardName, OVPM.DocDueDate, " +
                     "OVPM.DocCurr, OVPM.TrsfrRef, OVPM.TrsfrSum, OVPM.TrsfrSumFC, OCRD.Address, OCRD.ZipCode, OCRD.BankCountr, OCRD.BankCode, OCRD.DflAccount AS RecieverAccount, OCRD.DflBranch, OCRD.U_BOY_OMK, " +
                     "OCRB.IBAN, ODSC.U_BOY_BKKO, ODSC.U_BOY_BKID, OCRB.UsrNumber1, OPYM.BankCountr, OPYM.BnkDflt, OPYM.DflAccount AS SenderAccount, OPYM.Branch, OPYM.TrnsType, ODSC.BankName, ODSC.SwiftNum, OVPM.U_BOY_BAFO " +
                     "FROM OVPM " +
                     "JOIN VPM2 ON VPM2.DocNum = OVPM.DocEntry " +
                     "JOIN OPCH ON OPCH.DocEntry = VPM2.DocEntry " +
                     "JOIN OCRD ON OCRD.CardCode = OVPM.CardCode " +
                     "JOIN OPYM ON OPYM.PayMethCod = OCRD.PymCode " +
                     "LEFT JOIN ODSC ON ODSC.AbsEntry = OCRD.DflBankKey " +
                     "LEFT JOIN OCRB ON OCRD.BankCountr = OCRB.Country AND OCRD.BankCode=OCRB.BankCode AND OCRD.dflAccount = OCRB.Account AND OCRD.CardCode = OCRB.CardCode AND (OCRD.DflBranch = OCRB.Branch OR OCRD.DflBranch IS NULL) " +
                     "WHERE";

            int i = 1;
            while (!rsNumber.EoF)
            {
                int docEntry;
                // A value that is empty or not an integer leaves docEntry at 0, and that 0 goes
                // into the condition.
                int.TryParse(rsNumber.GetValueAsString("U_BOY_REFB"), out docEntry);
                strSQL += " OVPM.DocEntry = " + docEntry;
                // " OR" is added only between terms, not after the last one. With RecordCount 3
                // and i running 1 to 3, the result is "OVPM.DocEntry = a OR OVPM.DocEntry = b OR
                // OVPM.DocEntry = c".
                if (i < rsNumber.RecordCount)
                    strSQL += " OR";
                i++;
                rsNumber.MoveNext();
            }

            B1Recordset rs = new B1Recordset(strSQL);
            string fejl = string.Empty;
            // Every row is checked before anything is written, so one message can report all
            // vendors at once. A vendor with several payments is reported once per row.
            while (!rs.EoF)
            {
                string cardCode = rs.GetValueAsString("CardCode");
                List<string> mangler = ValidatorController.ValiderBpData(cardCode, true);
                if (mangler.Count > 0)
                    fejl += "Leverandør [" + cardCode + "] mangler data: " + MakeDataStringController.MakeDataString(mangler);
                rs.MoveNext();
            }
            // Validation left the cursor at the end, so the writers need the recordset rewound to
            // the first row.
            rs.MoveFirst();
            if (fejl == string.Empty)
            {
                string firmaNavn = DataLayer.GetValueAsString("SELECT CompnyName FROM OADM");
                // Each writer receives only the list for its own bank type.
                var dboObjects = new List<OvuTransferDbo>();
                var kasObjects = new List<OvuTransferKas>();
                var handObjects = new List<OvuTransferHan>();
                var sydObjects = new List<OvuTransferSyd>();
                var uniObjects = new List<OvuTransferUni>();
                // OADM -> Hoved Pengeenhed. (Hovedvalutaen for firmaet)
                string systemValutaKoden = DataLayer.GetValueAsString("SELECT MainCurncy FROM OADM");

                // A type code that matches no case writes no file and shows no message.
                switch (typeBank)
                {
                    case "KAS":
                        PortalBank.CreateFile(rs, filPath, filNavn, systemValutaKoden, samletBeløb, kasObjects, firmaNavn);
                        break;
                    case "DBO":
                        DanskeBank.CreateFile(rs, filPath, filNavn, systemValutaKoden, samletBeløb, firmaNavn, dboObjects);
                        break;
                    case "UNI":
                        Nordea.CreateFile(rs, filPath, filNavn, systemValutaKoden, samletBeløb, firmaNavn, uniObjects);
                        break;
                    case "JBD":
                        // JyskeBank receives none of main currency, total flag or company name,
                        // only addonPath in addition to the file settings.
                        JyskeBank.CreateFile(rs, filPath, filNavn, addonPath);
                        break;
                    case "HAN":
                        HandelsBanken.CreateFile(rs, filPath, filNavn, systemValutaKoden, samletBeløb, firmaNavn, handObjects);
                        break;
                    case "SYD":
                        Sydbank.CreateFile(rs, filPath, filNavn, samletBeløb, sydObjects);
                        break;
                }
            }
            else
                Notification.MessageBox("Kan ikke udskrive fil da der mangler data\r\n" + fejl);
        }
    }
}
