using SBO;
using SBO.DI;

namespace UniversalFunctions.Model
{
    /// <summary>
    /// Row of the user table that holds one universal function schedule; U_BOY_UNI is the batch
    /// it runs and U_BOY_CONFID the key of its entry in the shared scheduler.
    /// </summary>
    [B1Table("@BOY_41_UFSCHEDULES")]
    public class UniversalFunctionCompanySchedule : IB1Object
    {
        [B1Field("U_BOY_NAME")]
        public string Name { get; private set; }

        [B1Field("U_BOY_UNI")]
        public string BatchConfiguration { get; private set; }

        [B1Field("U_BOY_CONFID")]
        public string ConfigurationId { get; private set; }
    }
}
