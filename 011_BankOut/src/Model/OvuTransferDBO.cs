using System;

namespace BankOut.Model
{
    /// <summary>
    /// One foreign transfer line for the bank's comma-separated import file. Setters are public but
    /// most getters are private, so values are written in and only read back by ToString. Beløb and
    /// MeddelelseTilModtager19 can also be read from outside, because the merge step in DanskeBank
    /// adds them up across rows.
    /// </summary>
    public class OvuTransferDbo : IComparable<OvuTransferDbo>
    {
        /// <summary>
        /// Every string field starts as empty rather than null. ToString can then concatenate all
        /// fields, and CompareTo can call CardCode.CompareTo, without a null check. A field never
        /// assigned is written as an empty quoted column.
        /// </summary>
        public OvuTransferDbo()
        {
            CardCode = string.Empty;
            AnvendesIkke56 = string.Empty;
            AnvendesIkke55 = string.Empty;
            AnvendesIkke54 = string.Empty;
            Bankid = string.Empty;
            Bankkode = string.Empty;
            Swift = string.Empty;
            AnvendesIkke50 = string.Empty;
            AnvendesIkke49 = string.Empty;
            OmkostningerCheck = string.Empty;
            Afdeling = string.Empty;
            Kurstype = string.Empty;
            AnvendesIkke45 = string.Empty;
            AnvendesIkke44 = string.Empty;
            CheckSendesTil = string.Empty;
            CheckCrosses = string.Empty;
            AnvendesIkke41 = string.Empty;
            AnvendesIkke40 = string.Empty;
            AfsendersReference = string.Empty;
            AnvendesIkke38 = string.Empty;
            AnvendesIkke37 = string.Empty;
            AnvendesIkke36 = string.Empty;
            AnvendesIkke35 = string.Empty;
            AnvendesIkke34 = string.Empty;
            AnvendesIkke33 = string.Empty;
            AnvendesIkke32 = string.Empty;
            AnvendesIkke31 = string.Empty;
            ModtagerLand = string.Empty;
            AnvendesIkke29 = string.Empty;
            AftalekursNummer = string.Empty;
            TerminskontrakNummer = string.Empty;
            AnvendesIkke26 = string.Empty;
            AnvendesIkke25 = string.Empty;
            MeddelelseTilDanskeBank24 = string.Empty;
            MeddelelseTilDanskeBank23 = string.Empty;
            MeddelelseTilDanskeBank22 = string.Empty;
            MeddelelseTilModtager21 = string.Empty;
            MeddelelseTilModtager20 = string.Empty;
            MeddelelseTilModtager19 = string.Empty;
            MeddelelseTilModtager18 = string.Empty;
            OmkostningerOverførsel = string.Empty;
            NavnOgAdressePåModtagersBank16 = string.Empty;
            NavnOgAdressePåModtagersBank15 = string.Empty;
            NavnOgAdressePåModtagersBank14 = string.Empty;
            NavnOgAdressePåModtagersBank13 = string.Empty;
            NavnOgAdresse12 = string.Empty;
            NavnOgAdresse11 = string.Empty;
            NavnOgAdresse10 = string.Empty;
            NavnOgAdresse9 = string.Empty;
            Overførelsestype = string.Empty;
            AnvendesIkke6 = string.Empty;
            ValutaKode = string.Empty;
            Til = string.Empty;
            Fra = string.Empty;
            Punkt = string.Empty;
        }

        //3. Punkt
        public string Punkt { private get; set; }
        //4. Fra
        public string Fra { private get; set; }
        //5. Til
        public string Til { private get; set; }
        //6. Valutakode
        public string ValutaKode { private get; set; }
        //7. Beløb
        public double Beløb { get; set; }
        //8. Anvendes ikke
        public string AnvendesIkke6 { private get; set; }
        //9. Dato
        public DateTime Dato { private get; set; }
        //10. Overførselstype
        public string Overførelsestype { private get; set; }
        //11. Navn Adresse
        public string NavnOgAdresse9 { private get; set; }
        //12. Navn Adresse
        public string NavnOgAdresse10 { private get; set; }
        //13. Navn Adresse
        public string NavnOgAdresse11 { private get; set; }
        //14. Navn Adresse
        public string NavnOgAdresse12 { private get; set; }
        //15. Navn Adresse
        public string NavnOgAdressePåModtagersBank13 { private get; set; }
        //16. Navn Adresse
        public string NavnOgAdressePåModtagersBank14 { private get; set; }
        //17. Navn Adresse
        public string NavnOgAdressePåModtagersBank15 { private get; set; }
        //18. Navn Adresse
        public string NavnOgAdressePåModtagersBank16 { private get; set; }
        //19. Omkostningsfordeling
        public string OmkostningerOverførsel { private get; set; }
        //20. Meddelelse til modtager
        public string MeddelelseTilModtager18 { private get; set; }
        //21. Meddelelse til modtager
        public string MeddelelseTilModtager19 { get; set; }
        //22. Meddelelse til modtager
        public string MeddelelseTilModtager20 { private get; set; }
        //23. Meddelelse til modtager
        public string MeddelelseTilModtager21 { private get; set; }
        //24. Meddelelse til Danske Bank 
        public string MeddelelseTilDanskeBank22 { private get; set; }
        //25. Meddelelse til Danske Bank
        public string MeddelelseTilDanskeBank23 { private get; set; }
        //26. Meddelelse til Danske Bank
        public string MeddelelseTilDanskeBank24 { private get; set; }
        //27. Revalutering 1 = aftalekurs 2 = ingen kursaftale
        public string AnvendesIkke25 { private get; set; }
        //28. Revalutasta nr
        public string AnvendesIkke26 { private get; set; }
        //29. Terminskontrakt nr
        public string TerminskontrakNummer { private get; set; }
        //30. Aftalekurs nr
        public string AftalekursNummer { private get; set; }
        //31. Notal nr
        public string AnvendesIkke29 { private get; set; }
        //32. Modtagers land
        public string ModtagerLand { private get; set; }
        //33. Betalingsrekvisition nr
        public string AnvendesIkke31 { private get; set; }
        //34. Afsenderens ansvar
        public string AnvendesIkke32 { private get; set; }
        //35. Judicial code
        public string AnvendesIkke33 { private get; set; }
        //36. Meddelelsesniveau riks bank
        public string AnvendesIkke34 { private get; set; }
        //37. Art Kode
        public string AnvendesIkke35 { private get; set; }
        //38. Salgs til art kode
        public string AnvendesIkke36 { private get; set; }
        //39. Varekode
        public string AnvendesIkke37 { private get; set; }
        //40. Repetitet
        public string AnvendesIkke38 { private get; set; }
        //41. Afsenders reference
        public string AfsendersReference { private get; set; }
        //42. Modtagers reference
        public string AnvendesIkke40 { private get; set; }
        //43. Edi Reference
        public string AnvendesIkke41 { private get; set; }
        //44. Check Crosses
        public string CheckCrosses { private get; set; }
        //45. Check skal sendes til 0=kunde adresse  1=Danske Bank   2 = Til modtagers bank  3 = Check hentes på DB Trmisa
        public string CheckSendesTil { private get; set; }
        //46. Check blanket type
        public string AnvendesIkke44 { private get; set; }
        //47. Check serie nr
        public string AnvendesIkke45 { private get; set; }
        //48. Kurstype 1= EB DK kurs  2 = EB USD kurs  3 = Aftalt kurs  4 = Afsenders valg af kurs
        public string Kurstype { private get; set; }
        //49. Afdeling
        public string Afdeling { private get; set; }
        //50. Omkostninger for check
        public string OmkostningerCheck { private get; set; }
        //51. Anvendes ikke
        public string AnvendesIkke49 { private get; set; }
        //52. Anvendes ikke
        public string AnvendesIkke50 { private get; set; }
        //53. Swift/Bic Logical code
        public string Swift { private get; set; }
        //54. Bankkode
        public string Bankkode { private get; set; }
        //55. BANKID FREEFORMAT
        public string Bankid { private get; set; }
        //56. Anvendes ikke
        public string AnvendesIkke54 { private get; set; }
        //57. Anvendes ikke
        public string AnvendesIkke55 { private get; set; }
        //58. Anvendes ikke
        public string AnvendesIkke56 { private get; set; }

        /// <summary>
        /// CardCode is not written to the file. It exists only so CompareTo can group rows by
        /// supplier.
        /// </summary>
        public string CardCode { private get; set; }

        /// <summary>
        /// Builds one file line with each field in double quotes, separated by commas, in the fixed
        /// column order noted beside each field. Moving, adding or removing a term shifts every
        /// later column.
        /// </summary>
        public override string ToString()
        {
            // Column 21 always has exactly 35 characters. Shorter text is padded with spaces on
            // the right, and longer text is cut. For example, "Ref: 123 " has 9 characters and
            // gets 26 spaces. Merged references that run past 35 characters lose their tail.
            var msg = this.MeddelelseTilModtager19;

            // An empty message becomes 35 spaces, not an empty column.
            if (msg.Length < 35)
            {
                for (; msg.Length < 35; msg += " ")
                {
                }
            }
            else
            {
                msg = msg.Substring(0, 35);
            }

            // Field values are inserted exactly as they are, so a value that contains a double
            // quote or comma ends up inside the quoted field unchanged.
            return "\"" +
                   Punkt + "\",\"" + //3. Punkt
                   Fra + "\",\"" + //4. Fra konto
                   Til + "\",\"" + //5. Til Konto
                   ValutaKode + "\",\"" + //6. Valut
                   Beløb.ToString("N", System.Globalization.CultureInfo.InvariantCulture).Replace(",", "").Replace(".", ",") + "\",\"" + //7. Beløb
                   //Tom (6) 
                   AnvendesIkke6 + "\",\"" +//8. Tom
                   Dato.ToString("ddMMyyyy", System.Globalization.CultureInfo.InvariantCulture) + "\",\"" + //9. Dato
                   Overførelsestype + "\",\"" +	//10. Overførsel
                   //Modtagers navn og addresse (17-23)
                   NavnOgAdresse9 + "\",\"" +				//11. Modtagers Navn
                   NavnOgAdresse10 + "\",\"" +			//12. Modtagers Adr
                   NavnOgAdresse11 + "\",\"" +			//13. Modtagers Postnr. og By
                   NavnOgAdresse12 + "\",\"" +			//14. Modtagers Postnr. og By forsat
                   NavnOgAdressePåModtagersBank13 + "\",\"" +	//15. Modtagers bank 1
                   NavnOgAdressePåModtagersBank14 + "\",\"" +	//16. Modtagers bank 2 
                   NavnOgAdressePåModtagersBank15 + "\",\"" +	//17. Modtagers bank 3 
                   NavnOgAdressePåModtagersBank16 + "\",\"" +	//18. Modtagers bank 4 
                   OmkostningerOverførsel + "\",\"" + //19. Omkostninger
                   MeddelelseTilModtager18 + "\",\"" + //20. Meddelelse til modtager
                   msg + "\",\"" + //21. Meddelelse til modtager
                   MeddelelseTilModtager20 + "\",\"" + //22. Tom
                   MeddelelseTilModtager21 + "\",\"" +//23. Tom
                   MeddelelseTilDanskeBank22 + "\",\"" + //24. Meddelelse til Danske Bank
                   MeddelelseTilDanskeBank23 + "\",\"" + //25. Tom
                   MeddelelseTilDanskeBank24 + "\",\"" + //26. Tom
                   AnvendesIkke25 + "\",\"" + //27. Tom
                   AnvendesIkke26 + "\",\"" +  //28. Tom
                   TerminskontrakNummer + "\",\"" + //29. Tom
                   AftalekursNummer + "\",\"" + //30. Tom
                   AnvendesIkke29 + "\",\"" + //31. Tom
                   ModtagerLand + "\",\"" + // 32. Modtagers land
                   AnvendesIkke31 + "\",\"" + //33. Tom
                   AnvendesIkke32 + "\",\"" + //34. Tom
                   AnvendesIkke33 + "\",\"" + //35. Tom
                   AnvendesIkke34 + "\",\"" + //36. Tom
                   AnvendesIkke35 + "\",\"" + //37. Tom
                   AnvendesIkke36 + "\",\"" + //38. Tom
                   AnvendesIkke37 + "\",\"" + //39. Tom
                   AnvendesIkke38 + "\",\"" + //40. Tom
                   AfsendersReference + "\",\"" + // 41. Afsenders reference
                   AnvendesIkke40 + "\",\"" + //42. Tom
                   AnvendesIkke41 + "\",\"" + //43. Tom
                   CheckCrosses + "\",\"" + //44. Tom
                   CheckSendesTil + "\",\"" + //45. Tom
                   AnvendesIkke44 + "\",\"" + //46. Tom
                   AnvendesIkke45 + "\",\"" + //47. Tom
                   Kurstype + "\",\"" + //48. Kurstype
                   Afdeling + "\",\"" + //49. Tom
                   OmkostningerCheck + "\",\"" + //50. Tom
                   AnvendesIkke49 + "\",\"" + //51. Tom
                   AnvendesIkke50 + "\",\"" + //52. Tom
                   Swift + "\",\"" + //53. Swift
                   Bankkode + "\",\"" + //54. Bankkode
                   Bankid + "\",\"" + //55. Bankid
                   AnvendesIkke54 + "\",\"" + //56. Tom
                   AnvendesIkke55 + "\",\"" + //57. Tom
                   AnvendesIkke56 + "\"";  //58. Tom
        }

        /// <summary>
        /// Orders rows by supplier and then by date. The merge in DanskeBank treats a result of 0
        /// as the same supplier on the same date, so a change here changes which payments are
        /// combined into one line.
        /// </summary>
        public int CompareTo(OvuTransferDbo other)
        {
            // The string comparison from String.CompareTo is culture-sensitive. CardCode must not
            // be null, which the constructor ensures until a caller sets it to null.
            if (CardCode.CompareTo(other.CardCode) != 0)
                return CardCode.CompareTo(other.CardCode);

            return Dato.CompareTo(other.Dato);
        }

    }
}
