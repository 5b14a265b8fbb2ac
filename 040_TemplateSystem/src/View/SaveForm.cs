/*
 * Dialog that turns the current state of a form into a named template. CollectAndDisplaySaveForm
 * gathers candidate lines from the source form through CollectionController, opens the dialog and
 * loads one grid row per line with its Save box cleared, keeping the source form type in a hidden
 * label. Pressing OK reads the ticked rows plus name and comments and passes them to
 * TemplateController.SaveTemplate; the dialog closes only when that succeeds, while Cancel closes
 * it at once.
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
	public class SaveForm : ModuleFormAdapter
	{
		public const string FormType = "BOY_TEMP_SAVE";

		public SaveForm(AddonData addonData) : base(addonData)
		{
		}

		static B1Form DesignForm()
		{
			// A stored XML layout is reused; otherwise the form is built and saved to XML, so the
			// layout is only built once.
			var form = B1Form.GetFromXml(FormType);

			if(form == null)
			{
				form = new B1Form(Translation.CreateTemplate, FormType, BoFormBorderStyle.fbs_Fixed, 550, 570);

				form.UserDatasources.Add(Userdatasource.Name, BoDataType.dt_SHORT_TEXT, 100);
				form.UserDatasources.Add(Userdatasource.Comments, BoDataType.dt_LONG_TEXT);

				B1DataTable dataTable = form.DataTables.Add(DataTable.DataTableNavn.Uid);

				// Column sizes match the user fields: UID 20, description and value 250, type 20.
				dataTable.Columns.Add(DataTable.DataTableNavn.Column.Save, BoFieldsType.ft_AlphaNumeric, 1);
				dataTable.Columns.Add(DataTable.DataTableNavn.Column.Uid, BoFieldsType.ft_AlphaNumeric, 20);
				dataTable.Columns.Add(DataTable.DataTableNavn.Column.Description, BoFieldsType.ft_AlphaNumeric, 250);
				dataTable.Columns.Add(DataTable.DataTableNavn.Column.Value, BoFieldsType.ft_AlphaNumeric, 250);
				dataTable.Columns.Add(DataTable.DataTableNavn.Column.Panelevel, BoFieldsType.ft_Integer, 11);
				dataTable.Columns.Add(DataTable.DataTableNavn.Column.Type, BoFieldsType.ft_AlphaNumeric, 20);

				B1StaticText nameLabel = form.StaticTexts.Add(StaticText.Name, SboTranslation.Name, 100);
				B1StaticText commentsLabel = form.StaticTexts.Add(StaticText.Comments, SboTranslation.Comments, 100);
				B1StaticText templateDataLabel = form.StaticTexts.Add(StaticText.Data , Translation.DataForTemplate, 100);
				B1StaticText hidden = form.StaticTexts.Add(StaticText.Code, string.Empty);
				// This hidden label carries the source form's type from CollectAndDisplaySaveForm
				// to SaveTemplate.
				B1StaticText header = form.StaticTexts.Add(StaticText.FormType, string.Empty);

				hidden.Visible = false;
				header.Visible = false;
				
				B1EditText nameTextBox = form.EditTexts.Add(EditText.Name, SboTranslation.Name, Userdatasource.Name, 400);
				B1EditText commentsTextBox = form.EditTexts.AddTextArea(EditText.Comments, SboTranslation.Comments, Userdatasource.Comments, 400, 50, false);

				form.Buttons.AddOk(Button.Ok, SboTranslation.Create);
				form.Buttons.AddCancel(Button.Cancel, SboTranslation.Cancel);

				B1Grid grid = form.Grids.Add(Grid.Lines, dataTable, 400, 400, BoMatrixSelect.ms_Auto);

				nameLabel.Move(5, 5);
				nameTextBox.PlaceRightTo(nameLabel);
				
				templateDataLabel.PlaceBelow(nameLabel, 10);
				grid.PlaceRightTo(templateDataLabel);
				
				// The 400-unit gap leaves room for the 400-high grid placed beside the data label.
				commentsLabel.PlaceBelow(templateDataLabel, 400);
				commentsTextBox.PlaceRightTo(commentsLabel);
				
				nameLabel.LinkTo(nameTextBox);
				commentsLabel.LinkTo(commentsTextBox);
                
				form.AddSupportForHebrewLanguage();

				form.SaveToXML();
			}

			return form;
		}

		public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
		{
			base.EventItem(pVal, eventForm);

			// Item events for other form types are passed by the module filter as well, so they
			// are ignored here.
			if(pVal.FormTypeEx == FormType)
			{
				if(pVal.IsItemPressed(Button.Cancel))
				{
					eventForm.Close();
				}
				else if(pVal.IsItemPressed(Button.Ok))
				{
					SaveTemplate(eventForm);
				}
			}
		}

		static void FormatGrid(B1Form form)
		{
			var grid = form.Grids[Grid.Lines];
			string name;

			name = DataTable.DataTableNavn.Column.Save;
			// Only Save, Description and Value are editable; Type and Panelevel are hidden but
			// stay in the data table so SaveTemplate can read them.
			grid.CheckBoxColumns[name].SetInfo(true, 45, SboTranslation.Save);

			name = DataTable.DataTableNavn.Column.Uid;
			grid.EditTextColumns[name].SetInfo(false, 60, SboTranslation.GuiItemUid);
			
			name = DataTable.DataTableNavn.Column.Description;
			grid.EditTextColumns[name].SetInfo(true, 150, Translation.GuiItemDescription);

			name = DataTable.DataTableNavn.Column.Value;
			grid.EditTextColumns[name].SetInfo(true, 105, SboTranslation.Value);
			
			name = DataTable.DataTableNavn.Column.Type;
			grid.EditTextColumns[name].Visible = false;
			
			name = DataTable.DataTableNavn.Column.Panelevel;
			grid.EditTextColumns[name].Visible = false;
		}

		public static void CollectAndDisplaySaveForm(B1Form eventForm)
		{
			Notification.StatusbarWarning(Translation.CollectingDataPleaseWait, (BoMessageTime)50);

			// Runs before the dialog is designed, while the source form is still current; that
			// form is frozen only during collection.
			var lines = CollectionController.GetPossibleTemplateEntries(eventForm);

			Notification.StatusbarClear();

			B1Form form = DesignForm();

			try
			{
				// Records the source form's type, which becomes the template's form type on save.
				form.StaticTexts[StaticText.FormType].Caption = eventForm.TypeEx;
				form.Freeze();
				var dataset = new List<B1DataTableRow>();

				foreach(var line in lines)
				{
					var columns = new List<B1DataTableColumn>
					{
						new B1DataTableColumn(DataTable.DataTableNavn.Column.Save, false),
						new B1DataTableColumn(DataTable.DataTableNavn.Column.Uid, line.ItemUid),
						new B1DataTableColumn(DataTable.DataTableNavn.Column.Description, line.ItemDescription),
						new B1DataTableColumn(DataTable.DataTableNavn.Column.Value, line.ItemValue),
						new B1DataTableColumn(DataTable.DataTableNavn.Column.Panelevel, line.Panelevel),
						new B1DataTableColumn(DataTable.DataTableNavn.Column.Type, line.Type)
					};

					dataset.Add(new B1DataTableRow(columns));
				}
				
				var dataTable = form.DataTables[DataTable.DataTableNavn.Uid];

				dataTable.LoadData(dataset);
				FormatGrid(form);
			}
			finally
			{
				form.UnFreeze();
			}
		}

		static void SaveTemplate(B1Form eventForm)
		{
			var name = eventForm.UserDatasources[Userdatasource.Name].ValueAsString;
			var comments = eventForm.UserDatasources[Userdatasource.Comments].ValueAsString;
			var formType = eventForm.StaticTexts[StaticText.FormType].Caption;
			var dataTable = eventForm.DataTables[DataTable.DataTableNavn.Uid];

			// An empty name is rejected before any rows are read, and the dialog stays open.
			if(name != string.Empty)
			{
				var lines = new List<Model.Line>();

				for(int i = 0; i < dataTable.Rows.Count; i++)
				{
					var save = dataTable.GetValueAsString(DataTable.DataTableNavn.Column.Save, i);

					// Only rows whose Save column reads "Y" are turned into lines.
					if(save == "Y")
					{
						var uid = dataTable.GetValueAsString(DataTable.DataTableNavn.Column.Uid, i);
						var description = dataTable.GetValueAsString(DataTable.DataTableNavn.Column.Description, i);
						var value = dataTable.GetValueAsString(DataTable.DataTableNavn.Column.Value, i);
						var type = dataTable.GetValueAsString(DataTable.DataTableNavn.Column.Type, i);
						var panelevel = dataTable.GetValueAsInteger(DataTable.DataTableNavn.Column.Panelevel, i);

						lines.Add(new Model.Line(uid, description, value, type, panelevel));
					}
				}

				// At least one ticked row is required; otherwise an error is shown and the dialog
				// stays open.
				if(lines.Count > 0)
				{
					// A failed header add has already shown its error; the dialog stays open.
					if(!TemplateSystem.Control.TemplateController.SaveTemplate(name, formType, comments, lines)) return;
					Notification.StatusbarSuccess(Translation.TemplateSaved);
					eventForm.Close();
					// Counted only after a successful save.
					Module.FeedbackUsageCount++;
				}
				else
				{
					Notification.StatusbarError(Translation.NoLinesSelectedPleaseSelectAtLeastOneLineBeforeSaving);
				}
			}
			else
			{
				Notification.StatusbarError(Translation.TheTemplateDoesNotHaveAName);
			}
		}

		/// <summary>
		/// Item UIDs of the dialog's controls, shared by DesignForm, FormatGrid and SaveTemplate.
		/// </summary>
		struct Button
		{
			public const string Ok = "BOY_3";
			public const string Cancel = "BOY_4";
		}
		struct DataTable
		{
			public struct DataTableNavn
			{
				public const string Uid = "BOY_12";

				public struct Column
				{
					/// <summary>
					/// These are the dialog data table's own column IDs; TemplateController writes
					/// the values to the table fields by its own names, so these need not match
					/// them.
					/// </summary>
					public const string Save = "U_BOY_CHK";
					public const string Uid = "U_BOY_UID";
					public const string Description = "U_BOY_DESC";
					public const string Value = "U_BOY_VALUE";
					public const string Panelevel = "U_BOY_PANE";
					public const string Type = "U_BOY_TYPE";
				}
			}
		}
		struct EditText
		{
			public const string Name = "BOY_7";
			public const string Comments = "BOY_8";
		}
		struct Grid
		{
			public const string Lines = "BOY_9";
		}
		struct StaticText
		{
			public const string Name = "BOY_1";
			public const string Comments = "BOY_2";
			public const string FormType = "BOY_13";
			public const string Data = "BOY_14";
			public const string Code = "BOY_6";
		}
		struct Userdatasource
		{
			public const string Name = "BOY_10";
			public const string Comments = "BOY_11";
		}
	}
}
