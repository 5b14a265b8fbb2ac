/*
 * Keeps a lazily loaded, process-wide dictionary of the rows of the OVTG table, keyed by each
 * row's Code column. GetAllVat and GetVat first call CheckCachedVat, which loads only while the
 * dictionary is still null. Refresh reloads unconditionally by building a new dictionary.
 * GetAllVat returns the cached dictionary itself rather than a copy, so every caller shares and
 * can change the same instance.
 */
using System.Collections.Generic;
using SBO.Businesslogic.VatHelper.Model;
using SBO.DI;

namespace SBO.Businesslogic.VatHelper.Control
{
    /// <summary>
    /// Class used to cache Vat parameters.
    /// </summary>
    public static class VatController
    {
        #region Fields

        /// <summary>
        /// Null means nothing has been loaded yet; each load assigns a fresh dictionary before
        /// filling it.
        /// </summary>
        private static Dictionary<string, VatLine> _cachedVat;

        #endregion Fields

        #region Methods

        /// <summary>
        /// Refreshes the vat cache.
        /// </summary>
        public static void Refresh()
        {
            // Reloads even when a cache already exists, so rows changed in the database since the
            // last load become visible.
            GetFromDatabase();
        }

        /// <summary>
        /// Gets all vat.
        /// </summary>
        public static Dictionary<string, VatLine> GetAllVat()
        {
            CheckCachedVat();

            return _cachedVat;
        }

        /// <summary>
        /// Gets a vat.
        /// </summary>
        /// <param name="vatCode">The vat code.</param>
        public static VatLine GetVat(string vatCode)
        {
            CheckCachedVat();

            // The indexer throws KeyNotFoundException for a code that is not cached and
            // ArgumentNullException for a null code, rather than returning null.
            return _cachedVat[vatCode];
        }

        /// <summary>
        /// Checks if cached vat.
        /// </summary>
        private static void CheckCachedVat()
        {
            // Only the null check decides whether to load, so an empty OVTG table still counts as
            // loaded and is not queried again.
            if (_cachedVat == null)
            {
                GetFromDatabase();
            }
        }

        /// <summary>
        /// Gets from database.
        /// </summary>
        private static void GetFromDatabase()
        {
            // The field is replaced before any row is read, so if a later read throws, the field
            // keeps the rows added so far and CheckCachedVat will not retry the load.
            _cachedVat = new Dictionary<string, VatLine>();

            // Selects every column of every row; the loop below steps through them using EoF and
            // MoveNext.
            B1Recordset result = new B1Recordset("SELECT * FROM OVTG");

            while (!result.EoF)
            {
                // Code becomes the dictionary key, while every other column is read by name and
                // passed as read to the VatLine constructor.
                string code = result.GetValueAsString("Code");
                string name = result.GetValueAsString("Name");
                double rate = result.GetValueAsDouble("Rate");
                System.DateTime effecDate = result.GetValueAsDateTimeEx("EffecDate");
                string category = result.GetValueAsString("Category");
                string account = result.GetValueAsString("Account");
                string locked = result.GetValueAsString("Locked");
                string dataSource = result.GetValueAsString("DataSource");
                int userSign = result.GetValueAsInteger("UserSign");
                string isEC = result.GetValueAsString("IsEC");
                string indicator = result.GetValueAsString("Indicator");
                string acqstnRvrs = result.GetValueAsString("AcqstnRvrs");
                double nonDedct = result.GetValueAsDouble("NonDedct");
                string acqsTax = result.GetValueAsString("AcqsTax");
                string goddsShip = result.GetValueAsString("GoddsShip");
                string nonDedAcc = result.GetValueAsString("NonDedAcc");
                string deferrAcc = result.GetValueAsString("DeferrAcc");
                double equVatPr = result.GetValueAsDouble("EquVatPr");
                string reportCode = result.GetValueAsString("ReportCode");
                string fixdAssts = result.GetValueAsString("FixdAssts");
                string calcMethod = result.GetValueAsString("CalcMethod");
                string taxType = result.GetValueAsString("TaxType");
                double fixedAmnt = result.GetValueAsDouble("FixedAmnt");
                string extCode = result.GetValueAsString("ExtCode");
                string correction = result.GetValueAsString("Correction");
                string vatCrctn = result.GetValueAsString("VatCrctn");
                string retVatCode = result.GetValueAsString("RetVatCode");
                int repType = result.GetValueAsInteger("RepType");
                int logInstanc = result.GetValueAsInteger("LogInstanc");
                System.DateTime updateDate = result.GetValueAsDateTimeEx("UpdateDate");
                string taxCtgr = result.GetValueAsString("TaxCtgr");
                string servSupply = result.GetValueAsString("ServSupply");
                string equAccount = result.GetValueAsString("EquAccount");
                string isIGIC = result.GetValueAsString("IsIGIC");
                int userSign2 = result.GetValueAsInteger("UserSign2");
                string inactive = result.GetValueAsString("Inactive");
                string taxCtgrBL = result.GetValueAsString("TaxCtgrBL");

                // Dictionary.Add throws ArgumentException when two rows share the same Code, which
                // ends the load with only the entries read before that row.
                _cachedVat.Add(code, new VatLine(code, name, rate, effecDate, category, account, locked, dataSource, userSign, isEC, indicator, acqstnRvrs, nonDedct, acqsTax, goddsShip, nonDedAcc, deferrAcc, equVatPr, reportCode, fixdAssts, calcMethod, taxType, fixedAmnt, extCode, correction, vatCrctn, retVatCode, repType, logInstanc, updateDate, taxCtgr, servSupply, equAccount, isIGIC, userSign2, inactive, taxCtgrBL));

                // The loop condition depends only on EoF, so this advance is what lets the loop
                // end.
                result.MoveNext();
            }

            // Forces a full garbage collection after each load, which blocks the calling thread
            // until the collection finishes.
            System.GC.Collect();
        }

        #endregion Methods
    }
}
