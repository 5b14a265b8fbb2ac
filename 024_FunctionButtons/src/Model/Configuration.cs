/*
 * Maps one row of the @BOY_BUTTONS_EX user table to an object through B1Table and B1Field
 * attributes. Its buttons come from the @BOY_BUTTONSL sub-table, joined on Code. The full
 * constructor sets every mapped property. The parameterless constructor has an empty body, so
 * every property keeps its default and Buttons stays null. CreateEmptyConfiguration builds a blank
 * starting configuration.
 */
using System.Collections.Generic;
using SBO;
using Shared.Model;

namespace FunctionButtons.Model
{
    [B1Table("@BOY_BUTTONS_EX")]
    public class Configuration : IB1Object
    {
        public Configuration()
        {
        }

        public Configuration(string code, string formType, int formWidth, int formHeight, int buttonWidth, string users,
                             UserSetting userSetting, List<ConfigurationButton> buttons, bool active,
                             string description, string category)
        {
            Active = active;
            Description = description;
            Category = category;
            Code = code;
            FormType = formType;
            FormWidth = formWidth;
            FormHeight = formHeight;
            ButtonWidth = buttonWidth;
            Users = users;
            UserSettings = userSetting;
            Buttons = buttons;
            Description = description;
        }

        [B1Field("U_BOY_DCR")]
        public string Description { get; set; }

        [B1Field("U_BOY_CATEGORY")]
        public string Category { get; set; }

        /// <summary>
        /// Code and Buttons have private setters, so after construction only code inside this class
        /// or reflection can set them.
        /// </summary>
        [B1Field("Code")]
        public string Code { get; private set; }

        [B1Field("U_BOY_FTEX")]
        public string FormType { get; set; }

        [B1Field("U_BOY_WDT")]
        public int FormWidth { get; set; }

        [B1Field("U_BOY_HGT")]
        public int FormHeight { get; set; }

        [B1Field("U_BOY_BWDT")]
        public int ButtonWidth { get; set; }

        [B1Field("U_BOY_USR")]
        public string Users { get; set; }

        [B1Field("U_BOY_USRS")]
        public UserSetting UserSettings { get; set; }

        [B1Field("U_BOY_ISAC")]
        public bool Active { get; set; }

        [B1SubTable("@BOY_BUTTONSL", "Code")]
        public List<ConfigurationButton> Buttons { get; private set; }

        /// <summary>
        /// Returns a configuration with empty code, form type, users, description and category,
        /// zero sizes, UserSetting.All and Active set to true. Its button list is empty but not
        /// null, so callers can add to it.
        /// </summary>
        public static Configuration CreateEmptyConfiguration()
        {
            var code = string.Empty;
            var formType = string.Empty;

            var buttons = new List<ConfigurationButton>();

            var description = string.Empty;
            var category = string.Empty;

            var configuration = new Configuration(code, formType, 0, 0, 0, string.Empty,
                                                  UserSetting.All, buttons, true,
                                                  description, category);

            return configuration;
        }
    }
}
