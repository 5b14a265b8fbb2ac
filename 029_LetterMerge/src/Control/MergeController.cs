/*
 * Builds the data for a Word letter merge and hands it to WordController. Merge first loads the
 * placeholder mapping from the BOY_20_BFMT user table. It then adds an entry for each user-defined
 * field of the partner, contact person, bill-to and ship-to tables. Next it runs one query that
 * returns a row per business partner and turns each row into a list of placeholder replacements.
 * GetFilePaths validates the chosen source document and derives a time-stamped target, in the
 * attachment folder for merged documents or the temp folder for templates. The column aliases in
 * the query must match the names GetBusinessPartnerValue switches on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LetterMerge.Model;
using LetterMerge.View;
using SBO.DataAccess;
using SBO.DI;
using SBO.Enviroment;
using SBO.UI;
using AttachmentType = LetterMerge.Model.AttachmentType;

namespace LetterMerge.Control
{
    public static class MergeController
    {
        /// <summary>
        /// Wraps the single code in a list so Merge can apply the contact-person filter; a
        /// contactPersonToUse of 0 falls back to the partner's default contact person.
        /// </summary>
        public static void SingleBusinessPartnerLetterMerge(
            string bpCode,
            int contactPersonToUse,
            AttachmentType attachmentType,
            string sourceFilePath,
            string targetFilePath)
        {
            var bpCodes = new List<string> { bpCode };
            Merge(bpCodes, contactPersonToUse, sourceFilePath, targetFilePath, attachmentType);
        }

        public static void MassBusinessPartnerLetterMerge(
            List<string> bpCodes,
            AttachmentType attachmentType,
            string sourceFilePath,
            string targetFilePath)
        {
            // Passing 0 as the contact person means each partner is joined to its own default
            // contact.
            Merge(bpCodes, 0, sourceFilePath, targetFilePath, attachmentType);
        }

        private static void Merge(
            IList<string> bpCodes,
            int contactPersonTouse,
            string sourceFilePath,
            string targetFilePath,
            AttachmentType attachmentType)
        {
            // The configured mapping is loaded first, so its rows take precedence over the default
            // entries added for user-defined fields below.
            var mergeTable = FillMergeTable();

            var ocrdUdfs = UdfController.GetEntries("OCRD", string.Empty, string.Empty);
            // Each user-defined field becomes an NE entry with no prefix or suffix. It is skipped
            // when AllreadyExist reports the same pair already in the table, so a configured row
            // keeps its own method, prefix and suffix.
            foreach (var udf in ocrdUdfs.Where(udf => !mergeTable.AllreadyExist(udf.BpValue, udf.DocValue)))
            {
                mergeTable.Add(new MergeTable("NE", string.Empty, string.Empty, udf.DocValue, udf.BpValue));
            }

            var ocprUdfs = UdfController.GetEntries("OCPR", "CPRS_", "CPRS ");
            foreach (var udf in ocprUdfs.Where(udf => !mergeTable.AllreadyExist(udf.BpValue, udf.DocValue)))
            {
                mergeTable.Add(new MergeTable("NE", string.Empty, string.Empty, udf.DocValue, udf.BpValue));
            }

            // Bill-to and ship-to fields both come from CRD1; the ADBT and ADST arguments keep
            // them apart, matching the ADBT_ and ADST_ column prefixes of the fixed address
            // columns.
            var crd1b = UdfController.GetEntries("CRD1", "ADBT_", "ADBT ");
            foreach (var udf in crd1b.Where(udf => !mergeTable.AllreadyExist(udf.BpValue, udf.DocValue)))
            {
                mergeTable.Add(new MergeTable("NE", string.Empty, string.Empty, udf.DocValue, udf.BpValue));
            }

            var crd1s = UdfController.GetEntries("CRD1", "ADST_", "ADST ");
            foreach (var udf in crd1s.Where(udf => !mergeTable.AllreadyExist(udf.BpValue, udf.DocValue)))
            {
                mergeTable.Add(new MergeTable("NE", string.Empty, string.Empty, udf.DocValue, udf.BpValue));
            }

            // A specific contact person is only used for a single partner. For example, one
            // partner with contact 12 joins on T1.CntctCode = 12. A mass merge, or a contact of 0,
            // joins on the partner's CntctPrsn name instead. The second condition is the same rule
            // for the alias TS0 used by the contact person field selections.
            var filterContactPersonOnCode = bpCodes.Count == 1 && contactPersonTouse != 0;
            string joinOnContactPerson;
            string joinOnContact2;
            if (filterContactPersonOnCode)
            {
                joinOnContactPerson = "T1.CntctCode = " + contactPersonTouse + string.Empty;
                joinOnContact2 = "TS0.CntctCode = " + contactPersonTouse + string.Empty;
            }
            else
            {
                joinOnContactPerson = "T0.CntctPrsn = T1.Name";
                joinOnContact2 = "T0.CntctPrsn = TS0.Name";
            }

            // The user-defined field selections come before the fixed column list, so each one
            // must end with its own comma. T1 is the contact person, T2 and T3 are the default
            // bill-to and ship-to addresses, and T9 and T10 supply the country names read as
            // ADBT_COUNTRY_FULL and ADST_COUNTRY_FULL.
            var dataQuery = "SELECT " +
                UdfController.GetOcrdSqlSelections(ocrdUdfs, "OCRD") +
                UdfController.GetOcprSqlSelections(ocprUdfs, "OCPR", joinOnContact2) +
                UdfController.GetBillToSqlSelections(crd1b, "CRD1") +
                UdfController.GetShipToSqlSelections(crd1s, "CRD1") +
                @"T0.CARDCODE, 
                    T0.CARDNAME, 
                    T0.CARDFNAME, 
                    T0.CARDTYPE, 
                    T0.CardType AS CARDTYPECODE, 
                    T0.GROUPCODE, 
                    T4.GROUPNAME, 
                    T0.CURRENCY, 
                    T0.LictradNum AS FEDERALTAXID, 
                    T5.slpName AS SALESEMPLOYEE, 
                    T0.SlpCode AS SALESEMPLOYEECODE, 
                    T0.PHONE1, T0.PHONE2, 
                    T0.FAX, 
                    T0.CELLULAR, 
                    T0.E_MAIL, 
                    T0.INTRNTSITE, 
                    T6.TrnspName AS SHIPTYPE, 
                    T0.ShipType AS SHIPTYPECODE, 
                    T0.PASSWORD, 
                    T0.indicator AS INDICATORCODE, 
                    T7.Name AS INDICATOR, 
                    T8.prjName AS PROJECT, 
                    T0.ProjectCod AS PROJECTCODE, 
                    T0.ADDID, 
                    T0.VatIdUnCmp, 
                    T0.BALANCE, 
                    T0.DNOTESBAL, 
                    T0.ORDERSBAL, 
                    T0.OPRCOUNT, 
                    T2.ADDRESS AS ADBT_ADDRESS, 
                    T2.STREET AS ADBT_STREET, 
                    T2.BLOCK AS ADBT_BLOCK, 
                    T2.CITY AS ADBT_CITY, 
                    T2.ZIPCODE AS ADBT_ZIPCODE, 
                    T2.COUNTY AS ADBT_COUNTY, 
                    T9.Name AS ADBT_COUNTRY_FULL, 
                    T2.STATE AS ADBT_STATE, 
                    T2.COUNTRY AS ADBT_COUNTRY, 
                    T2.StreetNo AS ADBT_STREETNO, 
                    T2.Building AS ADBT_BUILDING, 
                    T3.ADDRESS AS ADST_ADDRESS, 
                    T3.STREET AS ADST_STREET, 
                    T3.BLOCK AS ADST_BLOCK, 
                    T3.CITY AS ADST_CITY, 
                    T3.ZIPCODE AS ADST_ZIPCODE, 
                    T3.COUNTY AS ADST_COUNTY, 
                    T10.Name AS ADST_COUNTRY_FULL, 
                    T3.STATE AS ADST_STATE, 
                    T3.COUNTRY AS ADST_COUNTRY, 
                    T3.LICTRADNUM AS ADST_LICTRADNUM, 
                    T3.StreetNo AS ADST_STREETNO, 
                    T3.Building AS ADST_BUILDING, 
                    T0.FREE_TEXT AS FREETEXTX, 
                    T1.NAME AS CPRS_NAME, 
                    T1.FirstName AS CPRS_FIRSTNAME, 
                    T1.MiddleName AS CPRS_MIDDLENAME, 
                    T1.LastName AS CPRS_LASTNAME, 
                    T1.TITLE AS CPRS_TITLE, 
                    T1.POSITION AS CPRS_POSITION, 
                    T1.ADDRESS AS CPRS_ADDRESS, 
                    T1.Tel1 AS CPRS_PHONE1, 
                    T1.TEl2 AS CPRS_PHONE2, 
                    T1.CELLOLAR AS CPRS_CELLULAR, 
                    T1.FAX AS CPRS_FAX, 
                    T1.E_MAILL AS CPRS_E_MAIL, 
                    T1.PAGER AS CPRS_PAGER, 
                    T1.NOTES1 AS CPRS_NOTES1, 
                    T1.NOTES2 AS CPRS_NOTES2, 
                    T1.PASSWORD AS CPRS_PASSWORD, 
                     T1.Profession AS CPRS_PROFESSION 
                 FROM OCRD T0 
                 LEFT JOIN OCPR T1 ON T0.CardCode = T1.CardCode AND " + joinOnContactPerson + @"
                 LEFT JOIN CRD1 T2 ON T0.CardCode = T2.CardCode AND T0.BillTodef = T2.Address AND T2.AdresType = N'B' 
                 LEFT JOIN CRD1 T3 ON T0.CardCode = T3.CardCode AND T0.ShipToDef = T3.Address AND T3.AdresType = N'S' 
                 LEFT JOIN OCRG T4 ON T0.GroupCode = T4.GroupCode 
                 LEFT JOIN OSLP T5 ON T0.slpCode = T5.slpCode 
                 LEFT JOIN OSHP T6 ON T0.shipType = T6.TrnspCode 
                 LEFT JOIN OIDC T7 ON T0.Indicator = T7.Code 
                 LEFT JOIN OPRJ T8 ON T0.ProjectCod = T8.prjCode 
                 LEFT JOIN OCRY T9 ON T2.Country = T9.Code 
                 LEFT JOIN OCRY T10 ON T3.Country = T10.Code ";

            // Each code becomes one equality test joined by OR, with single quotes doubled so an
            // apostrophe in a code stays inside the N'' literal; a null code becomes an empty
            // string.
            var bpCodeCriteria = bpCodes.Aggregate("WHERE (", (current, t) => current + "T0.CardCode =N'" + (t ?? string.Empty).Replace("'", "''") + "' OR ");
            // Cutting the last three characters removes the trailing OR: for one code C1, "WHERE
            // (T0.CardCode =N'C1' OR " becomes "WHERE (T0.CardCode =N'C1' ", and the closing
            // parenthesis is appended next.
            bpCodeCriteria = bpCodeCriteria.Substring(0, bpCodeCriteria.Length - 3);
            dataQuery = dataQuery + bpCodeCriteria + ")";

            var recipientSource = new List<BusinessPartnerRecipient>();
            var rs = new B1Recordset(dataQuery);
            var counter = 1;
            // All four field lists are merged so that a placeholder not found among the fixed
            // columns can be looked up in any of them.
            var udfs = new List<BpUdf>();
            udfs.AddRange(ocrdUdfs);
            udfs.AddRange(ocprUdfs);
            udfs.AddRange(crd1b);
            udfs.AddRange(crd1s);
            while (!rs.EoF)
            {
                var wordsToReplace = FillWordsToReplace(rs, mergeTable, udfs);
                recipientSource.Add(new BusinessPartnerRecipient(wordsToReplace));
                rs.MoveNext();

                // The counter counts rows already processed, so the status bar updates after every
                // 25th partner, showing for example 25/80 and then 50/80.
                if (counter % 25 == 0)
                {
                    Notification.StatusbarWarning(
                        string.Format(
                            "{0} ({1}/{2})",
                            IXVONIX.Translation.PreparingDataForBp,
                            counter,
                            rs.RecordCount));
                }

                counter++;
            }

            // Only a FileNotFoundException is turned into a message and a log entry; any other
            // error from the Word merge propagates to the caller.
            try
            {
                WordController.Merge(recipientSource, sourceFilePath, targetFilePath, attachmentType);
            }
            catch (FileNotFoundException assemblyFileNotFoundException)
            {
                Notification.MessageBox(IXVONIX.Translation.ErrorMissingDotNetIntegration);
                SBO.Logging.Log.DefaultLog.WriteEntry("Error in Letter Merge: " + assemblyFileNotFoundException);
            }
        }

        /// <summary>
        /// Builds one partner's replacement list. The current user's name, full name and email come
        /// first, followed by one entry per mapping row, in table order.
        /// </summary>
        private static List<WordToReplace> FillWordsToReplace(
            B1Recordset rs,
            IEnumerable<MergeTable> mergeTable,
            IEnumerable<BpUdf> udfs)
        {
            var wordsToReplace = new List<WordToReplace>
            {     
                new WordToReplace("<<USER NAME>>", UserInformation.CurrentUser.Username),
                new WordToReplace("<<USER FULLNAME>>", UserInformation.CurrentUser.Name),
                new WordToReplace("<<USER EMAIL>>", UserInformation.CurrentUser.Email),
            };

            foreach (var mt in mergeTable)
            {
                var bpValue = GetBusinessPartnerValue(rs, mt.BpVal, udfs);
                // With prefix "Attn: " and an empty value, AL yields "Attn: ", while NE yields an
                // empty string so the placeholder disappears completely. A method other than AL or
                // NE adds no entry, and its placeholder is left untouched.
                switch (mt.ReplaceMetod)
                {
                    case "AL":
                        wordsToReplace.Add(new WordToReplace(mt.DocVal, mt.PreValue + bpValue + mt.PostValue));
                        break;
                    case "NE":
                        wordsToReplace.Add(bpValue != string.Empty ? new WordToReplace(mt.DocVal, mt.PreValue + bpValue + mt.PostValue) : new WordToReplace(mt.DocVal, string.Empty));
                        break;
                }
            }

            return wordsToReplace;
        }

        /// <summary>
        /// Reads every row of the mapping user table. The records are closed in the finally block
        /// even if reading a row throws.
        /// </summary>
        private static MergeTableCollection FillMergeTable()
        {
            var mergeTable = new MergeTableCollection();

            var query = new System.Text.StringBuilder();
            query.AppendFormat("SELECT ");
            query.AppendFormat("T0.[U_{0}], ", "BOY_TMET");
            query.AppendFormat("T0.[U_{0}], ", "BOY_PREV");
            query.AppendFormat("T0.[U_{0}], ", "BOY_POSV");
            query.AppendFormat("T0.[U_{0}], ", "BOY_DOCV");
            query.AppendFormat("T0.[U_{0}]  ", "BOY_BPVA");
            query.AppendFormat("FROM [@{0}] T0", "BOY_20_BFMT");
            var records = DataLayer.GetRecords(query.ToString());

            try
            {
                foreach (var record in records.Rows)
                {
                    var tempMethod = record.GetValueAsString("U_BOY_TMET");
                    var tempPrevalue = record.GetValueAsString("U_BOY_PREV");
                    var tempPostValue = record.GetValueAsString("U_BOY_POSV");
                    // Both sides are upper-cased so the document placeholder and the partner field
                    // name compare case-insensitively with the switch in GetBusinessPartnerValue.
                    var tempDocVal = record.GetValueAsString("U_BOY_DOCV").ToUpperInvariant();
                    var tempBpVal = record.GetValueAsString("U_BOY_BPVA").ToUpperInvariant();

                    // A country row also yields a full-name entry, added before the original. For
                    // example, <<ADBT COUNTRY>> mapped to ADBT_COUNTRY adds <<ADBT COUNTRY FULL>>
                    // mapped to ADBT_COUNTRY_FULL, which reads the OCRY country name.
                    if (tempDocVal == "<<ADST COUNTRY>>" || tempDocVal == "<<ADBT COUNTRY>>")
                    {
                        mergeTable.Add(new MergeTable(tempMethod, tempPrevalue, tempPostValue, tempDocVal.Replace(">>", " FULL>>"), tempBpVal + "_FULL"));
                    }

                    mergeTable.Add(new MergeTable(tempMethod, tempPrevalue, tempPostValue, tempDocVal, tempBpVal));
                }
            }
            finally
            {
                records.Close();
            }

            return mergeTable;
        }

        /// <summary>
        /// Source validation runs first and throws for a missing, absent or wrongly typed file, so
        /// no target is derived for a bad source.
        /// </summary>
        public static void GetFilePaths(
            AttachmentType attachmentType,
            LetterMergeSource fileSource,
            string directFile,
            string templateFile,
            out string sourceFilePath,
            out string targetFilePath)
        {
            sourceFilePath = GetSourceFilePath(fileSource, directFile, templateFile);
            targetFilePath = GetTargetFilePath(sourceFilePath, attachmentType);
        }

        private static string GetTargetFilePath(string sourceFilePath, AttachmentType attachmentType)
        {
            var target = string.Empty;
            // The stamp has one-second resolution, so two targets built in the same second from
            // the same source get the same name.
            var currentDateTimeString = DateTime.Now.ToString("yyyyMMdd_HHmmss");

            switch (attachmentType)
            {
                case AttachmentType.MergedDocument:
                    var sourceExtension = Path.GetExtension(sourceFilePath);
                    // Extensions not listed below keep the .doc default; templates and macro
                    // documents map to their plain document type, such as .dotx and .docm to
                    // .docx.
                    var targetExtension = ".doc";
                    switch (sourceExtension)
                    {
                        case ".doc":
                        case ".dot":
                            targetExtension = ".doc";
                            break;
                        case ".docm":
                        case ".docx":
                        case ".dotx":
                            targetExtension = ".docx";
                            break;
                    }

                    // The folder read from OADP is concatenated without a separator, so the stored
                    // path must end with one for the file to land inside it. Any AttachmentType
                    // other than these two leaves the target empty.
                    target = GetAttachmentFolder() + @"Merge_" + currentDateTimeString + targetExtension;
                    break;

                case AttachmentType.Template:
                    // For example, Letter.dotx becomes Letter plus the stamp plus .dotx in the
                    // temp folder; AddActivityAttachment copies the template there and deletes the
                    // copy after attaching.
                    target = Path.GetTempPath() + Path.GetFileNameWithoutExtension(sourceFilePath) +
                                 currentDateTimeString +
                                 Path.GetExtension(sourceFilePath);

                    break;
            }

            return target;
        }

        private static string GetSourceFilePath(
            LetterMergeSource fileSource,
            string directFile,
            string templateFile)
        {
            // A source kind other than File or Template leaves the path empty, which then throws
            // like an unchosen file.
            var source = string.Empty;
            switch (fileSource)
            {
                case LetterMergeSource.File:
                    source = directFile;
                    break;

                case LetterMergeSource.Template:
                    source = templateFile;
                    break;
            }

            if (string.IsNullOrEmpty(source))
            {
                throw new Exception(IXVONIX.Translation.AFileMustBeChosen);
            }

            if (!File.Exists(source))
            {
                throw new Exception(source + " " + IXVONIX.Translation.FileDoesNotExist);
            }

            // The checks run in order: chosen, existing, then an allowed Word extension.
            if (!IsValidFileExtension(source))
            {
                throw new Exception(source + " " + IXVONIX.Translation.InvalidFileExtension);
            }

            return source;
        }

        /// <summary>
        /// Resolves one mapping field for the current row. The listed names are aliases selected
        /// directly by the query in Merge, and everything else is treated as a user-defined field.
        /// </summary>
        private static string GetBusinessPartnerValue(B1Recordset rs, string bpValue, IEnumerable<BpUdf> userDefinedFields)
        {
            switch (bpValue.ToUpperInvariant())
            {
                case "CARDCODE":
                case "CARDNAME":
                case "CARDFNAME":
                case "CARDTYPECODE":
                case "GROUPCODE":
                case "GROUPNAME":
                case "CURRENCY":
                case "FEDERALTAXID":
                case "SALESEMPLOYEE":
                case "SALESEMPLOYEECODE":
                case "PHONE1":
                case "PHONE2":
                case "FAX":
                case "CELLULAR":
                case "E_MAIL":
                case "INTRNTSITE":
                case "SHIPTYPE":
                case "SHIPTYPECODE":
                case "PASSWORD":
                case "INDICATORCODE":
                case "INDICATOR":
                case "PROJECT":
                case "PROJECTCODE":
                case "ADDID":
                case "VATIDUNCMP":
                case "ADBT_ADDRESS":
                case "ADBT_STREET":
                case "ADBT_BLOCK":
                case "ADBT_CITY":
                case "ADBT_ZIPCODE":
                case "ADBT_COUNTY":
                case "ADBT_STATE":
                case "ADBT_COUNTRY":
                case "ADBT_COUNTRY_FULL":
                case "ADBT_STREETNO":
                case "ADBT_BUILDING":
                case "ADST_ADDRESS":
                case "ADST_STREET":
                case "ADST_BLOCK":
                case "ADST_CITY":
                case "ADST_ZIPCODE":
                case "ADST_COUNTY":
                case "ADST_STATE":
                case "ADST_COUNTRY":
                case "ADST_COUNTRY_FULL":
                case "ADST_LICTRADNUM":
                case "ADST_STREETNO":
                case "ADST_BUILDING":
                case "CPRS_NAME":
                case "CPRS_TITLE":
                case "CPRS_POSITION":
                case "CPRS_ADDRESS":
                case "CPRS_PHONE1":
                case "CPRS_PHONE2":
                case "CPRS_CELLULAR":
                case "CPRS_FAX":
                case "CPRS_E_MAIL":
                case "CPRS_PAGER":
                case "CPRS_NOTES1":
                case "CPRS_NOTES2":
                case "CPRS_PASSWORD":
                case "CPRS_PROFESSION":
                case "CPRS_FIRSTNAME":
                case "CPRS_LASTNAME":
                case "CPRS_MIDDLENAME":
                    // The column is read using the name as stored; only the switch itself compares
                    // upper-cased.
                    return rs.GetValueAsString(bpValue);
                // Amounts and counts are read as doubles and formatted with default ToString, so
                // the current culture decides the decimal separator.
                case "BALANCE":
                    var bal = rs.GetValueAsDouble(bpValue);
                    return bal.ToString();
                case "DNOTESBAL":
                    var dnotes = rs.GetValueAsDouble(bpValue);
                    return dnotes.ToString();
                case "ORDERSBAL":
                    var order = rs.GetValueAsDouble(bpValue);
                    return order.ToString();
                case "OPRCOUNT":
                    return rs.GetValueAsDouble(bpValue).ToString();
                // The query selects FREE_TEXT under the alias FREETEXTX, so the X is appended to
                // read it.
                case "FREETEXT":
                    return rs.GetValueAsString(bpValue + "X");
                // The raw C, S or L code is replaced by a translated label, while CARDTYPECODE
                // keeps the code itself.
                case "CARDTYPE":
                    return GetBusinessPartnerType(rs.GetValueAsString(bpValue));

                default:
                    // Unknown names, including fields from the query's UDF selections, fall
                    // through to the user-defined field lookup.
                    return GetBusinessPartnerUserDefinedFieldValue(userDefinedFields, rs, bpValue);
            }
        }

        /// <summary>
        /// Uses the first field whose BpValue matches case-insensitively and formats the row's
        /// value according to the field's type code.
        /// </summary>
        private static string GetBusinessPartnerUserDefinedFieldValue(
            IEnumerable<BpUdf> udfs,
            B1Recordset rs,
            string bpValue)
        {
            foreach (var udf in udfs)
            {
                var entry = udf;
                if (entry.BpValue.ToUpperInvariant() == bpValue.ToUpperInvariant())
                {
                    // Fields with ValidValue set return the stored raw string without type
                    // formatting.
                    if (!entry.ValidValue)
                    {
                        string value;
                        switch (entry.Type.ToUpperInvariant())
                        {
                            case "N|":
                                value = rs.GetValueAsInteger(entry.BpValue).ToString();
                                break;
                            case "D|":
                                // An empty date column returns an empty string instead of being
                                // parsed.
                                value = rs.GetValueAsString(entry.BpValue) != string.Empty ? rs.GetValueAsDateTimeEx(entry.BpValue).ToShortDateString() : string.Empty;
                                break;
                            case "N|T":
                                // A time stored as digits is padded to four characters and split
                                // into hours and minutes: 930 becomes 0930, then 09:30, shown in
                                // the culture's short time format.
                                var rawTime = rs.GetValueAsString(entry.BpValue).PadLeft(4, '0');
                                value = new DateTime(1, 1, 1, Convert.ToInt32(rawTime.Substring(0, 2)), Convert.ToInt32(rawTime.Substring(2, 2)), 0).ToShortTimeString();
                                break;
                            case "B|R":
                            case "B|S":
                            case "B|P":
                            case "B|M":
                            case "B|Q":
                            case "B|%":
                                value = rs.GetValueAsDouble(entry.BpValue).ToString();
                                break;
                            case "A|":
                            case "A|?":
                            case "A|#":
                            case "M|":
                            case "M|B":
                            case "A|I":
                                value = rs.GetValueAsString(entry.BpValue);
                                break;
                            default:
                                value = rs.GetValueAsString(entry.BpValue);
                                break;
                        }

                        return value;
                    }

                    {
                        return rs.GetValueAsString(udf.BpValue);
                    }
                }
            }

            // A name matching no field yields an empty string, which under NE removes the
            // placeholder.
            return string.Empty;
        }

        /// <summary>
        /// C, S and L get translated labels; any other code is returned unchanged.
        /// </summary>
        private static string GetBusinessPartnerType(string businessPartnerType)
        {
            switch (businessPartnerType.ToUpperInvariant())
            {
                case "C":
                    return SBO.QuariFen.LRF.SboTranslation.Customer;
                case "S":
                    return SBO.QuariFen.LRF.SboTranslation.Supplier;
                case "L":
                    return SBO.QuariFen.LRF.SboTranslation.Lead;
            }

            return businessPartnerType;
        }

        /// <summary>
        /// The comparison is case-sensitive, so a path ending in .DOCX is rejected.
        /// </summary>
        public static bool IsValidFileExtension(string path)
        {
            var accectableExtensions = new List<string> { ".doc", ".docm", ".docx", ".dot", ".dotx" };
            var extension = Path.GetExtension(path);

            return accectableExtensions.Contains(extension);
        }

        /// <summary>
        /// Returns the attachment path stored in OADP, which GetTargetFilePath uses as the folder
        /// for merged documents.
        /// </summary>
        private static string GetAttachmentFolder()
        {
            return DataLayer.GetValueAsString("SELECT AttachPath FROM OADP");
        }
    }
}
