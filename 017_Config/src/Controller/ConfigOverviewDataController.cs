/*
 * Builds the rows of a configuration overview list from the stored configurations of several
 * modules, and opens the matching configuration window when a row is chosen. GetConfigOverviewData
 * calls one Add method per module. Each Add method reads that module's configurations and runs
 * each one through ShouldShow against the search model's form type, category and user filters. For
 * each item that passes, it appends a ConfigOverviewData holding a key, an object type code, a
 * title and a translated category. OpenConfigurationWindowFromObjectTypeAndKey takes that key and
 * code back and dispatches on the code, so the codes written by the Add methods and the cases of
 * its switch must stay in step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Config.LRF;
using Config.Model;
using B1Print.Control;
using B1Print.Model;
using B1Print.View;
using SBO.UI;
using Shared;
using Shared.Control;
using Shared.Model;
using TabControl.Control;
using TabControl.Model;
using UniversalFunctions;

namespace Config.Controller
{
    /// <summary>
    /// Responsible for the data access functionality in the BRABEVIA Config Overview Screen
    /// </summary>
    internal class ConfigOverviewDataController
    {
        /*--------------------------------*
          Fields
		 *--------------------------------*/

        private const string B1ValidationObjectType = "BOY_40";
        /// <summary>
        /// These codes, together with the one above, are written into each row by an Add method and
        /// read back by the switch in OpenConfigurationWindowFromObjectTypeAndKey, so each value
        /// must match in both places.
        /// </summary>
        private const string UniversalFunctionObjectType = "BOY_41";
        private const string ItemPlacementToolObjectType = "BOY_IPT";
        private const string MandatoryFieldsObjectType = "BOY_MANDATORY";
        private const string FunctionButtonsObjectType = "BOY_99";
        private const string AddAndEditMenuObjectType = "BOY_60";
        private const string B1SearchObjectType = "BOY_63";
        private const string MakeItemReadOnlyObjectType = "BOY_A2";
        private const string TabControlObjectType = "BOY_61";
        private const string B1PrintObjectType = "BOY_85";

        /// <summary>
        /// Opens a configuration window of a specific type and key
        /// </summary>
        public static void OpenConfigurationWindowFromObjectTypeAndKey(string objectType, string key)
        {
            // An object type that matches no case falls through silently and nothing is opened.
            switch (objectType)
            {
                case B1ValidationObjectType:
                    // The key is the validation DocEntry written by AddB1Validation;
                    // Convert.ToInt32 throws FormatException on a non-numeric key and turns a null
                    // key into 0.
                    ValidationSystem.View.ValidationConfigForm.OpenForm(Convert.ToInt32(key));
                    break;

                case UniversalFunctionObjectType:
                    UniversalFunctions.View.ConfigurationForm.OpenForm(key);
                    break;

                case ItemPlacementToolObjectType:
                    ItemPlacementTool.View.ConfigurationForm.OpenForm(key);
                    break;

                case MandatoryFieldsObjectType:
                    MandatoryFields.View.ConfigurationForm.OpenForm(key);
                    break;

                case FunctionButtonsObjectType:
                    FunctionButtons.View.ConfigurationForm.OpenForm(key);
                    break;

                case AddAndEditMenuObjectType:
                    // Add and edit menu rows carry an empty key, so the one shared menu form is
                    // opened without any key.
                    AddAndEditMenus.View.ConfigurationForm.OpenForm();
                    break;

                case B1SearchObjectType:
                    B1Search.View.SearchCustomizationForm.OpenForm(key);
                    break;

                case MakeItemReadOnlyObjectType:
                    // Read-only entries have no form that opens by key, so the user only gets a
                    // message, whose second part says where the setting can be reached.
                    Notification.MessageBox(Translation.ThisConfigurationCanotBeOpenedDirectly + Translation.NavigateToTheWindowRightClickAndSelectMakeItemsReadOnly);
                    break;

                case TabControlObjectType:
                    // Tab control rows carry their form type as key, but it is not used here; only
                    // a message is shown.
                    Notification.MessageBox(Translation.ThisConfigurationCanotBeOpenedDirectly);
                    break;

                case B1PrintObjectType:
                    // The key is the report DocEntry written with the invariant culture by
                    // AddB1PrintAndDelivery, converted back to an int.
                    ReportConfigurationForm.OpenForm(Convert.ToInt32(key));
                    break;
            }
        }

        /// <summary>
        /// Create a ConfigOverviewData based on the data in the tables
        /// </summary>
        public static List<ConfigOverviewData> GetConfigOverviewData(ConfigOverviewSearchModel searchModel)
        {
            var result = new List<ConfigOverviewData>();

            // The call order fixes the order of modules in the returned list, since nothing here
            // sorts the rows afterwards.
            AddB1Validation(searchModel, result);
            AddUniversalFunction(searchModel, result);
            AddItemPlacementTool(searchModel, result);
            AddMandatoryFields(searchModel, result);
            AddFunctionButtons(searchModel, result);
            AddAddAndEditMenus(searchModel, result);
            AddB1Search(searchModel, result);
            AddMakeItemsReadOnly(searchModel, result);
            AddTabControl(searchModel, result);
            AddB1PrintAndDelivery(searchModel, result);

            return result;
        }

        private static void AddB1PrintAndDelivery(ConfigOverviewSearchModel searchModel, List<ConfigOverviewData> result)
        {
            // Each report configuration yields at most one row; the collection's int key is not
            // used, the configuration's own DocEntry is.
            ReportConfigurationCollection configurations = ReportConfigurationController.GetConfigurations();
            foreach (KeyValuePair<int, ReportConfiguration> kvp in configurations)
            {
                ReportConfiguration reportConfiguration = kvp.Value;

                string formType = reportConfiguration.Type.FormType; 

                // Only a form type is supplied: the empty category means any set category filter
                // excludes these rows, and the user check gets empty users with
                // UserSetting.Individually.
                if(ShouldShow(searchModel, formType, "", "", UserSetting.Individually))
                {
                    string category = Translation.B1PrintAndDelivery;
                    string title = string.Format("{0} - {1}", formType, reportConfiguration.Description);
                    // The DocEntry is formatted with the invariant culture and becomes the key
                    // that the B1Print case parses back to an int.
                    result.Add(new ConfigOverviewData(reportConfiguration.DocEntry.ToString(System.Globalization.CultureInfo.InvariantCulture), B1PrintObjectType, title, category));
                }
            }
        }

        private static void AddTabControl(ConfigOverviewSearchModel searchModel, List<ConfigOverviewData> result)
        {
            List<TabControlEntry> tabControlEntries = TabControl.Control.ConfigurationController.GetAllTabControlEntries();
            foreach (TabControlEntry tabControlEntry in tabControlEntries)
            {
                // Tab control entries carry no category, so setting a category filter always hides
                // them.
                if (ShouldShow(searchModel, tabControlEntry.FormType, "", "", UserSetting.Individually))
                {
                    string category = Translation.TabControl;
                    string title = string.Format("{0}", tabControlEntry.FormType);
                    // The form type doubles as the row key, though the tab control case never
                    // opens a form with it.
                    result.Add(new ConfigOverviewData(tabControlEntry.FormType, TabControlObjectType, title, category));
                }
            }
        }

        private static void AddMakeItemsReadOnly(ConfigOverviewSearchModel searchModel, List<ConfigOverviewData> result)
        {
            List<ReadOnly.Model.Config> configs = ReadOnly.Control.ConfigurationController.GetConfigurations();

            foreach (ReadOnly.Model.Config config in configs)
            {
                // Read-only configs supply their own form type, category, users and user setting,
                // so all three filters can apply to them.
                if(ShouldShow(searchModel, config.FormType, config.Category, config.Users, config.UserSetting))
                {
                    string category = Translation.MakeItemsReadOnly;
                    string title = string.Format("{0} - {1}", config.Code, config.FormType);
                    result.Add(new ConfigOverviewData(config.Code, MakeItemReadOnlyObjectType, title, category));
                }
            }
        }

        private static void AddB1Search(ConfigOverviewSearchModel searchModel, List<ConfigOverviewData> result)
        {
            // Searches are passed an empty form type, which is why the guard below requires the
            // form type filter to be unset.
            IEnumerable<B1Search.Model.SearchCustomization> searches = B1Search.Control.SearchOptionsController.GetCustomSearches();

            foreach (B1Search.Model.SearchCustomization search in searches)
            {
                // Searches are only listed when no specific form type is being searched for
                if (string.IsNullOrEmpty(searchModel.FormType) && ShouldShow(searchModel, "", search.Category, search.Users, search.UserSetting))
                {
                    string category = Translation.B1Search;
                    string title = string.Format("{0} - {1}", search.Code, search.Name);
                    result.Add(new ConfigOverviewData(search.Code, B1SearchObjectType, title, category));
                }
            }
        }

        private static void AddAddAndEditMenus(ConfigOverviewSearchModel searchModel, List<ConfigOverviewData> result)
        {
            // Menus
            AddAndEditMenus.Model.AddMenuCollection addMenus = AddAndEditMenus.Control.AddMenuController.GetAddMenus();

            foreach (AddAndEditMenus.Model.AddMenu addMenu in addMenus.GetInternalList())
            {
                // New menus are only listed when no specific form type is being searched for
                if (string.IsNullOrEmpty(searchModel.FormType) && ShouldShow(searchModel, "", addMenu.Category, addMenu.Users, addMenu.UserSetting))
                {
                    string category = Translation.AddAndEditMenus;
                    string title = string.Format("{0} - {1}", Translation.NewMenu, addMenu.Title);
                    // The key is empty because the menu form opens without one; every add and edit
                    // menu row therefore shares the same key and object type.
                    result.Add(new ConfigOverviewData("", AddAndEditMenuObjectType, title, category));
                }
            }

            // Edit Menus
            List<AddAndEditMenus.Model.EditMenu> editMenus = AddAndEditMenus.Control.EditMenuController.GetEditMenus();

            foreach (AddAndEditMenus.Model.EditMenu editMenu in editMenus)
            {
                // Edit menus have no form type and no users; with a form type filter set, the
                // empty form type fails IsValidForFormType, so edit menus only appear while that
                // filter is unset.
                if (ShouldShow(searchModel, "", editMenu.Category, "", UserSetting.Individually))
                {
                    string category = Translation.AddAndEditMenus;
                    string title = string.Format("{0} - {1}", Translation.ExistingMenu, editMenu.NewTitle);
                    result.Add(new ConfigOverviewData("", AddAndEditMenuObjectType, title, category));
                }
            }
        }

        private static void AddFunctionButtons(ConfigOverviewSearchModel searchModel, List<ConfigOverviewData> result)
        {
            List<FunctionButtons.Model.Configuration> configurations = FunctionButtons.Control.ConfigurationController.GetConfigurations();

            // A config can pass through its buttons alone: a search for category C keeps a config
            // of another category when any button has category C, since each button is checked
            // with the parent's form type, users and settings.
            foreach (FunctionButtons.Model.Configuration configuration in configurations)
            {
                // Skip the given FunctionButton Main config if we shouldn't show it due to all the conditions BUT...
                // ALSO if there aren't any children that should show up
                if (!ShouldShow(searchModel, configuration.FormType, configuration.Category, configuration.Users, configuration.UserSettings)
                    && !configuration.Buttons.Any(x => ShouldShow(searchModel, configuration.FormType, x.Category, configuration.Users, configuration.UserSettings)))
                {
                    continue;
                }

                // Reaching here means the config itself or at least one button passed; either way
                // a single row is added for the whole config, never one per button.
                string category = Translation.FunctionButtons;
                string title = string.Format("{0} - {1}", configuration.Code, configuration.Description);
                result.Add(new ConfigOverviewData(configuration.Code, FunctionButtonsObjectType, title, category));
            }
        }

        private static void AddMandatoryFields(ConfigOverviewSearchModel searchModel, List<ConfigOverviewData> result)
        {
            MandatoryFields.Model.MandatoryFieldConfigurationCollection configurations = MandatoryFields.Control.ConfigurationController.GetConfigurations();

            // Same rule as for function buttons, with the mandatory field entries as the children
            // whose categories are tried.
            foreach (MandatoryFields.Model.MandatoryFieldConfiguration configuration in configurations)
            {
                // Skip the given Mandatory configuration if we shouldn't show it due to all the conditions BUT...
                // ALSO if there aren't any children that should show up
                if (!ShouldShow(searchModel, configuration.FormType, configuration.Category, configuration.Users, configuration.UserSetting)
                    && !configuration.MandatoryFields.Any(x => ShouldShow(searchModel, configuration.FormType, x.Category, configuration.Users, configuration.UserSetting)))
                {
                    continue;
                }

                string category = Translation.MandatoryFields;
                string title = string.Format("{0} - {1}", configuration.Code, configuration.Description);
                result.Add(new ConfigOverviewData(configuration.Code, MandatoryFieldsObjectType, title, category));
            }
        }

        private static void AddItemPlacementTool(ConfigOverviewSearchModel searchModel, List<ConfigOverviewData> result)
        {
            ItemPlacementTool.Model.ConfigFormTypeCollection configurations = ItemPlacementTool.Control.ConfigurationController.GetConfigurations();

            foreach (ItemPlacementTool.Model.IptConfiguration configuration in configurations)
            {
                // Skip the given IPT configuration if we shouldn't show it due to all the conditions BUT...
                // ALSO if there aren't any children that should show up
                if (!ShouldShow(searchModel, configuration.FormType, configuration.Category, configuration.Users, configuration.UserSetting)
                    && !configuration.SystemLines.Any(x => ShouldShow(searchModel, configuration.FormType, x.Category, configuration.Users, configuration.UserSetting))
                    && !configuration.UdfLines.Any(x => ShouldShow(searchModel, configuration.FormType, x.Category, configuration.Users, configuration.UserSetting)))
                {
                    // Skipped only when the config fails itself and neither its system lines nor
                    // its UDF lines give a match.
                    continue;
                }

                string category = Translation.ItemPlacementTool;
                string title = string.Format("{0} - {1}", configuration.Code, configuration.Description);
                result.Add(new ConfigOverviewData(configuration.Code, ItemPlacementToolObjectType, title, category));
            }
        }

        private static void AddUniversalFunction(ConfigOverviewSearchModel searchModel, List<ConfigOverviewData> result)
        {
            Dictionary<string, UniversalFunctions.Model.Configuration> configurations = UniversalFunctions.Control.ConfigurationController.GetConfigurations();

            foreach (KeyValuePair<string, UniversalFunctions.Model.Configuration> kvp in configurations)
            {
                // Skip the given UFD configuration if we shouldn't show it due to the conditions
                UniversalFunctions.Model.Configuration configuration = kvp.Value;
                // The empty form type drops these entries under any form type filter, and the user
                // check receives empty users with UserSetting.Individually, so the category is the
                // only filter driven by the configuration itself.
                if (!ShouldShow(searchModel, "", configuration.Category, "", UserSetting.Individually))
                {
                    continue;
                }

                string category = Translation.UniversalFunctions;
                // The function type is turned into a readable name for the bracketed part of the
                // title, giving "key - name [function name]".
                string functionName = UniversalFunctions.Module.GetFunctionNameFromFunctionType(configuration.Function);
                string title = string.Format("{0} - {1} [{2}]", kvp.Key, configuration.Name, functionName);
                // The dictionary key is the row key that the universal function case passes to its
                // form.
                result.Add(new ConfigOverviewData(kvp.Key, UniversalFunctionObjectType, title, category));
            }
        }

        private static void AddB1Validation(ConfigOverviewSearchModel searchModel, List<ConfigOverviewData> result)
        {
            ValidationSystem.Model.ValidationConfigCollection configurations = ValidationSystem.Control.ConfigurationController.GetConfigurations();

            foreach (ValidationSystem.Model.ValidationConfig config in configurations)
            {
                // Skip the given B1Validation config if we shouldn't show it due to the conditions
                if (!ShouldShow(searchModel, config.Trigger.FormType, config.Category, config.Users, config.UserSetting))
                {
                    continue;
                }

                string category = Translation.B1ValidationSystem;
                string title = string.Format("{0} - {1}", config.DocEntry, config.Name);
                // The DocEntry is converted with the current culture here, unlike the B1Print key;
                // the validation case parses it back with Convert.ToInt32.
                result.Add(new ConfigOverviewData(config.DocEntry.ToString(), B1ValidationObjectType, title, category));
            }
        }

        /// <summary>
        /// Treats an empty FormType or Category and a User of "-1" as unset filters, picks the
        /// branch for the combination that is set, and returns true only when every set filter
        /// passes. For example, FormType "140", an empty category and User "-1" reach the branch
        /// that checks IsValidForFormType alone.
        /// </summary>
        private static bool ShouldShow(ConfigOverviewSearchModel searchModel, string formType, string categoryCode, string users, UserSetting userSetting)
        {
            // Show all
            if (string.IsNullOrEmpty(searchModel.FormType) && string.IsNullOrEmpty(searchModel.Category) && searchModel.User == "-1")
            {
                return true;
            }

            // Together with the show-all check above, these seven branches cover all eight
            // combinations of set and unset filters, so exactly one path runs.
            if (!string.IsNullOrEmpty(searchModel.FormType) && !string.IsNullOrEmpty(searchModel.Category) && searchModel.User != "-1")
            {
                if (IsValidForFormType(searchModel, formType) && IsValidForCategory(searchModel, categoryCode) && IsValidForUser(searchModel, users, userSetting))
                {
                    return true;
                }
            }
            else if (!string.IsNullOrEmpty(searchModel.FormType) && !string.IsNullOrEmpty(searchModel.Category) && searchModel.User == "-1")
            {
                if (IsValidForFormType(searchModel, formType) && IsValidForCategory(searchModel, categoryCode))
                {
                    return true;
                }
            }
            else if (!string.IsNullOrEmpty(searchModel.FormType) && string.IsNullOrEmpty(searchModel.Category) && searchModel.User != "-1")
            {
                if (IsValidForFormType(searchModel, formType) && IsValidForUser(searchModel, users, userSetting))
                {
                    return true;
                }
            }
            else if (!string.IsNullOrEmpty(searchModel.FormType) && string.IsNullOrEmpty(searchModel.Category) && searchModel.User == "-1")
            {
                if (IsValidForFormType(searchModel, formType))
                {
                    return true;
                }
            }
            else if (string.IsNullOrEmpty(searchModel.FormType) && !string.IsNullOrEmpty(searchModel.Category) && searchModel.User != "-1")
            {
                if (IsValidForCategory(searchModel, categoryCode) && IsValidForUser(searchModel, users, userSetting))
                {
                    return true;
                }
            }
            else if (string.IsNullOrEmpty(searchModel.FormType) && !string.IsNullOrEmpty(searchModel.Category) && searchModel.User == "-1")
            {
                if (IsValidForCategory(searchModel, categoryCode))
                {
                    return true;
                }
            }
            else if (string.IsNullOrEmpty(searchModel.FormType) && string.IsNullOrEmpty(searchModel.Category) && searchModel.User != "-1")
            {
                if (IsValidForUser(searchModel, users, userSetting))
                {
                    return true;
                }
            }

            // Reached when the checks of the chosen branch fail.
            return false;
        }

        private static bool IsValidForCategory(ConfigOverviewSearchModel searchModel, string categoryCode)
        {
            // Exact, case-sensitive comparison; an item with an empty category never passes a set
            // category filter.
            return searchModel.Category == categoryCode;
        }

        private static bool IsValidForUser(ConfigOverviewSearchModel searchModel, string users, UserSetting userSetting)
        {
            // Passes the selected user, the item's users string and its user setting to
            // UserController, where the matching rules live.
            return UserController.IsRelevantForUser(searchModel.User, users, userSetting);
        }

        /// <summary>
        /// Only called while the form type filter is set. It accepts an exact match, a form type
        /// that starts or ends with the searched value, or one containing it followed by a
        /// semicolon. For example, searching "139" matches "139", "139;140", "133;139" and
        /// "133;139;140".
        /// </summary>
        private static bool IsValidForFormType(ConfigOverviewSearchModel searchModel, string formType)
        {
            if (searchModel.FormType == formType)
            {
                return true;
            }
            if (formType.StartsWith(searchModel.FormType) || formType.EndsWith(searchModel.FormType) || formType.Contains(searchModel.FormType + ";"))
            {
                return true;
            }

            return false;
        }
    }
}
