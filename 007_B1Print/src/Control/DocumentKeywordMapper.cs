/*
 * Fills $[DOCUMENT_...] placeholders in a text with values looked up for one document.
 * ReplaceSpecialDocumentKeywords passes the text through a fixed chain of replacement methods.
 * Each method checks for its placeholder without regard to case and, only when it is found, asks
 * GetData for the document's values. GetData runs one joined query through GetFromDatabase on
 * first use and keeps the result in a static cache, so every placeholder in one call is served
 * from the same row. The cache is cleared at the end of each call, so the next call queries again
 * for its own table and docEntry.
 */
using System;
using System.Linq;
using System.Text;
using SBO.DataAccess;
using System.Text.RegularExpressions;
using SBO.Enviroment;
using SBO.ID;

namespace B1Print.Control
{
    public static class DocumentKeywordMapper
    {
        /// <summary>
        /// Holds the values of the document being processed during one
        /// ReplaceSpecialDocumentKeywords run; null means not yet loaded. It carries no table or
        /// docEntry of its own, so it must be reset between runs, or a later document would get
        /// these values.
        /// </summary>
        private static Data _cachedData;

        /// <summary>
        /// Returns the text with each supported placeholder replaced; a text with none of them
        /// comes back unchanged and no query runs. Every pattern ends with the closing bracket, so
        /// $[DOCUMENT_CONTACTPERSON] does not match inside $[DOCUMENT_CONTACTPERSON_FIRSTNAME] or
        /// the _EX forms.
        /// </summary>
        public static string ReplaceSpecialDocumentKeywords(string input, string table, int docEntry)
        {
            input = ReplaceContactPerson(input, table, docEntry);
            input = ReplaceContactPersonFirstName(input, table, docEntry);
            input = ReplaceContactPersonLastName(input, table, docEntry);
            // The _EX variants read the separate name columns from the query instead of splitting
            // the full contact name.
            input = ReplaceContactPersonLastNameEx(input, table, docEntry);
            input = ReplaceContactPersonFirstNameEx(input, table, docEntry);
            input = ReplaceContactPersonMiddleName(input, table, docEntry);
            input = ReplaceSeries(input, table, docEntry);
            input = ReplaceSalesEmployee(input, table, docEntry);
            input = ReplaceOwner(input, table, docEntry);
            input = ReplaceShippingType(input, table, docEntry);
            input = ReplacePaymentTerms(input, table, docEntry);
            input = ReplaceProjectName(input, table, docEntry);
            input = ReplaceIndicator(input, table, docEntry);
            input = ReplacePaymentMethod(input, table, docEntry);
            // Cleared only after every step has run, so all steps share a single query; the next
            // call starts with an empty cache.
            _cachedData = null;

            return input;
        }

        private static string ReplaceContactPerson(string input, string table, int docEntry)
        {
            // The IsMatch check keeps GetData, and with it the database query, from running when
            // this placeholder is absent; the other Replace methods follow the same pattern.
            if (Regex.IsMatch(input, "\\$\\[DOCUMENT_CONTACTPERSON\\]", RegexOptions.IgnoreCase))
            {
                input = Regex.Replace(input, "\\$\\[DOCUMENT_CONTACTPERSON\\]", GetData(table, docEntry).ContactPerson, RegexOptions.IgnoreCase);
            }

            return input;
        }

        private static string ReplaceContactPersonFirstName(string input, string table, int docEntry)
        {
            if (Regex.IsMatch(input, "\\$\\[DOCUMENT_CONTACTPERSON_FIRSTNAME\\]", RegexOptions.IgnoreCase))
            {
                // Derives a first name by cutting the full contact name at its last space: for "Ab
                // Cd Ef" the last space is at index 5, giving "Ab Cd". A name with no space is
                // used whole.
                var accountTitle = GetData(table, docEntry).ContactPerson;
                if (accountTitle.Contains(" "))
                {
                    accountTitle = accountTitle.Substring(0, accountTitle.LastIndexOf(" "));
                    accountTitle = accountTitle.Trim();
                }
                input = Regex.Replace(input, "\\$\\[DOCUMENT_CONTACTPERSON_FIRSTNAME\\]", accountTitle, RegexOptions.IgnoreCase);
            }

            return input;
        }

        private static string ReplaceContactPersonLastName(string input, string table, int docEntry)
        {
            if (Regex.IsMatch(input, "\\$\\[DOCUMENT_CONTACTPERSON_LASTNAME\\]", RegexOptions.IgnoreCase))
            {
                var accountTitle = GetData(table, docEntry).ContactPerson;
                if (accountTitle.Contains(" "))
                {
                    // Takes the text from the last space onward, which still begins with that
                    // space, hence the Trim: "Ab Cd Ef" gives " Ef", then "Ef". A name with no
                    // space is used whole, so it then fills both the first-name and last-name
                    // placeholders.
                    accountTitle = accountTitle.Substring(accountTitle.LastIndexOf(" "));
                    accountTitle = accountTitle.Trim();
                }
                input = Regex.Replace(input, "\\$\\[DOCUMENT_CONTACTPERSON_LASTNAME\\]", accountTitle, RegexOptions.IgnoreCase);
            }

            return input;
        }

        private static string ReplaceContactPersonLastNameEx(string input, string table, int docEntry)
        {
            if (Regex.IsMatch(input, "\\$\\[DOCUMENT_CONTACTPERSON_LASTNAME_EX\\]", RegexOptions.IgnoreCase))
            {
                // Reads the dedicated last-name column, which is an empty string when
                // GetFromDatabase's version check selects empty literals instead of the real
                // columns.
                var lastName = GetData(table, docEntry).ContactPersonLastName;
                input = Regex.Replace(input, "\\$\\[DOCUMENT_CONTACTPERSON_LASTNAME_EX\\]", lastName, RegexOptions.IgnoreCase);
            }

            return input;
        }

        private static string ReplaceContactPersonFirstNameEx(string input, string table, int docEntry)
        {
            if (Regex.IsMatch(input, "\\$\\[DOCUMENT_CONTACTPERSON_FIRSTNAME_EX\\]", RegexOptions.IgnoreCase))
            {
                var firstName = GetData(table, docEntry).ContactPersonFirstName;
                input = Regex.Replace(input, "\\$\\[DOCUMENT_CONTACTPERSON_FIRSTNAME_EX\\]", firstName, RegexOptions.IgnoreCase);
            }

            return input;
        }

        private static string ReplaceContactPersonMiddleName(string input, string table, int docEntry)
        {
            if (Regex.IsMatch(input, "\\$\\[DOCUMENT_CONTACTPERSON_MIDDLENAME\\]", RegexOptions.IgnoreCase))
            {
                var middleName = GetData(table, docEntry).ContactPersonMiddleName;
                input = Regex.Replace(input, "\\$\\[DOCUMENT_CONTACTPERSON_MIDDLENAME\\]", middleName, RegexOptions.IgnoreCase);
            }
            
            return input;
        }

        private static string ReplaceSeries(string input, string table, int docEntry)
        {
            if (Regex.IsMatch(input, "\\$\\[DOCUMENT_SERIES\\]", RegexOptions.IgnoreCase))
            {
                input = Regex.Replace(input, "\\$\\[DOCUMENT_SERIES\\]", GetData(table, docEntry).Series, RegexOptions.IgnoreCase);
            }

            return input;
        }

        private static string ReplaceSalesEmployee(string input, string table, int docEntry)
        {
            if (Regex.IsMatch(input, "\\$\\[DOCUMENT_SALESEMPLOYEE\\]", RegexOptions.IgnoreCase))
            {
                input = Regex.Replace(input, "\\$\\[DOCUMENT_SALESEMPLOYEE\\]", GetData(table, docEntry).SalesEmployee, RegexOptions.IgnoreCase);
            }

            return input;
        }

        private static string ReplaceOwner(string input, string table, int docEntry)
        {
            if (Regex.IsMatch(input, "\\$\\[DOCUMENT_OWNER\\]", RegexOptions.IgnoreCase))
            {
                input = Regex.Replace(input, "\\$\\[DOCUMENT_OWNER\\]", GetData(table, docEntry).Owner, RegexOptions.IgnoreCase);
            }

            return input;
        }

        private static string ReplaceShippingType(string input, string table, int docEntry)
        {
            if (Regex.IsMatch(input, "\\$\\[DOCUMENT_SHIPPINGTYPE\\]", RegexOptions.IgnoreCase))
            {
                input = Regex.Replace(input, "\\$\\[DOCUMENT_SHIPPINGTYPE\\]", GetData(table, docEntry).ShippingType, RegexOptions.IgnoreCase);
            }

            return input;
        }

        private static string ReplacePaymentTerms(string input, string table, int docEntry)
        {
            if (Regex.IsMatch(input, "\\$\\[DOCUMENT_PAYMENTTERMS\\]", RegexOptions.IgnoreCase))
            {
                input = Regex.Replace(input, "\\$\\[DOCUMENT_PAYMENTTERMS\\]", GetData(table, docEntry).PaymentTerms, RegexOptions.IgnoreCase);
            }

            return input;
        }

        private static string ReplaceProjectName(string input, string table, int docEntry)
        {
            if (Regex.IsMatch(input, "\\$\\[DOCUMENT_PROJECTNAME\\]", RegexOptions.IgnoreCase))
            {
                input = Regex.Replace(input, "\\$\\[DOCUMENT_PROJECTNAME\\]", GetData(table, docEntry).ProjectName, RegexOptions.IgnoreCase);
            }

            return input;
        }

        private static string ReplaceIndicator(string input, string table, int docEntry)
        {
            if (Regex.IsMatch(input, "\\$\\[DOCUMENT_INDICATOR\\]", RegexOptions.IgnoreCase))
            {
                input = Regex.Replace(input, "\\$\\[DOCUMENT_INDICATOR\\]", GetData(table, docEntry).Indicator, RegexOptions.IgnoreCase);
            }

            return input;
        }

        private static string ReplacePaymentMethod(string input, string table, int docEntry)
        {
            if (Regex.IsMatch(input, "\\$\\[DOCUMENT_PAYMENTMETHOD\\]", RegexOptions.IgnoreCase))
            {
                input = Regex.Replace(input, "\\$\\[DOCUMENT_PAYMENTMETHOD\\]", GetData(table, docEntry).PaymentMethod, RegexOptions.IgnoreCase);
            }

            return input;
        }

        /// <summary>
        /// Loads the record on first use and returns the cached one afterwards; the table and
        /// docEntry passed to later calls within the same replacement run are not looked at.
        /// </summary>
        private static Data GetData(string table, int docEntry)
        {
            return _cachedData ?? (_cachedData = GetFromDatabase(table, docEntry));
        }

        private static Data GetFromDatabase(string table, int docEntry)
        {
            // The table name is written into the FROM clause as text, so it is limited to an
            // optional leading @ followed by letters, digits and underscores. Null or any other
            // name yields an empty Data and no query.
            if (table == null || !Regex.IsMatch(table, "^@?[A-Za-z0-9_]+$"))
            {
                return new Data();
            }

            // The object code is placed inside a quoted SQL literal, so any single quotes are
            // doubled. It limits the series join to numbering rows of this document's object type.
            var objectCode = Convert.ToString(ObjectType.GetFromTable(table)).Replace("'", "''");
            var sql = new StringBuilder();
            sql.AppendFormat("DECLARE @objectCode AS VARCHAR(20) ");
            sql.AppendFormat("SET @objectCode = '{0}' ", objectCode);
            sql.AppendFormat("DECLARE @docEntry AS int ");
            // docEntry is an int, so it is written into the SQL as a plain number.
            sql.AppendFormat("SET @docEntry = {0} ", docEntry);
            sql.AppendFormat("SELECT ");
            sql.AppendFormat("T1.Name AS DOCUMENT_CONTACTPERSON, ");
            // Above this SboVersion.Raw value the contact's separate name columns are read;
            // otherwise empty literals are selected under the same aliases, so the reading code
            // below finds the same columns either way.
            if (SboVersion.Raw > 881305)
            {
                sql.AppendFormat("T1.FirstName AS DOCUMENT_CONTACTPERSON_FIRSTNAME, ");
                sql.AppendFormat("T1.LastName AS DOCUMENT_CONTACTPERSON_LASTNAME, ");
                sql.AppendFormat("T1.MiddleName AS DOCUMENT_CONTACTPERSON_MIDDLENAME, ");
            }
            else
            {
                sql.AppendFormat("'' AS DOCUMENT_CONTACTPERSON_FIRSTNAME, ");
                sql.AppendFormat("'' AS DOCUMENT_CONTACTPERSON_LASTNAME, ");
                sql.AppendFormat("'' AS DOCUMENT_CONTACTPERSON_MIDDLENAME, ");
            }
            sql.AppendFormat("T2.SeriesName AS DOCUMENT_SERIES, ");
            sql.AppendFormat("T3.SlpName AS DOCUMENT_SALESEMPLOYEE, ");
            // The owner is built from first name, a space, and last name.
            sql.AppendFormat("T4.FirstName+' '+T4.LastName AS DOCUMENT_OWNER, ");
            sql.AppendFormat("T5.TrnspName AS DOCUMENT_SHIPPINGTYPE, ");
            sql.AppendFormat("T6.PymntGroup AS DOCUMENT_PAYMENTTERMS, ");
            sql.AppendFormat("T7.PrjName AS DOCUMENT_PROJECT, ");
            sql.AppendFormat("T8.Name AS DOCUMENT_INDICATOR, ");
            sql.AppendFormat("T9.Descript AS DOCUMENT_PAYMENTMETHOD ");
            // Only the table name is formatted in here; every link below is a LEFT JOIN, so the
            // document row is still returned when a linked contact, series, project or other
            // record is missing.
            sql.AppendFormat("FROM {0} T0 ", table);
            sql.AppendFormat("LEFT JOIN OCPR T1 ON T0.cntctCode = T1.CntctCode ");
            sql.AppendFormat("LEFT JOIN NNM1 T2 ON T0.Series = T2.Series AND T2.ObjectCode = @objectCode ");
            sql.AppendFormat("LEFT JOIN OSLP T3 ON T0.SlpCode = T3.SlpCode ");
            sql.AppendFormat("LEFT JOIN OHEM T4 ON T0.OwnerCode = T4.EmpId ");
            sql.AppendFormat("LEFT JOIN OSHP T5 ON T0.TrnspCode = T5.TrnspCode ");
            sql.AppendFormat("LEFT JOIN OCTG T6 ON T0.GroupNum = T6.GroupNum ");
            sql.AppendFormat("LEFT JOIN OPRJ T7 ON T0.Project = T7.Prjcode ");
            sql.AppendFormat("LEFT JOIN OIDC T8 ON T0.Indicator = T8.Code ");
            sql.AppendFormat("LEFT JOIN OPYM T9 ON T0.PeyMethod = T9.PayMethCod ");
            sql.AppendFormat("WHERE DocEntry = @docEntry ");
            var data = DataLayer.GetRecord(sql.ToString());
            try
            {
                // A missing document gives an empty Data, which GetData then caches, so the
                // remaining placeholders of this call become empty text without another query.
                if (!data.HasRow)
                {
                    return new Data();
                }

                // Argument order follows the constructor, not the SELECT list: the three name
                // parts come last, and DOCUMENT_PROJECT feeds ProjectName.
                var result = new Data(
                    data.GetValueAsString("DOCUMENT_CONTACTPERSON"),
                    data.GetValueAsString("DOCUMENT_SERIES"),
                    data.GetValueAsString("DOCUMENT_SALESEMPLOYEE"),
                    data.GetValueAsString("DOCUMENT_OWNER"),
                    data.GetValueAsString("DOCUMENT_SHIPPINGTYPE"),
                    data.GetValueAsString("DOCUMENT_PAYMENTTERMS"),
                    data.GetValueAsString("DOCUMENT_PROJECT"),
                    data.GetValueAsString("DOCUMENT_INDICATOR"),
                    data.GetValueAsString("DOCUMENT_PAYMENTMETHOD"),
                    data.GetValueAsString("DOCUMENT_CONTACTPERSON_FIRSTNAME"),
                    data.GetValueAsString("DOCUMENT_CONTACTPERSON_LASTNAME"),
                    data.GetValueAsString("DOCUMENT_CONTACTPERSON_MIDDLENAME")
                );

                return result;
            }
            finally
            {
                // Runs on both return paths, so the record is closed whether or not a row was
                // found.
                data.Close();
            }
        }

        /// <summary>
        /// Holder for one document's lookup values; the properties are set only by the
        /// constructors.
        /// </summary>
        private class Data
        {
            /// <summary>
            /// Every value starts as an empty string, so an invalid table or a missing document
            /// makes the placeholders disappear from the text.
            /// </summary>
            public Data()
            {
                ContactPerson = string.Empty;
                ContactPersonFirstName = string.Empty;
                ContactPersonLastName = string.Empty;
                ContactPersonMiddleName = string.Empty;
                Indicator = string.Empty;
                Owner = string.Empty;
                PaymentMethod = string.Empty;
                PaymentTerms = string.Empty;
                ProjectName = string.Empty;
                SalesEmployee = string.Empty;
                Series = string.Empty;
                ShippingType = string.Empty;
            }

            /// <summary>
            /// Parameters are positional and all twelve are strings, so a swapped argument still
            /// compiles; GetFromDatabase must pass them in exactly this order.
            /// </summary>
            public Data(string contactPerson, string series, string salesEmployee, string owner, string shippingType, 
                string paymentTerms, string projectName, string indicator, string paymentMethod, 
                string contactPersonFirstName, string contactPersonLastName, string contactPersonMiddleName)
            {
                ContactPerson = contactPerson;
                Series = series;
                SalesEmployee = salesEmployee;
                Owner = owner;
                ShippingType = shippingType;
                PaymentTerms = paymentTerms;
                ProjectName = projectName;
                Indicator = indicator;
                PaymentMethod = paymentMethod;
                ContactPersonFirstName = contactPersonFirstName;
                ContactPersonLastName = contactPersonLastName;
                ContactPersonMiddleName = contactPersonMiddleName;
            }

            /// <summary>
            /// Full contact name; the plain first-name and last-name placeholders split it at its
            /// last space.
            /// </summary>
            public string ContactPerson { get; private set; }

            public string ContactPersonFirstName { get; private set; }

            public string ContactPersonLastName { get; private set; }

            public string ContactPersonMiddleName { get; private set; }

            public string Series { get; private set; }
            
            public string SalesEmployee { get; private set; }

            public string Owner { get; private set; }

            public string ShippingType { get; private set; }

            public string PaymentTerms { get; private set; }

            public string ProjectName { get; private set; }

            public string Indicator { get; private set; }

            public string PaymentMethod { get; private set; }
        }
    }
}
