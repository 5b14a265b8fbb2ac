/*
 * Saves a ValidationConfig as a new record of the BOY_40_CONFIG user object, copying each setting
 * into its U_BOY_ field and each SQL condition result into a child line. RemoveUdo deletes records
 * by DocEntry. Universal functions referenced by the configuration are checked, but a missing one
 * only triggers a message box, and the record is still added.
 */
using System;
using System.Collections.Generic;
using ValidationSystem.Model;

namespace ValidationSystem.Control
{
	public static class UdoController
	{
		/// <summary>
		/// Trigger, SqlCondition, NoCondition and SimpleCondition are dereferenced without checks,
		/// so each must be set. Enum and flag values are stored as their integer values.
		/// </summary>
		public static void AddUdoObject(ValidationConfig validationConfig)
		{
			var udo = new SBO.DI.B1UserObjectDocument("BOY_40_CONFIG");
			udo["U_BOY_ACS"].ValueAsInteger = Convert.ToInt32(validationConfig.Trigger.ActionSuccess);
			udo["U_BOY_AKT"].ValueAsString = validationConfig.Active ? "Y" : "N";
			udo["U_BOY_ASQL"].ValueAsString = validationConfig.SqlCondition.Sql;
			udo["U_BOY_BEA"].ValueAsInteger = Convert.ToInt32(validationConfig.Trigger.BeforeAction);
            // CharPressed and RowIndex are written only when non-zero, so a zero leaves the field
            // as the new record has it.
            if (validationConfig.Trigger.CharPressed != 0)
            {
                udo["U_BOY_CHP"].ValueAsInteger = validationConfig.Trigger.CharPressed;
            }
            udo["U_BOY_MODI"].ValueAsInteger = Convert.ToInt32(validationConfig.Trigger.CharPressedModifiers);
			udo["U_BOY_COL"].ValueAsString = validationConfig.Trigger.ColumnUid;
			udo["U_BOY_COMM"].ValueAsString = validationConfig.Comments;
			udo["U_BOY_TYPE"].ValueAsInteger = Convert.ToInt32(validationConfig.ConditionType);
			udo["U_BOY_EVT"].ValueAsInteger = Convert.ToInt32(validationConfig.Trigger.EventType);
			udo["U_BOY_MODE"].ValueAsInteger = Convert.ToInt32(validationConfig.Trigger.FormMode);
			udo["U_BOY_FORM"].ValueAsString = validationConfig.Trigger.FormType;
			udo["U_BOY_INE"].ValueAsInteger = Convert.ToInt32(validationConfig.Trigger.InnerEvent);
			udo["U_BOY_ITC"].ValueAsInteger = Convert.ToInt32(validationConfig.Trigger.ItemChanged);
			udo["U_BOY_BBE"].ValueAsInteger = Convert.ToInt32(validationConfig.Trigger.BubbleEvent);
			udo["U_BOY_ITM"].ValueAsString = validationConfig.Trigger.ItemUid;
			udo["U_BOY_MENU"].ValueAsString = validationConfig.Trigger.MenuUid;
			udo["U_BOY_NAME"].ValueAsString = validationConfig.Name;
			udo["U_BOY_NUP"].ValueAsString = validationConfig.NoCondition.UniversalFunction;
            if (validationConfig.Trigger.RowIndex != 0)
            {
                udo["U_BOY_ROW"].ValueAsInteger = validationConfig.Trigger.RowIndex;
            }
			udo["U_BOY_SCOL"].ValueAsString = validationConfig.SimpleCondition.ColumnUid;
			udo["U_BOY_SCOM"].ValueAsInteger = Convert.ToInt32(validationConfig.SimpleCondition.ConditionComparer);
			udo["U_BOY_SITM"].ValueAsString = validationConfig.SimpleCondition.ItemUid;
			udo["U_BOY_SVAL"].ValueAsString = validationConfig.SimpleCondition.Value;
			udo["U_BOY_STYP"].ValueAsInteger = Convert.ToInt32(validationConfig.SimpleCondition.ValueType);
			udo["U_BOY_SUF"].ValueAsString = validationConfig.SimpleCondition.UniversalFunction;
			udo["U_BOY_SORT"].ValueAsInteger = validationConfig.Sort;
			// UserSetting is stored as the decimal text of its integer value in a string field.
			udo["U_BOY_USRS"].ValueAsString = Convert.ToInt32(validationConfig.UserSetting).ToString();
			udo["U_BOY_USR"].ValueAsString = validationConfig.Users;
			// The same existence check is applied to the no-condition function, the
			// simple-condition function and each result line's function.
			if (!string.IsNullOrEmpty(validationConfig.NoCondition.UniversalFunction) && !UniversalFunctions.Control.UniversalFunctionController.ExistUniversalFunction(validationConfig.NoCondition.UniversalFunction))
			{
				SBO.UI.Notification.MessageBox(string.Format(LRF.Translation.UniversalFunctionDoesNotExist, validationConfig.NoCondition.UniversalFunction));
			}

			if (!string.IsNullOrEmpty(validationConfig.SimpleCondition.UniversalFunction) && !UniversalFunctions.Control.UniversalFunctionController.ExistUniversalFunction(validationConfig.SimpleCondition.UniversalFunction))
			{
				SBO.UI.Notification.MessageBox(string.Format(LRF.Translation.UniversalFunctionDoesNotExist, validationConfig.SimpleCondition.UniversalFunction));
			}

			var udoChildLines = udo.Childs["BOY_40_CONFIGLINES"];
			foreach (var configLine in validationConfig.SqlCondition.ConditionResults)
			{
				var line = udoChildLines.Lines.Add();
				line["U_BOY_RES"].ValueAsString = configLine.ConditionResult;
				line["U_BOY_UF"].ValueAsString = configLine.UniversalFunction;
				if (!string.IsNullOrEmpty(configLine.UniversalFunction) && !UniversalFunctions.Control.UniversalFunctionController.ExistUniversalFunction(configLine.UniversalFunction))
				{
					SBO.UI.Notification.MessageBox(string.Format(LRF.Translation.UniversalFunctionDoesNotExist, configLine.UniversalFunction));
				}
			}

			// With no condition results, one blank child line is added, so every saved record has
			// at least one line.
			if (validationConfig.SqlCondition.ConditionResults.Count == 0)
			{
				udo.Childs["BOY_40_CONFIGLINES"].Lines.Add();
			}

			udo.Add();
		}

		/// <summary>
		/// Reuses one document object, loading each existing DocEntry by key before removing it.
		/// Entries whose record does not exist are skipped.
		/// </summary>
		public static void RemoveUdo(IEnumerable<int> docEntriesToRemove)
		{
			var udo = new SBO.DI.B1UserObjectDocument("BOY_40_CONFIG");
			foreach (var docEntry in docEntriesToRemove)
			{
				if (udo.ExistRecord(docEntry))
				{
					udo.GetByKey(docEntry);
					udo.Remove();
				}
			}
		}
	}
}
