/*
 * Immutable record of one schedule's settings. Every property has a private setter and is set only
 * by the constructor, so a change needs a new instance.
 */
using System;

namespace B1Print.Model
{
    public class CompanySchedule
    {
        public string Name { get; private set; }
        public string MassDelivery { get; private set; }
        public string ReportConfiguration { get; private set; }
        public ReportEvent ReportEvent { get; private set; }
        public string ConfigurationId { get; private set; }
        public bool Active { get; private set; }
        public bool IncludeDocumentsAlreadyHandled { get; private set; }
        public bool IncludeDocumentsAlreadyPrinted { get; private set; }
        public bool OpenOnly { get; private set; }
        /// <summary>
        /// Posting date, internal number and business partner limits each come as a From and To
        /// pair. The constructor stores them as given, without checking that From is not after To.
        /// </summary>
        public DateTime PostingdateFrom { get; private set; }
        public DateTime PostingdateTo { get; private set; }
        public int InternalNumberFrom { get; private set; }
        public int InternalNumberTo { get; private set; }
        public string BpFrom { get; private set; }
        public string BpTo { get; private set; }
        /// <summary>
        /// BpGroup is the only nullable number here, so a schedule can carry no group at all.
        /// </summary>
        public int? BpGroup { get; private set; }
        public string BpProperties { get; private set; }
        public bool BpPropertiesIgnore { get; private set; }
        public string BpPropertiesAndOr { get; private set; }
        public bool BpIncludeBpsWithZeroBalance { get; private set; }

        /// <summary>
        /// All twenty arguments are positional, and several neighbours share a type, such as the
        /// four bools from active to openOnly, or bpFrom and bpTo. Swapped arguments therefore
        /// compile without error, and named arguments at call sites avoid this.
        /// </summary>
        public CompanySchedule(string name, string massDelivery, string reportConfiguration, ReportEvent reportEvent, string configurationId, bool active, bool includeDocumentsAlreadyHandled, bool includeDocumentsAlreadyPrinted, bool openOnly, DateTime postingdateFrom, DateTime postingdateTo, int internalNumberFrom, int internalNumberTo, string bpFrom, string bpTo, int? bpGroup, string bpProperties, bool bpPropertiesIgnore, string bpPropertiesAndOr, bool bpIncludeBpsWithZeroBalance)
        {
            Name = name;
            MassDelivery = massDelivery;
            ReportConfiguration = reportConfiguration;
            ReportEvent = reportEvent;
            ConfigurationId = configurationId;
            Active = active;
            IncludeDocumentsAlreadyHandled = includeDocumentsAlreadyHandled;
            IncludeDocumentsAlreadyPrinted = includeDocumentsAlreadyPrinted;
            OpenOnly = openOnly;
            PostingdateFrom = postingdateFrom;
            PostingdateTo = postingdateTo;
            InternalNumberFrom = internalNumberFrom;
            InternalNumberTo = internalNumberTo;
            BpFrom = bpFrom;
            BpTo = bpTo;
            BpGroup = bpGroup;
            BpProperties = bpProperties;
            BpPropertiesIgnore = bpPropertiesIgnore;
            BpPropertiesAndOr = bpPropertiesAndOr;
            BpIncludeBpsWithZeroBalance = bpIncludeBpsWithZeroBalance;
        }
    }
}
