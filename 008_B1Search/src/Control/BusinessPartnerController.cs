/*
 * Looks up business partner data with single-value parameterized queries through DataLayer. Each
 * GetCardCodeFrom method selects the partner code column of one table by that table's key column
 * and returns DataLayer.GetValueAsString's result unchanged. The customer and supplier checks
 * share one private query on OCRD, which maps the CardType letter to a BoCardTypes value.
 */
using System;
using SBO.DataAccess;
using SAPbobsCOM;

namespace B1Search.Control
{
    public static class BusinessPartnerController
    {
        /// <summary>
        /// Determines whether the specified card code corresponds to a customer
        /// </summary>
        public static bool IsCustomer(string cardCode)
        {
            // Exceptions from the type lookup propagate, so an unknown card type throws here
            // instead of returning false.
            return GetBpTypeFromBpCode(cardCode) == BoCardTypes.cCustomer;
        }

        /// <summary>
        /// True only for type S. A lead (L) is neither customer nor supplier, so both checks return
        /// false for it.
        /// </summary>
        public static bool IsSupplier(string cardCode)
        {
            return GetBpTypeFromBpCode(cardCode) == BoCardTypes.cSupplier;
        }

        /// <summary>
        /// Determines the Business Partner type from a specific card code
        /// </summary>
        /// <param name="cardCode">The card code</param>
        /// <returns>The Business Partner type</returns>
        private static BoCardTypes GetBpTypeFromBpCode(string cardCode)
        {
            // The card code is bound as a parameter, not concatenated into the SQL text.
            var cmd = new DataLayerCommand("SELECT CardType FROM OCRD WHERE CardCode = @CardCode");
            cmd.AddParameter("@CardCode", cardCode);
            var type = DataLayer.GetValueAsString(cmd);
            // Maps the single-letter CardType: C is customer, S is supplier and L is lead. Any
            // other value, including an empty or null result, reaches the default and throws with
            // the code in the message.
            switch (type)
            {
                case "C":
                    return BoCardTypes.cCustomer;

                case "S":
                    return BoCardTypes.cSupplier;

                case "L":
                    return BoCardTypes.cLid;

                default:
                    throw new ApplicationException("Unknown card type for card code: " + cardCode);
            }
        }

        /// <summary>
        /// Activities are keyed by ClgCode instead of DocEntry; the key string is passed as is and
        /// the raw query result is returned.
        /// </summary>
        public static string GetCardCodeFromActivity(string objectKey)
        {
            var cmd = new DataLayerCommand("SELECT CardCode FROM OCLG WHERE ClgCode = @Key");
            cmd.AddParameter("@Key", objectKey);
            return DataLayer.GetValueAsString(cmd);
        }

        /// <summary>
        /// The down payment and payment lookups below all select CardCode by DocEntry and differ
        /// only in the table.
        /// </summary>
        public static string GetCardCodeFromPurchaseDownPayment(string objectKey)
        {
            var cmd = new DataLayerCommand("SELECT CardCode FROM ODPO WHERE DocEntry = @Key");
            cmd.AddParameter("@Key", objectKey);
            return DataLayer.GetValueAsString(cmd);
        }

        public static string GetCardCodeFromSalesDownPayment(string objectKey)
        {
            var cmd = new DataLayerCommand("SELECT CardCode FROM ODPI WHERE DocEntry = @Key");
            cmd.AddParameter("@Key", objectKey);
            return DataLayer.GetValueAsString(cmd);
        }

        public static string GetCardCodeFromIncomingPayment(string objectKey)
        {
            var cmd = new DataLayerCommand("SELECT CardCode FROM ORCT WHERE DocEntry = @Key");
            cmd.AddParameter("@Key", objectKey);
            return DataLayer.GetValueAsString(cmd);
        }

        public static string GetCardCodeFromOutgoingPayment(string objectKey)
        {
            var cmd = new DataLayerCommand("SELECT CardCode FROM OVPM WHERE DocEntry = @Key");
            cmd.AddParameter("@Key", objectKey);
            return DataLayer.GetValueAsString(cmd);
        }

        public static string GetCardCodeFromSalesOpportunity(string objectKey)
        {
            // Opportunities are keyed by OpprId.
            var cmd = new DataLayerCommand("SELECT CardCode FROM OOPR WHERE OpprId = @Key");
            cmd.AddParameter("@Key", objectKey);
            return DataLayer.GetValueAsString(cmd);
        }

        /// <summary>
        /// Service calls store the partner code in the customer column and are keyed by callID,
        /// unlike the CardCode and DocEntry pairs above.
        /// </summary>
        public static string GetCardCodeFromServiceCall(string objectKey)
        {
            var cmd = new DataLayerCommand("SELECT customer FROM OSCL WHERE callID = @Key");
            cmd.AddParameter("@Key", objectKey);
            return DataLayer.GetValueAsString(cmd);
        }
    }
}
