/*
 * Keeps the category records of user table BOY_95_CATC in a static list that is filled on first
 * use, and offers lookups, combo-box value lists, and add, update and delete operations on them.
 * Reads go through GetAllCategorysAsList, which loads the table once and then returns the cached
 * list until RefreshCategoryAsList replaces it. Every write method ends by reloading the cache, so
 * later lookups see the change. Deletes run as SQL text per code with single quotes doubled. Adds
 * and updates go through one B1UserTable instance, which SetCategoryData fills before each Add or
 * Update call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using B1DocumentManager.LRF;
using B1DocumentManager.Model;
using SBO.QuariFen.LRF;
using SBO.DataAccess;
using SBO.DI;

namespace B1DocumentManager.Control
{
    public static class CategoryController
    {
        #region Public fields
        /// <summary>
        /// Key of the extra root entry that GetAllCategorysAsValidValues puts first for business
        /// partners; ItemDefault plays the same role for items.
        /// </summary>
        public const string BusinessPartnerDefault = "-999B";
        public const string ItemDefault = "-999I";

        #endregion
        #region Private categoryController Fields

        /// <summary>
        /// Null until the first load; an empty list still counts as loaded, so IsCached turns true
        /// even when the table has no rows.
        /// </summary>
        private static IEnumerable<Category> _cachedCategoryAsList;
        #endregion

        #region Private methods

        /// <summary>
        /// Gets the category.
        /// </summary>
        /// <param name="type"> The type. </param>
        /// <returns> The Categorys. </returns>
        private static IEnumerable<Category> GetAllCategorysAsListByType(RootType type)
        {
            // Runs a fresh query on every call instead of reading the cache, so the result
            // reflects the table at that moment.
            return GetAllCategorysAsListFromDatabase().Where(x => x.Type == type);
        }

        /// <summary>
        /// Gets the categorys as list.
        /// </summary>
        /// <returns> </returns>
        public static IEnumerable<Category> GetAllCategorysAsList()
        {
            // Only the first call reaches the database; later calls return the same list until
            // RefreshCategoryAsList or a write method replaces it.
            if (_cachedCategoryAsList == null)
            {
                _cachedCategoryAsList = GetAllCategorysAsListFromDatabase();
            }

            return _cachedCategoryAsList;
        }

        #endregion

        #region Public categoryController methods

        public static bool IsCached
        {
            get
            {
                return !(_cachedCategoryAsList == null);
            }
        }

        /// <summary>
        /// Refreshes the Category as list.
        /// </summary>
        public static void RefreshCategoryAsList()
        {
            _cachedCategoryAsList = GetAllCategorysAsListFromDatabase();
        }
        #endregion
        #region GetCategory

        /// <summary>
        /// Gets the categorys as list from database.
        /// </summary>
        /// <returns></returns>
        private static IEnumerable<Category> GetAllCategorysAsListFromDatabase()
        {
            var categorys = new List<Category>();

            // Reads every column of every row with no filter, so selection by type happens later
            // in memory.
            var query = String.Format("SELECT * FROM [@{0}]", "BOY_95_CATC");
            var records = DataLayer.GetRecords(query);
            // The record set is closed in the finally block even when reading or converting a row
            // throws.
            try
            {
                foreach (var category in records.Rows)
                {
                    // Columns map to the Category constructor as code, folder name, description
                    // and type; U_BOY_TYPE is cast to RootType without a range check.
                    categorys.Add(new Category(category.GetValueAsString("Code"),
                        category.GetValueAsString("U_BOY_FNAME"),
                        category.GetValueAsString("U_BOY_DESC"),
                        (RootType)category.GetValueAsInteger("U_BOY_TYPE")));
                }
            }
            finally
            {
                records.Close();
            }
            return categorys;
        }

        /// <summary>
        /// Gets the allCategory as valid values.
        /// </summary>
        /// <param name="type"> The type. </param>
        /// <param name="categoryValidValueType"> Type of the category valid value. </param>
        /// <returns> </returns>
        public static Dictionary<string, string> GetAllCategorysAsValidValues(RootType type, CategoryValidValueType categoryValidValueType)
        {
            var values = new Dictionary<string, string>();

            // Picks the leading entry: a root entry keyed by the type's default code, or an All
            // entry with an empty key. Any RootType other than the two handled here gets no
            // leading entry. Example: (BusinessPartner, Root) gives "-999B" mapped to
            // Translation.Root, followed by one code-to-description pair per business-partner
            // category.
            switch (type)
            {
                case RootType.BusinessPartner:
                    switch (categoryValidValueType)
                    {
                        case CategoryValidValueType.Root:
                            values.Add(BusinessPartnerDefault, Translation.Root);
                            break;
                        case CategoryValidValueType.All:
                            values.Add(string.Empty, SboTranslation.All);
                            break;
                        default:
                            throw new ArgumentOutOfRangeException("categoryValidValueType");
                    }
                    break;
                case RootType.Items:
                    switch (categoryValidValueType)
                    {
                        case CategoryValidValueType.Root:
                            values.Add(ItemDefault, Translation.Root);
                            break;
                        case CategoryValidValueType.All:
                            values.Add(string.Empty, SboTranslation.All);
                            break;
                        default:
                            throw new ArgumentOutOfRangeException("categoryValidValueType");
                    }
                    break;
            }

            foreach (var category in GetAllCategorysAsListByType(type))
            {
                // Dictionary.Add throws ArgumentException if two categories share a code, or if a
                // code equals the leading entry's key.
                values.Add(category.Code, category.Description);
            }

            return values;
        }

        /// <summary>
        /// Gets the category by code.
        /// </summary>
        /// <param name="categoryCode"> The Category code. </param>
        /// <returns> The Category by code. </returns>
        public static Category GetCategoryByCode(string categoryCode)
        {
            // Served from the cache, which is loaded first if needed; returns null when no
            // category has that code, and the comparison is exact and case-sensitive.
            return GetAllCategorysAsList().FirstOrDefault(category => category.Code == categoryCode);
        }

        #endregion

        #region AddCategory

        /// <summary>
        /// Remove Category by codes.
        /// </summary>
        /// <param name="categoryCodes"> Category code. </param>
        public static void RemoveCategorys(IEnumerable<string> categoryCodes)
        {
            // Each code gets its own DELETE statement; if one throws, the remaining codes are not
            // deleted and the cache refresh at the end does not run.
            foreach (var categoryCode in categoryCodes)
            {
                var query = new StringBuilder();
                query.AppendFormat("DELETE FROM ");
                query.AppendFormat("[@{0}] ", "BOY_95_CATC");
                // Single quotes are doubled, so a code such as O'Neil becomes 'O''Neil' inside the
                // literal.
                query.AppendFormat("WHERE Code = '{0}'", EscapeSqlValue(categoryCode));
                DataLayer.ExecuteCommand(query.ToString());

                GC.Collect();
            }

            RefreshCategoryAsList();
        }

        public static void UpdateCategorys(IEnumerable<Category> categorys)
        {
            var ut = new B1UserTable("BOY_95_CATC");

            // Where runs lazily, so GetByKey is called just before each category is handled and
            // leaves the user table positioned on that record; categories whose code is not found
            // are skipped without error.
            foreach (var category in categorys.Where(category => ut.GetByKey(category.Code)))
            {
                SetCategoryData(ut, category);

                // The first failed Update throws; categories earlier in the sequence stay updated.
                if (!ut.Update())
                {
                    throw new Exception(String.Format("Could not update Category with code: {0} ({1})", category.Code, GetLastError.ErrorNumberAndDescription));
                }
            }

            GC.Collect();

            RefreshCategoryAsList();
        }

        /// <summary>
        /// Add Category.
        /// </summary>
        /// <param name="categorys"> Category group key. </param>
        public static void AddCategorys(IEnumerable<Category> categorys)
        {
            var ut = new B1UserTable("BOY_95_CATC");

            foreach (var category in categorys)
            {
                SetCategoryData(ut, category);

                // SetCategoryData never sets the record code, so Category.Code is not written here
                // and the code comes from AddWithAutoCode; the first failure throws with earlier
                // rows already added.
                if (!ut.AddWithAutoCode(true))
                {
                    throw new Exception(String.Format("Could not add Category with Folder Name: {0} ({1})", category.FolderName, GetLastError.ErrorNumberAndDescription));
                }
            }

            GC.Collect();
            RefreshCategoryAsList();
        }

        /// <summary>
        /// Sets the data in an existing or new object.
        /// </summary>
        /// <param name="ut"> The ut. </param>
        /// <param name="category"> The Category. </param>
        private static void SetCategoryData(B1UserTable ut, Category category)
        {
            // Writes only the three user fields and leaves Code and Name alone, which lets the
            // same method serve both the add and the update path.
            ut["U_BOY_FNAME"].ValueAsString = category.FolderName;
            ut["U_BOY_DESC"].ValueAsString = category.Description;
            ut["U_BOY_TYPE"].ValueAsInteger = (int)category.Type;

            RefreshCategoryAsList();
        }

        private static string EscapeSqlValue(string value)
        {
            // Null passes through as null; otherwise every single quote is doubled for use inside
            // a quoted SQL literal.
            return value == null ? null : value.Replace("'", "''");
        }
        #endregion
    }
}
