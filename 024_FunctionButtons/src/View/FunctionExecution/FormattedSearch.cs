namespace FunctionButtons.View.FunctionExecution
{
	using SBO.UI;
	using SBO.UI.FormItems;

	/// <summary>
	/// The formatted search.
	/// </summary>
	public static class FormattedSearch
	{
		#region Public Methods

		/// <summary>
		/// The execute.
		/// </summary>
		/// <param name="target">
		/// The target.
		/// </param>
		/// <param name="formattedSearchField">
		/// The formatted search field.
		/// </param>
		/// <param name="targetColumn">
		/// The target column.
		/// </param>
		/// <param name="targetIdentifier">
		/// The target identifier.
		/// </param>
		/// <param name="eventForm">
		/// The event form.
		/// </param>
		public static void Execute(string target, string formattedSearchField, string targetColumn, string targetIdentifier, B1Form eventForm)
		{
			// With no target, focus goes to the search field itself; otherwise to the target item
			// or matrix cell.
			if (target == string.Empty)
			{
				eventForm.Items[formattedSearchField].Focus();
			}
			else
			{
				if (targetColumn != string.Empty)
				{
					var matrix = eventForm.Matrixes[target];
					// Uses the selected row of the target matrix, or row 1 when none is selected, to
					// pick the cell to focus.
					var row = matrix.GetNextSelectedRow();
					matrix.Columns[targetColumn].Focus(row != -1 ? row : 1);
				}
				else
				{
					eventForm.Items[target].Focus();
				}
			}

			if (targetIdentifier != string.Empty)
			{
				// Keys are sent while the target has focus, before the search window opens.
				Connection.SboApplication.SendKeys(targetIdentifier);
			}

			// Open The Search Window
			B1MenuItem.ActivateMenuItem("7425");
		}

		#endregion
	}
}
