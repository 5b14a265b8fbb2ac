/*
 * Switches form items, or single matrix or grid columns, between enabled and disabled or between
 * shown and hidden, for macro commands. The single-target methods get one item and column from a
 * keyword through DynamicItemData. The mass methods act on every item and column pair that
 * B1DynamicSyntax matches in the argument text. A column id of "0" targets the item itself, and
 * any other id targets that column. The show and hide methods move the form to the item's FromPane
 * before the change and restore the original pane level in a finally block.
 */
using SBO.Businesslogic;
using UFB1 = SBO.UI.FormItems;
using UniversalFunctions.Model;

namespace UniversalFunctions.Functions.Macro.Control
{
	using SBO.UI;
	using SAPbouiCOM;
	using UniversalFunctions.Functions.Macro.Scripter.Control;

	public static class ItemController
	{
		public static void EnableDisableCommand(IFunctionActivationArguments activationsArguments,string arguments, bool enabled)
		{
			string namestore;
			string storeitemUid;
			string columnUid;
			string type;

			// Only the item uid and column uid are read, and an empty item uid makes the call do
			// nothing.
			DynamicItemData.GetItemColumnAndTypeByKeyword(arguments, out namestore, out storeitemUid, out columnUid, out type);

			if (storeitemUid != string.Empty)
			{
				var item = activationsArguments.CurrentForm.Items[storeitemUid];

				if (columnUid == "0")
					item.Enabled = enabled;
				else
				{
					// Matrix and grid columns are reached through the form's Matrixes and Grids
					// collections by the same uid, and Editable is set on them rather than
					// Enabled.
					if (item.Type == BoFormItemTypes.it_MATRIX)
						activationsArguments.CurrentForm.Matrixes[storeitemUid].Columns[columnUid].Editable =
							enabled;
					else if (item.Type == BoFormItemTypes.it_GRID)
						activationsArguments.CurrentForm.Grids[storeitemUid].Columns[columnUid].Editable = enabled;
					else
						item.Visible = enabled;
				}
			}
		}

		public static void ShowHideCommand(B1Form currentForm, string arguments, bool show)
		{
			string namestore;
			string ItemUID;
			string columnUid;
			string type;

			DynamicItemData.GetItemColumnAndTypeByKeyword(arguments, out namestore, out ItemUID, out columnUid, out type);

			if (ItemUID != string.Empty)
			{
				// The pane level is saved first so that the finally block can put it back even
				// when a lookup or property set throws.
				int oldpanelevel = currentForm.PaneLevel;
				try
				{

					var item = currentForm.Items[ItemUID];
					if (currentForm.PaneLevel != item.FromPane)
						currentForm.PaneLevel = item.FromPane;
					if (columnUid == "0")
						item.Visible = show;
					else
					{
						var itemType = item.Type;
						if (itemType == BoFormItemTypes.it_MATRIX)
						{
							var ma = new UFB1.B1Matrix(item.InnerItem, currentForm);
							ma.Columns[columnUid].Visible = show;
						}
						else if (itemType == BoFormItemTypes.it_GRID)
						{
							var ma = new UFB1.B1Grid(item.InnerItem, currentForm);
							ma.Columns[columnUid].Visible = show;
						}
						else
							item.Visible = show;
					}
				}
				finally
				{
					currentForm.PaneLevel = oldpanelevel;
				}
			}
		}

		public static void MassEnableDisableCommand(IFunctionActivationArguments activationsArguments, string arguments, bool enabled)
		{
			// Each match carries its own ItemUid and ColumnUid. Unlike MassShowHideCommand, this
			// loop neither changes the pane nor freezes the form, and an empty match list changes
			// nothing.
			var items = B1DynamicSyntax.GetItemPatternMatches(arguments);

			foreach (var item in items)
			{
				UFB1.B1Item itemToMod = activationsArguments.CurrentForm.Items[item.ItemUid];

				if (item.ColumnUid == "0")
					itemToMod.Enabled = enabled;
				else
				{
					if (itemToMod.Type == BoFormItemTypes.it_MATRIX)
					{
						var ma = new UFB1.B1Matrix(itemToMod.InnerItem, activationsArguments.CurrentForm);
						ma.Columns[item.ColumnUid].Editable = enabled;
					}
					else if (itemToMod.Type == BoFormItemTypes.it_GRID)
					{
						var grid = new UFB1.B1Grid(itemToMod.InnerItem, activationsArguments.CurrentForm);
						grid.Columns[item.ColumnUid].Editable = enabled;
					}
					else
						itemToMod.Visible = enabled;
				}
			}
		}

		public static void MassShowHideCommand(B1Form currentForm, string arguments, bool show)
		{
			var items = B1DynamicSyntax.GetItemPatternMatches(arguments);
			int oldpanelevel = currentForm.PaneLevel;
			// Freezing holds back redrawing while several items change. The finally block restores
			// the pane captured before the loop, then unfreezes, so the form is unfrozen even if
			// an item lookup throws.
			currentForm.Freeze();
			try
			{

				foreach (var item in items)
				{
					var itemToMod = currentForm.Items[item.ItemUid];
					if (currentForm.PaneLevel != itemToMod.FromPane)
						currentForm.PaneLevel = itemToMod.FromPane;
					if (item.ColumnUid == "0")
						itemToMod.Visible = show;
					else
					{
						var itemType = itemToMod.Type;
						if (itemType == BoFormItemTypes.it_MATRIX)
						{
							var ma = new UFB1.B1Matrix(itemToMod.InnerItem, currentForm);
							ma.Columns[item.ColumnUid].Visible = show;
						}
						else if (itemType == BoFormItemTypes.it_GRID)
						{
							var ma = new UFB1.B1Grid(itemToMod.InnerItem, currentForm);
							ma.Columns[item.ColumnUid].Visible = show;
						}
						else
							itemToMod.Visible = show;
					}
				}
			}
			finally
			{
				currentForm.PaneLevel = oldpanelevel;
				currentForm.UnFreeze();
			}
		}
	}
}
