/*
 * Runs the configuration form for task types, opened from a menu entry whose id equals FormType.
 * The layout is built once and saved as XML, then reused on later openings. Rows live in a data
 * table bound to a grid: adding and removing only edit that table and switch the form to update
 * mode, while stored codes of removed rows wait in _codesToDelete. Saving, through the Update
 * button or button "1" in update mode, hands the de-duplicated rows and pending deletions to
 * TaskTypeController, then reloads the table from the controller.
 */
using System;
using System.Collections.Generic;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using B1TimeTask.Control;
using B1TimeTask.LRF;
using B1TimeTask.Model;

namespace B1TimeTask.View
{
	public class TaskTypeForm : ModuleFormAdapter
	{
		/// <summary>
		/// Serves both as the menu UID checked in EventMenu and as the key for loading the saved
		/// form layout.
		/// </summary>
		public const string FormType = "BOY_38_TT_CONF";

		/// <summary>
		/// Codes of removed rows that were already stored; they are passed to the controller on the
		/// next save and cleared when the form is opened or saved.
		/// </summary>
		readonly List<string> _codesToDelete;

		public TaskTypeForm(AddonData addonData) : base(addonData)
		{
			_codesToDelete = new List<string>();
		}

		public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
		{
			base.EventMenu(pVal, eventForm);

			// Pending deletions from a previous session are dropped before the form is reopened,
			// during the before-action phase.
			if (pVal.MenuUID == FormType && pVal.BeforeAction)
			{
				_codesToDelete.Clear();
				OpenForm();
			}
		}

		public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
		{
			base.EventItem(pVal, eventForm);
			// Applied on every item event, before the form type check below.
			pVal.DisableGridColumnSelect(FormType, Grid.Uid);

			if (pVal.FormTypeEx == FormType)
			{
				if (pVal.IsItemPressed(Button.Add))
				{
					AddNewTaskType(eventForm);
				}
				else if (pVal.IsItemPressed(Button.Remove))
				{
					RemoveSelectedTaskTypes(eventForm);
				}
				else if (pVal.IsItemPressed(Button.Update))
				{
					UpdateTaskTypes(eventForm);
				}
				else if (pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE))
				{
					UpdateTaskTypes(eventForm);
					eventForm.SwitchToOK();
					pVal.BubbleEvent = false;
				}
			}
		}

		/// <summary>
		/// Rows with empty names are skipped, and names are compared case-insensitively; for
		/// "Repair" and "REPAIR" only the first row is kept. Skipped rows are not added to the
		/// deletions.
		/// </summary>
		void UpdateTaskTypes(B1Form eventForm)
		{
			B1DataTable data = eventForm.DataTables[DataTable.Uid];
			List<TaskType> TaskTypes = new List<TaskType>();
			List<string> taskTypeCodes = new List<string>();
			for (int row = 0; row < data.Rows.Count; row++)
			{
				string taskTypeCode = data.GetValueAsString(DataTable.Columns.Code, row);
				string taskTypeName = data.GetValueAsString(DataTable.Columns.Name, row);

				if (!string.IsNullOrEmpty(taskTypeName) && !taskTypeCodes.Contains(taskTypeName.ToUpperInvariant()))//prevent duplicates
				{
					taskTypeCodes.Add(taskTypeName.ToUpperInvariant());
					TaskType TaskType = new TaskType(taskTypeCode, taskTypeName);
					TaskTypes.Add(TaskType);
				}
			}
			// Pending deletions are cleared only after the controller call returns; if it throws,
			// they stay queued.
			TaskTypeController.UpdateTaskTypes(TaskTypes, _codesToDelete);
			_codesToDelete.Clear();
			// Reloading replaces the table with the stored task types, so rows dropped as
			// duplicates or empty disappear from the grid.
			SetData(eventForm);
		}

		void RemoveSelectedTaskTypes(B1Form eventForm)
		{
			if (Notification.Prompt(SboTranslation.AreYouSureYouWantToDeleteTheSelectedLine))
			{
				B1Grid grid = eventForm.Grids[Grid.Uid];

				// Only the first selected row in row order is removed, even when several are
				// selected.
				if (grid.Rows.SelectedRows.Count > 0)
				{
					B1DataTable data = eventForm.DataTables[DataTable.Uid];
					int gridRow = grid.Rows.SelectedRows.Item(0, BoOrderType.ot_RowOrder);
					// The grid row number is translated to the data table index before the code is
					// read from the table.
					int dataTableRowIndex = grid.GetDataTableRowIndex(gridRow);
					string taskTypeCode = data.GetValueAsString(DataTable.Columns.Code, dataTableRowIndex);

					// A code still used in tasks blocks removal; a new, unsaved row has an empty
					// code here.
					if (!TaskController.IsTaskTypeUsedInTasks(taskTypeCode))
					{
						// Rows without a code were never stored, so removing them only needs the
						// table row gone.
						if (!string.IsNullOrEmpty(taskTypeCode))
						{
							_codesToDelete.Add(taskTypeCode);
						}
						data.Rows.Remove(dataTableRowIndex);
						eventForm.SwitchToUpdate();
					}
					else
					{
						Notification.StatusbarError("You cannot remove this task type since it is used in tasks");
					}
				}
				else
				{
					Notification.StatusbarError(Translation.NoRowsHaveBeenSelected);
				}
			}
		}

		/// <summary>
		/// Appends one empty row, puts the cursor in its Name cell and switches to update mode so
		/// it can be saved.
		/// </summary>
		static void AddNewTaskType(B1Form eventForm)
		{
			B1DataTable data = eventForm.DataTables[DataTable.Uid];
			B1DataRows rows = data.Rows;
			rows.Add(1);
			int rowindex = rows.Count - 1; //1 based where 0 based is required in grid
			B1Grid grid = eventForm.Grids[Grid.Uid];
			grid.Columns[DataTable.Columns.Name].Click(rowindex, false);
			eventForm.SwitchToUpdate();
		}

		static void OpenForm()
		{
			B1Form form = DesignForm();
			try
			{
				// Freezing during the fill and grid setup is undone in finally, so an exception
				// still leaves the form unfrozen.
				form.Freeze();
				SetData(form);
				FormatGrid(form);
				form.Update();
			}
			finally
			{
				form.UnFreeze();
			}
		}

		static void SetData(B1Form eventForm)
		{
			try
			{
				eventForm.Freeze();
				List<TaskType> TaskTypes = TaskTypeController.GetTaskTypes();
				B1DataTable data = eventForm.DataTables[DataTable.Uid];
				data.Rows.Clear();
				// The table is sized to the number of task types first, then each row i is filled
				// from TaskTypes[i].
				data.Rows.Add(TaskTypes.Count);
				for (int i = 0; i < data.Rows.Count; i++)
				{
					data.SetValue(DataTable.Columns.Code, i, TaskTypes[i].Code);
					data.SetValue(DataTable.Columns.Name, i, TaskTypes[i].Name);
				}
			}
			finally
			{
				eventForm.UnFreeze();
			}
		}

		static void FormatGrid(B1Form form)
		{
			B1Grid grid = form.Grids[Grid.Uid];
			B1GridColumnEditText codeColumn = grid.EditTextColumns[DataTable.Columns.Code];
			// The code column stays in the table for saving and deleting but is hidden from the
			// user.
			codeColumn.Visible = false;
			B1GridColumnEditText nameColumn = grid.EditTextColumns[DataTable.Columns.Name];
			nameColumn.TitleObject.Caption = SboTranslation.Name;
			grid.AutoResizeColumns();
		}

		static B1Form DesignForm()
		{
			// GetFromXml returns null when no layout was saved yet; only then is the form built
			// with an 8-character code and 30-character name column and saved.
			var form = B1Form.GetFromXml(FormType); //form might already be saved from a previous addon run

			if (form == null)
			{
				form = new B1Form(Translation.SetupTaskTypes, FormType, BoFormBorderStyle.fbs_Sizable, 550, 400, true);
				B1DataTable dataTable = form.DataTables.Add(DataTable.Uid);
				dataTable.Columns.Add(DataTable.Columns.Code, BoFieldsType.ft_AlphaNumeric, 8);
				dataTable.Columns.Add(DataTable.Columns.Name, BoFieldsType.ft_AlphaNumeric, 30);
				B1Grid grid = form.Grids.Add(Grid.Uid, dataTable, 400, 300, BoMatrixSelect.ms_Auto);

				form.Buttons.Add(Button.Add, SboTranslation.Add);
				form.Buttons.Add(Button.Remove, SboTranslation.Remove);

				grid.Move(5, 5);
				grid.PlaceRelatedButtons(5, Button.Add, Button.Remove);
				form.AddSupportForHebrewLanguage();
				form.SaveToXML();
			}

			return form;
		}

		private struct Button
		{
			public const string Add = "BOY_3";
			public const string Remove = "BOY_4";
			public const string Update = "BOY_5";
		}

		private struct DataTable
		{
			public const string Uid = "BOY_1";
			public struct Columns
			{
				public const string Code = "BOY_1a";
				public const string Name = "BOY_1b";
			}
		}

		private struct Grid
		{
			public const string Uid = "BOY_2";
		}
	}
}
