/*
 * Keeps the rows of the BOY_81_CONDITION user table, each a named condition text tied to object
 * type "2" (business partners, filtered on OCRD) or "4" (items, filtered on OITM), and offers
 * list, single lookup, add, update and remove operations on them. Reads for a type go through
 * GetConditions, which loads that type's rows once and keeps them in one of two static caches.
 * Each add, update or remove that writes a row then calls Refresh to reload the cache of that
 * condition's type. AddDefaultConditions seeds nine fixed-code conditions through AddCondition,
 * which skips codes already present, so seeding can run repeatedly. GetCondition reads the
 * database directly and bypasses the caches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MasterDataManager.LRF;
using MasterDataManager.Model;
using SBO.DataAccess;
using SBO.DI;

namespace MasterDataManager.Control
{
    public static class ConditionController
    {
        /// <summary>
        /// Cache for type "2" conditions; null means not yet loaded, and GetConditions fills it on
        /// first use.
        /// </summary>
        private static List<Condition> _cachedBpConditions;
        /// <summary>
        /// Fixed codes for the default conditions; AddCondition writes each as both Code and Name
        /// of its row, so later runs find them by key and skip them.
        /// </summary>
        private const string AllBusinessPartners = "00000001";
        private const string AllCustomers = "00000002";
        private const string AllLeads = "00000003";
        private const string AllSuppliers = "00000004";
        private const string AllItems = "00000005";
        private const string AllInventoryItems = "00000006";
        private const string AllSalesItems = "00000007";
        private const string AllPurchaseItems = "00000008";
        private const string AllFixedAssetItems = "00000009";

        /// <summary>
        /// Cache for type "4" conditions, filled and reloaded the same way as the business partner
        /// cache.
        /// </summary>
        private static List<Condition> _cachedItemConditions;

        /// <summary>
        /// Returns the cached list for the type, loading it on the first call through the ??
        /// assignment; any type other than "2" or "4" throws ArgumentException.
        /// </summary>
        private static IEnumerable<Condition> GetConditions(string objectType)
        {
            switch (objectType)
            {
                case "2":
                    return _cachedBpConditions ?? (_cachedBpConditions = GetFromDatabase(objectType));
                case "4":
                    return _cachedItemConditions ?? (_cachedItemConditions = GetFromDatabase(objectType));
                default:
                    throw new ArgumentException(@"Unknown object type", "objectType");
            }
        }

        /// <summary>
        /// Doubles single quotes so the value can sit inside a quoted SQL literal, e.g. it's
        /// becomes it''s; null is returned as null.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        private static List<Condition> GetFromDatabase(string objectType)
        {
            var conditions = new List<Condition>();
            // Selects every row of the given type sorted by U_BOY_NAME, so the cached lists come
            // out in name order.
            var query = string.Format("SELECT * FROM [@{0}] WHERE U_{1}='{2}' ORDER BY U_{3}", "BOY_81_CONDITION", "BOY_TYPE", EscapeSql(objectType), "BOY_NAME");
            var recordset = DataLayer.GetRecords(query);
            // The finally closes the recordset even when reading a row throws.
            try
            {
                foreach (IDataLayerReaderRow row in recordset.Rows)
                {
                    conditions.Add(new Condition(
                        code: row.GetValueAsString("Code"),
                        name: row.GetValueAsString("U_BOY_NAME"),
                        objectType: objectType,
                        conditionValue: row.GetValueAsString("U_BOY_CONDITION")));
                }
            }
            finally
            {
                recordset.Close();
            }
            return conditions;
        }

        public static Dictionary<string, string> GetConditionsAsValidValues(string objectType)
        {
            // Maps each Code to its Name; ToDictionary throws if two rows share a Code.
            return GetConditions(objectType).ToDictionary(condition => condition.Code, condition => condition.Name);
        }

        /// <summary>
        /// Finds one condition by Code in the database, whatever its type, and takes the object
        /// type from the row's U_BOY_TYPE; a missing code throws a plain Exception naming the code.
        /// </summary>
        public static Condition GetCondition(string code)
        {
            var query = string.Format("SELECT * FROM [@{0}] WHERE Code='{1}'", "BOY_81_CONDITION", EscapeSql(code));
            var recordset = DataLayer.GetRecord(query);
            try
            {
                if (!recordset.HasRow)
                {
                    throw new Exception(string.Format("Condition with code: {0} was not found", code));
                }

                return new Condition(
                    code: recordset.GetValueAsString("Code"),
                    name: recordset.GetValueAsString("U_BOY_NAME"),
                    objectType: recordset.GetValueAsString("U_BOY_TYPE"),
                    conditionValue: recordset.GetValueAsString("U_BOY_CONDITION"));
            }
            finally
            {
                recordset.Close();
            }
        }

        public static void AddDefaultConditions()
        {
            // One table object is shared by all nine calls through ref, so it is created at most
            // once, by the first call that actually has to write.
            B1UserTable ut = null;
            AddCondition(ref ut,
                         new Condition(AllBusinessPartners, Translation.AllBusinessPartners, "2", string.Empty));
            AddCondition(ref ut,
                         new Condition(AllCustomers, Translation.AllCustomers, "2",
                                       " WHERE OCRD.CardType='C' "));
            AddCondition(ref ut,
                         new Condition(AllLeads, Translation.AllLeads, "2",
                                       " WHERE OCRD.CardType='L' "));
            AddCondition(ref ut,
                         new Condition(AllSuppliers, Translation.AllSuppliers, "2",
                                       " WHERE OCRD.CardType='S' "));
            AddCondition(ref ut,
                         new Condition(AllItems, Translation.AllItems, "4", string.Empty));
            AddCondition(ref ut,
                         new Condition(AllInventoryItems, Translation.AllInventoryItems, "4",
                                       " WHERE OITM.InvntItem='Y'"));
            AddCondition(ref ut,
                         new Condition(AllSalesItems, Translation.AllSalesItems, "4",
                                       " WHERE OITM.SellItem='Y'"));
            AddCondition(ref ut,
                         new Condition(AllPurchaseItems, Translation.AllPurchaseItems, "4",
                                       " WHERE OITM.PrchseItem='Y'"));
            AddCondition(ref ut,
                         new Condition(AllFixedAssetItems, Translation.AllFixedAssetItems, "4",
                                       " WHERE OITM.AssetItem='Y'"));
            
            ut = null;
        }

        /// <summary>
        /// Inserts a condition unless its code already exists. A non-null code is first looked up
        /// in the cached list of its type, which also throws for an unknown type; if not found
        /// there, the table is asked by key too. A non-empty code becomes the row's Code and Name,
        /// while an empty or null code gets a generated key. Passing ut by ref lets a caller reuse
        /// one table object over many calls.
        /// </summary>
        public static void AddCondition(ref B1UserTable ut, Condition condition)
        {
            if (condition.Code != null)
            {
                var conditions = GetConditions(condition.ObjectType).ToList();
                if (conditions.Any(x => x.Code == condition.Code))
                {
                    return;
                }
            }

            ut = ut ?? new B1UserTable("BOY_81_CONDITION");
            var exists = false;
            if (!string.IsNullOrEmpty(condition.Code))
            {
                // The key lookup also catches rows the type's cache does not hold, such as a row
                // with this code stored under the other object type.
                exists = ut.GetByKey(condition.Code);
            }

            if (!exists)
            {
                ut["U_BOY_NAME"].ValueAsString = condition.Name;
                ut["U_BOY_TYPE"].ValueAsString = condition.ObjectType;
                ut["U_BOY_CONDITION"].ValueAsString = condition.ConditionValue;
                if (!string.IsNullOrEmpty(condition.Code))
                {
                    ut.Code = condition.Code;
                    ut.Name = condition.Code;
                    ut.Add();
                }
                else
                {
                    ut.AddWithAutoCode(true);
                }
                // Reloads the cache so the new row shows up in later GetConditions calls and
                // duplicate checks.
                Refresh(condition.ObjectType);
            }
            GC.Collect();
        }

        /// <summary>
        /// Replaces the type's cache with a fresh database read; unlike GetConditions it queries
        /// every time. Unknown types throw ArgumentException.
        /// </summary>
        private static void Refresh(string objectType)
        {
            switch (objectType)
            {
                case "2":
                    _cachedBpConditions = GetFromDatabase(objectType);
                    return;
                case "4":
                    _cachedItemConditions = GetFromDatabase(objectType);
                    return;
                default:
                    throw new ArgumentException(@"Unknown object type", "objectType");
            }
        }

        /// <summary>
        /// Deletes the row with the condition's code and reloads the cache chosen by
        /// condition.ObjectType; a code not in the table throws ArgumentException.
        /// </summary>
        public static void RemoveCondition(Condition condition)
        {
            var ut = new B1UserTable("BOY_81_CONDITION");
            if (ut.GetByKey(condition.Code))
            {
                ut.Remove();
                Refresh(condition.ObjectType);
            }
            else
            {
                throw new ArgumentException("Unable to remove condition since it was not found");
            }
        }

        /// <summary>
        /// Overwrites name, type and condition text of an existing row, then reloads the cache for
        /// condition.ObjectType; an unknown code throws ArgumentException before anything is
        /// written.
        /// </summary>
        public static void UpdateCondition(Condition condition)
        {
            var ut = new B1UserTable("BOY_81_CONDITION");
            if (!ut.GetByKey(condition.Code))
            {
                throw new ArgumentException("Unable to remove condition since it was not found");
            }
            ut["U_BOY_NAME"].ValueAsString = condition.Name;
            ut["U_BOY_TYPE"].ValueAsString = condition.ObjectType;
            ut["U_BOY_CONDITION"].ValueAsString = condition.ConditionValue;
            ut.Update();
            Refresh(condition.ObjectType);
        }
    }
}
