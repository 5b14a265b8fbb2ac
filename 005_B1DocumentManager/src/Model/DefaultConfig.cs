/*
 * Maps the defaults row of the user table @BOY_95_DEFAULTS to properties through B1Table and
 * B1Field attributes, one field per property. The parameterless constructor leaves every property
 * at its default value, while the full constructor sets all nine. Only Code and Name have public
 * setters.
 */
using SBO;

namespace B1DocumentManager.Model
{
    [B1Table("@BOY_95_DEFAULTS")]
    public class DefaultConfig : IB1Object
    {
        public DefaultConfig()
        {
        }

        public DefaultConfig(string code, string name, bool attachCreateAsCopy, bool searchInFiles,
                             bool searchInDocuments, string categoryBusinessPartner, string categoyItems,
                             bool includeClosedAndFrozenData, bool currentUseDataOnly)
        {
            Code = code;
            Name = name;

            AttachCreateAsCopy = attachCreateAsCopy;
            SearchInFiles = searchInFiles;
            SearchInDocuments = searchInDocuments;
            CategoryBusinessPartner = categoryBusinessPartner;
            CategoyItem = categoyItems;
            IncludeClosedAndFrozenData = includeClosedAndFrozenData;
            CurrentUseDataOnly = currentUseDataOnly;
        }

        [B1Field("Code")]
        public string Code { get; set; }

        [B1Field("Name")]
        public string Name { get; set; }

        [B1Field("U_BOY_CAC")]
        public bool AttachCreateAsCopy { get; private set; }

        [B1Field("U_BOY_SIF")]
        public bool SearchInFiles { get; private set; }

        [B1Field("U_BOY_SID")]
        public bool SearchInDocuments { get; private set; }

        /// <summary>
        /// CategoryBusinessPartner and CategoyItem hold category codes; CategoryConfigurationForm
        /// refuses to remove a category whose code matches either one.
        /// </summary>
        [B1Field("U_BOY_DCBP")]
        public string CategoryBusinessPartner { get; private set; }

        [B1Field("U_BOY_DCI")]
        public string CategoyItem { get; private set; }

        [B1Field("U_BOY_ICAFD")]
        public bool IncludeClosedAndFrozenData { get; private set; }

        [B1Field("U_BOY_CUDO")]
        public bool CurrentUseDataOnly { get; private set; }
    }
}
