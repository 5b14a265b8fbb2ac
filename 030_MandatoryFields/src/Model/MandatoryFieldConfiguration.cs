/*
 * Holds one mandatory-field configuration: the form type it applies to, whether to check in add
 * mode and update mode, whether missing fields only warn, the user list and user setting, and the
 * fields to check. The check controller reads CheckInAddMode, CheckInUpdateMode, WarningOnly,
 * AddUpdateItemUid and MandatoryFields to decide whether and how to check a form.
 */
using System;
using System.Collections.Generic;
using Shared.Model;

namespace MandatoryFields.Model
{
    public class MandatoryFieldConfiguration
    {
        private string _addUpdateItemUid;

        public MandatoryFieldConfiguration(string code, string formType, string description,
            string addUpdateItemUid, bool checkInAddMode, bool checkInUpdateMode,
            bool warningOnly, string users, UserSetting userSettings,
            int markWithColor, bool active, string category, List<MandatoryFieldConfigurationField> mandatoryFields)
        {
            Active = active;
            Category = category;
            Code = code;
            FormType = formType;
            Description = description;
            _addUpdateItemUid = addUpdateItemUid;
            CheckInAddMode = checkInAddMode;
            CheckInUpdateMode = checkInUpdateMode;
            WarningOnly = warningOnly;
            Users = users;
            UserSetting = userSettings;
            MarkWithColor = markWithColor;
            MandatoryFields = mandatoryFields;
        }

        /// <summary>
        /// Code is fixed after construction, while every other property has a public setter.
        /// </summary>
        public string Code { get; private set; }
        public string FormType { get; set; }
        public string Description { get; set; }

        /// <summary>
        /// An empty stored value falls back to "1", so a configuration without a button UID still
        /// triggers on item "1". A null stored value is returned as null.
        /// </summary>
        public string AddUpdateItemUid
        {
            get
            {
                if (_addUpdateItemUid == string.Empty)
                {
                    return "1";
                }
                return _addUpdateItemUid;
            }
            set { _addUpdateItemUid = value; }
        }

        public bool CheckInAddMode { get; set; }
        public bool CheckInUpdateMode { get; set; }
        public bool WarningOnly { get; set; }
        public string Users { get; set; }
        public bool Active { get; set; }
        public string Category { get; set; }
        public int MarkWithColor { get; set; }
        public UserSetting UserSetting { get; set; }
        public List<MandatoryFieldConfigurationField> MandatoryFields { get; set; }

        /// <summary>
        /// Defaults for a new configuration: it checks both add and update mode, blocks instead of
        /// warning, is active, and uses button UID "1". It has no users, colour 0 and
        /// UserSetting.NoValue. The fields list is a new empty list, so fields can be added to it
        /// directly.
        /// </summary>
        public static MandatoryFieldConfiguration CreateEmptyConfiguration()
        {
            string code = string.Empty;
            string formtype = string.Empty;
            string description = string.Empty;
            string addUpdateItemUid = "1";
            bool checkInAddMode = true;
            bool checkInUpdateMode = true;
            bool warningOnly = false;
            string users = string.Empty;
            // Converting NoValue to int and casting back yields NoValue itself.
            UserSetting userSetting = (UserSetting)Convert.ToInt32(UserSetting.NoValue);
            bool activeConfiguration = true;
            List<MandatoryFieldConfigurationField> fields = new List<MandatoryFieldConfigurationField>();
            int markWithColor = 0;
            string configurationCategory = string.Empty;

            return new MandatoryFieldConfiguration(code, formtype, description, addUpdateItemUid,
                checkInAddMode, checkInUpdateMode, warningOnly, users, userSetting, markWithColor,
                activeConfiguration, configurationCategory, fields);
        }
    }
}
