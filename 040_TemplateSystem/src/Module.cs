/*
 * Add-on module that creates the template header and line tables with their fields, puts the save
 * and load template entries into the Edit menu during a right-click on allowed forms, and hands
 * those menu clicks to SaveForm and LoadForm. Its event filter passes menu clicks and right-clicks
 * for all forms but item presses only for the two template dialogs. It also reports usage
 * statistics from the template cache, including how many templates were saved.
 */
using System.Collections.Generic;
using System.Linq;
using TemplateSystem.LRF;
using TemplateSystem.View;
using SBO.QuariFen;
using SBO.DI;
using Metadata = SBO.DI.Metadata;
using SBO.Feedback.Control;
using SBO.Feedback.Model;
using SBO.UI;
using SBO.UI.Events;

namespace TemplateSystem
{
	public class Module : ModuleAdapter
	{
		/// <summary>
		/// Form types on which the template menu entries are never offered; filled in SetupData and
		/// checked in EventRightClick.
		/// </summary>
		private readonly List<string> _formTypeExceptions = new List<string>();
		/// <summary>
		/// Raised by SaveForm after each successful save and reported in ReportFeedback.
		/// </summary>
		internal static int FeedbackUsageCount;

		public Module(AddonData addonData) : base(addonData)
		{
		}

		public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
		{
			base.EventMenu(pVal, eventForm);

			switch(pVal.MenuUID)
			{
				case "BOY_TEMPLATE_SAVE":
					// Only the before-action phase opens a dialog, so each click acts once.
					if(pVal.BeforeAction)
					{
						SaveForm.CollectAndDisplaySaveForm(eventForm);
					}
				break;
				case "BOY_TEMPLATE_LOAD":
					if(pVal.BeforeAction)
					{
						LoadForm.OpenForm(eventForm);
					}
				break;
			}
		}

		public override void EventRightClick(B1RightClickEvent pVal, B1Form eventForm)
		{
			base.EventRightClick(pVal, eventForm);

			// On excepted forms the entries are neither added nor removed.
			if(_formTypeExceptions.Contains(eventForm.TypeEx) == false)
			{
				// The entries are added before the context menu shows and removed in the after
				// phase, so they exist only for that right-click.
				if(pVal.BeforeAction)
				{
					string resourcefolder = AddonData.GetAddonResourceFolder();

					var createPicture = $"{resourcefolder}\\create_template.bmp";
					var getPicture = $"{resourcefolder}\\get_template.bmp";

					B1MenuItem.TopmenuSections.Edit.AddMenuItem("BOY_TEMPLATE_SAVE", Translation.CreateTemplate, createPicture);
					B1MenuItem.TopmenuSections.Edit.AddMenuItem("BOY_TEMPLATE_LOAD", Translation.GetTemplate, getPicture);
				}
				else
				{
					B1MenuItem.RemoveMenuItem("BOY_TEMPLATE_SAVE");
					B1MenuItem.RemoveMenuItem("BOY_TEMPLATE_LOAD");
				}
			}
		}

		public override void SetupTables(ref bool metadataChanges)
		{
			base.SetupTables(ref metadataChanges);

			string name = "Template System: Header";
			string description = "Template System: Lines";

			// Both are plain tables with no business object, read through SQL and written with
			// B1UserTable.
			Metadata.UserDefinedTables.Add("BOY_TEMPLATE", name, SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges);
			Metadata.UserDefinedTables.Add("BOY_TEMPLATE_LINES", description, SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges);
		}

		public override void SetupFields(ref bool metadataChanges)
		{
			base.SetupFields(ref metadataChanges);

			// These sizes bound what can be stored: UID 20 (CollectionController reads it to skip
			// longer UIDs), description and value 250, type 20, and a foreign key of 8 matching
			// the variable in DeleteTemplate.
			Metadata.UserDefinedFields.AddAlphaRegular("BOY_TEMPLATE", "BOY_NAME", "Name", 100, ref metadataChanges);
			Metadata.UserDefinedFields.AddText("BOY_TEMPLATE", "BOY_COMM", "Comments", ref metadataChanges);
			Metadata.UserDefinedFields.AddAlphaRegular("BOY_TEMPLATE", "BOY_TYPE", "Form Type", 50, ref metadataChanges);

			Metadata.UserDefinedFields.AddAlphaRegular("BOY_TEMPLATE_LINES", "BOY_UID", "Item UID", 20, ref metadataChanges);
			Metadata.UserDefinedFields.AddAlphaRegular("BOY_TEMPLATE_LINES", "BOY_DESC", "Item Description", 250, ref metadataChanges);
			Metadata.UserDefinedFields.AddAlphaRegular("BOY_TEMPLATE_LINES", "BOY_VAL", "Item Value", 250, ref metadataChanges);
			Metadata.UserDefinedFields.AddAlphaRegular("BOY_TEMPLATE_LINES", "BOY_TYPE", "Item Type", 20, ref metadataChanges);
			Metadata.UserDefinedFields.AddNumeric("BOY_TEMPLATE_LINES", "BOY_PANE", "Panelevel", 11, ref metadataChanges);
			Metadata.UserDefinedFields.AddAlphaRegular("BOY_TEMPLATE_LINES", "BOY_FK", "Forign Key", 8, ref metadataChanges);
		}

		public override void SetupData()
		{
			base.SetupData();

			// Values are matched against TypeEx with Contains, so an entry listed twice has no
			// extra effect.
			_formTypeExceptions.Add("169");
			_formTypeExceptions.Add("0");
			_formTypeExceptions.Add("866");
			_formTypeExceptions.Add("820");
			_formTypeExceptions.Add("952");
			_formTypeExceptions.Add("198");
			_formTypeExceptions.Add("63771");
			_formTypeExceptions.Add("20100");
			_formTypeExceptions.Add("239");
			_formTypeExceptions.Add("60500");
			_formTypeExceptions.Add("60551");
			_formTypeExceptions.Add("60550");
			_formTypeExceptions.Add("60401");
			_formTypeExceptions.Add("990");
			_formTypeExceptions.Add("772");
			_formTypeExceptions.Add("60508");
			_formTypeExceptions.Add("60268");
			_formTypeExceptions.Add("60777");
			_formTypeExceptions.Add("772");
			_formTypeExceptions.Add("2305");
			_formTypeExceptions.Add("2313");
			_formTypeExceptions.Add("60510");
			_formTypeExceptions.Add("34");
			_formTypeExceptions.Add("31");
			_formTypeExceptions.Add("8003");
			_formTypeExceptions.Add("38");
			_formTypeExceptions.Add("95");
			_formTypeExceptions.Add("999999");
			_formTypeExceptions.Add("4666");
			_formTypeExceptions.Add("285");
			_formTypeExceptions.Add("60601");
			_formTypeExceptions.Add("60014");
			_formTypeExceptions.Add("953");
			_formTypeExceptions.Add("65200");
			_formTypeExceptions.Add("951");
			_formTypeExceptions.Add("60059");
			_formTypeExceptions.Add("60058");
			_formTypeExceptions.Add("60213");

			_formTypeExceptions.Add("BOY_63_01");
			_formTypeExceptions.Add("BOY_63_02");
		}

		public override AddonEventFilter SetupEventFilter()
		{
			// Item presses are limited to the save dialog and the BOY_TEMP_LOAD form type.
			base.EventFilter.Add(SAPbouiCOM.BoEventTypes.et_MENU_CLICK);
		    var itemForms = new[]
		    {
                SaveForm.FormType,
                "BOY_TEMP_LOAD"
            };

            base.EventFilter.Add(SAPbouiCOM.BoEventTypes.et_ITEM_PRESSED, itemForms);
			base.EventFilter.Add(SAPbouiCOM.BoEventTypes.et_RIGHT_CLICK);

			return base.EventFilter;
		}

		public override FeedbackModule ReportFeedback()
		{
			var feedbackModule = new FeedbackModule("BOY_TEMPLATE", "Template System");

			// Statistics are only gathered when the cache is already loaded, so reporting never
			// triggers a database read.
			if(TemplateSystem.Control.TemplateController.IsCached)
			{
				var configurations = TemplateSystem.Control.TemplateController.GetConfigurations();
				feedbackModule.AddEntry(new ModuleEntry("Number of configurations", configurations.Count, Operation.Sum));
				feedbackModule.AddEntry(new ModuleEntry("Usage count", FeedbackUsageCount, Operation.Sum));

				// The Any check guarantees a non-empty list, which Average and Max require; with
				// templates of 3 and 5 lines the entries are 4 and 5.
				if(configurations.Any(x => x.Lines.Count > 0))
				{
					feedbackModule.AddEntry(new ModuleEntry("Average lines", configurations.Average(x => x.Lines.Count), Operation.Sum));
					feedbackModule.AddEntry(new ModuleEntry("Max lines", configurations.Max(x => x.Lines.Count), Operation.Sum));
				}
			}

			return feedbackModule;
		}
	}
}
