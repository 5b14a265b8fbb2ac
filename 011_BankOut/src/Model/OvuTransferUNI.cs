/*
 * Holds one transfer record as string properties and renders it by joining them in a fixed order.
 * Every value, including amount and transfer date, is kept as text, so any formatting must happen
 * before assignment. Objects sort by CardCode and then by the transfer-date text, so a sorted list
 * keeps entries for the same card code and date next to each other. Values can be set from
 * outside, but only the class's own ToString and CompareTo can read them.
 */
using SBO.Businesslogic;
using System;

namespace BankOut.Model
{
    public class OvuTransferUni : IComparable<OvuTransferUni>
    {

        /// <summary>
        /// Every property starts as an empty string. ToString therefore never joins a null, and
        /// CompareTo can compare CardCode and Overførselsdato on a freshly built object.
        /// </summary>
        public OvuTransferUni()
        {
            CardCode                        = "";
            MeddelelseTilNordea             = "";
            AlternativAfsender              = "";
            AlternativAfsenderAntalLinier   = "";
            ModtagerMeddelelse              = "";
            ModtagerMeddelelseAntal         = "";
            Modtagernavn                    = "";
            ModtagernavnAntal               = "";
            Filler                          = "";
            Landekode                       = "";
            SwiftAdresse                    = "";
            Modtagerbank                    = "";
            KontoinformationBeløbsmodtager  = "";
            Bankkode                        = "";
            Omkostningskode                 = "";
            Kurs                            = "";
            Kursreference                   = "";
            Egenreference                   = "";
            Overførselsdato                 = "";
            Modværdi                        = "";
            Valutakode                      = "";
            Beløb                           = "";
            KontoinformationBeløbsafsender  = "";
            Art                             = "";
            Type                            = "";
            this.System                     = "";
            AdvisType                       = "";
        }

        /// <summary>
        /// The constructor and ToString write this.System to name this property explicitly, because
        /// it shares its name with the System namespace.
        /// </summary>
        public string System { private get; set; }
        public string Type { private get; set; }
        public string Art { private get; set; }
        public string AdvisType { private get; set; }
        public string KontoinformationBeløbsafsender { private get; set; }
        public string Beløb { private get; set; }
        public string Valutakode { private get; set; }
        public string Modværdi { private get; set; }
        public string Overførselsdato { private get; set; }
        public string Egenreference { private get; set; }
        public string Kursreference { private get; set; }
        public string Kurs { private get; set; }
        public string Omkostningskode { private get; set; }
        public string Bankkode { private get; set; }
        public string KontoinformationBeløbsmodtager { private get; set; }
        public string Modtagerbank { private get; set; }
        public string SwiftAdresse { private get; set; }
        public string Landekode { private get; set; }
        public string Filler { private get; set; }
        public string ModtagernavnAntal { private get; set; }
        public string Modtagernavn { private get; set; }
        public string ModtagerMeddelelseAntal { private get; set; }
        public string ModtagerMeddelelse { private get; set; }
        public string AlternativAfsenderAntalLinier { private get; set; }
        public string AlternativAfsender { private get; set; }
        public string MeddelelseTilNordea { private get; set; }

        /// <summary>
        /// CardCode is never part of ToString; it is only the first sort key.
        /// </summary>
        public string CardCode { private get; set; }

        /// <summary>
        /// Orders by CardCode, then by Overførselsdato as a string comparison. Dates therefore sort
        /// in time order only when written in a year-month-day form.
        /// </summary>
        public int CompareTo(OvuTransferUni other)
        {
            if (CardCode.CompareTo(other.CardCode) != 0)
                return CardCode.CompareTo(other.CardCode);

            return Overførselsdato.CompareTo(other.Overførselsdato);
        }

        /// <summary>
        /// Joins every property except CardCode in declaration order, with no separators, padding
        /// or truncation. Any column width must already be built into each value.
        /// </summary>
        public override string ToString()
        {
            return
                this.System +
                Type +
                Art +
                AdvisType +
                KontoinformationBeløbsafsender +
                Beløb +
                Valutakode +
                Modværdi +
                Overførselsdato +
                Egenreference +
                Kursreference +
                Kurs +
                Omkostningskode +
                Bankkode +
                KontoinformationBeløbsmodtager +
                Modtagerbank +
                SwiftAdresse +
                Landekode +
                Filler +
                ModtagernavnAntal +
                Modtagernavn +
                ModtagerMeddelelseAntal +
                ModtagerMeddelelse +
                AlternativAfsenderAntalLinier +
                AlternativAfsender +
                MeddelelseTilNordea;
        }
    }
}
