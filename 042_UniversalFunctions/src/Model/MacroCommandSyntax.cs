/*
 * Macro command kinds numbered from 1 in declaration order, 51 in all, so WriteToEventLogWithType
 * is 51.
 */
using System;

namespace UniversalFunctions.Model
{
	public enum MacroCommandSyntax
	{
		Activate = 1,
		ActivateWithMenuUid,
		Focus,
		Click,
		DoubleClick,
		/// <summary>
		/// Set keeps the value 6 through its place in the list, so inserting or removing any member
		/// above a later one shifts every value after it.
		/// </summary>
		[Obsolete("Use the Transfer command instead")]
		Set,
		Transfer,
		TransferBack,
		Blank,
		Enable,
		Disable,
		Show,
		Hide,
		UpperCase,
		LowerCase,
		FirstCase,
		BackColor,
		ForeFolor,
		StatusBar,
		MessageBox,
		PromptWith2Args,
		PromptWith3Args,
		PromptWith4Args,
		PromptWith5Args,
		PromptWith6Args,
		PromptWith7Args,
		Uf,
		UserQuery,
		Block,
		Close,
		SetFormTitle,
		Freeze,
		UnFreeze,
		Panelevel,
		Sleep,
		SendKeys,
		AutoPressNextPopup0Args,
		AutoPressNextPopup1Args,
		AutoPressNextPopup2Args,
		ExecuteSql,
		ActivateWithUserTable,
		CloseParent,
		B1PrintAndDelivery,
		MassHide,
		MassShow,
		MassEnable,
		MassDisable,
		PopFormStack,
		ActivateWithDefaultForm,
		WriteToEventLog,
		WriteToEventLogWithType
	}
}
