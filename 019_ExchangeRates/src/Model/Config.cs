/*
 * Maps one row of the user table @BOY_EXCHANGE_CONFIG onto properties, and each B1Field attribute
 * names the column that fills its property. Most setters are private, so only Code,
 * ScheduleConfigurationId and ServerFillEvenIfThere can be assigned outside the class.
 */
namespace ExchangeRates.Model {
    using Elderix.ExchangeRates;
    using SBO;

    [B1Table("@BOY_EXCHANGE_CONFIG")]
    public class Config : IB1Object {
        [B1Field("Code")]
        public string Code { get; set; }
        [B1Field("U_BOY_SRC")]
        public ExchangeRatesProvider RateProvider { get; private set; }
        [B1Field("U_BOY_RND")]
        public int Decimals { get; private set; }
        [B1Field("U_BOY_INT")]
        public string Interval { get; private set; }
        [B1Field("U_BOY_FM")]
        public int FillMissingDays { get; private set; }
        [B1Field("U_BOY_DWP")]
        public int WarnOfDeviations { get; private set; }
        [B1Field("U_BOY_PFEE")]
        public double ProcentageFee { get; private set; }
        [B1Field("U_BOY_DFEE")]
        public double DirectFee { get; private set; }
        [B1Field("U_BOY_SIF")]
        public int SetInFuture { get; private set; }
        [B1Field("U_BOY_CONFID")]
        public string ScheduleConfigurationId { get; set; }
        [B1Field("U_BOY_SUA")]
        public bool ServerFillEvenIfThere { get; set; }
    }
}
