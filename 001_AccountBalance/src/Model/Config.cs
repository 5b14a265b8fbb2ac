/*
 * Holds one fixed set of sixty-two settings: a KundeLeverandør string, From and To values kept
 * both as strings and as DateTimes, two line counts, a group of Chk flags, and for each of eleven
 * sections a Cmb string, an Edi...Str integer and a Fed and Kursiv flag. Every value comes in
 * through the single constructor, which copies each argument into its same-named property. All
 * setters are private, so code outside the class can read a built instance but never change it. A
 * caller must therefore have every value ready before construction.
 */
using System;

namespace AccountBalance.Model
{
    /// <summary>
    /// The class has no parameterless constructor and no defaults. Serializers or object
    /// initializers that need settable public properties cannot fill it, so instances can only be
    /// made by calling the constructor below.
    /// </summary>
    public class Config
    {
        /// <summary>
        /// Stored exactly as passed, so null or an empty string are kept as they are.
        /// </summary>
        public string KundeLeverandør { get; private set; }
        public string RdoDatoFra { get; private set; }
        public DateTime EdiFastDatoFra { get; private set; }
        public string RdoDatoTil { get; private set; }
        public DateTime EdiFastDatoTil { get; private set; }
        /// <summary>
        /// The two line counts are plain ints with no range check. Zero or a negative value passes
        /// through unchanged, so any code that divides or loops by EdiAntalLinierPrSide must guard
        /// against it itself.
        /// </summary>
        public int EdiAntalLinierPrSide { get; private set; }
        public int EdiAntalLinierFraTop { get; private set; }
        public bool ChkAddToInvoiceTable { get; private set; }
        public bool ChkVisKunÅbneTransaktioner { get; private set; }
        public bool ChkVisIkkeForfalsbeløb { get; private set; }
        public bool ChkIndbetalingskort { get; private set; }
        public bool ChkVisBeløbOgForfaldsdato { get; private set; }
        public bool ChkOnlyFikNumber { get; private set; }
        public int EdiAdresseStr { get; private set; }
        public int EdiOverskriftStr { get; private set; }
        public int EdiHeaderInfoStr { get; private set; }
        public int EdiLinieHeaderStr { get; private set; }
        public int EdiLinierStr { get; private set; }
        public int EdiForfaldsbeløbStr { get; private set; }
        public int EdiGiroKreditoNrStr { get; private set; }
        public int EdiGiroAdresserStr { get; private set; }
        public int EdiGiroBeløbStr { get; private set; }
        public int EdiGiroFikNrStr { get; private set; }
        public int EdiTekstStr { get; private set; }
        /// <summary>
        /// The Cmb and Edi members spell the section GiroKreditoNr, while the Fed and Kursiv flags
        /// spell it GiroKreditorNr. A search for one section needs both spellings.
        /// </summary>
        public string CmbAdresse { get; private set; }
        public string CmbOverskrift { get; private set; }
        public string CmbHeaderInfo { get; private set; }
        public string CmbLinieHeader { get; private set; }
        public string CmbLiner { get; private set; }
        public string CmbForfaldsbeløb { get; private set; }
        public string CmbGiroKreditoNr { get; private set; }
        public string CmbGiroAdresser { get; private set; }
        public string CmbGiroBeløb { get; private set; }
        public string CmbGiroFikNr { get; private set; }
        public string CmbTekst { get; private set; }
        /// <summary>
        /// Tekst is a separate value from the Tekst section's CmbTekst, EdiTekstStr, ChkTekstFed
        /// and ChkTekstKursiv, and comes from its own constructor argument.
        /// </summary>
        public string Tekst { get; private set; }
        public bool ChkAdresseFed { get; private set; }
        public bool ChkOverskriftFed { get; private set; }
        public bool ChkHeaderInfoFed { get; private set; }
        public bool ChkLinieHeaderFed { get; private set; }
        public bool ChkLinierFed { get; private set; }
        public bool ChkForfaldsbeløbFed { get; private set; }
        public bool ChkGiroKreditorNrFed { get; private set; }
        public bool ChkGiroAdresserFed { get; private set; }
        public bool ChkGiroBeløbFed { get; private set; }
        public bool ChkGiroFikNrFed { get; private set; }
        public bool ChkTekstFed { get; private set; }
        /// <summary>
        /// There are eleven Kursiv flags, matching the Fed flags section for section, so a section
        /// can have both set.
        /// </summary>
        public bool ChkAdresseKursiv { get; private set; }
        public bool ChkOverskriftKursiv { get; private set; }
        public bool ChkHeaderInfoKursiv { get; private set; }
        public bool ChkLinieHeaderKursiv { get; private set; }
        public bool ChkLinierKursiv { get; private set; }
        public bool ChkForfaldsbeløbKursiv { get; private set; }
        public bool ChkGiroKreditorNrKursiv { get; private set; }
        public bool ChkGiroAdresserKursiv { get; private set; }
        public bool ChkGiroBeløbKursiv { get; private set; }
        public bool ChkGiroFikNrKursiv { get; private set; }
        public bool ChkTekstKursiv { get; private set; }
        public bool ChkVisFirmaAdresse { get; private set; }
        public bool ChkVisBankOplysninger { get; private set; }
        public bool ChkVisOverskrift { get; private set; }
        public bool ChkVisGiroAdresser { get; private set; }

        /// <summary>
        /// The parameters are not in property order. They are grouped by type and sorted by name
        /// within each group: thirty-two bools, then the eleven cmb strings, then thirteen ints,
        /// then four strings, then two DateTimes. Adjacent arguments of the same type can be
        /// swapped without a compile error, so named arguments are the reliable way to call it.
        /// </summary>
        public Config(bool chkAddToInvoiceTable, bool chkAdresseFed, bool chkAdresseKursiv, bool chkForfaldsbeløbFed, 
                      bool chkForfaldsbeløbKursiv, bool chkGiroAdresserFed, bool chkGiroAdresserKursiv, bool chkGiroBeløbFed, bool chkGiroBeløbKursiv, 
                      bool chkGiroFikNrFed, bool chkGiroFikNrKursiv, bool chkGiroKreditorNrFed, bool chkGiroKreditorNrKursiv, bool chkHeaderInfoFed, 
                      bool chkHeaderInfoKursiv, bool chkIndbetalingskort, bool chkLinieHeaderFed, bool chkLinieHeaderKursiv, bool chkLinierFed, bool chkLinierKursiv, 
                      bool chkOnlyFikNumber, bool chkOverskriftFed, bool chkOverskriftKursiv, bool chkTekstFed, bool chkTekstKursiv, bool chkVisBankOplysninger, 
                      bool chkVisBeløbOgForfaldsdato, bool chkVisFirmaAdresse, bool chkVisGiroAdresser, bool chkVisIkkeForfalsbeløb, bool 
                      chkVisKunÅbneTransaktioner, bool chkVisOverskrift, string cmbAdresse, string cmbForfaldsbeløb, string cmbGiroAdresser, string cmbGiroBeløb, 
                      string cmbGiroFikNr, string cmbGiroKreditoNr, string cmbHeaderInfo, string cmbLiner, string cmbLinieHeader, string cmbOverskrift, 
                      string cmbTekst, int ediAdresseStr, int ediAntalLinierFraTop, int ediAntalLinierPrSide, int ediForfaldsbeløbStr, int ediGiroAdresserStr, 
                      int ediGiroBeløbStr, int ediGiroFikNrStr, int ediGiroKreditoNrStr, int ediHeaderInfoStr, int ediLinieHeaderStr, int ediLinierStr, 
                      int ediOverskriftStr, int ediTekstStr, string kundeLeverandør, string rdoDatoFra, string rdoDatoTil, string tekst, DateTime ediFastDatoFra, DateTime ediFastDatoTil)
        {
            // The DateTimes are assigned first. Order does not matter here because each assignment
            // only touches its own property.
            EdiFastDatoTil = ediFastDatoTil;
            EdiFastDatoFra = ediFastDatoFra;
            ChkAddToInvoiceTable = chkAddToInvoiceTable;
            ChkAdresseFed = chkAdresseFed;
            ChkAdresseKursiv = chkAdresseKursiv;
            ChkForfaldsbeløbFed = chkForfaldsbeløbFed;
            ChkForfaldsbeløbKursiv = chkForfaldsbeløbKursiv;
            ChkGiroAdresserFed = chkGiroAdresserFed;
            ChkGiroAdresserKursiv = chkGiroAdresserKursiv;
            ChkGiroBeløbFed = chkGiroBeløbFed;
            ChkGiroBeløbKursiv = chkGiroBeløbKursiv;
            ChkGiroFikNrFed = chkGiroFikNrFed;
            ChkGiroFikNrKursiv = chkGiroFikNrKursiv;
            ChkGiroKreditorNrFed = chkGiroKreditorNrFed;
            ChkGiroKreditorNrKursiv = chkGiroKreditorNrKursiv;
            ChkHeaderInfoFed = chkHeaderInfoFed;
            ChkHeaderInfoKursiv = chkHeaderInfoKursiv;
            ChkIndbetalingskort = chkIndbetalingskort;
            ChkLinieHeaderFed = chkLinieHeaderFed;
            ChkLinieHeaderKursiv = chkLinieHeaderKursiv;
            ChkLinierFed = chkLinierFed;
            ChkLinierKursiv = chkLinierKursiv;
            ChkOnlyFikNumber = chkOnlyFikNumber;
            ChkOverskriftFed = chkOverskriftFed;
            ChkOverskriftKursiv = chkOverskriftKursiv;
            ChkTekstFed = chkTekstFed;
            ChkTekstKursiv = chkTekstKursiv;
            ChkVisBankOplysninger = chkVisBankOplysninger;
            ChkVisBeløbOgForfaldsdato = chkVisBeløbOgForfaldsdato;
            ChkVisFirmaAdresse = chkVisFirmaAdresse;
            ChkVisGiroAdresser = chkVisGiroAdresser;
            ChkVisIkkeForfalsbeløb = chkVisIkkeForfalsbeløb;
            ChkVisKunÅbneTransaktioner = chkVisKunÅbneTransaktioner;
            ChkVisOverskrift = chkVisOverskrift;
            // The Cmb assignments do no null or empty check, so each property holds whatever
            // string was passed.
            CmbAdresse = cmbAdresse;
            CmbForfaldsbeløb = cmbForfaldsbeløb;
            CmbGiroAdresser = cmbGiroAdresser;
            CmbGiroBeløb = cmbGiroBeløb;
            CmbGiroFikNr = cmbGiroFikNr;
            CmbGiroKreditoNr = cmbGiroKreditoNr;
            CmbHeaderInfo = cmbHeaderInfo;
            CmbLiner = cmbLiner;
            CmbLinieHeader = cmbLinieHeader;
            CmbOverskrift = cmbOverskrift;
            CmbTekst = cmbTekst;
            // The Edi values are assigned in the same alphabetical order as their parameters,
            // which makes it easy to line this block up against the signature.
            EdiAdresseStr = ediAdresseStr;
            EdiAntalLinierFraTop = ediAntalLinierFraTop;
            EdiAntalLinierPrSide = ediAntalLinierPrSide;
            EdiForfaldsbeløbStr = ediForfaldsbeløbStr;
            EdiGiroAdresserStr = ediGiroAdresserStr;
            EdiGiroBeløbStr = ediGiroBeløbStr;
            EdiGiroFikNrStr = ediGiroFikNrStr;
            EdiGiroKreditoNrStr = ediGiroKreditoNrStr;
            EdiHeaderInfoStr = ediHeaderInfoStr;
            EdiLinieHeaderStr = ediLinieHeaderStr;
            EdiLinierStr = ediLinierStr;
            EdiOverskriftStr = ediOverskriftStr;
            EdiTekstStr = ediTekstStr;
            // These four strings come from the second string group, which sits after the ints in
            // the signature.
            KundeLeverandør = kundeLeverandør;
            RdoDatoFra = rdoDatoFra;
            RdoDatoTil = rdoDatoTil;
            // After the constructor returns, no member of this class changes any property again.
            Tekst = tekst;
        }
    }
}
