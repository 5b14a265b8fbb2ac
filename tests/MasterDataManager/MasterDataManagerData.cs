using System.Linq;
using System.Threading;
using SAPbobsCOM;
using SBO.DI.Metadata;

namespace Tests.MasterDataManager
{
    /// <summary>
    /// Once the add-on runs (tests/Common), fills the company with business partners, items,
    /// permissions and column settings of the user anna, and two user-defined tables with a field
    /// and a key each, a field on OCRD and an object, for the metadata export.
    /// </summary>
    public sealed class MasterDataManagerData
    {
        private static bool _filled;

        public MasterDataManagerData()
        {
            new AddonFixture();
            if (_filled)
            {
                return;
            }

            _filled = true;
            AddonFixture.Sql("INSERT INTO OCRD (CardCode, CardName, CardType) VALUES ('U1', 'Alfa', 'C'), ('U2', 'Beta', 'C'), ('U3', 'Gamma', 'S'), " +
                "('X1', 'Delta', 'C'), ('X2', 'Epsilon', 'S'), ('T1', 'Zeta', 'C'), ('T2', 'Eta', 'C')");
            AddonFixture.Sql("INSERT INTO OITM (ItemCode, ItemName, SellItem, PrchseItem, InvntItem) VALUES ('I1', 'Bolt', 'Y', 'Y', 'Y'), ('I2', 'Nut', 'Y', 'Y', 'Y'), ('J1', 'Old', 'Y', 'Y', 'Y')");
            AddonFixture.Sql("INSERT INTO USR3 (UserLink, PermId, Permission) VALUES (2, '5', 'F'), (2, '7', 'R')");
            AddonFixture.Sql("INSERT INTO CPRF (FormID, UserSign, ItemID, ColID, VisInForm, EditInForm, Width) VALUES ('139', 2, '38', '1', 'Y', 'N', 80), ('-139', 2, '1', '0', 'N', 'N', 0)");

            bool changes = false;
            UserDefinedTables.Add("MDM_PLAN", "Plans", BoUTBTableType.bott_MasterData, ref changes);
            UserDefinedTables.Add("MDM_AREA", "Areas", BoUTBTableType.bott_NoObject, ref changes);
            UserDefinedFields.AddAlphaRegular("MDM_PLAN", "KIND", "Kind", 10, new UserDefinedFieldsValidValues { { "A", "Annual" } }, ref changes);
            UserDefinedFields.AddAlphaRegular("MDM_AREA", "ZONE", "Zone", 10, ref changes);
            UserDefinedFields.AddAlphaRegular("OCRD", "MDM_REGION", "Region", 20, ref changes);
            UserDefinedKeys.Add("KIND", "MDM_PLAN", "KIND", false, ref changes);
            UserDefinedKeys.Add("ZONE", "MDM_AREA", "ZONE", true, ref changes);
            UserDefinedObjects.AddMasterDataUdo("MDM_PLAN", "Plan", "MDM_PLAN", false, true, false, new UserDefinedObjectsSearchFields { { "Code", "Code" } }, ref changes);
        }

        /// <summary>
        /// Waits, without typed commands, until the manager form's worker thread has opened its result
        /// form and enabled Execute again.
        /// </summary>
        public static void WaitForResult(string managerForm)
        {
            for (int i = 0; i < 200; i++)
            {
                Thread.Sleep(50);
                try
                {
                    var forms = SAPbouiCOM.Client.Application.Forms.Cast<SAPbouiCOM.Form>().ToList();
                    if (forms.Any(f => f.TypeEx == "BOY_81_UR") && forms.Last(f => f.TypeEx == managerForm).Items.Item("BOY_14").Enabled) return;
                }
                catch (System.InvalidOperationException)
                {
                }
            }
        }
    }
}
