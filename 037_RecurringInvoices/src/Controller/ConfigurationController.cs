using System;
using RecurringInvoices.Model;
using SBO.DataAccess;
using SBO.DI;
using SBO.UI;

namespace RecurringInvoices.Controller
{
    /// <summary>
    /// This class holds a config object cached at class loading
    /// Access using the GetConfiguration method
    /// </summary>
    public static class ConfigurationController
    {
        const string SetupCode = "SETUP";
        static Configuration _cachedConfiguration;

        public static void UpdateConfiguration(Configuration configuration)
        {
            // The single settings row has Code SETUP; each flag is stored as Y or N.
            B1UserTable ut = new B1UserTable("BOY_ABON_CONFIG");
            //update setup record - we assume that the record is present
            //the assumption holds true because a record is created when addon is loaded for the first time
            if (ut.GetByKey(SetupCode))
            {
                ut["U_BOY_AID"].ValueAsString = configuration.AlternativeInvoiceDate ? "Y" : "N";
                ut["U_BOY_ODP"].ValueAsString = configuration.OpenDocumentPrint ? "Y" : "N";
                ut["U_BOY_SAD"].ValueAsString = configuration.SaveAsDraft ? "Y" : "N";
                ut["U_BOY_UPDLD"].ValueAsString = configuration.UpdateLineDescription ? "Y" : "N";
                ut["U_BOY_UPDPAC"].ValueAsString = configuration.UpdatePriceAndCurrency ? "Y" : "N";
                ut["U_BOY_UPDSE"].ValueAsString = configuration.UpdateSalesEmployee ? "Y" : "N";
                ut["U_BOY_UPDVG"].ValueAsString = configuration.UpdateVatGroup ? "Y" : "N";
                // An update failure only shows a message; Refresh still runs, so the cache reloads
                // whatever the database holds.
                if (!ut.Update())
                {
                    Notification.MessageBox("Could not update recurring invoice configuration (" + GetLastError.ErrorNumberAndDescription + ")");
                }
                Refresh();
            }
            else
            {
                Notification.MessageBox("Could not find configuration record of recurring invoice. Please restart the add-on");
            }
        }

        private static void Refresh()
        {
            _cachedConfiguration = GetFromDatabase();
        }

        /// <summary>
        /// 
        /// This method is abstracted so that the design of the program module can exchange how the configurations are
        /// read from the SAP Business One database.
        /// MODIFY IF DB SCHEME CHANGES
        /// </summary>
        /// <returns></returns>
        public static Configuration GetConfiguration()
        {
            // Loaded once on first use and then only reloaded by UpdateConfiguration; changes made
            // elsewhere are not seen until then.
            if (_cachedConfiguration == null)
            {
                _cachedConfiguration = GetFromDatabase();
            }

            return _cachedConfiguration;
        }

        /// <summary>
        /// Gets the number of recurring invoices
        /// </summary>
        /// <returns>Number of invoice templates</returns>
        public static int RecurringInvoiceCount()
        {
            try
            {
                // Any query failure counts as zero templates rather than throwing.
                var invCount = string.Format("SELECT Count(*) FROM [@{0}]", "BOY_ABON");
                return DataLayer.GetValueAsInteger(invCount);
            }
            catch
            {
                return 0;
            }
        }

        private static Configuration GetFromDatabase()
        {
            B1UserTable ut = new B1UserTable("BOY_ABON_CONFIG");
            // On a first run the SETUP row is created with defaults and read again; if it still
            // cannot be found an exception is thrown.
            if (!ut.GetByKey(SetupCode))
            {
                CreateDefaultConfiguration(ut);
                if (!ut.GetByKey(SetupCode))
                {
                    throw new Exception("Error reading recurring invoice. Make sure a record with Code='Setup is present'");
                }
            }

            bool openDocumentPrint = ut["U_BOY_ODP"].ValueAsBool;
            bool alternativeInvoiceDate = ut["U_BOY_AID"].ValueAsBool;
            bool saveAsDraft = ut["U_BOY_SAD"].ValueAsBool;
            bool updateLineDescription = ut["U_BOY_UPDLD"].ValueAsBool;
            bool updatePriceAndCurrency = ut["U_BOY_UPDPAC"].ValueAsBool;
            bool updateSalesEmployee = ut["U_BOY_UPDSE"].ValueAsBool;
            bool updateVatGroup = ut["U_BOY_UPDVG"].ValueAsBool;
            GC.Collect();
            return new Configuration(alternativeInvoiceDate, openDocumentPrint, saveAsDraft, updateLineDescription, updatePriceAndCurrency, updateSalesEmployee, updateVatGroup);
        }

        private static void CreateDefaultConfiguration(B1UserTable ut)
        {
            // Only Code and Name are set, so each flag keeps the table's default value; the result
            // of Add is not checked, which is why GetByKey is retried.
            ut.Code = SetupCode;
            ut.Name = SetupCode;
            ut.Add();
            GC.Collect();
        }
    }
}
