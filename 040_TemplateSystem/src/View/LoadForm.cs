/*
 * Opens a fixed-size dialog for another form, lists the templates saved for that form, and on OK
 * writes each stored line into the matching item of the source form. Delete removes the chosen
 * template and reloads the list. The dialog is laid out in code only once and after that comes
 * from saved XML. Two values carry state between events: the source form's UID sits in a hidden
 * static text, and the chosen template code sits in the user data source bound to the combo.
 * OpenForm sets the source UID before either button can be used.
 */
using System.Collections.Generic;
using TemplateSystem.Control;
using TemplateSystem.LRF;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SAPbouiCOM;

namespace TemplateSystem.View
{
	/// <summary>
	/// Dialog that lists the templates saved for the source form's type and writes the chosen one's
	/// values back into that form.
	/// </summary>
	public class LoadForm : ModuleFormAdapter
	{
		public const string FormType = "BOY_TEMP_LOAD";

		public LoadForm(AddonData addonData) : base(addonData)
		{
		}

		static B1Form DesignForm()
		{
			// A null result means no saved design exists yet, so the form is built in code and
			// saved; later calls take the XML path.
			var form = B1Form.GetFromXml(FormType);

			if(form == null)
			{
				form = new B1Form(Translation.GetTemplate, FormType, BoFormBorderStyle.fbs_Fixed, 330, 100);

				// Eight characters hold the template code that the bound combo writes here;
				// LoadTemplate and DeleteTemplate both read it back.
				form.UserDatasources.Add(Userdatasource.Template, BoDataType.dt_SHORT_TEXT, 8);

				B1StaticText templateLabel = form.StaticTexts.Add(StaticText.Template, SboTranslation.Template, 100);
				// Hidden label that holds the source form's UID across events, as SaveForm keeps
				// its form type.
				B1StaticText sourceForm = form.StaticTexts.Add(StaticText.SourceForm, string.Empty);
				sourceForm.Visible = false;

				// Bound to the Template user data source, so choosing an entry stores its code
				// where the button handlers look for it.
				B1ComboBox templates = form.ComboBoxes.Add(ComboBox.Template, true, Userdatasource.Template, 200);

				form.Buttons.AddOk(Button.Ok, SboTranslation.Ok);
				B1Button cancel = form.Buttons.AddCancel(Button.Cancel, SboTranslation.Cancel);
				B1Button delete = form.Buttons.Add(Button.Delete, SboTranslation.Delete);

				// The label is placed at 5,5 and the combo to its right; the Delete button is
				// placed to the right of Cancel.
				templateLabel.Move(5, 5);
				templates.PlaceRightTo(templateLabel);
				templateLabel.LinkTo(templates);
				delete.PlaceRightTo(cancel);

				form.AddSupportForHebrewLanguage();

				form.SaveToXML();
			}

			return form;
		}

		public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
		{
			// The base handling runs first for every event; the checks below act only on this
			// dialog's type.
			base.EventItem(pVal, eventForm);

			if(pVal.FormTypeEx == FormType)
			{
				if(pVal.IsItemPressed(Button.Cancel))
				{
					eventForm.Close();
				}
				else if(pVal.IsItemPressed(Button.Ok))
				{
					LoadTemplate(eventForm);
				}
				else if(pVal.IsItemPressed(Button.Delete))
				{
					DeleteTemplate(eventForm);
				}
			}
		}

		/// <summary>
		/// Opens the dialog for the given form, listing only the templates of its form type.
		/// </summary>
		public static void OpenForm(B1Form eventForm)
		{
			// Checked before the dialog is built, so a form with no templates gets a status bar
			// error and no empty dialog.
			if(TemplateController.ExistAnyTemplates(eventForm) == false)
			{
				Notification.StatusbarError(Translation.NoTemplatesExistForThisForm);
				return;
			}

			B1Form form = DesignForm();
			// Written on every opening, because a dialog reused from XML still holds the previous
			// source form's UID.
			form.StaticTexts[StaticText.SourceForm].Caption = eventForm.UniqueID;
			form.ComboBoxes[ComboBox.Template].SetValidValues(TemplateController.GetTemplatesAsValidValues(eventForm));
		}

		/// <summary>
		/// Each line is written on its own pane; the source form's pane level is restored
		/// afterwards, as CollectionController does when reading.
		/// </summary>
		static void LoadTemplate(B1Form eventForm)
		{
			var code = eventForm.UserDatasources[Userdatasource.Template].ValueAsString;
			// An empty code skips the lookup. Both an empty code and a null result from
			// GetTemplateLines end in the same "make a choice" error.
			IEnumerable<Model.Line> lines = code == string.Empty ? null : TemplateController.GetTemplateLines(code);

			if(lines == null)
			{
				Notification.StatusbarError(SboTranslation.PleaseMakeAChoice);
				return;
			}

			B1Form sourceForm = B1Form.GetForm(eventForm.StaticTexts[StaticText.SourceForm].Caption);
			// Kept so the finally block can put the source form back on the pane the user was
			// viewing.
			int originalPaneLevel = sourceForm.PaneLevel;

			try
			{
				// Freezing hides the pane switches made line by line. The finally block restores
				// the pane and unfreezes even when an item lookup throws; the exception still
				// propagates and the dialog stays open.
				sourceForm.Freeze();

				foreach(var line in lines)
				{
					sourceForm.PaneLevel = line.Panelevel;

					switch(line.Type)
					{
						case "CHECK_BOX":
							var checkbox = sourceForm.CheckBoxes[line.ItemUid];
							// The box is checked when the saved value equals its ValOn and cleared
							// otherwise. For example, with ValOn "Y", a saved "Y" checks the box
							// and a saved "N" clears it.
							checkbox.Checked = line.ItemValue == checkbox.ValOn;
							break;
						case "OPTION_BUTTON":
							var optionbtn = sourceForm.OptionBtns[line.ItemUid];
							// Only an option whose ValOn matches is selected; options that do not
							// match are left as they are.
							if(line.ItemValue == optionbtn.ValOn)
							{
								optionbtn.Selected = true;
							}
							break;
						case "COMBO_BOX":
							// A combo that had nothing selected was saved empty; there is nothing to
							// select for it.
							if(line.ItemValue != string.Empty)
							{
								sourceForm.Items[line.ItemUid].ItemValue = line.ItemValue;
							}
							break;
						default:
							// Any other item type receives the saved value directly as its
							// ItemValue.
							sourceForm.Items[line.ItemUid].ItemValue = line.ItemValue;
							break;
					}
				}
			}
			finally
			{
				sourceForm.PaneLevel = originalPaneLevel;
				sourceForm.UnFreeze();
			}

			// The dialog closes and the usage count rises only after every line has been written.
			eventForm.Close();
			Module.FeedbackUsageCount++;
		}

		static void DeleteTemplate(B1Form eventForm)
		{
			var code = eventForm.UserDatasources[Userdatasource.Template].ValueAsString;

			if(code == string.Empty)
			{
				Notification.StatusbarError(SboTranslation.PleaseMakeAChoice);
				return;
			}

			// The template is deleted before the list is rebuilt, so the refreshed list no longer
			// contains it.
			TemplateController.DeleteTemplate(code);

			B1Form sourceForm = B1Form.GetForm(eventForm.StaticTexts[StaticText.SourceForm].Caption);
			// Cleared so the deleted code is no longer the current choice when OK or Delete is
			// pressed again.
			eventForm.UserDatasources[Userdatasource.Template].ValueAsString = string.Empty;
			eventForm.ComboBoxes[ComboBox.Template].SetValidValues(TemplateController.GetTemplatesAsValidValues(sourceForm), true);
		}

		/// <summary>
		/// Item UIDs of the dialog; they must match the UIDs in any design already saved to XML.
		/// </summary>
		struct Button
		{
			public const string Ok = "BOY_3";
			public const string Cancel = "BOY_4";
			public const string Delete = "BOY_5";
		}
		struct ComboBox
		{
			public const string Template = "BOY_2";
		}
		struct StaticText
		{
			public const string Template = "BOY_1";
			public const string SourceForm = "BOY_6";
		}
		struct Userdatasource
		{
			public const string Template = "BOY_10";
		}
	}
}
