/*
 * Resolves e-mail addresses for a business partner code from the OCRD and OCPR tables and merges
 * them into a list of typed recipients. GetEmailFromEmailType picks one of nine query helpers by
 * the recipient's RecipientEmailType. The category helpers return addresses joined with ';', and
 * AddEmailToResult splits such a string and adds each address under the recipient's To, Cc or Bcc
 * type, skipping repeats that differ only in case. Separately, an input prefixed with SQLMULTI: is
 * run as a query whose first column gives a list of values. Each query is built as text with
 * values passed through StringHelper.PrepareAsSqlValue, and each reader opened here is closed in a
 * finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using B1Print.Model;
using Elderix.Utilities;
using SBO.DataAccess;

namespace B1Print.Control
{
    public static class EmailMapperHelper
    {
        /// <summary>
        /// This is compared against the upper-cased input, so the constant must stay upper case;
        /// its length of 9 is what HandleSpecialSqlMultiReplacement strips off.
        /// </summary>
        private const string SqlMultiPrefixKeyword = "SQLMULTI:";

        /// <summary>
        /// The check ignores case, so "sqlmulti:SELECT ..." matches as well as "SQLMULTI:SELECT
        /// ...". A null input throws from ToUpperInvariant.
        /// </summary>
        internal static bool IsSqlMultiPrefixed(string input)
        {
            return input.ToUpperInvariant().StartsWith(SqlMultiPrefixKeyword);
        }

        /// <summary>
        /// Input without the prefix gives an empty list. Otherwise the text after the prefix runs
        /// as a query, and the first column of every row is returned as a string, in row order. For
        /// example, "SQLMULTI:SELECT E_Mail FROM OCRD" runs "SELECT E_Mail FROM OCRD".
        /// </summary>
        public static IEnumerable<string> HandleSpecialSqlMultiReplacement(string input)
        {
            var l = new List<string>();
            if (IsSqlMultiPrefixed(input))
            {
                IDataLayerReader r = DataLayer.GetRecords(input.Substring((SqlMultiPrefixKeyword.Length)));
                try
                {
                    // Column 0 is read by position, so the query's first column may have any name.
                    l.AddRange(r.Rows.Select(row => row.GetValueAsString(0)));
                }
                finally
                {
                    // The reader is released here even if reading a row throws.
                    r.Close();
                }
            }
            return l;
        }

        /// <summary>
        /// Collects E_MailL from every contact of the partner where any of the five fields
        /// U_BOY_85_ECAT to U_BOY_85_ECAT5 equals the recipient's EmailCategory. DISTINCT drops an
        /// address that several matching contacts share. Each address is followed by ';', so two
        /// hits give "a@x;b@x;" and no hit gives an empty string.
        /// </summary>
        private static string GetEmailFromBpEmailCategory(ReportActionEmailRecipient recipient, string bpCode)
        {
            string result = String.Empty;
            // {0} is the partner code, {1} to {5} are the five field-name suffixes, and {6} is the
            // category, which is reused in each OR term.
            var sql = string.Format(
                    "SELECT DISTINCT T1.E_MailL " +
                    "FROM OCRD T0 " +
                    "JOIN OCPR T1 ON T0.CardCode = T1.CardCode " +
                    "WHERE T0.CardCode = N'{0}' AND " +
                    "(T1.U_{1} = N'{6}' " +
                    "OR T1.U_{2} = N'{6}' " +
                    "OR T1.U_{3} = N'{6}' " +
                    "OR T1.U_{4} = N'{6}' " +
                    "OR T1.U_{5} = N'{6}')",
                    StringHelper.PrepareAsSqlValue(bpCode),
                    "BOY_85_ECAT",
                    "BOY_85_ECAT2",
                    "BOY_85_ECAT3",
                    "BOY_85_ECAT4",
                    "BOY_85_ECAT5",
                    StringHelper.PrepareAsSqlValue(recipient.EmailCategory));

            var r = DataLayer.GetRecords(sql);
            try
            {
                foreach (var row in r.Rows)
                {
                    result = result + row.GetValueAsString("E_MailL") + ";";
                }
            }
            finally
            {
                r.Close();
            }
            return result;
        }

        /// <summary>
        /// Reads the address of the contact whose Name equals the partner's CntctPrsn; the join
        /// matches on the name, not on a contact code.
        /// </summary>
        private static string GetEmailFromDefaultContactPerson(string bpCode)
        {
            var sql = string.Format("SELECT T1.E_MailL " +
                                    "FROM OCRD T0 " +
                                    "JOIN OCPR T1 ON T0.CardCode = T1.CardCode AND T0.CntctPrsn = T1.Name " +
                                    "WHERE T0.CardCode = N'{0}'",
                                    StringHelper.PrepareAsSqlValue(bpCode));

            return DataLayer.GetValueAsString(sql);
        }
        /// <summary>
        /// Reads the address of the partner's contact with the given CntctCode. The code is
        /// formatted into the query as a number, without quotes.
        /// </summary>
        internal static string GetEmailFromSelectedContactPerson(string bpCode, int? contactPersonCode)
        {
            var sql = string.Format("SELECT E_MailL " +
                                    "FROM OCPR " +
                                    "WHERE CardCode = N'{0}' " +
                                    "AND CntctCode = {1}",
                                    StringHelper.PrepareAsSqlValue(bpCode),
                                    contactPersonCode);

            return DataLayer.GetValueAsString(sql);
        }

        /// <summary>
        /// Reads the E_Mail column from the partner's own OCRD row.
        /// </summary>
        private static string GetEmailFromBpHeader(string bpCode)
        {
           var sql = string.Format("SELECT E_Mail " +
                                   "FROM OCRD " +
                                   "WHERE CardCode = N'{0}'",
                                   StringHelper.PrepareAsSqlValue(bpCode));

            return DataLayer.GetValueAsString(sql);
        }

        /// <summary>
        /// Reads E_Mail from the partner named in this partner's FatherCard. When FatherCard is
        /// null, the outer query matches no row.
        /// </summary>
        private static string GetEmailFromBpConsolidateHeader(string bpCode)
        {
            var sql = string.Format("SELECT T0.E_Mail " +
                                    "FROM OCRD T0 " +
                                    "WHERE T0.CardCode = (SELECT TS0.FatherCard " +
                                    "FROM OCRD TS0 " +
                                    "WHERE TS0.CardCode = N'{0}')",
                                    StringHelper.PrepareAsSqlValue(bpCode));

            return DataLayer.GetValueAsString(sql);
        }

        /// <summary>
        /// Same as GetEmailFromBpConsolidateHeader, except that when FatherCard is null or empty
        /// (ISNULL maps null to '') it reads the partner's own E_Mail. For example, a partner with
        /// no parent gives its own address, and one with FatherCard 'P1' gives P1's address. If the
        /// code matches no OCRD row, the IF compares NULL with '', which is not true, so the ELSE
        /// branch runs and finds no parent.
        /// </summary>
        private static string GetEmailFromBpConsolidateHeaderWithFallback(string bpCode)
        {
            var sql = new StringBuilder();
            // The code is bound once to @cardCode and reused by the IF test and both branches.
            sql.AppendFormat("DECLARE @cardCode NVARCHAR(15) ");
            sql.AppendFormat("SET @cardCode = N'{0}' ", StringHelper.PrepareAsSqlValue(bpCode));
            sql.AppendFormat("IF(SELECT ISNULL(TS0.FatherCard, '') FROM OCRD TS0 WHERE TS0.CardCode = @cardCode) = '' ");
            sql.AppendFormat("BEGIN ");
            sql.AppendFormat("SELECT T0.E_Mail FROM OCRD T0 WHERE T0.CardCode = @cardCode FOR BROWSE ");
            sql.AppendFormat("END ");
            sql.AppendFormat("ELSE ");
            sql.AppendFormat("BEGIN ");
            sql.AppendFormat("SELECT T0.E_Mail FROM OCRD T0 WHERE T0.CardCode = (SELECT TS0.FatherCard FROM OCRD TS0 WHERE TS0.CardCode = @cardCode) FOR BROWSE ");
            sql.AppendFormat("END ");

            return DataLayer.GetValueAsString(sql.ToString());
        }

        /// <summary>
        /// Reads the default contact's address (matched on CntctPrsn = Name) of the partner's
        /// FatherCard. With no parent, the outer query matches no row.
        /// </summary>
        private static string GetEmailFromConsolidatedDefaultContactPerson(string bpCode)
        {
            var sql = string.Format("SELECT T1.E_MailL " +
                                    "FROM OCRD T0 JOIN OCPR T1 ON T0.CardCode = T1.CardCode AND T0.CntctPrsn = T1.Name " +
                                    "WHERE T0.CardCode = (SELECT TS0.FatherCard " +
                                    "FROM OCRD TS0 " +
                                    "WHERE TS0.CardCode = N'{0}')",
                                   StringHelper.PrepareAsSqlValue(bpCode));

            return DataLayer.GetValueAsString(sql);
        }

        /// <summary>
        /// Default-contact form of the fallback pattern: it reads the partner's own default contact
        /// when FatherCard is null or empty, and the parent's default contact otherwise.
        /// </summary>
        private static string GetEmailFromConsolidatedDefaultContactPersonWithFallback(string bpCode)
        {
            var sql = new StringBuilder();
            sql.AppendFormat("DECLARE @cardCode NVARCHAR(15) ");
            sql.AppendFormat("SET @cardCode = N'{0}' ", StringHelper.PrepareAsSqlValue(bpCode));
            sql.AppendFormat("IF(SELECT ISNULL(TS0.FatherCard, '') FROM OCRD TS0 WHERE TS0.CardCode = @cardCode) = '' ");
            sql.AppendFormat("BEGIN ");
            sql.AppendFormat("SELECT T1.E_MailL FROM OCRD T0 JOIN OCPR T1 ON T0.CardCode = T1.CardCode AND T0.CntctPrsn = T1.Name WHERE T0.CardCode = @cardCode FOR BROWSE ");
            sql.AppendFormat("END ");
            sql.AppendFormat("ELSE ");
            sql.AppendFormat("BEGIN ");
            sql.AppendFormat("SELECT T1.E_MailL FROM OCRD T0 JOIN OCPR T1 ON T0.CardCode = T1.CardCode AND T0.CntctPrsn = T1.Name WHERE T0.CardCode = (SELECT TS0.FatherCard FROM OCRD TS0 WHERE TS0.CardCode = @cardCode) FOR BROWSE ");
            sql.AppendFormat("END ");

            return DataLayer.GetValueAsString(sql.ToString());
        }

        /// <summary>
        /// Runs the category lookup against the contacts of the partner's FatherCard instead of the
        /// partner itself. The result is the same ';'-terminated list as in
        /// GetEmailFromBpEmailCategory.
        /// </summary>
        private static string GetEmailFromBpConsolidatedEmailCategory(ReportActionEmailRecipient recipient, string bpCode)
        {
            var result = string.Empty;
            string sql = string.Format(
                    "SELECT DISTINCT T1.E_MailL " +
                    "FROM OCRD T0 " +
                    "JOIN OCPR T1 ON T0.CardCode = T1.CardCode " +
                    "WHERE T0.CardCode = (SELECT TS0.FatherCard FROM OCRD TS0 WHERE TS0.CardCode = N'{0}') " +
                    "AND (T1.U_{1} = N'{6}' OR T1.U_{2} = N'{6}' OR T1.U_{3} = N'{6}' OR T1.U_{4} = N'{6}' OR T1.U_{5} = N'{6}')",
                    StringHelper.PrepareAsSqlValue(bpCode),
                    "BOY_85_ECAT",
                    "BOY_85_ECAT2",
                    "BOY_85_ECAT3",
                    "BOY_85_ECAT4",
                    "BOY_85_ECAT5",
                    StringHelper.PrepareAsSqlValue(recipient.EmailCategory));

            var r = DataLayer.GetRecords(sql.ToString());
            try
            {
                foreach (var row in r.Rows)
                {
                    result = result + row.GetValueAsString("E_MailL") + ";";
                }
            }
            finally
            {
                r.Close();
            }
            return result;
        }

        /// <summary>
        /// Combines the category lookup with the fallback pattern. It uses the partner's own
        /// contacts when FatherCard is null or empty, and the parent's contacts otherwise, with
        /// each address followed by ';'.
        /// </summary>
        private static string GetEmailFromBpConsolidatedEmailCategoryWithFallBack(ReportActionEmailRecipient recipient, string bpCode)
        {
            var result = string.Empty;
            var sql = new StringBuilder();
            sql.AppendFormat("DECLARE @cardCode NVARCHAR(15) ");
            sql.AppendFormat("SET @cardCode = N'{0}' ", StringHelper.PrepareAsSqlValue(bpCode));
            sql.AppendFormat("IF(SELECT ISNULL(TS0.FatherCard, '') FROM OCRD TS0 WHERE TS0.CardCode = @cardCode) = '' ");
            sql.AppendFormat("BEGIN ");
            // In these fragments the placeholders start at {0}, so {0} to {4} are the field
            // suffixes and {5} is the category.
            sql.AppendFormat("SELECT DISTINCT T1.E_MailL FROM OCRD T0 JOIN OCPR T1 ON T0.CardCode = T1.CardCode " +
                             "WHERE T0.CardCode = @cardCode AND (T1.U_{0} = '{5}' OR T1.U_{1} = '{5}' OR T1.U_{2} = '{5}' OR T1.U_{3} = '{5}' OR T1.U_{4} = '{5}') " +
                             "FOR BROWSE ",
                    "BOY_85_ECAT",
                    "BOY_85_ECAT2",
                    "BOY_85_ECAT3",
                    "BOY_85_ECAT4",
                    "BOY_85_ECAT5",
                    StringHelper.PrepareAsSqlValue(recipient.EmailCategory));
            sql.AppendFormat("END ");
            sql.AppendFormat("ELSE ");
            sql.AppendFormat("BEGIN ");
            sql.AppendFormat("SELECT DISTINCT T1.E_MailL FROM OCRD T0 JOIN OCPR T1 ON T0.CardCode = T1.CardCode " +
                             "WHERE T0.CardCode = (SELECT TS0.FatherCard FROM OCRD TS0 WHERE TS0.CardCode = @cardCode) AND  " +
                                   "(T1.U_{0} = '{5}' OR T1.U_{1} = '{5}' OR T1.U_{2} = '{5}' OR T1.U_{3} = '{5}' OR T1.U_{4} = '{5}') " +
                             "FOR BROWSE ",
                    "BOY_85_ECAT",
                    "BOY_85_ECAT2",
                    "BOY_85_ECAT3",
                    "BOY_85_ECAT4",
                    "BOY_85_ECAT5",
                    StringHelper.PrepareAsSqlValue(recipient.EmailCategory));
            sql.AppendFormat("END ");

            var r = DataLayer.GetRecords(sql.ToString());
            try
            {
                foreach (var row in r.Rows)
                {
                    result = result + row.GetValueAsString("E_MailL") + ";";
                }
            }
            finally
            {
                r.Close();
            }
            return result;
        }

        /// <summary>
        /// Splits emails on ';' and appends each address as an EmailElement of the type that
        /// matches recipient.Type, unless the list already holds that address for that type. Null
        /// emails adds nothing. For example, "a@x;;A@X;" with a To recipient gives one To element
        /// for a@x: the empty parts are dropped, and the repeat differs only in case. The same
        /// address can still appear once as To and once as Cc. A Type other than To, Cc or Bcc
        /// throws ArgumentOutOfRangeException once the first address is reached.
        /// </summary>
        internal static void AddEmailToResult(ReportActionEmailRecipient recipient, List<EmailElement> result, string emails)
        {
            if (emails != null)
            {
                //Split can give empty emails.
                var emailCollection = emails.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

                foreach (var email in emailCollection)
                {
                    switch (recipient.Type)
                    {
                        case RecipientType.To:
                            if (!DoesEmailAllreadyExistForType(EmailType.To, result, email))
                            { result.Add(new EmailElement(EmailType.To, email)); }
                            break;

                        case RecipientType.Cc:
                            if (!DoesEmailAllreadyExistForType(EmailType.Cc, result, email))
                            { result.Add(new EmailElement(EmailType.Cc, email)); }
                            break;

                        case RecipientType.Bcc:
                            if (!DoesEmailAllreadyExistForType(EmailType.Bcc, result, email))
                            { result.Add(new EmailElement(EmailType.Bcc, email)); }
                            break;

                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }
            }
        }

        /// <summary>
        /// Does a linear search for an element of the given type whose Address matches ignoring
        /// case, by upper-casing both sides. The loop condition stops at the first match.
        /// </summary>
        private static bool DoesEmailAllreadyExistForType(EmailType emailType, List<EmailElement> result, string emails)
        {
            bool anElementWasFound = false;
            for (int i = 0; !anElementWasFound && i < result.Count; i++)
            {
                var element = result[i];
                if (element.Type == emailType && element.Address.ToUpperInvariant() == emails.ToUpperInvariant())
                {
                    anElementWasFound = true;
                }
            }
            return anElementWasFound;
        }

        /// <summary>
        /// Dispatches on recipient.EmailType to the matching query helper and passes the partner's
        /// BpCode. A null or empty BpCode skips the query and returns string.Empty, and an
        /// EmailType not listed here throws ArgumentOutOfRangeException. Category types return a
        /// ';'-terminated list and the other types return a single column value; AddEmailToResult
        /// accepts both forms.
        /// </summary>
        internal static string GetEmailFromEmailType(BusinessPartnerModel businessPartnerModel, ReportActionEmailRecipient recipient)
        {
            var result = string.Empty;
            switch (recipient.EmailType)
            {
                case RecipientEmailType.BpHeader:
                    if (!String.IsNullOrEmpty(businessPartnerModel.BpCode))
                    {
                        result = GetEmailFromBpHeader(businessPartnerModel.BpCode);
                    }
                    break;

                case RecipientEmailType.BpDefaultContactPerson:
                    if (!String.IsNullOrEmpty(businessPartnerModel.BpCode))
                    {
                        result = GetEmailFromDefaultContactPerson(businessPartnerModel.BpCode);
                    }
                    break;

                case RecipientEmailType.BpEmailCategory:
                    if (!String.IsNullOrEmpty(businessPartnerModel.BpCode))
                    {
                        result = GetEmailFromBpEmailCategory(recipient, businessPartnerModel.BpCode);
                    }
                    break;

                case RecipientEmailType.BpConsolidateHeader:
                    if (!String.IsNullOrEmpty(businessPartnerModel.BpCode))
                    {
                        result = GetEmailFromBpConsolidateHeader(businessPartnerModel.BpCode);
                    }
                    break;

                case RecipientEmailType.BpConsolidateHeaderWithFallBack:
                    if (!String.IsNullOrEmpty(businessPartnerModel.BpCode))
                    {
                        result = GetEmailFromBpConsolidateHeaderWithFallback(businessPartnerModel.BpCode);
                    }
                    break;

                case RecipientEmailType.BpConsolidateDeaultContactPerson:
                    if (!String.IsNullOrEmpty(businessPartnerModel.BpCode))
                    {
                        result = GetEmailFromConsolidatedDefaultContactPerson(businessPartnerModel.BpCode);
                    }
                    break;

                case RecipientEmailType.BpConsolidateDeaultContactPersonWithFallBack:
                    if (!String.IsNullOrEmpty(businessPartnerModel.BpCode))
                    {
                        result = GetEmailFromConsolidatedDefaultContactPersonWithFallback(businessPartnerModel.BpCode);
                    }
                    break;

                case RecipientEmailType.BpConsolidateEmailCategory:
                    if (!String.IsNullOrEmpty(businessPartnerModel.BpCode))
                    {
                        result = GetEmailFromBpConsolidatedEmailCategory(recipient, businessPartnerModel.BpCode);
                    }
                    break;

                case RecipientEmailType.BpConsolidateEmailCategoryWithFallBack:
                    if (!String.IsNullOrEmpty(businessPartnerModel.BpCode))
                    {
                        result = GetEmailFromBpConsolidatedEmailCategoryWithFallBack(recipient, businessPartnerModel.BpCode);
                    }
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }

            return result;
        }
    }
}
