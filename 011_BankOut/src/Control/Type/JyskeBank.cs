using System;
using System.IO;
using System.Reflection; // ekstra nødvendig til flytning af den påkrævede .def fil
using SBO.UI;
using SBO.DI;
using System.Linq;
using System.Globalization;
using System.Text;

namespace BankOut.Control.Type
{
    public static class JyskeBank
    {
        /// <summary>
        /// Funktion der skriver en ny fil til den angivne sti
        /// </summary>
        /// <param name="rsData">record med betalingsdata</param>
        /// <param name="sti">sti til hvor filer skal skrives til</param>
        /// <param name="filNavn">den fælles del af filnavne for begge filers navn</param>
        /// <param name="addonPath">sti til addonens driftsmappe</param>
        public static void CreateFile(B1Recordset rsData, string sti, string filNavn, string addonPath)
        {
            // definer de fælles paths til de to par husbank filer
            var pathKTO_dat = string.Concat(sti, filNavn, "_KTO.dat");
            var pathKTO_def = string.Concat(sti, filNavn, "_KTO.def");
            var pathINB_dat = string.Concat(sti, filNavn, "_INB.dat");
            var pathINB_def = string.Concat(sti, filNavn, "_INB.def");

            // Move the .def files in place. Det er nødvendigt at have .def filerne i mappen, da de definerer de indre keys, der bl.a. placerer spacing korrekt. Umuligt at angive via programmel.
            MoveEmbeddedFile("JBD_KTO_DEF.def", pathKTO_def, addonPath);
            MoveEmbeddedFile("JBD_INB_DEF.def", pathINB_def, addonPath);

            // definer modul scope vars, til sidst brugt i meddelelsen til brugeren 
            Int32 cpmInb = 0;

            // definer fælles streamwriter variable
            StreamWriter swKTO = null;
            StreamWriter swINB = null;
            // fælles bool's til angivelse af om filstreamen er oprettet
            Boolean hKTO = false;
            Boolean hINB = false;

            // foreach betalingsrecord   
            while (!rsData.EoF)
            {
                String CardName = rsData.GetValueAsString("CardName");                                   // Modtager
                DateTime DocDueDate = rsData.GetValueAsDateTime("DocDueDate");                           // Forfald
                String TrsfrRef = rsData.GetValueAsString("TrsfrRef");                                   // Meddelelse
                double TrsfrSum = rsData.GetValueAsDouble("TrsfrSum");                                   // Beløb
                String RecieverAccount = rsData.GetValueAsString("RecieverAccount");                     // Modtagers kontonr.
                String DflBranch = rsData.GetValueAsString("DflBranch");                                 // Modtagers registreringsnr.
                String UsrNumber1 = rsData.GetValueAsString("UsrNumber1");                               // CPR nr. på den der modtager lønudbetalingen
                String SenderAccount = rsData.GetValueAsString("SenderAccount");                         // Afsenders kontonr.
                String Branch = rsData.GetValueAsString("Branch");                                       // Afsenders registreringsnr.
                String BAFO = rsData.GetValueAsString("U_BOY_BAFO");                                     // Betalingsformat
                String TrnsType = rsData.GetValueAsString("TrnsType");                                   // Transaktionstype som findes i brugerfelt

                // The counter only covers rows in the two known formats. Rows in any other format
                // are skipped without notice and are not counted.
                if (BAFO == "JBD_KTO" || BAFO == "JBD_INB")
                {
                    cpmInb += 1;
                    Notification.StatusbarWarning($"Udskriver betaling {cpmInb}");
                }

                //*****************************************************
                // Write the row to the _KTO.dat file
                //*****************************************************
                if (BAFO == "JBD_KTO")
                {
                    // The writer is opened on the first matching row and overwrites any earlier
                    // file, so a format with no rows leaves its .dat file untouched.
                    if (!hKTO)
                    {  // filen er ikke oprettet endnu, så opret den
                        swKTO = new StreamWriter(pathKTO_dat, false, Encoding.Default); // disponeres efter løkken
                        hKTO = true;
                    }

                    String colCardName = CardName;
                    // The receiver name field is always exactly 35 characters, padded with spaces
                    // or cut.
                    if (colCardName.Length < 35)
                        while (colCardName.Length < 35)
                            colCardName = colCardName + " "; //Fuld Bredde   
                    else
                        colCardName = colCardName.Substring(0, 35); // Cut til 35 tegn

                    String colBankCode = DflBranch + RecieverAccount;
                    // Registration number plus account is padded to at least 14 characters but
                    // never cut, so longer values make every later column shift.
                    while (colBankCode.Length < 14)
                        colBankCode = colBankCode + " ";

                    // "N" with invariant culture gives grouping commas and two decimals, so
                    // stripping both leaves the amount in øre, e.g. 1234.5 becomes "1,234.50" and
                    // then "123450". A negative amount keeps its minus sign.
                    var colPayment = TrsfrSum.ToString("N", CultureInfo.InvariantCulture).Replace(".", string.Empty).Replace(",", string.Empty);
                    while (colPayment.Length < 15) colPayment = " " + colPayment;

                    // The sender column has no padding, so its width depends on the data.
                    var colCpm = Branch + SenderAccount;

                    var colRef = TrsfrRef;
                    // The reference is padded to 35 characters but not cut, so a longer reference
                    // pushes the date to the right.
                    while (colRef.Length < 35)
                        colRef = colRef + " ";

                    // The date is written as dd.MM.yyyy, for example 05.03.2024, and culture does
                    // not change it.
                    var colDate = DocDueDate.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture);

                    String writeKTO = colCardName + colBankCode + colPayment + colCpm + colRef + colDate;
                    swKTO.WriteLine(writeKTO);
                }

                //*****************************************************
                // Write the row to the _INB.dat file
                //*****************************************************
                if (BAFO == "JBD_INB")
                {
                    if (!hINB)
                    {  // filen er ikke oprettet endnu, så opret den
                        swINB = new StreamWriter(pathINB_dat, false, Encoding.Default); // disponeres efter løkken
                        hINB = true;
                    }

                    var colTyp = TrnsType;

                    var colCardNumber = UsrNumber1;

                    // Leading zeros pad the reference to 15 characters.
                    var colRef = TrsfrRef.PadLeft(15, '0');

                    var colBank = Branch + SenderAccount;

                    var colPayment = TrsfrSum.ToString("N", CultureInfo.InvariantCulture).Replace(".", string.Empty).Replace(",", string.Empty);
                    while (colPayment.Length < 15) colPayment = " " + colPayment;

                    var colDate = DocDueDate.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture);

                    var writeINB = colTyp + colCardNumber + colRef + colBank + colPayment + colDate;
                    swINB.WriteLine(writeINB);
                }

                rsData.MoveNext();
            }

            //******************************************
            // Luk filerne
            //******************************************
            if (swKTO != null) { swKTO.Flush(); swKTO.Close(); swKTO.Dispose(); }
            if (swINB != null) { swINB.Flush(); swINB.Close(); swINB.Dispose(); }
            // Meld til brugeren
            Notification.StatusbarSuccess($"{cpmInb} udbetalinger skrevet til mappe: {sti}");
        } // CreateFile slut

        /// <summary>
        /// Embed en .def fil til harddisken. Filen oprettes som et temp. <br />
        /// Herefter flyttes filen til målmappen. <br />
        /// Almindelig .Net kode. Ikke SAP programmering.
        /// </summary>
        /// <param name="filename">Filens navn i dll'en, med endelse, uden sti.</param>
        /// <param name="targetPath">Sti til målfilen</param>
        /// <param name="addonPath">Sti til tempmappen, som er addonnens driftsmappe</param>
        private static void MoveEmbeddedFile(String filename, String targetPath, String addonPath)
        {
            try
            {
                // resource names i cs skal angives som namespace + filnavn
                Assembly assembly = Assembly.GetExecutingAssembly(); // mængden af metadata om vores løsning
                String tempPath = String.Format(@"{0}\{1}.tmp", addonPath, filename);

                System.IO.Stream stream = assembly.GetManifestResourceStream($"BankOut.{filename}"); // read stream fra den indlejrede resource
                // An old temp file from an earlier run is removed first, and File.Create then
                // writes a fresh one.
                if (File.Exists(tempPath)) { File.Delete(tempPath); } // slet evt. temp-filer og opret den nye nedenfor

                FileStream fileStream = File.Create(tempPath); // dan file stream, målet er her den .tmp i addonens driftsmappe
                // If no resource carries the name BankOut.<filename>, the temp file stays empty
                // and is still moved into place as an empty .def file.
                if (stream != null)
                {
                    // The whole resource is read into one buffer sized by the stream length, so
                    // the int cast limits it to resources under 2 GB.
                    var contents = new byte[stream.Length]; // dan denne intrim collection til transfer af stream
                    stream.Read(contents, 0, (Int32)stream.Length); // læs al teksten (i pakken) ind i intrim collection
                    fileStream.Write(contents, 0, (Int32)stream.Length); // skriv intrim collection ind i filestream i mappen
                }
                fileStream.Close(); // luk filen

                //*************************************
                // Move den oprettede fil til målmappen 
                //*************************************
                if (File.Exists(targetPath)) { File.Delete(targetPath); } // slet filen først, der tages IKKE backup af denne
                File.Move(tempPath, targetPath); // flyt den nye fil op i den ønskede målmappe
            }
            catch (Exception exception)
            {
                // Any failure here is rethrown with the resource name, so CreateFile stops before
                // any .dat file is opened.
                throw new Exception("Fejl under flytning af embedded resource " + filename + ": " + exception);
            }
        }
    }
}
