using SAPbouiCOM;
using SBO.QuariFen;

// The add-on starts Shared beside the module (017 creates both); its user field holds the right-click style.
[assembly: Tests.AddonModule(typeof(Shared.Module), "MandatoryFields")]
[assembly: Tests.AddonModule(typeof(MandatoryFields.Module), "MandatoryFields")]

namespace Tests.MandatoryFields
{
    internal static class Mandatory
    {
        /// <summary>
        /// Writes a configuration (lines "item:description[:empty values[:column]]") as the configuration form
        /// saves one, then reloads it and the event filter as the form does after saving.
        /// </summary>
        public static void Configure(string formType, string warn = "N", string users = "", int color = 0, string active = "Y", string add = "Y", params string[] lines)
        {
            AddonFixture.Sql("INSERT INTO [@BOY_MANDATORY] (Code, Name, U_BOY_FTEX, U_BOY_DESC, U_BOY_ADD, U_BOY_UPD, U_BOY_WAR, U_BOY_AUID, U_BOY_USR, U_BOY_USRS, U_BOY_ISAC, U_BOY_COL) " +
                             $"VALUES ('T{formType}', 'T{formType}', '{formType}', '', '{add}', 'Y', '{warn}', '1', '{users}', '0', '{active}', {color})");
            for (int i = 0; i < lines.Length; i++)
            {
                var l = (lines[i] + "::").Split(':');
                AddonFixture.Sql($"INSERT INTO [@BOY_MANDATORY_LINES] (Code, LineId, U_BOY_UID, U_BOY_DESC, U_BOY_EMPT, U_BOY_COL, U_BOY_ILR) VALUES ('T{formType}', {i + 1}, '{l[0]}', '{l[1]}', '{l[2]}', '{l[3]}', 'Y')");
            }
            global::MandatoryFields.Control.ConfigurationController.Refresh();
            Addon.SetupEventFilter();
        }
    }
}
