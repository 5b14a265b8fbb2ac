/*
 * Keeps a process-wide cache of the business partner fields that Quick Create can show, and stores
 * the chosen fields and their order in the user table BOY_23_QCCBF. GetFields builds the full list
 * from fixed form items plus the OCRD user-defined fields, then overwrites their positions with
 * the stored rows. UpdateFieldOrder rewrites the stored rows inside one transaction and then
 * rebuilds the cache through ResetCache. GetUdfByAlias keeps its own lazily loaded OCRD UDF list.
 * ResetCache clears that list, so IsCached stays false until the next alias lookup.
 */
namespace QuickCreate.Control
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using LRF;
    using Model;
    using SBO.QuariFen.LRF;
    using SBO.Businesslogic;
    using SBO.DataAccess;
    using SBO.DI;
    using Udf = SBO.Businesslogic.UdfHelper.Udf;

    /// <summary>
    /// Single controller for accessing/using BP fields
    /// </summary>
    public static class BusinessPartnerFieldsController
    {
        /// <summary>
        /// The cached business partner fields
        /// </summary>
        private static List<BusinessPartnerField> _cachedList;

        /// <summary>
        /// The Cached OCRD Udfs
        /// </summary>
        private static List<Udf> _cachedBpFields;

        /// <summary>
        /// Determines whether or not the business partner fields are cached
        /// </summary>
        public static bool IsCached => _cachedList != null && _cachedBpFields != null;

        /// <summary>
        /// Called from outside (e.g. Form access). Will retrieve from cache, or database.
        /// </summary>
        /// <returns>The business partner fields</returns>
        public static List<BusinessPartnerField> GetBpFields() => _cachedList ?? (_cachedList = GetFields());

        /// <summary>
        /// Reset the Cache
        /// </summary>
        private static void ResetCache()
        {
            // The field list is rebuilt at once with a fresh database read rather than set to
            // null, so the next GetBpFields call does not read the database again.
            _cachedList = GetFields();
            // Only cleared here; it is reloaded on the next GetUdfByAlias call.
            _cachedBpFields = null;
        }

        /// <summary>
        /// Gets the <see cref="Udf"/> with the given <see cref="Udf.Alias"/>
        /// </summary>
        /// <param name="alias">The alias to search for</param>
        /// <returns>The Udf which was found, otherwise <c>null</c></returns>
        public static Udf GetUdfByAlias(string alias)
        {
            if (_cachedBpFields == null)
            {
                _cachedBpFields = UdfHelper.GetUdfsFromTable("OCRD");
            }

            // Uses case-sensitive string equality and returns the first match, or null when no UDF
            // has that alias.
            return _cachedBpFields.FirstOrDefault(udf => udf.Alias == alias);
        }

        /// <summary>
        /// Updates the order of the selected fields
        /// </summary>
        /// <param name="bpFields">The order to save</param>
        public static void UpdateFieldOrder(IEnumerable<BusinessPartnerField> bpFields)
        {
            // The delete and all inserts share one transaction, so a failure in any AddBpField
            // call leaves the previous selection in place after the rollback below.
            Transactions.Start();
            try
            {
                // Every stored row is removed, so afterwards the table holds exactly the passed
                // fields and their Position values.
                string query = "DELETE FROM [@BOY_23_QCCBF]";
                B1Recordset.DoQuery(query);
                GC.Collect();

                // An empty selection is not saved as empty. CreateDefaultData runs its COUNT(*)
                // check after this delete, sees zero rows and inserts the nine default fields.
                if (bpFields.Count() > 0)
                {
                    foreach (var businessPartnerField in bpFields)
                    {
                        AddBpField(businessPartnerField);
                    }
                }
                else
                {
                    CreateDefaultData();
                }

                // The cache is rebuilt only after the commit succeeds, so a rolled-back save
                // leaves the cached list unchanged.
                Transactions.EndAndCommit();
                ResetCache();
                CacheController.ResetDatabaseXmlHash();
            }
            catch
            {
                // The rollback runs before the rethrow, so callers get the original exception with
                // the transaction already closed.
                Transactions.EndAndRollback();
                throw;
            }
        }

        /// <summary>
        /// Adds a new field to the opened <see cref="SBO.DI.B1UserTable"/>
        /// </summary>
        /// <param name="businessPartnerField">The <see cref="BusinessPartnerField"/> to add</param>
        private static void AddBpField(BusinessPartnerField businessPartnerField)
        {
            var ut = new B1UserTable("BOY_23_QCCBF");
            ut["U_BOY_ITEMUID"].ValueAsString = businessPartnerField.ItemUid;
            ut["U_BOY_POSITION"].ValueAsInteger = businessPartnerField.Position;
            ut["U_BOY_UDF"].ValueAsString = businessPartnerField.Udf;
            ut.AddWithAutoCode(true);
            GC.Collect();
        }

        /// <summary>
        /// Builds every selectable field with position 999, which the customization form treats as
        /// not included. Form items carry an ItemUid and an empty Udf. UDF entries carry the alias
        /// in Udf and an empty ItemUid. UDFs of type Link, Image and Unknown are left out.
        /// </summary>
        private static List<BusinessPartnerField> GetFields()
        {
            var list = new List<BusinessPartnerField>();

            // Add all default fields (sorted by appearance on the designer form)
            // General
            list.Add(new BusinessPartnerField("BOY_23_11", 999, string.Empty, SboTranslation.Group));
            list.Add(new BusinessPartnerField("BOY_23_64", 999, string.Empty, SboTranslation.Currency));
            list.Add(new BusinessPartnerField("BOY_23_19", 999, string.Empty, SboTranslation.FederalTaxId));

            // Phone
            list.Add(new BusinessPartnerField("BOY_23_34", 999, string.Empty, SboTranslation.Phone));
            list.Add(new BusinessPartnerField("BOY_23_65", 999, string.Empty, Translation.Phone2));
            list.Add(new BusinessPartnerField("BOY_23_66", 999, string.Empty, Translation.MobilPhone));
            list.Add(new BusinessPartnerField("BOY_23_67", 999, string.Empty, SboTranslation.Fax));
            list.Add(new BusinessPartnerField("BOY_23_68", 999, string.Empty, SboTranslation.Email));
            list.Add(new BusinessPartnerField("BOY_23_69", 999, string.Empty, SboTranslation.WebSite));

            // Extra tab
            list.Add(new BusinessPartnerField("BOY_23_70", 999, string.Empty, SboTranslation.ShippingType));
            list.Add(new BusinessPartnerField("BOY_23_71", 999, string.Empty, SboTranslation.Project));

            // Sales data
            list.Add(new BusinessPartnerField("BOY_23_72", 999, string.Empty, SboTranslation.SalesEmployee));
            list.Add(new BusinessPartnerField("BOY_23_73", 999, string.Empty, SboTranslation.Language));

            // Contact person
            list.Add(new BusinessPartnerField("BOY_23_74", 999, string.Empty, SboTranslation.ContactPerson));
            list.Add(new BusinessPartnerField("BOY_23_75", 999, string.Empty, Translation.ContactPhone));
            list.Add(new BusinessPartnerField("BOY_23_85", 999, string.Empty, Translation.ContactPhone2));
            list.Add(new BusinessPartnerField("BOY_23_76", 999, string.Empty, Translation.ContactEMail));
            list.Add(new BusinessPartnerField("BOY_23_87", 999, string.Empty, Translation.ContactMobil));
            list.Add(new BusinessPartnerField("BOY_23_86", 999, string.Empty, Translation.ContactFax));
            list.Add(new BusinessPartnerField("BOY_23_88", 999, string.Empty, Translation.ContactTitle));
            list.Add(new BusinessPartnerField("BOY_23_89", 999, string.Empty, Translation.ContactPosition));

            // Billing address
            list.Add(new BusinessPartnerField("BOY_23_16", 999, string.Empty, SboTranslation.Address));
            list.Add(new BusinessPartnerField("BOY_23_77", 999, string.Empty, Translation.StreetPOBox));
            list.Add(new BusinessPartnerField("BOY_23_18", 999, string.Empty, SboTranslation.City));
            list.Add(new BusinessPartnerField("BOY_23_17", 999, string.Empty, SboTranslation.ZipCode));
            list.Add(new BusinessPartnerField("BOY_23_62", 999, string.Empty, SboTranslation.State));
            list.Add(new BusinessPartnerField("BOY_23_12", 999, string.Empty, SboTranslation.Country));

            // Payment Terms
            list.Add(new BusinessPartnerField("BOY_23_13", 999, string.Empty, SboTranslation.PaymentTerms));
            list.Add(new BusinessPartnerField("BOY_23_78", 999, string.Empty, SboTranslation.PriceList));
            list.Add(new BusinessPartnerField("BOY_23_79", 999, string.Empty, SboTranslation.TotalDiscount));
            list.Add(new BusinessPartnerField("BOY_23_80", 999, string.Empty, SboTranslation.CreditLimit));

            // Add all relevant udfs
            list.AddRange(UdfHelper.GetUdfsFromTable("OCRD")
                .Where(udf => udf.UdfType != UdfType.Link
                && udf.UdfType != UdfType.Unknown
                && udf.UdfType != UdfType.Image)
                .Select(udf => new BusinessPartnerField(string.Empty, 999, udf.Alias, udf.Description)));

            // Apply saved positions
            foreach (var dbField in GetBpFieldsFromDatabase())
            {
                // Matches a stored row to an entry by ItemUid or by Udf, skipping empty values.
                // For example, a stored UDF row with ItemUid "" and Udf "U_X" at position 3 sets
                // position 3 only on the U_X entry. Without the empty check, "" == "" would also
                // match every other UDF entry.
                bool Equal(BusinessPartnerField bpField) => (!string.IsNullOrEmpty(dbField.ItemUid) && dbField.ItemUid == bpField.ItemUid) || (!string.IsNullOrEmpty(dbField.Udf) && dbField.Udf == bpField.Udf);
                // Every matching entry takes the stored position. If several stored rows match the
                // same entry, the last one read wins. Stored rows that match nothing, such as an
                // excluded UDF type, are ignored.
                foreach (var element in list.Where(Equal))
                {
                    element.Position = dbField.Position;
                }
            }

            // The list is returned unsorted. The customization form orders included entries by
            // Position and puts the 999 entries after them, sorted by Name.
            return list;
        }

        /// <summary>
        /// Retrieves the BP fields from the database
        /// </summary>
        /// <returns>A list containing all the fields</returns>
        private static IEnumerable<BusinessPartnerField> GetBpFieldsFromDatabase() => DataLayer.ObjectGenerator<BusinessPartnerField>.GetRecords();

        /// <summary>
        /// Creates the default data for a BP
        /// </summary>
        public static void CreateDefaultData()
        {
            // Add the default fields only if the selection is empty. (avoid multicompany duplication)
            var query = string.Format("SELECT COUNT(*) FROM [@{0}]", "BOY_23_QCCBF");
            // Rows are inserted only when the table is empty, so calling this on a populated table
            // changes nothing.
            if (DataLayer.GetValueAsInteger(query) == 0)
            {
                // Positions 1 to 9 set the default order. Any value other than 999 marks a field
                // as included, so these start at 1 while the customization form saves positions
                // from 0.
                AddBpField(new BusinessPartnerField("BOY_23_11", 1, string.Empty, SboTranslation.Group));
                AddBpField(new BusinessPartnerField("BOY_23_16", 2, string.Empty, SboTranslation.Address));
                AddBpField(new BusinessPartnerField("BOY_23_17", 3, string.Empty, SboTranslation.ZipCode));
                AddBpField(new BusinessPartnerField("BOY_23_18", 4, string.Empty, SboTranslation.City));
                AddBpField(new BusinessPartnerField("BOY_23_62", 5, string.Empty, SboTranslation.State));
                AddBpField(new BusinessPartnerField("BOY_23_12", 6, string.Empty, SboTranslation.Country));
                AddBpField(new BusinessPartnerField("BOY_23_34", 7, string.Empty, SboTranslation.Phone));
                AddBpField(new BusinessPartnerField("BOY_23_13", 8, string.Empty, SboTranslation.PaymentTerms));
                AddBpField(new BusinessPartnerField("BOY_23_19", 9, string.Empty, SboTranslation.FederalTaxId));
            }

            GC.Collect();
        }
    }
}
