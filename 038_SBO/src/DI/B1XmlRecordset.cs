using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using SBO.Businesslogic;

namespace SBO.DI
{
    /// <summary>
    ///     Since Version 21 SBO (B1) has trouble with memory usage when looping through a recordset with a lot of records.
    ///     One way around this is to load the recordset using GetFixedXML and parsing the xml string, this class do that for
    ///     you.
    ///     Remember no-one know when a recordset goes in scope, so cleanup may happen at inappropriate times <see cref="System.GC.Collect()" />
    /// </summary>
    public class B1XmlRecordset
    {
        private int _counter;

        /// <summary>
        ///     Cached rows
        /// </summary>
        public List<B1XmlRecordsetRow> Rows { get; private set; }

        /// <summary>
        ///     Create a recordset based on a string builder.
        ///     Does exactly the same as calling new B1XmlRecordset(mySb.ToString())
        /// </summary>
        /// <param name="sql"></param>
        public B1XmlRecordset(StringBuilder sql) : this(sql.ToString())
        {
        }

        /// <summary>
        ///     The constructor creates the recordset in memory and reads all the data returned. Remember that if you use
        ///     recordsets
        ///     with a huge number of records it will grab a lot of memory.
        /// </summary>
        /// <param name="sql">SELECT FieldA as abc, FieldB as def FROM ABCDEF WHERE String = "Test"</param>
        public B1XmlRecordset(string sql)
        {
            try
            {
                _counter = 0;
                Rows = new List<B1XmlRecordsetRow>();
                var recordSet = new B1Recordset(sql);

                // The whole result is serialised in one call and then parsed, rather than walking
                // the live recordset row by row. Memory use therefore grows with the size of the
                // result.
                string xmlString =
                    ((SAPbobsCOM.IRecordset) recordSet.InnerRecordset).GetFixedXML(
                        SAPbobsCOM.RecordsetXMLModeEnum.rxmData);
                XDocument doc = XDocument.Parse(xmlString);

                // The DI namespace must match exactly; elements in any other namespace are
                // silently skipped and give zero rows.
                IEnumerable<XElement> rows =
                    doc.Descendants(XName.Get("Row", "http://www.sap.com/SBO/SDK/DI"));
                foreach (XElement row in rows)
                {
                    var recordsetRow = new Dictionary<string, string>();
                    IEnumerable<XElement> fields = row.Descendants(XName.Get("Field", "http://www.sap.com/SBO/SDK/DI"));
                    foreach (XElement field in fields)
                    {
                        string alias = field.Element(XName.Get("Alias", "http://www.sap.com/SBO/SDK/DI")).Value;
                        string content = field.Element(XName.Get("Value", "http://www.sap.com/SBO/SDK/DI")).Value;

                        // Keys are stored upper-case invariant, and every lookup upper-cases the
                        // name too, so field access is case-insensitive.
                        var index = alias.ToUpperInvariant();

                        // The same alias can appear more than once (for example two columns both
                        // aliased CODE). The second and later ones are stored as ALIAS_<guid>, so
                        // lookups by the plain alias always return the first occurrence. The
                        // suffixed names can only be reached through GetFieldUids or the int
                        // indexer.
                        recordsetRow.Add(!recordsetRow.ContainsKey(index)
                                             ? index
                                             : string.Format("{0}_{1}", index, Guid.NewGuid()),
                                         content);
                    }
                    Rows.Add(new B1XmlRecordsetRow(recordsetRow));
                }
            }
            catch (Exception e)
            {
                // The original exception is wrapped with only its message, so its type and stack
                // trace are lost. The SQL text is included in the message.
                throw new Exception("Could not execute SQL: " + sql + " (" + e.Message + ")");
            }
            finally
            {
                // This runs a full collection after every query, success or failure, to release
                // the DI recordset.
                GC.Collect();
            }
        }

        /// <summary>
        ///     Get the value in the current record based on it's field name as a string
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public string GetValueAsString(string fieldName)
        {
            // This does not check the cursor position; reading at EoF or after MovePrevious from
            // row 0 throws ArgumentOutOfRangeException.
            return Rows[_counter].GetValueAsString(fieldName.ToUpperInvariant());
        }

        /// <summary>
        ///     Get the value, which has to be a Y / N field, returns them as a boolean
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public bool GetValueAsBoolean(string fieldName)
        {
            // Only an exact upper-case "Y" gives true. "y", "N" and an empty value all give false.
            return GetValueAsString(fieldName) == "Y";
        }

        /// <summary>
        ///     Get the value as a datetime field, returns a default date time if empty DateTime(1899,12,30)
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public DateTime GetValueAsDateTime(string fieldName)
        {
            string value = GetValueAsString(fieldName);
            if (string.IsNullOrEmpty(value))
            {
                // An empty value gives 1899-12-30, unlike GetValueAsDateTimeEx, which returns
                // DateTime.MinValue. Any non-empty value must be exactly eight digits in yyyyMMdd
                // form, for example 20240131.
                return new DateTime(1899, 12, 30);
            }
            var retVal = DateTime.ParseExact(value, "yyyyMMdd", CultureInfo.InvariantCulture);
            return retVal;
        }

        /// <summary>
        ///     Get the value as a datetime field.
        ///     If the actual column is empty it will return DateTime.MinValue
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public DateTime GetValueAsDateTimeEx(string fieldName)
        {
            string value = GetValueAsString(fieldName);
            if (string.IsNullOrEmpty(value))
            {
                return DateTime.MinValue;
            }
            var retVal = DateTime.ParseExact(value, "yyyyMMdd", CultureInfo.InvariantCulture);
            return retVal;
        }

        /// <summary>
        ///     Get the value as an integer
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public int GetValueAsInteger(string fieldName)
        {
            // Unlike the row version, this does not map an empty value to 0, so an empty field
            // throws FormatException. It also parses with the current culture.
            return Convert.ToInt32(GetValueAsString(fieldName));
        }

        /// <summary>
        ///     Get the value as a double.
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public double GetValueAsDouble(string fieldName)
        {
            // An empty value throws here, whereas the row version returns 0.0.
            return Convert.ToDouble(GetValueAsString(fieldName), CultureInfo.InvariantCulture);
        }


        /// <summary>
        ///     Get the value as a B1 time
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public B1Time GetValueAsB1Time(string fieldName)
        {
            // Short times are padded to four digits, for example "930" becomes "0930". An empty
            // value becomes "0000".
            return new B1Time(GetValueAsString(fieldName).PadLeft(4, '0'));
        }

        /// <summary>
        ///     If true you've reached the end of the recordset
        /// </summary>
        public bool EoF
        {
            // EoF becomes true once the cursor passes the last row. An empty recordset is EoF and
            // BoF at the same time.
            get { return Rows.Count == _counter; }
        }

        /// <summary>
        ///     If true you've reached the beginning of the recordset
        /// </summary>
        public bool BoF
        {
            get
            {
                // Only some members lock; MoveNext and the readers do not, so the lock gives no
                // consistent view across threads.
                lock (this)
                {
                    return _counter == 0;
                }
            }
        }

        /// <summary>
        ///     Number of rows returned
        /// </summary>
        public int RecordCount
        {
            get
            {
                lock (this)
                {
                    return Rows.Count;
                }
            }
        }

        /// <summary>
        ///     Move to next row
        /// </summary>
        public void MoveNext()
        {
            _counter++;
        }

        /// <summary>
        ///     Go to previous row
        /// </summary>
        public void MovePrevious()
        {
            _counter--;
        }

        /// <summary>
        ///     Move to first row
        /// </summary>
        public void MoveFirst()
        {
            _counter = 0;
        }

        /// <summary>
        ///     Move to last row
        /// </summary>
        public void MoveLast()
        {
            // On an empty recordset the cursor stays at 0, which equals Rows.Count, so EoF remains
            // true.
            _counter = Math.Max(Rows.Count - 1, 0);
        }

        /// <summary>
        ///     An easier way of querying the database, which shortens the code since you don't need to instantiate it yourself.
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public static B1XmlRecordset DoQuery(string sql)
        {
            return new B1XmlRecordset(sql);
        }

        /// <summary>
        ///     An easier way of querying the database, which shortens the code since you don't need to instantiate it yourself.
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public static B1XmlRecordset DoQuery(StringBuilder sql)
        {
            return new B1XmlRecordset(sql);
        }

        /// <summary>
        ///     Number of fields returned in the recordset.
        /// </summary>
        public int FieldsCount
        {
            // The count comes from the first row only. Rows in one result share the same aliases,
            // and duplicates are stored as suffixed keys, so every row has the same count.
            get { return Rows.Count == 0 ? 0 : Rows.First().GetFieldCount(); }
        }

        /// <summary>
        ///     This is used when making a select statement returning just one column.
        ///     It returns an array of strings - all the strings included in the sql query.
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public static string[] GetArrayAsStrings(string sql)
        {
            try
            {
                var listToReturn = new List<string>();
                var rs = new B1XmlRecordset(sql);

                foreach (B1XmlRecordsetRow row in rs.Rows)
                {
                    // Only the first key of each row is read, which is the first column returned
                    // as long as no keys have been removed from the dictionary.
                    var fieldUid = row.GetFieldUids().First(); // We just take the first field in the list
                    listToReturn.Add(row.GetValueAsString(fieldUid));
                }
                return listToReturn.ToArray();
            }
            finally
            {
                GC.Collect();
            }
        }

        /// <summary>
        ///     You need to run a query which simple returns one column, used for returning both lists and single values.
        ///     This method returns an array of integers.
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public static int[] GetArrayAsIntegers(string sql)
        {
            return GetArrayAsStrings(sql)
                .Select(x => x != string.Empty ? Convert.ToInt32(x, CultureInfo.InvariantCulture) : 0)
                .ToArray();
        }

        /// <summary>
        ///     You need to run a query which simple returns one column, used for returning both lists and single values.
        ///     This method returns an array of doubles.
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public static double[] GetArrayAsDoubles(string sql)
        {
            return GetArrayAsStrings(sql)
                .Select(x => x != string.Empty ? Convert.ToDouble(x, CultureInfo.InvariantCulture) : 0.0)
                .ToArray();
        }

        /// <summary>
        ///     You need to run a query which simple returns one column, used for returning both lists and single values.
        ///     This method returns a string.
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public static string GetStringValueFromSQL(string sql)
        {
            var recordSet = new B1XmlRecordset(sql);

            if (recordSet.RecordCount == 0)
            {
                // No rows gives an empty string, which the typed wrappers below turn into their
                // zero value.
                return string.Empty;
            }
            // The value is read from the current row, which is row 0 on a freshly built recordset.
            string fieldUid = recordSet.Rows[0].GetFieldUids().First();
            return recordSet.GetValueAsString(fieldUid);
        }

        /// <summary>
        ///     You need to run a query which simple returns one column and one row, used for returning both lists and single
        ///     values.
        ///     This method returns a B1Time instance
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public static B1Time GetB1TimeValueFromSql(string sql)
        {
            string result = GetStringValueFromSQL(sql);
            return !string.IsNullOrEmpty(result)
                       ? new B1Time(result.PadLeft(4, '0'))
                       : new B1Time(0, 0);
        }

        /// <summary>
        ///     You need to run a query which simple returns one column and one row, used for returning both lists and single
        ///     values.
        ///     This method returns an integer.
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public static int GetIntegerValueFromSQL(string sql)
        {
            string result = GetStringValueFromSQL(sql);
            return !string.IsNullOrEmpty(result) ? Convert.ToInt32(result, CultureInfo.InvariantCulture) : 0;
        }

        /// <summary>
        ///     You need to run a query which simple returns one column and one row, used for returning both lists and single
        ///     values.
        ///     This method returns an double.
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public static double GetDoubleValueFromSQL(string sql)
        {
            string result = GetStringValueFromSQL(sql);
            return !string.IsNullOrEmpty(result) ? Convert.ToDouble(result, CultureInfo.InvariantCulture) : 0.0;
        }

        /// <summary>
        ///     You need to run a query which simple returns one column and one row, used for returning both lists and single
        ///     values.
        ///     This method returns a DateTime.
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public static DateTime GetDateTimeValueFromSQL(string sql)
        {
            var recordSet = new B1XmlRecordset(sql);

            if (recordSet.RecordCount == 0)
            {
                // When there are no rows this returns MinValue, but an empty value in a row
                // returns 1899-12-30, so the two cases differ.
                return DateTime.MinValue;
            }
            string fieldUid = recordSet.Rows[0].GetFieldUids().First();
            return recordSet.GetValueAsDateTime(fieldUid);
        }

        /// <summary>
        ///     You need to run a query which simple returns one column and one row, used for returning both lists and single
        ///     values.
        ///     This method returns a DateTime.
        ///     If the actual column is empty it will return DateTime.MinValue
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public static DateTime GetDateTimeValueFromSQLEx(string sql)
        {
            var recordSet = new B1XmlRecordset(sql);

            if (recordSet.RecordCount == 0)
            {
                return DateTime.MinValue;
            }
            string fieldUid = recordSet.Rows[0].GetFieldUids().First();
            return recordSet.GetValueAsDateTimeEx(fieldUid);
        }

        /// <summary>
        ///     Get a field from the current record by it's field name
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public B1XmlRecordsetField this[string fieldName]
        {
            get
            {
                B1XmlRecordsetRow currentRecord = Rows[_counter];
                // The name is passed as given, and the row upper-cases it for the lookup, while
                // the returned field keeps the caller's casing.
                return new B1XmlRecordsetField(fieldName, currentRecord.GetValueAsString(fieldName));
            }
        }

        /// <summary>
        ///     Get a field from the current record by it's index
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public B1XmlRecordsetField this[int index]
        {
            get
            {
                B1XmlRecordsetRow currentRecord = Rows[_counter];
                // The index follows dictionary key order, which is the column order only as long
                // as no keys have been removed.
                string fieldName = currentRecord.GetFieldUids()[index];
                return new B1XmlRecordsetField(fieldName, currentRecord.GetValueAsString(fieldName));
            }
        }

        /// <summary>
        ///     Gets the next autocode for a table using MAX(code)+1.
        ///     Remember the userTable has to be written [@NAME]
        /// </summary>
        public static int GetNextAutoCode(string userTable)
        {
            // The name must start with "[@" and have its only "]" as the last character. For
            // example "[@MYTAB]" passes and "@MYTAB" throws.
            if (!userTable.StartsWith("[@") || userTable.IndexOf(']') != userTable.Length - 1)
            {
                throw new Exception("When calling getNextAutoCode the table must be written [@TABLENAME]: " +
                                    userTable);
            }
            // MAX+1 on an empty table is NULL, which comes back empty and so gives 0. Two callers
            // running at the same time can get the same code.
            return GetIntegerValueFromSQL("SELECT MAX(code)+1 as nextcode FROM " + userTable);
        }

        /// <summary>
        ///     Gets the next autocode for a table using MAX(code)+1 preceeded by leading zeroes.
        ///     Remember the userTable has to be written [@NAME]
        /// </summary>
        public static string GetNextAutoCodeWithLeadingZeroes(string userTable)
        {
            int nextCode = GetNextAutoCode(userTable);
            return AddZeroesToNextCode(nextCode);
        }

        /// <summary>
        ///     Adds leading zeroes to an integer so that a 8 digit code can be created
        /// </summary>
        /// <returns></returns>
        public static string AddZeroesToNextCode(int nextCode)
        {
            string returnValue = nextCode.ToString();
            // Codes of eight or more digits are left unchanged, for example 123 becomes
            // "00000123".
            while (returnValue.Length < 8)
            {
                returnValue = "0" + returnValue;
            }
            return returnValue;
        }


        public struct Lists
        {
            /// <summary>
            ///     Length and width units of measure
            /// </summary>
            public static B1XmlRecordset LengthAndWidthUoM
            {
                get { return DoQuery("SELECT UnitCode AS Code, UnitName AS Name FROM OLGT ORDER BY UnitCode"); }
            }

            /// <summary>
            ///     Weight units of measure
            /// </summary>
            public static B1XmlRecordset WeightUoM
            {
                get { return DoQuery("SELECT UnitCode AS Code, UnitName AS Name FROM OWGT ORDER BY UnitCode"); }
            }

            /// <summary>
            ///     Inventory cycles
            /// </summary>
            public static B1XmlRecordset InventoryCycles
            {
                get { return DoQuery("SELECT Code, Name FROM OCYC"); }
            }

            /// <summary>
            ///     Price lists
            /// </summary>
            public static B1XmlRecordset Pricelists
            {
                get { return DoQuery("SELECT ListNum AS Code, ListName AS Name FROM OPLN"); }
            }

            /// <summary>
            ///     Territories
            /// </summary>
            public static B1XmlRecordset Territories
            {
                get { return DoQuery("SELECT territryID AS Code, descript AS Name FROM OTER ORDER BY territryID"); }
            }

            /// <summary>
            ///     Customs groups
            /// </summary>
            public static B1XmlRecordset CustomsGroups
            {
                get { return DoQuery("SELECT CstGrpCode AS Code, CstGrpName AS Name FROM OARG ORDER BY CstGrpCode"); }
            }

            /// <summary>
            ///     Commonly used properties on bp master data
            /// </summary>
            public static B1XmlRecordset BpProperties
            {
                get { return DoQuery("SELECT GroupCode AS Code, GroupName AS Name FROM OCQG ORDER BY GroupCode"); }
            }


            /// <summary>
            ///     Item properties
            /// </summary>
            public static B1XmlRecordset ItemProperties
            {
                get { return DoQuery("SELECT ItmsTypCod AS Code, ItmsGrpNam AS Name FROM OITG ORDER BY ItmsTypCod"); }
            }

            /// <summary>
            ///     Query Groups - Located in Tools -> queries -> Create queries
            /// </summary>
            public static B1XmlRecordset UserQueryGroups
            {
                get { return DoQuery("SELECT CategoryId AS Code, CatName AS Name FROM OQCN"); }
            }

            /// <summary>
            ///     Holidays in the serverroom
            /// </summary>
            public static B1XmlRecordset Holidays
            {
                get { return DoQuery("SELECT HldCode AS Code, HldCode AS Name FROM OHLD"); }
            }

            /// <summary>
            ///     Dunning terms
            /// </summary>
            public static B1XmlRecordset DunningTerms
            {
                get { return DoQuery("SELECT TermCode AS Code, TermName AS Name FROM ODUT"); }
            }

            /// <summary>
            ///     Chart of accounts, every account on it's own line
            /// </summary>
            public static B1XmlRecordset GlAccounts
            {
                get { return DoQuery("SELECT AcctCode AS Code, AcctName AS Name FROM OACT"); }
            }

            /// <summary>
            ///     Countries
            /// </summary>
            public static B1XmlRecordset Countries
            {
                get { return DoQuery("SELECT Code, Name FROM OCRY"); }
            }

            /// <summary>
            ///     All business partners
            /// </summary>
            public static B1XmlRecordset BusinessPartners
            {
                get { return DoQuery("SELECT CardCode AS Code, CardName AS Name FROM OCRD"); }
            }

            /// <summary>
            ///     All debitors
            /// </summary>
            public static B1XmlRecordset Customers
            {
                get { return DoQuery("SELECT CardCode AS Code, CardName AS Name FROM OCRD WHERE CardType='C'"); }
            }

            /// <summary>
            ///     All creditors
            /// </summary>
            public static B1XmlRecordset Suppliers
            {
                get { return DoQuery("SELECT CardCode AS Code, CardName AS Name FROM OCRD WHERE CardType='S'"); }
            }

            /// <summary>
            ///     All leads
            /// </summary>
            public static B1XmlRecordset Leads
            {
                get { return DoQuery("SELECT CardCode AS Code, CardName AS Name FROM OCRD WHERE CardType='L'"); }
            }


            /// <summary>
            ///     All items
            /// </summary>
            public static B1XmlRecordset Items
            {
                get { return DoQuery("SELECT ItemCode AS Code, ItemName AS Name FROM OITM"); }
            }

            /// <summary>
            ///     All item groups
            /// </summary>
            public static B1XmlRecordset ItemGroups
            {
                get { return DoQuery("SELECT ItmsGrpCod AS Code, ItmsGrpNam AS Name FROM OITB"); }
            }

            /// <summary>
            ///     All payment terms
            /// </summary>
            public static B1XmlRecordset PaymentTerms
            {
                get { return DoQuery("SELECT GroupNum AS Code, PymntGroup AS Name FROM OCTG"); }
            }


            /// <summary>
            ///     All currencies (USD, EUR, INR)
            /// </summary>
            public static B1XmlRecordset Currencies
            {
                get { return DoQuery("SELECT CurrCode AS Code, Currname AS Name FROM OCRN"); }
            }


            /// <summary>
            ///     All sales employees
            /// </summary>
            public static B1XmlRecordset SalesEmployees
            {
                get { return DoQuery("SELECT SlpCode AS Code, SlpName AS Name FROM OSLP ORDER BY SlpCode"); }
            }


            /// <summary>
            ///     All bp groups
            /// </summary>
            public static B1XmlRecordset BusinessPartnerGroups
            {
                get { return DoQuery("SELECT GroupCode AS Code, GroupName AS Name FROM OCRG"); }
            }


            /// <summary>
            ///     All customer groups
            /// </summary>
            public static B1XmlRecordset CustomerGroups
            {
                get { return DoQuery("SELECT GroupCode AS Code, GroupName AS Name FROM OCRG WHERE GroupType='C'"); }
            }


            /// <summary>
            ///     All supplier groups
            /// </summary>
            public static B1XmlRecordset SupplierGroups
            {
                get { return DoQuery("SELECT GroupCode AS Code, GroupName AS Name FROM OCRG WHERE GroupType='S'"); }
            }


            /// <summary>
            ///     Usually A, B, C and D
            /// </summary>
            public static B1XmlRecordset BpPriorities
            {
                get { return DoQuery("SELECT PrioCode AS Code, PrioDesc AS Name FROM OBPP"); }
            }

            /// <summary>
            ///     AU and UK might not use this
            /// </summary>
            public static B1XmlRecordset TaxGroupsEu
            {
                get { return DoQuery("SELECT Code, Name FROM OVTG"); }
            }

            /// <summary>
            ///     Language codes
            /// </summary>
            public static B1XmlRecordset Languages
            {
                get { return DoQuery("SELECT Code, Name FROM OLNG"); }
            }

            /// <summary>
            ///     Preferred vendors
            /// </summary>
            public static B1XmlRecordset Manufacturers
            {
                get { return DoQuery("SELECT FirmCode AS Code, FirmName AS Name FROM OMRC"); }
            }

            /// <summary>
            ///     Output tax codes
            /// </summary>
            public static B1XmlRecordset TaxGroupsSales
            {
                get { return DoQuery("SELECT Code, Name FROM OVTG WHERE Category='O'"); }
            }

            /// <summary>
            ///     Output tax codes (US)
            /// </summary>
            public static B1XmlRecordset TaxGroupsSalesUs
            {
                get { return DoQuery("SELECT Code, Name FROM OSTC WHERE ValidForAR='Y'"); }
            }

            /// <summary>
            ///     Input tax codes
            /// </summary>
            public static B1XmlRecordset TaxGroupsPurchase
            {
                get { return DoQuery("SELECT Code, Name FROM OVTG WHERE Category='I'"); }
            }

            /// <summary>
            ///     JournalEntryseries - Tools -> Numbering Series
            /// </summary>
            public static B1XmlRecordset JournalEntrySeries
            {
                get
                {
                    return
                        DoQuery("SELECT Series AS Code, SeriesName AS Name FROM NNM1 WHERE ObjectCode='30' ORDER BY Series");
                }
            }

            /// <summary>
            ///     All projects
            /// </summary>
            public static B1XmlRecordset Projects
            {
                get { return DoQuery("SELECT PrjCode AS Code, PrjName AS Name FROM OPRJ"); }
            }

            /// <summary>
            ///     Administration -> Setup -> General -> Distribution rules -> Overheads
            /// </summary>
            public static B1XmlRecordset DistributionRules
            {
                get { return DoQuery("SELECT OcrCode AS Code, OcrName AS Name FROM OOCR"); }
            }

            /// <summary>
            ///     Administration -> Setup -> Sales -> Shipping types
            /// </summary>
            public static B1XmlRecordset ShippingTypes
            {
                get { return DoQuery("SELECT TrnspCode AS Code, TrnspName AS Name FROM OSHP"); }
            }

            /// <summary>
            ///     Administration -> Setup -> Financials -> Bank Setup -> Factoring Indicators
            /// </summary>
            public static B1XmlRecordset FactoringIndicators
            {
                get { return DoQuery("SELECT Code, Name FROM OIDC"); }
            }

            /// <summary>
            ///     Administration -> Setup -> Financials -> Bank Setup -> Payment methods
            /// </summary>
            public static B1XmlRecordset PaymentMethods
            {
                // These columns are not aliased, so the fields are PAYMETHCOD and DESCRIPT, not
                // CODE and NAME.
                get { return DoQuery("SELECT PayMethCod, Descript FROM OPYM"); }
            }

            /// <summary>
            ///     Administration -> Setup -> Financials -> Bank Setup -> Payment methods - only incoming
            /// </summary>
            public static B1XmlRecordset PaymentMethodsIn
            {
                get { return DoQuery("SELECT PayMethCod, Descript FROM OPYM WHERE Type='I'"); }
            }

            /// <summary>
            ///     Administration -> Setup -> Financials -> Bank Setup -> Payment methods - only outgoing
            /// </summary>
            public static B1XmlRecordset PaymentMethodsOut
            {
                get { return DoQuery("SELECT PayMethCod, Descript FROM OPYM WHERE Type='O'"); }
            }

            /// <summary>
            ///     Administration -> Setup -> Time Management -> Activity Types
            /// </summary>
            public static B1XmlRecordset ActivityTypes
            {
                get { return DoQuery("SELECT Code, Name FROM OCLT"); }
            }

            /// <summary>
            ///     Employees
            /// </summary>
            public static B1XmlRecordset ActivityAssignedTo
            {
                // These columns are not aliased either, so the fields are INTERNAL_K and U_NAME.
                get { return DoQuery("SELECT T0.INTERNAL_K, T0.U_NAME FROM OUSR T0 WHERE T0.GROUPS!='99'"); }
            }

            /// <summary>
            ///     Administration -> Setup -> Human Resources -> Departments -> Department Setup
            /// </summary>
            public static B1XmlRecordset EmployeeDepartments
            {
                get { return DoQuery("SELECT Code, Name FROM OUDP"); }
            }

            /// <summary>
            ///     Administration -> Setup -> Human Resources -> Employee Organization -> Employee Positions
            /// </summary>
            public static B1XmlRecordset EmployeePosition
            {
                get { return DoQuery("SELECT posID AS Code, name AS Name FROM OHPS"); }
            }

            /// <summary>
            ///     Administration -> Setup -> Human Resources -> Employee Management -> Employee Status
            /// </summary>
            public static B1XmlRecordset EmployeeStatus
            {
                get { return DoQuery("SELECT statusID AS Code, name AS Name FROM OHST"); }
            }

            /// <summary>
            ///     Administration -> Setup -> Financials -> General Settings -> Budget Distribution Methods
            /// </summary>
            public static B1XmlRecordset BudgetDistributionMethods
            {
                get { return DoQuery("SELECT BgdCode AS Code, BgdName AS Name FROM OBGD Order BY BgdCode "); }
            }

            /// <summary>
            ///     Administration -> Setup -> System Initialization -> Users
            /// </summary>
            public static B1XmlRecordset Users
            {
                get { return DoQuery("SELECT USER_CODE AS Code, U_NAME AS Name FROM OUSR Order BY U_NAME"); }
            }

            /// <summary>
            ///     Administration -> Setup -> x -> Warehouses
            /// </summary>
            public static B1XmlRecordset Warehouses
            {
                get { return DoQuery("SELECT WhsCode AS Code, WhsName AS Name FROM OWHS"); }
            }

            /// <summary>
            ///     Administration -> Setup -> x -> Freight
            /// </summary>
            public static B1XmlRecordset Freight
            {
                get { return DoQuery("SELECT ExpnsCode AS Code, ExpnsName AS Name FROM OEXD"); }
            }
        }

        public static class ObjectGenerator<T> where T : new()
        {
            public static T GetUserTableRecord(string code)
            {
                // Single quotes in code are doubled so the value stays inside the N'' literal.
                // Only the first matching record is returned, or default(T) when none match.
                return GetUserTableRecords(string.Format(" WHERE [Code] = N'{0}' ", code.Replace("'", "''")))
                    .FirstOrDefault();
            }

            public static List<T> GetRecords()
            {
                return GetUserTableRecords(null);
            }

            public static List<T> GetRecords(string whereCondition)
            {
                return GetUserTableRecords(whereCondition);
            }

            private static List<T> GetUserTableRecords(string whereCondition)
            {
                var results = new Dictionary<string, T>();
                var instance = new T();
                // T must implement IB1Object. This is checked at run time because the generic
                // constraint only requires a parameterless constructor.
                if (!typeof (IB1Object).IsAssignableFrom(instance.GetType()))
                {
                    throw new Exception("T does not have the correct interface implementation");
                }


                ObjectGeneratorHelper.B1ClassIdentiferInformation classInfo =
                    ObjectGeneratorHelper.GetInformationFromClassAttribute(instance.GetType(),
                                                                           B1ClassIdentifierType.Table);

                List<ObjectGeneratorHelper.PropertyMap> propertyMap =
                    ObjectGeneratorHelper.GetB1PropertyIdentiferMap(instance.GetType(), B1PropertyIdentifierType.Field);


                List<ObjectGeneratorHelper.SubTablePropertyMap> subTablePropertyMap =
                    ObjectGeneratorHelper.GetB1PropertySubTableMap(instance.GetType());

                if (propertyMap.Count > 0)
                {
                    var sb = new StringBuilder();

                    sb.AppendFormat("SELECT ");

                    foreach (ObjectGeneratorHelper.PropertyMap value in propertyMap)
                    {
                        sb.AppendFormat("[{0}].", classInfo.Uid);
                        sb.AppendFormat("[{0}], ", value.PropertyIdentifier.Uid);
                    }

                    // This removes only the comma of the trailing ", " and leaves the space. For
                    // example "SELECT [T].[Code], " becomes "SELECT [T].[Code] ".
                    sb.Remove(sb.Length - 2, 1);
                    sb.AppendFormat(" FROM [{0}] ", classInfo.Uid);

                    if (!string.IsNullOrEmpty(whereCondition))
                    {
                        // The where condition is appended verbatim and used as a format string. It
                        // must begin with a space or WHERE, and any literal braces in it must be
                        // doubled or AppendFormat throws.
                        sb.AppendFormat(whereCondition);
                    }

                    var rs = new B1XmlRecordset(sb);


                    while (!rs.EoF)
                    {
                        //Instantiate new object

                        var tmp = new T();

                        // The header key is taken from the property named by the first sub-table's
                        // HeaderPropertyUidToMatch. Without sub-tables, or when no property
                        // matches, each row gets a fresh GUID key, so results.Add never collides.
                        // With a matching property, two rows sharing that value make results.Add
                        // throw on the duplicate key.
                        var lineKey = GetValues(rs, tmp, propertyMap, subTablePropertyMap.Count > 0 ? subTablePropertyMap[0].HeaderPropertyUidToMatch : null);

                        // The sub-line collections must exist before CollectSubTableData runs,
                        // because it fetches each collection and calls Add on it.
                        InstantiateSubLinesProperties(tmp, subTablePropertyMap);

                        // The cursor moves before Add, so the loop still ends at EoF even though
                        // Add may throw.
                        rs.MoveNext();

                        results.Add(lineKey, tmp);
                    }
                    GC.Collect();
                }

                if (subTablePropertyMap.Count > 0 && results.Count > 0)
                {
                    CollectSubTableData(subTablePropertyMap, results);
                }

                return results.Values.ToList();
            }


            private static void CollectSubTableData(IEnumerable<ObjectGeneratorHelper.SubTablePropertyMap> subTablePropertyMap, Dictionary<string, T> results)
            {
                foreach (ObjectGeneratorHelper.SubTablePropertyMap subTable in subTablePropertyMap)
                {
                    // The sub-table property must be a generic collection whose first type
                    // argument is the line type.
                    Type lineType = subTable.PropertyInfo.PropertyType.GetGenericArguments()[0];

                    List<ObjectGeneratorHelper.PropertyMap> subTablePropertyMapFields =
                        ObjectGeneratorHelper.GetB1PropertyIdentiferMap(lineType, B1PropertyIdentifierType.Field);

                    if (subTablePropertyMapFields.Count > 0)
                    {
                        var sb = new StringBuilder();

                        sb.AppendFormat("SELECT ");

                        foreach (ObjectGeneratorHelper.PropertyMap value in subTablePropertyMapFields)
                        {
                            sb.AppendFormat("[{0}].", subTable.Uid);
                            sb.AppendFormat("[{0}], ", value.PropertyIdentifier.Uid);
                        }

                        // As in the header query, this removes the last comma and keeps the
                        // trailing space.
                        sb.Remove(sb.Length - 2, 1);
                        sb.AppendFormat(" FROM [{0}] ", subTable.Uid);
                        
                        // Each header key is quoted as an N'' literal with embedded single quotes
                        // doubled, so a code of O'Neil becomes N'O''Neil'. This is not reached
                        // when results is empty, so the list is never empty.
                        var codesAsString = string.Join(",", results.Keys.Select(x => string.Format("N'{0}'", x.Replace("'", "''"))).ToArray());
                        sb.AppendFormat(" WHERE [{0}].[{1}] IN ({2})", subTable.Uid, subTable.LinesPropertyUidToMatch,codesAsString);

                        var rs = new B1XmlRecordset(sb);
                        
                        while (!rs.EoF)
                        {
                            var tmp = Activator.CreateInstance(lineType);
                            var lineKey = GetValues(rs, tmp, subTablePropertyMapFields, subTable.LinesPropertyUidToMatch);
                            // Keys are compared upper-cased because the header key comes from the
                            // row value as stored, while the line key may differ in case. Every
                            // header whose key matches receives the same line instance, so
                            // duplicate header keys share line objects.
                            foreach (var result in results.Where(result => result.Key.ToUpperInvariant() == lineKey.ToUpperInvariant()))
                            {
                                var collection = subTable.PropertyInfo.GetValue(result.Value, null);
                                // The collection type must expose a public method named Add. An
                                // overloaded Add makes GetMethod throw AmbiguousMatchException.
                                subTable.PropertyInfo.PropertyType.GetMethod("Add").Invoke(collection, new []{tmp});
                            }
                            rs.MoveNext();
                        }
                        GC.Collect();
                    }
                }
            }

            private static void InstantiateSubLinesProperties(T objectToApplyDataTo,
                                                              ICollection<ObjectGeneratorHelper.SubTablePropertyMap>
                                                                  subTablePropertyMap)
            {
                if (subTablePropertyMap.Count == 0)
                {
                    return;
                }

                foreach (ObjectGeneratorHelper.SubTablePropertyMap subTable in subTablePropertyMap)
                {
                    subTable.PropertyInfo.SetValue(objectToApplyDataTo,
                                                   Activator.CreateInstance(subTable.PropertyInfo.PropertyType), null);
                }
            }

            private static string GetValues(B1XmlRecordset rs, object @object,
                                            IEnumerable<ObjectGeneratorHelper.PropertyMap> propertyMap, string headerPropertyUid)
            {
                // The default key is a random GUID, so the object matches no sub-line unless the
                // named header property is found below.
                string lineKey = Guid.NewGuid().ToString();
                foreach (ObjectGeneratorHelper.PropertyMap value in propertyMap)
                {
                    switch (value.ValueType)
                    {
                        case B1ValueType.String:
                        case B1ValueType.Object:
                            var stringValue = rs.GetValueAsString(value.PropertyIdentifier.Uid);
                            value.PropertyInfo.SetValue(@object, stringValue, null);
                            // Only string, Object, Integer and Enum properties can serve as the
                            // match key. The other types throw when named as the header property.
                            if (headerPropertyUid != null && headerPropertyUid.ToUpperInvariant() == value.PropertyIdentifier.Uid.ToUpperInvariant())
                            {
                                lineKey = stringValue;
                            }
                            break;
                        case B1ValueType.Integer:
                        case B1ValueType.Enum:
                            var intValue = rs.Rows[rs._counter].GetValueAsInteger(value.PropertyIdentifier.Uid);
                            value.PropertyInfo.SetValue(@object, intValue, null);
                            if (headerPropertyUid != null && headerPropertyUid.ToUpperInvariant() == value.PropertyIdentifier.Uid.ToUpperInvariant())
                            {
                                lineKey = intValue.ToString();
                            }
                            break;
                        case B1ValueType.Double:
                            var doubleValue = rs.Rows[rs._counter].GetValueAsDouble(value.PropertyIdentifier.Uid);
                            value.PropertyInfo.SetValue(@object, doubleValue, null);
                            if (headerPropertyUid != null && headerPropertyUid.ToUpperInvariant() == value.PropertyIdentifier.Uid.ToUpperInvariant())
                            {
                                throw new Exception("HeaderProperty was of an unsupported property type (Only string, int and enum are supported)");
                            }
                            break;
                        case B1ValueType.DateTime:
                            var dateTimeValue = rs.GetValueAsDateTimeEx(value.PropertyIdentifier.Uid);
                            value.PropertyInfo.SetValue(@object, dateTimeValue, null);
                            if (headerPropertyUid != null && headerPropertyUid.ToUpperInvariant() == value.PropertyIdentifier.Uid.ToUpperInvariant())
                            {
                                throw new Exception("HeaderProperty was of an unsupported property type (Only string, int and enum are supported)");
                            }
                            break;
                        case B1ValueType.B1Time:
                            var b1TimeValue = rs.GetValueAsB1Time(value.PropertyIdentifier.Uid);
                            value.PropertyInfo.SetValue(@object, b1TimeValue, null);
                            if (headerPropertyUid != null && headerPropertyUid.ToUpperInvariant() == value.PropertyIdentifier.Uid.ToUpperInvariant())
                            {
                                throw new Exception("HeaderProperty was of an unsupported property type (Only string, int and enum are supported)");
                            }
                            break;
                        case B1ValueType.Boolean:
                            var boolValue = rs.GetValueAsBoolean(value.PropertyIdentifier.Uid);
                            value.PropertyInfo.SetValue(@object, boolValue, null);
                            if (headerPropertyUid != null && headerPropertyUid.ToUpperInvariant() == value.PropertyIdentifier.Uid.ToUpperInvariant())
                            {
                                throw new Exception("HeaderProperty was of an unsupported property type (Only string, int and enum are supported)");
                            }
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }
                return lineKey;
            }
        }

        /// <summary>
        ///     Represents a Field within a B1XmlRecordsetRow
        /// </summary>
        public class B1XmlRecordsetField
        {
            /// <summary>
            ///     Name of the field / alias from the original query
            /// </summary>
            public string Name { get; private set; }

            /// <summary>
            ///     Value of the field - string / int / double / datetime - some could be null, beware!
            /// </summary>
            public object Value { get; set; }

            /// <summary>
            ///     Creates an instance of B1XmlRecordsetField
            /// </summary>
            /// <param name="name">Name of the field</param>
            /// <param name="value">Value of the field - string / int / double / datetime - some could be null, beware!</param>
            internal B1XmlRecordsetField(string name, object value)
            {
                Name = name;
                Value = value;
            }
        }


        /// <summary>
        ///     Represents a Rows within a B1XmlRecordset
        /// </summary>
        public class B1XmlRecordsetRow
        {
            private readonly Dictionary<string, string> _values;

            /// <summary>
            ///     Creates an instance of the B1XmlRecordset
            /// </summary>
            /// <param name="values">Dictionary containing fieldname -> fieldvalue </param>
            internal B1XmlRecordsetRow(Dictionary<string, string> values)
            {
                _values = values;
            }

            /// <summary>
            ///     Gets the value as a string - useful for debugging since parsing the data from string could be error prone.
            /// </summary>
            /// <param name="fieldName">Name of the column we want the value from</param>
            /// <returns></returns>
            public string GetValueAsString(string fieldName)
            {
                try
                {
                    // A missing key is rethrown as a plain Exception that carries the field name.
                    return _values[fieldName.ToUpperInvariant()];
                }
                catch (Exception e)
                {
                    throw new Exception("Error getting fieldname " + fieldName + " (" + e.Message + ")");
                }
            }


            /// <summary>
            ///     Get the value, which has to be a Y / N field, returns them as a boolean
            /// </summary>
            /// <param name="fieldName"></param>
            /// <returns></returns>
            public bool GetValueAsBoolean(string fieldName)
            {
                return GetValueAsString(fieldName) == "Y";
            }

            /// <summary>
            ///     Get the value as a datetime field, returns a default date time if empty DateTime(1899,12,30)
            /// </summary>
            /// <param name="fieldName"></param>
            /// <returns></returns>
            public DateTime GetValueAsDateTime(string fieldName)
            {
                string value = GetValueAsString(fieldName);
                if (string.IsNullOrEmpty(value))
                {
                    return new DateTime(1899, 12, 30);
                }
                var retVal = DateTime.ParseExact(value, "yyyyMMdd", CultureInfo.InvariantCulture);
                return retVal;
            }

            /// <summary>
            ///     Get the value as a datetime field.
            ///     If the actual column is empty it will return DateTime.MinValue
            /// </summary>
            /// <param name="fieldName"></param>
            /// <returns></returns>
            public DateTime GetValueAsDateTimeEx(string fieldName)
            {
                string value = GetValueAsString(fieldName);
                if (string.IsNullOrEmpty(value))
                {
                    return DateTime.MinValue;
                }
                var retVal = DateTime.ParseExact(value, "yyyyMMdd", CultureInfo.InvariantCulture);
                return retVal;
            }

            /// <summary>
            ///     Get the value as an integer
            /// </summary>
            /// <param name="fieldName"></param>
            /// <returns></returns>
            public int GetValueAsInteger(string fieldName)
            {
                string value = GetValueAsString(fieldName);
                if (!string.IsNullOrEmpty(value))
                {
                    // Unlike the recordset-level reader, an empty value gives 0. Non-empty values
                    // are parsed with the current culture.
                    return Convert.ToInt32(value);
                }
                return 0;
            }

            /// <summary>
            ///     Get the value as a double.
            /// </summary>
            /// <param name="fieldName"></param>
            /// <returns></returns>
            public double GetValueAsDouble(string fieldName)
            {
                string value = GetValueAsString(fieldName);
                if (!string.IsNullOrEmpty(value))
                {
                    return Convert.ToDouble(value, CultureInfo.InvariantCulture);
                }
                return 0.0;
            }

            /// <summary>
            ///     Get the value as a B1 time
            /// </summary>
            /// <param name="fieldName"></param>
            /// <returns></returns>
            public B1Time GetValueAsB1Time(string fieldName)
            {
                return new B1Time(GetValueAsString(fieldName).PadLeft(4, '0'));
            }


            /// <summary>
            ///     The actual number of fields returned in the object
            /// </summary>
            /// <returns></returns>
            internal int GetFieldCount()
            {
                return _values.Count;
            }

            /// <summary>
            ///     Gets all the fieldnames/aliases  from the original query
            /// </summary>
            /// <returns></returns>
            public List<string> GetFieldUids()
            {
                // This returns a new list on each call, holding the stored upper-case keys
                // including any _guid-suffixed duplicates.
                return _values.Keys.ToList();
            }
        }
    }
}
