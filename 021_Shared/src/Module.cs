/*
 * Sets up the shared add-on module. It creates the user tables, fields and master-data objects for
 * user groups, DotNet code snippets and configuration categories, adds their menu entries and
 * declares which form types receive which events. At run time, item events go to SelectUsers, and
 * menu events open the user-group or category forms or switch the current user's right-click
 * style. Each override calls its base method first. The objects in SetupUDO name tables created in
 * SetupTables, so those tables must exist before the objects are set up. ReportFeedback reads list
 * sizes from the controllers and two static counters that other code increments.
 */
using SAPbobsCOM;
using Shared.Control;
using Shared.View;
using System;
using System.Linq;
using System.Reflection;
using SAPbouiCOM;
using SBO.QuariFen;
using Shared.Control;
using Shared.Model;
using Shared.LRF;
using SBO.UI;
using SBO.UI.Events;
using SBO.DI.Metadata;
using SBO.Feedback.Control;
using SBO.Feedback.Model;
using Metadata = SBO.DI.Metadata;

namespace Shared
{
    public class Module : ModuleAdapter
    {
		#region Constructor

		/// <summary>
		/// Passes the add-on data to the base adapter, which exposes it as AddonData for SetupData.
		/// </summary>
		public Module(AddonData addonData) : base(addonData) { }

		#endregion

		#region Feedback

		/// <summary>
		/// Reports the sizes of the cached lists and the two usage counters. The list entries use
		/// Overwrite, while the counters use Append.
		/// </summary>
		public override FeedbackModule ReportFeedback()
		{
			var feedback = new FeedbackModule("BOY_SHARED", "Shared");

			// The four entries below are added only when the user-group cache is filled.
			// GetDotNotCode reads the snippets from the database if its own cache is still empty,
			// so reporting can trigger a query.
			if(UserGroupController.IsCached)
			{
				feedback.AddEntry(new ModuleEntry("User groups", UserGroupController.GetUserGroups().Count,  Operation.Overwrite));
				feedback.AddEntry(new ModuleEntry("Configuration Categories", ConfigurationCategoriesController.GetCategories().Count, Operation.Overwrite));
				feedback.AddEntry(new ModuleEntry("DotNet Snippets", DotNetCodeController.GetDotNotCode().Count, Operation.Overwrite));
				feedback.AddEntry(new ModuleEntry("Select users count", FeedbackSelectUsersCount, Operation.Append)); 
			}
			// Reported on every call, whether or not the user-group cache exists.
			feedback.AddEntry(new ModuleEntry("Html Editor Open Count", HtmlEditorOpenCount, Operation.Append));
			return feedback;
		}

		/// <summary>
		/// SelectUsers increments this once per OK press on the select-users form. Both counters
		/// are static, so they total across all forms, and nothing here resets them.
		/// </summary>
		internal static int FeedbackSelectUsersCount = 0;
		public static int HtmlEditorOpenCount = 0;

		#endregion

		#region 4. Setup Tables

		public override void SetupTables(ref bool metadataChanges)
		{
			base.SetupTables(ref metadataChanges);
			// Each header table is of master-data type and its line tables are of master-data-lines
			// type, which lets the master-data object setup below attach the lines as children.
			Metadata.UserDefinedTables.Add(
				"BOY_B1UP_USERGROUP", "B1UP: UserGroup",
				BoUTBTableType.bott_MasterData, ref metadataChanges);
			Metadata.UserDefinedTables.Add(
				"BOY_B1UP_USERGROUPL", "B1UP: UserGroup Line",
				BoUTBTableType.bott_MasterDataLines, ref metadataChanges);
			Metadata.UserDefinedTables.Add(
				"BOY_B1UP_DOTNETCODE", "B1UP: DotNet code",
				BoUTBTableType.bott_MasterData, ref metadataChanges);
			// The category header has ten line tables, L01 to L10. SetupUDO lists each of them
			// again as a child of the category object, so adding or removing a line table means
			// changing both places.
			Metadata.UserDefinedTables.Add(
				  "BOY_B1UP_CATE",
				  "Config categories",
				  BoUTBTableType.bott_MasterData,
				  ref metadataChanges);
			Metadata.UserDefinedTables.Add(
				"BOY_B1UP_CATE_L01",
				"Config categories - Line 01",
				BoUTBTableType.bott_MasterDataLines,
				ref metadataChanges);
			Metadata.UserDefinedTables.Add(
				"BOY_B1UP_CATE_L02",
				"Config categories - Line 02",
				BoUTBTableType.bott_MasterDataLines,
				ref metadataChanges);
			Metadata.UserDefinedTables.Add(
				"BOY_B1UP_CATE_L03",
				"Config categories - Line 03",
				BoUTBTableType.bott_MasterDataLines,
				ref metadataChanges);
			Metadata.UserDefinedTables.Add(
				"BOY_B1UP_CATE_L04",
				"Config categories - Line 04",
				BoUTBTableType.bott_MasterDataLines,
				ref metadataChanges);
			Metadata.UserDefinedTables.Add(
				"BOY_B1UP_CATE_L05",
				"Config categories - Line 05",
				BoUTBTableType.bott_MasterDataLines,
				ref metadataChanges);
			Metadata.UserDefinedTables.Add(
				"BOY_B1UP_CATE_L06",
				"Config categories - Line 06",
				BoUTBTableType.bott_MasterDataLines,
				ref metadataChanges);
			Metadata.UserDefinedTables.Add(
				"BOY_B1UP_CATE_L07",
				"Config categories - Line 07",
				BoUTBTableType.bott_MasterDataLines,
				ref metadataChanges);
			Metadata.UserDefinedTables.Add(
				"BOY_B1UP_CATE_L08",
				"Config categories - Line 08",
				BoUTBTableType.bott_MasterDataLines,
				ref metadataChanges);
			Metadata.UserDefinedTables.Add(
				"BOY_B1UP_CATE_L09",
				"Config categories - Line 09",
				BoUTBTableType.bott_MasterDataLines,
				ref metadataChanges);
			Metadata.UserDefinedTables.Add(
				"BOY_B1UP_CATE_L10",
				"Config categories - Line 10",
				BoUTBTableType.bott_MasterDataLines,
				ref metadataChanges);
		}

		#endregion

		#region 5. Setup Fields
		/// <summary>
		/// Once the right-click has been handled (BeforeAction false), the BOY_B1UP_RCSUB menu is
		/// removed. The two style-switch cases in EventMenu look it up with GetMenuItem, so they
		/// rely on it existing while the context menu is open.
		/// </summary>
		public override void EventRightClick(B1RightClickEvent pVal, B1Form eventForm)
		{
			base.EventRightClick(pVal, eventForm);

			if(pVal.BeforeAction == false)
			{
				B1MenuItem.RemoveMenuItem("BOY_B1UP_RCSUB");
			}
		}
		/// <summary>
		/// Adds the user fields. In SAP Business One each field name gets a U_ prefix in the table,
		/// which is why ConfigurationCategory binds Description to U_BOY_DESCRIPTION.
		/// </summary>
		public override void SetupFields(ref bool metadataChanges)
		{
			base.SetupFields(ref metadataChanges);

			// Length 8 matches the 8-character USERNAME column of the select-users data table.
			Metadata.UserDefinedFields.AddAlphaRegular(
				"BOY_B1UP_USERGROUPL", "BOY_USER", "UserCode", 8,
				ref metadataChanges);
			Metadata.UserDefinedFields.AddText(
				"BOY_B1UP_DOTNETCODE", "BOY_DOTDYCO", "Code",
				ref metadataChanges);
			// One character long, with the integer value of DotNetProgrammingLanauge.CSharp as its
			// default text. The language values stored here must therefore stay single digits, 0
			// to 9.
			Metadata.UserDefinedFields.AddAlphaRegular(
				"BOY_B1UP_DOTNETCODE", "BOY_DOTDYCOL", "Language",
				1, Convert.ToInt32(DotNetProgrammingLanauge.CSharp).ToString(), true, ref metadataChanges);
			Metadata.UserDefinedFields.AddAlphaRegular(
				"BOY_B1UP_DOTNETCODE", "BOY_DOTDYCOR", "References",
				254, ref metadataChanges);
			Metadata.UserDefinedFields.AddAlphaRegular(
				"BOY_B1UP_DOTNETCODE", "BOY_DOTDYCOU", "Using/Imports",
				254, ref metadataChanges);

			// Adds a numeric right-click style field to the users table OUSR. Its default is the
			// integer value of UserRightClickStyle.ConfigurationMode.
			Metadata.UserDefinedFields.AddNumeric(
				"OUSR",
				"BOY_B1UP_RCS",
				"Right Click Style",
				11, Convert.ToInt32(UserRightClickStyle.ConfigurationMode).ToString(), true, ref metadataChanges);

			Metadata.UserDefinedFields.AddAlphaRegular(
				"BOY_B1UP_CATE",
				"BOY_DESCRIPTION",
				"Description",
				254,
				ref metadataChanges);

		}

        #endregion

        #region 6. Setup UDO

        /// <summary>
        /// Registers three master-data objects, each searchable by Code and Name. The category
        /// object's code BOY_B1UP_CONFIGCATE differs from its table BOY_B1UP_CATE. That code also
        /// appears as a menu id in SetupData and as a form type in SetupEventFilter.
        /// </summary>
        public override void SetupUDO(ref bool metadataChanges)
        {
            base.SetupUDO(ref metadataChanges);

            UserDefinedObjectsSearchFields userGroupFields = new UserDefinedObjectsSearchFields();
            userGroupFields.Add("Code", "Code");
            userGroupFields.Add("Name", "Name");

            UserDefinedObjectsLines userGroupLines = new UserDefinedObjectsLines();
            userGroupLines.Add("BOY_B1UP_USERGROUPL");

            Metadata.UserDefinedObjects.AddMasterDataUdo(
                "BOY_B1UP_USERGROUP",
                "Usergroup",
                "BOY_B1UP_USERGROUP",
                false,
                true,
                false,
                userGroupFields,
                userGroupLines,
                ref metadataChanges);

            UserDefinedObjectsSearchFields dotNetFields = new UserDefinedObjectsSearchFields();
            dotNetFields.Add("Code", "Code");
            dotNetFields.Add("Name", "Name");
            // The DotNet code object has no line tables, so this call uses the overload without a
            // lines list.
            Metadata.UserDefinedObjects.AddMasterDataUdo(
                "BOY_B1UP_DOTNETCODE",
                "DotNet code",
                "BOY_B1UP_DOTNETCODE",
                false,
                true,
                false,
                dotNetFields,
                ref metadataChanges);

            UserDefinedObjectsSearchFields configCategoryFields = new UserDefinedObjectsSearchFields();
            configCategoryFields.Add("Code", "Code");
            configCategoryFields.Add("Name", "Name");

            UserDefinedObjectsLines configCategoryLines = new UserDefinedObjectsLines();
            configCategoryLines.Add("BOY_B1UP_CATE_L01");
            configCategoryLines.Add("BOY_B1UP_CATE_L02");
            configCategoryLines.Add("BOY_B1UP_CATE_L03");
            configCategoryLines.Add("BOY_B1UP_CATE_L04");
            configCategoryLines.Add("BOY_B1UP_CATE_L05");
            configCategoryLines.Add("BOY_B1UP_CATE_L06");
            configCategoryLines.Add("BOY_B1UP_CATE_L07");
            configCategoryLines.Add("BOY_B1UP_CATE_L08");
            configCategoryLines.Add("BOY_B1UP_CATE_L09");
            configCategoryLines.Add("BOY_B1UP_CATE_L10");

            Metadata.UserDefinedObjects.AddMasterDataUdo(
                "BOY_B1UP_CONFIGCATE",
                "Config categories",
                "BOY_B1UP_CATE",
                false,
                true,
                false,
                configCategoryFields,
                configCategoryLines,
                ref metadataChanges);
        }

        #endregion

        #region 7. Events

        /// <summary>
        /// Every item event is passed on. SelectUsers.HandleItemEvent itself ignores forms that are
        /// not of the select-users type.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            SelectUsers.HandleItemEvent(pVal, eventForm);
        }

        /// <summary>
        /// Each case acts only after the menu action (BeforeAction false). The case strings must
        /// match the menu ids added in SetupData and by the right-click code.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            switch (pVal.MenuUID)
            {
                case "BOY_B1UP_SHARED":
					if (!pVal.BeforeAction)
					{
						UserGroupForm.OpenForm();
					}
                    break;
                case "BOY_B1UP_CONFIGCATE":
					if (!pVal.BeforeAction)
					{
						ConfigCategoriesForm.OpenForm();
					}
					break;
				// Stores configuration mode for the current user and removes the option that was
				// just clicked. It then adds the opposite option under BOY_B1UP_RCSUB, so the menu
				// always offers the mode the user is not in.
				case "BOY_B1UP_RCSTCM":
					if(!pVal.BeforeAction)
					{
						UserRightClickStyleController.UpdateRightClickStyleForCurrentUser(UserRightClickStyle.ConfigurationMode);
						B1MenuItem.RemoveMenuItem("BOY_B1UP_RCSTCM");
						RightClickController.AddSwitchToSubmenuOption(B1MenuItem.GetMenuItem("BOY_B1UP_RCSUB"));
					}
					break;
				// Mirror of the case above: it stores submenu mode and offers switching back to
				// configuration mode.
				case "BOY_B1UP_RCSTSM":
					if (!pVal.BeforeAction)
					{
						UserRightClickStyleController.UpdateRightClickStyleForCurrentUser(UserRightClickStyle.SubmenuMode);
						B1MenuItem.RemoveMenuItem("BOY_B1UP_RCSTSM");
						RightClickController.AddSwitchToConfigurationMode(B1MenuItem.GetMenuItem("BOY_B1UP_RCSUB"));
					}
					break;
            }
        }

		#endregion

		/// <summary>
		/// These menu ids are the ones EventMenu handles to open the user-group and category forms.
		/// </summary>
		public override void SetupData()
		{
			AddonData.AddonMenuItemHeader.AddMenuItem("BOY_B1UP_SHARED", Translation.Usergroups, 99);
			AddonData.AddonMenuItemHeader.AddMenuItem("BOY_B1UP_CONFIGCATE", Translation.ConfigurationCategories, 98);
		}

		/// <summary>
		/// Lists, per event type, the form types that receive it. BOY_SBO_SELECTUSERS must stay in
		/// the item-pressed list, or SelectUsers.HandleItemEvent never sees its OK and user-group
		/// button presses.
		/// </summary>
		public override AddonEventFilter SetupEventFilter()
		{
			EventFilter.Add(BoEventTypes.et_CLICK, new[] { "BOY_B1UP_USERGROUP" });
			EventFilter.Add(BoEventTypes.et_ITEM_PRESSED, new[] { "BOY_SBO_SELECTUSERS", "BOY_B1UP_USERGROUP", "BOY_B1UP_DOTNET", "BOY_B1UP_DOTNETEI", "BOY_B1UP_CONFEI", "BOY_B1UP_CONFIGCATE", "BOY_B1UP_UGIE" });
			EventFilter.Add(BoEventTypes.et_FORM_DATA_LOAD, new[] { "BOY_B1UP_CONFIGCATE", "BOY_B1UP_DOTNET", "BOY_B1UP_USERGROUP" });
			EventFilter.Add(BoEventTypes.et_FORM_DATA_ADD, new[] { "BOY_B1UP_CONFIGCATE" });
			EventFilter.Add(BoEventTypes.et_FORM_DATA_DELETE, new[] { "BOY_B1UP_CONFIGCATE" });
			EventFilter.Add(BoEventTypes.et_FORM_DATA_UPDATE, new[] { "BOY_B1UP_CONFIGCATE" });

			return EventFilter;
		}
	}
}
