using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using iTextSharp.text.pdf;
using SBO.Businesslogic;
using SBO.DI;
using Xunit;

[assembly: Tests.AddonModule(typeof(AccountBalance.Module), "AccountBalance")]

namespace Tests.AccountBalance
{
    /// <summary>
    /// Once the add-on runs (tests/Common), fills the company with two customers, a
    /// supplier and their journal lines.
    /// </summary>
    public sealed class AccountBalanceFixture
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "account-balance-" + Guid.NewGuid().ToString("N"));

        /// <summary>Where the report writes its PDF.</summary>
        public readonly string PdfFile = string.Format("{0}\\Account Balance.pdf", Path.GetTempPath());

        private static bool _filled;

        public AccountBalanceFixture()
        {
            new Tests.AddonFixture();
            Directory.CreateDirectory(Folder);
            if (_filled)
            {
                return;
            }

            _filled = true;
            Sql("UPDATE OADM SET CompnyName = 'Nordlys ApS', CaredType = '71', PBSNumber = '12345678', BankCountr = 'DK', DflBnkCode = 'DB', DflBnkAcct = '4433221100', DflBranch = '3001'");
            Sql("INSERT INTO ADM1 (Street, ZipCode, City) VALUES ('Havnegade 1', '1058', 'Copenhagen')");
            Sql("INSERT INTO OADP (AttachPath) VALUES ('')");
            Sql("INSERT INTO OADF (Code, Format) VALUES ('1', '$1$N$3 $2')");
            Sql("INSERT INTO OCRY (Code, Name, AddrFormat, IsEC, TaxIdDigts) VALUES ('DK', 'Denmark', 1, 'Y', 8)");
            Sql("INSERT INTO OCRG (GroupCode, GroupName, GroupType) VALUES (100, 'Customers', 'C')");
            Sql("INSERT INTO OCRD (CardCode, CardName, CardType, GroupCode, Address, ZipCode, City, Country, QryGroup1, QryGroup2) VALUES " +
                "('10001', 'Alfa A/S', 'C', 100, 'Strandvej 5', '2900', 'Hellerup', 'DK', 'N', 'Y'), " +
                "('10002', 'Beta ApS', 'C', 100, 'Vestergade 9', '8000', 'Aarhus', 'DK', 'Y', 'N'), " +
                "('C-X', 'Gamma Ltd', 'C', 100, 'High St 1', 'N1', 'London', 'DK', 'N', 'N'), " +
                "('10003', 'Zeta A/S', 'C', 100, 'Bygaden 4', '7100', 'Vejle', 'DK', 'N', 'N'), " +
                "('19', 'Epsilon I/S', 'C', 100, 'Torvet 3', '4000', 'Roskilde', 'DK', 'N', 'N'), " +
                "('70001', 'Delta Supply', 'S', 101, 'Kajen 2', '5000', 'Odense', 'DK', 'N', 'N')");
            // 10001: 500 brought forward, then an invoice of 1,000 and a payment of 400 in January 2024.
            Sql("INSERT INTO JDT1 (TransId, Line_ID, ShortName, TransType, BaseRef, RefDate, DueDate, LineMemo, Debit, Credit, BalDueDeb, BalDueCred) VALUES " +
                "(1, 0, '10001', '13', '90', '20231210', '20240110', 'Invoice 90', 500, 0, 500, 0), " +
                "(2, 0, '10001', '13', '101', '20240105', '20240205', 'Invoice 101', 1000, 0, 1000, 0), " +
                "(3, 0, '10001', '24', '201', '20240120', '20240120', 'Payment 201', 0, 400, 0, 400), " +
                "(4, 0, '10002', '13', '102', '20240115', '20240215', 'Invoice 102', 250, 0, 250, 0), " +
                "(5, 0, 'C-X', '13', '103', '20240115', '20240215', 'Invoice 103', 75, 0, 75, 0), " +
                "(6, 0, '70001', '18', '301', '20240112', '20240212', 'Bill 301', 0, 640, 0, 640), " +
                "(7, 0, '19', '13', '104', '20240116', '20240216', 'Invoice 104', 60, 0, 60, 0)");
            // The add-on read the company and countries while starting, before this data.
            B1CompanyInfo.ClearCache();
            CountryHelper.Refresh();
        }

        public string Run(string line)
        {
            return SAPbouiCOM.Client.Execute(line);
        }

        public static void Sql(string sql)
        {
            B1Recordset.DoQuery(sql);
        }

        public static string Value(string sql)
        {
            return B1Recordset.GetStringValueFromSQL(sql);
        }

        /// <summary>Each row of a query as its values joined with "|".</summary>
        public static string[] Rows(string sql)
        {
            var rs = new B1Recordset(sql);
            var rows = new System.Collections.Generic.List<string>();
            for (; !rs.EoF; rs.MoveNext())
            {
                rows.Add(string.Join("|", Enumerable.Range(0, rs.InnerRecordset.Fields.Count).Select(i => System.Convert.ToString(rs[i].Value, System.Globalization.CultureInfo.InvariantCulture))));
            }
            return rows.ToArray();
        }

        /// <summary>Opens the report form from one of its menus for a range of customers (or, after
        /// choosing suppliers, suppliers) in January 2024.</summary>
        public void OpenReport(string bpFrom, string bpTo, string menu = "BOY_10_KONTOUDTOG1", string partnerType = "BOY_30")
        {
            CloseAll("BOY_10_KONTOUDTOG");
            Run("menu " + menu);
            Run("click BOY_10_KONTOUDTOG " + partnerType);
            Run("set BOY_10_KONTOUDTOG BOY_10 " + bpFrom);
            Run("set BOY_10_KONTOUDTOG BOY_11 " + bpTo);
            Run("set BOY_10_KONTOUDTOG BOY_8 20240101");
            Run("set BOY_10_KONTOUDTOG BOY_9 20240131");
        }

        /// <summary>Closes every open form of a type, as the user does.</summary>
        public void CloseAll(string formType)
        {
            while (!Run("close " + formType).StartsWith("[error]"))
            {
            }
        }

        /// <summary>Presses the report button and returns the client's output; the PDF of an earlier run is removed first.</summary>
        public string Produce()
        {
            File.Delete(PdfFile);
            return Run("click BOY_10_KONTOUDTOG BOY_23");
        }

        /// <summary>The texts shown on each page of the PDF the report wrote, one line each.</summary>
        public string[] PdfPages()
        {
            var reader = new PdfReader(PdfFile);
            var pages = new string[reader.NumberOfPages];
            for (var i = 0; i < pages.Length; i++)
            {
                var content = Encoding.GetEncoding(1252).GetString(reader.GetPageContent(i + 1));
                pages[i] = string.Join("\n", Regex.Matches(content, @"\((.*)\)Tj").Cast<Match>().Select(m => m.Groups[1].Value.Trim()));
            }
            reader.Close();
            return pages;
        }
    }

}
