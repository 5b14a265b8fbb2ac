/*
 * Reads document numbers and partner codes for given object keys. Most lookups run a parameterized
 * single-value query through DataLayer. The two overloads with an out flag instead build a quoted
 * SQL literal with EscapeSqlValue, read DocNum and Posted from a record and then close it. The SDK
 * region goes through Connection.SboCompany business objects: it converts the string type and key
 * to integers and returns an empty string when the key is not found.
 */
using System;
using SAPbobsCOM;
using SBO.DataAccess;
using SBO.DI;
using Convert = System.Convert;
using Translation = B1Search.LRF.Translation;

namespace B1Search.Control
{
    public static class DocumentController
    {
        #region GetDocNum from object

        public static string GetDocNumFromPurchaseDownPayment(string objectKey)
        {
            var cmd = new DataLayerCommand("SELECT DocNum FROM ODPO WHERE DocEntry = @Key");
            cmd.AddParameter("@Key", objectKey);
            return DataLayer.GetValueAsString(cmd);
        }

        /// <summary>
        /// Overload of the string version that also reports the Posted flag. The record is closed
        /// in finally, so it is released even if reading a field throws.
        /// </summary>
        public static int GetDocNumFromPurchaseDownPayment(string objectKey, out bool posted)
        {
            var query = "SELECT DocNum, Posted FROM ODPO WHERE DocEntry = '" + EscapeSqlValue(objectKey) + "'";
            var record = DataLayer.GetRecord(query);

            try
            {
                // Posted counts as true only for exactly Y; any other value, such as N or empty,
                // yields false.
                posted = (record.GetValueAsString("Posted") == "Y");
                return record.GetValueAsInteger("DocNum");
            }
            finally
            {
                record.Close();
            }
        }

        /// <summary>
        /// Same pattern as the purchase overload, applied to ODPI.
        /// </summary>
        public static int GetDocNumFromSalesDownPayment(string objectKey, out bool posted)
        {
            var query = "SELECT DocNum, Posted FROM ODPI WHERE DocEntry = '" + EscapeSqlValue(objectKey) + "'";
            var record = DataLayer.GetRecord(query);

            try
            {
                posted = (record.GetValueAsString("Posted") == "Y");
                return record.GetValueAsInteger("DocNum");
            }
            finally
            {
                record.Close();
            }
        }

        public static string GetDocNumFromSalesDownPayment(string objectKey)
        {
            var cmd = new DataLayerCommand("SELECT DocNum FROM ODPI WHERE DocEntry = @Key");
            cmd.AddParameter("@Key", objectKey);
            return DataLayer.GetValueAsString(cmd);
        }

        public static string GetDocNumFromIncomingPayment(string objectKey)
        {
            var cmd = new DataLayerCommand("SELECT DocNum FROM ORCT WHERE DocEntry = @Key");
            cmd.AddParameter("@Key", objectKey);
            return DataLayer.GetValueAsString(cmd);
        }

        public static string GetDocNumFromOutgoingPayment(string objectKey)
        {
            var cmd = new DataLayerCommand("SELECT DocNum FROM OVPM WHERE DocEntry = @Key");
            cmd.AddParameter("@Key", objectKey);
            return DataLayer.GetValueAsString(cmd);
        }

        public static string GetDocNumFromProduction(string objectKey)
        {
            var cmd = new DataLayerCommand("SELECT DocNum FROM OWOR WHERE DocEntry = @Key");
            cmd.AddParameter("@Key", objectKey);
            return DataLayer.GetValueAsString(cmd);
        }

        /// <summary>
        /// Doubles each single quote so the value stays inside one quoted SQL literal; for example,
        /// 12'3 becomes 12''3. Null is treated as an empty string.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return (value ?? string.Empty).Replace("'", "''");
        }
        #endregion

        #region Get by SDK object

        /// <summary>
        /// objectType must be a numeric object type whose business object is a Documents.
        /// Convert.ToInt32 throws FormatException when the type or key text is not numeric.
        /// </summary>
        public static string GetCardCodeFromDocument(string objectType, string objectKey)
        {
            var document = (Documents)Connection.SboCompany.GetBusinessObject((BoObjectTypes)Convert.ToInt32(objectType));
            // A key with no matching document returns an empty string instead of throwing.
            if (!document.GetByKey(Convert.ToInt32(objectKey)))
            {
                return string.Empty;
            }

            var cardCode = document.CardCode;

            GC.Collect();

            return cardCode;
        }

        public static string GetDocNumFromDocument(string objectType, string objectKey)
        {
            var document = (Documents)Connection.SboCompany.GetBusinessObject((BoObjectTypes)Convert.ToInt32(objectType));
            if (!document.GetByKey(Convert.ToInt32(objectKey)))
            {
                return string.Empty;
            }

            // DocNum is returned as text, which matches the string-returning query methods above.
            var docNum = document.DocNum.ToString();

            GC.Collect();

            return docNum;
        }

        #endregion
    }
}
