using System;
using System.IO;

[assembly: Tests.AddonModule(typeof(RecurringInvoices.Module), "RecurringInvoices")]

namespace Tests.RecurringInvoices
{
    /// <summary>
    /// The company data the recurring invoice jobs work on, written once into the add-on's company
    /// database: customers with a contact person, items with prices, two invoice series and a
    /// payment term.
    /// </summary>
    internal static class Company
    {
        private static bool _filled;

        /// <summary>Where the list report writes its PDF.</summary>
        public static readonly string PdfFile = string.Format("{0}\\recurring_invoices.pdf", Path.GetTempPath());

        public static void Fill()
        {
            if (_filled)
            {
                return;
            }
            _filled = true;
            // Client columns the jobs read that the company database stand-in does not have yet.
            AddColumn("OADM", "UseMltDims NVARCHAR");
            AddColumn("OADM", "AllowFuPos NVARCHAR");
            AddColumn("OSPP", "EXPAND NVARCHAR");
            AddonFixture.Sql("UPDATE OADM SET CompnyName = 'Nordlys ApS', DfSVATItem = 'S1', UseMltDims = 'N', AllowFuPos = 'N'");
            AddonFixture.Sql("INSERT INTO OVTG (Code, Name, Category, Rate) VALUES ('S1', 'Sales 25%', 'O', 25), ('S0', 'Sales 0%', 'O', 0)");
            AddonFixture.Sql("INSERT INTO OCTG (GroupNum, PymntGroup, ExtraMonth, ExtraDays, VolumDscnt) VALUES (1, 'Net 30', 0, 30, '2.5')");
            AddonFixture.Sql("INSERT INTO OSLP (SlpCode, SlpName) VALUES (-1, '-No Sales Employee-'), (3, 'Sara')");
            AddonFixture.Sql("INSERT INTO NNM1 (ObjectCode, Series, SeriesName, InitialNum, NextNumber) VALUES ('13', 1, 'Primary', 1, 1), ('13', 7, 'Abonnement', 7000, 7000)");
            AddonFixture.Sql("INSERT INTO OPLN (ListNum, ListName) VALUES (1, 'Base price')");
            AddonFixture.Sql("INSERT INTO OCRD (CardCode, CardName, CardType, Currency, ECVatGroup, SlpCode, GroupNum, ListNum, Discount, CntctPrsn, Address, ZipCode, City, Country) VALUES " +
                             "('C100', 'Alfa A/S', 'C', 'DKK', 'S1', 3, 1, 1, 0, 'Anna', 'Strandvej 5', '2900', 'Hellerup', 'DK'), " +
                             "('C200', 'Beta ApS', 'C', '##', 'S0', -1, 1, 1, 0, 'Bo', 'Vestergade 9', '8000', 'Aarhus', 'DK')");
            AddonFixture.Sql("INSERT INTO OCPR (CntctCode, CardCode, Name) VALUES (11, 'C100', 'Anna'), (21, 'C200', 'Bo')");
            AddonFixture.Sql("INSERT INTO OITM (ItemCode, ItemName, SellItem, DfltWH) VALUES ('SUP', 'Support agreement', 'Y', '01'), ('HOST', 'Hosting', 'Y', '01')");
            AddonFixture.Sql("INSERT INTO ITM1 (ItemCode, PriceList, Currency, Price) VALUES ('SUP', 1, 'DKK', 100), ('HOST', 1, 'DKK', 40)");
        }

        /// <summary>
        /// Writes an active invoice template for a day and the months given (e.g. "MAR", "JAN FEB")
        /// with one line of item SUP, 2 at 100 less 10 %, and its history of earlier runs none.
        /// </summary>
        public static void Template(int docEntry, string cardCode, int day, string months, string comments = "Support [Month] [Year]", string currency = "", string update = "N")
        {
            var flags = new[] { "JAN", "FEB", "MAR", "APR", "MAJ", "JUN", "JUL", "AUG", "SEP", "OKT", "NOV", "DEC" };
            AddonFixture.Sql("INSERT INTO [@BOY_ABON] (DocEntry, DocNum, U_BOY_FP, U_BOY_FPN, U_BOY_DAG, U_BOY_AKT, U_BOY_KOM, U_BOY_CUR, U_BOY_SER, U_BOY_PAYT, U_BOY_SAL, U_BOY_PRO, U_BOY_STY, U_BOY_INDI, U_BOY_DIS, U_BOY_TOT, U_BOY_CONT, U_BOY_CUSR, " +
                             string.Join(", ", Array.ConvertAll(flags, f => "U_BOY_" + f)) + ") VALUES (" + docEntry + ", " + docEntry + ", '" + cardCode + "', (SELECT CardName FROM OCRD WHERE CardCode = '" + cardCode + "'), " + day + ", 'Y', '" + comments + "', '" + currency + "', 7, 1, 3, '', -1, '', 5, 171, 11, 'Ref [Month]', " +
                             string.Join(", ", Array.ConvertAll(flags, f => months.Contains(f) ? "'Y'" : "'N'")) + ")");
            AddonFixture.Sql("INSERT INTO [@BOY_ABON_LINES] (DocEntry, LineId, VisOrder, U_BOY_ART, U_BOY_DESC, U_BOY_AMO, U_BOY_PRI, U_BOY_DIS, U_BOY_VATG, U_BOY_CUR, U_BOY_WH, U_BOY_SAL, U_BOY_TOT, U_BOY_UPDA) " +
                             "VALUES (" + docEntry + ", 1, 0, 'SUP', 'Old text', 2, 90, 10, 'S1', '" + currency + "', '01', 3, 162, '" + update + "')");
        }

        private static void AddColumn(string table, string column)
        {
            if (AddonFixture.Value("SELECT COUNT(*) FROM pragma_table_info('" + table + "') WHERE name = '" + column.Split(' ')[0] + "'") == "0")
            {
                AddonFixture.Sql("ALTER TABLE " + table + " ADD COLUMN " + column);
            }
        }

        /// <summary>Closes every open form of a type, as the user does.</summary>
        public static void CloseAll(this AddonFixture addon, string formType)
        {
            while (!addon.Run("close " + formType).StartsWith("[error]"))
            {
            }
        }
    }
}
