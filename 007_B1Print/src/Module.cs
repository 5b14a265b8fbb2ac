/*
 * Adapts the print and delivery add-on to the module framework: it declares user tables, fields
 * and objects, limits which UI events arrive, builds menus, and routes print, preview, email, PDF,
 * Word, Excel and document-add events to one shared UiReportExecutionController. Right-click menu
 * UIDs end in a configuration's DocEntry, which EventMenu strips back out, so both sides must
 * agree on the prefixes. FinalizeExecution turns each execution result into the BubbleEvent
 * decision and marks documents printed. A static draft flag set by menu 5907 and a list of already
 * handled form-type and key pairs link menu and data-add events.
 */
namespace B1Print
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Globalization;
	using System.Linq;
	using System.Text;
	using SBO.QuariFen;
	using SBO.QuariFen.Control;
	using SBO.QuariFen.LRF;
	using SBO.QuariFen.Model;
	using SBO.QuariFen.View;
	using SBO.Feedback.Control;
	using SBO.Feedback.Model;
	using B1Print.Control;
	using B1Print.Control.UI;
	using B1Print.LRF;
	using B1Print.Model;
	using B1Print.View;
	using Elderix.Utilities;
	using SAPbobsCOM;
	using SAPbouiCOM;
	using SBO.DataAccess;
	using SBO.DI.Metadata;
	using SBO.Enviroment;
	using SBO.ID;
	using SBO.Logging;
	using SBO.UI;
	using SBO.UI.Events;
	using UniversalFunctions.Functions.Macro.Control;
	using UniversalFunctions.Functions.Macro.Model;
	using B1Print.Control.DI;
	using SBO.Businesslogic;


	/// <summary>
	/// The framework talks to the add-on through the ModuleAdapter overrides below: Setup* methods
	/// declare metadata, menus, filters and help, and Event* methods react to the UI events the
	/// filter lets through. The instance fields hold the execution controller and the list of
	/// handled document keys, so one Module instance carries that state for its whole life.
	/// </summary>
	public class Module : SBO.QuariFen.ModuleAdapter
	{
		/// <summary>
		/// Wires the notification channels before any event can run, because every execution path
		/// below relies on the controller created here to report progress.
		/// </summary>
		public Module(AddonData addonData)
			: base(addonData)
		{
			// One controller serves the menu, right-click, document-add and external-launch paths
			// alike, so any state it keeps is shared across all of them.
			_reportExecutionController = new UiReportExecutionController();
			// Execution messages go to the status bar with a severity, while the two configuration
			// controllers below report problems in a modal message box instead.
			_reportExecutionController.Notify += ShowNotificationFromExecution;
			// These are static events on the controller types, so the subscriptions are made once
			// per constructed Module and are not tied to any form.
			ReportConfigurationController.NotifyConfigurationProblems += ShowConfigurationProblemsAsMessageBox;
			CategoryAndTypeController.NotifyConfigurationProblems += ShowConfigurationProblemsAsMessageBox;
			// Lets other code ask this module to run a report configuration on a given form;
			// ExternalLaunchRequest checks the license and maps the event before executing.
			B1PrintAndDeliveryLaunchController.B1PrintAndDeliveryLaunchRequest +=
				ExternalLaunchRequest;
		}
		/// <summary>
		/// Serves two roles in this class: the license component checked in ExternalLaunchRequest
		/// and the name of the "Print Action" field on the report configuration lines in
		/// SetupFields, so changing it renames that field too.
		/// </summary>
		public const string ProductIdentifier = "BOY_PRINT";

		internal const string InternalPrintFormtype = "BOY_INTERNAL_PRINT";

		#region - Feedback
		/// <summary>
		/// Plain static counters with no instance data; ReportFeedback reads them as Sum entries,
		/// so each holds a count gathered since the counters were last zero.
		/// </summary>
		public struct Feedback
		{
			internal static int DunningWizardRuns;
			internal static int MassDeliveryRuns;
			internal static int NumberOfCrystalDefinitionImports;
			internal static int NumberOfCrystalDefinitionExports;

			/// <summary>
			/// Import and export counters come in Single and Multiple pairs for each kind of
			/// object; each one is reported separately in ReportFeedback.
			/// </summary>
			internal static int NumberOfSingleReportActionImports;
			internal static int NumberOfSingleReportActionExports;

			internal static int NumberOfMultipleReportActionImports;
			internal static int NumberOfMultipleReportActionExports;

			internal static int NumberOfLanguageImports;

			internal static int NumberOfSingleMassDeliveryImports;
			internal static int NumberOfSingleMassDeliveryExports;

			internal static int NumberOfMultipleMassDeliveryImports;
			internal static int NumberOfMultipleMassDeliveryExports;

			/// <summary>
			/// The import counter is named without the plural "s" but is reported under the name
			/// "SingleReportConfigurationImports".
			/// </summary>
			internal static int NumberOfSingleReportConfigurationImport;
			internal static int NumberOfSingleReportConfigurationExports;

			internal static int NumberOfMultipleReportConfigurationImports;
			internal static int NumberOfMultipleReportConfigurationExports;

			internal static int AccountBalanceRuns;

			internal static int GoldenArrowDrillDown;

			internal static int WizardRuns;
		}

		/// <summary>
		/// Builds the usage report: three run counters always, then, only when the configuration
		/// cache is warm, snapshot counts of definitions, actions, configurations per type and
		/// schedules per type, plus the remaining Sum counters. Each entry is tagged Sum for
		/// counters or Set for current state.
		/// </summary>
		public override FeedbackModule ReportFeedback()
		{
			// The first argument is the module's key in the feedback data and the second its
			// display name.
			var feedbackModule = new FeedbackModule("BOY_B1PRINT", "B1 Print And Delivery");
			feedbackModule.AddEntry(new ModuleEntry("Dunning Wizard runs", Feedback.DunningWizardRuns, Operation.Sum));
			feedbackModule.AddEntry(new ModuleEntry("Mass Delivery runs", Feedback.MassDeliveryRuns, Operation.Sum));
			feedbackModule.AddEntry(new ModuleEntry("Account Balance runs", Feedback.AccountBalanceRuns, Operation.Sum));
			// If the cache is cold, only the three run counters are sent. Every Set entry
			// below is omitted rather than reported as zero.
			if (ReportConfigurationController.IsCached)
			{
				// Read once here and reused by the per-type loop further down, so every per-type
				// count comes from the same cached set.
				var configurations = ReportConfigurationController.GetConfigurations();
				// Counts the cached Crystal report definitions as they stand now.
				feedbackModule.AddEntry(new ModuleEntry("Crystal Reports",
				                                        ReportConfigurationController.CrystalReportDefinitions.Count, Operation.Set));

				// Action counts are Set entries: they describe the current state of the
				// configuration and are not accumulated across reports.
				var reportActions = ReportConfigurationController.ReportActions;
				// The total covers all action types; the per-type entries that follow count
				// subsets of the same dictionary by comparing each value's Type.
				feedbackModule.AddEntry(new ModuleEntry("Actions", reportActions.Count, Operation.Set));
				feedbackModule.AddEntry(new ModuleEntry("Action Email Report",
				                                        reportActions.Count(c => c.Value.Type == ReportActionType.EmailReport),
				                                        Operation.Set));
				feedbackModule.AddEntry(new ModuleEntry("Action Sql Action",
				                                        reportActions.Count(c => c.Value.Type == ReportActionType.SqlAction),
				                                        Operation.Set));
				feedbackModule.AddEntry(new ModuleEntry("Action Multiple Actions",
				                                        reportActions.Count(c => c.Value.Type == ReportActionType.MultipleActions),
				                                        Operation.Set));
				feedbackModule.AddEntry(new ModuleEntry("Action Print Report",
				                                        reportActions.Count(c => c.Value.Type == ReportActionType.PrintReport),
				                                        Operation.Set));
				feedbackModule.AddEntry(new ModuleEntry("Action Save Report",
				                                        reportActions.Count(c => c.Value.Type == ReportActionType.SaveReport),
				                                        Operation.Set));
				feedbackModule.AddEntry(new ModuleEntry("Action Show Report",
				                                        reportActions.Count(c => c.Value.Type == ReportActionType.ShowReport),
				                                        Operation.Set));
				// Counts the same SqlAction type as the "Action Sql Action" entry, so both names
				// carry the same number.
				feedbackModule.AddEntry(new ModuleEntry("Action SQL",
				                                        reportActions.Count(c => c.Value.Type == ReportActionType.SqlAction),
				                                        Operation.Set));
				// These Sum counters sit inside the cached branch, so they are sent only together
				// with the snapshot entries.
				feedbackModule.AddEntry(new ModuleEntry("CrystalDefinitionImports", Feedback.NumberOfCrystalDefinitionImports, Operation.Sum));
				feedbackModule.AddEntry(new ModuleEntry("CrystalDefinitionExports", Feedback.NumberOfCrystalDefinitionExports, Operation.Sum));

				feedbackModule.AddEntry(new ModuleEntry("SingleReportActionImports", Feedback.NumberOfSingleReportActionImports, Operation.Sum));
				feedbackModule.AddEntry(new ModuleEntry("SingleReportActionExports", Feedback.NumberOfSingleReportActionExports, Operation.Sum));

				feedbackModule.AddEntry(new ModuleEntry("MultipleReportActionImports", Feedback.NumberOfMultipleReportActionImports, Operation.Sum));
				feedbackModule.AddEntry(new ModuleEntry("MultipleReportActionExports", Feedback.NumberOfMultipleReportActionExports, Operation.Sum));

				feedbackModule.AddEntry(new ModuleEntry("SingleReportConfigurationImports", Feedback.NumberOfSingleReportConfigurationImport, Operation.Sum));
				feedbackModule.AddEntry(new ModuleEntry("SingleReportConfigurationExports", Feedback.NumberOfSingleReportConfigurationExports, Operation.Sum));

				feedbackModule.AddEntry(new ModuleEntry("MultipleReportConfigurationImports", Feedback.NumberOfMultipleReportConfigurationImports, Operation.Sum));
				feedbackModule.AddEntry(new ModuleEntry("MultipleReportConfigurationExports", Feedback.NumberOfMultipleReportConfigurationExports, Operation.Sum));

				feedbackModule.AddEntry(new ModuleEntry("SingleMassDeliveryImports", Feedback.NumberOfSingleMassDeliveryImports, Operation.Sum));
				feedbackModule.AddEntry(new ModuleEntry("SingleMassDeliveryExports", Feedback.NumberOfSingleMassDeliveryExports, Operation.Sum));

				feedbackModule.AddEntry(new ModuleEntry("MultipleMassDeliveryImports", Feedback.NumberOfMultipleMassDeliveryImports, Operation.Sum));
				feedbackModule.AddEntry(new ModuleEntry("MultipleMassDeliveryExports", Feedback.NumberOfMultipleMassDeliveryExports, Operation.Sum));

				feedbackModule.AddEntry(new ModuleEntry("GoldenArrowDrillDown", Feedback.GoldenArrowDrillDown, Operation.Sum));
				feedbackModule.AddEntry(new ModuleEntry("LanguageImports", Feedback.NumberOfLanguageImports, Operation.Sum));

				feedbackModule.AddEntry(new ModuleEntry("WizardRuns", Feedback.WizardRuns, Operation.Sum));

                // Types are loaded for the categories just read, so a type whose category is not
                // among them is not visited by the loop.
                var categories = CategoryAndTypeController.GetConfigurationCategories();
                var types = CategoryAndTypeController.GetConfigurationTypes(categories);
                // Adds one Set entry per configured type, including types that no configuration
                // uses; those report a count of zero.
                foreach (var type in types)
                {
                    // Counts configurations whose type code equals this type's code;
                    // configurations with a type code not among the loaded types are counted
                    // nowhere.
                    var countFromType = configurations.Where(s => s.Value.Type.Code == type.Value.Code).Count();
                    // The category code picks the first part of the entry name; a code not listed
                    // below leaves the label "UNKNOWN_CATEGORY".
                    var surfaceName = type.Value.Category.Code;
                    var surface = "UNKNOWN_CATEGORY";
                    switch (surfaceName)
                    {
                        case "BANKING":
                            surface = "Banking";
                            break;
                        case "BP":
                            surface = "BusinessPartner";
                            break;
                        case "OTHER":
                            surface = "Other";
                            break;
                        case "PURCHASE":
                            surface = "Purchase";
                            break;
                        case "SALES":
                            surface = "Sales";
                            break;
                        case "SALESOPP":
                            surface = "SalesOpportunities";
                            break;
                        case "SERVICE":
                            surface = "Service";
                            break;
                        case "INVENTRY":
                            surface = "Inventory";
                            break;
                    }

                    // Maps the type code to a readable name; several codes share a name, such as
                    // "00000006" and "00000015" both giving "Invoice", so the category label and
                    // form type in the entry name keep them apart. Unlisted codes report as
                    // "UNKNOWN_TYPE".
                    var typeName = "UNKNOWN_TYPE";
                    switch (type.Value.Code)
                    {
                        case "00000023":
                            typeName = "Activity";
                            break;
                        case "00000025":
                            typeName = "IncomingPayment";
                            break;
                        case "00000026":
                            typeName = "OutgoingPayment";
                            break;
                        case "00000018":
                            typeName = "AccountBalance";
                            break;
                        case "00000029":
                            typeName = "PickList";
                            break;
                        case "00000028":
                            typeName = "DunningWizard";
                            break;
                        case "00000017":
                            typeName = "CreditMemo";
                            break;
                        case "00000013":
                            typeName = "DownpaymentInvoice";
                            break;
                        case "00000014":
                            typeName = "DownpaymentRequest";
                            break;
                        case "00000011":
                            typeName = "GoodsRecieptPo";
                            break;
                        case "00000012":
                            typeName = "GoodsReturn";
                            break;
                        case "00000015":
                            typeName = "Invoice";
                            break;
                        case "00000010":
                            typeName = "Order";
                            break;
                        case "00000027":
                            typeName = "Quotation";
                            break;
                        case "00000016":
                            typeName = "ReserveInvoice";
                            break;
                        case "00000009":
                            typeName = "CreditMemo";
                            break;
                        case "00000002":
                            typeName = "Delivery";
                            break;
                        case "00000004":
                            typeName = "DownpaymentInvoice";
                            break;
                        case "00000005":
                            typeName = "DownpaymentRequest";
                            break;
                        case "00000006":
                            typeName = "Invoice";
                            break;
                        case "00000007":
                            typeName = "InvoiceAndPayments";
                            break;
                        case "00000024":
                            typeName = "SalesOpportunity";
                            break;
                        case "00000001":
                            typeName = "Order";
                            break;
                        case "00000000":
                            typeName = "Quotation";
                            break;
                        case "00000008":
                            typeName = "ReserveInvoice";
                            break;
                        case "00000003":
                            typeName = "Return";
                            break;
                        case "00000020":
                            typeName = "CustomerEquipmentCard";
                            break;
                        case "00000022":
                            typeName = "ServiceKnowledgeBase";
                            break;
                        case "00000019":
                            typeName = "ServiceCall";
                            break;
                        case "00000021":
                            typeName = "ServiceContract";
                            break;
                        case "00000032":
                            typeName = "InventoryTransfer";
                            break;
                        case "00000034":
                            typeName = "GoodsIssue";
                            break;
                        case "00000033":
                            typeName = "GoodsReceipt";
                            break;

						case "00000036":
							typeName = "CustomReporting";
							break;
                    }

                    // Example: a type in category SALES with code "00000006" and form type F
                    // produces the entry "Sales - Invoice (F)" with its configuration count.
                    feedbackModule.AddEntry(new ModuleEntry(string.Format("{0} - {1} ({2})", surface, typeName, type.Value.FormType), countFromType, Operation.Set));
                }

                // Schedule counts are grouped by the configuration type of each schedule's mass
                // delivery configuration.
                var schedules = CompanyScheduleController.GetSchedules();
                foreach (var schedule in schedules)
			    {
                    // Looks up the mass delivery configuration behind the schedule to learn which
                    // configuration type it serves.
                    var typeId = MassDeliveryController.GetConfiguration(schedule.MassDelivery).ConfigurationType;
                    // Re-reads all schedules and counts those whose mass delivery resolves to the
                    // same type, so every schedule of that type reports the same count under the
                    // same name.
                    var count = CompanyScheduleController.GetSchedules().Count(s => MassDeliveryController.GetConfiguration(s.MassDelivery).ConfigurationType == typeId);
                    // Entry names look like "Schedule - T", where T is the configuration type
                    // value as formatted by string.Format.
                    feedbackModule.AddEntry(new ModuleEntry(string.Format("{0} - {1}", "Schedule", typeId), count, Operation.Set));
			    }
			}
			return feedbackModule;
		}
		#endregion

		/// <summary>
		/// Shows the configuration problem text in a modal message box; no severity is taken from
		/// the event.
		/// </summary>
		private static void ShowConfigurationProblemsAsMessageBox(NotificationEventArgs e)
		{
			Notification.MessageBox(e.Message);
		}

		/// <summary>
		/// Translates the execution controller's notification type into the matching status bar
		/// call; Clear empties the bar, and any other type shows nothing.
		/// </summary>
		public static void ShowNotificationFromExecution(NotificationEventArgs e)
		{
			switch (e.Type)
			{
				case NotificationType.Success:
					Notification.StatusbarSuccess(e.Message);
					break;
				case NotificationType.Warning:
					Notification.StatusbarWarning(e.Message);
					break;
				case NotificationType.Error:
					Notification.StatusbarError(e.Message);
					break;
				case NotificationType.Clear:
					Notification.StatusbarClear();
					break;
			}
		}

		/// <summary>
		/// Runs one-off data migrations when ShouldDoUpgradeLogic reports that the version change
		/// crosses the given threshold. The blocks are in ascending version order, so an upgrade
		/// that spans several thresholds applies each step in turn. The metadataChanges flag is not
		/// touched here.
		/// </summary>
		public override void EventUpgrade(Version previousVersion, Version runningVersion, ref bool metadataChanges)
		{
			if (AddonVersionController.ShouldDoUpgradeLogic(previousVersion, runningVersion, new Version(4, 2, 2, 0)))
			{
				// Fills the mark-as-printed flag for report actions created before that field had
				// values.
				MarkAsPrintedForOlderVersions();
			}

			if (AddonVersionController.ShouldDoUpgradeLogic(previousVersion, runningVersion, new Version(5, 2, 0, 0)))
			{
				// Delegates to the base configuration controller to supply default values that may
				// be missing from stored rows.
				BaseConfigurationController.FixIssueWithMissingDefaultValues();
			}

			if (AddonVersionController.ShouldDoUpgradeLogic(previousVersion, runningVersion, new Version(5, 3, 0, 0)))
			{
				// Moves the direct mail data of email recipient lines into the text field that
				// replaces it.
				MigrateAlphaRegularDataToTextField();
			}
		}

		/// <summary>
		/// Copies U_BOY_DIRECTMAIL into U_BOY_DIRECTMAILEX on the line table, but only where the
		/// target is empty or NULL, so values already in the new field survive. SetupFields never
		/// creates BOY_DIRECTMAIL, so the existence check makes this a no-op on databases that
		/// never had the old field.
		/// </summary>
		private static void MigrateAlphaRegularDataToTextField()
		{
			if (UserDefinedFields.ExistField("BOY_85_ACTION_L03", "BOY_DIRECTMAIL"))
			{
				// LIKE '' matches an empty string exactly, and the IS NULL test covers rows that
				// never got a value; the table name is wrapped as [@BOY_85_ACTION_L03].
				DataLayer.ExecuteCommand(string.Format(
					"UPDATE [@{0}] SET U_{1} = U_{2} WHERE U_{1} LIKE '' OR U_{1} IS NULL", "BOY_85_ACTION_L03", "BOY_DIRECTMAILEX", "BOY_DIRECTMAIL"));
			}
		}

		/// <summary>
		/// Sets U_BOY_MARKASPRINT from U_BOY_TYPE on report actions where it is still NULL. The
		/// field is created with an empty default in SetupFields, so existing rows start NULL and
		/// this fills exactly those.
		/// </summary>
		private static void MarkAsPrintedForOlderVersions()
		{
			var sqlBuilder = new SqlBuilder();
			sqlBuilder.AppendFormat("UPDATE [@BOY_85_ACTION] ");
			sqlBuilder.AppendFormat("SET U_BOY_MARKASPRINT = ");
			sqlBuilder.AppendFormat("(");
			// Types 2 and 3 become 'Y' and types 1, 4 and 5 become 'N'; the CASE has no ELSE, so
			// any other type stays NULL. Example: a NULL row with type 3 gets 'Y'.
			sqlBuilder.AppendFormat("CASE U_BOY_TYPE ");
			sqlBuilder.AppendFormat("WHEN 1 THEN 'N' ");
			sqlBuilder.AppendFormat("WHEN 2 THEN 'Y' ");
			sqlBuilder.AppendFormat("WHEN 3 THEN 'Y' ");
			sqlBuilder.AppendFormat("WHEN 4 THEN 'N' ");
			sqlBuilder.AppendFormat("WHEN 5 THEN 'N' ");
			sqlBuilder.AppendFormat("END ");
			sqlBuilder.AppendFormat(")");
			// Rows that already hold a value are never overwritten, so running this twice changes
			// nothing the second time.
			sqlBuilder.AppendFormat("WHERE U_BOY_MARKASPRINT IS NULL");
			DataLayer.ExecuteCommand(sqlBuilder.ToString());
		}

		/// <summary>
		/// Rebuilds the event filter from scratch: fixed lists per event type, then right-click and
		/// data-add entries read from the configuration cache at the moment this runs. A form type
		/// must appear here for EventMenu, EventRightClick or EventFormData to see its events, so
		/// new handlers need a matching filter entry.
		/// </summary>
		public override AddonEventFilter SetupEventFilter()
		{
			// Clearing first keeps repeated setup calls from piling up duplicate entries.
			EventFilter.Reset();

			// Menu clicks arrive for every form, since print, preview, email and right-click items
			// can come from any document window.
			EventFilter.Add(BoEventTypes.et_MENU_CLICK);

			EventFilter.Add(BoEventTypes.et_FORM_RESIZE, "BOY_85_CVCFORM");
			EventFilter.Add(BoEventTypes.et_FORM_ACTIVATE, "BOY_85_CVCFORM");

			// Item-pressed events for the add-on's own forms and a few system form types; the
			// handlers for these are not in this class.
			EventFilter.Add(BoEventTypes.et_ITEM_PRESSED,
			                "BOY_85_REP_DEF",
			                "BOY_85_REPORT_ACTION",
			                "BOY_85_REP_CONFIG",
			                "BOY_85_REP_SEL",
			                "BOY_85_SEL_PRINTER",
			                "BOY_85_SEL_ORD_ADM",
			                "191",
			                "BOY_85_ACCTBAL",
			                "BOY_95_ABPRE",
			                "SBO_85_PROP",
			                "BOY_85_SWIZARD",
			                "BOY_85_SELECTAC",
			                "9999",
			                "9999",
			                "BOY_85_STMPMANAGER",
			                "BOY_85_EXCHANGECONFIG",
			                "BOY_85_ADDAFORM",
			                "60422",
			                "BOY_85_IE",
			                "BOY_85_DEL_LOG",
			                "60014",
			                "BOY_85_PLD",
				            "BOY_85_CDPC",
											"BOY_85_CDPRINT",
											"BOY_85_SFPRINT",
											"BOY_85_CDPPF",
											"BOY_85_CCDPPF",
											"BOY_85_CONFIG",
											"BOY_SMTPTEST",
											"BOY_EXCTEST",
											"BOY_85_MIEF");

			// Only form 60014 reports unload events.
			EventFilter.Add(BoEventTypes.et_FORM_UNLOAD,
			                "60014");

			EventFilter.Add(BoEventTypes.et_COMBO_SELECT,
			                "BOY_85_REPORT_ACTION",
			                "BOY_85_REP_CONFIG",
			                "BOY_85_REP_SEL",
			                "BOY_85_SEL_ORD_ADM",
			                "BOY_85_DEL_LOG",
			                "60014",
			                "BOY_85_CDPC",
							"BOY_85_CDPRINT",
							"BOY_85_SFPRINT");

			// Data-load, add, delete and update events are limited to the forms that edit the
			// add-on's own objects.
			EventFilter.Add(BoEventTypes.et_FORM_DATA_LOAD,
			                "BOY_85_REPORT_ACTION",
			                "BOY_85_REP_CONFIG",
			                "BOY_85_REP_DEF",
							"BOY_85_SFPRINT",
							"BOY_85_CDPC");

			// Form-load events for a short list of forms; "9999" is passed twice here as in the
			// item-pressed list.
			EventFilter.Add(BoEventTypes.et_FORM_LOAD,
			                "191",
			                "9999",
			                "9999",
											"BOY_85_SFPRINT",
			                "60014");

			EventFilter.Add(BoEventTypes.et_FORM_DATA_ADD,
			                "BOY_85_REP_CONFIG",
			                "BOY_85_REPORT_ACTION",
			                "BOY_85_REP_DEF",
							"BOY_85_SFPRINT",
							"BOY_85_CDPC");

			EventFilter.Add(BoEventTypes.et_FORM_DATA_DELETE,
			                "BOY_85_REP_CONFIG",
			                "BOY_85_REPORT_ACTION",
			                "BOY_85_REP_DEF");

			EventFilter.Add(BoEventTypes.et_FORM_DATA_UPDATE,
			                "BOY_85_REP_CONFIG",
			                "BOY_85_REPORT_ACTION",
			                "BOY_85_REP_DEF",
							"BOY_85_SFPRINT",
							"BOY_85_CDPC");

			EventFilter.Add(BoEventTypes.et_CHOOSE_FROM_LIST,
			                "BOY_85_REP_CONFIG",
			                "BOY_85_REP_SEL",
			                "BOY_85_ACCTBAL",
			                "BOY_85_DEL_LOG",
							"BOY_85_SFPRINT");

			EventFilter.Add(BoEventTypes.et_VALIDATE,
			                "BOY_85_REPORT_ACTION",
			                "BOY_85_REP_DEF",
			                "BOY_85_DEL_LOG");

			EventFilter.Add(BoEventTypes.et_GOT_FOCUS,
			                "BOY_85_REP_SEL",
			                "BOY_85_REPORT_ACTION");

			EventFilter.Add(BoEventTypes.et_KEY_DOWN, "BOY_85_REPORT_ACTION");

			EventFilter.Add(BoEventTypes.et_MATRIX_LINK_PRESSED,
			                "BOY_85_REP_CONFIG",
			                "BOY_85_REPORT_ACTION",
			                "BOY_85_REP_SEL",
			                "BOY_85_DEL_LOG",
											"BOY_85_CDPPF");

			EventFilter.Add(BoEventTypes.et_CLICK,
			                "BOY_85_REPORT_ACTION",
			                "BOY_85_REP_DEF",
			                "BOY_85_REP_CONFIG",
			                "BOY_85_SEL_PRINTER",
			                "BOY_85_SEL_ORD_ADM",
			                "SBO_85_PROP",
			                "BOY_85_SELECTAC",
			                "BOY_85_STMPMANAGER",
			                "BOY_85_EXCHANGECONFIG",
			                "BOY_85_ADDAFORM",
											"BOY_85_CDPC");

			EventFilter.Add(BoEventTypes.et_DOUBLE_CLICK,
			                "BOY_85_SEL_PRINTER",
			                "BOY_85_SELECTAC",
			                "BOY_85_ADDAFORM");

			EventFilter.Add(BoEventTypes.et_FORM_CLOSE,
			                "BOY_85_SEL_ORD_ADM",
			                "BOY_85_ACCTBAL",
			                "BOY_95_ABPRE",
			                "191",
			                "BOY_85_STMPMANAGER",
			                "BOY_85_EXCHANGECONFIG",
			                "BOY_85_ADDAFORM",
											"BOY_85_CDPC",
											"BOY_85_CDPPF",
											"BOY_85_CVCFORM");

			// Right-click events are needed for every form type that EventRightClick handles,
			// because the add-on menu is built in the before-action right-click and removed after
			// it; a form type missing here gets no add-on menu.
			EventFilter.Add(BoEventTypes.et_RIGHT_CLICK,
			                "134",
			                "179",
			                "140",
			                "65300",
			                "65308",
			                "133",
			                "60090",
			                "139",
			                "149",
			                "60091",
			                "180",
			                "181",
			                "65301",
			                "65309",
			                "143",
			                "182",
			                "141",
			                "992",
			                "540000988",
			                "142",
			                "60092",
			                "191",
			                "184",
			                "320",
			                "60150",
			                "60110",
			                "60126",
			                "60120",
			                "651",
			                "170",
			                "426",
			                "BOY_85_REPORT_ACTION",
			                "60014",
										  "BOY_85_CDPRINT",
											"BOY_85_SFPRINT",
											"85",
											"940",
											"720",
											"721",
											"672",
											"65211");

            // Adds the form type of every custom report configuration, matching the
            // custom-configuration check at the end of EventRightClick.
            var customReportConfigurations = ReportConfigurationController.GetCustomReportConfigurations();
            EventFilter.Add(BoEventTypes.et_RIGHT_CLICK, customReportConfigurations.Select(x => x.Type.FormType).ToArray());

			// Document-add events are requested for every form type that has a report
			// configuration, which is what lets EventFormData run AddDocument actions.
			var forms = ReportConfigurationController.GetConfigurations().GetFormTypesUsedInCollection();
			EventFilter.Add(BoEventTypes.et_FORM_DATA_ADD, forms);

			// Form type 60020 receives data-add events in addition to the configured forms.
			EventFilter.Add(BoEventTypes.et_FORM_DATA_ADD,
			                "60020");

			return EventFilter;
		}

		/// <summary>
		/// Declares the user tables after the base tables; every call shares the same ref flag so
		/// the caller sees whether metadata changed. Header and line tables come in pairs: a
		/// Document table with DocumentLines and MasterData tables with MasterDataLines, which the
		/// UDO setup below links by name.
		/// </summary>
		public override void SetupTables(ref bool metadataChanges)
		{
			base.SetupTables(ref metadataChanges);
			UserDefinedTables.Add("BOY_85_BASECONFIG", "B1Print: BaseConfig", BoUTBTableType.bott_NoObject, ref metadataChanges);
			// Header and lines of the report configuration, later bound together as the
			// BOY_85_REPORTCONFIG document object.
			UserDefinedTables.Add("BOY_85_REP_CONFIG", "B1Print: Report Config", BoUTBTableType.bott_Document, ref metadataChanges);
			UserDefinedTables.Add("BOY_85_REP_CONFIGL", "B1Print: Report Config Lines", BoUTBTableType.bott_DocumentLines, ref metadataChanges);
			UserDefinedTables.Add("BOY_85_REP_DEF", "B1Print: Report Def.", BoUTBTableType.bott_MasterData, ref metadataChanges);
			UserDefinedTables.Add("BOY_85_REP_DEF_L", "B1Print: Report Def. Param", BoUTBTableType.bott_MasterDataLines, ref metadataChanges);
			UserDefinedTables.Add("BOY_85_REP_CATEGORY", "B1Print: Category", BoUTBTableType.bott_NoObject, ref metadataChanges);
			UserDefinedTables.Add("BOY_85_REP_TYPE", "B1Print: Type", BoUTBTableType.bott_NoObject, ref metadataChanges);
			// The report action header has ten line tables, L01 to L10, all attached to the
			// BOY_85_REPORTACTION object in SetupUdoReportAction.
			UserDefinedTables.Add("BOY_85_ACTION", "B1Print: ReportActions", BoUTBTableType.bott_MasterData, ref metadataChanges);
			UserDefinedTables.Add("BOY_85_ACTION_L01", "B1Print: ReportActions Line 01", BoUTBTableType.bott_MasterDataLines, ref metadataChanges);
			UserDefinedTables.Add("BOY_85_ACTION_L02", "B1Print: ReportActions Line 02", BoUTBTableType.bott_MasterDataLines, ref metadataChanges);
			UserDefinedTables.Add("BOY_85_ACTION_L03", "B1Print: ReportActions Line 03", BoUTBTableType.bott_MasterDataLines, ref metadataChanges);
			UserDefinedTables.Add("BOY_85_ACTION_L04", "B1Print: ReportActions Line 04", BoUTBTableType.bott_MasterDataLines, ref metadataChanges);
			UserDefinedTables.Add("BOY_85_ACTION_L05", "B1Print: ReportActions Line 05", BoUTBTableType.bott_MasterDataLines, ref metadataChanges);
			UserDefinedTables.Add("BOY_85_ACTION_L06", "B1Print: ReportActions Line 06", BoUTBTableType.bott_MasterDataLines, ref metadataChanges);
			UserDefinedTables.Add("BOY_85_ACTION_L07", "B1Print: ReportActions Line 07", BoUTBTableType.bott_MasterDataLines, ref metadataChanges);
			UserDefinedTables.Add("BOY_85_ACTION_L08", "B1Print: ReportActions Line 08", BoUTBTableType.bott_MasterDataLines, ref metadataChanges);
			UserDefinedTables.Add("BOY_85_ACTION_L09", "B1Print: ReportActions Line 09", BoUTBTableType.bott_MasterDataLines, ref metadataChanges);
			UserDefinedTables.Add("BOY_85_ACTION_L10", "B1Print: ReportActions Line 10", BoUTBTableType.bott_MasterDataLines, ref metadataChanges);
			// NoObject tables hold data read and written directly rather than through a
			// user-defined object.
			UserDefinedTables.Add("BOY_85_BP_SELORDER", "B1Print: BP Selection Order", BoUTBTableType.bott_NoObject, ref metadataChanges);
			UserDefinedTables.Add("BOY_85_BP_SEL", "B1Print: BP Selection", BoUTBTableType.bott_NoObject, ref metadataChanges);
			UserDefinedTables.Add("BOY_85_SMTP_CONF", "B1Print: SMTP Configuration", BoUTBTableType.bott_NoObject, ref metadataChanges);
			UserDefinedTables.Add("BOY_85_EXCH_CONF", "B1Print: Exchange Config", BoUTBTableType.bott_NoObject, ref metadataChanges);
			UserDefinedTables.Add("BOY_85_EMAIL_CAT", "B1Print: Email Category", BoUTBTableType.bott_NoObject, ref metadataChanges);
			UserDefinedTables.Add("BOY_85_DEL_LOG", "Delivery Log", BoUTBTableType.bott_NoObject, ref metadataChanges);
			UserDefinedTables.Add("BOY_ACCOUNT_BANK", "Account Balance Invoice table", BoUTBTableType.bott_NoObject, ref metadataChanges);
			UserDefinedTables.Add("BOY_85_CUSTOMPRINT", "B1Print: Custom Doc Print", BoUTBTableType.bott_MasterData, ref metadataChanges);
			// A Document table without a lines table; the schedule object registers no detail
			// tables.
			UserDefinedTables.Add("BOY_85_SCHEDULES", "B1Print: Schedules", BoUTBTableType.bott_Document, ref metadataChanges);
			UserDefinedTables.Add("BOY_85_DYN_SYN", "B1Print: Dynamic syntax", BoUTBTableType.bott_NoObject, ref metadataChanges);

		}

		/// <summary>
		/// Declares the user fields table by table after the base fields. Many numeric defaults
		/// come from Convert.ToInt32 of an enum member, so the stored default is that member's
		/// numeric value and reordering those enums changes the default of any field created
		/// afterwards.
		/// </summary>
		public override void SetupFields(ref bool metadataChanges)
		{
			base.SetupFields(ref metadataChanges);
			//Base Config
			UserDefinedFields.AddAlphaRegular("BOY_85_BASECONFIG", "BOY_SHAREDIR", "SharedFolder", 254, ref metadataChanges);
			// Alpha fields of size 1 with "Y" or "N" defaults act as flags; the fifth and sixth
			// arguments give the default and a true flag on most of them.
			UserDefinedFields.AddAlphaRegular("BOY_85_BASECONFIG", "BOY_SHOWSWIZARD", "Show startup wizard", 1, "Y",
			                                  true, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_BASECONFIG", "BOY_ADRFTPRINT", "Allow draft printing", 1, "N",
			                                  true, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_BASECONFIG", "BOY_USE_DEL_LOG", "Use delivery Log", 1,
			                                  "Y", true, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_BASECONFIG", "BOY_UBII", "Use Bank In Integration", 1,
			                                  "N", true, ref metadataChanges);
			// The default action fields for account balance, mass delivery and dunning all start
			// at the EmailButton event value.
			UserDefinedFields.AddNumeric("BOY_85_BASECONFIG", "BOY_DEFABA", "Default AB Action", 11,
			                             Convert.ToInt32(ReportEvent.EmailButton).ToString(), true, ref metadataChanges);
			UserDefinedFields.AddNumeric("BOY_85_BASECONFIG", "BOY_DEFMD", "Default MD Action", 11,
			                             Convert.ToInt32(ReportEvent.EmailButton).ToString(), true, ref metadataChanges);
			UserDefinedFields.AddNumeric("BOY_85_BASECONFIG", "BOY_DUNNING", "Default DW Action", 11,
			                             Convert.ToInt32(ReportEvent.EmailButton).ToString(), true, ref metadataChanges);
			UserDefinedFields.AddNumeric("BOY_85_BASECONFIG", "BOY_DABSM", "Default AB Sort", 11,
			                             Convert.ToInt32(AccountBalanceSortingMethod.ByBalanceDesc).ToString(), true, ref metadataChanges);

			//Report Configurations
			UserDefinedFields.AddAlphaRegular("BOY_85_REP_CONFIG", "BOY_CATEGORY", "Category", 8, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_REP_CONFIG", "BOY_TYPE", "Type", 8, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_REP_CONFIG", "BOY_ACTIVE", "Active", 1, "Y", true, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_REP_CONFIG", "BOY_SHOW", "Show in right-click", 1, "Y", true, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_REP_CONFIG", "BOY_DEFAULT", "Default", 1, "N", true, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_REP_CONFIG", "BOY_DESC", "Description", 100, ref metadataChanges);
            // One 8-character field per report event on each configuration line, holding a value
            // for the add, document printing, email, PDF, preview, print, Word and Excel events.
            UserDefinedFields.AddAlphaRegular("BOY_85_REP_CONFIGL", "BOY_CRYSTAL", "Crystal Definition", 8, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_REP_CONFIGL", "BOY_ADD", "Add Action", 8, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_REP_CONFIGL", "BOY_DOCPRINT", "Document Printing Action", 8, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_85_REP_CONFIGL", "BOY_EMAIL", "Email Action", 8, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_REP_CONFIGL", "BOY_PDF", "PdfAction", 8, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_85_REP_CONFIGL", "BOY_PREVIEW", "Priview Action", 8, ref metadataChanges);
			// The field name comes from ProductIdentifier rather than a literal, so it follows
			// that constant.
			UserDefinedFields.AddAlphaRegular("BOY_85_REP_CONFIGL", ProductIdentifier, "Print Action", 8, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_85_REP_CONFIGL", "BOY_WORD", "Word Action", 8, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_REP_CONFIGL", "BOY_EXCEL", "Excel Action", 8, ref metadataChanges);

			//Report Types
			UserDefinedFields.AddAlphaRegular("BOY_85_REP_TYPE", "BOY_CAT", "Category FK", 8, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_REP_TYPE", "BOY_FORMTYPE", "FormType", 100, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_REP_TYPE", "BOY_DESC", "Description", 254, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_REP_TYPE", "BOY_CBD", "Can be deleted", 1, "N", true, ref metadataChanges);

			//Report Actions
			UserDefinedFields.AddNumeric("BOY_85_ACTION", "BOY_TYPE", "Type", 11, Convert.ToInt32(ReportActionType.ShowReport).ToString(), true, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_ACTION", "BOY_REMARKS", "Remarks", 254, ref metadataChanges);
			// Unlike its neighbours this flag has an empty default and false as its sixth
			// argument, which leaves existing rows NULL for MarkAsPrintedForOlderVersions to fill.
			UserDefinedFields.AddAlphaRegular("BOY_85_ACTION", "BOY_MARKASPRINT", "Mark as Printed", 1, string.Empty, false, ref metadataChanges);
			UserDefinedFields.AddNumeric("BOY_85_ACTION", "BOY_SHOW_VIEWER", "Viewer type", 5, Convert.ToInt32(ReportViewerType.ExternalViewer).ToString(), true, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_ACTION", "BOY_SAVE_FILE", "Save File", 254, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_ACTION", "BOY_SAVE_OPEN", "Save Open after gen.", 1, "N", true, ref metadataChanges);
			UserDefinedFields.AddNumeric("BOY_85_ACTION", "BOY_SAVE_TYPE", "Save File Type", 11, Convert.ToInt32(ReportExportType.Pdf).ToString(), true, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_ACTION", "BOY_PRINT_NAME", "Print Name", 254, ref metadataChanges);
			UserDefinedFields.AddNumeric("BOY_85_ACTION", "BOY_PRINT_COPIES", "Print No. of Copies", 11, "1", true, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_ACTION", "BOY_PRINT_DIALOG", "Print Use Dialog", 1, "N", true, ref metadataChanges);
			// Text fields hold unbounded content such as the SQL to execute and the email body,
			// where alpha fields are capped at 254 characters.
			UserDefinedFields.AddText("BOY_85_ACTION", "BOY_PRINT_SQL", "SQL to execute", ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_ACTION", "BOY_MAIL_ATTFILE", "Email Att file", 254, ref metadataChanges);
			UserDefinedFields.AddNumeric("BOY_85_ACTION", "BOY_MAIL_ATTTYPE", "Email Att Type", 11, Convert.ToInt32(ReportExportType.Pdf).ToString(), true, ref metadataChanges);
			UserDefinedFields.AddText("BOY_85_ACTION", "BOY_MAIL_ADDATT", "Email Add Att Type", ref metadataChanges);
			UserDefinedFields.AddText("BOY_85_ACTION", "BOY_MAIL_BODY", "Email Body", ref metadataChanges);
			UserDefinedFields.AddNumeric("BOY_85_ACTION", "BOY_MAIL_BODYFOR", "Email Body Format", 11, Convert.ToInt32(EmailBodyFormat.PlainText).ToString(), true, ref metadataChanges);
			UserDefinedFields.AddNumeric("BOY_85_ACTION", "BOY_MAIL_DELI", "Email Del. method", 11, Convert.ToInt32(EmailDeliveryMethod.Outlook).ToString(), true, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_ACTION", "BOY_MAIL_GROUP", "Email Groups", 1, "N", true, ref metadataChanges);
			UserDefinedFields.AddNumeric("BOY_85_ACTION", "BOY_MAIL_GROUPTYPE", "Email Group types", 1, Convert.ToInt32(GroupType.DocLevel).ToString(), true, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_ACTION", "BOY_MAIL_ODRAFT", "Email Outlook draft", 1, "Y", true, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_ACTION", "BOY_SMTP_CONFIG", "Email SMTP Config", 8, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_85_ACTION", "BOY_MAIL_SUBJECT", "Email subject", 254, ref metadataChanges);
			// The fields ending in S mirror the delivery method, Outlook draft and SMTP settings
			// above with the same defaults.
			UserDefinedFields.AddNumeric("BOY_85_ACTION", "BOY_MAIL_DELIS", "Email Del. method", 11, Convert.ToInt32(EmailDeliveryMethod.Outlook).ToString(), true, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_ACTION", "BOY_MAIL_ODRAFTS", "Email Outlook draft", 1, "Y", true, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_ACTION", "BOY_SMTP_CONFIGS", "Email SMTP Config", 8, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_ACTION", "BOY_EXCH_CONFIG", "Email Exchange Config", 8, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_ACTION", "BOY_EXCG_CONFIG", "Email Exchange Config", 8, ref metadataChanges);
			// These two field names come from the Tables constants rather than literals; both
			// default to "Y".
			UserDefinedFields.AddAlphaRegular("BOY_85_ACTION", Tables.ReportAction.Fields.Email.ExchangeDraft, "Exchange draft", 1, "Y", true, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_ACTION", Tables.ReportAction.Fields.Email.ExchangeDraftServer, "Exchange draft server", 1, "Y", true, ref metadataChanges);

			//Report Actions Lines
			UserDefinedFields.AddAlphaRegular("BOY_85_ACTION_L01", "BOY_SUBACTION", "SubAction", 8, ref metadataChanges);
			// Recipient lines default to the To slot and to the BpHeader email source.
			UserDefinedFields.AddNumeric("BOY_85_ACTION_L03", "BOY_TO_CC_BCC", "TO/CC/BCC", 11, Convert.ToInt32(EmailType.To).ToString(), true, ref metadataChanges);
			UserDefinedFields.AddNumeric("BOY_85_ACTION_L03", "BOY_EMAILTYPE", "Email to use", 11, Convert.ToInt32(RecipientEmailType.BpHeader).ToString(), true, ref metadataChanges);
			// The text field that MigrateAlphaRegularDataToTextField copies old direct mail values
			// into.
			UserDefinedFields.AddText("BOY_85_ACTION_L03", "BOY_DIRECTMAILEX", "Direct Mail Ex", ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_ACTION_L03", "BOY_EMAILCAT", "Email Category", 8, ref metadataChanges);

			//Report Definitions
			UserDefinedFields.AddAlphaRegular("BOY_85_REP_DEF", "BOY_REMARKS", "Remarks", 254, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_REP_DEF", "BOY_FILE", "Crystal Report File Path", 254, ref metadataChanges);
			// New report definitions default to the ThisDatabaseCompatibleConnection data source.
			UserDefinedFields.AddNumeric("BOY_85_REP_DEF", "BOY_SOURCE", "Report datasource", 11, Convert.ToInt32(ReportDatasource.ThisDatabaseCompatibleConnection).ToString(), true, ref metadataChanges);

			//Report Definitions Lines
			UserDefinedFields.AddAlphaRegular("BOY_85_REP_DEF_L", "BOY_PNAME", "Parameter Name", 100, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_REP_DEF_L", "BOY_PVALUE", "Parameter Value", 254, ref metadataChanges);

			//Selection Order
			UserDefinedFields.AddNumeric("BOY_85_BP_SELORDER", "BOY_ORDER", "Order", 11, ref metadataChanges);
			UserDefinedFields.AddNumeric("BOY_85_BP_SELORDER", "BOY_TYPE", "Type", 11, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_BP_SELORDER", "BOY_UDF_UID", "UDF UID", 20, ref metadataChanges);

			//BP Selection
			UserDefinedFields.AddNumeric("BOY_85_BP_SEL", "BOY_REPORT", "Report", 11, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_BP_SEL", "BOY_BP", "CardCode", 15, ref metadataChanges);
			UserDefinedFields.AddNumeric("BOY_85_BP_SEL", "BOY_GROUP", "Group", 11, ref metadataChanges);
			UserDefinedFields.AddNumeric("BOY_85_BP_SEL", "BOY_LANG", "Language", 11, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_BP_SEL", "BOY_FORM", "Formtype", 20, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_BP_SEL", "BOY_PROP_VAL", "Property value", 1, ref metadataChanges);
			UserDefinedFields.AddNumeric("BOY_85_BP_SEL", "BOY_TYPE", "Type", 11, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_BP_SEL", "BOY_UDF_VAL", "UDF Value", 254, ref metadataChanges);

			//Smtp Configuration
			UserDefinedFields.AddAlphaRegular("BOY_85_SMTP_CONF", "BOY_MAIL_DOMAIN", "Email SMTP Domain", 50, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_SMTP_CONF", "BOY_FROM", "Email SMTP From Mail", 100, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_SMTP_CONF", "BOY_MAIL_PASS", "Email SMTP Password", 50, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_SMTP_CONF", "BOY_MAIL_SERVER", "Email SMTP Server", 50, ref metadataChanges);
			UserDefinedFields.AddNumeric("BOY_85_SMTP_CONF", "BOY_PORT", "Email SMTP Port", 11, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_SMTP_CONF", "BOY_UA", "Email SMTP UseAuth", 1, "N", true, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_SMTP_CONF", "BOY_SSL", "Email SMTP Ssl", 1, "N", true, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_SMTP_CONF", "BOY_MAIL_USER", "Email SMTP User", 50, ref metadataChanges);

			//Exchange Configuration
			UserDefinedFields.AddAlphaRegular("BOY_85_EXCH_CONF", "BOY_EXCH_SERVER", "Exchange Server", 254, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_EXCH_CONF", "BOY_EXCH_USER", "Exchange User", 50, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_EXCH_CONF", "BOY_EXCH_PASS", "Exchange Password", 50, ref metadataChanges);
			// The version default is taken from the Exchange Web Services ExchangeVersion enum, so
			// the stored number follows that library's value for Exchange2007_SP1.
			UserDefinedFields.AddNumeric("BOY_85_EXCH_CONF", "BOY_EXCH_VER", "Exchange Version", 5, Convert.ToInt32(Microsoft.Exchange.WebServices.Data.ExchangeVersion.Exchange2007_SP1).ToString(), true, ref metadataChanges);

			//Email Category on Contact person
			UserDefinedFields.AddAlphaRegular("OCPR", "BOY_85_ECAT", StringHelper.ShortenString(Translation.EmailCategory, 30), 8, "BOY_85_EMAIL_CAT", ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("OCPR", "BOY_85_ECAT2", StringHelper.ShortenString(Translation.EmailCategory + " 2", 30), 8, "BOY_85_EMAIL_CAT", ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("OCPR", "BOY_85_ECAT3", StringHelper.ShortenString(Translation.EmailCategory + " 3", 30), 8, "BOY_85_EMAIL_CAT", ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("OCPR", "BOY_85_ECAT4", StringHelper.ShortenString(Translation.EmailCategory + " 4", 30), 8, "BOY_85_EMAIL_CAT", ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("OCPR", "BOY_85_ECAT5", StringHelper.ShortenString(Translation.EmailCategory + " 5", 30), 8, "BOY_85_EMAIL_CAT", ref metadataChanges);

			//Delivery Log
			UserDefinedFields.AddDate("BOY_85_DEL_LOG", "BOY_DATE", "Date", ref metadataChanges);
			UserDefinedFields.AddTime("BOY_85_DEL_LOG", "BOY_TIME", "Time", ref metadataChanges);
			UserDefinedFields.AddNumeric("BOY_85_DEL_LOG", "BOY_USER", "UserSign", ref metadataChanges);
			UserDefinedFields.AddNumeric("BOY_85_DEL_LOG", "BOY_ACTION", "Report Action type", ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_DEL_LOG", "BOY_ENTRY", "Entry", 50, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_DEL_LOG", "BOY_ID", "Entry", 50, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_DEL_LOG", "BOY_OBJECTID", "Object Id", 20, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_DEL_LOG", "BOY_BP", "BusinessPartner", 15, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_DEL_LOG", "BOY_NOTES", "Remarks", 254, ref metadataChanges);

			//Account balance invoice table
			UserDefinedFields.AddAlphaRegular("BOY_ACCOUNT_BANK", "BOY_FIK", "FIK number", 27, ref metadataChanges);
			UserDefinedFields.AddNumeric("BOY_ACCOUNT_BANK", "BOY_BINR", "Document number", 10, ref metadataChanges);
			UserDefinedFields.AddNumeric("BOY_ACCOUNT_BANK", "BOY_BITY", "Document type", 10, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_ACCOUNT_BANK", "BOY_CUS", "Customer number", 15, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_ACCOUNT_BANK", "BOY_DEB", "Debit", 41, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_ACCOUNT_BANK", "BOY_CRE", "Credit", 41, ref metadataChanges);

			//Dunning Wizard
			UserDefinedFields.AddAlphaRegular("ODWZ", "BOY_85_DSTATUS", "B1P&D status", 1, ref metadataChanges);

            // CustomReporting - General
			UserDefinedFields.AddAlphaRegular("BOY_85_CUSTOMPRINT", "BOY_RMKS", "Remarks", 254, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_CUSTOMPRINT", "BOY_DTYPE", "Document Type", 8, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_CUSTOMPRINT", "BOY_ACTIVE", "Active", 1, "Y", true, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_CUSTOMPRINT", "BOY_SHOWF", "Show in form", 1, "Y", true, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_CUSTOMPRINT", "BOY_SHOWRS", "Show report selection", 1, "N", true, ref metadataChanges);
			UserDefinedFields.AddText("BOY_85_CUSTOMPRINT", "BOY_SQLCON", "SQL Condition", ref metadataChanges);
			UserDefinedFields.AddText("BOY_85_CUSTOMPRINT", "BOY_ORDERBY", "SQL Order by", ref metadataChanges);
			UserDefinedFields.AddText("BOY_85_CUSTOMPRINT", "BOY_SQLCUSTOM", "Custom SQL", ref metadataChanges);
			UserDefinedFields.AddText("BOY_85_CUSTOMPRINT", "BOY_USR", "Users", ref metadataChanges);
			// The default is the string "0", from 0.ToString().
			UserDefinedFields.AddAlphaRegular("BOY_85_CUSTOMPRINT", "BOY_USRS", "Usersettings", 1, 0.ToString(), true, ref metadataChanges);
            
            // CustomReporting - Mass Send
			UserDefinedFields.AddAlphaRegular("BOY_85_CUSTOMPRINT", "BOY_CUSTOMCARD", "Custom cardcode Ui", 254, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_CUSTOMPRINT", "BOY_CUSTOMCONT", "Custom contact Ui", 254, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_CUSTOMPRINT", "BOY_CUSTOMLANG", "Custom lang Ui", 254, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_CUSTOMPRINT", "BOY_CUSTOMKEY", "Custom dockey Ui", 254, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_CUSTOMPRINT", "BOY_CUSTOMCARDDI", "Custom cardcode Di", 254, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_CUSTOMPRINT", "BOY_CUSTOMCONTDI", "Custom contact Di", 254, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_CUSTOMPRINT", "BOY_CUSTOMLANGDI", "Custom lang Di", 254, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_CUSTOMPRINT", "BOY_CUSTOMKEYDI", "Custom dockey Di", 254, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_CUSTOMPRINT", "BOY_CUSTOMFORMT", "Custom formtype", 254, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_CUSTOMPRINT", "BOY_CUSTOMTABLE", "Custom table", 254, ref metadataChanges);

			//Schedule
			UserDefinedFields.AddAlphaRegular("BOY_85_SCHEDULES", "BOY_NAME", "Name", 254, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_SCHEDULES", "BOY_MASS", "Mass delivery", 8, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_SCHEDULES", "BOY_RCONF", "Report conf", 8, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_SCHEDULES", "BOY_ACTION", "Report action", 8, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_SCHEDULES", "BOY_CONFID", "Conf id", 100, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_SCHEDULES", "BOY_ACTIVE", "Active", 1, "Y", true, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_SCHEDULES", "BOY_IDAH", "Inc. already handled", 1, "N", true, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_SCHEDULES", "BOY_IDAP", "Inc. already printed", 1, "N", true, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_SCHEDULES", "BOY_ODSTBP", "Open Only", 1, "Y", true, ref metadataChanges);
			UserDefinedFields.AddDate("BOY_85_SCHEDULES", "BOY_PDF", "Posting from", ref metadataChanges);
			UserDefinedFields.AddDate("BOY_85_SCHEDULES", "BOY_PDT", "Posting to", ref metadataChanges);
			UserDefinedFields.AddNumeric("BOY_85_SCHEDULES", "BOY_INF", "Internal number from", ref metadataChanges);
			UserDefinedFields.AddNumeric("BOY_85_SCHEDULES", "BOY_INT", "Internal number to", ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_SCHEDULES", "BOY_BPFROM", "BpFrom", 15, ref metadataChanges);
			// The business partner group defaults to -1, and the property filter to "N" repeated
			// nowhere else; the and-or switch defaults to "A".
			UserDefinedFields.AddNumeric("BOY_85_SCHEDULES", "BOY_BPGRP", "BpGroup", 11, "-1", true, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_SCHEDULES", "BOY_BPIBWZB", "BpIncludeBpWithZeroBalance", 1, "N", true, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_SCHEDULES", "BOY_BPPROP", "BpProperties", 64, "N", true, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_SCHEDULES", "BOY_BPPROPAO", "BpPropertiesAndOr", 1, "A", true, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_SCHEDULES", "BOY_PBPROPI", "BpPropertiesIgnore", 1, "Y", true, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_SCHEDULES", "BOY_BPTO", "BpTo", 15, ref metadataChanges);

			//Dynamic syntax conf
			UserDefinedFields.AddAlphaRegular("BOY_85_DYN_SYN", "BOY_FORMTYPE", "Form type", 20, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_DYN_SYN", "BOY_ITEMUID", "Item Uid", 20, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_DYN_SYN", "BOY_FIELD", "Field", 20, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_85_DYN_SYN", "BOY_TABLE", "Table", 20, ref metadataChanges);
		}

		/// <summary>
		/// Registers the user-defined objects after the base ones; each object points to a table
		/// declared in SetupTables, so table names here must match those.
		/// </summary>
		public override void SetupUDO(ref bool metadataChanges)
		{
			base.SetupUDO(ref metadataChanges);
			SetupUdoReportConfiguration(ref metadataChanges);
			SetupUdoReportAction(ref metadataChanges);
			SetupUdoCrystalReportDefinition(ref metadataChanges);
			SetupUdoCustomDocumentPrinting(ref metadataChanges);
		    SetupUdoCustomSchedule(ref metadataChanges);
		}

		/// <summary>
		/// Schedules are a document object found by DocEntry or name, with no line tables.
		/// </summary>
		private void SetupUdoCustomSchedule(ref bool metadataChanges)
		{
            var masterFind = new UserDefinedObjectsSearchFields
            {
                {"DocEntry", "Number"},
                {"U_BOY_NAME", "Name"}
            };
            // The UDO code BOY_85_SCHEDULE differs from its table name BOY_85_SCHEDULES.
            UserDefinedObjects.AddDocumentUdo("BOY_85_SCHEDULE", "B1Print: Schedule", "BOY_85_SCHEDULES", false, false, true, false, false, masterFind, ref metadataChanges);
		}

		/// <summary>
		/// Custom document printing is a master data object searchable by Code and Name with
		/// translated captions.
		/// </summary>
		private static void SetupUdoCustomDocumentPrinting(ref bool metadataChanges)
		{
			var masterFind = new UserDefinedObjectsSearchFields
			{
				{"Code", SboTranslation.Code},
				{"Name", SboTranslation.Name},
			};
			UserDefinedObjects.AddMasterDataUdo("BOY_85_CUSTOMPRINT", "B1Print: Custom Document Print", "BOY_85_CUSTOMPRINT", false, true, false, masterFind, ref metadataChanges);
		}

		/// <summary>
		/// The Crystal definition object carries its parameter lines in BOY_85_REP_DEF_L.
		/// </summary>
		private static void SetupUdoCrystalReportDefinition(ref bool metadataChanges)
		{
			var masterFind = new UserDefinedObjectsSearchFields
			{
				{"Code", "Code"},
				{"Name", "Name"},
			};
			var details = new UserDefinedObjectsLines
			{
				{"BOY_85_REP_DEF_L"},
			};
            // The UDO code BOY_85_REPORTDEF differs from the table name BOY_85_REP_DEF.
            UserDefinedObjects.AddMasterDataUdo("BOY_85_REPORTDEF", "B1Print: Crystal Report Definition", "BOY_85_REP_DEF", false, true, false, masterFind, details, ref metadataChanges);
		}

		/// <summary>
		/// Report configurations are searchable by number, description and active flag.
		/// </summary>
		private static void SetupUdoReportConfiguration(ref bool metadataChanges)
		{
			var masterFind = new UserDefinedObjectsSearchFields
			{
				{"DocEntry", "Number"},
				{"U_BOY_DESC", "Description"},
                {"U_BOY_ACTIVE", "Active"}
			};
			var details = new UserDefinedObjectsLines
			{
				{"BOY_85_REP_CONFIGL"},
			};
			UserDefinedObjects.AddDocumentUdo("BOY_85_REPORTCONFIG", "B1Print: Configuration", "BOY_85_REP_CONFIG", false, false, true, false, false, masterFind, details, ref metadataChanges);
		}

		/// <summary>
		/// Report actions are searchable by code, name and remarks.
		/// </summary>
		private static void SetupUdoReportAction(ref bool metadataChanges)
		{
			var masterFind = new UserDefinedObjectsSearchFields
			{
				{"Code", "Code"},
				{"Name", "Name"},
				{"U_BOY_REMARKS", "Remarks"},
			};
			// All ten line tables from SetupTables are attached, in order L01 to L10.
			var details = new UserDefinedObjectsLines
			{
				{"BOY_85_ACTION_L01"},
				{"BOY_85_ACTION_L02"},
				{"BOY_85_ACTION_L03"},
				{"BOY_85_ACTION_L04"},
				{"BOY_85_ACTION_L05"},
				{"BOY_85_ACTION_L06"},
				{"BOY_85_ACTION_L07"},
				{"BOY_85_ACTION_L08"},
				{"BOY_85_ACTION_L09"},
				{"BOY_85_ACTION_L10"},
			};
			UserDefinedObjects.AddMasterDataUdo("BOY_85_REPORTACTION", "B1Print: Report Action", "BOY_85_ACTION", false, true, false, masterFind, details, ref metadataChanges);
		}

		/// <summary>
		/// Seeds default categories and types, the default selection order and the default mass
		/// delivery configurations after the base data.
		/// </summary>
		public override void SetupData()
		{
			base.SetupData();
			CategoryAndTypeController.CreateDefaultCategoriesAndTypes();
			ReportSelectionController.CreateDefaultSelectionOrder();
		    MassDeliveryController.CreateDeafultConfigurations();
		}

		/// <summary>
		/// Opens the startup wizard only on an empty setup: the wizard must be enabled, no restart
		/// pending, and all three counts zero. Any existing action, configuration or definition
		/// suppresses it.
		/// </summary>
		private static void CheckAndOpenStartupWizardIfNeeded()
		{
			if (IsStartupWizardToBeShown() && ReportActionController.GetNumberOfReportActions() == 0 &&
			    ReportConfigurationController.GetNumberOfReportActions() == 0 &&
			    CrystalReportDefinitionController.GetNumberOfReportDefinitions() == 0)
			{
				// The main menu is unfrozen and updated before the wizard form opens.
				Addon.UnfreezeMainMenuAndUpdate();
				StartupWizardForm.OpenForm();
			}
		}

		/// <summary>
		/// A pending restart suppresses the wizard even when the base configuration asks for it.
		/// </summary>
		private static bool IsStartupWizardToBeShown()
		{
			var baseConfiguration = BaseConfigurationController.GetBaseConfiguration();
			var startupWizardIsToBeShown = baseConfiguration.ShowStartupWizard && !Addon.RequiresRestart;
			return startupWizardIsToBeShown;
		}

		/// <summary>
		/// Places the general items under a sub-header when ModuleLicenseCheck is true and directly
		/// under the add-on header otherwise. The menu UIDs here must match the cases in EventMenu.
		/// </summary>
		public override void SetupMenuItems()
		{
			base.SetupMenuItems();
			var generalMenu = AddonData.AddonMenuItemHeader;
			if (ModuleLicenseCheck)
			{
				generalMenu = generalMenu.AddMenuHeader("BOY_85_RC_CHEADER", Translation.B1PrintAndDelivery);
			}

			generalMenu.AddMenuItem("BOY_85_SET_DB_INFO", Translation.SetDatabaseInformation);
			generalMenu.AddMenuItem("BOY_85_CONFIG", SboTranslation.Configuration);
			generalMenu.AddMenuItem("BOY_85_Wizard", SboTranslation.Wizard);
			generalMenu.AddMenuItem("BOY_85_REPORT_DEF", Translation.CrystalReportDefinition);
			generalMenu.AddMenuItem("BOY_85_REPORT_ACTION", Translation.ReportAction);
			generalMenu.AddMenuItem("BOY_85_REPORT_CONFIG", Translation.ReportConfiguration);
			generalMenu.AddMenuItem("BOY_85_SCHEDULES", Translation.Schedules);
			generalMenu.AddMenuItem("BOY_85_BP", Translation.B1PrintReportSelection);
            generalMenu.AddMenuItem("BOY_85_NO_CDPCONFIG", Translation.MassDeliveryConfiguration);
			generalMenu.AddMenuItem("BOY_85_DEL_LOG", Translation.DeliveryLog);
			generalMenu.AddMenuItem("BOY_85_REFRESH", Translation.RefreshCache);

			// The number argument gives the position within each main menu section.
			B1MenuItem.MainMenuSections.BusinessPartners.AddMenuItem("BOY_85_ACCTBAL", Translation.AccountBalance, 2);

			// Each main menu section gets its own Mass Delivery UID, from BOY_85_NO_CDP to
			// BOY_85_NO_CDP4, which RemoveMenuItems removes one by one.
			B1MenuItem.MainMenuSections.SalesOpportunities.AddMenuItem("BOY_85_NO_CDP", Translation.MassDelivery, 1);
			B1MenuItem.MainMenuSections.Sales.AddMenuItem("BOY_85_NO_CDP1", Translation.MassDelivery, 14);
			B1MenuItem.MainMenuSections.Purchasing.AddMenuItem("BOY_85_NO_CDP2", Translation.MassDelivery, 14);
			B1MenuItem.MainMenuSections.Banking.AddMenuItem("BOY_85_NO_CDP3", Translation.MassDelivery, 7);
			B1MenuItem.MainMenuSections.Service.AddMenuItem("BOY_85_NO_CDP4", Translation.MassDelivery, 4);
		}

		/// <summary>
		/// Handles menu events only before the action runs, so setting BubbleEvent to false can
		/// stop the platform's own handling. Fixed UIDs are handled in the switch, then UIDs with
		/// the right-click prefixes are parsed for a configuration DocEntry.
		/// </summary>
		public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
		{
			base.EventMenu(pVal, eventForm);
			if (pVal.BeforeAction)
			{
				switch (pVal.MenuUID)
				{
					case "BOY_85_BP":
						// Passing null opens the report selection without a value taken from a
						// form.
						ReportSelectionForm.OpenForm(null);
						break;
					case "BOY_85_DEL_LOG":
						DeliveryLogForm.OpenForm(null);
						break;
					case "BOY_85_RC_DEL_LOG":
						DeliveryLogForm.OpenForm(eventForm);
						break;
					case "BOY_85_ABR":
						// Reads item "5" of the form the menu was used on, so this menu only works
						// from a form that has that edit text.
						AccountBalanceForm.OpenForm(eventForm.EditTexts["5"].ValueAsString);
						break;
					// The cache is refreshed only after the user confirms the prompt.
					case "BOY_85_REFRESH":
                        if (Notification.Prompt(Translation.AreYouSureYouWishToRefreshCache))
						{
							RefreshCache();
							Notification.MessageBox(Translation.RefreshOfCacheCompleted);
						}
						break;
					case "BOY_85_SET_DB_INFO":
						DatabaseInformationInternalForm.OpenForm();
						break;
					// The print, preview, email, Word, Excel and PDF menus share one flow: skip
					// forms the external printing controller ignores, swap a UDF sidebar for its
					// parent, run the matching event, and set BubbleEvent. Errors or a successful
					// execution leave it false; otherwise a blocked result shows its message and
					// also stops the platform.
					case "520":
						if (ExternalFormPrintingController.ShouldIgnore(eventForm.TypeEx)) break;

						var correctedForm = CorrectFormIfPressedFromUdfSidebar(eventForm);
						var resultPrint = _reportExecutionController.ReactToEvent(correctedForm, ReportEvent.PrintButton, true, ExecutionSource.Window);
						pVal.BubbleEvent = FinalizeExecution(correctedForm, resultPrint);
						if (pVal.BubbleEvent)
						{
							pVal.BubbleEvent = CheckForBlockNotifications(resultPrint);
						}
						break;
					case "519":
						if (ExternalFormPrintingController.ShouldIgnore(eventForm.TypeEx)) break;
						
						var correctedFormPreview = CorrectFormIfPressedFromUdfSidebar(eventForm);
						var resultPreview = _reportExecutionController.ReactToEvent(correctedFormPreview, ReportEvent.PrintPreviewButton, true, ExecutionSource.Window);
						pVal.BubbleEvent = FinalizeExecution(correctedFormPreview, resultPreview);
						if (pVal.BubbleEvent)
						{
							pVal.BubbleEvent = CheckForBlockNotifications(resultPreview);
						}
						break;
					case "6657":
						if (ExternalFormPrintingController.ShouldIgnore(eventForm.TypeEx)) break;

						var correctedFormMail = CorrectFormIfPressedFromUdfSidebar(eventForm);
						var resultMail = _reportExecutionController.ReactToEvent(correctedFormMail, ReportEvent.EmailButton, true, ExecutionSource.Window);
						pVal.BubbleEvent = FinalizeExecution(correctedFormMail, resultMail);
						if (pVal.BubbleEvent)
						{
							pVal.BubbleEvent = CheckForBlockNotifications(resultMail);
						}
						break;
					case "7170":
						if (ExternalFormPrintingController.ShouldIgnore(eventForm.TypeEx)) break;

						var correctedFormWord = CorrectFormIfPressedFromUdfSidebar(eventForm);
						var resultWord = _reportExecutionController.ReactToEvent(correctedFormWord, ReportEvent.WordButton, true, ExecutionSource.Window);
						pVal.BubbleEvent = FinalizeExecution(correctedFormWord, resultWord);
						if (pVal.BubbleEvent)
						{
							pVal.BubbleEvent = CheckForBlockNotifications(resultWord);
						}
						break;
					case "7169":
						if (ExternalFormPrintingController.ShouldIgnore(eventForm.TypeEx)) break;

						var correctedFormExcel = CorrectFormIfPressedFromUdfSidebar(eventForm);
						var resultExcel = _reportExecutionController.ReactToEvent(correctedFormExcel, ReportEvent.ExcelButton, true, ExecutionSource.Window);
						pVal.BubbleEvent = FinalizeExecution(correctedFormExcel, resultExcel);
						if (pVal.BubbleEvent)
						{
							pVal.BubbleEvent = CheckForBlockNotifications(resultExcel);
						}
						break;
					case "7176":
						if (ExternalFormPrintingController.ShouldIgnore(eventForm.TypeEx)) break;

						var correctedFormPdf = CorrectFormIfPressedFromUdfSidebar(eventForm);
						var resultPdf = _reportExecutionController.ReactToEvent(correctedFormPdf, ReportEvent.PdfButton, true, ExecutionSource.Window);
						pVal.BubbleEvent = FinalizeExecution(correctedFormPdf, resultPdf);
						if (pVal.BubbleEvent)
						{
							pVal.BubbleEvent = CheckForBlockNotifications(resultPdf);
						}
						break;
                    // Removes the right-click item first, then maps the form only when a custom
                    // configuration for this form type exists and names a custom table.
                    case "BOY_85_DYN_SYN_MAP":
                        SBO.UI.B1MenuItem.RemoveMenuItem("BOY_85_DYN_SYN_MAP");
                        var reportConfigurations = ReportConfigurationController.GetCustomReportConfigurations();
                        // The configured form type is upper-cased before comparing with TypeEx, so
                        // a configuration stored in lower case still matches.
                        var reportConfiguration = reportConfigurations.FirstOrDefault(x => x.Type.FormType.ToUpperInvariant() == eventForm.TypeEx);
                        if (reportConfiguration != null && reportConfiguration.Type.IsCustom && reportConfiguration.Type.FormType.ToUpperInvariant() == eventForm.TypeEx && !string.IsNullOrEmpty(reportConfiguration.Type.CustomMassDelivery.CustomTable))
                        {
                            UiInformationFromFieldMapperController.MapForm(eventForm, reportConfiguration.Type.CustomMassDelivery.CustomTable);
                        }
                        break;
                    #region - CHOOSE BP FROM RIGHT-CLICK
					// Removes the item, then opens report selection with a value read from an item
					// that differs per form type; unlisted form types open nothing.
					case "BOY_85_RC_BP":
					{
						B1MenuItem.RemoveMenuItem("BOY_85_RC_BP");
						switch (eventForm.TypeEx)
						{
							case "134":
								// On form 134 the value from item "5" is passed unless combo "40"
								// holds "S", in which case the form opens without a value.
								if (eventForm.ComboBoxes["40"].GetDataSourceValueAsString() != "S")
								{
									ReportSelectionForm.OpenForm(eventForm.EditTexts["5"].ValueAsString);
								}
								else
								{
									ReportSelectionForm.OpenForm(null);
								}
								break;
							case "179":
							case "140":
							case "65300":
							case "65308":
							case "133":
							case "60090":
							case "139":
							case "149":
							case "60091":
							case "180":
							case "181":
							case "65301":
							case "65309":
							case "143":
							case "182":
							case "141":
							case "540000988":
							case "142":
							case "60092":
								ReportSelectionForm.OpenForm(eventForm.EditTexts["4"].ValueAsString);
								break;
							case "992":
								ReportSelectionForm.OpenForm(eventForm.EditTexts["3"].ValueAsString);
								break;
							case "191":
							case "184":
								ReportSelectionForm.OpenForm(null);
								break;
							case "320":
								ReportSelectionForm.OpenForm(eventForm.EditTexts["9"].ValueAsString);
								break;
							case "60110":
								ReportSelectionForm.OpenForm(eventForm.EditTexts["14"].ValueAsString);
								break;
							case "60150":
								ReportSelectionForm.OpenForm(eventForm.EditTexts["48"].ValueAsString);
								break;
							case "60126":
								ReportSelectionForm.OpenForm(eventForm.EditTexts["2"].ValueAsString);
								break;
							case "60120":
								ReportSelectionForm.OpenForm(null);
								break;
							case "651":
								ReportSelectionForm.OpenForm(eventForm.EditTexts["9"].ValueAsString);
								break;
							case "170":
								ReportSelectionForm.OpenForm(eventForm.EditTexts["5"].ValueAsString);
								break;
							case "426":
								ReportSelectionForm.OpenForm(eventForm.EditTexts["5"].ValueAsString);
								break;
							case "940":
								ReportSelectionForm.OpenForm(eventForm.EditTexts["3"].ValueAsString);
								break;
							case "85":
								ReportSelectionForm.OpenForm(null);
								break;
							case "720":
							case "721":
								ReportSelectionForm.OpenForm(null);
								break;
						}
						break;
					}
                    #endregion

                    case "275":
						if (pVal.BeforeAction)
						{

							try
							{
								HelpController.ActivateContextSensitiveHelp(AddonData, pVal, eventForm);
							}
							catch (HelpNotFoundException ex)
							{
								Notification.MessageBox(ex.Message);
							}
						}
						break;
					// Records that the next document add on a sales or purchase form comes from
					// saving a draft, so EventFormData skips its AddDocument reaction.
					case "5907":
						if(pVal.BeforeAction)
						{
							string formType = eventForm.TypeEx;
							if(SBO.ID.FormType.IsSalesOrPurchaseDocument(formType))
							{
								_addEventHappenedFromSaveAsDraft = true;
							}
						}
						break;
				}

				// Runs after the switch for every menu UID; the prefixes are built in
				// AddRightClickMenuItems with the configuration DocEntry appended. Example:
				// "BOY_85_REPPDF_12" runs the PdfButton event with configuration 12.
				if (pVal.MenuUID.StartsWith("BOY_85_REPPREVIEW_"))
				{
					RightClickReactToEvent(pVal, eventForm, "BOY_85_REPPREVIEW_", ReportEvent.PrintPreviewButton);
				}
				else if (pVal.MenuUID.StartsWith("BOY_85_REPPRINT_"))
				{
					RightClickReactToEvent(pVal, eventForm, "BOY_85_REPPRINT_", ReportEvent.PrintButton);
				}
				else if (pVal.MenuUID.StartsWith("BOY_85_REPEMAIL_"))
				{
					RightClickReactToEvent(pVal, eventForm, "BOY_85_REPEMAIL_", ReportEvent.EmailButton);
				}
				else if (pVal.MenuUID.StartsWith("BOY_85_REPPDF_"))
				{
					RightClickReactToEvent(pVal, eventForm, "BOY_85_REPPDF_", ReportEvent.PdfButton);
				}
				else if (pVal.MenuUID.StartsWith("BOY_85_REPWORD_"))
				{
					RightClickReactToEvent(pVal, eventForm, "BOY_85_REPWORD_", ReportEvent.WordButton);
				}
				else if (pVal.MenuUID.StartsWith("BOY_85_REPEXCEL_"))
				{
					RightClickReactToEvent(pVal, eventForm, "BOY_85_REPEXCEL_", ReportEvent.ExcelButton);
				}
				else if (pVal.MenuUID.StartsWith("BOY_85_REPEDIT_"))
				{
					// Convert.ToInt32 throws a FormatException when the text after the prefix is
					// not a number.
					var configurationId = Convert.ToInt32(pVal.MenuUID.Replace("BOY_85_REPEDIT_", string.Empty));
					ReportConfigurationForm.OpenForm(configurationId);
				}
			}
		}

		/// <summary>
		/// UDF sidebar forms report a TypeEx starting with "-", for example "-F" for a form of type
		/// F. When a configuration exists for F, the parent form is used so the report runs against
		/// the document; if no parent is found, the sidebar form is returned unchanged and a
		/// warning is shown and logged.
		/// </summary>
		private B1Form CorrectFormIfPressedFromUdfSidebar(B1Form eventForm)
		{
			var correctedForm = eventForm;
			if (correctedForm.TypeEx.StartsWith("-"))
			{
				var configurationHasFormType = ReportConfigurationController.HasConfiguration(correctedForm.TypeEx.Substring(1));
				if (configurationHasFormType)
				{
					var parentForm = B1Form.GetParentFormToSidebar(correctedForm.UniqueID);
					if (parentForm != null)
					{
						correctedForm = parentForm;
					}
					else
					{
						var message = "Unable to launch B1 Print and Delivery from UDF sidebar";
						Notification.StatusbarWarning(message);
						Log.WriteDefaultLogEntry(message);
					}
				}
			}

			return correctedForm;
		}

		/// <summary>
		/// A blocked result shows its message on the status bar and returns false so the caller
		/// cancels the event; otherwise it returns true.
		/// </summary>
		internal static bool CheckForBlockNotifications(ExecutionResult result)
		{
			if (result.Blocked)
			{
				Notification.StatusbarWarning(result.BlockedMessage);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Parses the configuration DocEntry from the menu UID and runs the event with that
		/// configuration instead of the default. A suffix of 0, an unknown DocEntry or an ignored
		/// form type leaves BubbleEvent as it was.
		/// </summary>
		private void RightClickReactToEvent(B1MenuEvent pVal, B1Form eventForm, string prefix, ReportEvent reportEvent)
		{
			if (!ExternalFormPrintingController.ShouldIgnoreRightClick(eventForm.TypeEx))
			{
				var configurationId = Convert.ToInt32(pVal.MenuUID.Replace(prefix, string.Empty));
				
				if (configurationId != 0)
				{
					var configuration = ReportConfigurationController.GetConfigurations().GetByDocEntry(configurationId);
					if (configuration != null)
					{
						var result = _reportExecutionController.ReactToEvent(eventForm, reportEvent,
						                                                     configuration, true, ExecutionSource.Window);
						pVal.BubbleEvent = FinalizeExecution(eventForm, result);
						if (pVal.BubbleEvent)
						{
							pVal.BubbleEvent = CheckForBlockNotifications(result);
						}
					}
				}
			}
		}

		/// <summary>
		/// Removes the sub-header and the main-menu entries added in SetupMenuItems outside the
		/// add-on header, after the base removal.
		/// </summary>
		public override void RemoveMenuItems()
		{
			base.RemoveMenuItems();
			B1MenuItem.RemoveMenuItem("BOY_85_RC_CHEADER");
			B1MenuItem.RemoveMenuItem("BOY_85_ACCTBAL");
			B1MenuItem.RemoveMenuItem("BOY_85_NO_CDP");
			B1MenuItem.RemoveMenuItem("BOY_85_NO_CDP1");
			B1MenuItem.RemoveMenuItem("BOY_85_NO_CDP2");
			B1MenuItem.RemoveMenuItem("BOY_85_NO_CDP3");
			B1MenuItem.RemoveMenuItem("BOY_85_NO_CDP4");
		}

		/// <summary>
		/// Refreshes each cache in turn; types are refreshed with the freshly read categories, so
		/// category refresh must come first.
		/// </summary>
		public static void RefreshCache()
		{
			BaseConfigurationController.Refresh();
			DatabaseInformationController.Refresh();
			CategoryAndTypeController.RefreshCategories();
			CategoryAndTypeController.RefreshTypes(CategoryAndTypeController.GetConfigurationCategories());
			ReportConfigurationController.RefreshCachedConfigurations();
			ReportSelectionController.RefreshCachedSelectionOrder();
			SmtpConfigurationController.Refresh();
			B1CompanyInfo.Refresh();
		}

		/// <summary>
		/// Builds the add-on right-click menu before the action and removes its header after it, so
		/// the header exists only while the context menu is open. Form 134 gets its own item set,
		/// the listed document forms get AddDocumentRightClick, and custom-configured forms are
		/// handled after the switch.
		/// </summary>
		public override void EventRightClick(B1RightClickEvent pVal, B1Form eventForm)
		{
			base.EventRightClick(pVal, eventForm);
			switch (eventForm.TypeEx)
			{
				case "134":
					if (pVal.BeforeAction)
					{
						// The menu is offered only in OK, view or edit mode, not while adding or
						// finding.
						if (eventForm.Mode == BoFormMode.fm_OK_MODE || eventForm.Mode == BoFormMode.fm_VIEW_MODE ||
							eventForm.Mode == BoFormMode.fm_EDIT_MODE)
						{
							var mainMenu = B1MenuItem.TopmenuSections.Data.AddMenuHeader("BOY_85_RC_HEADER", Translation.B1PrintAndDelivery, AddonData.GetAddonResourceFolder() + @"\print_and_delivery.bmp");
							// Report selection is offered only to super users; account balance is
							// offered to everyone.
							if (UserInformation.CurrentUser.IsSuperUser)
							{
								mainMenu.AddMenuItem("BOY_85_RC_BP", Translation.ReportSelection, SBO.QuariFen.Addon.AddonData.GetAddonResourceFolder() + @"\print_and_delivery_select.bmp");
							}
							mainMenu.AddMenuItem("BOY_85_ABR", Translation.AccountBalance, SBO.QuariFen.Addon.AddonData.GetAddonResourceFolder() + @"\crystal_report.bmp");
							if (BaseConfigurationController.GetBaseConfiguration().UseDeliveryLog)
							{
								mainMenu.AddMenuItem("BOY_85_RC_DEL_LOG", Translation.DeliveryLog, SBO.QuariFen.Addon.AddonData.GetAddonResourceFolder() + @"\crystal_report_log.bmp");
							}
						}
					}
					else
					{
						B1MenuItem.RemoveMenuItem("BOY_85_RC_HEADER");
					}
					break;
				case "179":
				case "140":
				case "65300":
				case "65308":
				case "133":
				case "60090":
				case "139":
				case "149":
				case "60091":
				case "180":
				case "181":
				case "65301":
				case "65309":
				case "143":
				case "182":
				case "141":
				case "992":
				case "540000988":
				case "142":
				case "60092":
				case "320":
				case "60150":
				case "60110":
				case "60126":
				case "60120":
				case "651":
				case "170":
				case "426":
				case "85":
				case "940":
				case "720":
				case "721":
				case "672":
				case "65211":
					if (pVal.BeforeAction)
					{
						AddDocumentRightClick(eventForm);
					}
					else
					{
						B1MenuItem.RemoveMenuItem("BOY_85_RC_HEADER");
					}
					break;
			}

			// Custom configurations are matched by upper-cased form type; before the action the
			// document menu is added and the method returns, otherwise the header is removed.
			var customReportConfigurations = ReportConfigurationController.GetCustomReportConfigurations();
			if (customReportConfigurations.Any(x => x.Type.FormType.ToUpperInvariant() == eventForm.TypeEx))
			{
				if (pVal.BeforeAction)
				{
					AddDocumentRightClick(eventForm);
					return;
				}
				B1MenuItem.RemoveMenuItem("BOY_85_RC_HEADER");
			}
		}

        /// <summary>
        /// Builds the document right-click menu in OK, view or edit mode, or in draft mode when
        /// ShownRightClickInDraftMode allows it. Super users get report selection only on
        /// non-custom forms and the dynamic syntax mapping only on custom forms with a custom
        /// table; the delivery log item needs the delivery log setting and a non-custom form.
        /// </summary>
        private static void AddDocumentRightClick(B1Form eventForm)
		{
			bool rightClickingInsideDraftMode = ShownRightClickInDraftMode(eventForm);
			if (eventForm.Mode == BoFormMode.fm_OK_MODE || eventForm.Mode == BoFormMode.fm_VIEW_MODE ||
				eventForm.Mode == BoFormMode.fm_EDIT_MODE || rightClickingInsideDraftMode)
			{
				var mainMenu = AddRightClickMenuItems(eventForm);
				if (UserInformation.CurrentUser.IsSuperUser)
				{
					var configuration = ReportConfigurationController.GetCustomReportConfigurations();
					if (!configuration.Any(x => x.Type.FormType.ToUpperInvariant() == eventForm.TypeEx))
					{
						mainMenu.AddMenuItem("BOY_85_RC_BP", Translation.ReportSelection, SBO.QuariFen.Addon.AddonData.GetAddonResourceFolder() + @"\print_and_delivery_select.bmp");
					}
				}

				if (UserInformation.CurrentUser.IsSuperUser)
				{
					var configuration = ReportConfigurationController.GetCustomReportConfigurations();
					if (configuration.Any(x => x.Type.FormType.ToUpperInvariant() == eventForm.TypeEx))
					{
						var reportConfigurations = ReportConfigurationController.GetCustomReportConfigurations();
						var reportConfiguration = reportConfigurations.FirstOrDefault(x => x.Type.FormType.ToUpperInvariant() == eventForm.TypeEx);
						if (reportConfiguration != null && reportConfiguration.Type.IsCustom && !string.IsNullOrEmpty(reportConfiguration.Type.CustomMassDelivery.CustomTable))
						{
							mainMenu.AddMenuItem("BOY_85_DYN_SYN_MAP", Translation.MapFormForDynamicSyntax, SBO.QuariFen.Addon.AddonData.GetAddonResourceFolder() + @"\print_and_delivery_select.bmp");
						}
					}
				}
				if (BaseConfigurationController.GetBaseConfiguration().UseDeliveryLog)
				{
					var configuration = ReportConfigurationController.GetCustomReportConfigurations();
					if (!configuration.Any(x => x.Type.FormType.ToUpperInvariant() == eventForm.TypeEx))
					{
						mainMenu.AddMenuItem("BOY_85_RC_DEL_LOG", Translation.DeliveryLog, SBO.QuariFen.Addon.AddonData.GetAddonResourceFolder() + @"\crystal_report_log.bmp");
					}
				}
			}
		}

		/// <summary>
		/// Returns true only when draft printing is allowed, the form is a sales or purchase
		/// document, and combo "81" has the value "6"; otherwise false.
		/// </summary>
		private static bool ShownRightClickInDraftMode(B1Form eventForm)
		{
			bool rightClickingInsideDraftMode = false;
			if (BaseConfigurationController.GetBaseConfiguration().AllowDraftPrinting &&
				FormType.IsSalesOrPurchaseDocument(eventForm.TypeEx) && eventForm.ComboBoxes["81"].SelectedValue == "6")
			{
				rightClickingInsideDraftMode = true;
			}
			return rightClickingInsideDraftMode;
		}

		/// <summary>
		/// Adds the header, then either a single "no reports" item when no configuration applies to
		/// the form, or one submenu per configuration of this exact form type shown on right-click.
		/// Example: configurations 3 and 7 with 7 as default give headers BOY_85_REP_3 and
		/// BOY_85_REP_7, the latter labelled Default, each with print, preview, email, PDF, Word
		/// and Excel items such as BOY_85_REPPRINT_7.
		/// </summary>
		internal static B1MenuItem AddRightClickMenuItems(B1Form eventForm)
		{
			var mainMenu = B1MenuItem.TopmenuSections.Data.AddMenuHeader("BOY_85_RC_HEADER", Translation.B1PrintAndDelivery, Addon.AddonData.GetAddonResourceFolder() + @"\print_and_delivery.bmp");
			var configuration = UiReportExecutionController.GetReportConfigurationToUse(eventForm);
			if (configuration == null)
			{
				mainMenu.AddMenuItem("BOY_85_NO_REPORT", Translation.NoReportsFound);
			}
			else
			{
				var configurations = ReportConfigurationController.GetConfigurations();
				var formType = eventForm.TypeEx;
				// Here the form type is compared exactly, without upper-casing, so a configuration
				// stored in another case gets no submenu.
				foreach (var reportConfiguration in configurations
					.Where(pair => pair.Value.Type.FormType == formType &&
					               pair.Value.ShowOnRightClick))
				{
					B1MenuItem reportConfigurationMenu;
					// The configuration returned by GetReportConfigurationToUse gets the default
					// label and icon; if it is not shown on right-click, no submenu carries that
					// label.
					if (reportConfiguration.Value.DocEntry == configuration.DocEntry)
					{
						reportConfigurationMenu = mainMenu.AddMenuHeader("BOY_85_REP_" + reportConfiguration.Value.DocEntry,
						                                                 string.Format("{0} ({1})", reportConfiguration.Value.Description,
						                                                               SboTranslation.Default),
						                                                 Addon.AddonData.GetAddonResourceFolder() + @"\crystal_report_default.bmp");
					}
					else
					{
						reportConfigurationMenu = mainMenu.AddMenuHeader("BOY_85_REP_" + reportConfiguration.Value.DocEntry,
																		 reportConfiguration.Value.Description,
																		 Addon.AddonData.GetAddonResourceFolder() + @"\crystal_report.bmp");
					}

					reportConfigurationMenu.AddMenuItem("BOY_85_REPPRINT_" + reportConfiguration.Value.DocEntry,
					                                    SboTranslation.Print,
					                                    Addon.AddonData.GetAddonResourceFolder() + @"\print.bmp");
					reportConfigurationMenu.AddMenuItem("BOY_85_REPPREVIEW_" + reportConfiguration.Value.DocEntry,
					                                    Translation.PrintPreview,
					                                    Addon.AddonData.GetAddonResourceFolder() + @"\print_preview.bmp");
					reportConfigurationMenu.AddMenuItem("BOY_85_REPEMAIL_" + reportConfiguration.Value.DocEntry,
					                                    SboTranslation.Email,
					                                    Addon.AddonData.GetAddonResourceFolder() + @"\email.bmp");
					reportConfigurationMenu.AddMenuItem("BOY_85_REPPDF_" + reportConfiguration.Value.DocEntry,
					                                    Translation.Pdf,
					                                    Addon.AddonData.GetAddonResourceFolder() + @"\pdf.bmp");
					reportConfigurationMenu.AddMenuItem("BOY_85_REPWORD_" + reportConfiguration.Value.DocEntry,
					                                    Translation.Word,
					                                    Addon.AddonData.GetAddonResourceFolder() + @"\word.bmp");
					reportConfigurationMenu.AddMenuItem("BOY_85_REPEXCEL_" + reportConfiguration.Value.DocEntry,
					                                    Translation.Excel,
					                                    Addon.AddonData.GetAddonResourceFolder() + @"\excel.bmp");
					// The edit item, which EventMenu turns into opening the configuration form, is
					// offered to super users only.
					if (UserInformation.CurrentUser.IsSuperUser)
					{
						reportConfigurationMenu.AddMenuItem("BOY_85_REPEDIT_" + reportConfiguration.Value.DocEntry,
						                                    Translation.Edit,
						                                    Addon.AddonData.GetAddonResourceFolder() + @"\print_and_delivery_edit.bmp");
					}
				}
			}
			return mainMenu;
		}

		/// <summary>
		/// Reacts to successful document adds: each form-type and object-key pair is handled once,
		/// a pending draft flag consumes the add without running anything, and otherwise the
		/// AddDocument event runs. Errors open the error form; an executed result that asks for it
		/// marks the document printed.
		/// </summary>
		public override void EventFormData(B1FormDataEvent pVal, B1Form eventForm)
		{
			if (pVal.FormTypeEx == "60150" || pVal.FormTypeEx == "60126" ||
				pVal.FormTypeEx == "60120" || pVal.FormTypeEx == "60014")
				return; // Do not listen on these forms

			base.EventFormData(pVal, eventForm);
			if (pVal.IsDataAdd() && pVal.ActionSuccess)
			{
				// Example: adding object key 45 on form type F gives the key "F_45"; a second add
				// event with that key returns at once.
				var key = pVal.FormTypeEx + "_" + pVal.ObjectKey;
				if (_alreadyPrintedKeys.Contains(key))
				{
					return;
				}
				// The key is recorded before the draft check, so a draft save also counts as
				// handled for its key.
				_alreadyPrintedKeys.Add(key);

				if (_addEventHappenedFromSaveAsDraft)
				{
					_addEventHappenedFromSaveAsDraft = false;
					return;
				}

				var result = _reportExecutionController.ReactToEvent(eventForm, ReportEvent.AddDocument, pVal.ObjectKey, ExecutionSource.Window);
				if (result.Errors.Count == 0)
				{
					if (result.Executed && result.MarkAsPrinted)
					{
						// Sales documents and forms 940, 720 and 721 are marked by DocEntry, while
						// form 65211 below is marked by its absolute entry.
						if (pVal.IsFormTypeSalesDocument || pVal.FormTypeEx == "940" ||
						    pVal.FormTypeEx == "720" ||  pVal.FormTypeEx == "721")
						{
							var table = Table.GetFromFormType(pVal.FormTypeEx);
							var docEntry = pVal.GetObjectKeyAsDocEntry();
							MarkAsPrintedController.MarkAsPrinted(docEntry, table);
						}
                        else if (pVal.FormTypeEx == "65211")
                        {
                            var table = Table.GetFromFormType(pVal.FormTypeEx);
                            var docEntry = pVal.GetObjectKeyAsAbsoluteEntry();
                            MarkAsPrintedController.MarkAsPrinted(docEntry, table);
                        }
					}
				}
				else
				{
					ExecutionErrorForm.OpenForm(result.Errors);
				}
			}
		}

		#region - License
		/// <summary>
		/// An invalid license removes the menus and stops. With a valid license the startup wizard
		/// check runs, with any exception shown and logged so it cannot stop the rest, and the
		/// delivery log menu is removed when the log is turned off.
		/// </summary>
		public override void PostLicenseCheck(Status licenseStatus)
		{
			base.PostLicenseCheck(licenseStatus);
			if (licenseStatus != Status.Valid)
			{
				RemoveMenuItems();
				return;
			}

			try
			{
				CheckAndOpenStartupWizardIfNeeded();
			}
			catch (Exception ex)
			{
				Notification.StatusbarError("Could not show B1 Print Wizard. (" + ex.Message + ")");
				Log.WriteDefaultLogEntry(ex.ToString());
			}

			if (!BaseConfigurationController.GetBaseConfiguration().UseDeliveryLog)
			{
				B1MenuItem.RemoveMenuItem("BOY_85_DEL_LOG");
			}
		}
		#endregion

		/// <summary>
		/// The permission tree is built by PermissionTreeController after the base tree.
		/// </summary>
		public override void SetupUserPermissionTree()
		{
			base.SetupUserPermissionTree();
			PermissionTreeController.CreatePermissionTree();
		}

		/// <summary>
		/// Returns the BubbleEvent value for an execution: errors open the error form and give
		/// false; an executed result gives false and, when it asks for it, marks the document
		/// printed; a result that neither failed nor executed gives true. Callers then check
		/// blocked results only in that last case.
		/// </summary>
		internal static bool FinalizeExecution(B1Form eventForm, ExecutionResult executionResult)
		{
			bool bubbleEvent = true;
			if (executionResult.Errors.Count > 0)
			{
				bubbleEvent = false;
				ExecutionErrorForm.OpenForm(executionResult.Errors);
			}
			else if (executionResult.Executed)
			{
				// Inside this branch Executed is true, so bubbleEvent is always false here.
				bubbleEvent = !executionResult.Executed;
				if (!bubbleEvent && executionResult.MarkAsPrinted)
				{
					var formType = eventForm.TypeEx;
					// Sales and purchase documents and forms 940, 720 and 721 read DocEntry from
					// the form's data source for the table of that form type.
					if (FormType.IsSalesOrPurchaseDocument(formType) || formType == "940" ||
						formType == "720" || formType == "721")
					{
						var table = Table.GetFromFormType(formType);
						var docEntry = eventForm.DBDatasources[table].GetValueAsInteger("DocEntry");
						MarkAsPrintedController.MarkAsPrinted(docEntry, table);
					}
                    else if (formType == "85")
                    {
                        var table = Table.GetFromFormType(formType);
                        var docEntry = eventForm.DBDatasources[table].GetValueAsInteger("AbsEntry");
                        MarkAsPrintedController.MarkAsPrinted(docEntry, table);
                    }
				}
			}

			return bubbleEvent;
		}
		/// <summary>
		/// Created once in the constructor and shared by all execution paths of this instance.
		/// </summary>
		private readonly UiReportExecutionController _reportExecutionController;
		/// <summary>
		/// Static, so it is shared by all Module instances; set by menu 5907 and cleared by the
		/// next document add that is not a repeat key.
		/// </summary>
		private static bool _addEventHappenedFromSaveAsDraft;
		/// <summary>
		/// Holds every handled form-type and key pair for the life of the instance; Contains is a
		/// linear search over all of them.
		/// </summary>
		private readonly List<string> _alreadyPrintedKeys = new List<string>();

		/// <summary>
		/// Runs a configuration on request from other code: checks the license component, looks up
		/// the configuration by DocEntry, and maps the request's event to a ReportEvent. Unlike the
		/// menu paths it passes false, ignores the value FinalizeExecution returns and shows no
		/// blocked message.
		/// </summary>
		private void ExternalLaunchRequest(B1PrintAndDeliveryLaunchRequestArgs e)
		{
			if (SBOLicense.LicenseController.IsComponentValid(ProductIdentifier, Addon.License))
			{
				var reportConfiguration = ReportConfigurationController.GetConfigurations().GetByDocEntry(e.ConfigurationToLaunch);
				if (reportConfiguration != null)
				{
					ReportEvent reportEvent;
					switch (e.B1PrintAndDeliverReportEvent)
					{
						case B1PrintAndDeliverReportEvent.PrintButton:
							reportEvent = ReportEvent.PrintButton;
							break;
						case B1PrintAndDeliverReportEvent.PrintPreviewButton:
							reportEvent = ReportEvent.PrintPreviewButton;
							break;
						case B1PrintAndDeliverReportEvent.AddDocument:
							reportEvent = ReportEvent.AddDocument;
							break;
						case B1PrintAndDeliverReportEvent.EmailButton:
							reportEvent = ReportEvent.EmailButton;
							break;
						case B1PrintAndDeliverReportEvent.PdfButton:
							reportEvent = ReportEvent.PdfButton;
							break;
						case B1PrintAndDeliverReportEvent.DocumentPrinting:
							reportEvent = ReportEvent.DocumentPrinting;
							break;
						// An event value outside the six mapped members throws
						// ArgumentOutOfRangeException, which propagates to whoever raised the
						// request.
						default:
							throw new ArgumentOutOfRangeException();
					}
					var result = _reportExecutionController.ReactToEvent(e.EventForm, reportEvent, reportConfiguration,
																		 false, ExecutionSource.Window);
					FinalizeExecution(e.EventForm, result);
				}
				else
				{
					Notification.StatusbarError("Reportconfiguration with id = {0} not found", e.ConfigurationToLaunch);
				}
			}
			else
			{
				Notification.StatusbarError("Current user does not have a license to B1 Print and Delivery and can not use this function");
			}
		}

		/// <summary>
		/// Sets the culture used by Translation to English, so translated strings read after this
		/// call come out in English.
		/// </summary>
		public static void ForceEnglishCulture()
		{
			Translation.Culture = new CultureInfo("en");
		}

		/// <summary>
		/// Supplies help entries for three of the add-on's forms, whose keys match form types used
		/// in the event filter.
		/// </summary>
		public override List<HelpButtonEntry> SetupHelpButtons()
		{
			var helpButtons = new List<HelpButtonEntry>()
				              	{
				              		AddHelpForB1PrintAndDeliveryCrystalDefinition(), 
									AddHelpForB1PrintAndDeliveryMassDeliveryConfiguration(),
				              		AddHelpForB1PrintAndDeliveryReportAction()
				              	};
			return helpButtons;
		}

		/// <summary>
		/// One help item for the report data source choice on the Crystal definition form; each
		/// HelpButtonItem takes a key, a title, the text, a link and an empty final argument.
		/// </summary>
		private HelpButtonEntry AddHelpForB1PrintAndDeliveryCrystalDefinition()
		{
			var model = new HelpButtonEntry("BOY_85_REP_DEF");

			var builder = new StringBuilder();
			builder.AppendLine(@"Here you can define what data source the crystal report is using when launching. A Crystal Report as default have a data source attached to it within the report-files, and choosing the option ""As in report"" will let the report know that it should use the source as it was designed. In scenarios where you use the report in multiple database or if it is not designed on location you can choose the ""This database"". Doing this will cause B1 Print and Delivery, to on the fly, tell the report that it should use the currently logged in database instead of the data source embedded into the report.");
			builder.AppendLine();
			builder.AppendLine(@"If you have problem with “This database” you can try the “This database Compatible Connection”. This will force the Crystal Report to use predefined value that should work on every system.");

			model.HelpButtonItems.Add(new HelpButtonItem("BOY_11", "Report Options", builder.ToString(), "http://service.vendor.example/education/b1-productivity-package/b1-print-and-delivery/e-learning/#c4415", string.Empty));

			return model;
		}

		/// <summary>
		/// Three help items for the report action form, for the save file template, the attachment
		/// template and email grouping; the first two texts are built line by line in the same way.
		/// </summary>
		private HelpButtonEntry AddHelpForB1PrintAndDeliveryReportAction()
		{
			var model = new HelpButtonEntry("BOY_85_REPORT_ACTION");
			var builder = new StringBuilder();
			builder.AppendLine("Here you choose the full path of the location you wish to store the file");
			builder.AppendLine();
			builder.AppendLine("You have the option to user various keywords to define the path and filename:");
			builder.AppendLine();
			builder.AppendLine("User the Dynamic syntax: $[$item.col.type] and $[table.field.type]. Example $[$8.0.0] will give you the document if used on a Sale Order");
			builder.AppendLine();
			builder.AppendLine("You can furthermore use these keywords:");
			builder.AppendLine();
			builder.AppendLine("$[OBJECTNAME] = Keyword that give back the name of the type of object you are working on (Example: If you use it on an A/R Invoice then $[OBJECTNAME] = 'A/R Invoice')");
			builder.AppendLine();
			builder.AppendLine("$[ATTACHMENT_FOLDER] = The path to SAP’s Attachment folder");
			builder.AppendLine();
			builder.AppendLine("$[BITMAP_FOLDER] = The path to SAP’s Bitmap (picture) folder");
			builder.AppendLine();
			builder.AppendLine("$[WORD_FOLDER] = The path to SAP’s Word folder");
			builder.AppendLine();
			builder.AppendLine("$[EXTENSION_FOLDER] = The path to SAP’s Extension folder");
			builder.AppendLine();
			builder.AppendLine("$[EXCEL_FOLDER] = The path to SAP’s Excel folder");
			builder.AppendLine();
			builder.AppendLine("$[XML_FOLDER] = The path to SAP’s XML folder");
			builder.AppendLine();
			builder.AppendLine("(For a complete press the Full Help button and navigate to appendix 1)");

			model.HelpButtonItems.Add(new HelpButtonItem("BOY_35", "Save Report > File Template", builder.ToString(), "http://service.vendor.example/education/b1-productivity-package/b1-print-and-delivery/e-learning/#c4416", string.Empty));

			// A separate builder keeps the attachment help apart from the save file help above.
			var builder2 = new StringBuilder();
			builder2.AppendLine("Here you choose the name of the crystal attachment (Name only - not full path)");
			builder2.AppendLine();
			builder2.AppendLine("You have the option to user various keywords to define the filename:");
			builder2.AppendLine();
			builder2.AppendLine("User the Dynamic syntax: $[$item.col.type] and $[table.field.type]. Example $[$8.0.0] will give you the document if used on a Sale Order");
			builder2.AppendLine();
			builder2.AppendLine("You can furthermore use these keywords:");
			builder2.AppendLine();
			builder2.AppendLine("$[OBJECTNAME] = Keyword that give back the name of the type of object you are working on (Example: If you use it on an A/R Invoice then $[OBJECTNAME] = 'A/R Invoice')");
			builder2.AppendLine();
			builder2.AppendLine("$[ATTACHMENT_FOLDER] = The path to SAP’s Attachment folder");
			builder2.AppendLine();
			builder2.AppendLine("$[BITMAP_FOLDER] = The path to SAP’s Bitmap (picture) folder");
			builder2.AppendLine();
			builder2.AppendLine("$[WORD_FOLDER] = The path to SAP’s Word folder");
			builder2.AppendLine();
			builder2.AppendLine("$[EXTENSION_FOLDER] = The path to SAP’s Extension folder");
			builder2.AppendLine();
			builder2.AppendLine("$[EXCEL_FOLDER] = The path to SAP’s Excel folder");
			builder2.AppendLine();
			builder2.AppendLine("$[XML_FOLDER] = The path to SAP’s XML folder");
			builder2.AppendLine();
			builder2.AppendLine("(For a complete press the Full Help button and navigate to appendix 1)");

			model.HelpButtonItems.Add(new HelpButtonItem("BOY_27", "Email Report > Attachment Template", builder2.ToString(), "http://service.vendor.example/education/b1-productivity-package/b1-print-and-delivery/e-learning/#c4416", string.Empty));

			var builder3 = new StringBuilder();
			builder3.AppendLine("When you send multiple documents in the same action (Multiple report in a single action or multiple action (Mass Delivery/Document Printing) you have the group the emails into one instead of sending multiple emails.");
			builder3.AppendLine();
			builder3.AppendLine("You can either group on document level or Business Partner level");
			builder3.AppendLine();
			builder3.AppendLine("Document Level:");
			builder3.AppendLine("If sending multiple reports per action they can be grouped into a single mail given that the delivery type and emails are the same. The sent email will be based on the first encountered report action and subsequent report action emails subject and body will be ignored.");
			builder3.AppendLine();
			builder3.AppendLine("Business Partner Level:");
			builder3.AppendLine("This will group all emails to the same Business Partner in a batch run. Example if you run the document and select 5 Invoices to Business Panrtner 'Jane Doe' the grouping will result in a single email to 'Jane' with all 5 Invoice Documents attached");

			model.HelpButtonItems.Add(new HelpButtonItem("151", "Email Report > Group email type", builder3.ToString(), "http://service.vendor.example/education/b1-productivity-package/b1-print-and-delivery/e-learning/#c4416", string.Empty));

			return model;
		}

		/// <summary>
		/// Help items for the mass delivery configuration form: the SQL condition first, then one
		/// item per custom UI and DI setting, most of them without a link.
		/// </summary>
		private HelpButtonEntry AddHelpForB1PrintAndDeliveryMassDeliveryConfiguration()
		{
			var configurationEntry = new HelpButtonEntry("BOY_85_CDPC");

			var sqlHelp = new StringBuilder();
			sqlHelp.AppendLine("This is your Where condition to be used for filtering the data.");
			sqlHelp.AppendLine();
			sqlHelp.AppendLine("An example (Invoice document type) could be WHERE T0.CardCode = 'C20000' this would when Mass delivery is run only return the Invoices with CardCode = C20000.");

			configurationEntry.HelpButtonItems.Add(new HelpButtonItem("BOY_13", "Mass Delivery Configuration > SQL", sqlHelp.ToString(), "http://service.vendor.example/education/b1-productivity-package/b1-print-and-delivery/e-learning/#c7417", string.Empty));

			var customSql = new StringBuilder();
			customSql.AppendLine("In a custom mass delivery you can make deliveries on any data stored in the SAP Business One database. ");
			customSql.AppendLine();
			customSql.AppendLine("Compared to a normal mass deliveries where the system can, based on the selected type, deduce the table, keys, formtypes etc. In mass delivery due to it's open ended nature we do not have that option so you need to provide the system with the SQL and the data below in order for the delivery to collect and send the correct data.");
			customSql.AppendLine();
			customSql.AppendLine("First thing we need is the SQL that should executed in the Mass delivery run. In normal scenarios you only need to provide the WHERE condition but in Custom you need to provide the full SQL. The selected columns should the be paired the fields with the DI - Field Info below");
			customSql.AppendLine();
			customSql.AppendLine("In addition to the SQL and DI- Field info you can also provide how to get the data via UI (Dynamic Syntax in order to have the delivery work directly of the for in question (if any)");

			// Custom items pass empty strings for both the link and the last argument.
			configurationEntry.HelpButtonItems.Add(new HelpButtonItem("BOY_E1", "Custom SQL", customSql.ToString(), string.Empty, string.Empty));

			var customUiFormtype = new StringBuilder();
			customUiFormtype.AppendLine("In this field you can write the formtype the this mass configuration. This is optional but if you provide the information you will be able to go to the window and interact with the window as it was any and of the out of the box supported delivery types");

			configurationEntry.HelpButtonItems.Add(new HelpButtonItem("BOY_E4", "Custom - UI Formtype", customUiFormtype.ToString(), string.Empty, string.Empty));

			var customUiDockey = new StringBuilder();
			customUiDockey.AppendLine("In this field you need to provide the dynamic syntax of where on the provided form above the primary key to report against is.");
			customUiDockey.AppendLine();
			customUiDockey.AppendLine("Example: If you on a screen have an item with uid = BOY_123 and that item holds the primary key of what you are reporting against you would need to write $[$BOY_123.0.0] in this field");

			configurationEntry.HelpButtonItems.Add(new HelpButtonItem("BOY_E6", "Custom - UI DocKey", customUiDockey.ToString(), string.Empty, string.Empty));

			var customUiBpcode = new StringBuilder();
			customUiBpcode.AppendLine("In this field you need to provide the dynamic syntax of where on the provided form above the BP code (if any) is located. This is optional but needed if you need you Report Action - Email configurations to pick up the emails.");
			customUiBpcode.AppendLine();
			customUiBpcode.AppendLine("Example: If you on a screen have an item with uid = BOY_456 and that item holds the BP Code you are reporting against you would need to write $[$BOY_456.0.0] in this field");

			configurationEntry.HelpButtonItems.Add(new HelpButtonItem("BOY_E8", "Custom - UI Bp Code", customUiBpcode.ToString(), string.Empty, string.Empty));

			var customUiContactCode = new StringBuilder();
			customUiContactCode.AppendLine("In this field you need to provide the dynamic syntax of where on the provided form above the BP Contact Person Code (if any) is located. This is optional but needed if you need you Report Action - Email configurations to pick up the emails of type 'Selected Document Contact person'.");
			customUiContactCode.AppendLine();
			customUiContactCode.AppendLine("Example: If you on a screen have an item with uid = BOY_789 and that item holds the BP Contact person id (The internal number) you are reporting against you would need to write $[$BOY_789.0.0] in this field");

			configurationEntry.HelpButtonItems.Add(new HelpButtonItem("BOY_E2", "Custom - UI Contact Code", customUiContactCode.ToString(), string.Empty, string.Empty));

			// The language help lists the same ids for the UI and DI variants, so a change to one
			// list should be made in the other too.
			var customUiLanguageCode = new StringBuilder();
			customUiLanguageCode.AppendLine("In this field you need to provide the dynamic syntax of where on the provided form above the wished language id (if any) of emails sent. This is optional or can be statically typed but needed if you need you Report Action - Email to be able to translate you emails automatically");
			customUiLanguageCode.AppendLine();
			customUiLanguageCode.AppendLine("Example: If you on a screen have an item with uid = BOY_111 and that item holds the Language Id (The internal number) you are reporting against you would need to write $[$BOY_111.0.0] in this field");
			customUiLanguageCode.AppendLine();
			customUiLanguageCode.AppendLine("List of valid language ids: ");
			customUiLanguageCode.AppendLine("- 1 = Hebrew");
			customUiLanguageCode.AppendLine("- 3 = English");
			customUiLanguageCode.AppendLine("- 5 = Polish");
			customUiLanguageCode.AppendLine("- 8 = English (UK)");
			customUiLanguageCode.AppendLine("- 9 = German");
			customUiLanguageCode.AppendLine("- 11 = Danish");
			customUiLanguageCode.AppendLine("- 12 = Norwegian");
			customUiLanguageCode.AppendLine("- 13 = Italian");
			customUiLanguageCode.AppendLine("- 14 = Hungarian");
			customUiLanguageCode.AppendLine("- 16 = Dutch");
			customUiLanguageCode.AppendLine("- 17 = Finnish");
			customUiLanguageCode.AppendLine("- 18 = Greek");
			customUiLanguageCode.AppendLine("- 19 = Portuguese");
			customUiLanguageCode.AppendLine("- 20 = Swedish");
			customUiLanguageCode.AppendLine("- 22 = French");
			customUiLanguageCode.AppendLine("- 23 = Spanish");
			customUiLanguageCode.AppendLine("- 24 = Russian");
			customUiLanguageCode.AppendLine("- 25 = Spanish (LA)");
			customUiLanguageCode.AppendLine("- 26 = Czech");
			customUiLanguageCode.AppendLine("- 27 = Slovak");

			configurationEntry.HelpButtonItems.Add(new HelpButtonItem("BOY_E3", "Custom - UI Language Id", customUiLanguageCode.ToString(), string.Empty, string.Empty));

			var customDiTable = new StringBuilder();
			customDiTable.AppendLine("In this field you can write the table of this mass configuration (The main table you used in above SQL). This is required unless you are not using the mass delivery");

			configurationEntry.HelpButtonItems.Add(new HelpButtonItem("BOY_E5", "Custom - DI Table", customDiTable.ToString(), string.Empty, string.Empty));

			var customDiDockey = new StringBuilder();
			customDiDockey.AppendLine("In this field you need to provide the field from the above SQL that represent primary key to report against is.");
			customDiDockey.AppendLine();
			customDiDockey.AppendLine("Example: If you on a SQL where column U_KEY holds the primary key of what you are reporting against you would need to write U_KEY in this field");

			configurationEntry.HelpButtonItems.Add(new HelpButtonItem("BOY_E12", "Custom - Di DocKey", customDiDockey.ToString(), string.Empty, string.Empty));

			var customDiBpCode = new StringBuilder();
			customDiBpCode.AppendLine("In this field you need to provide the field from the above SQL that represent the BP code (if any). This is optional but needed if you need you Report Action - Email configurations to pick up the emails.");
			customDiBpCode.AppendLine();
			customDiBpCode.AppendLine("Example: If you on a SQL where column U_BP holds the BP Code of what you are reporting against you would need to write U_BP in this field");

			configurationEntry.HelpButtonItems.Add(new HelpButtonItem("BOY_E13", "Custom - Di Bp Code", customDiBpCode.ToString(), string.Empty, string.Empty));

			var customDiContactCode = new StringBuilder();
			customDiContactCode.AppendLine("In this field you need to provide the field from the above SQL that represent the BP Contact Person Code (if any). This is optional but needed if you need you Report Action - Email configurations to pick up the emails of type 'Selected Document Contact person'.");
			customDiContactCode.AppendLine();
			customDiContactCode.AppendLine("Example: If you on a SQL where column U_CNCTC holds the Contact code (Internal number) you are reporting against you would need to write U_CNTCT in this field");

			configurationEntry.HelpButtonItems.Add(new HelpButtonItem("BOY_E10", "Custom - Di Contact Code", customDiContactCode.ToString(), string.Empty, string.Empty));

			var customDiLanguageCode = new StringBuilder();
			customDiLanguageCode.AppendLine("In this field you need to provide the field from the above SQL that represent the wished language id (if any) of emails sent. This is optional or can be statically typed but needed if you need you Report Action - Email to be able to translate you emails automatically");
			customDiLanguageCode.AppendLine();
			customDiLanguageCode.AppendLine("Example: If you on a SQL where column U_LANG holds the Language id (Internal number) you are reporting against you would need to write U_LANG in this field");
			customDiLanguageCode.AppendLine();
			customDiLanguageCode.AppendLine("List of valid language ids: ");
			customDiLanguageCode.AppendLine("- 1 = Hebrew");
			customDiLanguageCode.AppendLine("- 3 = English");
			customDiLanguageCode.AppendLine("- 5 = Polish");
			customDiLanguageCode.AppendLine("- 8 = English (UK)");
			customDiLanguageCode.AppendLine("- 9 = German");
			customDiLanguageCode.AppendLine("- 11 = Danish");
			customDiLanguageCode.AppendLine("- 12 = Norwegian");
			customDiLanguageCode.AppendLine("- 13 = Italian");
			customDiLanguageCode.AppendLine("- 14 = Hungarian");
			customDiLanguageCode.AppendLine("- 16 = Dutch");
			customDiLanguageCode.AppendLine("- 17 = Finnish");
			customDiLanguageCode.AppendLine("- 18 = Greek");
			customDiLanguageCode.AppendLine("- 19 = Portuguese");
			customDiLanguageCode.AppendLine("- 20 = Swedish");
			customDiLanguageCode.AppendLine("- 22 = French");
			customDiLanguageCode.AppendLine("- 23 = Spanish");
			customDiLanguageCode.AppendLine("- 24 = Russian");
			customDiLanguageCode.AppendLine("- 25 = Spanish (LA)");
			customDiLanguageCode.AppendLine("- 26 = Czech");
			customDiLanguageCode.AppendLine("- 27 = Slovak");

			// Each item is added in the order written, which is the order they are stored in the
			// entry.
			configurationEntry.HelpButtonItems.Add(new HelpButtonItem("BOY_E11", "Custom - Di Language Id", customDiLanguageCode.ToString(), string.Empty, string.Empty));

			return configurationEntry;
		}
	}
}
