/*
 * For a business partner whose code parses as a number, this builds a 15-character key with a
 * check digit from the code and stores it on the account balance data. It then rebuilds that
 * partner's rows in the @BOY_ACCOUNT_BANK user table. UpdateBankInInformation runs
 * RemoveOldEntries before AddNewInvoiceData, so the table ends up holding only the open journal
 * lines that GetInvoiceData reads for the partner, each tagged with the same key. A code that does
 * not parse gets a placeholder text in place of the key, and the table is left as it is.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using B1Print.Model;
using Elderix.Utilities;
using SBO.DataAccess;
using SBO.DI;

namespace B1Print.Control
{
    public static class BankInIntegrationController
    {
        /// <summary>
        /// One open journal line for the partner. Debit and credit are kept as invariant-culture
        /// strings because they are written to string fields of the user table.
        /// </summary>
        private class InvoiceLine
        {
            public int DocNum { get; private set; }
            public int DocType { get; private set; }
            public string CardCode { get; private set; }
            public string Debit { get; private set; }
            public string Credit { get; private set; }

            public InvoiceLine(int docNum, int docType, string cardCode, string debit, string credit)
            {
                DocNum = docNum;
                DocType = docType;
                CardCode = cardCode;
                Debit = debit;
                Credit = credit;
            }
        }

        public static void UpdateBankInInformation(AccountBalanceData accountBalanceData, BusinessPartnerModel bpModel)
        {
            // This check comes first because GeneratePayInFormString converts each character of
            // the code to a single digit.
            if (IsBpSupportedForPayInForms(bpModel))
            {
                string payInFormKey = GeneratePayInFormString(bpModel);
                accountBalanceData.PayInFormKey = payInFormKey;

                // Deleting before inserting keeps rows from an earlier run from being duplicated.
                // Both steps match rows on the partner code stored in U_BOY_CUS.
                RemoveOldEntries(bpModel);
                AddNewInvoiceData(GetInvoiceData(bpModel), payInFormKey);
            }
            else
            {
                accountBalanceData.PayInFormKey = "<<BP CODES WITH ALPHANUMERIC CHARS CANNOT GENERATE PAY IN FORM KEY>>";
            }
        }

        private static bool IsBpSupportedForPayInForms(BusinessPartnerModel bpModel)
        {
            long l;
            // Parses with NumberStyles.Number and the invariant culture. The parsed value is
            // discarded; only whether parsing succeeds matters.
            return long.TryParse(bpModel.BpCode, NumberStyles.Number, CultureInfo.InvariantCulture, out l);
        }

        private static IEnumerable<BankInIntegrationController.InvoiceLine> GetInvoiceData(BusinessPartnerModel bpModel)
        {
            var retVal = new List<InvoiceLine>();
            var qb = new StringBuilder();

            qb.AppendFormat(@" SELECT ");
            qb.AppendFormat(@" T0.BalDueDeb AS Debit, ");
            qb.AppendFormat(@" T0.BalDueCred AS Credit, ");
            qb.AppendFormat(@" T0.TransType, ");
            qb.AppendFormat(@" T0.BaseRef ");
            qb.AppendFormat(@" FROM JDT1 T0 ");
            qb.AppendFormat(@" WHERE T0.shortName = N'{0}' ", Elderix.Utilities.StringHelper.PrepareAsSqlValue(bpModel.BpCode));
            qb.AppendFormat(@" AND ");
            // Only include lines that havn't been reconciled.
            qb.AppendFormat(@" (T0.BalDueDeb!=0 OR T0.BalDueCred!=0 OR T0.BalFcDeb!=0 OR T0.BalFcCred!=0) ");
            qb.AppendFormat(@" AND ");
            //Remember also see if there are recons with reconsums that are not equal to the line totals
            qb.AppendFormat(@" ( ");
            // A line also counts as open when its debit-side reconciled sum differs from its net
            // debit, or its credit-side sum differs from its net credit. The IS NULL test catches
            // lines with no reconciliation rows at all; for those, the two comparisons against a
            // NULL sum are not true in SQL.
            qb.AppendFormat(@" (SELECT ");
            qb.AppendFormat(@" SUM(TS0.ReconSum) ");
            qb.AppendFormat(@" FROM ITR1 TS0 ");
            qb.AppendFormat(@" WHERE TS0.TransId = T0.TransId ");
            qb.AppendFormat(@" AND TS0.TransRowId=T0.Line_ID ");
            qb.AppendFormat(@" AND TS0.IsCredit = 'D') != T0.Debit-T0.Credit ");
            qb.AppendFormat(@" OR ");
            qb.AppendFormat(@" (SELECT ");
            qb.AppendFormat(@" SUM(TS0.ReconSum) ");
            qb.AppendFormat(@" FROM ITR1 TS0 ");
            qb.AppendFormat(@" WHERE TS0.TransId = T0.TransId ");
            qb.AppendFormat(@" AND TS0.TransRowId=T0.Line_ID  ");
            qb.AppendFormat(@" AND TS0.IsCredit = 'C') != T0.Credit-T0.Debit ");
            qb.AppendFormat(@" OR ");
            qb.AppendFormat(@" (SELECT ");      // this is the IF NULL part
            qb.AppendFormat(@" SUM(TS0.ReconSum) ");
            qb.AppendFormat(@" FROM ITR1 TS0 ");
            qb.AppendFormat(@" WHERE TS0.TransId = T0.TransId ");
            qb.AppendFormat(@" AND TS0.TransRowId=T0.Line_ID) IS NULL ");
            qb.AppendFormat(@" ) ");

            var reader = DataLayer.GetRecords(qb.ToString());
            try
            {
                foreach (IDataLayerReaderRow row in reader.Rows)
                {
                    // BaseRef becomes the document number and TransType the document type. The
                    // debit and credit written out are the remaining balances due, not the line
                    // totals.
                    int docNum = row.GetValueAsInteger("Baseref");
                    int docType = row.GetValueAsInteger("TransType");
                    double credit = row.GetValueAsDouble("Credit");
                    double debit = row.GetValueAsDouble("Debit");

                    retVal.Add(new InvoiceLine(docNum, docType, bpModel.BpCode, debit.ToString(CultureInfo.InvariantCulture), credit.ToString(CultureInfo.InvariantCulture)));
                }
            }
            finally
            {
                // Closed in finally so the reader is released even if reading a row throws.
                reader.Close();
            }

            return retVal;
        }

        private static void AddNewInvoiceData(IEnumerable<InvoiceLine> invoiceData, string payInFormKey)
        {
            const string userObjectKey = "BOY_ACCOUNT_BANK";

            // One table object is reused for every line. Each pass overwrites all six fields and
            // then adds a new record with an automatic code.
            var userTable = new B1UserTable(userObjectKey);

            foreach (InvoiceLine invoiceLine in invoiceData)
            {
                userTable["U_BOY_FIK"].ValueAsString = payInFormKey;
                userTable["U_BOY_BINR"].ValueAsInteger = invoiceLine.DocNum;
                userTable["U_BOY_BITY"].ValueAsInteger = invoiceLine.DocType;
                userTable["U_BOY_CUS"].ValueAsString = invoiceLine.CardCode;
                userTable["U_BOY_DEB"].ValueAsString = invoiceLine.Debit;
                userTable["U_BOY_CRE"].ValueAsString = invoiceLine.Credit;

                userTable.AddWithAutoCode(true);
            }
        }

        private static void RemoveOldEntries(BusinessPartnerModel bp)
        {
            DataLayer.ExecuteCommand(string.Format("DELETE FROM [@BOY_ACCOUNT_BANK] WHERE U_BOY_CUS = N'{0}'", StringHelper.PrepareAsSqlValue(bp.BpCode)));
        }

        private static string GeneratePayInFormString(BusinessPartnerModel bp)
        {
            try
            {
                string bpCode = bp.BpCode;

                // Codes shorter than 15 characters are right-padded with zeros to 14 characters,
                // and a 14-character code is left unchanged. Any longer code is replaced by 14
                // zeros, which ends as the key 000000000000000.
                if (bpCode.Length < 15)
                {
                    for (int i = bpCode.Length + 1; i <= 14; i++)
                    {
                        bpCode += "0";
                    }
                }
                else
                {
                    bpCode = "00000000000000";
                }

                char[] chars = bpCode.ToCharArray();
                // Weights alternate 1, 2 starting from the first character. A product above 9 has
                // its two digits added, so 7×2=14 becomes 1+4=5.
                var weights = new[] { 1, 2, 1, 2, 1, 2, 1, 2, 1, 2, 1, 2, 1, 2 };
                var results = new int[14];
                int sumResult = 0;

                for (int i = 0; i < chars.Length; i++)
                {
                    int result = Convert.ToInt32(chars[i].ToString()) * weights[i];

                    if (result > 9)
                    {
                        int a = Convert.ToInt32(result.ToString().Substring(0, 1));
                        int b = Convert.ToInt32(result.ToString().Substring(1, 1));

                        result = a + b;
                    }
                    results[i] = result;
                    sumResult += results[i];
                }

                // The appended digit brings the weighted sum up to a multiple of ten. For code
                // 123, padded to 12300000000000, the sum is 1+4+3=8, so 10-8=2 is appended, giving
                // 123000000000002.
                int firstRest = sumResult % 10;
                int secondRest;

                if (firstRest == 0)
                {
                    secondRest = 0;
                }
                else
                {
                    secondRest = 10 - firstRest;
                }

                bpCode = bpCode + secondRest;

                return bpCode;
            }
            catch (Exception ex)
            {
                // Any conversion failure is rethrown with the original exception as the inner
                // exception.
                throw new Exception("Could not generate PayIfFormCode", ex);
            }
        }
    }
}
