/*
 * Holds one foreign-transfer payment and renders it as a single line of 36 double-quoted,
 * comma-separated fields through ToString. Callers fill the values through setters. Most getters
 * are private, so the values are read back only by ToString and CompareTo; Beløb and Tekst2 can
 * also be read from outside. CompareTo orders transfers by CardCode and then by Betalingsdato, so
 * sorting a list groups each business partner's transfers together in date order.
 */
using System;
using System.Globalization;

namespace BankOut.Model
{
    public class OvuTransferHan : IComparable<OvuTransferHan>
    {
        /// <summary>
        /// The literal empty fields at positions 15 and 28 to 32 of the ToString line match these
        /// names.
        /// </summary>
        private const string Reserveret15 = "";
        private const string Reserveret28 = "";
        private const string Reserveret29 = "";
        private const string Reserveret30 = "";
        private const string Reserveret31 = "";
        private const string Reserveret32 = "";

        /// <summary>
        /// Setting every string to empty keeps CardCode non-null for CompareTo and makes unset
        /// fields write as empty quotes. Beløb stays 0 and Betalingsdato stays DateTime.MinValue,
        /// which ToString writes as 010101.
        /// </summary>
        public OvuTransferHan()
        {
            CardCode = string.Empty;

            Tekst4 = string.Empty;
            Tekst3 = string.Empty;
            Tekst2 = string.Empty;
            Tekst1 = string.Empty;
            Bemærkning2 = string.Empty;
            Bemærkning1 = string.Empty;
            Tilbagesvar = string.Empty;
            Telexnr = string.Empty;
            AdviseringAfModtager = string.Empty;
            Omkostningskode = string.Empty;
            Leveringskode = string.Empty;
            OverførselsType = string.Empty;
            Modtagersbank4 = string.Empty;
            Modtagersbank3 = string.Empty;
            Modtagersbank2 = string.Empty;
            Modtagersbank1 = string.Empty;
            UdenlandskBeløb = string.Empty;
            Valutakode = string.Empty;
            Clearingskode = string.Empty;
            ModtagerSwift = string.Empty;
            ModtagersAdresse3 = string.Empty;
            ModtagersAdresse2 = string.Empty;
            ModtagersAdresse1 = string.Empty;
            ModtagersNavn = string.Empty;
            TilKonto = string.Empty;
            EgenReference = string.Empty;
            FraKonto = string.Empty;
            BetalingsType = string.Empty;
        }

        public string BetalingsType { private get; set; }
        public string FraKonto { private get; set; }
        public string EgenReference { private get; set; }
        public string TilKonto { private get; set; }
        public string ModtagersNavn { private get; set; }
        public string ModtagersAdresse1 { private get; set; }
        public string ModtagersAdresse2 { private get; set; }
        public string ModtagersAdresse3 { private get; set; }
        /// <summary>
        /// Kept as a number and formatted only in ToString.
        /// </summary>
        public double Beløb { get; set; }
        public DateTime Betalingsdato { private get; set; }
        public string ModtagerSwift { private get; set; }
        public string Clearingskode { private get; set; }
        public string Valutakode { private get; set; }
        public string UdenlandskBeløb { private get; set; }
        public string Modtagersbank1 { private get; set; }
        public string Modtagersbank2 { private get; set; }
        public string Modtagersbank3 { private get; set; }
        public string Modtagersbank4 { private get; set; }
        public string OverførselsType { private get; set; }
        public string Leveringskode { private get; set; }
        public string Omkostningskode { private get; set; }
        public string AdviseringAfModtager { private get; set; }
        public string Telexnr { private get; set; }
        public string Tilbagesvar { private get; set; }
        public string Bemærkning1 { private get; set; }
        public string Bemærkning2 { private get; set; }
        public string Tekst1 { private get; set; }
        public string Tekst2 { get; set; }
        public string Tekst3 { private get; set; }
        public string Tekst4 { private get; set; }
        public string CardCode { private get; set; }

        public override string ToString()
        {
            // Builds 36 quoted fields joined by commas. The amount is formatted with invariant N,
            // then the group commas are removed and the decimal point becomes a comma: 1234.5
            // gives 1,234.50, then 1234.50, then 1234,50. The date uses ddMMyy, so day 5 of month
            // 3 is written as 0503 followed by the last two digits of the year.
            return "\"" + BetalingsType +
                   "\",\"" + FraKonto +
                   "\",\"" + EgenReference +
                   "\",\"" + TilKonto +
                   "\",\"" + ModtagersNavn +
                   "\",\"" + ModtagersAdresse1 +
                   "\",\"" + ModtagersAdresse2 +
                   "\",\"" + ModtagersAdresse3 +
                   "\",\"" + Beløb.ToString("N", CultureInfo.InvariantCulture).Replace(",", "").Replace(".", ",") +
                   "\",\"" + Betalingsdato.ToString("ddMMyy", CultureInfo.InvariantCulture) +
                   "\",\"" + ModtagerSwift +
                   "\",\"" + Clearingskode +
                   "\",\"" + Valutakode +
                   "\",\"" + UdenlandskBeløb +
                   "\",\"" + "" +
                   "\",\"" + Modtagersbank1 +
                   "\",\"" + Modtagersbank2 +
                   "\",\"" + Modtagersbank3 +
                   "\",\"" + Modtagersbank4 +
                   "\",\"" + OverførselsType +
                   "\",\"" + Leveringskode +
                   "\",\"" + Omkostningskode +
                   "\",\"" + AdviseringAfModtager +
                   "\",\"" + Telexnr +
                   "\",\"" + Tilbagesvar +
                   "\",\"" + Bemærkning1 +
                   "\",\"" + Bemærkning2 +
                   "\",\"" + "" +
                   "\",\"" + "" +
                   "\",\"" + "" +
                   "\",\"" + "" +
                   "\",\"" + "" +
                   "\",\"" + Tekst1 +
                   "\",\"" + Tekst2 +
                   "\",\"" + Tekst3 +
                   "\",\"" + Tekst4 +
                   "\"";

        }

        /// <summary>
        /// Orders first by CardCode using string.CompareTo, which compares by the current culture,
        /// and by Betalingsdato only when the codes are equal. other must not be null, and CardCode
        /// must not be null on either object.
        /// </summary>
        public int CompareTo(OvuTransferHan other)
        {
            if (CardCode.CompareTo(other.CardCode) != 0)
                return CardCode.CompareTo(other.CardCode);
            return Betalingsdato.CompareTo(other.Betalingsdato);
        }
    }
}
