/*
 * Supplies valid-value dictionaries that map a code to a display text: fixed translated lists for
 * months and yes/no, and lists read from the SAP Business One database. Every database-backed
 * getter and helper hands a recordset to GenerateValidValues, which reads the first column as the
 * key and the second as the name, keeping the first name when a key repeats. Helpers that take a
 * caller value build the query text with single quotes doubled, and GetUsers picks its key and
 * name columns from two enums. Each getter builds a new dictionary on every access, so callers can
 * change the result freely.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SAPbouiCOM;
using SBO.QuariFen.LRF;
using SBO.DI;
using ComboBox=SAPbouiCOM.ComboBox;

namespace SBO.Businesslogic {
    public static partial class ValidValuesHelper {
        /// <summary>
        /// Common used validvalues and generation methods
        /// </summary>
        public struct Common {
            #region Months/YeasNo

            /// <summary>
            /// Keys are month numbers as strings without leading zeros, "1" to "12". Values are
            /// read from SboTranslation each time the getter runs, because the dictionary is
            /// rebuilt on every access.
            /// </summary>
            public static Dictionary<string, string> Months {
                get {
                    // A new dictionary is built on each access, so a caller that adds or removes
                    // entries does not affect later calls.
                    return new Dictionary<string, string> {
                        {"1", SboTranslation.January},
                        {"2", SboTranslation.February},
                        {"3", SboTranslation.March},
                        {"4", SboTranslation.April},
                        {"5", SboTranslation.May},
                        {"6", SboTranslation.June},
                        {"7", SboTranslation.July},
                        {"8", SboTranslation.August},
                        {"9", SboTranslation.September},
                        {"10", SboTranslation.October},
                        {"11", SboTranslation.November},
                        {"12", SboTranslation.December},
                    };
                }
            }

            /// <summary>
            /// Yes is added before No. NoYes holds the same two entries added in the opposite
            /// order, and that order is the only difference between the two.
            /// </summary>
            public static Dictionary<string, string> YesNo {
                get {
                    return new Dictionary<string, string> {
                        {"Y", SboTranslation.Yes},
                        {"N", SboTranslation.No}
                    };
                }
            }

            public static Dictionary<string, string> NoYes {
                get {
                    return new Dictionary<string, string> {
                        {"N", SboTranslation.No},
                        {"Y", SboTranslation.Yes}
                    };
                }
            }

            #endregion

            #region common SAP tables and B1 objects

            /// <summary>
            /// Each of these getters passes a predefined recordset from B1Recordset.Lists to
            /// GenerateValidValues. Its first column becomes the key and its second the display
            /// name, and a new dictionary is built on every access.
            /// </summary>
            public static Dictionary<string, string> BpCustomerGroups {
                get { return GenerateValidValues(B1Recordset.Lists.CustomerGroups); }
            }

            public static Dictionary<string, string> BpSupplierGroups {
                get { return GenerateValidValues(B1Recordset.Lists.SupplierGroups); }
            }

            public static Dictionary<string, string> BpGroups {
                get { return GenerateValidValues(B1Recordset.Lists.BusinessPartnerGroups); }
            }

            public static Dictionary<string, string> ShippingTypes {
                get { return GenerateValidValues(B1Recordset.Lists.ShippingTypes); }
            }

            public static Dictionary<string, string> CustomsGroups {
                get { return GenerateValidValues(B1Recordset.Lists.CustomsGroups); }
            }

            public static Dictionary<string, string> Countries {
                get { return GenerateValidValues(B1Recordset.Lists.Countries); }
            }

            public static Dictionary<string, string> PaymentTerms {
                get { return GenerateValidValues(B1Recordset.Lists.PaymentTerms); }
            }

            public static Dictionary<string, string> ItemGroups {
                get { return GenerateValidValues(B1Recordset.Lists.ItemGroups); }
            }

            public static Dictionary<string, string> Pricelists {
                get { return GenerateValidValues(B1Recordset.Lists.Pricelists); }
            }

            public static Dictionary<string, string> Currencies {
                get { return GenerateValidValues(B1Recordset.Lists.Currencies); }
            }

            public static Dictionary<string, string> SalesEmployees {
                get { return GenerateValidValues(B1Recordset.Lists.SalesEmployees); }
            }

            public static Dictionary<string, string> Projects {
                get { return GenerateValidValues(B1Recordset.Lists.Projects); }
            }

            public static Dictionary<string, string> DistributionRules {
                get { return GenerateValidValues(B1Recordset.Lists.DistributionRules); }
            }

            public static Dictionary<string, string> Indicators {
                get { return GenerateValidValues(B1Recordset.Lists.FactoringIndicators); }
            }

            public static Dictionary<string, string> TaxGroupsSalesUs {
                get { return GenerateValidValues(B1Recordset.Lists.TaxGroupsSalesUs); }
            }

            public static Dictionary<string, string> TaxGroupsSales {
                get { return GenerateValidValues(B1Recordset.Lists.TaxGroupsSales); }
            }

            public static Dictionary<string, string> TaxGroupsPurchase {
                get { return GenerateValidValues(B1Recordset.Lists.TaxGroupsPurchase); }
            }

            public static Dictionary<string, string> JournalEntrySeries {
                get { return GenerateValidValues(B1Recordset.Lists.JournalEntrySeries); }
            }

            public static Dictionary<string, string> ActivityTypes {
                get { return GenerateValidValues(B1Recordset.Lists.ActivityTypes); }
            }

            public static Dictionary<string, string> ActivityAssignedTo {
                get { return GenerateValidValues(B1Recordset.Lists.ActivityAssignedTo); }
            }

            public static Dictionary<string, string> Manufacturers {
                get { return GenerateValidValues(B1Recordset.Lists.Manufacturers); }
            }

            public static Dictionary<string, string> Holidays {
                get { return GenerateValidValues(B1Recordset.Lists.Holidays); }
            }

            public static Dictionary<string, string> BpPriorities {
                get { return GenerateValidValues(B1Recordset.Lists.BpPriorities); }
            }

            public static Dictionary<string, string> BpProperties {
                get { return GenerateValidValues(B1Recordset.Lists.BpProperties); }
            }

            public static Dictionary<string, string> BusinessPartners {
                get { return GenerateValidValues(B1Recordset.Lists.BusinessPartners); }
            }

            public static Dictionary<string, string> Customers {
                get { return GenerateValidValues(B1Recordset.Lists.Customers); }
            }

            public static Dictionary<string, string> DunningTerms {
                get { return GenerateValidValues(B1Recordset.Lists.DunningTerms); }
            }

            public static Dictionary<string, string> GlAccounts {
                get { return GenerateValidValues(B1Recordset.Lists.GlAccounts); }
            }

            public static Dictionary<string, string> InventoryCycles {
                get { return GenerateValidValues(B1Recordset.Lists.InventoryCycles); }
            }

            public static Dictionary<string, string> ItemProperties {
                get { return GenerateValidValues(B1Recordset.Lists.ItemProperties); }
            }

            /// <summary>
            /// Nothing here caches a result, so Items, BusinessPartners and the other lists are
            /// read in full again on each access.
            /// </summary>
            public static Dictionary<string, string> Items {
                get { return GenerateValidValues(B1Recordset.Lists.Items); }
            }

            public static Dictionary<string, string> Languages {
                get { return GenerateValidValues(B1Recordset.Lists.Languages); }
            }

            public static Dictionary<string, string> Leads {
                get { return GenerateValidValues(B1Recordset.Lists.Leads); }
            }

            public static Dictionary<string, string> LengthAndWidthUoM {
                get { return GenerateValidValues(B1Recordset.Lists.LengthAndWidthUoM); }
            }

            public static Dictionary<string, string> PaymentMethods {
                get { return GenerateValidValues(B1Recordset.Lists.PaymentMethods); }
            }

            public static Dictionary<string, string> PaymentMethodsIn {
                get { return GenerateValidValues(B1Recordset.Lists.PaymentMethodsIn); }
            }

            public static Dictionary<string, string> PaymentMethodsOut {
                get { return GenerateValidValues(B1Recordset.Lists.PaymentMethodsOut); }
            }

            public static Dictionary<string, string> Suppliers {
                get { return GenerateValidValues(B1Recordset.Lists.Suppliers); }
            }

            public static Dictionary<string, string> Freight {
                get { return GenerateValidValues(B1Recordset.Lists.Freight); }
            }

            public static Dictionary<string, string> TaxGroupsEu {
                get { return GenerateValidValues(B1Recordset.Lists.TaxGroupsEu); }
            }

            public static Dictionary<string, string> Territories {
                get { return GenerateValidValues(B1Recordset.Lists.Territories); }
            }

            public static Dictionary<string, string> UserQueryGroups {
                get { return GenerateValidValues(B1Recordset.Lists.UserQueryGroups); }
            }

            public static Dictionary<string, string> WeightUoM {
                get { return GenerateValidValues(B1Recordset.Lists.WeightUoM); }
            }

            public static Dictionary<string, string> BudgetDistributionMethods {
                get { return GenerateValidValues(B1Recordset.Lists.BudgetDistributionMethods); }
            }

            public static Dictionary<string, string> Users {
                get { return GenerateValidValues(B1Recordset.Lists.Users); }
            }

            public static Dictionary<string, string> Warehouses {
                get { return GenerateValidValues(B1Recordset.Lists.Warehouses); }
            }

            /// <summary>
            /// The inner join to OQCN on the category drops queries whose category has no OQCN row.
            /// Rows with QCategory -2 are excluded, IntrnalKey becomes the key and the list is
            /// ordered by query name.
            /// </summary>
            public static Dictionary<string, string> UserQueries {
                get {
                    return GenerateValidValues(
                        new B1Recordset("SELECT T0.IntrnalKey AS Code, T0.QName AS Name FROM OUQR T0 JOIN OQCN T1 ON " +
                                        "T0.QCategory = T1.CategoryId WHERE T0.QCategory!=-2 ORDER BY T0.QName"));
                }
            }

            /// <summary>
            /// Lists only user tables whose ObjectType is 0, keyed by table name with the
            /// description as display text and ordered by table name.
            /// </summary>
            public static Dictionary<string, string> UserTablesWithoutUdoTables {
                get {
                    return
                        GenerateValidValues(new B1Recordset("SELECT T0.TableName AS Code, T0.Descr AS Name FROM OUTB T0  " +
                                                            "WHERE T0.ObjectType = 0 ORDER BY T0.TableName"));
                }
            }

            #endregion

            #region Helpers

            /// <summary>
            /// Generate valid values from the given resultset, first column will be interpreted as the Key,
            /// second column will be considered as the Name!
            /// </summary>
            /// <param name="rs"></param>
            /// <returns></returns>
            public static Dictionary<string, string> GenerateValidValues(B1Recordset rs) {
                // A key that appears more than once keeps the name from its first row and later
                // rows with that code are skipped, so rows (A, x), (A, y), (B, z) give {A: x, B:
                // z}.
                var validValues = new Dictionary<string, string>();

                // Reading starts at the recordset's current position and moves it to the end, so
                // the recordset is used up afterwards. A recordset that is already at EoF yields
                // an empty dictionary.
                while (!rs.EoF) {
                    // Columns are read by index, not by name, so the query must return at least
                    // two columns in code, name order. Numeric codes become their ToString text.
                    var code = rs[0].Value.ToString();

                    // The name column is read only for a code not seen before.
                    if (!validValues.ContainsKey(code)) {
                        var name = rs[1].Value.ToString(); 
                        validValues.Add(code, name);
                    }

                    rs.MoveNext();
                }

                GC.Collect();

                return validValues;
            }

            /// <summary>
            /// Returns a dictionary of states for the given country
            /// </summary>
            /// <param name="countryCode"></param>
            /// <returns></returns>
            public static Dictionary<string, string> GetStatesAsValidValues(string countryCode) {
                // Builds a batch that declares an NVARCHAR(3) variable, assigns the country code
                // to it and selects Code and Name from OCST for that country.
                var sql = new StringBuilder();

                sql.AppendFormat("DECLARE @country AS NVARCHAR(3) ");
                // A null country becomes an empty string and single quotes are doubled. The
                // variable holds at most three characters.
                sql.AppendFormat("SET @country = '{0}' ", (countryCode ?? string.Empty).Replace("'", "''"));
                sql.AppendFormat("SELECT Code, Name FROM OCST WHERE Country = @country ");

                //Execute sql
                var rs = new B1Recordset(sql.ToString());

                // The query has no ORDER BY, so states come in whatever order the database returns
                // them.
                return GenerateValidValues(rs);
            }

            /// <summary>
            /// Returns a dictionary of contact person of the business partner as validvalues dictionary
            /// </summary>
            /// <param name="cardCode"></param>
            /// <returns></returns>
            public static Dictionary<string, string> GetContactPersonsAsValidValues(string cardCode) {
                // The recordset comes from B1BOB's GetContactEmployees, and its first two columns
                // become key and name.
                var rs = new B1BOB().GetContactEmployees(cardCode);
                return GenerateValidValues(rs);
            }

            /// <summary>
            /// Returns a dictionary of subjects linked to the Selected Type of the activity
            /// </summary>
            /// <param name="selectedType"></param>
            /// <returns></returns>
            public static Dictionary<string, string> GetActivitySubjectLinkedToTypeAsValidValues(string selectedType) {
                // A null type becomes an empty string and single quotes are doubled before the
                // value goes into the N-prefixed literal. No ORDER BY is given.
                var query = "SELECT Code, Name FROM OCLS WHERE Type =N'" +
                            (selectedType ?? string.Empty).Replace("'", "''") + "'";
                var rs = new B1Recordset(query);

                return GenerateValidValues(rs);
            }

            /// <summary>
            /// Builds one query on OUSR from two enums: keyOption picks the key column, and
            /// valueOption picks the display expression, which also sets the sort order.
            /// </summary>
            public static Dictionary<string, string> GetUsers(UserValidValueKeyOption keyOption,
                UserValidValueValueOption valueOption) {
                //defines the code which should be used for key of validvalues 
                string key;
                // Only InternalKey and Username are accepted as keys. Any other value throws
                // ArgumentOutOfRangeException before a query runs.
                switch (keyOption) {
                    case UserValidValueKeyOption.InternalKey:
                        key = "INTERNAL_K";
                        break;
                    case UserValidValueKeyOption.Username:
                        key = "USER_CODE";
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("keyOption");
                }

                //Defines the code which should be used for value of the validvalues        
                string value;
                switch (valueOption) {
                    case UserValidValueValueOption.InternalKey:
                        value = "INTERNAL_K";
                        break;
                    case UserValidValueValueOption.Username:
                        value = "USER_CODE";
                        break;
                    case UserValidValueValueOption.Name:
                        value = "U_NAME";
                        break;
                    case UserValidValueValueOption.Email:
                        value = "E_Mail";
                        break;
                    // The combined options join two columns in SQL. A USER_CODE of u1 with a
                    // U_NAME of First User gives "u1 (First User)" for UserNameAndName and "First
                    // User (u1)" for NameAndUserName.
                    case UserValidValueValueOption.UserNameAndName:
                        value = "USER_CODE + ' (' + U_NAME + ')'";
                        break;
                    case UserValidValueValueOption.NameAndUserName:
                        value = "U_NAME + ' (' + USER_CODE + ')'";
                        break;
                    // An unknown value option throws the same way, still before any query runs.
                    default:
                        throw new ArgumentOutOfRangeException("valueOption");
                }

                // The value expression appears twice, as the NAME column and in ORDER BY, so the
                // list is sorted by its displayed text. Username and Name give SELECT USER_CODE AS
                // CODE, U_NAME AS NAME FROM OUSR ORDER BY U_NAME.
                string query = string.Format("SELECT {0} AS CODE, {1} AS NAME FROM OUSR ORDER BY {1}",
                    key,
                    value);

                var rs = new B1Recordset(query);
                // If two users yield the same key, GenerateValidValues keeps the one that sorts
                // first by display text.
                return GenerateValidValues(rs);
            }

            #endregion

            #region Employee

            /// <summary>
            /// Common used validvalues for UserTable EmployeeInfo.
            /// </summary>
            public struct Employee {
                /// <summary>
                /// Like the Common getters, each Employee getter builds a fresh dictionary from a
                /// predefined B1Recordset.Lists recordset.
                /// </summary>
                public static Dictionary<string, string> Departments {
                    get { return Common.GenerateValidValues(B1Recordset.Lists.EmployeeDepartments); }
                }

                public static Dictionary<string, string> Position {
                    get { return Common.GenerateValidValues(B1Recordset.Lists.EmployeePosition); }
                }

                public static Dictionary<string, string> Status {
                    get { return Common.GenerateValidValues(B1Recordset.Lists.EmployeeStatus); }
                }
            }

            #endregion
        }
    }
}
