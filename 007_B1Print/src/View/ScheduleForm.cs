/*
 * Drives a form that defines scheduled mass-delivery runs. It builds the form or loads it from
 * stored XML, fills its combos and defaults, and reacts to item, menu, right-click and data-load
 * events. Filter settings are bound to the @BOY_85_SCHEDULES table. Timing fields live in user
 * data sources: SaveSchedule turns them into a ScheduleModel, and LoadScheduleInformation reads
 * them back through ScheduleController. Both are keyed by the GUID kept in U_BOY_CONFID.
 * HandlePaneChange picks the filter pane and visible controls from the chosen mass-delivery
 * configuration, ChangeScheduleRecurrencePane picks the sub-pane for the recurrence type, and
 * Preview reuses MassDeliveryForm with values read from the bound table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.Businesslogic;
using SBO.Enviroment;
using B1Print.LRF;
using SBO.UI;
using static SBO.UI.B1Conditions;
using SBO.UI.Events;
using SBO.UI.FormItems;
using B1Print.Control;
using B1Print.Model;
using Shared.Control;
using Shared.Model;
using Translation = B1Print.LRF.Translation;

namespace B1Print.View
{
	/// <summary>
	/// Form adapter for a single form type. Its handlers first check FormType or TypeEx so they act
	/// only on this form. All item, data-source and folder UIDs it uses are the private constant
	/// structs at the end of the class.
	/// </summary>
	public class ScheduleForm : ModuleFormAdapter
	{
		#region Var

		/// <summary>
		/// Stored in every ScheduleModel that SaveSchedule builds, next to ServerPath.
		/// </summary>
		private const string ComponentName = "B1PD";
		/// <summary>
		/// Used to filter incoming events, as the key for GetFromXml when the form is built, and
		/// for the auto-number setup in EventItem and EventMenu.
		/// </summary>
		public const string FormType = "BOY_85_SFPRINT";
		/// <summary>
		/// Passed as the last ScheduleModel argument on every insert or update.
		/// </summary>
		public const string ServerPath = @"\Components\B1PD\B1PrintComponent.exe";
		/// <summary>
		/// Shared sentinel. It is the "All" entry in the BP group combo and the default-selection
		/// entry in the report configuration combo, and HandlePaneChange compares the derived form
		/// type with it. In OpenPreviewForm a group equal to int.Parse of this value, -1, means no
		/// group filter.
		/// </summary>
		private const string BpGroupAllValue = "-1";

		#endregion

		#region Constructor

		/// <summary>
		/// The AddonData passed here is used later through the AddonData member, for example to
		/// find the resource folder for the right-click menu icon.
		/// </summary>
		public ScheduleForm(AddonData addonData) : base(addonData)
		{
		}

		#endregion

		#region EventHandlers

		#region EventItem

		/// <summary>
		/// Routes item events. Only the first matching branch of the else-if chain runs per event,
		/// so a new branch must go where its test cannot be taken by an earlier one.
		/// </summary>
		public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
		{
			// The base handler runs before any routing here.
			base.EventItem(pVal, eventForm);

			// Called for every item event, before the form-type check. "BOY_30" is the same UID as
			// EditText.Name, which is the field that gets the auto number.
			pVal.SetNextAutoNumberOnActionSucess(FormType, "BOY_30");
			
			// Everything below applies only to events raised by this form type.
			if (pVal.FormTypeEx == FormType)
			{
				// The Filter folder is handled before the action, so the pane is set and the
				// controls are shown or hidden before the folder switches.
				if (pVal.IsItemPressed(string.Format("{0}_{1}", Folders.FolderPrefix, PaneLevel.Filter), EventState.BeforeAction))
				{
					// The pane must be set before HandlePaneChange runs, because that method may
					// replace it with a more specific filter pane such as FilterDocuments or
					// FilterNone.
					eventForm.PaneLevel = PaneLevel.Filter;
					HandlePaneChange(eventForm);
				}
				else if (pVal.IsItemPressed(string.Format("{0}_{1}", Folders.FolderPrefix, PaneLevel.Schedule), EventState.BeforeAction))
				{
					// Pane 4 is set first and then at once replaced by the recurrence sub-pane
					// (5–9). If the stored type matches no case, the form stays on pane 4.
					eventForm.PaneLevel = PaneLevel.Schedule;
					ChangeScheduleRecurrencePane(eventForm);
				}
				else if (pVal.IsItemPressed("1", EventState.BeforeAction))
				{
					// Validation runs before the action so that a failed check can set BubbleEvent
					// to false and stop the press. In find mode nothing is checked.
					if (pVal.IsFormModeAdd || pVal.IsFormModeUpdate)
					{
						ValidateAndSaveSchedule(pVal, eventForm);
					}
				}
				else if(pVal.IsItemPressed("1", BoFormMode.fm_ADD_MODE, EventState.AfterAction))
				{
					// After a press in add mode the form is cleared and given fresh defaults.
					// SetDefault also writes a new U_BOY_CONFID, so the next record cannot reuse
					// the schedule key of the one just added.
					ClearExistingData(eventForm);
					SetDefault(eventForm);
				}
				else if (pVal.IsItemPressed(Buttons.Preview))
				{
					// Runs the mass delivery at once with the filter values currently in the bound
					// table. The timing fields play no part.
					OpenPreviewForm(pVal, eventForm);
				}
				else if (pVal.IsComboSelect(ComboBox.SelectMassConfigurtion, EventState.AfterAction))
				{
					// Clicking the Filter folder switches the form back to the filter pane once
					// another configuration is chosen.
					eventForm.Folders[string.Format("{0}_{1}", Folders.FolderPrefix, PaneLevel.Filter)].Click();
				}
				else if (pVal.IsComboSelect(ComboBox.RecurrenceType, EventState.AfterAction))
				{
					// The sub-pane follows the recurrence combo as soon as its value changes.
					ChangeScheduleRecurrencePane(eventForm);
				}
				else if (pVal.IsChooseFromList(EditText.BpFrom, ChooseFromList.BpFrom))
				{
					ChooseBpFrom(pVal, eventForm);
				}
				else if (pVal.IsChooseFromList(EditText.BpTo, ChooseFromList.BpTo))
				{
					ChooseBpTo(pVal, eventForm);
				}
				else if (pVal.IsItemPressed(Buttons.Properties))
				{
					OpenProperties(eventForm);
				}
			}
		}

		/// <summary>
		/// Hands the three stored property fields to BpPropertiesForm. The arguments are in the
		/// order property list, and/or, ignore flag. SetPropertiesData later writes the chosen
		/// values back into the same three fields.
		/// </summary>
		private static void OpenProperties(B1Form eventForm)
		{
			var dsSchedules = eventForm.DBDatasources["@BOY_85_SCHEDULES"];
			BpPropertiesForm.OpenForm(eventForm, dsSchedules.GetValueAsString("U_BOY_BPPROP"), dsSchedules.GetValueAsString("U_BOY_BPPROPAO"), dsSchedules.GetValueAsString("U_BOY_PBPROPI"));
		}

		private void ChooseBpFrom(B1ItemEvent pVal, B1Form eventForm)
		{
			// Only the first selected row (index 0) is used; its CardCode becomes the lower bound
			// of the BP range.
			eventForm.EditTexts[EditText.BpFrom].SetDatasourceValue(pVal.SelectedObjects.GetValueAsString("CardCode", 0));
		}

		private void ChooseBpTo(B1ItemEvent pVal, B1Form eventForm)
		{
			// Same as ChooseBpFrom, but fills the upper bound U_BOY_BPTO.
			eventForm.EditTexts[EditText.BpTo].SetDatasourceValue(pVal.SelectedObjects.GetValueAsString("CardCode", 0));
		}

		private void OpenPreviewForm(B1ItemEvent pVal, B1Form eventForm)
		{
			var dsSchedules = eventForm.DBDatasources["@BOY_85_SCHEDULES"];

			// U_BOY_ACTION holds the integer of a ReportEvent as text, because OpenForm fills the
			// Action combo with Convert.ToInt32 of EmailButton, PrintButton and PdfButton. The
			// cast reverses that.
			var reportAction = (ReportEvent) dsSchedules.GetValueAsInteger("U_BOY_ACTION");
			var massDeliveryComment = dsSchedules.GetValueAsString("U_BOY_MASS");
			var idah = dsSchedules.GetValueAsBoolean("U_BOY_IDAH");
			var idap = dsSchedules.GetValueAsBoolean("U_BOY_IDAP");
			var odstBp = dsSchedules.GetValueAsBoolean("U_BOY_ODSTBP");
			var pdf = dsSchedules.GetValueAsDateTime("U_BOY_PDF");
			var pdt = dsSchedules.GetValueAsDateTime("U_BOY_PDT");
			var inf = dsSchedules.GetValueAsInteger("U_BOY_INF");
			var inT = dsSchedules.GetValueAsInteger("U_BOY_INT");
			var bpFrom = dsSchedules.GetValueAsString("U_BOY_BPFROM");
			var bpTo = dsSchedules.GetValueAsString("U_BOY_BPTO");
			// Declared nullable so that "no group filter" can be passed as null instead of a
			// number.
			int? bpGroup = dsSchedules.GetValueAsInteger("U_BOY_BPGRP");
			// "All" and 0 both mean no filter. For example, U_BOY_BPGRP "-1" reads as -1, matches
			// int.Parse("-1"), and bpGroup becomes null; group 5 stays 5.
			if (bpGroup == int.Parse(BpGroupAllValue) || bpGroup == 0)
			{
				bpGroup = null;
			}
			var bpProp = dsSchedules.GetValueAsString("U_BOY_BPPROP");
			var bpPropIgn = dsSchedules.GetValueAsBoolean("U_BOY_PBPROPI");
			var bpPropAo = dsSchedules.GetValueAsString("U_BOY_BPPROPAO");
			var bpIbwzb = dsSchedules.GetValueAsBoolean("U_BOY_BPIBWZB");

			// The second argument is null and the third and fourth are the literal true. The
			// remaining arguments map one-to-one to the values read above, and the order has to
			// match the constructor's parameter list.
			var emdParams = new ExecuteMassDeliveryParams(reportAction, null, true, true, massDeliveryComment, idah, idap, inf, inT, odstBp, pdf,
				pdt, bpFrom, bpTo,
				bpGroup, bpProp, bpPropIgn, bpPropAo, bpIbwzb);
			MassDeliveryForm.ExecuteMassDelivery(pVal, eventForm, emdParams);
		}

		/// <summary>
		/// The checks run in a fixed order, and the first one that fails shows a status-bar error,
		/// sets BubbleEvent to false so the press is cancelled, and returns. SaveSchedule is
		/// reached only when every check passes, and because this runs before the action, the
		/// schedule is written before the form's own record.
		/// </summary>
		private void ValidateAndSaveSchedule(B1ItemEvent pVal, B1Form eventForm)
		{
			var startHour = eventForm.UserDatasources[UserdataSource.RunTimeHour].ValueAsInteger;
			var startMin = eventForm.UserDatasources[UserdataSource.RunTimeMin].ValueAsInteger;
			var dayInMonth = eventForm.UserDatasources[UserdataSource.DayInMonth].ValueAsInteger;
			var intervalMin = eventForm.UserDatasources[UserdataSource.Minutely].ValueAsInteger;
			var intervalHour = eventForm.UserDatasources[UserdataSource.Hourly].ValueAsInteger;
			// RecuringType is a text data source, but it holds the integer of a RecuringTypeEnum
			// value (see the combo in OpenForm), so it is read as an integer and cast.
			var recurringType = (RecuringTypeEnum) eventForm.UserDatasources[UserdataSource.RecuringType].ValueAsInteger;
			var massComment = eventForm.ComboBoxes[ComboBox.SelectMassConfigurtion].GetDataSourceValueAsString();
			// The configuration is used only for the CustomFormType test further down.
			var massDelivery = MassDeliveryController.GetConfiguration(massComment);

			// Both a mass configuration and an action must be chosen; both come from combos bound
			// to @BOY_85_SCHEDULES.
			if (string.IsNullOrEmpty(massComment) || string.IsNullOrEmpty(eventForm.ComboBoxes[ComboBox.Action].GetDataSourceValueAsString()))
			{
				Notification.StatusbarError(Translation.PleaseSelectDocumentAndAction);
				pVal.BubbleEvent = false;
				return;
			}

			// A report configuration is required only when the configuration's CustomFormType is
			// "00000036"; for other types an empty report combo is accepted.
			if (massDelivery.CustomFormType == "00000036" && string.IsNullOrEmpty(eventForm.ComboBoxes[ComboBox.SelectReportConfigurtion].GetDataSourceValueAsString()))
			{
				Notification.StatusbarError(Translation.PleaseSelectAReportConfiguration);
				pVal.BubbleEvent = false;
				return;
			}

			if (string.IsNullOrEmpty(eventForm.EditTexts[EditText.Name].GetDataSourceValueAsString()))
			{
				Notification.StatusbarError(Translation.PleaseInputAName);
				pVal.BubbleEvent = false;
				return;
			}

			// Emptiness is tested on the string form of the data sources here; the numeric range
			// of hour and minute is tested later.
			if (string.IsNullOrEmpty(eventForm.UserDatasources[UserdataSource.RunTimeHour].ValueAsString) ||
				string.IsNullOrEmpty(eventForm.UserDatasources[UserdataSource.RunTimeMin].ValueAsString))
			{
				Notification.StatusbarError(Translation.PleaseProvideServerRunTime);
				pVal.BubbleEvent = false;
				return;
			}

			if (string.IsNullOrEmpty(eventForm.UserDatasources[UserdataSource.StartDate].ValueAsString))
			{
				Notification.StatusbarError(Translation.PleaseProvideAStartDate);
				pVal.BubbleEvent = false;
				return;
			}

			// An end date is required only while the End-by option is selected. With No end date
			// the date field may stay empty.
			if (eventForm.OptionBtns[RadioButton.EndBy].Selected && string.IsNullOrEmpty(eventForm.UserDatasources[UserdataSource.EndDate].ValueAsString))
			{
				Notification.StatusbarError(Translation.PleaseProvideEndDate);
				pVal.BubbleEvent = false;
				return;
			}

			// The error email is required, but the success email is not checked and may be empty.
			if (string.IsNullOrEmpty(eventForm.UserDatasources[UserdataSource.ErrorEmail].ValueAsString))
			{
				Notification.StatusbarError(Translation.PleaseProvideAnErrorEmail);
				pVal.BubbleEvent = false;
				return;
			}

			// These are exactly the ranges the DateTime constructor in SaveSchedule accepts. For
			// example, 24:00 is rejected here instead of throwing there, and 23:59 passes.
			if (startHour < 0 || startHour > 23 || startMin < 0 || startMin > 59)
			{
				Notification.StatusbarError(Translation.InvalidServerStartTime);
				pVal.BubbleEvent = false;
				return;
			}

			// The day is checked only against 1–31, not against a month length, so 31 passes
			// although shorter months have no such day.
			if (recurringType == RecuringTypeEnum.Monthly)
			{
				// The range rejects 0 as a day in the month, and 0 is also the value
				// ClearExistingData writes.
				if (dayInMonth < 1 || dayInMonth > 31)
				{
					Notification.StatusbarError(Translation.InvalidServerDayInTheMonth);
					pVal.BubbleEvent = false;
					return;
				}
			}

			// For the minutely type the interval must be at least 5: 4 is rejected, 5 passes.
			// SetDefault sets it to 30.
			if (recurringType == RecuringTypeEnum.Minutely && intervalMin < 5)
			{
				Notification.StatusbarError(Translation.InvalidMinutelyIntervalCannotBeLessThan5Minutes);
				pVal.BubbleEvent = false;
				return;
			}

			// For the hourly type any positive interval passes; 0 or a negative value is rejected.
			if (recurringType == RecuringTypeEnum.Hourly && intervalHour <= 0)
			{
				Notification.StatusbarError(Translation.InvalidHourlyInterval);
				pVal.BubbleEvent = false;
				return;
			}

			SaveSchedule(eventForm);
		}

		/// <summary>
		/// Reads all timing fields and builds a ScheduleModel with a null first argument. It then
		/// inserts or updates depending on whether ScheduleController already knows the
		/// U_BOY_CONFID key. It relies on the range checks in ValidateAndSaveSchedule.
		/// </summary>
		private void SaveSchedule(B1Form eventForm)
		{
			var name = eventForm.EditTexts[EditText.Name].GetDataSourceValueAsString();
			var recurringType = (RecuringTypeEnum) eventForm.UserDatasources[UserdataSource.RecuringType].ValueAsInteger;
			var startDate = eventForm.UserDatasources[UserdataSource.StartDate].ValueAsDateTime;
			var startHour = eventForm.UserDatasources[UserdataSource.RunTimeHour].ValueAsInteger;
			var startMin = eventForm.UserDatasources[UserdataSource.RunTimeMin].ValueAsInteger;
			// Seconds are always zero. Hour 2 and minute 0 on the chosen start date give 02:00:00
			// on that day, and the time part of the date data source is dropped.
			var startDateTime = new DateTime(startDate.Year, startDate.Month, startDate.Day, startHour, startMin, 0);
			// Without an end, DateTime.MaxValue is stored as the end date along with
			// EndTypeEnum.NoEndDate.
			var endType = EndTypeEnum.NoEndDate;
			var endDate = DateTime.MaxValue;
			// The end type comes from the Selected state of the option button, not from its data
			// source.
			if (eventForm.OptionBtns[RadioButton.EndBy].Selected)
			{
				endType = EndTypeEnum.EndAtDate;
				endDate = eventForm.UserDatasources[UserdataSource.EndDate].ValueAsDateTime;
			}
			var monday = eventForm.UserDatasources[UserdataSource.Monday].ValueAsBoolean;
			var tuesday = eventForm.UserDatasources[UserdataSource.Tuesday].ValueAsBoolean;
			var wednesday = eventForm.UserDatasources[UserdataSource.Wednesday].ValueAsBoolean;
			var thursday = eventForm.UserDatasources[UserdataSource.Thursday].ValueAsBoolean;
			var friday = eventForm.UserDatasources[UserdataSource.Friday].ValueAsBoolean;
			var saturday = eventForm.UserDatasources[UserdataSource.Saturday].ValueAsBoolean;
			var sunday = eventForm.UserDatasources[UserdataSource.Sunday].ValueAsBoolean;
			// All seven day flags and the day in the month are passed whatever the recurrence
			// type, so the values left over from another type are stored as well.
			var dayInMinth = eventForm.UserDatasources[UserdataSource.DayInMonth].ValueAsInteger;
			var successEmail = eventForm.UserDatasources[UserdataSource.SuccessEmail].ValueAsString;
			var errorEmail = eventForm.UserDatasources[UserdataSource.ErrorEmail].ValueAsString;
			var dsSchedules = eventForm.DBDatasources["@BOY_85_SCHEDULES"];
			// This GUID links the form record to its schedule. It is created by SetDefault, by the
			// "1287" menu branch, and by LoadScheduleInformation when no schedule is found.
			var confId = dsSchedules.GetValueAsString("U_BOY_CONFID");

			// The interval stays 0 for types other than hourly and minutely, and only the field
			// that matches the type is copied.
			var interval = 0;
			if (recurringType == RecuringTypeEnum.Hourly)
			{
				interval = eventForm.UserDatasources[UserdataSource.Hourly].ValueAsInteger;
			}
			else if (recurringType == RecuringTypeEnum.Minutely)
			{
				interval = eventForm.UserDatasources[UserdataSource.Minutely].ValueAsInteger;
			}

			// The company id comes from ScheduleController.GetCompanyId, so the stored schedule
			// belongs to the current company.
			var scheduleModel = new ScheduleModel(null, name, ComponentName, recurringType, endType, startDateTime, endDate, interval, monday,
				tuesday, wednesday, thursday, friday, saturday, sunday,
				dayInMinth, ScheduleController.GetCompanyId(), successEmail, errorEmail, confId, ServerPath);

			// Insert or update based on a lookup by the same key. A fresh GUID always leads to an
			// insert.
			if (ScheduleController.GetSchedule(confId) == null)
			{
				ScheduleController.InsertSchedule(scheduleModel);
			}
			else
			{
				ScheduleController.UpdateSchedule(scheduleModel);
			}
		}

		/// <summary>
		/// Maps each recurrence type to its own sub-pane, 5 to 9. The shared schedule controls have
		/// FromPane 4 and ToPane 9, so they stay visible on every sub-pane while only that type's
		/// own fields appear.
		/// </summary>
		private void ChangeScheduleRecurrencePane(B1Form eventForm)
		{
			var recuringType = (RecuringTypeEnum) eventForm.UserDatasources[UserdataSource.RecuringType].ValueAsInteger;
			switch (recuringType)
			{
				case RecuringTypeEnum.Minutely:
					eventForm.PaneLevel = PaneLevel.ScheduleMinutely;
					break;
				case RecuringTypeEnum.Hourly:
					eventForm.PaneLevel = PaneLevel.ScheduleHourly;
					break;
				case RecuringTypeEnum.Daily:
					eventForm.PaneLevel = PaneLevel.ScheduleDaily;
					break;
				case RecuringTypeEnum.Weekly:
					eventForm.PaneLevel = PaneLevel.ScheduleWeekly;
					break;
				case RecuringTypeEnum.Monthly:
					eventForm.PaneLevel = PaneLevel.ScheduleMonthly;
					break;
			}
		}

		/// <summary>
		/// This method will display or hide the extra panes depending on the objecttype that was selected
		/// </summary>
		private static void HandlePaneChange(B1Form eventForm)
		{
			// Freeze comes first and UnFreeze sits in finally, so the form is unfrozen even when a
			// controller call throws halfway through.
			try
			{
				eventForm.Freeze();

				// All four flags start as true. If no configuration is chosen they stay true and
				// every control stays visible.
				var showView = true;
				var showPayment = true;
				var showChooseBps = true;
				var showReportConfigurations = true;

				// This holds the mass configuration key from U_BOY_MASS, not a form type. The
				// actual form type is derived from it below.
				var formType = eventForm.ComboBoxes[ComboBox.SelectMassConfigurtion].GetDataSourceValueAsString();
				var cbReportConfig = eventForm.ComboBoxes[ComboBox.SelectReportConfigurtion];
				// The list is emptied before it is rebuilt. With no configuration chosen it stays
				// empty and the pane is left unchanged.
				cbReportConfig.ValidValues.Clear();
				if(!string.IsNullOrEmpty(formType))
				{
					var massDeliveryConfig = MassDeliveryController.GetConfiguration(formType);

					// Every pane decision below uses this derived value, except the "00000036"
					// test, which reads ConfigurationType directly.
					var customFormType = MassDeliveryHelperController.GetFormTypeFromConfigurationType(massDeliveryConfig.ConfigurationType);

					// Read before SetValidValues replaces the list, so the previous choice can be
					// restored if it is still offered.
					var currentValue = cbReportConfig.GetDataSourceValueAsString();
					// Only active configurations are offered. The key becomes the string code and
					// the description becomes the text shown.
					var reportConfigs = ReportConfigurationController.GetConfigurations().GetConfigurationsFromFormType(customFormType).Where(x => x.Value.Active).ToDictionary(x => x.Key.ToString(), y => y.Value.Description);
					// If any configuration for this form type is marked default, active or not,
					// "-1" is added in front as the default BP selection entry.
					if(ReportConfigurationController.GetConfigurations().GetConfigurationsFromFormType(customFormType).Any(x => x.Value.Default)) ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(BpGroupAllValue, Translation.DefaultBPSelection), ref reportConfigs);
					cbReportConfig.SetValidValues(reportConfigs);
					// Selection order: keep the old value if the new list still has it, otherwise
					// use "-1" when a default exists, otherwise use empty. For example, a previous
					// "3" that is no longer active with a default present becomes "-1".
					if(!string.IsNullOrEmpty(currentValue) && reportConfigs.ContainsKey(currentValue))
					{
						cbReportConfig.SetDatasourceValue(currentValue);
					}
					else if(ReportConfigurationController.GetConfigurations().GetConfigurationsFromFormType(customFormType).Any(x => x.Value.Default))
					{
						cbReportConfig.SetDatasourceValue(BpGroupAllValue);
					}
					else
					{
						cbReportConfig.SetDatasourceValue(string.Empty);
					}

					// Sales and purchase documents plus the five listed types use the documents
					// pane. Only "65211" relabels the open-only checkbox as released-only; every
					// other type in this group gets the open-only caption.
					if (SBO.ID.FormType.IsSalesOrPurchaseDocument(customFormType) ||
						customFormType == "85" ||
						customFormType == "940" ||
						customFormType == "720" ||
						customFormType == "721" ||
						customFormType == "65211")
					{
						eventForm.PaneLevel = PaneLevel.FilterDocuments;
						var cbOpenOnly = eventForm.CheckBoxes[CheckBox.OpenDocumentsOnly];
						switch (customFormType)
						{
							case "65211":
								cbOpenOnly.Caption = Translation.ReleasedOnly;
								break;
							default:
								cbOpenOnly.Caption = Translation.OpenOnly;
								break;
						}
					}
					else if (customFormType == "170" || customFormType == "426")
					{
						eventForm.PaneLevel = PaneLevel.FilterPayments;
					}
					else if (customFormType == "672")
					{
						eventForm.PaneLevel = PaneLevel.Filter;
						showView = false;
					}
					else if (customFormType == "BOY_85_ACCTBAL")
					{
                        eventForm.PaneLevel = PaneLevel.FilterAccountBalance;
                        showView = false;
						showPayment = false;
					}
					else if (customFormType == BpGroupAllValue)
					{
						eventForm.PaneLevel = PaneLevel.FilterNone;
						showView = false;
						showPayment = false;
						showChooseBps = false;
					}
					else if(massDeliveryConfig.ConfigurationType == "00000036")
					{
						eventForm.PaneLevel = PaneLevel.FilterNone;
						showView = false;
						showPayment = false;
						showReportConfigurations = false;
					}
					else
					{
						eventForm.PaneLevel = PaneLevel.Filter;
					}
				}

				// Visibility is applied after the pane is chosen, and in every case, including the
				// no-configuration case where all flags are still true.
				var sttxPostingFrom = eventForm.StaticTexts[StaticText.PostingDateFrom];
				var sttxPostingTo = eventForm.StaticTexts[StaticText.PostingDateTo];
				var sttxInternalNumberFrom = eventForm.StaticTexts[StaticText.InternalNumberFrom];
				var sttxInternalNumberTo = eventForm.StaticTexts[StaticText.InternalNumberTo];

				var etPostingFrom = eventForm.EditTexts[EditText.PostingDateFrom];
				var etPostingTo = eventForm.EditTexts[EditText.PostingDateTo];
				var etInternalNumberFrom = eventForm.EditTexts[EditText.InternalNumberFrom];
				var etInternalNumberTo = eventForm.EditTexts[EditText.InternalNumberTo];

				// Hiding these with Visible comes on top of their FromPane 1 / ToPane 3 range set
				// in DesignForm. They are hidden even on panes inside that range.
				sttxPostingFrom.Visible = showView;
				sttxPostingTo.Visible = showView;
				sttxInternalNumberFrom.Visible = showView;
				sttxInternalNumberTo.Visible = showView;

				etPostingFrom.Visible = showView;
				etPostingTo.Visible = showView;
				etInternalNumberFrom.Visible = showView;
				etInternalNumberTo.Visible = showView;

                // The report configuration label and combo are shown or hidden together.
                eventForm.EditTexts[StaticText.SelectReportConfigurtion].Visible = showReportConfigurations;
                eventForm.ComboBoxes[ComboBox.SelectReportConfigurtion].Visible = showReportConfigurations;

				// Preview follows showChooseBps, which is false only for the "-1" form type.
				eventForm.Buttons[Buttons.Preview].Visible = showChooseBps;
				eventForm.CheckBoxes[CheckBox.IncludeAlreadyHandled].Visible = showPayment;
			}
			finally
			{
				eventForm.UnFreeze();
			}
		}

		#endregion

		#region EventMenu

		/// <summary>
		/// Handles menu events. The base handler, the auto-number setup and the cache reset run for
		/// every menu event before the switch. Branches other than the two open-form cases return
		/// early unless the event comes from this form.
		/// </summary>
		public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
		{
			base.EventMenu(pVal, eventForm);
			pVal.SetupAutoNumberControl(eventForm, FormType, "BOY_30");

			// CompanyScheduleController's cache is reset on every menu event that reaches this
			// handler, not only on schedule menus.
			CompanyScheduleController.ResetCache();


			switch (pVal.MenuUID)
			{
				// The form is opened only after the action, so the before phase leaves the menu to
				// the platform.
				case "BOY_85_SCHEDULES":
                    if (pVal.BeforeAction) break;
					OpenForm();
					break;
				// This entry exists only while EventRightClick has added it for a super user. It
				// opens the configuration form preset to the chosen mass configuration.
				case "BOY_85_SCHEDULES_R":
						if (pVal.BeforeAction) break;
						MassDeliveryConfigurationForm.OpenForm(eventForm.ComboBoxes[ComboBox.SelectMassConfigurtion].GetDataSourceValueAsString());
					break;
				// Resets the form to empty fields with defaults. There is no BeforeAction test, so
				// it runs in each phase the event is delivered in, and each run writes a new
				// CONFID.
				case "1282":
					if (eventForm.TypeEx != FormType) break;
					ClearExistingData(eventForm);
					SetDefault(eventForm);
					break;
				// Returns to the filter folder, disables "1287" and clears the user data sources.
				// The bound fields are not touched here.
				case "1281":
					if (eventForm.TypeEx != FormType) break;
					eventForm.EditTexts[EditText.Name].Focus();
					eventForm.Folders[string.Format("{0}_{1}", Folders.FolderPrefix, PaneLevel.Filter)].Click();
					eventForm.EnableMenu("1287", false);

					ClearExistingData(eventForm);
					break;
				case "1283":
					// Runs only before the action. The schedule must be removed while U_BOY_CONFID
					// still holds the key of the record being deleted.
					if (pVal.BeforeAction == false || eventForm.TypeEx != FormType) break;
					// The prompt is shown only if no earlier handler has cancelled the event.
					// Declining cancels the removal and keeps the schedule.
					if (pVal.BubbleEvent && !Notification.Prompt(Translation.AreYouSureYouWantToRemove))
					{
						pVal.BubbleEvent = false;
						return;
					}
					var dsSchedules = eventForm.DBDatasources["@BOY_85_SCHEDULES"];
					ScheduleController.Remove(dsSchedules.GetValueAsString("U_BOY_CONFID"));
					ClearExistingData(eventForm);
					break;
				// Runs only after the action, and only on this form. The copy gets the next name
				// number and a new CONFID, so its first save inserts its own schedule instead of
				// updating the original's.
				case "1287":
					if (eventForm.TypeEx != FormType || pVal.BeforeAction) return;
					// "1287" is enabled again only by a successful data load in EventFormData.
					eventForm.EnableMenu("1287", false);
					eventForm.SetNextAutoNumber(EditText.Name);
					var dsSchedule = eventForm.DBDatasources["@BOY_85_SCHEDULES"];
					dsSchedule.SetValue("U_BOY_CONFID", Guid.NewGuid().ToString());
					break;
			}
		}

		/// <summary>
		/// Defaults used for a new record. The No-end-date source gets 1, the value
		/// LoadScheduleInformation also uses for schedules without an end date. The start date is
		/// today, the run time is 02:00, the minutely interval is 30 and the hourly interval is 1.
		/// A new CONFID gives each new record its own schedule key.
		/// </summary>
		private void SetDefault(B1Form eventForm)
		{
			eventForm.UserDatasources[UserdataSource.NoEndDate].ValueAsInteger = 1;
			eventForm.UserDatasources[UserdataSource.StartDate].ValueAsDateTime = DateTime.Today;
			eventForm.UserDatasources[UserdataSource.RunTimeHour].ValueAsInteger = 2;
			eventForm.UserDatasources[UserdataSource.RunTimeMin].ValueAsInteger = 0;
			eventForm.UserDatasources[UserdataSource.Minutely].ValueAsInteger = 30;
			eventForm.UserDatasources[UserdataSource.Hourly].ValueAsInteger = 1;
			// The recurrence source holds an enum integer as text. It has to be one of the codes
			// OpenForm puts into the recurrence combo.
			eventForm.UserDatasources[UserdataSource.RecuringType].ValueAsInteger = 3;
            var dsSchedule = eventForm.DBDatasources["@BOY_85_SCHEDULES"];
            dsSchedule.SetValue("U_BOY_CONFID", Guid.NewGuid().ToString());
		}

		/// <summary>
		/// Sets day flags to false, dates and emails to empty and times and intervals to 0. The
		/// recurrence type, the End-by source and the bound table fields are left as they were. It
		/// then disables "1287" and returns to the Filter folder.
		/// </summary>
		private static void ClearExistingData(B1Form eventForm)
		{
			eventForm.UserDatasources[UserdataSource.Monday].ValueAsBoolean = false;
			eventForm.UserDatasources[UserdataSource.Tuesday].ValueAsBoolean = false;
			eventForm.UserDatasources[UserdataSource.Wednesday].ValueAsBoolean = false;
			eventForm.UserDatasources[UserdataSource.Thursday].ValueAsBoolean = false;
			eventForm.UserDatasources[UserdataSource.Friday].ValueAsBoolean = false;
			eventForm.UserDatasources[UserdataSource.Saturday].ValueAsBoolean = false;
			eventForm.UserDatasources[UserdataSource.Sunday].ValueAsBoolean = false;
			eventForm.UserDatasources[UserdataSource.StartDate].ValueAsString = string.Empty;
			eventForm.UserDatasources[UserdataSource.EndDate].ValueAsString = string.Empty;
			// With 0 here, ValidateAndSaveSchedule rejects a monthly schedule until a day is
			// entered; SetDefault does not restore this field.
			eventForm.UserDatasources[UserdataSource.DayInMonth].ValueAsInteger = 0;
			eventForm.UserDatasources[UserdataSource.SuccessEmail].ValueAsString = string.Empty;
			eventForm.UserDatasources[UserdataSource.ErrorEmail].ValueAsString = string.Empty;
			eventForm.UserDatasources[UserdataSource.RunTimeHour].ValueAsInteger = 0;
			eventForm.UserDatasources[UserdataSource.RunTimeMin].ValueAsInteger = 0;
			// Both intervals become 0, which would fail the hourly and minutely checks. Callers
			// that go on to SetDefault get 1 and 30 back.
			eventForm.UserDatasources[UserdataSource.Hourly].ValueAsInteger = 0;
			eventForm.UserDatasources[UserdataSource.Minutely].ValueAsInteger = 0;
			// Writes the same value SetDefault uses, so after a clear the No-end-date option is
			// chosen again.
			eventForm.UserDatasources[UserdataSource.NoEndDate].ValueAsInteger = 1;
			eventForm.EnableMenu("1287", false);
			eventForm.Folders[string.Format("{0}_{1}", Folders.FolderPrefix, PaneLevel.Filter)].Click();
		}
		#endregion

		#region EventRightClick

		/// <summary>
		/// The configuration menu entry is added before the right-click menu opens and removed
		/// afterwards. The add is limited to super users; the remove runs for every user.
		/// </summary>
		public override void EventRightClick(B1RightClickEvent pVal, B1Form eventForm)
		{
			base.EventRightClick(pVal, eventForm);
			if (eventForm.TypeEx == FormType)
			{
				if (pVal.BeforeAction)
				{
					if (UserInformation.CurrentUser.IsSuperUser)
					{
						// The icon path is built from the add-on resource folder that AddonData
						// reports.
						B1MenuItem.TopmenuSections.Data.AddMenuItem("BOY_85_SCHEDULES_R", Translation.MassDeliveryConfiguration, AddonData.GetAddonResourceFolder() + @"\print_and_delivery_edit.bmp");
					}
				}
				else
				{
					B1MenuItem.RemoveMenuItem("BOY_85_SCHEDULES_R");
				}
			}
		}

		#endregion

		#region EventFormData

		/// <summary>
		/// Responds only to successful data loads on this form. It resets the folder, allows "1287"
		/// for the loaded record and fills the timing fields from the stored schedule.
		/// </summary>
		public override void EventFormData(B1FormDataEvent pVal, B1Form eventForm)
		{
			base.EventFormData(pVal, eventForm);

			switch (pVal.FormTypeEx)
			{
				case FormType:
					if (!pVal.IsDataLoad() || !pVal.ActionSuccess) break;
					eventForm.Folders[string.Format("{0}_{1}", Folders.FolderPrefix, PaneLevel.Filter)].Click();
					eventForm.EnableMenu("1287", true);
					LoadScheduleInformation(eventForm);
					break;
			}
		}

		/// <summary>
		/// The reverse of SaveSchedule. It looks the schedule up by U_BOY_CONFID and copies its
		/// values into the user data sources. Run time is taken from the hour and minute of
		/// StartDate.
		/// </summary>
		private void LoadScheduleInformation(B1Form eventForm)
		{
			var dsSchedule = eventForm.DBDatasources["@BOY_85_SCHEDULES"];

			var confId = dsSchedule.GetValueAsString("U_BOY_CONFID");
			var schedule = ScheduleController.GetSchedule(confId);

			if (schedule != null)
			{
                eventForm.UserDatasources[UserdataSource.RecuringType].ValueAsInteger = (int) schedule.RecuringType;
				eventForm.UserDatasources[UserdataSource.StartDate].ValueAsDateTime = schedule.StartDate;
				eventForm.UserDatasources[UserdataSource.RunTimeHour].ValueAsInteger = schedule.StartDate.Hour;
				eventForm.UserDatasources[UserdataSource.RunTimeMin].ValueAsInteger = schedule.StartDate.Minute;

				if (schedule.EndType == EndTypeEnum.EndAtDate)
				{
					// Both option sources get 2 for a schedule with an end date, and 1 on the
					// No-end-date source otherwise. These literals have to match the ValOn and
					// ValOff values set in DesignForm.
					eventForm.UserDatasources[UserdataSource.NoEndDate].ValueAsInteger = 2;
					eventForm.UserDatasources[UserdataSource.EndBy].ValueAsInteger = 2;
					eventForm.UserDatasources[UserdataSource.EndDate].ValueAsDateTime = schedule.EndDate;
				}
				else
				{
					eventForm.UserDatasources[UserdataSource.NoEndDate].ValueAsInteger = 1;
				}

				eventForm.UserDatasources[UserdataSource.Monday].ValueAsBoolean = schedule.Monday;
				eventForm.UserDatasources[UserdataSource.Tuesday].ValueAsBoolean = schedule.Tuesday;
				eventForm.UserDatasources[UserdataSource.Wednesday].ValueAsBoolean = schedule.Wednesday;
				eventForm.UserDatasources[UserdataSource.Thursday].ValueAsBoolean = schedule.Thursday;
				eventForm.UserDatasources[UserdataSource.Friday].ValueAsBoolean = schedule.Friday;
				eventForm.UserDatasources[UserdataSource.Saturday].ValueAsBoolean = schedule.Saturday;
				eventForm.UserDatasources[UserdataSource.Sunday].ValueAsBoolean = schedule.Sunday;
				eventForm.UserDatasources[UserdataSource.DayInMonth].ValueAsInteger = schedule.DayInMonth;
				eventForm.UserDatasources[UserdataSource.SuccessEmail].ValueAsString = schedule.SuccessEmail;
				eventForm.UserDatasources[UserdataSource.ErrorEmail].ValueAsString = schedule.ErrorEmail;

				// Only the interval field matching the stored type is filled; the other keeps its
				// current value.
				if (schedule.RecuringType == RecuringTypeEnum.Hourly)
				{
					eventForm.UserDatasources[UserdataSource.Hourly].ValueAsInteger = schedule.Interval;
				}
				else if (schedule.RecuringType == RecuringTypeEnum.Minutely)
				{
					eventForm.UserDatasources[UserdataSource.Minutely].ValueAsInteger = schedule.Interval;
				}
			}
			else
			{
				// If the record's key has no schedule, a new GUID replaces it, so the next save
				// inserts a fresh schedule instead of updating a missing one.
				Notification.MessageBox(Translation.ScheduleCouldNotBeFoundInDatabaseYouNeedToReEnterTheScheduleInformation);
				dsSchedule.SetValue("U_BOY_CONFID", Guid.NewGuid().ToString());
			}
		}

		#endregion
		#endregion

		#region Private Methods
		/// <summary>
		/// Returns without opening anything when ScheduleController reports it is not ready. Combo
		/// values, enabled states, auto number and defaults are set on every open, whether the form
		/// was just built or loaded from XML.
		/// </summary>
		public void OpenForm()
		{
			if(!ScheduleController.IsReadyForSchedules()) return;
			var eventForm = DesignForm();

			try
			{
				eventForm.Freeze();
				eventForm.AddEnviromentInformationToTitle();

				#region ComboBox

				//Combo
				var dicCbType = MassDeliveryController.GetConfigurationsAsValidValues();
				eventForm.ComboBoxes[ComboBox.SelectMassConfigurtion].SetValidValues(dicCbType);

				var cbDocAction = eventForm.ComboBoxes[ComboBox.Action];
				cbDocAction.ExpandType = BoExpandType.et_ValueDescription;
				// Combo keys are the integer values of ReportEvent as strings. OpenPreviewForm
				// casts U_BOY_ACTION back to ReportEvent.
				var dicCbDocAction = new Dictionary<string, string>
				{
					{Convert.ToInt32(ReportEvent.EmailButton).ToString(), SboTranslation.Email},
					{Convert.ToInt32(ReportEvent.PrintButton).ToString(), SboTranslation.Print},
					{Convert.ToInt32(ReportEvent.PdfButton).ToString(), Translation.SaveAsFile}
				};
				cbDocAction.SetValidValues(dicCbDocAction);

				var cbRecurrenceType = eventForm.ComboBoxes[ComboBox.RecurrenceType];
				cbRecurrenceType.ExpandType = BoExpandType.et_ValueDescription;
				// Keys are RecuringTypeEnum integers as strings. ChangeScheduleRecurrencePane,
				// SaveSchedule and LoadScheduleInformation all read this source back as that enum.
				var dicCbRecurrenceType = new Dictionary<string, string>
				{
					{Convert.ToInt32(RecuringTypeEnum.Minutely).ToString(), Translation.Minutely},
					{Convert.ToInt32(RecuringTypeEnum.Hourly).ToString(), Translation.Hourly},
					{Convert.ToInt32(RecuringTypeEnum.Daily).ToString(), Translation.Daily},
					{Convert.ToInt32(RecuringTypeEnum.Weekly).ToString(), Translation.Weekly},
					{Convert.ToInt32(RecuringTypeEnum.Monthly).ToString(), Translation.Monthly}
				};

				cbRecurrenceType.SetValidValues(dicCbRecurrenceType);

				var cbBpGroup = eventForm.ComboBoxes[ComboBox.BpGroup];
				cbBpGroup.ExpandType = BoExpandType.et_ValueDescription;
				var bpGroups = ValidValuesHelper.Common.BpCustomerGroups;
				// "All" (-1) is put in front of the customer groups and chosen at once;
				// OpenPreviewForm turns it back into a null group.
				ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(BpGroupAllValue, SboTranslation.All), ref bpGroups);
				cbBpGroup.SetValidValues(bpGroups);
				cbBpGroup.SetDatasourceValue(BpGroupAllValue);

				eventForm.Folders[string.Format("{0}_{1}", Folders.FolderPrefix, PaneLevel.Filter)].Click();


				#endregion

                #region EnabledAdd
               
                // In find mode the action, configuration and recurrence combos and Preview are
                // disabled.
                eventForm.MassSetEnabledStatus(BoAutoFormMode.afm_Find, false, ComboBox.Action,
                    ComboBox.SelectMassConfigurtion, ComboBox.SelectReportConfigurtion,
                                               ComboBox.RecurrenceType,Buttons.Preview);

                #endregion

                #region MassSetEnabledUdo
                // The number field is disabled in OK mode. In add mode both the number and Preview
                // are disabled.
                var emdOkMode = new[] { EditText.Number };
                eventForm.MassSetEnabledStatus(BoAutoFormMode.afm_Ok, false, emdOkMode);

                var emdAddMode = new[] { EditText.Number, Buttons.Preview };
                eventForm.MassSetEnabledStatus(BoAutoFormMode.afm_Add, false, emdAddMode);
                #endregion

				// The next auto number goes into Name, then SetDefault fills the schedule defaults
				// and a new CONFID.
				eventForm.SetNextAutoNumber(EditText.Name);
				SetDefault(eventForm);
			}
			finally
			{
				eventForm.UnFreeze();
			}
        }

		/// <summary>
		/// Builds the whole layout only when GetFromXml has no stored definition for FormType.
		/// SaveToXML at the end stores it, so later opens skip this block. Both paths return the
		/// form.
		/// </summary>
		private static B1Form DesignForm()
		{
			var eventForm = B1Form.GetFromXml(FormType);
			if (eventForm == null)
			{
				//Build SchedulesForm
				eventForm = new B1Form(Translation.Schedules, FormType, BoFormBorderStyle.fbs_FixedNoTitle, 430, 405, "BOY_85_SCHEDULE", true);

				#region UserDataDources
				// These user data sources hold the schedule fields that are not columns of
				// @BOY_85_SCHEDULES; ScheduleController stores them.
				eventForm.UserDatasources.Add(UserdataSource.StartDate, BoDataType.dt_DATE);
				eventForm.UserDatasources.Add(UserdataSource.EndDate, BoDataType.dt_DATE);
				eventForm.UserDatasources.Add(UserdataSource.Monday, BoDataType.dt_SHORT_TEXT, 1);
				eventForm.UserDatasources.Add(UserdataSource.RecuringType, BoDataType.dt_SHORT_TEXT, 254);
				eventForm.UserDatasources.Add(UserdataSource.Tuesday, BoDataType.dt_SHORT_TEXT, 1);
				eventForm.UserDatasources.Add(UserdataSource.Wednesday, BoDataType.dt_SHORT_TEXT, 1);
				eventForm.UserDatasources.Add(UserdataSource.Thursday, BoDataType.dt_SHORT_TEXT, 1);
				eventForm.UserDatasources.Add(UserdataSource.Friday, BoDataType.dt_SHORT_TEXT, 1);
				eventForm.UserDatasources.Add(UserdataSource.Saturday, BoDataType.dt_SHORT_TEXT, 1);
				eventForm.UserDatasources.Add(UserdataSource.Sunday, BoDataType.dt_SHORT_TEXT, 1);
				eventForm.UserDatasources.Add(UserdataSource.DayInMonth, BoDataType.dt_SHORT_NUMBER);
				eventForm.UserDatasources.Add(UserdataSource.SuccessEmail, BoDataType.dt_SHORT_TEXT, 254);
				eventForm.UserDatasources.Add(UserdataSource.ErrorEmail, BoDataType.dt_SHORT_TEXT, 254);
				eventForm.UserDatasources.Add(UserdataSource.RunTimeHour, BoDataType.dt_SHORT_NUMBER);
				eventForm.UserDatasources.Add(UserdataSource.RunTimeMin, BoDataType.dt_SHORT_NUMBER);
				eventForm.UserDatasources.Add(UserdataSource.NoEndDate, BoDataType.dt_SHORT_TEXT, 1);
				eventForm.UserDatasources.Add(UserdataSource.EndBy, BoDataType.dt_SHORT_TEXT, 1);
				eventForm.UserDatasources.Add(UserdataSource.Minutely, BoDataType.dt_SHORT_NUMBER);
				eventForm.UserDatasources.Add(UserdataSource.Hourly, BoDataType.dt_SHORT_NUMBER);
				#endregion

				#region Generic Controls Area

				// Two tabs, for pane 1 and pane 4. Event code finds them as FolderPrefix plus "_"
				// plus pane number.
				var folders = new Dictionary<int, string>()
                {
                     {PaneLevel.Filter, Translation.Filter},
                    {PaneLevel.Schedule, Translation.Schedule}
                };
				eventForm.Folders.AddRangeEx(Folders.FolderPrefix, folders, 400, 200, 5, 100);

				eventForm.Buttons.AddBottomRight(Buttons.Preview, Translation.Preview);

				var sttxName = eventForm.StaticTexts.Add(StaticText.Name, SboTranslation.Name, 130);
				var sttxNumber = eventForm.StaticTexts.Add(StaticText.Number, SboTranslation.Number, 40);
				var sttxSelectMassConfig = eventForm.StaticTexts.Add(StaticText.SelectMassConfigurtion, Translation.SelectMasDelivery, 130);
				var sttxSelectReportConfig = eventForm.StaticTexts.Add(StaticText.SelectReportConfigurtion, Translation.SelectReportConfiguration, 130);
				var sttxAction = eventForm.StaticTexts.Add(StaticText.Action, Translation.SelectReportAction, 130);
				var sttxSuccessEmail = eventForm.StaticTexts.Add(StaticText.SuccessEmail, Translation.SuccessEmail, 130);
				var sttxErrorEmail = eventForm.StaticTexts.Add(StaticText.ErrorEmail, Translation.ErrorEmail, 130);


				// These controls are bound to @BOY_85_SCHEDULES columns, so the form's own add and
				// update saves them; the email fields are bound to user data sources instead.
				var etNumber = eventForm.EditTexts.Add(EditText.Number, SboTranslation.Number, "@BOY_85_SCHEDULES", "DocNum", 35);
				var etName = eventForm.EditTexts.Add(EditText.Name, SboTranslation.Name, "@BOY_85_SCHEDULES", "U_BOY_NAME", 105);
				var cbSelectMassConfig = eventForm.ComboBoxes.Add(ComboBox.SelectMassConfigurtion, true, "@BOY_85_SCHEDULES", "U_BOY_MASS", 210);
				var cbSelectReportConfig = eventForm.ComboBoxes.Add(ComboBox.SelectReportConfigurtion, true, "@BOY_85_SCHEDULES", "U_BOY_RCONF", 210);
                var cbAction = eventForm.ComboBoxes.Add(ComboBox.Action, true, "@BOY_85_SCHEDULES", "U_BOY_ACTION", 210);
				var cbActive = eventForm.CheckBoxes.Add(CheckBox.Active, SboTranslation.Active, "@BOY_85_SCHEDULES", "U_BOY_ACTIVE", 100);
				var etSuccessEmail = eventForm.EditTexts.Add(EditText.SuccessEmail, Translation.SuccessEmail, UserdataSource.SuccessEmail, 210);
				var etErrorEmail = eventForm.EditTexts.Add(EditText.ErrorEmail, Translation.ErrorEmail, UserdataSource.ErrorEmail, 210);

				var cbIgnoreIfHasDeliveryDocument = eventForm.CheckBoxes.AddToPane(PaneLevel.FilterDocuments, CheckBox.IncludDocumentsAlreadyPrinted, Translation.IncludeDocumentsAlreadyPrinted, "@BOY_85_SCHEDULES", "U_BOY_IDAP", 300);
				var cbOdst = eventForm.CheckBoxes.AddToPane(PaneLevel.FilterDocuments, CheckBox.OpenDocumentsOnly, Translation.OpenOnly, "@BOY_85_SCHEDULES", "U_BOY_ODSTBP", 300);
				cbIgnoreIfHasDeliveryDocument.Panelevel(PaneLevel.FilterDocuments, PaneLevel.FilterPayments);

				var cbIgnoreIfHandledByPrintDelivery = eventForm.CheckBoxes.Add(CheckBox.IncludeAlreadyHandled, Translation.IncludeDocumentsAlreadyHandledByB1PrintDelivery, "@BOY_85_SCHEDULES", "U_BOY_IDAH", 300);
				var sttxPostingFrom = eventForm.StaticTexts.Add(StaticText.PostingDateFrom, Translation.PostingDateFrom, 125);
				var sttxPostingTo = eventForm.StaticTexts.Add(StaticText.PostingDateTo, SboTranslation.To, 20);
				var sttxInternalNumberFrom = eventForm.StaticTexts.Add(StaticText.InternalNumberFrom, Translation.InternalNumberFrom, 125);
				var sttxInternalNumberTo = eventForm.StaticTexts.Add(StaticText.InternalNumberTo, SboTranslation.To, 20);

				// FromPane 1 and ToPane 3 keep these controls on Filter, FilterDocuments and
				// FilterPayments, and off pane 10 and pane 99.
				cbIgnoreIfHandledByPrintDelivery.FromPane = PaneLevel.Filter;
				cbIgnoreIfHandledByPrintDelivery.ToPane = PaneLevel.FilterPayments;
				sttxPostingFrom.FromPane = PaneLevel.Filter;
				sttxPostingFrom.ToPane = PaneLevel.FilterPayments;
				sttxPostingTo.FromPane = PaneLevel.Filter;
				sttxPostingTo.ToPane = PaneLevel.FilterPayments;
				sttxInternalNumberFrom.FromPane = PaneLevel.Filter;
				sttxInternalNumberFrom.ToPane = PaneLevel.FilterPayments;
				sttxInternalNumberTo.FromPane = PaneLevel.Filter;
				sttxInternalNumberTo.ToPane = PaneLevel.FilterPayments;

				var etPostingFrom = eventForm.EditTexts.Add(EditText.PostingDateFrom, Translation.PostingDateFrom, "@BOY_85_SCHEDULES", "U_BOY_PDF");
				var etPostingTo = eventForm.EditTexts.Add(EditText.PostingDateTo, SboTranslation.To, "@BOY_85_SCHEDULES", "U_BOY_PDT");
				var etInternalNumberFrom = eventForm.EditTexts.Add(EditText.InternalNumberFrom, Translation.InternalNumberFrom, "@BOY_85_SCHEDULES", "U_BOY_INF");
				var etInternalNumberTo = eventForm.EditTexts.Add(EditText.InternalNumberTo, SboTranslation.To, "@BOY_85_SCHEDULES", "U_BOY_INT");

				SetPaneLevelFromTo(etPostingFrom, PaneLevel.Filter, PaneLevel.FilterPayments);
				SetPaneLevelFromTo(etPostingTo, PaneLevel.Filter, PaneLevel.FilterPayments);
				SetPaneLevelFromTo(etInternalNumberFrom, PaneLevel.Filter, PaneLevel.FilterPayments);
				SetPaneLevelFromTo(etInternalNumberTo, PaneLevel.Filter, PaneLevel.FilterPayments);

				// Both BP lookups use CommonConditions.BpOnlyCustomers, so only customer cards can
				// be picked for the range.
				eventForm.ChooseFromLists.Add(ChooseFromList.BpFrom, "2", false, CommonConditions.BpOnlyCustomers);
				eventForm.ChooseFromLists.Add(ChooseFromList.BpTo, "2", false, CommonConditions.BpOnlyCustomers);

				// The BP range, group, zero-balance checkbox and Properties button are placed on
				// pane 10, which HandlePaneChange uses for account balance.
				var sttxBpCode = eventForm.StaticTexts.AddToPane(10, StaticText.BpCode, SboTranslation.BpCode, 60);
				var sttxBpFrom = eventForm.StaticTexts.AddToPane(10, StaticText.BpFrom, SboTranslation.From, 40);
				var sttxBpTo = eventForm.StaticTexts.AddToPane(10, StaticText.BpTo, SboTranslation.To, 40);
				var sttxBpGroup = eventForm.StaticTexts.AddToPane(10, StaticText.Group, SboTranslation.Group, 60);

				var etBpFrom = eventForm.EditTexts.AddToPane(10, EditText.BpFrom, SboTranslation.From, "@BOY_85_SCHEDULES", "U_BOY_BPFROM");
				etBpFrom.SetChooseFromList(ChooseFromList.BpFrom, "CardCode");
				var etBpTo = eventForm.EditTexts.AddToPane(10, EditText.BpTo, SboTranslation.To, "@BOY_85_SCHEDULES", "U_BOY_BPTO");
				etBpTo.SetChooseFromList(ChooseFromList.BpTo, "CardCode");

				var cbBpGroup = eventForm.ComboBoxes.AddToPane(10, ComboBox.BpGroup, true, "@BOY_85_SCHEDULES", "U_BOY_BPGRP", 282);

				var btnProperties = eventForm.Buttons.AddToPane(10, Buttons.Properties, SboTranslation.Properties);
				var cbBpIbwzb = eventForm.CheckBoxes.AddToPane(10, CheckBox.BpIncludeBpsWithZeroBalance, Translation.IncludeBusinessPartnersWithZeroBalance, "@BOY_85_SCHEDULES", "U_BOY_BPIBWZB", 285);

				// Placed on pane 4; SetPaneLevelFromTo below widens them to panes 4 through 9.
				var sttxScheduleTime = eventForm.StaticTexts.AddToPane(4, StaticText.ScheduleTime, Translation.ServerStartTime, 125);
				var sttxRecurrencePattern = eventForm.StaticTexts.AddToPane(4, StaticText.RecurrencePattern, Translation.RecurrencePattern, 125);
				var sttxRangeOfRecurrence = eventForm.StaticTexts.AddToPane(4, StaticText.RangeOfRecurrence, Translation.RangeOfRecurrence, 125);
				var sttxTimeSeperator = eventForm.StaticTexts.AddToPane(4, StaticText.TimeSeperator, ":", 5);

				var etRunTimeHour = eventForm.EditTexts.AddToPane(4, EditText.RunTimeHour, Translation.ServerRunTime, UserdataSource.RunTimeHour, 25);
				var etRunTimeMin = eventForm.EditTexts.AddToPane(4, EditText.RunTimeMin, Translation.ServerRunTime, UserdataSource.RunTimeMin, 25);
				var cbRecurrenceType = eventForm.ComboBoxes.AddToPane(4, ComboBox.RecurrenceType, true, UserdataSource.RecuringType, 211);

				var rcScheduleTime = eventForm.Rectangles.AddToPane(4, Rectangle.RecurrencePattern, 390, 60);
				var rcRangeOfRecurrence = eventForm.Rectangles.AddToPane(4, Rectangle.RangeOfReccurence, 390, 60);

				// Each recurrence type's own fields stay on one sub-pane (5 to 9), so only the
				// selected type's fields show.
				var sttxIntervalMin = eventForm.StaticTexts.AddToPane(5, StaticText.Minutely, Translation.IntervalInMinutes, 120);
				var etIntervalMin = eventForm.EditTexts.AddToPane(5, EditText.Minutely, Translation.IntervalInMinutes, UserdataSource.Minutely, 88);

				var sttxIntervalHour = eventForm.StaticTexts.AddToPane(6, StaticText.Hourly, Translation.IntervalInHours, 120);
				var etIntervalHour = eventForm.EditTexts.AddToPane(6, EditText.Hourly, Translation.IntervalInHours, UserdataSource.Hourly, 88);

				var sttxNoExtraOptions = eventForm.StaticTexts.AddToPane(7, StaticText.NoExtraOptions, Translation.NoExtraOptions, 125);

				var cbMonday = eventForm.CheckBoxes.AddToPane(8, CheckBox.Monday, Translation.Monday, UserdataSource.Monday, 80);
				var cbTuesday = eventForm.CheckBoxes.AddToPane(8, CheckBox.Tuesday, Translation.Tuesday, UserdataSource.Tuesday, 80);
				var cbWednesday = eventForm.CheckBoxes.AddToPane(8, CheckBox.Wednesday, Translation.Wednesday, UserdataSource.Wednesday, 80);
				var cbThursday = eventForm.CheckBoxes.AddToPane(8, CheckBox.Thursday, Translation.Thursday, UserdataSource.Thursday, 80);
				var cbFriday = eventForm.CheckBoxes.AddToPane(8, CheckBox.Friday, Translation.Friday, UserdataSource.Friday, 80);
				var cbSaturday = eventForm.CheckBoxes.AddToPane(8, CheckBox.Saturday, Translation.Saturday, UserdataSource.Saturday, 80);
				var cbSunday = eventForm.CheckBoxes.AddToPane(8, CheckBox.Sunday, Translation.Sunday, UserdataSource.Sunday, 80);

				var sttxDayOfTheMonth = eventForm.StaticTexts.AddToPane(9, StaticText.DayOfTheMonth, Translation.DayOfTheMonth, 120);
				var etDayOfTheMonth = eventForm.EditTexts.AddToPane(9, EditText.DayOfTheMonth, Translation.DayOfTheMonth, UserdataSource.DayInMonth, 88);


				var sttxStart = eventForm.StaticTexts.AddToPane(4, StaticText.StartRecurrence, Translation.Start, 40);
				var etStart = eventForm.EditTexts.AddToPane(4, EditText.StartRecurrence, Translation.Start, UserdataSource.StartDate, 88);
				var etEndDate = eventForm.EditTexts.AddToPane(4, EditText.EndBy, Translation.EndBy, UserdataSource.EndDate, 88);
				var optNoEnd = eventForm.OptionBtns.AddToPane(4, RadioButton.NoEndDate, Translation.NoEndDate, UserdataSource.NoEndDate, string.Empty);
				// The End-by button is grouped with the No-end-date button, so selecting one
				// clears the other.
				var optEndDate = eventForm.OptionBtns.AddToPane(4, RadioButton.EndBy, Translation.EndBy, UserdataSource.EndBy, RadioButton.NoEndDate);
                optNoEnd.ValOff = Guid.NewGuid().ToString();
                optNoEnd.ValOn = Guid.NewGuid().ToString();
                optEndDate.ValOff = Guid.NewGuid().ToString();
                optEndDate.ValOn = Guid.NewGuid().ToString();
				// On and off values are EndTypeEnum integers. LoadScheduleInformation writes 1 and
				// 2 into these sources, so they must agree with these enum values.
				optNoEnd.ValOff = Convert.ToInt32(EndTypeEnum.EndAtDate).ToString();
				optNoEnd.ValOn = Convert.ToInt32(EndTypeEnum.NoEndDate).ToString();
				optEndDate.ValOff = Convert.ToInt32(EndTypeEnum.NoEndDate).ToString();
				optEndDate.ValOn = Convert.ToInt32(EndTypeEnum.EndAtDate).ToString();

				optEndDate.Width = 80;
				optNoEnd.Width = 80;

				// The shared schedule controls span 4 to 9, so they stay visible whichever
				// recurrence sub-pane is active.
				SetPaneLevelFromTo(sttxScheduleTime, PaneLevel.Schedule, PaneLevel.ScheduleMonthly);
				SetPaneLevelFromTo(sttxRecurrencePattern, PaneLevel.Schedule, PaneLevel.ScheduleMonthly);
				SetPaneLevelFromTo(sttxRangeOfRecurrence, PaneLevel.Schedule, PaneLevel.ScheduleMonthly);
				SetPaneLevelFromTo(sttxTimeSeperator, PaneLevel.Schedule, PaneLevel.ScheduleMonthly);
				SetPaneLevelFromTo(etRunTimeHour, PaneLevel.Schedule, PaneLevel.ScheduleMonthly);
				SetPaneLevelFromTo(etRunTimeMin, PaneLevel.Schedule, PaneLevel.ScheduleMonthly);
				SetPaneLevelFromTo(cbRecurrenceType, PaneLevel.Schedule, PaneLevel.ScheduleMonthly);
				SetPaneLevelFromTo(rcScheduleTime, PaneLevel.Schedule, PaneLevel.ScheduleMonthly);
				SetPaneLevelFromTo(rcRangeOfRecurrence, PaneLevel.Schedule, PaneLevel.ScheduleMonthly);
				SetPaneLevelFromTo(sttxStart, PaneLevel.Schedule, PaneLevel.ScheduleMonthly);
				SetPaneLevelFromTo(etStart, PaneLevel.Schedule, PaneLevel.ScheduleMonthly);
				SetPaneLevelFromTo(etEndDate, PaneLevel.Schedule, PaneLevel.ScheduleMonthly);
				SetPaneLevelFromTo(optNoEnd, PaneLevel.Schedule, PaneLevel.ScheduleMonthly);
				SetPaneLevelFromTo(optEndDate, PaneLevel.Schedule, PaneLevel.ScheduleMonthly);
				#endregion

				#region Move Items
				sttxName.Move(5, 5);
				#endregion

				#region Place Items
				// The header fields are stacked in label and field pairs down the form, starting
				// from the Name label moved to 5,5.
				eventForm.PlaceItems(2, true, sttxName, etName, sttxSelectMassConfig, cbSelectMassConfig, sttxSelectReportConfig, cbSelectReportConfig, sttxAction, cbAction,
					sttxSuccessEmail, etSuccessEmail, sttxErrorEmail, etErrorEmail);

				sttxNumber.PlaceRightTo(etName);
				etNumber.PlaceRightTo(sttxNumber);
				// The Active checkbox is placed above item "1".
				cbActive.PlaceAboveEx("1");
				#endregion

				#region Place Items - Posting date and internal number
				// The range fields start at 10,125 and are laid out in pairs of four items per
				// row.
				sttxPostingFrom.Move(10, 125);
				eventForm.PlaceItems(4, true, sttxPostingFrom, etPostingFrom, sttxPostingTo, etPostingTo, sttxInternalNumberFrom, etInternalNumberFrom, sttxInternalNumberTo, etInternalNumberTo);
				#endregion

				#region Place Items - Already handled
				// The already-handled and documents checkboxes stack below the range fields in
				// this order.
				cbIgnoreIfHandledByPrintDelivery.PlaceBelow(sttxInternalNumberFrom, 8);
				#endregion

				#region Place Items - Documents
				cbIgnoreIfHasDeliveryDocument.PlaceBelow(cbIgnoreIfHandledByPrintDelivery, 10);
				cbOdst.PlaceBelow(cbIgnoreIfHasDeliveryDocument);
				#endregion

				#region Place Items - Business partners

				// Pane 10 starts at the same position, 10,125; items on different panes can
				// overlap because only one pane shows at a time.
				sttxBpCode.Move(10, 125);
				sttxBpFrom.PlaceRightTo(sttxBpCode);
				etBpFrom.PlaceRightTo(sttxBpFrom);
				sttxBpTo.PlaceRightTo(etBpFrom);
				etBpTo.PlaceRightTo(sttxBpTo);

				sttxBpGroup.PlaceBelow(sttxBpCode, 5);
				cbBpGroup.PlaceRightTo(sttxBpGroup, 17);

				cbBpIbwzb.PlaceBelow(cbBpGroup, 5);

				btnProperties.PlaceBelow(cbBpIbwzb, 10);

				#endregion
				#region Place Items - Schedule
				// Pane 4 also starts at 10,125. All sub-pane fields start below the
				// recurrence-pattern label, because only one sub-pane is visible at once.
				sttxScheduleTime.Move(10, 125);

				etRunTimeHour.PlaceRightTo(sttxScheduleTime);
				sttxTimeSeperator.PlaceRightTo(etRunTimeHour);
				etRunTimeMin.PlaceRightTo(sttxTimeSeperator);
				sttxRecurrencePattern.PlaceBelow(sttxScheduleTime);
				cbRecurrenceType.PlaceRightTo(sttxRecurrencePattern);
				rcScheduleTime.PlaceBelow(sttxRecurrencePattern);
				sttxRangeOfRecurrence.PlaceBelow(rcScheduleTime, 10);
				rcRangeOfRecurrence.PlaceBelow(sttxRangeOfRecurrence);

				// Each sub-pane's first item is placed below the recurrence label and then shifted
				// 5 to the right, so all sub-panes line up.
				sttxIntervalMin.PlaceBelow(sttxRecurrencePattern, 5);
				sttxIntervalMin.Move(5, 0);
				etIntervalMin.PlaceRightTo(sttxIntervalMin);

				sttxIntervalHour.PlaceBelow(sttxRecurrencePattern, 5);
				sttxIntervalHour.Move(5, 0);
				etIntervalHour.PlaceRightTo(sttxIntervalHour);

				sttxNoExtraOptions.PlaceBelow(sttxRecurrencePattern, 5);
				sttxNoExtraOptions.Move(5, 0);

				cbMonday.PlaceBelow(sttxRecurrencePattern, 5);
				cbMonday.Move(5, 0);
				cbTuesday.PlaceRightTo(cbMonday);
				cbWednesday.PlaceRightTo(cbTuesday);
				cbThursday.PlaceRightTo(cbWednesday);
				cbFriday.PlaceBelow(cbMonday);
				cbSaturday.PlaceRightTo(cbFriday);
				cbSunday.PlaceRightTo(cbSaturday);

				sttxDayOfTheMonth.PlaceBelow(sttxRecurrencePattern, 5);
				sttxDayOfTheMonth.Move(5, 0);
				etDayOfTheMonth.PlaceRightTo(sttxDayOfTheMonth);

				sttxStart.PlaceBelow(sttxRangeOfRecurrence, 5);
				sttxStart.Move(5, 0);
				etStart.PlaceRightTo(sttxStart);

				optNoEnd.PlaceRightTo(etStart);
				optEndDate.PlaceBelow(optNoEnd);
				etEndDate.PlaceRightTo(optEndDate);
				#endregion

				eventForm.AddSupportForHebrewLanguage();
				// Record browsing uses the number field; SaveToXML stores the finished layout for
				// GetFromXml.
				eventForm.BrowseBy = EditText.Number;
				eventForm.SaveToXML();
			}
			return eventForm;
		}

		/// <summary>
		/// Sets the pane range of an item, so that it is visible while the form's pane level is
		/// between the two values.
		/// </summary>
		private static void SetPaneLevelFromTo(B1Item item, int panelevelFrom, int panelevelTo)
		{
			item.FromPane = panelevelFrom;
			item.ToPane = panelevelTo;
		}

		/// <summary>
		/// Callback into an open schedule form. It writes the three property fields, brings the
		/// parent to the front, and switches OK mode to update so the change can be saved. If any
		/// step throws, for example because the parent form is no longer open, the exception text
		/// is shown in a message box.
		/// </summary>
		public static void SetPropertiesData(B1Form parent, string properties, int numOfCheckedProperties, string ignoreProperties, string andOr)
		{
			try
			{
				var dsSchedules = parent.DBDatasources["@BOY_85_SCHEDULES"];
				dsSchedules.SetValue("U_BOY_BPPROP", properties);
				dsSchedules.SetValue("U_BOY_PBPROPI", ignoreProperties);
				dsSchedules.SetValue("U_BOY_BPPROPAO", andOr);
				parent.Select();
				if (parent.Mode == BoFormMode.fm_OK_MODE) parent.SwitchToUpdate();
			}
			catch (Exception ex)
			{
				Notification.MessageBox(Translation.ErrorTheFormThatOpenedTheWindowHasBeenClosed + " (" + ex.Message + ")");
			}
		}

		#endregion

		#region FormItemConstants

		/// <summary>
		/// UIDs of form items, grouped by item kind; the data-source UIDs are kept apart in
		/// UserdataSource.
		/// </summary>
		private struct Buttons
		{
			public const string Preview = "BOY_91";
			public const string Properties = "BOY_100";
		}

		private struct CheckBox
		{
			public const string IncludeAlreadyHandled = "BOY_9";
			public const string Active = "BOY_12";
			public const string IncludDocumentsAlreadyPrinted = "BOY_13";
			public const string OpenDocumentsOnly = "BOY_15";
			public const string Monday = "BOY_69";
			public const string Tuesday = "BOY_63";
			public const string Wednesday = "BOY_64";
			public const string Thursday = "BOY_65";
			public const string Friday = "BOY_66";
			public const string Saturday = "BOY_67";
			public const string Sunday = "BOY_68";
			public const string BpIncludeBpsWithZeroBalance = "BOY_99";
		}

		private struct ChooseFromList
		{
			public const string BpFrom = "BOY_101";
			public const string BpTo = "BOY_102";
		}

		private struct ComboBox
		{
			public const string SelectReportConfigurtion = "BOY_37";
			public const string SelectMassConfigurtion = "BOY_2";
			public const string Action = "BOY_4";
			public const string RecurrenceType = "BOY_57";
			public const string BpGroup = "BOY_98";
		}

		private struct EditText
		{
			public const string Number = "BOY_29";
			public const string Name = "BOY_30";
			public const string PostingDateFrom = "BOY_25";
			public const string PostingDateTo = "BOY_26";
			public const string InternalNumberFrom = "BOY_27";
			public const string InternalNumberTo = "BOY_28";
			public const string RunTimeHour = "BOY_58";
			public const string RunTimeMin = "BOY_59";
			public const string DayOfTheMonth = "BOY_71";
			public const string StartRecurrence = "BOY_79";
			public const string EndBy = "BOY_78";
			public const string ErrorEmail = "BOY_82";
			public const string SuccessEmail = "BOY_83";
			public const string Minutely = "BOY_87";
			public const string Hourly = "BOY_88";
			public const string BpFrom = "BOY_96";
			public const string BpTo = "BOY_97";
		}

		/// <summary>
		/// Folder UIDs are this prefix, "_", and the pane number. For example, Filter gives
		/// "BOY_35_1" and Schedule gives "BOY_35_4".
		/// </summary>
		private struct Folders
        {
            public const string FolderPrefix = "BOY_35";
		}

		/// <summary>
		/// Pane numbers used in FromPane and ToPane ranges. Sub-panes 5 to 9 directly follow
		/// Schedule, so the 4–9 range covers them all. Panes 10 and 99 fall outside both 1–3 and
		/// 4–9, so none of those ranged items show on them.
		/// </summary>
		private struct PaneLevel
		{
			public const int Filter = 1;
			public const int FilterDocuments = 2;
			public const int FilterPayments = 3;
			public const int Schedule = 4;
			public const int ScheduleMinutely = 5;
			public const int ScheduleHourly = 6;
			public const int ScheduleDaily = 7;
			public const int ScheduleWeekly = 8;
			public const int ScheduleMonthly = 9;
			public const int FilterAccountBalance = 10;
			public const int FilterNone = 99;
		}

		private struct RadioButton
		{
			public const string NoEndDate = "BOY_73";
			public const string EndBy = "BOY_75";
		}

		private struct Rectangle
		{
			public const string RecurrencePattern = "BOY_53";
			public const string RangeOfReccurence = "BOY_55";
		}

		private struct StaticText
		{
			public const string Name = "BOY_33";
			public const string Number = "BOY_34";
			public const string SelectMassConfigurtion = "BOY_1";
			public const string Action = "BOY_6";
			public const string PostingDateFrom = "BOY_17";
			public const string PostingDateTo = "BOY_18";
			public const string InternalNumberFrom = "BOY_19";
			public const string InternalNumberTo = "BOY_20";
			public const string SelectReportConfigurtion = "BOY_36";
			public const string ScheduleTime = "BOY_51";
			public const string RecurrencePattern = "BOY_56";
			public const string RangeOfRecurrence = "BOY_54";
			public const string TimeSeperator = "BOY_60";
			public const string DayOfTheMonth = "BOY_70";
			public const string StartRecurrence = "BOY_72";
			public const string ErrorEmail = "BOY_80";
			public const string SuccessEmail = "BOY_81";
			public const string NoExtraOptions = "BOY_62";
			public const string Minutely = "BOY_85";
			public const string Hourly = "BOY_86";
			public const string BpCode = "BOY_92";
			public const string BpFrom = "BOY_93";
			public const string BpTo = "BOY_94";
			public const string Group = "BOY_95";
		}

		/// <summary>
		/// Names of the user data sources created in DesignForm and read and written by the save,
		/// load, default and clear methods.
		/// </summary>
		private struct UserdataSource
		{
			public const string RecuringType = "BOY_38";
			public const string NoEndDate = "BOY_39";
			public const string StartDate = "BOY_40";
			public const string RunTimeHour = "BOY_52";
			public const string RunTimeMin = "BOY_58";
			public const string EndDate = "BOY_41";
			public const string Monday = "BOY_42";
			public const string Tuesday = "BOY_43";
			public const string Wednesday = "BOY_44";
			public const string Thursday = "BOY_45";
			public const string Friday = "BOY_46";
			public const string Saturday = "BOY_47";
			public const string Sunday = "BOY_48";
			public const string DayInMonth = "BOY_49";
			public const string SuccessEmail = "BOY_50";
			public const string ErrorEmail = "BOY_51";
			public const string EndBy = "BOY_77";
			public const string Minutely = "BOY_89";
			public const string Hourly = "BOY_90";
		}
		#endregion

	}
}
