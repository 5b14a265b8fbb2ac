using System.Reflection;
using SAPbouiCOM;
using SBO.DI.Metadata;

// The add-on starts Shared beside the module (017 creates both); the right-click entries hang under its menu.
[assembly: Tests.AddonModule(typeof(Shared.Module))]
[assembly: Tests.AddonModule(typeof(QuickCreate.Module))]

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
            var form = Client.Application.Forms.ActiveForm;
            if (formType == "133")
            {
                // The client's document has its empty last line; the stand-in's opens with none.
                form.DataSources.DBDataSources.Item("INV1").InsertRecord(0);
                ((Matrix)form.Items.Item("38").Specific).AddRow();
            }
            else if (formType == "426")
            {
                // The stand-in's outgoing payment lacks the partner name and the customer/vendor options.
                form.DataSources.UserDataSources.Add("Code", BoDataType.dt_SHORT_TEXT, 15);
                form.DataSources.UserDataSources.Add("Name", BoDataType.dt_SHORT_TEXT, 100);
                form.DataSources.UserDataSources.Add("Option", BoDataType.dt_SHORT_TEXT, 1);
                ((EditText)form.Items.Item("5").Specific).DataBind.SetBound(true, "", "Code");
                ((EditText)form.Items.Add("32", BoFormItemTypes.it_EDIT).Specific).DataBind.SetBound(true, "", "Name");
                ((OptionBtn)form.Items.Add("56", BoFormItemTypes.it_OPTION_BUTTON).Specific).DataBind.SetBound(true, "", "Option");
                ((OptionBtn)form.Items.Add("57", BoFormItemTypes.it_OPTION_BUTTON).Specific).GroupWith("56");
                addon.Run($"click {form.UniqueID} 56");
            }

            return form.UniqueID;
        }

        /// <summary>
        /// The user presses End (character 35) in an item or a matrix cell of a form, as the client
        /// raises it: key down before and after.
        /// </summary>
        public static void PressEnd(string formUid, string itemUid, int row = -1, string colUid = "")
        {
            var form = Client.Application.Forms.Item(formUid);
            var raise = typeof(Application).GetMethod("RaiseItemEvent", BindingFlags.NonPublic | BindingFlags.Instance);
            foreach (var before in new[] { true, false })
            {
                raise.Invoke(Client.Application, new object[] { form, new ItemEvent { EventType = BoEventTypes.et_KEY_DOWN, BeforeAction = before, ItemUID = itemUid, ColUID = colUid, Row = row, CharPressed = 35 } });
            }
        }

        /// <summary>
        /// Right click on the active form and choose a context menu entry in the client's order: right
        /// click before (the add-on adds its entries), the entry's menu event, right click after.
        /// </summary>
        public static string RightClickAndChoose(AddonFixture addon, string menu)
        {
            var form = Client.Application.Forms.ActiveForm;
            var raise = typeof(Application).GetMethod("RaiseRightClickEvent", BindingFlags.NonPublic | BindingFlags.Instance);
            raise.Invoke(Client.Application, new object[] { form, "", "", -1, true, new System.Collections.Generic.List<string>() });
            var output = Client.Application.Menus.Exists(menu) ? addon.Run("menu " + menu) : "[no entry " + menu + "]";
            raise.Invoke(Client.Application, new object[] { form, "", "", -1, false, new System.Collections.Generic.List<string>() });
            return output;
        }
    }
}
