using SAPbouiCOM;
using SBO.DI.Metadata;

// The add-on starts Shared beside the module (017 creates both); the right-click entries hang under its menu.
[assembly: Tests.AddonModule(typeof(Shared.Module), "QuickCreate")]
[assembly: Tests.AddonModule(typeof(QuickCreate.Module), "QuickCreate")]

namespace Tests.QuickCreate
{
    /// <summary>
    /// The company's partner groups, payment terms, price lists, item group, country and a user
    /// field on business partners that the quick create forms offer.
    /// </summary>
    public sealed class QuickCreateCompany
    {
        private static bool _filled;

        public QuickCreateCompany()
        {
            if (_filled)
            {
                return;
            }

            _filled = true;
            AddonFixture.Sql("INSERT INTO OCRG (GroupCode, GroupName, GroupType) VALUES (100, 'Customers', 'C'), (101, 'Vendors', 'S')");
            AddonFixture.Sql("INSERT INTO OCTG (GroupNum, PymntGroup) VALUES (1, 'Net 30')");
            AddonFixture.Sql("INSERT INTO OPLN (ListNum, ListName) VALUES (1, 'Base'), (2, 'Retail')");
            AddonFixture.Sql("INSERT INTO OITB (ItmsGrpCod, ItmsGrpNam) VALUES (110, 'Tools')");
            AddonFixture.Sql("INSERT INTO OCRY (Code, Name) VALUES ('DK', 'Denmark')");
            bool changes = false;
            UserDefinedFields.AddAlphaRegular("OCRD", "BOY_REGION", "Region", 20, ref changes);
        }

        /// <summary>Opens a client form and returns its unique ID.</summary>
        public static string Open(AddonFixture addon, string formType)
        {
            addon.Run("open " + formType);
            return Client.Application.Forms.ActiveForm.UniqueID;
        }

        /// <summary>The user presses End (character 35) in an item or a matrix cell of a form.</summary>
        public static void PressEnd(string formUid, string itemUid, int row = -1, string colUid = "")
        {
            Client.Execute("key " + formUid + " " + itemUid + (row < 0 ? "" : " " + row + " " + colUid) + " 35");
        }
    }
}
