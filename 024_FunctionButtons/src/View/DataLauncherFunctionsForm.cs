/*
 * Maintains a list of data-launcher functions, each with a name, program file and arguments, in a
 * matrix bound to @BOY_BUTTONS_DLF. OpenForm loads the saved form layout, or builds and saves it
 * on first use, and then queries the datasource into the matrix. The Add and Remove buttons change
 * only the matrix, while removed saved codes are collected in _functionCodesToDelete. Pressing
 * item "1" writes all rows and the pending deletions through DataLauncherController and reloads
 * the data. Double-clicking a program cell opens a file chooser and writes the chosen path into
 * that cell.
 */
namespace FunctionButtons.View
{
	using System.Collections.Generic;
	using FunctionButtons.Control;
	using FunctionButtons.LRF;
	using FunctionButtons.Model;
	using SBO.QuariFen;
	using SBO.UI;
	using SBO.UI.Dialogs;
	using SBO.UI.Events;
	using SBO.UI.FormItems;
	using SAPbouiCOM;

	/// <summary>
	/// The data launcher functions form.
	/// </summary>
	public class DataLauncherFunctionsForm : ModuleFormAdapter
	{
		#region Constants

		/// <summary>
		/// The form type.
		/// </summary>
		public const string FormType = "BOY_BUTTON_DLF";

		#endregion

		#region Fields

		/// <summary>
		/// The functions to delete.
		/// </summary>
		private readonly List<string> _functionCodesToDelete = new List<string>();


		#endregion

		#region Constructors and Destructors

		/// <summary>
		/// Initializes a new instance of the <see cref="DataLauncherFunctionsForm"/> class.
		/// </summary>
		/// <param name="addonData">
		/// The addon data.
		/// </param>
		public DataLauncherFunctionsForm(AddonData addonData)
			: base(addonData)
		{
		}

		#endregion

		#region Methods

		/// <summary>
		/// The event item.
		/// </summary>
		/// <param name="pVal">
		/// The p val.
		/// </param>
		/// <param name="eventForm">
		/// The event form.
		/// </param>
		public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
		{
			// The base handler runs first; the column-select call below runs for every event and
			// gets this form's type passed in.
			base.EventItem(pVal, eventForm);

			pVal.DisableMatrixColumnSelectEx(FormType, Matrix.Lines.Uid, Matrix.Lines.Columns.Hash);

			// Each handled case returns, so one event triggers at most one action; events from
			// other forms do nothing beyond the lines above.
			if (pVal.FormTypeEx == FormType)
			{
				// Only before-action double-clicks on the Program column of a data row open the
				// chooser; row 0 is excluded.
				if (pVal.BeforeAction && pVal.EventType == BoEventTypes.et_DOUBLE_CLICK && pVal.ItemUID == Matrix.Lines.Uid && pVal.ColUID == Matrix.Lines.Columns.Program && pVal.Row != 0)
				{
					ChooseFile(pVal, eventForm);
					return;
				}

				if (pVal.IsItemPressed(Button.Add))
				{
					AddFunctionLine(pVal, eventForm);
					return;
				}

				if (pVal.IsItemPressed(Button.Remove))
				{
					RemoveFunctionLine(pVal, eventForm);
					return;
				}

				// Item "1" is the form's standard OK/Update button in SAP Business One, and saving
				// is done on that press.
				if (pVal.IsItemPressed("1"))
				{
					UpdateFunctions(eventForm);
				}
			}
		}

		private void UpdateFunctions(B1Form eventForm)
		{
			var matrix = eventForm.Matrixes[Matrix.Lines.Uid];
			// Edited cell values reach the datasource only after FlushToDataSource, so it must run
			// before the rows are read.
			matrix.FlushToDataSource();

			var datasource = eventForm.DBDatasources["@BOY_BUTTONS_DLF"];
			var functions = new List<DataLauncherFunction>();
			// Every datasource row is sent, both new and existing; the controller receives all of
			// them plus the codes to delete.
			for (int idx = 0; idx < datasource.Size; idx++)
			{
				functions.Add(new DataLauncherFunction(datasource.GetValueAsString("Code", idx), datasource.GetValueAsString("U_BOY_NAME", idx), datasource.GetValueAsString("U_BOY_FILE", idx), datasource.GetValueAsString("U_BOY_ARG", idx)));
			}

			DataLauncherController.UpdateDataLauncherFunctions(functions, _functionCodesToDelete);
			// Clearing after the update keeps the same deletions from being sent again on the next
			// save.
			_functionCodesToDelete.Clear();

			// Requerying and reloading makes the matrix show what is now stored, including rows
			// saved by the update.
			datasource.Query();
			matrix.LoadFromDataSource();
		}

		private void RemoveFunctionLine(B1ItemEvent pVal, B1Form eventForm)
		{
			var matrix = eventForm.Matrixes[Matrix.Lines.Uid];
			var datasource = eventForm.DBDatasources["@BOY_BUTTONS_DLF"];

			// GetNextSelectedRow returns -1 when no row is selected, and then no prompt is shown.
			int selectedRow = matrix.GetNextSelectedRow(0, BoOrderType.ot_RowOrder);
			if (selectedRow != -1 && Notification.Prompt(Translation.AreYouSureYouWantToRemoveTheSelectedFunction))
			{
				// GetLineData copies the selected row into the datasource, so the Code read next
				// belongs to that row.
				matrix.GetLineData(selectedRow);

				var code = datasource.GetValueAsString("Code");
				// An empty code means the line was never saved, so there is nothing to delete in
				// the database.
				if (code != string.Empty)
				{
					_functionCodesToDelete.Add(code);
				}

				// The row leaves only the matrix here; the stored record is deleted on the next
				// save through UpdateFunctions.
				matrix.Data.RemoveSelected(pVal, datasource, true, SBO.QuariFen.LRF.SboTranslation.NoLineSelected, false);
			}
		}

		private static void AddFunctionLine(B1ItemEvent pVal, B1Form eventForm)
		{
			var matrix = eventForm.Matrixes[Matrix.Lines.Uid];
			var datasource = eventForm.DBDatasources["@BOY_BUTTONS_DLF"];

			matrix.Data.Add(pVal, datasource, true, Matrix.Lines.Columns.Name, false);
		}

		private static void ChooseFile(B1ItemEvent pVal, B1Form eventForm)
		{
			string filename = OpenFileDialog.ChooseFile();
			// An empty result, such as a cancelled dialog, leaves the cell unchanged.
			if (!string.IsNullOrEmpty(filename))
			{
				eventForm.Matrixes[Matrix.Lines.Uid].Columns[Matrix.Lines.Columns.Program].SetValue(pVal.Row, filename);
			}
		}

		private static B1Form DesignForm()
		{
			// A previously saved layout is reused; the form is built in code only when none
			// exists, and it is then saved for later opens.
			var form = B1Form.GetFromXml(FormType);

			if (form == null)
			{
				form = new B1Form(Translation.DataLauncherFunctions, FormType, BoFormBorderStyle.fbs_Sizable, 600, 280, true);
				form.DBDatasources.Add("@BOY_BUTTONS_DLF");

				var btnAdd = form.Buttons.Add(Button.Add, SBO.QuariFen.LRF.SboTranslation.Add);
				var btnRemove = form.Buttons.Add(Button.Remove, SBO.QuariFen.LRF.SboTranslation.Remove);

				var matrix = form.Matrixes.Add(Matrix.Lines.Uid, 493, 200, BoMatrixSelect.ms_Auto);
				// The Hash column has no datasource binding, while the other four columns are
				// bound to fields of @BOY_BUTTONS_DLF.
				matrix.Columns.AddEditText(Matrix.Lines.Columns.Hash, string.Empty, 25, false,  true);
				matrix.Columns.AddEditText(Matrix.Lines.Columns.Code, string.Empty, 100, false, false, "@BOY_BUTTONS_DLF", "Code");
				matrix.Columns.AddEditText(Matrix.Lines.Columns.Name, SBO.QuariFen.LRF.SboTranslation.Name, 150, true, true, "@BOY_BUTTONS_DLF", "U_BOY_NAME");
				matrix.Columns.AddEditText(Matrix.Lines.Columns.Program, LRF.Translation.Program, 150, true, true, "@BOY_BUTTONS_DLF", "U_BOY_FILE");
				matrix.Columns.AddEditText(Matrix.Lines.Columns.Arguments, SBO.QuariFen.LRF.SboTranslation.Parameters, 150, true, true, "@BOY_BUTTONS_DLF", "U_BOY_ARG");

				matrix.Move(5, 5);
				matrix.PlaceRelatedButtons(5, btnAdd, btnRemove);

				form.AddSupportForHebrewLanguage();

				form.SaveToXML();
			}
			return form;
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// The open form.
		/// </summary>
		public static void OpenForm()
		{
			var form = DesignForm();
			try
			{
				// Freezing hides the query and reload from the user, and finally unfreezes even
				// when either step throws.
				form.Freeze();
				form.DBDatasources["@BOY_BUTTONS_DLF"].Query();
				form.Matrixes[Matrix.Lines.Uid].LoadFromDataSource();
			}
			finally
			{
				form.UnFreeze();
			}
		}

		#endregion

		#region Structs

		/// <summary>
		/// Item uids of the Add and Remove buttons, used both when building the form and when
		/// matching pressed items.
		/// </summary>
		private struct Button
		{
			#region Fields

			public const string Add = "BOY_1";

			public const string Remove = "BOY_2";

			#endregion
		}

		/// <summary>
		/// Uids of the lines matrix (BOY_3) and its columns (BOY_3a to BOY_3e), shared by the
		/// design code and the event handlers.
		/// </summary>
		private struct Matrix
		{
			#region Structs

			public struct Lines
			{
				// ReSharper disable InconsistentNaming
				#region Fields

				public const string Uid = "BOY_3";

				#endregion

				public struct Columns
				{
					#region Fields

					public const string Arguments = "BOY_3e";

					public const string Code = "BOY_3b";

					public const string Hash = "BOY_3a";

					public const string Name = "BOY_3c";

					public const string Program = "BOY_3d";

					#endregion
				}

				// ReSharper restore InconsistentNaming
			}

			#endregion
		}

		#endregion
	}
}
