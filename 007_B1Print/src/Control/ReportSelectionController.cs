/*
 * Decides which report a business partner gets for each form type, and maintains the data behind
 * that choice. The choice rests on selection rows in @BOY_85_BP_SEL, ranked by a priority list
 * kept in @BOY_85_BP_SELORDER. GetSelectionOrder loads that list once into a static cache, and
 * RefreshCachedSelectionOrder reloads it; UpdateSelectionOrder calls the refresh after committing
 * a new order. For a lookup, GetPossibleSelections gathers every selection row that matches a
 * partner and form, then FindHighestOrderedConfigurationToUse walks the priority list and returns
 * the first configuration that exists. The other methods build SQL that lists assigned reports per
 * form type, rewrite selection rows inside transactions, and turn selection types and user-defined
 * fields into value-to-label dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Elderix.Utilities;
using B1Print.Model;
using SBO.DataAccess;
using SBO.DI;
using QuariFen = SBO.QuariFen;

namespace B1Print.Control
{
    /// <summary>
    /// Static, so every caller in the process shares the one cached order list held below.
    /// </summary>
    public static class ReportSelectionController
    {
        /// <summary>
        /// Null until first read. Afterwards it holds the order rows sorted by U_BOY_ORDER
        /// ascending, so index 0 is the highest priority.
        /// </summary>
        static List<ReportSelectionOrderElement> _cachedSelectionOrder;

        /// <summary>
        /// Loads the order lazily on the first call and returns the same list instance afterwards.
        /// A change a caller makes to the returned list is therefore seen by every later caller
        /// until a refresh replaces the reference.
        /// </summary>
        public static List<ReportSelectionOrderElement> GetSelectionOrder()
        {
            // Only null triggers a load. An empty list read from an empty order table is cached
            // like any other, so the table is not queried again until a refresh.
            if (_cachedSelectionOrder == null)
            {
                _cachedSelectionOrder = GetSelectionOrderFromDatabase();
            }
            return _cachedSelectionOrder;
        }

        /// <summary>
        /// Replaces the cached reference with a freshly read list. Lists handed out earlier keep
        /// their old contents and do not see the new rows.
        /// </summary>
        public static void RefreshCachedSelectionOrder()
        {
            _cachedSelectionOrder = GetSelectionOrderFromDatabase();
        } 

        public static string GetReportSelectionDefinitionsSqlFromSelectionTypeAndValue(SelectionType selectionType, object selectionValue, CategoryDisplayFilter categoryDisplayFilter)
        {
            string joinDeclare;
            string joinSnippit;
            // Each branch declares @selectionValue with the width of the column it will be
            // compared with. It also picks which column of @BOY_85_BP_SEL the join filter tests.
            switch (selectionType)
            {
                case SelectionType.BusinessPartnerCode:
                    // Text keys are escaped by StringHelper.PrepareAsSqlValue and then placed
                    // inside single quotes. Convert.ToString turns a null selectionValue into an
                    // empty string, so the variable is set to ''.
                    joinDeclare =         "DECLARE @selectionValue VARCHAR(15); " +
                                          "SET @selectionValue = '" + StringHelper.PrepareAsSqlValue(Convert.ToString(selectionValue)) + "'; ";
                    joinSnippit =         " AND T1.U_BOY_BP = @selectionValue ";
                    break;
                case SelectionType.Language:
                    // Numeric keys are inlined as integers, so they need no quoting.
                    // Convert.ToInt32 maps null to 0 and throws when the value cannot be converted
                    // to a number.
                    joinDeclare = "DECLARE @selectionValue INT; " +
                                          "SET @selectionValue = " + Convert.ToInt32(selectionValue) + "; ";
                    joinSnippit =         " AND T1.U_BOY_LANG = @selectionValue ";
                    break;
                case SelectionType.BusinessPartnerGroup:
                    joinDeclare = "DECLARE @selectionValue INT; " +
                                          "SET @selectionValue = " + Convert.ToInt32(selectionValue) + "; ";
                    joinSnippit =         " AND T1.U_BOY_GROUP = @selectionValue ";
                    break;
                // All ten UDF types share the U_BOY_UDF_VAL column. The @selectionType variable,
                // also tested in the join, keeps their rows apart.
                case SelectionType.UdfUid01:
                case SelectionType.UdfUid02:
                case SelectionType.UdfUid03:
                case SelectionType.UdfUid04:
                case SelectionType.UdfUid05:
                case SelectionType.UdfUid06:
                case SelectionType.UdfUid07:
                case SelectionType.UdfUid08:
                case SelectionType.UdfUid09:
                case SelectionType.UdfUid10:
                    joinDeclare = "DECLARE @selectionValue VARCHAR(254); " +
                                          "SET @selectionValue = '" + StringHelper.PrepareAsSqlValue(Convert.ToString(selectionValue)) + "'; ";
                    joinSnippit =         " AND T1.U_BOY_UDF_VAL = @selectionValue ";
                    break;
                // The sixty-four property types share U_BOY_PROP_VAL. The variable is declared one
                // character wide, and SQL Server keeps only the first character of a longer value
                // assigned to it.
                case SelectionType.Property01:
                case SelectionType.Property02:
                case SelectionType.Property03:
                case SelectionType.Property04:
                case SelectionType.Property05:
                case SelectionType.Property06:
                case SelectionType.Property07:
                case SelectionType.Property08:
                case SelectionType.Property09:
                case SelectionType.Property10:
                case SelectionType.Property11:
                case SelectionType.Property12:
                case SelectionType.Property13:
                case SelectionType.Property14:
                case SelectionType.Property15:
                case SelectionType.Property16:
                case SelectionType.Property17:
                case SelectionType.Property18:
                case SelectionType.Property19:
                case SelectionType.Property20:
                case SelectionType.Property21:
                case SelectionType.Property22:
                case SelectionType.Property23:
                case SelectionType.Property24:
                case SelectionType.Property25:
                case SelectionType.Property26:
                case SelectionType.Property27:
                case SelectionType.Property28:
                case SelectionType.Property29:
                case SelectionType.Property30:
                case SelectionType.Property31:
                case SelectionType.Property32:
                case SelectionType.Property33:
                case SelectionType.Property34:
                case SelectionType.Property35:
                case SelectionType.Property36:
                case SelectionType.Property37:
                case SelectionType.Property38:
                case SelectionType.Property39:
                case SelectionType.Property40:
                case SelectionType.Property41:
                case SelectionType.Property42:
                case SelectionType.Property43:
                case SelectionType.Property44:
                case SelectionType.Property45:
                case SelectionType.Property46:
                case SelectionType.Property47:
                case SelectionType.Property48:
                case SelectionType.Property49:
                case SelectionType.Property50:
                case SelectionType.Property51:
                case SelectionType.Property52:
                case SelectionType.Property53:
                case SelectionType.Property54:
                case SelectionType.Property55:
                case SelectionType.Property56:
                case SelectionType.Property57:
                case SelectionType.Property58:
                case SelectionType.Property59:
                case SelectionType.Property60:
                case SelectionType.Property61:
                case SelectionType.Property62:
                case SelectionType.Property63:
                case SelectionType.Property64:
                    joinDeclare = "DECLARE @selectionValue VARCHAR(1); " +
                                          "SET @selectionValue = '" + StringHelper.PrepareAsSqlValue(Convert.ToString(selectionValue)) + "'; ";
                    joinSnippit =         " AND T1.U_BOY_PROP_VAL = @selectionValue ";
                    break;
                default:
                    throw new ArgumentOutOfRangeException("selectionType");
            }

            string categoryWhereSnippet;
            // The category filter applies to the report type table T0 only. It therefore removes
            // whole form rows from the listing, not single assignments.
            switch (categoryDisplayFilter)
            {
                case CategoryDisplayFilter.ShowAll:
                    categoryWhereSnippet = string.Empty;
                    break;
                case CategoryDisplayFilter.ExcludeSales:
                    // With ExcludeSales, report types whose category is 'SALES' are left out, and
                    // every other category is kept.
                    categoryWhereSnippet = "WHERE T0.U_BOY_CAT<>'SALES'";
                    break;
                case CategoryDisplayFilter.ExcludePurchase:
                    categoryWhereSnippet = "WHERE T0.U_BOY_CAT<>'PURCHASE'";
                    break;
                default:
                    throw new ArgumentOutOfRangeException("categoryDisplayFilter");                    
            }

            // The order of assembly matters. Both DECLARE/SET pairs must come before the SELECT
            // that reads the variables, and joinSnippit must directly follow the ON clause of the
            // LEFT JOIN.
            StringBuilder sb = new StringBuilder();
            sb.Append("DECLARE @selectionType INT ");
            // The enum is written as its integer, the same representation stored in U_BOY_TYPE by
            // UpdateSelection.
            sb.AppendFormat("SET @selectionType = {0} ", Convert.ToInt32(selectionType));
            sb.Append(joinDeclare);
            sb.Append("SELECT ");
            sb.Append("T0.U_BOY_CAT, ");
            sb.Append("T0.U_BOY_FORMTYPE, ");
            sb.Append("CAST(T1.U_BOY_REPORT AS VARCHAR(8)) AS REPORT_CODE, ");
            // Three correlated subqueries read the description, the default flag and the active
            // flag of the assigned report configuration by DocEntry. When a form has no assignment
            // they yield NULL.
            sb.Append("(SELECT U_BOY_DESC FROM [@BOY_85_REP_CONFIG] WHERE DocEntry = T1.U_BOY_REPORT) AS REPORT_DESCRIPTION, ");
            sb.Append("(SELECT U_BOY_DEFAULT FROM [@BOY_85_REP_CONFIG] WHERE DocEntry = T1.U_BOY_REPORT) AS REPORT_DEFAULT, ");
            sb.Append("(SELECT U_BOY_ACTIVE FROM [@BOY_85_REP_CONFIG] WHERE DocEntry = T1.U_BOY_REPORT) AS REPORT_ACTIVE ");
            sb.Append("FROM ");
            sb.Append("[@BOY_85_REP_TYPE] T0 ");
            // The type and value filters sit in the ON clause rather than in WHERE. Report types
            // with no matching selection therefore still appear, once, with NULL report columns; a
            // filter in WHERE would drop those rows. A form with several matching selection rows
            // appears once per row.
            sb.Append("LEFT JOIN [@BOY_85_BP_SEL] T1 ON T0.U_BOY_FORMTYPE = T1.U_BOY_FORM AND T1.U_BOY_TYPE = @selectionType ");
            sb.Append(joinSnippit);
            // categoryWhereSnippet begins with WHERE, so it must be the only WHERE in the batch
            // and must come after the join. With ShowAll it is empty and adds nothing.
            sb.Append(categoryWhereSnippet);
            // Rows come back grouped by category, then by form type within each category.
            sb.Append(" ORDER BY T0.U_BOY_CAT, T0.U_BOY_FORMTYPE ");
            return sb.ToString();
        }



        /// <summary>
        /// Creates the default selection order
        /// </summary>
        public static void CreateDefaultSelectionOrder()
        {
            // Seeds the order table only when it holds no rows at all. Calling this repeatedly
            // therefore never adds a second default row.
            int totalSelectionOrders = DataLayer.GetValueAsInteger("SELECT COUNT(*) FROM [@BOY_85_BP_SELORDER]");
            if (totalSelectionOrders == 0)
            {
                // The seed is a single element with order 0, type BusinessPartnerCode and no UDF
                // column. AddSelectionOrder stores the null UdfUid as an empty string.
                AddSelectionOrder(new ReportSelectionOrderElement(0, SelectionType.BusinessPartnerCode, null));
            }
        }

        /// <summary>
        /// Writes one order row. A null UdfUid is stored as an empty string, so reads never see
        /// null from this path. Returns false when the add failed.
        /// </summary>
        static bool AddSelectionOrder(ReportSelectionOrderElement reportSelectionOrderElement)
        {
            // Add the selection order element
            B1UserTable orderUT = new B1UserTable("BOY_85_BP_SELORDER");
            // The SelectionType is stored as its integer value. GetSelectionOrderFromDatabase
            // casts that integer back to the enum.
            orderUT["U_BOY_ORDER"].ValueAsInteger = reportSelectionOrderElement.Order;
            orderUT["U_BOY_TYPE"].ValueAsInteger = Convert.ToInt32(reportSelectionOrderElement.SelectionType);
            if (reportSelectionOrderElement.UdfUid != null)
            {
                orderUT["U_BOY_UDF_UID"].ValueAsString = reportSelectionOrderElement.UdfUid;
            }
            else
            {
                orderUT["U_BOY_UDF_UID"].ValueAsString = string.Empty;
            }
            bool added = orderUT.AddWithAutoCode(true);

            // Clean up
            GC.Collect();
            // The caller decides what a false result means. UpdateSelectionOrder throws on it,
            // while CreateDefaultSelectionOrder ignores it.
            return added;
        }


        /// <summary>
        /// Reads the whole order table sorted by U_BOY_ORDER and turns each row into an element, so
        /// list position follows priority. The reader is closed in the finally block even if
        /// converting a row throws.
        /// </summary>
        static List<ReportSelectionOrderElement> GetSelectionOrderFromDatabase()
        {
            List<ReportSelectionOrderElement> reportSelectionOrder = new List<ReportSelectionOrderElement>();
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("SELECT ");
            // Composed with AppendFormat, the query reads "SELECT [U_BOY_TYPE], [U_BOY_UDF_UID],
            // [U_BOY_ORDER] FROM [@BOY_85_BP_SELORDER] ORDER BY [U_BOY_ORDER]".
            sb.AppendFormat("[U_{0}], ", "BOY_TYPE");
            sb.AppendFormat("[U_{0}], ", "BOY_UDF_UID");
            sb.AppendFormat("[U_{0}] ", "BOY_ORDER");
            sb.AppendFormat("FROM [@{0}] ", "BOY_85_BP_SELORDER");
            sb.AppendFormat("ORDER BY [U_{0}]", "BOY_ORDER");
            IDataLayerReader dr = DataLayer.GetRecords(sb.ToString());
            try
            {
                foreach (IDataLayerReaderRow row in dr.Rows)
                {
                    // The stored integer is cast without a range check. An integer that
                    // SelectionType does not define becomes an undeclared enum value, which
                    // GetDescriptionFromSelectionType rejects with ArgumentOutOfRangeException.
                    SelectionType selectionType = (SelectionType)row.GetValueAsInteger("U_BOY_TYPE");
                    string udfUid = row.GetValueAsString("U_BOY_UDF_UID");
                    int order = row.GetValueAsInteger("U_BOY_ORDER");
                    reportSelectionOrder.Add(new ReportSelectionOrderElement(order, selectionType, udfUid));
                }
            }
            finally { dr.Close(); }
            return reportSelectionOrder;
        }

        /// <summary>
        /// Maps each element of the current order to its type's integer as text and a display
        /// label, giving keys in the same form as GetAllTypesAsValidValues. ToDictionary throws
        /// ArgumentException if the order holds the same type twice.
        /// </summary>
        public static Dictionary<string, string> GetActiveSelectionTypesAsValidValues()
        {
            return GetSelectionOrder().ToDictionary(orderElement => Convert.ToInt32(orderElement.SelectionType).ToString(), orderElement => GetDescriptionFromSelectionType(orderElement.SelectionType, orderElement.UdfUid));
        }

        /// <summary>
        /// Returns a fixed table of every selection type, keyed by its integer as text, without
        /// touching the database. NotDefined maps to an empty label. UDF labels put a space before
        /// the number, for example the Udf translation followed by " 3". Property labels append the
        /// number directly, so Property07 gets the property translation followed by "7".
        /// </summary>
        public static Dictionary<string, string> GetAllTypesAsValidValues()
        {
            string propertyTranslation = QuariFen.LRF.SboTranslation.Property;
            
            Dictionary<string, string> validValues = new Dictionary<string, string>
            {
            {                           Convert.ToInt32(SelectionType.NotDefined          ).ToString(), string.Empty },
            {                           Convert.ToInt32(SelectionType.BusinessPartnerCode ).ToString(), QuariFen.LRF.SboTranslation.BusinessPartnerCode },
            {                           Convert.ToInt32(SelectionType.BusinessPartnerGroup).ToString(), QuariFen.LRF.SboTranslation.BusinessPartnerGroup },
            {                           Convert.ToInt32(SelectionType.Language            ).ToString(), QuariFen.LRF.SboTranslation.Language },
            {                           Convert.ToInt32(SelectionType.UdfUid01            ).ToString(), QuariFen.LRF.SboTranslation.Udf + " " + 1 },
            {                           Convert.ToInt32(SelectionType.UdfUid02            ).ToString(), QuariFen.LRF.SboTranslation.Udf + " " + 2 },
            {                           Convert.ToInt32(SelectionType.UdfUid03            ).ToString(), QuariFen.LRF.SboTranslation.Udf + " " + 3 },
            {                           Convert.ToInt32(SelectionType.UdfUid04            ).ToString(), QuariFen.LRF.SboTranslation.Udf + " " + 4 },
            {                           Convert.ToInt32(SelectionType.UdfUid05            ).ToString(), QuariFen.LRF.SboTranslation.Udf + " " + 5 },
            {                           Convert.ToInt32(SelectionType.UdfUid06            ).ToString(), QuariFen.LRF.SboTranslation.Udf + " " + 6 },
            {                           Convert.ToInt32(SelectionType.UdfUid07            ).ToString(), QuariFen.LRF.SboTranslation.Udf + " " + 7 },
            {                           Convert.ToInt32(SelectionType.UdfUid08            ).ToString(), QuariFen.LRF.SboTranslation.Udf + " " + 8 },
            {                           Convert.ToInt32(SelectionType.UdfUid09            ).ToString(), QuariFen.LRF.SboTranslation.Udf + " " + 9 },
            {                           Convert.ToInt32(SelectionType.UdfUid10            ).ToString(), QuariFen.LRF.SboTranslation.Udf + " " + 10 },
            {                           Convert.ToInt32(SelectionType.Property01          ).ToString(), propertyTranslation + 1 },
            {                           Convert.ToInt32(SelectionType.Property02          ).ToString(), propertyTranslation + 2 },
            {                           Convert.ToInt32(SelectionType.Property03          ).ToString(), propertyTranslation + 3 },
            {                           Convert.ToInt32(SelectionType.Property04          ).ToString(), propertyTranslation + 4 },
            {                           Convert.ToInt32(SelectionType.Property05          ).ToString(), propertyTranslation + 5 },
            {                           Convert.ToInt32(SelectionType.Property06          ).ToString(), propertyTranslation + 6 },
            {                           Convert.ToInt32(SelectionType.Property07          ).ToString(), propertyTranslation + 7 },
            {                           Convert.ToInt32(SelectionType.Property08          ).ToString(), propertyTranslation + 8 },
            {                           Convert.ToInt32(SelectionType.Property09          ).ToString(), propertyTranslation + 9 },
            {                           Convert.ToInt32(SelectionType.Property10          ).ToString(), propertyTranslation + 10 },
            {                           Convert.ToInt32(SelectionType.Property11          ).ToString(), propertyTranslation + 11 },
            {                           Convert.ToInt32(SelectionType.Property12          ).ToString(), propertyTranslation + 12 },
            {                           Convert.ToInt32(SelectionType.Property13          ).ToString(), propertyTranslation + 13 },
            {                           Convert.ToInt32(SelectionType.Property14          ).ToString(), propertyTranslation + 14 },
            {                           Convert.ToInt32(SelectionType.Property15          ).ToString(), propertyTranslation + 15 },
            {                           Convert.ToInt32(SelectionType.Property16          ).ToString(), propertyTranslation + 16 },
            {                           Convert.ToInt32(SelectionType.Property17          ).ToString(), propertyTranslation + 17 },
            {                           Convert.ToInt32(SelectionType.Property18          ).ToString(), propertyTranslation + 18 },
            {                           Convert.ToInt32(SelectionType.Property19          ).ToString(), propertyTranslation + 19 },
            {                           Convert.ToInt32(SelectionType.Property20          ).ToString(), propertyTranslation + 20 },
            {                           Convert.ToInt32(SelectionType.Property21          ).ToString(), propertyTranslation + 21 },
            {                           Convert.ToInt32(SelectionType.Property22          ).ToString(), propertyTranslation + 22 },
            {                           Convert.ToInt32(SelectionType.Property23          ).ToString(), propertyTranslation + 23 },
            {                           Convert.ToInt32(SelectionType.Property24          ).ToString(), propertyTranslation + 24 },
            {                           Convert.ToInt32(SelectionType.Property25          ).ToString(), propertyTranslation + 25 },
            {                           Convert.ToInt32(SelectionType.Property26          ).ToString(), propertyTranslation + 26 },
            {                           Convert.ToInt32(SelectionType.Property27          ).ToString(), propertyTranslation + 27 },
            {                           Convert.ToInt32(SelectionType.Property28          ).ToString(), propertyTranslation + 28 },
            {                           Convert.ToInt32(SelectionType.Property29          ).ToString(), propertyTranslation + 29 },
            {                           Convert.ToInt32(SelectionType.Property30          ).ToString(), propertyTranslation + 30 },
            {                           Convert.ToInt32(SelectionType.Property31          ).ToString(), propertyTranslation + 31 },
            {                           Convert.ToInt32(SelectionType.Property32          ).ToString(), propertyTranslation + 32 },
            {                           Convert.ToInt32(SelectionType.Property33          ).ToString(), propertyTranslation + 33 },
            {                           Convert.ToInt32(SelectionType.Property34          ).ToString(), propertyTranslation + 34 },
            {                           Convert.ToInt32(SelectionType.Property35          ).ToString(), propertyTranslation + 35 },
            {                           Convert.ToInt32(SelectionType.Property36          ).ToString(), propertyTranslation + 36 },
            {                           Convert.ToInt32(SelectionType.Property37          ).ToString(), propertyTranslation + 37 },
            {                           Convert.ToInt32(SelectionType.Property38          ).ToString(), propertyTranslation + 38 },
            {                           Convert.ToInt32(SelectionType.Property39          ).ToString(), propertyTranslation + 39 },
            {                           Convert.ToInt32(SelectionType.Property40          ).ToString(), propertyTranslation + 40 },
            {                           Convert.ToInt32(SelectionType.Property41          ).ToString(), propertyTranslation + 41 },
            {                           Convert.ToInt32(SelectionType.Property42          ).ToString(), propertyTranslation + 42 },
            {                           Convert.ToInt32(SelectionType.Property43          ).ToString(), propertyTranslation + 43 },
            {                           Convert.ToInt32(SelectionType.Property44          ).ToString(), propertyTranslation + 44 },
            {                           Convert.ToInt32(SelectionType.Property45          ).ToString(), propertyTranslation + 45 },
            {                           Convert.ToInt32(SelectionType.Property46          ).ToString(), propertyTranslation + 46 },
            {                           Convert.ToInt32(SelectionType.Property47          ).ToString(), propertyTranslation + 47 },
            {                           Convert.ToInt32(SelectionType.Property48          ).ToString(), propertyTranslation + 48 },
            {                           Convert.ToInt32(SelectionType.Property49          ).ToString(), propertyTranslation + 49 },
            {                           Convert.ToInt32(SelectionType.Property50          ).ToString(), propertyTranslation + 50 },
            {                           Convert.ToInt32(SelectionType.Property51          ).ToString(), propertyTranslation + 51 },
            {                           Convert.ToInt32(SelectionType.Property52          ).ToString(), propertyTranslation + 52 },
            {                           Convert.ToInt32(SelectionType.Property53          ).ToString(), propertyTranslation + 53 },
            {                           Convert.ToInt32(SelectionType.Property54          ).ToString(), propertyTranslation + 54 },
            {                           Convert.ToInt32(SelectionType.Property55          ).ToString(), propertyTranslation + 55 },
            {                           Convert.ToInt32(SelectionType.Property56          ).ToString(), propertyTranslation + 56 },
            {                           Convert.ToInt32(SelectionType.Property57          ).ToString(), propertyTranslation + 57 },
            {                           Convert.ToInt32(SelectionType.Property58          ).ToString(), propertyTranslation + 58 },
            {                           Convert.ToInt32(SelectionType.Property59          ).ToString(), propertyTranslation + 59 },
            {                           Convert.ToInt32(SelectionType.Property60          ).ToString(), propertyTranslation + 60 },
            {                           Convert.ToInt32(SelectionType.Property61          ).ToString(), propertyTranslation + 61 },
            {                           Convert.ToInt32(SelectionType.Property62          ).ToString(), propertyTranslation + 62 },
            {                           Convert.ToInt32(SelectionType.Property63          ).ToString(), propertyTranslation + 63 },
            {                           Convert.ToInt32(SelectionType.Property64          ).ToString(), propertyTranslation + 64 }
            };
            return validValues;
        }

        /// <summary>
        /// Gives the label for one type in the active order. UDF types add the field's description
        /// in parentheses, looked up from the stored UdfUid. Property types append a space and
        /// Convert.ToInt32 of the enum value itself. NotDefined and any value not listed throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        static string GetDescriptionFromSelectionType(SelectionType type, string udfUid)
        {
            string description;
            switch (type)
            {
                case SelectionType.BusinessPartnerCode:
                    description = QuariFen.LRF.SboTranslation.BusinessPartnerCode;
                    break;
                case SelectionType.Language:
                    description = QuariFen.LRF.SboTranslation.Language;
                    break;
                case SelectionType.BusinessPartnerGroup:
                    description = QuariFen.LRF.SboTranslation.BusinessPartnerGroup;
                    break;
                case SelectionType.UdfUid01:
                case SelectionType.UdfUid02:
                case SelectionType.UdfUid03:
                case SelectionType.UdfUid04:
                case SelectionType.UdfUid05:
                case SelectionType.UdfUid06:
                case SelectionType.UdfUid07:
                case SelectionType.UdfUid08:
                case SelectionType.UdfUid09:
                case SelectionType.UdfUid10:
                    // Each UDF label costs one database query through GetUdfDescription.
                    // GetActiveSelectionTypesAsValidValues therefore runs one query per UDF
                    // element in the order.
                    description = QuariFen.LRF.SboTranslation.Udf + " (" + GetUdfDescription(udfUid) + ")";
                    break;
                case SelectionType.Property01:
                case SelectionType.Property02:
                case SelectionType.Property03:
                case SelectionType.Property04:
                case SelectionType.Property05:
                case SelectionType.Property06:
                case SelectionType.Property07:
                case SelectionType.Property08:
                case SelectionType.Property09:
                case SelectionType.Property10:
                case SelectionType.Property11:
                case SelectionType.Property12:
                case SelectionType.Property13:
                case SelectionType.Property14:
                case SelectionType.Property15:
                case SelectionType.Property16:
                case SelectionType.Property17:
                case SelectionType.Property18:
                case SelectionType.Property19:
                case SelectionType.Property20:
                case SelectionType.Property21:
                case SelectionType.Property22:
                case SelectionType.Property23:
                case SelectionType.Property24:
                case SelectionType.Property25:
                case SelectionType.Property26:
                case SelectionType.Property27:
                case SelectionType.Property28:
                case SelectionType.Property29:
                case SelectionType.Property30:
                case SelectionType.Property31:
                case SelectionType.Property32:
                case SelectionType.Property33:
                case SelectionType.Property34:
                case SelectionType.Property35:
                case SelectionType.Property36:
                case SelectionType.Property37:
                case SelectionType.Property38:
                case SelectionType.Property39:
                case SelectionType.Property40:
                case SelectionType.Property41:
                case SelectionType.Property42:
                case SelectionType.Property43:
                case SelectionType.Property44:
                case SelectionType.Property45:
                case SelectionType.Property46:
                case SelectionType.Property47:
                case SelectionType.Property48:
                case SelectionType.Property49:
                case SelectionType.Property50:
                case SelectionType.Property51:
                case SelectionType.Property52:
                case SelectionType.Property53:
                case SelectionType.Property54:
                case SelectionType.Property55:
                case SelectionType.Property56:
                case SelectionType.Property57:
                case SelectionType.Property58:
                case SelectionType.Property59:
                case SelectionType.Property60:
                case SelectionType.Property61:
                case SelectionType.Property62:
                case SelectionType.Property63:
                case SelectionType.Property64:
                    description = QuariFen.LRF.SboTranslation.Property + " " + Convert.ToInt32(type);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("type");
            }
            return description;
        }

        /// <summary>
        /// Turns a stored UDF column name into its description from CUFD for table OCRD. The first
        /// two characters are dropped because GetValidBusinessPartnerUdfs builds these names as
        /// 'U_' plus AliasID; for example "U_Region" looks up AliasId 'Region'. Null, empty, or
        /// names of two characters or fewer return an empty string without running a query.
        /// </summary>
        static string GetUdfDescription(string udfUid)
        {
            string description = string.Empty;

            // No valid udf - return empty
            const int udfStartIndex = 2;
            if (!string.IsNullOrEmpty(udfUid) && udfUid.Length > udfStartIndex)
            {
                description = DataLayer.GetValueAsString("SELECT Descr FROM CUFD WHERE TableId = 'OCRD' AND AliasId = '" + StringHelper.PrepareAsSqlValue(udfUid.Substring(udfStartIndex)) + "'");
            }
            return description;
        }

        /// <summary>
        /// Entry point for a lookup. It reads the cached order, fetches all selection rows matching
        /// the partner and the form, and returns the configuration picked by priority, or null when
        /// none applies.
        /// </summary>
        public static ReportConfiguration GetReportConfigurationFromBpAndFormType(string businessPartnerCode, string formType, ReportConfigurationCollection allConfigurations)
        {
            var selectionOrder = GetSelectionOrder();
            IEnumerable<ReportSelection> possibleSelections = GetPossibleSelections(businessPartnerCode, formType, selectionOrder);
            return FindHighestOrderedConfigurationToUse(selectionOrder, possibleSelections, allConfigurations);
        }

        /// <summary>
        /// Priority beats row order. For each order element from first to last, it scans all
        /// possible selections and returns the first one whose type matches and whose report code
        /// is a key in allConfigurations. Example: order [BusinessPartnerCode,
        /// BusinessPartnerGroup] and selections [Group to 12, Code to 7], with only 12 configured.
        /// Code to 7 is passed over as missing, then Group to 12 is returned. A selection whose
        /// type is absent from the order is never chosen.
        /// </summary>
        static ReportConfiguration FindHighestOrderedConfigurationToUse(IEnumerable<ReportSelectionOrderElement> selectionOrder, IEnumerable<ReportSelection> possibleSelections, ReportConfigurationCollection allConfigurations)
        {
            foreach (ReportSelectionOrderElement orderElement in selectionOrder)
            {
                foreach (ReportSelection selection in possibleSelections)
                {
                    // A selection pointing to a report missing from allConfigurations is skipped,
                    // so a lower-priority type can still supply the report.
                    if (orderElement.SelectionType == selection.SelectionType && allConfigurations.ContainsKey(selection.ReportConfigurationCode))
                    {
                            return allConfigurations[selection.ReportConfigurationCode];
                    }
                }
            }
            // Null is returned when the order is empty, when there are no selections, or when no
            // selection points at a known configuration.
            return null;
        }

        static IEnumerable<ReportSelection> GetPossibleSelections(string bpCode, string formType, IEnumerable<ReportSelectionOrderElement> selectionOrder)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("DECLARE @CardCode AS NVARCHAR(15); ");
            sb.Append("DECLARE @FormType AS NVARCHAR(20); ");
            // Both codes are escaped by PrepareAsSqlValue and set as Unicode literals. The query
            // body only references the variables.
            sb.AppendFormat("SET @CardCode = N'{0}' ", StringHelper.PrepareAsSqlValue(bpCode));
            sb.AppendFormat("SET @FormType = N'{0}' ", StringHelper.PrepareAsSqlValue(formType));
            sb.Append("SELECT ");
            sb.Append("T1.U_BOY_TYPE, ");
            sb.Append("T1.U_BOY_REPORT ");
            sb.Append("FROM OCRD T0 ");
            sb.Append("JOIN [@BOY_85_BP_SEL] T1 ON ");
            sb.Append("    ( ");
            // Each OR term pairs a key column of the partner row in OCRD with a selection column
            // and a type value. A selection row therefore matches only through the key kind it was
            // saved for.
            sb.AppendFormat(   "    (T0.CardCode = T1.U_BOY_BP AND T1.U_BOY_TYPE = {0}) ", Convert.ToInt32(SelectionType.BusinessPartnerCode));
            sb.AppendFormat(   "    OR (T0.GroupCode = T1.U_BOY_GROUP AND T1.U_BOY_TYPE = {0}) ", Convert.ToInt32(SelectionType.BusinessPartnerGroup));
            sb.AppendFormat(   "    OR (T0.LangCode = T1.U_BOY_LANG AND T1.U_BOY_TYPE = {0}) ", Convert.ToInt32(SelectionType.Language));
            for (int propertyIndex = 1; propertyIndex <= 64; propertyIndex++)
            {
                // For index 5 this emits "OR (T0.QryGroup5 = T1.U_BOY_PROP_VAL AND T1.U_BOY_TYPE =
                // 5)". The same number serves as the column suffix and as the type value.
                sb.AppendFormat(   "    OR (T0.QryGroup{0} = T1.U_BOY_PROP_VAL AND T1.U_BOY_TYPE = {0}) ", propertyIndex);
            }
            // The OCRD column for a UDF type is the UdfUid stored in the order, so UDF terms are
            // built from the order list. A UDF type with no order entry gets no term and cannot
            // match. All other types fall through the switch without adding anything.
            foreach(ReportSelectionOrderElement orderElement in selectionOrder)
            {
                switch (orderElement.SelectionType)
                {
                    case SelectionType.UdfUid01:
                    case SelectionType.UdfUid02:
                    case SelectionType.UdfUid03:
                    case SelectionType.UdfUid04:
                    case SelectionType.UdfUid05:
                    case SelectionType.UdfUid06:
                    case SelectionType.UdfUid07:
                    case SelectionType.UdfUid08:
                    case SelectionType.UdfUid09:
                    case SelectionType.UdfUid10:
                        // The column name is bracket-quoted by QuoteIdentifier, so "U_Region"
                        // becomes T0.[U_Region]. A null UdfUid becomes the empty identifier [].
                        sb.AppendFormat("    OR (T0.{0} = T1.U_BOY_UDF_VAL AND T1.U_BOY_TYPE = {1}) ", QuoteIdentifier(orderElement.UdfUid), Convert.ToInt32(orderElement.SelectionType));
                        break;
                }
            }
            sb.Append("    ) ");
            sb.Append("WHERE ");
            // WHERE narrows the result to one partner and one form, so the OR list is tested only
            // against that partner's OCRD row.
            sb.Append("T0.CardCode = @CardCode ");
            sb.Append("AND T1.U_BOY_FORM = @FormType ");
            List<ReportSelection> reportSelections = new List<ReportSelection>();
            IDataLayerReader dr = DataLayer.GetRecords(sb.ToString());
            try
            {
                foreach (IDataLayerReaderRow row in dr.Rows)
                {
                    // U_BOY_REPORT is read as an integer, the DocEntry of the report
                    // configuration. It is not read as a code string.
                    SelectionType selectionType = (SelectionType)row.GetValueAsInteger("U_BOY_TYPE");
                    int reportConfigurationDocEntry = row.GetValueAsInteger("U_BOY_REPORT");
                    reportSelections.Add(new ReportSelection(selectionType, reportConfigurationDocEntry));
                }
            }
            finally { dr.Close(); }
            return reportSelections;
        }

        /// <summary>
        /// Chooses which report category to hide based on the group type in OCRG. 'C' hides
        /// purchase reports, 'S' hides sales reports, and anything else shows all. ToUpperInvariant
        /// makes the comparison case-insensitive. bpGroupCode is an int, so concatenating it into
        /// the SQL inserts a plain number.
        /// </summary>
        public static CategoryDisplayFilter GetCategoryDisplayFilterFromBusinessPartnerGroup(int bpGroupCode)
        {
            CategoryDisplayFilter categoryFilter;
            var businessPartnerGroupType = DataLayer.GetValueAsString("SELECT T0.GroupType FROM OCRG T0 WHERE GroupCode = " + bpGroupCode);
            switch (businessPartnerGroupType.ToUpperInvariant())
            {
                case "C":
                    categoryFilter = CategoryDisplayFilter.ExcludePurchase;
                    break;
                case "S":
                    categoryFilter = CategoryDisplayFilter.ExcludeSales;
                    break;
                default:
                    categoryFilter = CategoryDisplayFilter.ShowAll;
                    break;
            }
            return categoryFilter;
        }

        /// <summary>
        /// Applies the same mapping to a partner's CardType in OCRD, where 'L' is treated like 'C'
        /// and hides purchase reports.
        /// </summary>
        public static CategoryDisplayFilter GetCategoryDisplayFilterFromBusinessPartnerCode(string bpCode)
        {
            CategoryDisplayFilter categoryFilter;
            var businessPartnerGroupType = DataLayer.GetValueAsString("SELECT T0.CardType FROM OCRD T0 WHERE CardCode = N'" + StringHelper.PrepareAsSqlValue(bpCode) + "'");
            switch (businessPartnerGroupType.ToUpperInvariant())
            {
                case "L":
                case "C":
                    categoryFilter = CategoryDisplayFilter.ExcludePurchase;
                    break;
                case "S":
                    categoryFilter = CategoryDisplayFilter.ExcludeSales;
                    break;
                default:
                    categoryFilter = CategoryDisplayFilter.ShowAll;
                    break;
            }
            return categoryFilter;
        }

        /// <summary>
        /// Updates the selection.
        /// </summary>
        /// <param name="selectionType">Type of the selection.</param>
        /// <param name="udfValue">The UDF value.</param>
        /// <param name="language">The language.</param>
        /// <param name="businessPartnerCode">The business partner code.</param>
        /// <param name="businessPartnerGroup">The business partner group.</param>
        /// <param name="propertyValue">The property value.</param>
        /// <param name="selectionReports">The selection reports.</param>
        public static void UpdateSelection(B1Print.Model.SelectionType selectionType, string udfValue, int language, string businessPartnerCode, int businessPartnerGroup, string propertyValue, Dictionary<string, string> selectionReports)
        {
            // Start transaction
            Transactions.Start();
            // Replaces all selection rows of one type and key with one row per entry of
            // selectionReports. Each entry's key is a form type and its value is a report code.
            // The delete and the inserts run in one transaction; any exception rolls both back and
            // is rethrown, so a failed insert leaves the earlier rows in place. An empty
            // dictionary just removes the existing rows.
            try
            {
                // Build string for delete
                string deleteSqlString = @"DELETE FROM [@BOY_85_BP_SEL] WHERE U_BOY_TYPE= " + Convert.ToInt32(selectionType) + " AND ";
                string colName;
                string colVal;
                // The switch sets three things together: the delete filter, the single key column
                // written on insert, and its value. Only the argument matching selectionType is
                // used; the others are ignored.
                switch (selectionType)
                {
                    case SelectionType.BusinessPartnerCode:
                        deleteSqlString = deleteSqlString + " U_BOY_BP = '" + StringHelper.PrepareAsSqlValue(businessPartnerCode) + "' ";
                        colName = "BOY_BP";
                        colVal = businessPartnerCode;
                        break;
                    case SelectionType.Language:
                        // language is an int, and the @ is C# verbatim-identifier syntax, not a
                        // SQL variable. The number is inlined into the delete.
                        deleteSqlString = deleteSqlString + " U_BOY_LANG = " + @language + " ";
                        colName = "BOY_LANG";
                        // Integer keys are turned into text because the insert writes colVal
                        // through ValueAsString.
                        colVal = @language.ToString();
                        break;
                    case SelectionType.BusinessPartnerGroup:
                        deleteSqlString = deleteSqlString + " U_BOY_GROUP = " + @businessPartnerGroup + " ";
                        colName = "BOY_GROUP";
                        colVal = businessPartnerGroup.ToString();
                        break;
                    case SelectionType.UdfUid01:
                    case SelectionType.UdfUid02:
                    case SelectionType.UdfUid03:
                    case SelectionType.UdfUid04:
                    case SelectionType.UdfUid05:
                    case SelectionType.UdfUid06:
                    case SelectionType.UdfUid07:
                    case SelectionType.UdfUid08:
                    case SelectionType.UdfUid09:
                    case SelectionType.UdfUid10:
                        // All UDF types share U_BOY_UDF_VAL. The type condition already in the
                        // base delete string limits the delete to this UDF type's rows.
                        deleteSqlString = deleteSqlString + " U_BOY_UDF_VAL = '" + StringHelper.PrepareAsSqlValue(udfValue) + "' ";
                        colName = "BOY_UDF_VAL";
                        colVal = udfValue;
                        break;
                    case SelectionType.Property01:
                    case SelectionType.Property02:
                    case SelectionType.Property03:
                    case SelectionType.Property04:
                    case SelectionType.Property05:
                    case SelectionType.Property06:
                    case SelectionType.Property07:
                    case SelectionType.Property08:
                    case SelectionType.Property09:
                    case SelectionType.Property10:
                    case SelectionType.Property11:
                    case SelectionType.Property12:
                    case SelectionType.Property13:
                    case SelectionType.Property14:
                    case SelectionType.Property15:
                    case SelectionType.Property16:
                    case SelectionType.Property17:
                    case SelectionType.Property18:
                    case SelectionType.Property19:
                    case SelectionType.Property20:
                    case SelectionType.Property21:
                    case SelectionType.Property22:
                    case SelectionType.Property23:
                    case SelectionType.Property24:
                    case SelectionType.Property25:
                    case SelectionType.Property26:
                    case SelectionType.Property27:
                    case SelectionType.Property28:
                    case SelectionType.Property29:
                    case SelectionType.Property30:
                    case SelectionType.Property31:
                    case SelectionType.Property32:
                    case SelectionType.Property33:
                    case SelectionType.Property34:
                    case SelectionType.Property35:
                    case SelectionType.Property36:
                    case SelectionType.Property37:
                    case SelectionType.Property38:
                    case SelectionType.Property39:
                    case SelectionType.Property40:
                    case SelectionType.Property41:
                    case SelectionType.Property42:
                    case SelectionType.Property43:
                    case SelectionType.Property44:
                    case SelectionType.Property45:
                    case SelectionType.Property46:
                    case SelectionType.Property47:
                    case SelectionType.Property48:
                    case SelectionType.Property49:
                    case SelectionType.Property50:
                    case SelectionType.Property51:
                    case SelectionType.Property52:
                    case SelectionType.Property53:
                    case SelectionType.Property54:
                    case SelectionType.Property55:
                    case SelectionType.Property56:
                    case SelectionType.Property57:
                    case SelectionType.Property58:
                    case SelectionType.Property59:
                    case SelectionType.Property60:
                    case SelectionType.Property61:
                    case SelectionType.Property62:
                    case SelectionType.Property63:
                    case SelectionType.Property64:
                        // Property types likewise share U_BOY_PROP_VAL and are kept apart by the
                        // type condition.
                        deleteSqlString = deleteSqlString + " U_BOY_PROP_VAL = '" + StringHelper.PrepareAsSqlValue(propertyValue) + "' ";
                        colName = "BOY_PROP_VAL";
                        colVal = propertyValue;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("selectionType");
                }

                // Delete
                B1Recordset.DoQuery(deleteSqlString);
                GC.Collect();

                // Insert
                B1UserTable bpSelUt = new B1UserTable("BOY_85_BP_SEL");
                // Each pair maps a form type (Key) to a report code (Value). Each pair becomes one
                // row.
                foreach (var selectionType1 in selectionReports)
                {
                    // The same user-table object is reused for every row. All key columns are
                    // reset to 0 or empty before the chosen one is set, so each row carries
                    // exactly one populated key column.
                    bpSelUt["U_BOY_TYPE"].ValueAsInteger = Convert.ToInt32(selectionType);
                    bpSelUt["U_BOY_FORM"].ValueAsString = selectionType1.Key;
                    bpSelUt["U_BOY_REPORT"].ValueAsString = selectionType1.Value;

                    bpSelUt["U_BOY_GROUP"].ValueAsInteger = 0;
                    bpSelUt["U_BOY_BP"].ValueAsString = string.Empty;
                    bpSelUt["U_BOY_LANG"].ValueAsInteger = 0;
                    bpSelUt["U_BOY_PROP_VAL"].ValueAsString = string.Empty;
                    bpSelUt["U_BOY_UDF_VAL"].ValueAsString = string.Empty;

                    // For a language selection of 3 this writes "3" into U_BOY_LANG, overriding
                    // the 0 set just above.
                    bpSelUt["U_" + colName].ValueAsString = colVal;

                    // A failed add throws with the last error. The catch block turns that into a
                    // rollback of the delete and of every row added so far.
                    if (bpSelUt.AddWithAutoCode(true) == false)
                    {
                        throw new Exception("Unable to save selection: " + GetLastError.ErrorNumberAndDescription);
                    }
                }
                // Commit happens only after every row has been added.
                Transactions.EndAndCommit();
            }
            catch
            {
                Transactions.EndAndRollback();
                throw;
            }
        }


        /// <summary>
        /// Rewrites the whole priority list. It deletes every order row, adds the given elements in
        /// enumeration order, commits, then reloads the cache. Each row stores the element's own
        /// Order value, not its position in the sequence. An empty sequence leaves the table empty,
        /// and a later CreateDefaultSelectionOrder call would seed it again.
        /// </summary>
        public static void UpdateSelectionOrder(IEnumerable<ReportSelectionOrderElement> orderElements)
        {
            // Start transaction
            Transactions.Start();
            try
            {
                // Delete old
                B1Recordset.DoQuery("DELETE FROM [@BOY_85_BP_SELORDER]");
                GC.Collect();

                // Add current
                foreach (ReportSelectionOrderElement orderElement in orderElements)
                {
                    // A failed add throws, so a failed row rolls back the transaction.
                    if (AddSelectionOrder(orderElement) == false)
                    {
                        throw new Exception("Unable to save selection order: " + GetLastError.ErrorNumberAndDescription);
                    }
                }

                // End transaction
                Transactions.EndAndCommit();
                // The refresh runs after the commit, so the cache is rebuilt from the committed
                // rows.
                RefreshCachedSelectionOrder();
            }
            catch
            {
                Transactions.EndAndRollback();
                throw;
            }
        }

        /// <summary>
        /// Lists the partner UDFs in CUFD, mapping 'U_'+AliasID to the description. The prefixed
        /// name is the OCRD column name used in the UDF join terms, and it is what
        /// GetUdfDescription strips. Dictionary.Add throws if two rows produce the same key.
        /// </summary>
        public static Dictionary<string, string> GetValidBusinessPartnerUdfs()
        {
            Dictionary<string, string> validValues = new Dictionary<string, string>();
            IDataLayerReader udfDr = DataLayer.GetRecords("SELECT 'U_'+AliasID AS UdfUid, Descr AS UdfDescription FROM CUFD WHERE TableId = 'OCRD'");
            try
            {
                foreach (IDataLayerReaderRow row in udfDr.Rows)
                {
                    validValues.Add(row.GetValueAsString("UdfUid"), row.GetValueAsString("UdfDescription"));
                }
            }
            finally { udfDr.Close(); }
            return validValues;
        }


        /// <summary>
        /// Reads the UDF column name stored for a type in the order table. The enum is converted to
        /// int, so the SQL receives a number.
        /// </summary>
        public static string GetUdfUidFromSelectionType(SelectionType selectionType)
        {
            return DataLayer.GetValueAsString("SELECT U_BOY_UDF_UID FROM [@BOY_85_BP_SELORDER] WHERE U_BOY_TYPE = " + Convert.ToInt32(selectionType));
        }

        /// <summary>
        /// Finds which key kind a partner's selections most likely use. It matches selection rows
        /// through any key kind, using the same OR list as GetPossibleSelections but with no form
        /// filter. It keeps only types present in the order table and takes the row with the lowest
        /// U_BOY_Order. The out values carry that row's group, language, property and UDF values.
        /// </summary>
        public static SelectionType GetMostLikelyUsedSelectionFromBusinessPartner(string bpCode, out int language, out int bpGroup, out string udfValue, out string propertyValue)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("DECLARE @CardCode AS NVARCHAR(15); ");
            sb.AppendFormat("DECLARE @FormType AS NVARCHAR(20); ");
            sb.AppendFormat("SET @CardCode = N'{0}' ", StringHelper.PrepareAsSqlValue(bpCode));
            sb.AppendFormat("SELECT ");
            sb.AppendFormat("TOP 1 T1.U_BOY_TYPE, T1.U_BOY_GROUP, T1.U_BOY_LANG, T1.U_BOY_PROP_VAL, T1.U_BOY_UDF_VAL ");
            sb.AppendFormat("FROM OCRD T0 ");
            sb.AppendFormat("JOIN [@BOY_85_BP_SEL] T1 ON ");
            sb.AppendFormat("    ( ");
            sb.AppendFormat(   "    (T0.CardCode = T1.U_BOY_BP AND T1.U_BOY_TYPE = {0}) ", Convert.ToInt32(SelectionType.BusinessPartnerCode));
            sb.AppendFormat(   "    OR (T0.GroupCode = T1.U_BOY_GROUP AND T1.U_BOY_TYPE = {0}) ", Convert.ToInt32(SelectionType.BusinessPartnerGroup));
            sb.AppendFormat(   "    OR (T0.LangCode = T1.U_BOY_LANG AND T1.U_BOY_TYPE = {0}) ", Convert.ToInt32(SelectionType.Language));
            for (int propertyIndex = 1; propertyIndex <= 64; propertyIndex++)
            {
                sb.AppendFormat(   "    OR (T0.QryGroup{0} = T1.U_BOY_PROP_VAL AND T1.U_BOY_TYPE = {0}) ", propertyIndex);
            }
            // The UDF terms again come from the cached order, so a UDF type matches only when it
            // has an order entry.
            List<ReportSelectionOrderElement> selectionOrder = GetSelectionOrder();
            foreach (ReportSelectionOrderElement orderElement in selectionOrder)
            {
                switch (orderElement.SelectionType)
                {
                    case SelectionType.UdfUid01:
                    case SelectionType.UdfUid02:
                    case SelectionType.UdfUid03:
                    case SelectionType.UdfUid04:
                    case SelectionType.UdfUid05:
                    case SelectionType.UdfUid06:
                    case SelectionType.UdfUid07:
                    case SelectionType.UdfUid08:
                    case SelectionType.UdfUid09:
                    case SelectionType.UdfUid10:
                        sb.AppendFormat("    OR (T0.{0} = T1.U_BOY_UDF_VAL AND T1.U_BOY_TYPE = {1}) ", QuoteIdentifier(orderElement.UdfUid), Convert.ToInt32(orderElement.SelectionType));
                        break;
                }
            }
            sb.Append("    ) ");
            // This join drops types without an order entry and also supplies the sort key.
            sb.Append("JOIN [@BOY_85_BP_SELORDER] T2 ON T1.U_BOY_TYPE = T2.U_BOY_TYPE ");
            sb.Append("WHERE ");
            sb.Append("T0.CardCode = @CardCode ");
            // With TOP 1, ascending order returns the highest-priority matching row. Rows that
            // share one order value come back in no fixed order.
            sb.Append("ORDER BY T2.U_BOY_Order ");
            // Defaults are set before the query so every out parameter is assigned even when no
            // row matches. In that case the result is NotDefined, 0 for numbers and null for
            // strings.
            SelectionType selectionType = SelectionType.NotDefined;
            bpGroup = 0;
            language = 0;
            propertyValue = null;
            udfValue = null;
            IDataLayerRecord rec = DataLayer.GetRecord(sb.ToString());
            if (rec.HasRow)
            {
                selectionType = (SelectionType)rec.GetValueAsInteger("U_BOY_TYPE");
                bpGroup = rec.GetValueAsInteger("U_BOY_GROUP");
                language = rec.GetValueAsInteger("U_BOY_LANG");
                propertyValue = rec.GetValueAsString("U_BOY_PROP_VAL");
                udfValue = rec.GetValueAsString("U_BOY_UDF_VAL");
            }

            return selectionType;
        }

        public static void RemoveSelectionsForReportConfiguration(int reportNumber)
        {
            // Deletes every selection row that points at this report DocEntry, across all types
            // and forms. reportNumber is an int, so it is inlined as a plain number.
            DataLayer.ExecuteCommand("DELETE FROM [@BOY_85_BP_SEL] WHERE U_BOY_REPORT = " + reportNumber);
        }

        public static bool IsFormTypeBpControlled(string formType)
        {
            SqlBuilder sql = new SqlBuilder();
            sql.AppendFormat("SELECT COUNT(*)");
            sql.AppendFormat("FROM [@{0}]", "BOY_85_BP_SEL");
            sql.AppendFormat("WHERE U_{0} = '@FormType'", "BOY_FORM");
            DataLayerCommand comm = new DataLayerCommand(sql.ToString());
            comm.AddParameter("@FormType", formType, 254);
            return DataLayer.GetValueAsInteger(comm) != 0;
        }

        /// <summary>
        /// Collects the distinct values of one OCRD UDF column, whose name is bracket-quoted. The
        /// column is selected twice and grouped, so each key and its label hold the same text.
        /// </summary>
        public static Dictionary<string, string> GetUdfAsValidValues(string udfUid)
        {
            Dictionary<string, string> validValues = new Dictionary<string, string>();
            string udfColumn = QuoteIdentifier(udfUid);
            IDataLayerReader udfDr = DataLayer.GetRecords("SELECT " + udfColumn + ", " + udfColumn + " FROM OCRD GROUP BY " + udfColumn);
            try
            {
                foreach (IDataLayerReaderRow row in udfDr.Rows)
                {
                    string udfValue = row.GetValueAsString(0);
                    // Guards Add against duplicate keys in case two grouped values read back as
                    // the same string.
                    if (!validValues.ContainsKey(udfValue))
                    {
                        validValues.Add(udfValue, row.GetValueAsString(1));
                    }
                }
            }
            finally { udfDr.Close(); }
            return validValues;        
        }

        /// <summary>
        /// Wraps a name in square brackets and doubles any closing bracket, so "a]b" becomes
        /// "[a]]b]". Null is treated as empty and gives "[]".
        /// </summary>
        static string QuoteIdentifier(string identifier)
        {
            return "[" + (identifier ?? string.Empty).Replace("]", "]]") + "]";
        }

        /// <summary>
        /// Returns the Code of the report type row whose U_BOY_FORMTYPE equals formType. The form
        /// type is escaped and inserted as a quoted literal.
        /// </summary>
        public static string GetCodeFromFromType(string formType)
        {
            return DataLayer.GetValueAsString("SELECT Code FROM [@BOY_85_REP_TYPE] WHERE U_BOY_FORMTYPE = '" + StringHelper.PrepareAsSqlValue(formType) + "'");
        }
    }
}
