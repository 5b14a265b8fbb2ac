namespace Toolbox.Model {
    /// <summary>
    /// Model for holding information about paymentmeans in and out
    /// </summary>
    public class ConfigBanking {

        /// <summary>
        /// Defines an instance of the config model banking
        /// </summary>
        /// <param name="usePaymentMeansInConfig">Use default payment means
        /// in bank in configuration</param>
        /// <param name="usePaymentMeansOutConfig">Use default payment means
        /// out bank in configuration</param>
        /// <param name="paymentMeansInDefaultTab">Default payment means
        /// in bank</param>
        /// <param name="paymentMeansOutDefaultTab">Default payment means
        /// out bank</param>
        /// <param name="paymentMeansInDefaultAccount">Default in perosnal
        /// account</param>
        /// <param name="paymentMeansOutDefaultAccount">Default out perosnal
        /// account</param>
        /// <param name="useStartInName">Deafult true/false in default use the
        /// start in card name field</param>
        /// <param name="useAutomaticTransferSumIn">Payment means in deposit 
        /// always total sum</param>
        /// <param name="useAutomaticTransferSumOut">Payment means out deposit
        /// always total sum</param>
        public ConfigBanking(bool usePaymentMeansInConfig, bool usePaymentMeansOutConfig, string paymentMeansInDefaultTab, string paymentMeansOutDefaultTab, string paymentMeansInDefaultAccount, string paymentMeansOutDefaultAccount, bool useStartInName, bool useAutomaticTransferSumIn, bool useAutomaticTransferSumOut) {
            // All values are set only here; the private setters make the object read-only after it
            // is built.
            this.UsePaymentMeansInConfig = usePaymentMeansInConfig;
            this.UsePaymentMeansOutConfig = usePaymentMeansOutConfig;
            this.PaymentMeansInDefaultTab = paymentMeansInDefaultTab;
            this.PaymentMeansOutDefaultTab = paymentMeansOutDefaultTab;
            this.PaymentMeansInDefaultAccount = paymentMeansInDefaultAccount;
            this.PaymentMeansOutDefaultAccount = paymentMeansOutDefaultAccount;
            this.UseStartInName = useStartInName;
            this.UseAutomaticTransferSumIn = useAutomaticTransferSumIn;
            this.UseAutomaticTransferSumOut = useAutomaticTransferSumOut;
        }

        /// <summary>
        /// Use default payment means
        /// </summary>
        public bool UsePaymentMeansInConfig { get; private set; }

        /// <summary>
        /// Use default payment means
        /// </summary>
        public bool UsePaymentMeansOutConfig { get; private set; }

        /// <summary>
        /// Default payment means in bank
        /// </summary>
        public string PaymentMeansInDefaultTab { get; private set; }

        /// <summary>
        /// Default payment means out bank
        /// </summary>
        public string PaymentMeansOutDefaultTab { get; private set; }

        /// <summary>
        /// Default personal accoutn in
        /// </summary>
        public string PaymentMeansInDefaultAccount { get; private set; }

        /// <summary>
        /// Default personal accoutn out
        /// </summary>
        public string PaymentMeansOutDefaultAccount { get; private set; }

        /// <summary>
        /// Default in the document use the starting in card name field
        /// </summary>
        public bool UseStartInName { get; private set; }

        /// <summary>
        /// Payment means in deposit always total sum
        /// </summary>
        public bool UseAutomaticTransferSumIn { get; private set; }

        /// <summary>
        /// Payment means out deposit always total sum
        /// </summary>
        public bool UseAutomaticTransferSumOut { get; private set; }
    }
}
