using SBO;

namespace KrakIntegration.Model
{
    /// <summary>
    /// The one row "Setup" of @BOY_KRAK_CONFIG: the directory account and what its product licence
    /// holds.
    /// </summary>
    [B1Table("@BOY_KRAK_CONFIG")]
    public class Configuration : IB1Object
    {
        [B1Field("Code")]
        public string Code { get; set; }

        [B1Field("Name")]
        public string Name { get; set; }

        [B1Field("U_BOY_USER")]
        public string Username { get; set; }

        [B1Field("U_BOY_PASS")]
        public string Password { get; set; }

        [B1Field("U_BOY_24_2")]
        public string ProductId { get; set; }

        /// <summary>The phone number of a directory hit becomes the code of a quick-created partner.</summary>
        [B1Field("U_BOY_24_1")]
        public bool PhoneIsCode { get; set; }

        [B1Field("U_BOY_24_3")]
        public bool CompanySearch { get; set; }

        [B1Field("U_BOY_24_4")]
        public bool TeleSearch { get; set; }

        [B1Field("U_BOY_24_5")]
        public bool AddKrakNumberOnBpAdd { get; set; }
    }
}
