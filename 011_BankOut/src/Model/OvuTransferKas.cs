/*
 * Holds one transfer record for the KAS bank type and turns it into one fixed-layout text line.
 * Outside the class the fields can only be written, except the amount and the message to the
 * receiver, which can also be read. ToString and CompareTo are the only readers. ToString joins
 * all fields in a fixed order. It pads the amount to 14 characters and fits the message to exactly
 * 140, and writes every other field as it was set. CompareTo orders records by vendor code and
 * then by payment date.
 */
using System;
using System.Globalization;

namespace BankOut.Model
{
    public class OvuTransferKas : IComparable<OvuTransferKas>
    {
        /// <summary>
        /// Written into every record between the agreed-rate field and the cost account.
        /// </summary>
        private const string SeperatOmkostningskonto = "N";

        /// <summary>
        /// Every string starts empty. MeddelelseTilModtager must stay non-null because ToString
        /// reads its Length, and CardCode must stay non-null because CompareTo calls a method on
        /// it.
        /// </summary>
        public OvuTransferKas()
        {
            Anmeldelse = string.Empty;
            Omkostninger = string.Empty;
            Omkostningskonto = string.Empty;
            TerminskursAftaltkurs = string.Empty;
            Terminskontraktnr = string.Empty;
            Kurstype = string.Empty;
            MeddelelseTilAfsenderBank = string.Empty;
            MeddelelseTilModtager = string.Empty;
            ModtagerBank = string.Empty;
            ModtagerNavnAdresse = string.Empty;
            Afsendervaluta = string.Empty;
            ModtagerValutaKode = string.Empty;
            ModtagerIbanKontonr = string.Empty;
            FraKonto = string.Empty;
            Overførselstype = string.Empty;
            RecordType = string.Empty;
            ModtagersHjemland = string.Empty;
            Formålskode = string.Empty;
            Indførsel = string.Empty;
            Betalingsformål = string.Empty;
            CardCode = string.Empty;
        }

        #region Properties
        public string RecordType { private get; set; }
        public DateTime Betalingsdato { private get; set; }
        public string Overførselstype { private get; set; }
        public string FraKonto { private get; set; }
        public string ModtagerIbanKontonr { private get; set; }
        public string ModtagerValutaKode { private get; set; }
        public double Modtagerbeløb { get; set; }
        public string Afsendervaluta { private get; set; }
        public string ModtagerNavnAdresse { private get; set; }
        public string ModtagerBank { private get; set; }
        public string MeddelelseTilModtager { get; set; }
        public string MeddelelseTilAfsenderBank { private get; set; }
        public string Kurstype { private get; set; }
        public string Terminskontraktnr { private get; set; }
        public string TerminskursAftaltkurs { private get; set; }
        public string Omkostningskonto { private get; set; }
        public string Omkostninger { private get; set; }
        public string Anmeldelse { private get; set; }
        public string ModtagersHjemland { private get; set; }
        public string Formålskode { private get; set; }
        public string Indførsel { private get; set; }
        public string Betalingsformål { private get; set; }
        public string CardCode { private get; set; }
        #endregion

        /// <summary>
        /// Records for the same vendor sort by payment date, earliest first. Otherwise the vendor
        /// code decides the order.
        /// </summary>
        public int CompareTo(OvuTransferKas other)
        {
            if (CardCode.CompareTo(other.CardCode) != 0)
                return CardCode.CompareTo(other.CardCode);

            return Betalingsdato.CompareTo(other.Betalingsdato);
        }

        public override string ToString()
        {
            // Two decimals, a comma as decimal mark and no grouping: 1234.5 becomes "1234,50" (7
            // characters), and the loop then adds 7 leading spaces to reach 14.
            NumberFormatInfo s = new NumberFormatInfo();
            s.NumberDecimalDigits = 2;
            s.NumberDecimalSeparator = ",";
            s.NumberGroupSeparator = string.Empty;

            string belob = Modtagerbeløb.ToString("N", s);
            while (belob.Length < 14)
                belob = " " + belob;

            string meddelelse = MeddelelseTilModtager;
            // A shorter message is padded with trailing spaces, and a longer one is cut, so the
            // field is always exactly 140 characters.
            if (meddelelse.Length < 140)
                while (meddelelse.Length < 140)
                    meddelelse += " ";
            else
                meddelelse = meddelelse.Substring(0, 140);

            // The sender amount field is always 14 spaces.
            string afsenderbelob = string.Empty;
            while (afsenderbelob.Length < 14)
                afsenderbelob = " " + afsenderbelob;
            // Fields other than the amount and the message are neither padded nor trimmed here.
            // Their width in the line is whatever the caller assigned.
            return RecordType + Betalingsdato.ToString("ddMMyyyy", CultureInfo.InvariantCulture) + Overførselstype + FraKonto + ModtagerIbanKontonr + ModtagerValutaKode + belob +
                   Afsendervaluta + afsenderbelob + ModtagerNavnAdresse + ModtagerBank + meddelelse + MeddelelseTilAfsenderBank + Kurstype + Terminskontraktnr + TerminskursAftaltkurs + SeperatOmkostningskonto +
                   Omkostningskonto + Omkostninger + Anmeldelse + ModtagersHjemland + Formålskode + Indførsel + Betalingsformål;
        }
    }
}
