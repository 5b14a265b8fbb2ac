/*
 * Supplies the bank formats and their sub-formats as code-to-text dictionaries. GetBankFormats
 * lists one entry per bank. GetAllBankSubFormatsAsValidValues lists every sub-format behind a "-"
 * placeholder. GetBankSubFormatsFromBank keeps only one bank's sub-formats. Every key comes from
 * the nested BankFormats constants, where each sub-format code is the bank Id, an underscore and a
 * suffix. The sub-format texts are written out twice, once in the full list and once per bank, so
 * a text changed in one method must be changed in the other to keep them the same.
 */
using System.Collections.Generic;

namespace BankOut.Control
{
    /// <summary>
    /// Holds no state; each call builds a new dictionary, so a caller may change the result without
    /// affecting later calls.
    /// </summary>
    public static class BankFormatController
    {
        /// <summary>
        /// A list of banks and defined banks and not banksubsformats
        /// </summary>
        public static Dictionary<string, string> GetBankFormats()
        {
            // Dictionary.Add throws ArgumentException on a repeated key, so each bank Id must be
            // unique. Adding a bank means adding its Id and Name here and its sub-formats in both
            // methods below.
            var result = new Dictionary<string, string>();
            result.Add(BankFormats.PortalBank.Id, BankFormats.PortalBank.Name);
            result.Add(BankFormats.DboOnline.Id, BankFormats.DboOnline.Name);
            result.Add(BankFormats.UnitelEdi4.Id, BankFormats.UnitelEdi4.Name);
            result.Add(BankFormats.JyskeBd.Id, BankFormats.JyskeBd.Name);
            result.Add(BankFormats.Handelsbanken.Id, BankFormats.Handelsbanken.Name);
            result.Add(BankFormats.Sydbank.Id, BankFormats.Sydbank.Name);
            return result;
        }
        public static Dictionary<string, string> GetAllBankSubFormatsAsValidValues()
        {
            // The "-" entry has the same key and text and comes before the 18 real sub-format
            // codes, giving a choice that is not a sub-format.
            var result = new Dictionary<string, string>
                {
                    {"-", "-"}
                };
            result.Add(BankFormats.PortalBank.Kto, "KAS: Kontooverførsler");
            result.Add(BankFormats.PortalBank.Inb, "KAS: Indbetalingskort 71, 73, 75");
            result.Add(BankFormats.PortalBank.Ovu, "KAS: Overførsel til udlandet");
            result.Add(BankFormats.DboOnline.Kto, "DBO: Kontooverførsler");
            result.Add(BankFormats.DboOnline.Inb, "DBO: Indbetalingskort 71");
            result.Add(BankFormats.DboOnline.Ovu, "DBO: Overførsel til udlandet");
            result.Add(BankFormats.DboOnline.OvuGermany, "DBO: Overførsel til udlandet fra Tyskland");
            result.Add(BankFormats.UnitelEdi4.Kto, "UNI: Kontooverførsler");
            result.Add(BankFormats.UnitelEdi4.Inb, "UNI: Indbetalingskort");
            result.Add(BankFormats.UnitelEdi4.Ovu, "UNI: Overførsel til udlandet");
            result.Add(BankFormats.JyskeBd.Kto, "JBD: Kontooverførsler");
            result.Add(BankFormats.JyskeBd.Inb, "JBD: Indbetalingskort 71");
            result.Add(BankFormats.Handelsbanken.Kto, "HAN: Kontooverførsler");
            result.Add(BankFormats.Handelsbanken.Inb, "HAN: Indbetalingskort 71");
            result.Add(BankFormats.Handelsbanken.Ovu, "HAN: Overførsel til udlandet");
            result.Add(BankFormats.Sydbank.Kto, "SYD: Kontooverførsler");
            result.Add(BankFormats.Sydbank.Inb, "SYD: Indbetalingskort 71");
            result.Add(BankFormats.Sydbank.Ovu, "SYD: Overførsel til udlandet");
            return result;
        }
        /// <summary>
        /// Uses separate if blocks with exact, case-sensitive string equality against each bank Id;
        /// at most one block matches because the Ids differ. An unknown Id, null or "-" returns an
        /// empty dictionary, and unlike the full list no "-" placeholder is added. Example: passing
        /// "JBD" returns two entries, JBD_KTO and JBD_INB.
        /// </summary>
        public static Dictionary<string, string> GetBankSubFormatsFromBank(string bankFormat)
        {
            var result = new Dictionary<string, string>();

            if (bankFormat == BankFormats.PortalBank.Id)
            {
                result.Add(BankFormats.PortalBank.Kto, "KAS: Kontooverførsler");
                result.Add(BankFormats.PortalBank.Inb, "KAS: Indbetalingskort 71, 73, 75");
                result.Add(BankFormats.PortalBank.Ovu, "KAS: Overførsel til udlandet");
            }

            if (bankFormat == BankFormats.DboOnline.Id)
            {
                result.Add(BankFormats.DboOnline.Kto, "DBO: Kontooverførsler");
                result.Add(BankFormats.DboOnline.Inb, "DBO: Indbetalingskort 71");
                result.Add(BankFormats.DboOnline.Ovu, "DBO: Overførsel til udlandet");
                result.Add(BankFormats.DboOnline.OvuGermany, "DBO: Overførsel til udlandet fra Tyskland");
            }
            if (bankFormat == BankFormats.UnitelEdi4.Id)
            {
                result.Add(BankFormats.UnitelEdi4.Kto, "UNI: Kontooverførsler");
                result.Add(BankFormats.UnitelEdi4.Inb, "UNI: Indbetalingskort");
                result.Add(BankFormats.UnitelEdi4.Ovu, "UNI: Overførsel til udlandet");
            }
            if (bankFormat == BankFormats.JyskeBd.Id)
            {
                result.Add(BankFormats.JyskeBd.Kto, "JBD: Kontooverførsler");
                result.Add(BankFormats.JyskeBd.Inb, "JBD: Indbetalingskort 71");
            }
            if (bankFormat == BankFormats.Handelsbanken.Id)
            {
                result.Add(BankFormats.Handelsbanken.Kto, "HAN: Kontooverførsler");
                result.Add(BankFormats.Handelsbanken.Inb, "HAN: Indbetalingskort 71");
                result.Add(BankFormats.Handelsbanken.Ovu, "HAN: Overførsel til udlandet");
            }
            if (bankFormat == BankFormats.Sydbank.Id)
            {
                result.Add(BankFormats.Sydbank.Kto, "SYD: Kontooverførsler");
                result.Add(BankFormats.Sydbank.Inb, "SYD: Indbetalingskort 71");
                result.Add(BankFormats.Sydbank.Ovu, "SYD: Overførsel til udlandet");
            }

            return result;
        }

        /// <summary>
        /// Each sub-format code is the bank Id, an underscore and a suffix, so KAS_KTO belongs to
        /// bank KAS.
        /// </summary>
        public struct BankFormats
        {
            public struct PortalBank
            {
                public const string Id = "KAS";
                public const string Name = "Portalbank KaSel";
                public const string Kto = "KAS_KTO";
                public const string Inb = "KAS_INB";
                public const string Ovu = "KAS_OVU";
            }
            public struct DboOnline
            {
                public const string Id = "DBO";
                public const string Name = "Danske Bank Business Online";
                public const string Kto = "DBO_KTO";
                public const string Inb = "DBO_INB";
                public const string Ovu = "DBO_OVU";
                /// <summary>
                /// Only this bank has a fourth sub-format, so its lists hold four entries.
                /// </summary>
                public const string OvuGermany = "DBO_OVUDE";
            }

            public struct UnitelEdi4
            {
                public const string Id = "UNI";
                public const string Name = "Nordea Unitel";
                public const string Kto = "UNI_KTO";
                public const string Inb = "UNI_INB";
                public const string Ovu = "UNI_OVU";
            }

            /// <summary>
            /// This bank has no Ovu code, so both lists hold just two entries for it. Ktodef and
            /// Inbdef end in .def and appear in neither list.
            /// </summary>
            public struct JyskeBd
            {
                public const string Id = "JBD";
                public const string Name = "Jyske Bank Danmark";
                public const string Kto = "JBD_KTO";
                public const string Ktodef = "JBD_KTO_DEF.def";
                public const string Inb = "JBD_INB";
                public const string Inbdef = "JBD_INB_DEF.def";
            }

            public struct Handelsbanken
            {
                public const string Id = "HAN";
                public const string Name = "Handelsbanken";
                public const string Kto = "HAN_KTO";
                public const string Inb = "HAN_INB";
                public const string Ovu = "HAN_OVU";
            }

            public struct Sydbank
            {
                public const string Id = "SYD";
                public const string Name = "Sydbank";
                public const string Kto = "SYD_KTO";
                public const string Inb = "SYD_INB";
                public const string Ovu = "SYD_OVU";
            }


        }
    }
}
