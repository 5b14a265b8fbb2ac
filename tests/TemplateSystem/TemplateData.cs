using SAPbouiCOM;

[assembly: Tests.AddonModule(typeof(TemplateSystem.Module), "TemplateSystem")]

namespace Tests.TemplateSystem
{
    /// <summary>Two business partners: templates are taken from Alfa (C1) and put into Beta (C2).</summary>
    public sealed class TemplateData
    {
        public TemplateData()
        {
            AddonFixture.Sql("INSERT INTO OCRD (CardCode, CardName, CardType, Phone1) VALUES ('C1', 'Alfa', 'C', '555'), ('C2', 'Beta', 'S', '')");
        }

        /// <summary>Opens the create dialog on a form, names the template, ticks the given grid rows and presses Create.</summary>
        public static string Save(AddonFixture addon, string form, string name, params int[] rows)
        {
            var output = AddonFixture.RightClickAndChoose("", "BOY_TEMPLATE_SAVE", form);
            if (name != "") addon.Run("set BOY_TEMP_SAVE BOY_7 \"" + name + "\"");
            foreach (var row in rows) addon.Run("set BOY_TEMP_SAVE BOY_9 " + row + " U_BOY_CHK Y");
            return output + addon.Run("click BOY_TEMP_SAVE BOY_3");
        }

        /// <summary>Opens the get dialog on a form and presses the given button with the named template chosen.</summary>
        public static string Load(AddonFixture addon, string form, string name, string button = "BOY_3")
        {
            var output = AddonFixture.RightClickAndChoose("", "BOY_TEMPLATE_LOAD", form);
            return output + addon.Run("select BOY_TEMP_LOAD BOY_2 \"" + name + "\"") + addon.Run("click BOY_TEMP_LOAD " + button);
        }
    }
}
