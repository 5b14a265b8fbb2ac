/*
 * Defines one record of a base configuration. The class attribute pairs it with the table
 * "@BOY_85_BASECONFIG", and each property attribute pairs it with a column: the shared folder,
 * startup wizard and draft printing flags, delivery log and bank integration flags, three default
 * report events and the account balance sorting method.
 */
namespace B1Print.Model
{
    using SBO;
    using SBO.Businesslogic;

    [B1Table("@BOY_85_BASECONFIG")]
    public class BaseConfiguration : IB1Object
    {
        public BaseConfiguration()
        {
        }

        /// <summary>
        /// Every argument is copied to its property. Outside the class, AllowDraftPrinting,
        /// UseDeliveryLog and UseBankInIntegration can only be given through this constructor,
        /// because their setters are private.
        /// </summary>
        public BaseConfiguration(
            string code
            , string name
            , string sharedFolder
            , ReportEvent defaultAccountBalanceAction
            , ReportEvent defaultMassDeliveryAction
            , ReportEvent defaultDunningWizardAction
            , bool showStartupWizard
            , bool allowDraftPrinting
            , bool useDeliveryLog
            , bool useBankInIntegration
            , AccountBalanceSortingMethod accountBalanceSortingMethod)
        {
            this.Code = code;
            this.Name = name;
            this.SharedFolder = sharedFolder;
            this.ShowStartupWizard = showStartupWizard;
            this.AllowDraftPrinting = allowDraftPrinting;
            this.UseDeliveryLog = useDeliveryLog;
            this.UseBankInIntegration = useBankInIntegration;
            this.AccountBalanceSortingMethod = accountBalanceSortingMethod;
            this.DefaultAccountBalanceAction = defaultAccountBalanceAction;
            this.DefaultMassDeliveryAction = defaultMassDeliveryAction;
            // The dunning wizard argument is stored in DefaultDunningWizardyAction. That property
            // is bound to column U_BOY_DUNNING.
            this.DefaultDunningWizardyAction = defaultDunningWizardAction;
        }

        [B1Field("Code")]
        public string Code { get; set; }

        [B1Field("Name")]
        public string Name { get; set; }

        [B1Field("U_BOY_SHAREDIR")]
        public string SharedFolder { get; set; }

        [B1Field("U_BOY_SHOWSWIZARD")]
        public bool ShowStartupWizard { get; set; }

        /// <summary>
        /// The private setter makes this flag read-only to other classes once the object is built.
        /// </summary>
        [B1Field("U_BOY_ADRFTPRINT")]
        public bool AllowDraftPrinting { get; private set; }

        [B1Field("U_BOY_USE_DEL_LOG")]
        public bool UseDeliveryLog { get; private set; }

        [B1Field("U_BOY_DEFABA")]
        public ReportEvent DefaultAccountBalanceAction { get; set; }

        [B1Field("U_BOY_DEFMD")]
        public ReportEvent DefaultMassDeliveryAction { get; set; }

        [B1Field("U_BOY_DUNNING")]
        public ReportEvent DefaultDunningWizardyAction { get; set; }

        [B1Field("U_BOY_UBII")]
        public bool UseBankInIntegration { get; private set; }

        [B1Field("U_BOY_DABSM")]
        public AccountBalanceSortingMethod AccountBalanceSortingMethod { get; set; }
    }
}
