/*
 * Maps a row of the @BOY_41_UFBATCHES user table to an object through the B1Table and B1Field
 * attributes; each attribute names the property's column. All setters are private, so code outside
 * the class cannot change a loaded batch. UserSettings is typed as a shared UserSetting model
 * rather than plain text.
 */
using SBO;
using SBO.DI;

namespace UniversalFunctions.Model {
    [B1Table("@BOY_41_UFBATCHES")]
    public class UniversalFunctionBatch : IB1Object {
        [B1Field("Code")]
        public string Code { get; private set; }

        [B1Field("Name")]
        public string Name { get; private set; }

        [B1Field("U_BOY_REMARK")]
        public string Remarks { get; private set; }

        [B1Field("U_BOY_UNI")]
        public string UniversalFunction { get; private set; }

        [B1Field("U_BOY_ACTIVE")]
        public bool Active { get; private set; }

        [B1Field("U_BOY_SHOWIF")]
        public bool ShowInForm { get; private set; }

        [B1Field("U_BOY_SQL")]
        public string Sql { get; private set; }

        [B1Field("U_BOY_USERS")]
        public string Users { get; private set; }


        [B1Field("U_BOY_USETTINGS")]
        public Shared.Model.UserSetting UserSettings { get; private set; }

        [B1Field("U_BOY_LOGGING")]
        public bool LoggingEnabled { get; private set; }
    }
}
