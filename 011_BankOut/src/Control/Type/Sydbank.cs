/*
 * Writes a bank payment export file from a recordset of outgoing payments: a header record, one or
 * more detail records per payment, and a trailer with the record count and total. Each row is
 * routed on its profile value to one of three builders. Two of them write a quoted,
 * comma-separated, fixed-width line at once. The third builds an OvuTransferSyd plus a second
 * record and either writes both immediately or, in merge mode, queues them in the caller's list to
 * be sorted, merged and written after all rows are read. The counter and total kept across the
 * loop feed the trailer, so the trailer is written last.
 */
using BankOut.Model;
using SBO.DI;
using SBO.UI;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace BankOut.Control.Type
{
    /// <summary>
    /// Holds no fields; every value of a run lives in locals of CreateFile and is passed to the two
    /// private helpers.
    /// </summary>
    public static class Sydbank
    {
        /// <summary>
        /// Reads rsData from its current position to the end. The path is sti and filNavn joined
        /// with no separator, so sti must end with one. samletBeløb turns on merging for the third
        /// kind. sydList receives those transfers and is the list that is later merged and written,
        /// so any items it already holds take part too. Rows whose profile matches none of the
        /// three values are read and skipped.
        /// </summary>
        public static void CreateFile(B1Recordset rsData, string sti, string filNavn, bool samletBeløb, List<OvuTransferSyd> sydList)
        {
            // append false overwrites an existing file; Encoding.Default is the platform default
            // encoding and decides how non-ASCII letters in names and texts are stored.
            StreamWriter writerSyd = new StreamWriter(sti + filNavn, false, Encoding.Default);
            // The header must be the first line, so it is written before any row is read.
            CreateFileStart(writerSyd);

            // Counts payment records for the trailer: one per row of the first two kinds, one per
            // transfer of the third kind written directly, and in merge mode one per merged group
            // rather than per row.
            int Counter = 0;
            // Adds TrsfrSum for the first two kinds and TrsfrSumFC for the third. Merging does not
            // touch it, and because a merged amount is the sum of the same values, the trailer
            // total matches.
            double TotalBeloeb = 0;
            // Each pass handles one row; MoveNext at the end of the body must run on every path,
            // or the loop never reaches EoF.
            while (!rsData.EoF)
            {
                int DocNum = rsData.GetValueAsInteger("DocNum");
                string CardCode = rsData.GetValueAsString("CardCode");
                string CardName = rsData.GetValueAsString("CardName");
                DateTime DocDueDate = rsData.GetValueAsDateTime("DocDueDate");
                string DocCurr = rsData.GetValueAsString("DocCurr");
                string TrsfrRef = rsData.GetValueAsString("TrsfrRef");
                double TrsfrSum = rsData.GetValueAsDouble("TrsfrSum");
                double TrsfrSumFC = rsData.GetValueAsDouble("TrsfrSumFC");
                string BankCountr = rsData.GetValueAsString("BankCountr");
                string RecieverAccount = rsData.GetValueAsString("RecieverAccount");
                // DflBranch feeds the first kind's quoted Vaerdidato field and, when IBAN is
                // empty, the front of the receiving account in the third kind's second record.
                string DfltBranch = rsData.GetValueAsString("DflBranch");
                string BankName = rsData.GetValueAsString("BankName");
                string SwiftNum = rsData.GetValueAsString("SwiftNum");
                string UsrNumber1 = rsData.GetValueAsString("UsrNumber1");
                string IBAN = rsData.GetValueAsString("IBAN");
                string SenderAccount = rsData.GetValueAsString("SenderAccount");
                string SenderBranch = rsData.GetValueAsString("Branch");
                // Profil selects the record layout below; the three branches test distinct values,
                // so at most one of them runs per row.
                string Profil = rsData.GetValueAsString("U_BOY_BAFO");
                string TrnsType = rsData.GetValueAsString("TrnsType");
                string OmkostningDeles = rsData.GetValueAsString("U_BOY_OMK");
                string BankKonto = rsData.GetValueAsString("U_BOY_BKKO");
                int BankKontoId = rsData.GetValueAsInteger("U_BOY_BKID");
                string BpAddress = rsData.GetValueAsString("Address");
                string BpZipCode = rsData.GetValueAsString("ZipCode");
                string RecieverBankAddress = rsData.GetValueAsString("RecieverBankAddress");
                string RecieverBankZipCode = rsData.GetValueAsString("RecieverBankZipCode");
                string RecieverBankCity = rsData.GetValueAsString("RecieverBankCity");

                // Transaktioner ind i Sydbank
                if ((Profil == "SYD_KTO") || (Profil == "SYD_INB"))
                {
                    // Counted here, before the branch below writes the line, so every row of these
                    // two kinds adds one to the trailer count.
                    Counter++;
                    Notification.StatusbarWarning($"Udskriver betaling {Counter}");
                }

                // Overførel inden for Sydbank
                if (Profil == "SYD_KTO")
                {
                    // The running total gets the raw double, not the rounded text written on the
                    // line.
                    TotalBeloeb += TrsfrSum;
                    string EkspDato = "\"" + DocDueDate.ToString("yyyyMMdd", CultureInfo.InvariantCulture) + "\""; // 6:13 - Formatet er YYYYMMDD
                    // Gives the amount in hundredths with a trailing sign. "N" gives two decimals
                    // with group separators: 1234.5 becomes "1,234.50", removing commas and dots
                    // leaves "123450", and appending "+" gives "123450+".
                    string Beloeb = TrsfrSum.ToString("N", CultureInfo.InvariantCulture).Replace(",", string.Empty).Replace(".", string.Empty) + "+";
                    // Zero-pads on the left to 14 characters, e.g. "0000000123450+"; a value
                    // already longer is left as it is.
                    while (Beloeb.Length < 14) { Beloeb = "0" + Beloeb; }
                    Beloeb = string.Format("\"{0}\"", Beloeb); // 14:27
                    string Valutakode = string.Format("\"{0}\"", DocCurr);
                    string RegNr = SenderBranch;
                    string Kontonummer = SenderAccount;
                    // Zero-pads the sender account on the left to ten digits before the register
                    // number and leading 0 go in front of it.
                    while (Kontonummer.Length < 10) { Kontonummer = "0" + Kontonummer; }
                    string Afsendekonto = string.Format("\"0{0}{1}\"", RegNr, Kontonummer); // 33:42 - tilføjes et 0 før regnummer, så det bliver 14 stk.
                    // Writes DfltBranch as read from the row, quoted and unpadded.
                    string Vaerdidato = "\"" + DfltBranch + "\"";
                    string BenyttetAfsendekonto = RecieverAccount;
                    // Zero-pads the receiving account on the left to ten digits.
                    while (BenyttetAfsendekonto.Length < 10) { BenyttetAfsendekonto = "0" + BenyttetAfsendekonto; }
                    string AnvendtModtagerkonto = "\"" + BenyttetAfsendekonto + "\"";
                    string BetTekst1 = TrsfrRef;
                    // Cuts or space-pads the reference to exactly 35 characters, so the field
                    // width does not depend on the length of TrsfrRef.
                    if (BetTekst1.Length > 35)
                        BetTekst1 = BetTekst1.Substring(0, 35);
                    else
                    {
                        while (BetTekst1.Length < 35)
                            BetTekst1 += " ";
                    }
                    string Betalingstekst1 = "\"" + BetTekst1 + "\"";
                    string Betalingstekst = CardName;
                    // The card name field is 32 wide: longer names are cut and shorter ones are
                    // right-padded.
                    if (Betalingstekst.Length > 32)
                        Betalingstekst = Betalingstekst.Substring(0, 32);
                    else
                    {
                        while (Betalingstekst.Length < 32)
                            Betalingstekst += " ";
                    }

                    string Betalingstekst2 = "\"" + Betalingstekst + "\"";
                    // Three further text fields are always blank, at 32 spaces each.
                    string Betalingstekst3 = string.Empty;
                    while (Betalingstekst3.Length < 32) { Betalingstekst3 += " "; }
                    string Betalingstekst3New = "\"" + Betalingstekst3 + "\"";
                    string Betalingstekst4 = string.Empty;
                    while (Betalingstekst4.Length < 32) { Betalingstekst4 += " "; }
                    string Betalingstekst4New = "\"" + Betalingstekst4 + "\"";
                    string Betalingstekst5 = string.Empty;
                    while (Betalingstekst5.Length < 32) { Betalingstekst5 += " "; }
                    string Betalingstekst5New = "\"" + Betalingstekst5 + "\"";
                    // The receiver name is the card name, ", udg. " and the document number, e.g.
                    // "AB, udg. 1042", cut or padded to 35. With a long card name, the number is
                    // what gets cut off.
                    string Modtagernavn = CardName + ", udg. " + DocNum;
                    if (Modtagernavn.Length > 35)
                        Modtagernavn = Modtagernavn.Substring(0, 35);
                    else
                    {
                        while (Modtagernavn.Length < 35)
                            Modtagernavn += " ";
                    }
                    string Modtager = "\"" + Modtagernavn + "\"";
                    // One blank 35-character field fills all nine address positions in the line.
                    string Adresse1 = string.Empty;
                    while (Adresse1.Length < 35) { Adresse1 += " "; }
                    string Adresse1New = "\"" + Adresse1 + "\"";
                    string Reserveret = string.Empty;
                    // A trailing reserved field of 215 spaces completes the record.
                    while (Reserveret.Length < 215) { Reserveret += " "; }
                    string ReserveretNew = "\"" + Reserveret + "\"";
                    // Every field sits at a fixed position in this order, so adding or dropping
                    // one shifts all later fields; changes must keep both the order and the widths
                    // built above.
                    string[] writelines = new string[] { "\"IB030202000005\",\"0001\"," + EkspDato + "," + Beloeb + "," + Valutakode + ",\"2\"," + Afsendekonto + ",\"2\"," + Vaerdidato + "," + AnvendtModtagerkonto + ",\"0\"," + Betalingstekst1 + "," + Betalingstekst2 + "," + Betalingstekst3New + "," + Betalingstekst4New + ",\"    \"," + Betalingstekst5New + "," + Modtager + "," + Adresse1New + "," + Adresse1New + "," + Adresse1New + "," + Adresse1New + "," + Adresse1New + "," + Adresse1New + "," + Adresse1New + "," + Adresse1New + "," + Adresse1New + ",\" \"," + ReserveretNew };
                    string linje = String.Concat(writelines);
                    writerSyd.WriteLine(linje);
                }

                // Overførsel til udlandet
                if (Profil == "SYD_INB")
                {
                    // Uses the same total and amount formatting as the first kind, but the line
                    // has no currency field.
                    TotalBeloeb += TrsfrSum;
                    string EkspDato = "\"" + DocDueDate.ToString("yyyyMMdd", CultureInfo.InvariantCulture) + "\"";
                    string Transbeløb = TrsfrSum.ToString("N", CultureInfo.InvariantCulture).Replace(",", "").Replace(".", "") + "+";
                    while (Transbeløb.Length < 14) { Transbeløb = "0" + Transbeløb; }
                    Transbeløb = "\"" + Transbeløb + "\"";
                    string RegNr = SenderBranch;
                    string Kontonummer = SenderAccount;
                    while (Kontonummer.Length < 10) { Kontonummer = "0" + Kontonummer; }
                    // Builds the sender account as in the first kind: "0", the register number,
                    // then the zero-padded account number.
                    string Afsendekonto = "\"0" + RegNr + Kontonummer + "\"";
                    // TrnsType is written into the line and also decides below how the first text
                    // field is shaped.
                    string Overførselstype = "\"" + TrnsType + "\"";
                    string BetalTekst1 = TrsfrRef;
                    // For types "01" and "73" the text is emptied; for "04", "15", "71" and "75"
                    // the reference is right-padded to at least 19 characters; any other type
                    // keeps TrsfrRef as read.
                    if (TrnsType == "01") { BetalTekst1 = string.Empty; }
                    else if (TrnsType == "04") { while (BetalTekst1.Length < 19) { BetalTekst1 += " "; } }
                    else if (TrnsType == "15") { while (BetalTekst1.Length < 19) { BetalTekst1 += " "; } }
                    else if (TrnsType == "71") { while (BetalTekst1.Length < 19) { BetalTekst1 += " "; } }
                    else if (TrnsType == "73") { BetalTekst1 = string.Empty; }
                    else if (TrnsType == "75") { while (BetalTekst1.Length < 19) { BetalTekst1 += " "; } }
                    string Betalingstekst1 = "\"" + BetalTekst1 + "\"";
                    string Valutakonto = string.Empty;
                    // A fixed field of ten zeros.
                    while (Valutakonto.Length < 10) { Valutakonto += "0"; }
                    string Valutakontonummer = "\"" + Valutakonto + "\"";
                    // UsrNumber1 is written as read, with no padding.
                    string Modtagerkonto = "\"" + UsrNumber1 + "\"";
                    // Cuts or pads the card name to 32 characters, like the first kind's second
                    // text.
                    string Betalingstekst2 = CardName;
                    if (Betalingstekst2.Length > 32)
                        Betalingstekst2 = Betalingstekst2.Substring(0, 32);
                    else
                    {
                        while (Betalingstekst2.Length < 32)
                            Betalingstekst2 += " ";
                    }
                    string Betalingstekst3 = "\"" + Betalingstekst2 + "\"";

                    string Betalingstekst4 = string.Empty;
                    while (Betalingstekst4.Length < 32) { Betalingstekst4 += " "; }
                    string Betalingstekst4New = "\"" + Betalingstekst4 + "\"";
                    // Builds the receiver name as in the first kind (card name, ", udg. ",
                    // document number), fixed at 35 characters.
                    string Modtager = CardName + ", udg. " + DocNum;
                    if (Modtager.Length > 35)
                        Modtager = Modtager.Substring(0, 35);
                    else
                    {
                        while (Modtager.Length < 35)
                            Modtager += " ";
                    }

                    string ModtagerNavn = "\"" + Modtager + "\"";
                    // The address, bank and condition fields that follow are all blank at 35
                    // spaces each, then come reserved fields of 16 and 215 spaces.
                    string Adresse = string.Empty;
                    while (Adresse.Length < 35) { Adresse += " "; }
                    string AdresseNew = "\"" + Adresse + "\"";
                    string Envoyelse = string.Empty;
                    while (Envoyelse.Length < 35) { Envoyelse += " "; }
                    string EnvoyelseNew = "\"" + Envoyelse + "\"";
                    string Land = string.Empty;
                    while (Land.Length < 35) { Land += " "; }
                    string LandNew = "\"" + Land + "\"";
                    string AndenBank = string.Empty;
                    while (AndenBank.Length < 35) { AndenBank += " "; }
                    string AndenBankNew = "\"" + AndenBank + "\"";
                    string AndenBank2 = string.Empty;
                    while (AndenBank2.Length < 35) { AndenBank2 += " "; }
                    string AndenBank2New = "\"" + AndenBank2 + "\"";
                    string AndenBank3 = string.Empty;
                    while (AndenBank3.Length < 35) { AndenBank3 += " "; }
                    string AndenBank3New = "\"" + AndenBank3 + "\"";
                    string AndenBank4 = string.Empty;
                    while (AndenBank4.Length < 35) { AndenBank4 += " "; }
                    string AndenBank4New = "\"" + AndenBank4 + "\"";
                    string Adresse1MBank = string.Empty;
                    while (Adresse1MBank.Length < 35) { Adresse1MBank += " "; }
                    string Adresse1MBankNew = "\"" + Adresse1MBank + "\"";
                    string Adressemodtaget = string.Empty;
                    while (Adressemodtaget.Length < 35) { Adressemodtaget += " "; }
                    string AdressemodtagetNew = "\"" + Adressemodtaget + "\"";
                    string SarligeBetingelser = string.Empty;
                    while (SarligeBetingelser.Length < 35) { SarligeBetingelser += " "; }
                    string SarligeBetingelserNew = "\"" + SarligeBetingelser + "\"";
                    string SarligeBetingelser2 = string.Empty;
                    while (SarligeBetingelser2.Length < 35) { SarligeBetingelser2 += " "; }
                    string SarligeBetingelser2New = "\"" + SarligeBetingelser2 + "\"";
                    string Reserveret = string.Empty;
                    while (Reserveret.Length < 16) { Reserveret += " "; }
                    string ReserveretNew = "\"" + Reserveret + "\"";
                    string Reserveret1 = string.Empty;
                    while (Reserveret1.Length < 215) { Reserveret1 += " "; }
                    string Reserveret1New = "\"" + Reserveret1 + "\"";
                    // Field order for this kind: record code and index, date, amount, literal "2",
                    // sender account, type, text, literal "0000", the zero account, receiving
                    // account, texts, receiver, then the blank fields in the order built above.
                    string[] writelines = new string[] { "\"IB030207000002\",\"0001\"," + EkspDato + "," + Transbeløb + ",\"2\"," + Afsendekonto + "," + Overførselstype + "," + Betalingstekst1 + ",\"0000\"," + Valutakontonummer + "," + Modtagerkonto + "," + Betalingstekst3 + "," + Betalingstekst4New + "," + ModtagerNavn + "," + AdresseNew + "," + EnvoyelseNew + "," + LandNew + "," + AndenBankNew + "," + AndenBank2New + "," + AndenBank3New + "," + AndenBank4New + "," + Adresse1MBankNew + "," + AdressemodtagetNew + "," + SarligeBetingelserNew + "," + SarligeBetingelser2New + "," + ReserveretNew + "," + Reserveret1New };
                    string linje = String.Concat(writelines);
                    writerSyd.WriteLine(linje);
                }

                // OVU-transaktioner
                if (Profil == "SYD_OVU")
                {
                    // This kind totals TrsfrSumFC rather than TrsfrSum, and its amount field is
                    // formatted from the same value.
                    TotalBeloeb += TrsfrSumFC;

                    // Opret OVU strukturen
                    OvuTransferSyd ovuTransfer = new OvuTransferSyd
                    {
                        // Transaktion
                        TransType = "IB030204000003",
                        Index = "0001",
                        EkspDato = DocDueDate
                    };

                    // Beløb
                    ovuTransfer.Transbeløb = TrsfrSumFC.ToString("N", CultureInfo.InvariantCulture).Replace(",", string.Empty).Replace(".", string.Empty) + "+";
                    // The amount is stored unquoted as a 14-character zero-padded string ending in
                    // "+". The merge step depends on this shape when it strips the "+" and parses
                    // the digits.
                    while (ovuTransfer.Transbeløb.Length < 14)
                        ovuTransfer.Transbeløb = "0" + ovuTransfer.Transbeløb;

                    // Afsender
                    ovuTransfer.FraType = "2"; // Konto
                    string regNr = SenderBranch;
                    string kontonummer = SenderAccount;
                    while (kontonummer.Length < 10)
                        kontonummer = "0" + kontonummer;
                    // Builds the sender account as "0", the register number unpadded, then the
                    // account zero-padded to ten digits.
                    ovuTransfer.FraKonto = "0" + regNr + kontonummer;

                    // Valuta
                    ovuTransfer.Valutakode = DocCurr;
                    // Three spaces fill this field, and the transfer type is the literal "53".
                    ovuTransfer.Overførselsmønt = "   ";
                    ovuTransfer.Overførselstype = "53"; // OVU

                    // Betalingstekst
                    string betalTekst = TrsfrRef;
                    // The reference is right-padded to 35 but not cut. In merge mode it later
                    // grows by ", " plus each merged reference.
                    while (betalTekst.Length < 35)
                        betalTekst += " ";
                    ovuTransfer.BetalTekst1 = betalTekst;
                    // One 35-space string fills the three other text fields.
                    string betTextEmpty = string.Empty;
                    while (betTextEmpty.Length < 35)
                        betTextEmpty += " ";
                    ovuTransfer.BetalTekst2 = betTextEmpty;
                    ovuTransfer.BetalTekst3 = betTextEmpty;
                    ovuTransfer.BetalTekst4 = betTextEmpty;

                    // Modtager
                    string cardName = CardName;
                    // The card name is fixed at 35 characters.
                    if (cardName.Length > 35)
                        cardName = cardName.Substring(0, 35);
                    else
                    {
                        while (cardName.Length < 35)
                            cardName += " ";
                    }
                    ovuTransfer.Modtager = cardName;
                    // The partner address and zip code are right-padded to 35, not cut.
                    string addresse = BpAddress;
                    while (addresse.Length < 35)
                        addresse += " ";
                    ovuTransfer.Adresse1 = addresse;
                    string zipCode = BpZipCode;
                    while (zipCode.Length < 35)
                        zipCode += " ";
                    ovuTransfer.Adresse2 = zipCode;
                    
                    // Modtagerkonto
                    string land = string.Empty;
                    // The country field is blank; the next three fields take fixed values of four
                    // spaces, six zeros and the literal "DK".
                    while (land.Length < 35)
                        land += " ";
                    ovuTransfer.Land = land;
                    string anmeld = "    ";
                    ovuTransfer.Anmeldformålskode = anmeld;
                    string indæFar = "000000";
                    ovuTransfer.IndfÅr = indæFar;
                    string hjemland = "DK";
                    ovuTransfer.Hjemland = hjemland;

                    // Andre informationer
                    string anden1 = string.Empty;
                    // Three 75-space fields follow, then fields of 24 and 215 spaces.
                    while (anden1.Length < 75)
                        anden1 += " ";
                    ovuTransfer.AndreTrans1 = anden1;
                    string anden2 = string.Empty;
                    while (anden2.Length < 75)
                        anden2 += " ";
                    ovuTransfer.AndreTrans2 = anden2;
                    string anden3 = string.Empty;
                    while (anden3.Length < 75)
                        anden3 += " ";
                    ovuTransfer.AndreTrans3 = anden3;

                    string blanke = string.Empty;
                    while (blanke.Length < 24)
                        blanke += " ";
                    ovuTransfer.Blanke = blanke;
                    string tillaeg = string.Empty;
                    while (tillaeg.Length < 215)
                        tillaeg += " ";
                    ovuTransfer.Reserveret = tillaeg;
                    ovuTransfer.CardCode = CardCode;

                    // Skriv ovføresel til filen
                    if (samletBeløb)
                        sydList.Add(ovuTransfer);
                    else
                    {
                        // Counted only when written here; in merge mode counting waits until each
                        // merged group is written.
                        Counter++;
                        // The object's ToString gives the first record of the pair.
                        writerSyd.WriteLine(ovuTransfer.ToString());
                    }

                    // Andre oplysninger: the second record follows its transfer; a merged transfer
                    // keeps it and has it written after the merged record.
                    {
                        // OmkostningDeles sets two quoted cost flags: "Deles" gives 0 and 1,
                        // "Afsender betaler" 0 and 0, "Modtager betaler" 1 and 1. Any other value
                        // leaves both flags empty, so nothing stands between their commas.
                        string koder = "";
                        string koder1 = "";
                        if (OmkostningDeles == "Deles")
                        {
                            koder = "\"0\"";
                            koder1 = "\"1\"";
                        }

                        if (OmkostningDeles == "Afsender betaler")
                        {
                            koder = "\"0\"";
                            koder1 = "\"0\"";
                        }

                        if (OmkostningDeles == "Modtager betaler")
                        {
                            koder = "\"1\"";
                            koder1 = "\"1\"";
                        }
                      
                        string swiftNum = SwiftNum;
                        // The SWIFT code is cut or padded to 11 characters.
                        if (swiftNum.Length > 11)
                            swiftNum = swiftNum.Substring(0, 11);
                        else
                        {
                            while (swiftNum.Length < 11)
                                swiftNum += " ";
                        }

                        string swift = "\"" + swiftNum + "\"";   
                        string bankName = BankName;
                        // The bank name is cut or padded to 35 characters.
                        if (bankName.Length > 35)
                            bankName = bankName.Substring(0, 35);
                        else
                        {
                            while (bankName.Length < 35)
                                bankName += " ";
                        }

                        string bankNavn = "\"" + bankName + "\"";
                        // The bank address is right-padded to 35, not cut.
                        string modBankAddress = RecieverBankAddress;
                        while (modBankAddress.Length < 35)
                            modBankAddress += " ";
                        string modbankAdresse = "\"" + modBankAddress + "\"";
                        // Joins zip code and city with one space, e.g. "8000" and "Aarhus" give
                        // "8000 Aarhus", then right-pads to 35.
                        string modBankByNr = RecieverBankZipCode + " " + RecieverBankCity;
                        while (modBankByNr.Length < 35)
                            modBankByNr += " ";
                        string modbankByNr = "\"" + modBankByNr + "\"";
                        // BankCountr is right-padded to 35 as read.
                        string countries = BankCountr;
                        while (countries.Length < 35)
                            countries += " ";
                        string countriesBank = "\"" + countries + "\"";
                        // Appends BankKontoId as digits only when it is nonzero, e.g. "K" and 12
                        // give "K12"; the result is padded to 33.
                        string contoNr = BankKonto;
                        if(BankKontoId != 0)
                            contoNr += BankKontoId;
                        while (contoNr.Length < 33)
                            contoNr += " ";

                        string contoNrNew = "\"" + contoNr + "\"";
                        string benyttetAfsendekonto = string.Empty;
                        string iBan = string.Empty;
                        // Only one of the two account fields carries data. With an IBAN, it fills
                        // the 35-wide field and the 34-wide field is blank. Without one,
                        // DfltBranch and RecieverAccount joined, e.g. "1234" and "567890" as
                        // "1234567890" plus 24 spaces, fill the 34-wide field and the IBAN field
                        // is blank.
                        if (IBAN != "")
                        {
                            iBan = IBAN;
                            if (iBan.Length > 35)
                                iBan = iBan.Substring(0, 35);
                            else
                            {
                                while (iBan.Length < 35)
                                    iBan += " ";
                            }

                            while (benyttetAfsendekonto.Length < 34)
                                benyttetAfsendekonto += " ";
                        }
                        else if (IBAN == "")
                        {
                            benyttetAfsendekonto = DfltBranch + RecieverAccount;
                            if (benyttetAfsendekonto.Length > 34)
                                benyttetAfsendekonto = benyttetAfsendekonto.Substring(0, 34);
                            else
                            {
                                while (benyttetAfsendekonto.Length < 34)
                                    benyttetAfsendekonto += " ";
                            }

                            while (iBan.Length < 35)
                                iBan += " ";
                        }

                        string benyttetAfsendeKonto = "\"" + benyttetAfsendekonto + "\"";
                        string ibanNr = "\"" + iBan + "\"";
                        // Builds the sender account again, this time with the register number
                        // zero-padded to four digits before the leading "0".
                        string bankNr = SenderBranch;
                        string account = SenderAccount;
                        while (bankNr.Length < 4)
                            bankNr = "0" + bankNr;
                        while (account.Length < 10)
                            account = "0" + account;
                        string kontonrAfsender = "\"0" + bankNr + account + "\"";
                        // Three blank 35-space fields follow.
                        string modAnden = string.Empty;
                        while (modAnden.Length < 35)
                            modAnden += " ";
                        string modta = "\"" + modAnden + "\"";
                        string ret1 = string.Empty;
                        while (ret1.Length < 35)
                            ret1 += " ";
                        string reciever = "\"" + ret1 + "\"";
                        string ret2 = string.Empty;
                        while (ret2.Length < 35)
                            ret2 += " ";
                        string reciever1 = "\"" + ret2 + "\"";
                        // The payment text is the card name, ", udg. " and document number, as for
                        // the other kinds, fixed at 35.
                        string betTxt = CardName + ", udg. " + DocNum;
                        if (betTxt.Length > 35)
                            betTxt = betTxt.Substring(0, 35);
                        else
                        {
                            while (betTxt.Length < 35)
                                betTxt += " ";
                        }
                        string betalTxt = "\"" + betTxt + "\"";
                        // Zero-filled fields of 15, 13 and 7 characters repeat five times; the
                        // line below puts literal "0" fields among them in a fixed pattern.
                        string kode001 = string.Empty;
                        while (kode001.Length < 15)
                            kode001 += "0";
                        string kode001New = "\"" + kode001 + "\"";
                        string kode002 = string.Empty;
                        while (kode002.Length < 13)
                            kode002 += "0";
                        string kode002New = "\"" + kode002 + "\"";
                        string kode003 = string.Empty;
                        while (kode003.Length < 7)
                            kode003 += "0";
                        string kode003New = "\"" + kode003 + "\"";
                        string kode004 = string.Empty;
                        while (kode004.Length < 15)
                            kode004 += "0";
                        string kode004New = "\"" + kode004 + "\"";
                        string kode005 = string.Empty;
                        while (kode005.Length < 13)
                            kode005 += "0";
                        string kode005New = "\"" + kode005 + "\"";
                        string kode006 = string.Empty;
                        while (kode006.Length < 7)
                            kode006 += "0";
                        string kode006New = "\"" + kode006 + "\"";
                        string kode007 = string.Empty;
                        while (kode007.Length < 15)
                            kode007 += "0";
                        string kode007New = "\"" + kode007 + "\"";
                        string kode008 = string.Empty;
                        while (kode008.Length < 13)
                            kode008 += "0";
                        string kode008New = "\"" + kode008 + "\"";
                        string kode009 = string.Empty;
                        while (kode009.Length < 7)
                            kode009 += "0";
                        string kode009New = "\"" + kode009 + "\"";
                        string kode010 = string.Empty;
                        while (kode010.Length < 15)
                            kode010 += "0";
                        string kode010New = "\"" + kode010 + "\"";
                        string kode011 = string.Empty;
                        while (kode011.Length < 13)
                            kode011 += "0";
                        string kode011New = "\"" + kode011 + "\"";
                        string kode012 = string.Empty;
                        while (kode012.Length < 7)
                            kode012 += "0";
                        string kode012New = "\"" + kode012 + "\"";
                        string kode013 = string.Empty;
                        while (kode013.Length < 15)
                            kode013 += "0";
                        string kode013New = "\"" + kode013 + "\"";
                        string kode014 = string.Empty;
                        while (kode014.Length < 13)
                            kode014 += "0";
                        string kode014New = "\"" + kode014 + "\"";
                        string kode015 = string.Empty;
                        while (kode015.Length < 7)
                            kode015 += "0";
                        string kode015New = "\"" + kode015 + "\"";
                        // A reserved field of 169 spaces ends the record.
                        string reserv = string.Empty;
                        while (reserv.Length < 169)
                            reserv += " ";
                        string reservReserv = "\"" + reserv + "\"";
                        // The second record of the pair has the same record code as the transfer
                        // and index "0002".
                        string[] writelines = new string[]
                        {
                            "\"IB030204000003\",\"0002\"," + koder + ",\"0\"," + swift + "," + bankNavn + "," + modbankAdresse + "," + modbankByNr + "," + countriesBank + "," + contoNrNew + "," + benyttetAfsendeKonto + "," + ibanNr + "," + koder1 + "," + kontonrAfsender + "," + modta + "," + reciever + "," + reciever1 + "," + betalTxt + "," + kode001New + "," + kode002New + ",\"0\"," + kode003New + "," + kode004New + "," + kode005New + ",\"0\"," + kode006New + "," + kode007New + "," + kode008New + ",\"0\"," + kode009New + "," + kode010New + "," + kode011New + ",\"0\"," + kode012New + "," + kode013New + "," + kode014New + ",\"0\"," + kode015New + "," + reservReserv
                        };
                        string totalLinje = String.Concat(writelines);
                        if (samletBeløb)
                            ovuTransfer.AndreOplysninger = totalLinje;
                        else
                            writerSyd.WriteLine(totalLinje);
                    }
                }

                // Moves to the next row; the loop ends at EoF.
                rsData.MoveNext();
            }

            // The count check keeps sydList[0] from being read on an empty list; outside merge
            // mode the list is not written at all.
            if (sydList.Count > 0)
            {
                if (samletBeløb)
                {
                    // Sorter listen
                    sydList.Sort();

                    // Skriv listen ud og læg overførelserne sammen
                    var overforelse = sydList[0];
                    // Keeps overforelse as the head of the current group. An equal neighbour is
                    // folded into it; an unequal one writes the head and starts a new group. Only
                    // adjacent items are compared, so equal items must sit next to each other
                    // after Sort.
                    for (int a = 1; a < sydList.Count; a++)
                    {
                        if (overforelse.CompareTo(sydList[a]) == 0)
                        {
                            long beløbA, beløbB;
                            // Parses both amounts after dropping the "+", e.g. "0000000010000+"
                            // and "0000000005050+" give 10000 + 5050 = 15050, written back as
                            // "0000000015050+". If either fails to parse, the head keeps its own
                            // amount.
                            if (long.TryParse(overforelse.Transbeløb.TrimEnd('+'), out beløbA) && long.TryParse(sydList[a].Transbeløb.TrimEnd('+'), out beløbB))
                                overforelse.Transbeløb = (beløbA + beløbB).ToString(CultureInfo.InvariantCulture).PadLeft(13, '0') + "+";
                            // References are joined with ", " whether or not the amounts were
                            // added.
                            overforelse.BetalTekst1 = overforelse.BetalTekst1 + ", " + sydList[a].BetalTekst1;
                        }
                        else
                        {
                            // Each written group counts once. Its second record is the head's, so
                            // the second records of folded items are not written.
                            Counter++;
                            writerSyd.WriteLine(overforelse.ToString());
                            writerSyd.WriteLine(overforelse.AndreOplysninger);
                            overforelse = sydList[a];
                        }
                    }

                    // The last group is never written inside the loop, so it is written here; a
                    // list of one item writes that item alone.
                    Counter++;
                    writerSyd.WriteLine(overforelse.ToString());
                    writerSyd.WriteLine(overforelse.AndreOplysninger);
                }
            }

            // The trailer takes the final counter and total, so it must follow every detail line.
            CreateFileEnd(writerSyd, Counter, TotalBeloeb);
            // Flushed and closed before the status message, so the file is complete when it is
            // reported.
            writerSyd.Flush();
            writerSyd.Close();
            writerSyd.Dispose();
            Notification.StatusbarSuccess($"{Counter} udbetalinger skrevet til fil: {sti}{filNavn}");
        }

        /// <summary>
        /// Writes the header: a literal record code, today's date as yyyyMMdd from the local clock,
        /// a 90-space field and three 255-space fields, each quoted.
        /// </summary>
        private static void CreateFileStart(StreamWriter writerSyd)
        {
            DateTime currentDate = DateTime.Now;
            string textcheck = string.Empty;
            while (textcheck.Length < 90)
                textcheck += " ";
            string check = textcheck;

            string tomChangeNew2 = string.Empty;
            while (tomChangeNew2.Length < 255)
                tomChangeNew2 += " ";
            string tomChangeNew = tomChangeNew2;

            string tomListNew2 = string.Empty;
            while (tomListNew2.Length < 255)
                tomListNew2 += " ";
            string tomListNew = tomListNew2;

            string tomPointNew2 = string.Empty;
            while (tomPointNew2.Length < 255)
                tomPointNew2 += " ";
            string tomPointNew = tomPointNew2;

            string[] writelines = new string[] { "\"IB000000000000\",\"" + currentDate.ToString("yyyyMMdd", CultureInfo.InvariantCulture) + "\",\"" + check + "\",\"" + tomChangeNew + "\",\"" + tomListNew + "\",\"" + tomPointNew + "\"" };
            string start = String.Concat(writelines);
            writerSyd.WriteLine(start);
        }

        private static void CreateFileEnd(StreamWriter writerSyd, int counter, double totalBeløb)
        {
            // The trailer reads the clock again, so a run that crosses midnight puts different
            // dates in the header and trailer.
            DateTime currentDate = DateTime.Now;
            string currentdate = currentDate.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
            // Zero-pads the counter to six digits, e.g. 7 becomes "000007".
            string betalingerTxt = counter.ToString();
            while (betalingerTxt.Length < 6)
                betalingerTxt = "0" + betalingerTxt;
            // Formats the total like each amount, in hundredths with a trailing "+" padded to 14:
            // 2500.75 gives "2,500.75", then "250075+", then "0000000250075+".
            string totalBeloebTxt = totalBeløb.ToString("N", CultureInfo.InvariantCulture).Replace(",", "").Replace(".", "") + "+";
            while (totalBeloebTxt.Length < 14)
                totalBeloebTxt = "0" + totalBeloebTxt;
            // A blank 64-space field follows, then three 255-space fields as in the header.
            string betInit = string.Empty;
            while (betInit.Length < 64)
                betInit += " ";
            string betInitNew = betInit;
            string tomChangeNew2 = string.Empty;
            while (tomChangeNew2.Length < 255)
                tomChangeNew2 += " ";
            string tomChangeNew = tomChangeNew2;
            string tomListNew2 = string.Empty;
            while (tomListNew2.Length < 255)
                tomListNew2 += " ";
            string tomListNew = tomListNew2;

            string tomPointNew2 = string.Empty;
            while (tomPointNew2.Length < 255)
                tomPointNew2 += " ";
            string tomPointNew = tomPointNew2;

            string[] writelines = new string[] { "\"IB999999999999\",\"" + currentdate + "\",\"" + betalingerTxt + "\",\"" + totalBeloebTxt + "\",\"" + betInitNew + "\",\"" + tomChangeNew + "\",\"" + tomListNew + "\",\"" + tomPointNew + "\"" };
            string end = String.Concat(writelines);
            writerSyd.WriteLine(end);
        }
    }
}
