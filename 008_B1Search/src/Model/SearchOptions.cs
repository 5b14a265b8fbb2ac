/*
 * Holds the search areas chosen for one search, each as a Boolean flag, together with filters for
 * closed data, own data, a date range and a list of custom search codes. The constructor refuses a
 * null date range. GetDefaultSearchOptions builds the standard selection, and
 * GetNumberOfActiveSearchOptions counts how many of the predefined areas are switched on.
 */
using System;
using System.Collections.Generic;

namespace B1Search.Model
{
    public class SearchOptions
    {
        #region Constructor

        public SearchOptions(
            Boolean activities,
            Boolean serviceCalls,
            Boolean serviceContract,
            Boolean customerEquipmentCard,
            Boolean salesOpportunities,
            Boolean outgoingPayments,
            Boolean apDocuments,
            Boolean arDocuments,
            Boolean apDocumentLines,
            Boolean arDocumentLines,
            Boolean production,
            Boolean incomingPayments,
            Boolean employees,
            Boolean items,
            Boolean businessPartners,
            Boolean alsoClosedData,
            Boolean onlyMyData,
            DateRange dateRange,
            List<string> customSearchCodes)
        {
            // Only the date range is checked for null. A null customSearchCodes list is accepted
            // and stored as given.
            if (dateRange == null)
                throw new ArgumentNullException("dateRange");

            this.Activities = activities;
            this.ServiceCalls = serviceCalls;
            this.ServiceContract = serviceContract;
            this.CustomerEquipmentCard = customerEquipmentCard;
            this.SalesOpportunities = salesOpportunities;
            this.OutgoingPayments = outgoingPayments;
            this.ApDocuments = apDocuments;
            this.ArDocuments = arDocuments;
            this.ApDocumentLines = apDocumentLines;
            this.ArDocumentLines = arDocumentLines;
            this.Production = production;
            this.IncomingPayments = incomingPayments;
            this.Employees = employees;
            this.Items = items;
            this.BusinessPartners = businessPartners;
            this.DateRange = dateRange;
            this.AlsoClosedData = alsoClosedData;
            this.OnlyMyData = onlyMyData;
            // Stores the caller's list reference, so later changes the caller makes to that list
            // show up in CustomSearches.
            this.CustomSearches = customSearchCodes;
        }

        #endregion

        #region Properties

        public Boolean Activities { get; internal set; }
        public Boolean ServiceCalls { get; internal set; }

        public Boolean ServiceContract { get; internal set; }

        /// <summary>
        /// Unlike the other area flags, this one has a public setter.
        /// </summary>
        public Boolean CustomerEquipmentCard { get; set; }
        public Boolean SalesOpportunities { get; internal set; }
        public Boolean OutgoingPayments { get; internal set; }
        public Boolean ApDocuments { get; internal set; }
        public Boolean ArDocuments { get; internal set; }
        public Boolean Production { get; internal set; }
        public Boolean IncomingPayments { get; internal set; }
        public Boolean Employees { get; internal set; }
        public Boolean Items { get; internal set; }
        public Boolean BusinessPartners { get; internal set; }
        internal DateRange DateRange { get; private set; }
        public Boolean AlsoClosedData { get; private set; }
        public Boolean OnlyMyData { get; private set; }
        public Boolean ArDocumentLines { get; internal set; }
        public Boolean ApDocumentLines { get; internal set; }
        public List<String> CustomSearches { get; private set; }

        #endregion

        #region Methods

        public static SearchOptions GetDefaultSearchOptions()
        {
            // The arguments are positional and follow the constructor order. Every area is on
            // except the AP and AR line searches (the ninth and tenth arguments), closed data and
            // own data are off, the date range is a new DateRange, and the custom search list is
            // empty.
            return new SearchOptions(true, true, true, true, true, true, true, true, false, false, true, true, true, true, true, false, false, new DateRange(), new List<string>());
        }

        /// <summary>
        /// Counts thirteen area flags. ApDocumentLines, ArDocumentLines and the custom searches are
        /// not counted. The default options give 13, because all thirteen counted flags are true
        /// there and the two line flags are false.
        /// </summary>
        public int GetNumberOfActiveSearchOptions()
        {
            int result = 0;

            if (this.Activities)
                result++;

            if (this.BusinessPartners)
                result++;

            if (this.Items)
                result++;

            if (this.SalesOpportunities)
                result++;

            if (this.IncomingPayments)
                result++;

            if (this.OutgoingPayments)
                result++;

            if (this.Production)
                result++;

            if (this.ServiceCalls)
                result++;

            if (this.ServiceContract)
                result++;

            if (this.CustomerEquipmentCard)
                result++;

            if (this.Employees)
                result++;

            if (this.ArDocuments)
                result++;

            if (this.ApDocuments)
                result++;

            return result;
        }

        #endregion
    }
}
