/*
 * Plugs the add-and-edit-menus feature into the add-on framework through ModuleAdapter overrides.
 * At setup it creates the two user tables and their fields, adds the menu entry that opens the
 * form, and applies the stored added and renamed menus. At run time it limits incoming events
 * through the filter. On each menu click, before the client acts, it starts the universal function
 * configured for that menu. It also reports record counts and import and export counters as
 * feedback.
 */
using System;
using System.Linq;
using AddAndEditMenus.Control;
using AddAndEditMenus.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.Enviroment;
using SBO.Feedback;
using SBO.Feedback.Control;
using SBO.Feedback.Model;
using SBO.DI;
using Metadata = SBO.DI.Metadata;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Shared.Model;
using BoolConverter = System.Convert;


namespace AddAndEditMenus
{
    public class Module : ModuleAdapter
    {
        #region Attributs

        /// <summary>
        /// Counters reported by ReportFeedback as Set values; they are static, so they count across
        /// all forms for the life of the process.
        /// </summary>
        internal struct Feedback
        {
            internal static int NumberOfExports;
            internal static int NumberOfImport;
        }

        public static bool ChooseFromListWindowAboutToBeShown;

        public static string AddTargetFormUid;
        public static string AddTargetItemUid;
        public static string AddTargetColUid;
        public static int AddTargetRow;

        #endregion

        public Module(AddonData addonData)
            : base(addonData)
        {
        }

        #region Events

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            //Base
            base.EventMenu(pVal, eventForm);

            // Only the before-action phase runs the function, so it runs once per click instead of
            // once before and once after.
            if (pVal.BeforeAction)
            {   //Execute function of a universal functions addon
                ExecuteUniversalFunction(pVal, eventForm);
            }
        }
        #endregion

        #region Methods
        public override FeedbackModule ReportFeedback()
        {
            // The counts are read through the controllers' caches, so the first report may load
            // both tables from the database.
            FeedbackModule feedback = new FeedbackModule("BOY_60", "Add and edit menues");
            //Add entry
            feedback.AddEntry(new ModuleEntry("New Menus count", AddMenuController.GetAddMenus().GetInternalList().Count(), Operation.Set));
            //Add entry
            feedback.AddEntry(new ModuleEntry("Edit Menus count", EditMenuController.GetEditMenus().Count(), Operation.Set));
            //Add entry
            feedback.AddEntry(new ModuleEntry("Imports", Feedback.NumberOfImport, Operation.Set));
            //Add entry
            feedback.AddEntry(new ModuleEntry("Exports", Feedback.NumberOfExports, Operation.Set));

            return feedback;
        }
        #endregion

        #region Setup

        public override AddonEventFilter SetupEventFilter()
        {
            // Menu clicks are registered with no form list, so a click on any menu reaches
            // EventMenu; the other events are limited to the listed form type ids.
            EventFilter.Add(BoEventTypes.et_MENU_CLICK);
            EventFilter.Add(BoEventTypes.et_ITEM_PRESSED, "BOY_60_AEM", "9999", "BOY_60_CMI");
            EventFilter.Add(BoEventTypes.et_LOST_FOCUS, "BOY_60_AEM");
            EventFilter.Add(BoEventTypes.et_CLICK, "BOY_60_AEM", "BOY_60_CMI");
            EventFilter.Add(BoEventTypes.et_DOUBLE_CLICK, "BOY_60_AEM", "BOY_60_CMI");
            EventFilter.Add(BoEventTypes.et_CHOOSE_FROM_LIST, "BOY_60_AEM");
            EventFilter.Add(BoEventTypes.et_MATRIX_LINK_PRESSED, "BOY_60_AEM");
            EventFilter.Add(BoEventTypes.et_VALIDATE, "BOY_60_AEM");
            EventFilter.Add(BoEventTypes.et_RIGHT_CLICK, "169", "BOY_60_AEM");

            EventFilter.Add(BoEventTypes.et_FORM_RESIZE, "BOY_60_AEM");
            EventFilter.Add(BoEventTypes.et_FORM_LOAD, "9999");
            return EventFilter;
        }

        /// <summary>
        /// The tables are created without a business object, so rows are read and written directly
        /// by Code through the user table API, as the controllers do.
        /// </summary>
        public override void SetupTables(ref bool metadataChanges)
        {
            //Base
            base.SetupTables(ref metadataChanges);

            //Tables
            Metadata.UserDefinedTables.Add("BOY_60_ANM", "Add New Menus Table", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges);
            Metadata.UserDefinedTables.Add("BOY_60_EEM", "Edit Existing Menus Table", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges);
        }

        /// <summary>
        /// Field names are given without the U_ prefix that the service adds, which is why the
        /// controllers and the form refer to U_BOY_60_MU and the like. The lengths bound what can
        /// be stored: 254 characters for uids, titles and paths, 30 for a category code and 8 for a
        /// function code.
        /// </summary>
        public override void SetupFields(ref bool metadataChanges)
        {
            //Base
            base.SetupFields(ref metadataChanges);

            //AddNewTable
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_60_ANM", "BOY_60_MU", "Menu Uid", 254, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_60_ANM", "BOY_60_T", "Title", 254, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_60_ANM", "BOY_60_PMU", "Parent Menu Uid", 254, ref metadataChanges);
            // Position is numeric in the table but is carried as text by the import and the
            // export.
            Metadata.UserDefinedFields.AddNumeric("BOY_60_ANM", "BOY_60_P", "Position", ref metadataChanges);
            Metadata.UserDefinedFields.AddText("BOY_60_ANM", "BOY_60_U", "Users", ref metadataChanges);
            // The default value is the integer of UserSetting.NoSettings written as text, which
            // must fit the one-character length given here.
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_60_ANM", "BOY_60_US", "Usersettings", 1, BoolConverter.ToInt32(UserSetting.NoSettings).ToString(), true, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_60_ANM", "BOY_60_F", "Function", 8, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_60_ANM", "BOY_60_IP", "ImagePath", 254, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_60_ANM", "BOY_60_CAT", "Category", 30, ref metadataChanges);

            //EditMenu
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_60_EEM", "BOY_60_MU2", "Menu Uid", 254, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_60_EEM", "BOY_60_OT", "Original Title", 254, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_60_EEM", "BOY_60_NT", "New Title", 254, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_60_EEM", "BOY_60_CAT", "Category", 30, ref metadataChanges);
        }

        public override void SetupMenuItems()
        {
            //Base
            base.SetupMenuItems();

            //Create Menuitem: Add and edit menus form
            AddonData.AddonMenuItemHeader.AddMenuItem("BOY_60_AAEM", LRF.Translation.AddAndEditMenus);
        }

        public override void SetupData()
        {
            //Base
            base.SetupData();

            //Add and edit initial menus
            SetupAddAndEditMenus();
        }

        static void SetupAddAndEditMenus()
        {
            MenuItemController.CreateNewMenus();
            MenuItemController.SetNewMenuTitles();
        }
        #endregion

        #region Execute function of a universal functions addon

        /// <summary>
        /// Looks up the add-menu record for the clicked menu uid and the current user; when there
        /// is none, or its Function is empty, the method returns without doing anything.
        /// </summary>
        void ExecuteUniversalFunction(B1MenuEvent pVal, B1Form eventForm)
        {
            AddMenu f = AddMenuController.GetAddMenus().IsPartOfCollection(pVal.MenuUID, UserInformation.CurrentUser.Username);

            if (f == null || f.Function == string.Empty)
            {
                return;
            }

            try
            {
                // Errors from the function are shown to the user rather than thrown, so one broken
                // configuration does not stop menu event handling.
                UniversalFunctions.Module.ActivateUniversalFunction(AddonData, pVal, eventForm, f.Function);
            }
            catch (Exception ex)
            {
                // The format fills placeholder 0 with the function code, 1 with the menu uid and 2
                // with a line break, and the exception text is then appended in parentheses.
                Notification.MessageBox(string.Format(LRF.Translation.ErrorExecutingUniversalFunctionFromAddAndEditMenuWithMenuUidPleaseCheckYourConfiguration, f.Function, f.MenuUid, Environment.NewLine) + " (" + ex.Message + ")");
            }
        }
        #endregion
    }
}
