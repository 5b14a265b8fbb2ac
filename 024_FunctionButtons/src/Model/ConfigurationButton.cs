/*
 * Maps one button definition to a row of a user table: the class attribute names the table, and
 * each property attribute names the column that the property is read from or written to. Rows
 * loaded through that mapping fill the properties. The long constructor and CreateEmptyButton
 * build buttons in memory instead. Code has a private setter and nothing in this class assigns it,
 * so a button built that way carries a null Code.
 */
using SBO;

namespace FunctionButtons.Model
{
    [B1Table("@BOY_BUTTONSL")]
    public class ConfigurationButton : IB1Object
    {
        public ConfigurationButton() { }

        /// <summary>
        /// Takes every column value except Code. The item, column and identifier arguments fill the
        /// three FormattedSearchTarget properties, in that order.
        /// </summary>
        public ConfigurationButton(string uid, string caption, bool activeInOkMode, bool activeInAddMode, bool activeInFindMode,
            string function, string item, string column, string identifier, string arguments, string universalFunction, string multiButton, string category)
        {
            ButtonUid = uid;
            Caption = caption;
            ActiveInOkMode = activeInOkMode;
            ActiveInAddMode = activeInAddMode;
            ActiveInFindMode = activeInFindMode;
            Function = function;
            FormattedSearchTarget = item;
            FormattedSearchTargetColumn = column;
            FormattedSearchTargetIdentifier = identifier;
            Arguments = arguments;
            UniversalFunction = universalFunction;
            MultiButton = multiButton;
            Category = category;
        }

        [B1Field("Code")]
        public string Code { get; private set; }

        /// <summary>
        /// Only code in the same assembly can change ButtonUid; all the other column properties
        /// except Code have public setters.
        /// </summary>
        [B1Field("U_KUID")]
        public string ButtonUid { get; internal set; }

        [B1Field("U_BOY_K")]
        public string Caption { get; set; }

        [B1Field("U_BOY_KO")]
        public bool ActiveInOkMode { get; set; }

        [B1Field("U_BOY_KT")]
        public bool ActiveInAddMode { get; set; }

        [B1Field("U_BOY_KS")]
        public bool ActiveInFindMode { get; set; }

        [B1Field("U_BOY_KF")]
        public string Function { get; set; }

        [B1Field("U_BOY_KG")]
        public string FormattedSearchTarget { get; set; }

        [B1Field("U_BOY_KC")]
        public string FormattedSearchTargetColumn { get; set; }

        [B1Field("U_BOY_KI")]
        public string FormattedSearchTargetIdentifier { get; set; }

        [B1Field("U_BOY_KM")]
        public string Arguments { get; set; }

        [B1Field("U_BOY_KU")]
        public string UniversalFunction { get; set; }

        [B1Field("U_BOY_MB")]
        public string MultiButton { get; set; }

        [B1Field("U_BOY_CATEGORY")]
        public string Category { get; set; }

        /// <summary>
        /// Returns a blank button that is enabled in all three form modes (OK, add and find). Every
        /// text field holds string.Empty rather than null, so its strings compare equal to
        /// string.Empty instead of being null.
        /// </summary>
        public static ConfigurationButton CreateEmptyButton()
        {
            var uid = string.Empty;
            var caption = string.Empty;
            const bool activeInOkMode = true;
            const bool activeInAddMode = true;
            const bool activeInFindMode = true;
            var function = string.Empty;
            var item = string.Empty;
            var column = string.Empty;
            var identifier = string.Empty;
            var arguments = string.Empty;
            var universalFunction = string.Empty;
            var multiButton = string.Empty;
            var category = string.Empty;

            return new ConfigurationButton(uid, caption, activeInOkMode, activeInAddMode, activeInFindMode,
                                           function, item, column, identifier, arguments, universalFunction, multiButton, category);
        }
    }
}
