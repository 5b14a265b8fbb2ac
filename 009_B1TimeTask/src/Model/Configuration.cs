/*
 * Holds one row of the @BOY_38_CONFIG user table as a settings object. The class-level B1Table
 * attribute names the table, and each property's B1Field attribute names the column it maps to.
 * Values arrive either through the full constructor, which copies every argument to the property
 * of the same name, or through the empty constructor, which leaves them at type defaults. All
 * setters are private except those of Managers and OwnerCanSeeAllRegistrationsForTask, so only
 * these two can be changed once an instance exists.
 */
#region

using SBO;
using SBO.DataAccess;

#endregion

namespace B1TimeTask.Model
{
    [B1Table("@BOY_38_CONFIG")]
    public class Configuration : IB1Object
    {
        /// <summary>
        /// Arguments follow the property order below. Many neighbouring parameters are plain
        /// strings, such as the five profit centres, so swapping two of them still compiles but
        /// stores each value under the other's column.
        /// </summary>
        public Configuration(string code,
                             string name,
                             string defaultBillingTargetType,
                             bool defaultBillingCreateAsDraft,
                             bool automaticalApproval,
                             TransportRegistration defaultTransportUnitReg,
                             string defaultTransportUnitRegItem,
                             TransportTimeRegistration defaultTransportTimeReg,
                             string defaultTransportTimeRegItem,
                             BillingFormatType defaultBillingFormat,
                             string defaultConnectionType,
                             string defaultTaskStatusForHourlyRate,
                             string defaultTaskStatusFixedPrice,
                             string defaultTaskStatusNotBillable,
                             string defaultProfitCenter1,
                             string defaultProfitCenter2,
                             string defaultProfitCenter3,
                             string defaultProfitCenter4,
                             string defaultProfitCenter5,
                             string defaultProject,
                             string defaultTimeItem,
                             string defaultTaskType,
                             string managers,
                             bool ownerCanSeeAllRegistrationsForTask)
        {
            Code = code;
            Name = name;
            DefaultBillingTargetType = defaultBillingTargetType;
            DefaultBillingCreateAsDraft = defaultBillingCreateAsDraft;
            AutomaticalApproval = automaticalApproval;
            DefaultTransportUnitReg = defaultTransportUnitReg;
            DefaultTransportUnitRegItem = defaultTransportUnitRegItem;
            DefaultTransportTimeReg = defaultTransportTimeReg;
            DefaultTransportTimeRegItem = defaultTransportTimeRegItem;
            DefaultBillingFormat = defaultBillingFormat;
            DefaultConnectionType = defaultConnectionType;
            DefaultTaskStatusForHourlyRate = defaultTaskStatusForHourlyRate;
            DefaultTaskStatusFixedPrice = defaultTaskStatusFixedPrice;
            DefaultTaskStatusNotBillable = defaultTaskStatusNotBillable;
            DefaultProfitCenter1 = defaultProfitCenter1;
            DefaultProfitCenter2 = defaultProfitCenter2;
            DefaultProfitCenter3 = defaultProfitCenter3;
            DefaultProfitCenter4 = defaultProfitCenter4;
            DefaultProfitCenter5 = defaultProfitCenter5;
            DefaultProject = defaultProject;
            DefaultTimeItem = defaultTimeItem;
            DefaultTaskType = defaultTaskType;
            Managers = managers;
            OwnerCanSeeAllRegistrationsForTask = ownerCanSeeAllRegistrationsForTask;
        }

        /// <summary>
        /// Leaves the strings null, the flags false and the three enum-typed properties at their
        /// zero value.
        /// </summary>
        public Configuration() {}

        /// <summary>
        /// Code and Name are the standard key and name columns of a user table. Every other
        /// property maps to a user field with the U_ prefix.
        /// </summary>
        [B1Field("Code")]
        public string Code { get; private set; }

        [B1Field("Name")]
        public string Name { get; private set; }

        /// <summary>
        /// Kept as plain text, not an enum, so whatever the column holds is passed through as is.
        /// </summary>
        [B1Field("U_BOY_DEFBILTYPE")]
        public string DefaultBillingTargetType { get; private set; }

        [B1Field("U_BOY_DEFBILASD")]
        public bool DefaultBillingCreateAsDraft { get; private set; }

        [B1Field("U_BOY_AAPPROVE")]
        public bool AutomaticalApproval { get; private set; }

        /// <summary>
        /// Enum-typed, while its companion DefaultTransportUnitRegItem below is a plain string in
        /// U_BOY_TURI. The time registration pair further down follows the same pattern.
        /// </summary>
        [B1Field("U_BOY_TUR")]
        public TransportRegistration DefaultTransportUnitReg { get; private set; }

        [B1Field("U_BOY_TURI")]
        public string DefaultTransportUnitRegItem { get; private set; }

        [B1Field("U_BOY_TTR")]
        public TransportTimeRegistration DefaultTransportTimeReg { get; private set; }

        [B1Field("U_BOY_TTRI")]
        public string DefaultTransportTimeRegItem { get; private set; }

        [B1Field("U_BOY_BF")]
        public BillingFormatType DefaultBillingFormat { get; private set; }

        [B1Field("U_BOY_CT")]
        public string DefaultConnectionType { get; private set; }

        [B1Field("U_BOY_TSHR")]
        public string DefaultTaskStatusForHourlyRate { get; private set; }

        [B1Field("U_BOY_TSFP")]
        public string DefaultTaskStatusFixedPrice { get; private set; }

        [B1Field("U_BOY_TSNB")]
        public string DefaultTaskStatusNotBillable { get; private set; }

        /// <summary>
        /// The first profit centre maps to U_BOY_PC without a digit, while the others use U_BOY_PC2
        /// to U_BOY_PC5, so the column names do not follow the property numbering.
        /// </summary>
        [B1Field("U_BOY_PC")]
        public string DefaultProfitCenter1 { get; private set; }

        [B1Field("U_BOY_PC2")]
        public string DefaultProfitCenter2 { get; private set; }

        [B1Field("U_BOY_PC3")]
        public string DefaultProfitCenter3 { get; private set; }

        [B1Field("U_BOY_PC4")]
        public string DefaultProfitCenter4 { get; private set; }

        [B1Field("U_BOY_PC5")]
        public string DefaultProfitCenter5 { get; private set; }

        [B1Field("U_BOY_PROJ")]
        public string DefaultProject { get; private set; }

        [B1Field("U_BOY_TITEM")]
        public string DefaultTimeItem { get; private set; }

        [B1Field("U_BOY_TASKTYPE")]
        public string DefaultTaskType { get; private set; }

        /// <summary>
        /// Has a public setter, unlike the defaults above, so this value can be reassigned after
        /// construction. All managers are kept together as one string in U_BOY_TTAMINS.
        /// </summary>
        [B1Field("U_BOY_TTAMINS")]
        public string Managers { get; set; }

        /// <summary>
        /// Also publicly settable, and stored in U_BOY_OCSARFT.
        /// </summary>
        [B1Field("U_BOY_OCSARFT")]
        public bool OwnerCanSeeAllRegistrationsForTask { get; set; }
    }
}
