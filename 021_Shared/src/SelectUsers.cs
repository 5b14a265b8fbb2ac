/*
 * Provides a select-users dialog that a host form can attach to one of its edit, grid or matrix
 * items. The host forwards its right-click events to HandleRightClickEvent, which shows a menu
 * entry on the target item. It forwards menu events to HandleMenuEvent, which calls OpenForm.
 * OpenForm stores the parent form, item, column, row and item type in user data sources on the
 * dialog. It lists user groups and users and pre-checks the names already in the target. On OK,
 * HandleItemEvent reads those data sources back, writes the checked names joined by semicolons
 * into the target and closes the dialog. The row travels from right-click to menu event through
 * the static _rowIndex.
 */
using SAPbouiCOM;
using System;
using Shared.LRF;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using System.Collections.Generic;
using System.Linq;
using Shared.Model;
using System.Text;
using Shared.Control;
using SBO.Feedback.Control;
using SBO.QuariFen.LRF;

namespace Shared
{
	public static class SelectUsers
	{
		
		/// <summary>
		/// The same string serves as the dialog's form type, its unique name and the menu item id.
		/// </summary>
		private const string SelectUsersMenuItem = "BOY_SBO_SELECTUSERS";

		private const string _uniqueName = SelectUsersMenuItem;
		private const string _okButtonId = "BOY_1";
		private const string _selectUserGridId = "BOY_2";
		private const string _userGreoupDataTableId = "BOY_3";
		/// <summary>
		/// Data sources BOY_4 to BOY_8 carry the parent target from OpenForm to the OK handler. The
		/// dialog is a separate form, so this is how the handler knows where to write.
		/// </summary>
		private const string _uniqueIdUdsId = "BOY_4";
		private const string _parentTargetItemUdsId = "BOY_5";
		private const string _parentTargetItemTypeUdsId = "BOY_6";
		private const string _parentTargetColumnUdsId = "BOY_7";
		private const string _parentTargetRowUdsId = "BOY_8";
		private const string _usergrougButtonId = "BOY_9";
		private const string _B1UP_USERGROUP_UdoForeignName = "BOY_B1UP_USERGROUP";

		#region SelectUsers Specific

		/// <summary>
		/// Reacts only to forms of the dialog type. "BOY_1" and "BOY_9" are the same strings as
		/// _okButtonId and _usergrougButtonId.
		/// </summary>
		public static void HandleItemEvent(B1ItemEvent pVal, B1Form eventForm)
		{
			if (pVal.FormTypeEx == SelectUsers.SelectUsersMenuItem)
			{
				if (pVal.IsItemPressed("BOY_1"))
				{
					Module.FeedbackSelectUsersCount++;
					SelectUsers.UpdateUserSelectionFrmConfiguration(eventForm);
				}
				else if (pVal.IsItemPressed("BOY_9"))
				{
					Shared.View.UserGroupForm.OpenForm();
				}
			}
		}

		/// <summary>
		/// The host passes its own form type, and the dialog opens only when the menu event comes
		/// from that form. The row passed is _rowIndex from the last right-click. For edit items
		/// the row is not read.
		/// </summary>
		public static void HandleMenuEvent(B1MenuEvent pVal, B1Form eventForm, string parentFormType, BoFormItemTypes parentTargetType, string parentTargetItem, string parentTargetColumn = null)
		{
			switch (pVal.MenuUID)
			{
				case SelectUsers.SelectUsersMenuItem:
					if (pVal.BeforeAction == false)
					{
						if (parentFormType == eventForm.TypeEx)
						{
							OpenForm(eventForm, parentTargetType, parentTargetItem, parentTargetColumn, _rowIndex);
						}
					}
					break;
			}
		}

		/// <summary>
		/// Reacts only to the given item on the given form type. When a column is given, only that
		/// column shows the menu. However, _rowIndex is recorded for any right-click on the item,
		/// even on another column. The menu entry is added before the context menu opens and
		/// removed afterwards.
		/// </summary>
		public static void HandleRightClickEvent(B1RightClickEvent pVal, B1Form eventForm, string parentFormType, string parentTargetItem, string parentTargetColumn = null)
		{

			if (pVal.ItemUid == parentTargetItem && eventForm.TypeEx == parentFormType)
			{
				bool isRightclick = true;
				if (String.IsNullOrEmpty(parentTargetColumn) == false)
				{
					isRightclick = pVal.ColUid == parentTargetColumn; 
					_rowIndex = pVal.Row;
				}
				if (isRightclick)
				{
					if (pVal.BeforeAction)
					{
						B1MenuItem.TopmenuSections.Data.AddMenuItem(SelectUsersMenuItem,
							  Translation.SelectUsers);
					}
					else
					{
						B1MenuItem.RemoveMenuItem(SelectUsersMenuItem);
					}
				}
			}
		}

		/// <summary>
		/// Joins the USERNAME of every row whose CHECKED value is "Y". For example, checked rows
		/// "manager" and "G1" give "manager;G1"; the trailing semicolon is cut off. With no checked
		/// rows the result is an empty string.
		/// </summary>
		private static string GetSelectedUsersString(B1DataTable dt)
		{
			string results = String.Empty; 
			for (var i = 0; i < dt.Rows.Count; i++)
			{
				var isChecked = dt.GetValueAsString("CHECKED", i);
				if (isChecked == "Y")
				{
					results += dt.GetValueAsString("USERNAME", i); 
					results += ";"; 
				}
			}
			if (results != String.Empty)
			{
				results = results.Substring(0, results.Length - 1);
			}
			return results;
		}

		/// <summary>
		/// Reads the stored target and the checked names before Close, because the data table
		/// belongs to the dialog being closed. An unsupported item type throws after the dialog has
		/// already closed, leaving _rowIndex unchanged. A parent in OK mode is switched to update
		/// mode so the new value can be saved.
		/// </summary>
		private static void UpdateUserSelectionFrmConfiguration(B1Form formUserSelection )
		{

				var eventFormUniqueId = formUserSelection.UserDatasources[_uniqueIdUdsId].ValueAsString;
				var parentItemUid = formUserSelection.UserDatasources[_parentTargetItemUdsId].ValueAsString;
				var parentItemColumnUid = formUserSelection.UserDatasources[_parentTargetColumnUdsId].ValueAsString;
				var parentItemRow = formUserSelection.UserDatasources[_parentTargetRowUdsId].ValueAsInteger;
				var parentItemType = (BoFormItemTypes)formUserSelection.UserDatasources[_parentTargetItemTypeUdsId].ValueAsInteger;
				var dt = formUserSelection.DataTables[_userGreoupDataTableId];

				var parentForm = B1Form.GetForm(eventFormUniqueId);
				parentForm.Select();

				//Fetch checked rows
				var selectedUsers = GetSelectedUsersString(dt);

				formUserSelection.Close();

				switch (parentItemType)
				{
					case BoFormItemTypes.it_EDIT:
					case BoFormItemTypes.it_EXTEDIT:
						parentForm.Items[parentItemUid].ItemValue = selectedUsers;
						break;
					case BoFormItemTypes.it_GRID:
						parentForm.Grids[parentItemUid].DataTable.SetValue(parentItemColumnUid, parentItemRow, selectedUsers);
						break;
					case BoFormItemTypes.it_MATRIX:
						parentForm.Matrixes[parentItemUid].Columns[parentItemColumnUid].SetValue(parentItemRow, selectedUsers);
						break;
					default:
						throw new Exception("Unsupported parentTargetType in select user");
				}
				if (parentForm.Mode == BoFormMode.fm_OK_MODE)
				{
					parentForm.SwitchToUpdate();
				}
			_rowIndex = -1;
		}

		/// <summary>
		/// Builds or loads the dialog, then fills it while frozen; the finally block unfreezes it
		/// even when a step throws. For item types other than edit, grid or matrix, nothing is
		/// pre-checked.
		/// </summary>
		public static void OpenForm(B1Form eventForm, BoFormItemTypes parentTargetType, string parentTargetItem, string parentTargetColumn = null, int parentTargetRow = 0)
		{
			var frmUserSelection = SelectUsers.DesignFrmSelectUsers();

			try
			{
				//Setup parameters for parent form and 
				frmUserSelection.Freeze();
				frmUserSelection.UserDatasources[_uniqueIdUdsId].ValueAsString = eventForm.UniqueID;
				frmUserSelection.UserDatasources[_parentTargetColumnUdsId].ValueAsString = parentTargetColumn;
				frmUserSelection.UserDatasources[_parentTargetItemUdsId].ValueAsString = parentTargetItem;
				frmUserSelection.UserDatasources[_parentTargetRowUdsId].ValueAsInteger = parentTargetRow;
				frmUserSelection.UserDatasources[_parentTargetItemTypeUdsId].ValueAsInteger = Convert.ToInt32(parentTargetType);
				var alreadySelectedUsers = String.Empty;

				//Prefetch already selected users if any. 
				switch (parentTargetType)
				{
					case BoFormItemTypes.it_EDIT:
					case BoFormItemTypes.it_EXTEDIT:
						alreadySelectedUsers = eventForm.EditTexts[parentTargetItem].ValueAsString;
						break;
					case BoFormItemTypes.it_GRID:
						alreadySelectedUsers = eventForm.Grids[parentTargetItem].DataTable.GetValueAsString(parentTargetColumn, parentTargetRow);
						break;
					case BoFormItemTypes.it_MATRIX:
						alreadySelectedUsers = eventForm.Matrixes[parentTargetItem].Columns[parentTargetColumn].GetValueAsString(parentTargetRow);
						break;
				}

				//Setup datatable
				var dt = frmUserSelection.DataTables[_userGreoupDataTableId];
				var grid = frmUserSelection.Grids[_selectUserGridId];
				var queryStringBuilder = new StringBuilder();

				// Lists user groups from the user-group table and then users from OUSR. The TYPE
				// column is the integer value of SelectUserType, which the TYPE combo below shows
				// as text.
				queryStringBuilder.AppendFormat("SELECT 'N' AS CHECKED, ");
				queryStringBuilder.AppendFormat("Name AS NAME, ");
				queryStringBuilder.AppendFormat("Code AS USERNAME, ");
				queryStringBuilder.AppendFormat("CAST({0} AS VARCHAR(2)) AS TYPE ", Convert.ToInt32(SelectUserType.UserGroup));
				queryStringBuilder.AppendFormat("FROM [@{0}] ", _B1UP_USERGROUP_UdoForeignName);
				queryStringBuilder.AppendFormat("UNION ALL ");
				queryStringBuilder.AppendFormat("SELECT 'N' AS CHECKED, ");
				queryStringBuilder.AppendFormat("U_NAME AS NAME, ");
				queryStringBuilder.AppendFormat("USER_CODE AS USERNAME, ");
				queryStringBuilder.AppendFormat("CAST({0} AS VARCHAR(2)) AS TYPE ", Convert.ToInt32(SelectUserType.User));
				queryStringBuilder.AppendFormat("FROM OUSR WHERE GROUPS <> 99 ");

				dt.ExecuteQuery(queryStringBuilder.ToString());

				// RowsHeader is the grid's row-number column.
				grid.EditTextColumns["RowsHeader"].Width = 22;
				
				var checkbox = grid.CheckBoxColumns["CHECKED"];
				checkbox.Title = String.Empty;
				checkbox.Editable = true;

				var dtName = grid.EditTextColumns["NAME"];
				dtName.Title = SboTranslation.Name;
				dtName.Editable = false;

				var comboType = grid.ComboBoxColumns["TYPE"];
				comboType.Title = SboTranslation.Type;
				comboType.Editable = false;
				comboType.DisplayType = BoComboDisplayType.cdt_Description;
				// Guarded so that a second call on the same grid does not add the two values
				// again.
				if (comboType.ValidValues.Count == 0)
				{
					var validValues = new Dictionary<string, string>()
					{
						{Convert.ToInt32(SelectUserType.User).ToString(), SboTranslation.User},
						{Convert.ToInt32(SelectUserType.UserGroup).ToString(), Translation.UserGroup},
					};
					comboType.SetValidValues(validValues);
				}
				var username = grid.EditTextColumns["USERNAME"];
				username.Title = SboTranslation.Username;
				username.Editable = false;

				grid.AutoResizeColumns();

				// Runs after ExecuteQuery, since the query resets every CHECKED value to "N".
				CheckAlreadySelectedUsers(alreadySelectedUsers, dt);
			}
			finally
			{
				frmUserSelection.UnFreeze();
			}
		}

		/// <summary>
		/// Compares names in lower case, so a stored "MANAGER;g1" checks the rows "manager" and
		/// "G1".
		/// </summary>
		private static void CheckAlreadySelectedUsers(string alreadySelectedUsers, B1DataTable dt)
		{
			var list = GetUserList(alreadySelectedUsers);
			for (var i = 0; i < dt.Rows.Count; i++)
			{
				var username = dt.GetValueAsString("USERNAME", i);
				if (list.Contains(username.ToLowerInvariant()))
				{
					dt.SetValue("CHECKED", i, "Y");
					list.Remove(username);
				}
			}
		}

		/// <summary>
		/// RemoveEmptyEntries drops empty parts, so an empty string gives an empty list and ";;a;"
		/// gives a list with only "a".
		/// </summary>
		private static List<string> GetUserList(string alreadySelectedUsers)
		{
			return alreadySelectedUsers.ToLowerInvariant().Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries).ToList();
		}

		/// <summary>
		/// Tries to load a saved layout by the dialog's unique name first. Otherwise it builds a
		/// fixed 460 by 350 form with the data sources, buttons, data table and grid, and saves it
		/// to XML so the next call loads that layout.
		/// </summary>
		private static B1Form DesignFrmSelectUsers()
		{
			B1Form form = B1Form.GetFromXml(_uniqueName);
			if (form == null)
			{
				form = new B1Form(Translation.SelectUsers, _uniqueName, BoFormBorderStyle.fbs_Fixed, 460, 350, false);

				form.UserDatasources.Add(SelectUsers._uniqueIdUdsId, BoDataType.dt_LONG_TEXT, 30);
				form.UserDatasources.Add(SelectUsers._parentTargetColumnUdsId, BoDataType.dt_LONG_TEXT, 20);
				form.UserDatasources.Add(SelectUsers._parentTargetItemUdsId, BoDataType.dt_LONG_TEXT, 20);
				form.UserDatasources.Add(SelectUsers._parentTargetRowUdsId, BoDataType.dt_LONG_NUMBER);
				form.UserDatasources.Add(SelectUsers._parentTargetItemTypeUdsId, BoDataType.dt_LONG_NUMBER);
				
				form.Buttons.AddOk(SelectUsers._okButtonId, SboTranslation.Ok);
				form.Buttons.AddCancel();
				form.Buttons.AddBottomRight(_usergrougButtonId, Translation.Usergroups, 200);

				var dt = form.DataTables.Add(SelectUsers._userGreoupDataTableId);
				dt.Columns.Add("CHECKED", BoFieldsType.ft_AlphaNumeric, 1);
				dt.Columns.Add("NAME", BoFieldsType.ft_AlphaNumeric, 30);
				dt.Columns.Add("USERNAME", BoFieldsType.ft_AlphaNumeric, 8);

				var grid = form.Grids.Add(SelectUsers._selectUserGridId, dt, 430, 280, BoMatrixSelect.ms_None);
				grid.Move(5, 5);

				form.AddSupportForHebrewLanguage();
				form.SaveToXML();
			}
			return form;
		}

		#endregion

		/// <summary>
		/// Shared by every host form because it is static. It holds -1 until a right-click on a
		/// column records a row, and is set back to -1 after a successful OK.
		/// </summary>
		private static int _rowIndex = -1;
	}
}
