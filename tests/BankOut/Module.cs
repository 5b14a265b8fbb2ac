[assembly: Tests.AddonModule(typeof(BankOut.Module), "BankOut")]

namespace Tests.BankOut
{
    /// <summary>The company data and client steps the Bank Out tests share.</summary>
    internal static class Bank
    {
        private static bool _seeded;

        /// <summary>A Danish company with a bank account, a payment method (card type 71) and a foreign bank, once per test process.</summary>
        public static void Seed()
        {
            if (_seeded) return;
            _seeded = true;
            AddonFixture.Sql("INSERT INTO OACT (AcctCode, AcctName, Postable) VALUES ('5820', 'Bank', 'Y')");
            AddonFixture.Sql("UPDATE OADM SET CompnyName = 'Firma', MainCurncy = 'DKK', SysCurrncy = 'DKK'");
            AddonFixture.Sql("INSERT INTO OPYM (PayMethCod, BankCountr, Branch, DflAccount, TrnsType) VALUES ('P71', 'DK', '1234', '5678', 71)");
            AddonFixture.Sql("INSERT INTO ODSC (AbsEntry, BankName, SwiftNum) VALUES (1, 'Bank AG', 'BANKDEFF')");
        }

        /// <summary>A supplier paid in <paramref name="format"/> with its bank account (reg. 4321, account 98765).</summary>
        public static void Vendor(string code, string format)
        {
            AddonFixture.Sql("INSERT INTO OCRD (CardCode, CardName, CardType, U_BOY_BAFO, U_BOY_OMK, PymCode, BankCountr, BankCode, DflAccount, DflBranch, DflBankKey) " +
                             "VALUES ('" + code + "', 'Vendor " + code + "', 'S', '" + format + "', 'Deles', 'P71', 'DK', 'DB', '98765', '4321', '1')");
            AddonFixture.Sql("INSERT INTO OCRB (CardCode, Country, BankCode, Account, Branch, IBAN, UsrNumber1) VALUES ('" + code + "', 'DK', 'DB', '98765', '4321', 'DE89370400440532013000', '12345678')");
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
    }
}
