[assembly: Tests.AddonModule(typeof(BankIn.Module), "BankIn")]

namespace Tests.BankIn
{
    /// <summary>The company data and client steps the Bank In tests share.</summary>
    internal static class Bank
    {
        private static bool _seeded;

        /// <summary>A bank account and two customers, once per test process.</summary>
        public static void Seed()
        {
            if (_seeded) return;
            _seeded = true;
            AddonFixture.Sql("INSERT INTO OACT (AcctCode, AcctName, Postable) VALUES ('5820', 'Bank', 'Y')");
            AddonFixture.Sql("INSERT INTO OCRD (CardCode, CardName, CardType) VALUES ('C1', 'Customer One', 'C'), ('C2', 'Customer Two', 'C')");
        }

        /// <summary>Runs client commands and returns what the client printed.</summary>
        public static string Do(this AddonFixture addon, params string[] lines)
        {
            var output = "";
            foreach (var line in lines) output += addon.Run(line);
            return output;
        }

        /// <summary>Closes the open forms of these types, so the next command names a new form.</summary>
        public static void Close(this AddonFixture addon, params string[] formTypes)
        {
            foreach (var type in formTypes)
                while (!addon.Run("close " + type).Contains("[error]")) { }
        }

        /// <summary>An EDI4 payment record: invoice number at position 10 (5 digits), customer at 15, date, amount.</summary>
        public static string Edi4Line(int docNum, string cardCode, string date, string units, string cents)
        {
            return ("FI030    " + docNum.ToString("00000") + cardCode).PadRight(56) + date + units + cents;
        }
    }
}
