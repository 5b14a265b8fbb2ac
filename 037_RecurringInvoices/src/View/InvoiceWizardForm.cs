/*
 * Drives a wizard form in the SAP Business One client that turns due recurring invoice templates
 * into A/R invoices or drafts for a chosen day. OpenForm builds the form (from saved XML or from
 * code in DesignForm) and fills in defaults; EventItem then reacts to the user's clicks. The
 * Preview button fills a grid of due templates, and the invoice button reads every control back
 * through GetWizardParameters and passes the result to DoInvoice. DoInvoice keeps only the
 * templates ticked in the grid and creates every invoice in one transaction, rolling back when any
 * of them fails. Changing the date or any selection criterion empties the grid, so a preview built
 * for old criteria is never invoiced.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using RecurringInvoices.Controller;
using RecurringInvoices.LRF;
using RecurringInvoices.Model;
using SAPbobsCOM;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.Businesslogic;
using SBO.DI;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using static SBO.UI.Collections.ValidValues;


namespace RecurringInvoices.View
{
	/// <summary>
	/// Form adapter for the wizard; its fixed item UIDs are kept in the nested constant structs at
	/// the bottom, and all helpers are static and take the form as a parameter.
	/// </summary>
	public class InvoiceWizardForm : ModuleFormAdapter
	{
		/// <summary>
		/// Used both as the form type and as the menu UID that opens the form, as EventMenu
		/// switches on it.
		/// </summary>
		public const string FormType = "BOY_ABON_FAK";

		/// <summary>
		/// <see cref="ModuleFormAdapter.ModuleFormAdapter"/>
		/// </summary>
		public InvoiceWizardForm(AddonData addonData)
			: base(addonData)
		{
		}

		/// <summary>
		/// <see cref="ModuleFormAdapter.EventItem"/>
		/// </summary>
		public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
		{
			// The base adapter runs first; everything below only adds wizard-specific handling for
			// this form type.
			base.EventItem(pVal, eventForm);

			switch (pVal.FormTypeEx)
			{
				case FormType:
					// A criterion that really changed (ItemChanged) or a click on the
					// include-already-invoiced box makes the current preview stale, because
					// DoInvoice keeps only templates whose doc entry is ticked in the grid; a
					// leftover preview could therefore pick the wrong set.
					if (InvoiceTemplateDateOrSelectionCriteriaChanged(pVal)
						|| pVal.IsItemPressed(Checkbox.IncludeAllreadyInvoiced))
					{
						ClearPreviewGrid(eventForm);
					}

					// Drafts and document printing exclude each other: while Save as draft is
					// ticked the print-after-invoicing box is disabled, the same rule OpenForm
					// applies from the configuration.
					if (pVal.IsItemPressed(Checkbox.SaveAsDraft))
					{
						var saveAsDratEnabled = eventForm.CheckBoxes[Checkbox.SaveAsDraft].Checked;
						((B1Item)eventForm.CheckBoxes[Checkbox.OpenDocumentPrint]).Enabled = !saveAsDratEnabled;
					}

					// Following the link in the template column opens the setup form in find mode
					// instead of the grid's built-in link behaviour, which is suppressed by
					// setting BubbleEvent to false.
					if (InvoiceTemplateLinkButtonPressed(pVal))
					{
						pVal.BubbleEvent = false;

						// The grid row is mapped back to its data-table row, since the visible
						// order can differ from the data-table order once columns are sorted.
						var docEntry = eventForm.DataTables[DataTable.Preview.Uid].GetValueAsString(DataTable.Preview.Columns.InvoiceTemplateDocEntry, eventForm.Grids[Grid.Preview].GetDataTableRowIndex(pVal.Row));
						// ActivateMenuItem opens the other form, which then becomes the active
						// form; the doc entry is written into its search field and its "1" button
						// is clicked to run the find.
						B1MenuItem.ActivateMenuItem("BOY_ABON_SETUP");
						var form = B1Form.ActiveForm;
						form.SwitchToFind();
						form.EditTexts["BOY_35"].ValueAsString = docEntry;
						((B1Item)form.Buttons["1"]).Click();
					}

					// Row -1 with an item press before the action means the column title of the
					// tick-box column was clicked. If no row is ticked (or the grid is empty)
					// every row is ticked; if at least one is ticked, every row is unticked.
					// Example: rows N, Y, N give "not all unticked", so all three become N.
					if (pVal.ItemUID == Grid.Preview
						&& pVal.ColUID == DataTable.Preview.Columns.InvoiceThis
						&& pVal.BeforeAction
						&& pVal.Row == -1
						&& pVal.EventType == BoEventTypes.et_ITEM_PRESSED) //header clicked
					{
						//given that every checkbox in the grid is unchecked, check them; otherwise, uncheck them
						SetInvoiceThisOnPreviewGrid(eventForm, PreviewGridHasOnlyUncheckedInvoiceThisCheckboxes(eventForm));
					}

					// PopulatePreview throws InvalidInvoiceTemplateDayException for an impossible
					// date; the grid has already been emptied by then and the event is cancelled
					// with a status-bar message.
					if (pVal.IsItemPressed(Button.Preview))
					{
						try
						{
							PopulatePreview(eventForm);
						}
						catch (InvalidInvoiceTemplateDayException)
						{
							Notification.StatusbarError(Translation.ChosenInvoiceDayIsInvalid);
							pVal.BubbleEvent = false;
						}
					}

					// Pressing the invoice button validates in a fixed order: the year, month and
					// day must form an allowed date, then an alternative date must be filled in
					// when its box is ticked; only then does DoInvoice run.
					if (pVal.IsItemPressed(Button.Fakturer))
					{
						try
						{
							// Reads every control and every grid row once; the same snapshot
							// drives both the checks below and DoInvoice.
							var wizardParameters = GetWizardParameters(eventForm);

							if (DateController.IsDateOutOutOfBounds(wizardParameters.InvoiceTemplateDay, wizardParameters.InvoiceTemplateMonth, wizardParameters.InvoiceTemplateYear))
							{
								throw new InvalidInvoiceTemplateDayException();
							}

							if (wizardParameters.UseAlternativeInvoiceDate)
							{
								// A ticked alternative-date box with an empty date field yields a
								// null AlternativeInvoiceDate (see GetWizardParameters), which is
								// refused here.
								if (!wizardParameters.AlternativeInvoiceDate.HasValue)
								{
									throw new InvalidAlternativeInvoiceDateException();
								}
							}

							DoInvoice(pVal, eventForm, wizardParameters);

							// Counted whenever DoInvoice returns without an exception, including
							// runs the user declined at one of its prompts or that found nothing
							// to invoice.
							Module.FeedbackNumberOfRuns++;
						}
						catch (InvalidInvoiceTemplateDayException)
						{
							Notification.StatusbarError(Translation.ChosenInvoiceDayIsInvalid);
							pVal.BubbleEvent = false;
						}
						catch (InvalidAlternativeInvoiceDateException)
						{
							Notification.StatusbarError(Translation.NoAlternativeInvoiceDateWasSelected);
							pVal.BubbleEvent = false;
						}
						catch (FuturePostingNotAllowedException)
						{
							Notification.StatusbarError(Translation.FuturePostingNotActivated);
							pVal.BubbleEvent = false;
						}
						catch (MissingExchangeRatesException exception)
						{
							// The exception carries the currency code, which is formatted into the
							// message before the menu item is opened and the event cancelled.
							Notification.StatusbarError(string.Format(Translation.ExchangeRateForIsNotSetForChosenInvoiceDayPleaseEnterItAndTryAgain, exception.Currency));
							SBO.UI.Connection.SboApplication.ActivateMenuItem("3333");
							pVal.BubbleEvent = false;
						}
						catch (OpenRecurringInvoiceTemplateFormsException)
						{
							// Unlike the other failures this one is shown in a modal message box
							// rather than in the status bar.
							Notification.MessageBox(Translation.PleaseCloseAllOpenRecurringInvoiceLines);
							pVal.BubbleEvent = false;
						}
					}

					if (pVal.IsItemPressed(Checkbox.AlternativeInvoiceDate))
					{
						// The bound data source is read instead of the checkbox state; "Y" means
						// ticked.
						var alternativeInvoiceDateChecked = eventForm.CheckBoxes[Checkbox.AlternativeInvoiceDate].GetDataSourceValueAsString();
						var doEnableAlternativeInvoiceDateField = false;

						if (alternativeInvoiceDateChecked == "Y")
						{
							doEnableAlternativeInvoiceDateField = true;
						}

						// When the box is unticked, focus is moved to the invoice-day field first
						// so the date field that is about to be hidden does not hold it.
						if (!doEnableAlternativeInvoiceDateField)
						{
							((B1Item)eventForm.EditTexts[EditText.Faktureringsdag]).Focus();
						}

						((B1Item)eventForm.EditTexts[EditText.AlternativeInvoiceDateToUse]).Visible = doEnableAlternativeInvoiceDateField;
					}
					break;
			}
		}

		/// <summary>
		/// Given that every checkbox in the grid is unchecked, answer true; otherwise, answer false.
		/// </summary>
		/// <param name="eventForm">The form that contains the preview grid</param>
		/// <returns>True, if every checkbox is unchecked; otherwise, false.</returns>
		static bool PreviewGridHasOnlyUncheckedInvoiceThisCheckboxes(B1Form eventForm)
		{
			// Only accepts this wizard's form, since the preview data table UID is looked up on
			// it.
			if (null == eventForm) throw new ArgumentNullException("eventForm");
			if (eventForm.TypeEx != FormType) throw new ArgumentException("Illegal formtype", "eventForm");

			// GetWizardParameters turns every grid row into a preview line, ticked or not, so the
			// loop sees the whole grid.
			var wizardParameters = GetWizardParameters(eventForm);
			// Despite its name, this flag stays true only while no ticked line has been found; it
			// is also the loop's stop condition, so the scan ends at the first ticked row. An
			// empty grid leaves it true.
			var everyInvoiceCheckboxChecked = true;

			for (int currentLineIndex = 0;
				everyInvoiceCheckboxChecked && currentLineIndex < wizardParameters.PreviewLines.Count;
				currentLineIndex++)
			{
				var invoiceWizardPreviewLine = wizardParameters.PreviewLines[currentLineIndex];
				if (invoiceWizardPreviewLine.InvoiceThis)
				{
					everyInvoiceCheckboxChecked = false;
				}
			}

			return everyInvoiceCheckboxChecked;
		}

		/// <summary>
		/// Set the checkboxes in the invoice wizard preview grid of the specified form to the specified value.
		/// </summary>
		/// <param name="invoiceWizardForm">The invoice wizard form which contains the grid where the checkboxes are set</param>
		/// <param name="value">True, if the checkboxes should be checked; otherwise, false.</param>
		static void SetInvoiceThisOnPreviewGrid(B1Form invoiceWizardForm, bool value)
		{
			// Both guards match PreviewGridHasOnlyUncheckedInvoiceThisCheckboxes, the companion
			// call used for the header click.
			if (null == invoiceWizardForm) throw new ArgumentNullException("invoiceWizardForm");
			if (invoiceWizardForm.TypeEx != FormType) throw new ArgumentException("Illegal formtype", "invoiceWizardForm");

			var previewDataTable = invoiceWizardForm.DataTables[DataTable.Preview.Uid];

			try
			{
				// The form is frozen so that writing many rows does not redraw the grid row by
				// row; the finally block unfreezes it even if SetValue throws.
				invoiceWizardForm.Freeze();
				// Writes "Y" or "N", the same values PopulatePreview writes and
				// GetWizardParameters reads back.
				for (int rowIndex = 0; rowIndex < previewDataTable.Rows.Count; rowIndex++)
				{
					//BOY_1 is a designated column for the checkboxes in the grid
					previewDataTable.SetValue(DataTable.Preview.Columns.InvoiceThis, rowIndex, value ? "Y" : "N");
				}
			}
			finally
			{
				invoiceWizardForm.UnFreeze();
			}
		}

		/// <summary>
		/// Check whether invoice wizard parameters (date, payment terms, sales employee, etc) have been changed.
		/// </summary>
		/// <param name="pVal">ItemEvent</param>
		/// <returns>True, if any of the date, payment terms, sales employee, etc has been changed; otherwise, false.</returns>
		static bool InvoiceTemplateDateOrSelectionCriteriaChanged(B1ItemEvent pVal)
		{
			// Any one of the listed fields qualifies, but only when ItemChanged is set, so
			// validating the day field or re-picking a combo value without changing it keeps the
			// preview.
			return (
				       pVal.IsValidate(EditText.Faktureringsdag) ||
				       pVal.IsComboSelect(ComboBox.År) ||
				       pVal.IsComboSelect(ComboBox.Måned) ||
				       pVal.IsComboSelect(ComboBox.PaymentTerms) ||
				       pVal.IsComboSelect(ComboBox.SalesEmployee) ||
				       pVal.IsComboSelect(ComboBox.Project) ||
				       pVal.IsComboSelect(ComboBox.ShippingType) ||
				       pVal.IsComboSelect(ComboBox.Indicator) ||
				       pVal.IsComboSelect(ComboBox.Series))
			       && pVal.ItemChanged;
		}

		/// <summary>
		/// Check whether the link button to the AР Invoice Template form has been pressed.
		/// </summary>
		/// <param name="pVal">ItemEvent</param>
		/// <returns>True if link button to the AР Invoice Template form has been pressed; otherwise, false.</returns>
		static bool InvoiceTemplateLinkButtonPressed(B1ItemEvent pVal)
		{
			// Row -1 is excluded because it is the column title rather than a template line.
			return pVal.EventType == BoEventTypes.et_MATRIX_LINK_PRESSED
				&& pVal.ItemUID == Grid.Preview
				&& pVal.ColUID == DataTable.Preview.Columns.InvoiceTemplateDocEntry
				&& pVal.Row != -1;
		}

		/// <summary>
		/// <see cref="ModuleFormAdapter.EventMenu"/>
		/// </summary>
		public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
		{
			base.EventMenu(pVal, eventForm);

			switch (pVal.MenuUID)
			{
				// Opens the wizard only on the before-action pass of its own menu entry.
				case FormType:
					if (pVal.BeforeAction)
					{
						OpenForm();
					}
					break;
			}

		}

		/// <summary>
		/// Clear the invoice wizard preview grid.
		/// </summary>
		/// <param name="eventForm">The preview grid parent form</param>
		static void ClearPreviewGrid(B1Form eventForm)
		{
			// Removing the rows is all it takes to drop the preview; it is called on criteria
			// changes and also after a committed invoicing run, and the warning is shown in both
			// cases.
			eventForm.DataTables[DataTable.Preview.Uid].Rows.Clear();
			Notification.StatusbarWarning(Translation.PreviewClearedBecauseSelectionCriteriaHasChanged);
		}

		/// <summary>
		/// Invoice all the not yet invoices templates.
		/// </summary>
		/// <param name="pVal">ItemEvent</param>
		/// <param name="eventForm">The form which contains the preview grid</param>
		/// <param name="wizardParameters">The parameters that represent the selection criteria</param>
		static void DoInvoice(B1ItemEvent pVal, B1Form eventForm, WizardParameters wizardParameters)
		{
			// invoiceDay is the template day built from the chosen year, month and day; it selects
			// the due templates, while invoiceDate is the posting date, which can be the
			// alternative date instead.
			var invoiceDay = DateController.ComputeInvoiceTemplateDateWithSpecialFebruaryCase(wizardParameters.InvoiceTemplateDay, wizardParameters.InvoiceTemplateMonth, wizardParameters.InvoiceTemplateYear);
			var invoiceDate = DateController.GetInvoiceDate(wizardParameters.UseAlternativeInvoiceDate, invoiceDay, wizardParameters.AlternativeInvoiceDate);

			// Only a posting date after today needs both the company setting and the user's
			// confirmation; declining simply returns, leaving BubbleEvent untouched and nothing
			// created.
			if (invoiceDate > DateTime.Today)
			{
				if (!InvoiceController.AllowFuturePostingDate())
				{
					throw new FuturePostingNotAllowedException();
				}

				if (!PromptUserFuturePostingOk())
				{
					return;
				}
			}

			NotifyUserPleaseWait();

			// The update question is asked only when the controller reports lines that can be
			// refreshed. Yes updates the matching template lines before the due list is read, No
			// goes on with the stored lines, and Cancel or closing the box cancels the event and
			// stops.
			if (InvoiceTemplateController.HasUpdateableRecurringInvoiceLines(invoiceDay, wizardParameters))
			{
				switch (PromptUserIfLinesShouldBeUpdated())
				{
					case YesNoAbortEnum.No:
						break;
					case YesNoAbortEnum.Yes:
						var selectionTemplatesSql = DueInvoiceController.DueInvoiceTemplatesSql(invoiceDay, wizardParameters, false);
						InvoiceTemplateController.UpdateTableLinesWithLatestInformation(invoiceDay, selectionTemplatesSql);
						break;
					default:
						pVal.BubbleEvent = false;
						return;
				}
			}

			// The due list is read only after any update above, so the created invoices use the
			// refreshed lines.
			var dueInvoiceTemplates = DueInvoiceController.GetDueInvoiceTemplates(invoiceDay, wizardParameters);

			//Remove all that are not ticked off in the preview
			RemoveNotSelectedTemplatesFrom(dueInvoiceTemplates, wizardParameters.PreviewLines);

			// Sorting by customer sets the creation order, so the first and last doc entries
			// collected below mark the two ends of the run used for document printing.
			dueInvoiceTemplates.Sort(new CompareInvoiceTemplatesByCardCode());

			// Also reached when the grid has rows but none is ticked, since
			// RemoveNotSelectedTemplatesFrom then removes every template.
			if (dueInvoiceTemplates.Count == 0)
			{
				NotifyUserNoDueRecurringInvoices();
			}
			else
			{
				// Runs before the confirmation prompt and before the transaction starts, so any
				// exception it raises leaves nothing to roll back.
				ExchangeRateController.CheckForMissingExchangeRates(invoiceDate, wizardParameters.InvoiceTemplateMonth, wizardParameters.InvoiceTemplateDay);

				if (PromptUserContinueWithInvoicingRevertNotPossible(dueInvoiceTemplates.Count))
				{
					// Everything from here to the end of the loop runs only after the user
					// confirms the invoice count shown in the prompt.
					Notification.StatusbarClear();
					// The maximum is the number of templates and the value grows by one per
					// template; for 3 templates the second pass shows "(2/3)".
					var progressBar = new B1Progressbar(Translation.CreatingInvoices, dueInvoiceTemplates.Count, false){Value = 0};

					// One transaction covers every invoice in the run; it ends either with a
					// commit when there were no errors or with a rollback.
					Transactions.Start();

					try
					{
						// The company localization is read once and handed to each CreateInvoice
						// call.
						var localization = SBO.UI.Connection.SboApplication.Company.Localization;
						var errors = new List<Error>();
						var newInvoicesDocEntries = new List<string>();

						var dueTemplatesCount = dueInvoiceTemplates.Count;
						var dueTemplatesCounter = 0;
						foreach (var recurringInvoiceLine in dueInvoiceTemplates)
						{
							progressBar.Text = string.Format("{0} ({1}/{2})", Translation.CreatingInvoices, dueTemplatesCounter + 1, dueTemplatesCount);
							progressBar.Value += 1;
							// A non-zero return means the add failed; the loop keeps going so that
							// every failing template is collected, not just the first.
							var addResult = InvoiceController.CreateInvoice(recurringInvoiceLine, invoiceDate, invoiceDay, wizardParameters.SaveAsDraft, localization);

							if (addResult != 0)
							{
								Transactions.Start();
								// The error text comes from GetLastError straight after the failed
								// add, together with the template's customer and doc entry, for
								// display in the error form.
								var error = new Error(recurringInvoiceLine.CardCode, GetLastError.ErrorDescription, recurringInvoiceLine.DocEntry, recurringInvoiceLine.CardName);
								errors.Add(error);
							}
							else
							{
								// Clearing pending timer messages is only attempted on client
								// versions that support RemoveWindowsMessage.
								if (SBO.Enviroment.SboVersion.IsApplicationRemoveWindowsMessageSupported())
								{
									SBO.UI.Connection.SboApplication.RemoveWindowsMessage(BoWindowsMessageType.bo_WM_TIMER, false);
								}
								// GetNewObjectKey returns the key of the object just added. It
								// must be read straight after a successful add, before any other
								// object is added.
								string key;
								key = SBO.DI.Connection.SboCompany.GetNewObjectKey();
								newInvoicesDocEntries.Add(key);

								// The history entry links the template and the chosen template day
								// to the new document key and notes whether it was saved as a
								// draft.
								HistoryController.AddEntry(invoiceDay, recurringInvoiceLine, key, wizardParameters.SaveAsDraft);
							}

							dueTemplatesCounter++;
						}

						// A single failure rolls back the whole run, so either all selected
						// templates are invoiced or none are; the preview is kept so the user can
						// correct the errors and try again.
						if (errors.Count > 0)
						{
							Transactions.EndAndRollback();
							progressBar.Stop();

							// The error form is opened only if it is not already open.
							if(!B1Form.IsFormOpen("BOY_FAK_FEJL", true))
                            {
							    ErrorForm.OpenForm(errors);
                            }
						}
						else
						{
							Transactions.EndAndCommit();
							progressBar.Stop();

							// Printing is offered only for real invoices, not drafts. The list of
							// new doc entries cannot be empty here, because the count is above
							// zero and every template added a key; doc entries are converted to
							// document numbers because the printing call takes a number range.
							if (wizardParameters.OpenDocumentPrintingAfterInvoicing && !wizardParameters.SaveAsDraft)
							{
								Notification.StatusbarSuccess(Translation.InvoicingWizardCompleteOpeningDocumentPrinting, (BoMessageTime)5);

								var from = SBO.DI.B1BusinessObjects.Documents.GetDocNumberFromDocEntry(BoObjectTypes.oInvoices, newInvoicesDocEntries.First());
								var to = SBO.DI.B1BusinessObjects.Documents.GetDocNumberFromDocEntry(BoObjectTypes.oInvoices, newInvoicesDocEntries.Last());

								// The date range is the single posting date, so only invoices
								// posted on that date fall inside the print selection.
								DocumentPrinting.OpenSalesAndPurchasingEx(DocumentTypeSalesAndPurchasing.SalesInvoice,
									-2,
									true,
									true,
									invoiceDate,
									invoiceDate,
									from.ToString(),
									to.ToString(),
									"1");
							}
							else
							{
								Notification.MessageBox(wizardParameters.SaveAsDraft
													? Translation.InvoicingWizardCompleteSavedAsDraft
													: Translation.InvoicingWizardComplete);
							}

							// The grid is emptied only after a commit, so the same preview cannot
							// be invoiced twice.
							ClearPreviewGrid(eventForm);
						}
					}
					catch
					{
						// Any exception inside the run, including one from a controller, ends the
						// transaction with a rollback before it is rethrown unchanged to
						// EventItem.
						Transactions.EndAndRollback();
						throw;
					}
				}
			}
		}

		/// <summary>
		/// Display prompt for whether the user wants to continue with the invoicing with the chosen future invoice day.
		/// </summary>
		/// <returns>True, if the user has chosen to continue; otherwise, false.</returns>
		static bool PromptUserFuturePostingOk()
		{
			return Notification.Prompt(Translation.TheChosenInvoiceDayIsLaterThanCurrentDateAreYouSureYouWantToPostInTheFuture);
		}

		/// <summary>
		/// Notify the user to wait a moment.
		/// </summary>
		static void NotifyUserPleaseWait()
		{
			Notification.StatusbarWarning(Translation.RetrievingInvoiceInformationPleaseWait);
		}

		/// <summary>
		/// Nnotify the user that no active invoice templates was found on the chosen invoice day.
		/// </summary>
		static void NotifyUserNoDueRecurringInvoices()
		{
			Notification.StatusbarWarning(Translation.NoActiveInvoiceTemplatesWasFoundOnTheChoosenInvoiceDay);
		}

		/// <summary>
		/// Prompt the user whether the recurring invoice lines should be updated with the latest information.
		/// </summary>
		static YesNoAbortEnum PromptUserIfLinesShouldBeUpdated()
		{
			// The message box returns the number of the pressed button, starting at 1 in the order
			// given: 1 is Yes and 2 is No.
			var result = SBO.UI.Connection.SboApplication.MessageBox(Translation.UpdateRecurringInvoiceLines, 0, SboTranslation.Yes, SboTranslation.No, SboTranslation.Cancel);

			YesNoAbortEnum yesNoAbortEnum;
			switch (result)
			{
				case 1:
					yesNoAbortEnum = YesNoAbortEnum.Yes;
					break;
				case 2:
					yesNoAbortEnum = YesNoAbortEnum.No;
					break;
				// Any other result, including Cancel, counts as Abort, which DoInvoice treats as
				// cancelling the whole run.
				default:
					yesNoAbortEnum = YesNoAbortEnum.Abort;
					break;
			}

			return yesNoAbortEnum;
		}

		/// <summary>
		/// Remove all the invoice templates that are not ticked off in the invoice wizard preview grid.
		/// </summary>
		/// <param name="dueTemplates">The list from which the templates will be removed</param>
		/// <param name="invoiceWizardPreviewLines">A list of which invoice templates are ready to be invoiced</param>
		static void RemoveNotSelectedTemplatesFrom(IList<InvoiceTemplate> dueTemplates, ICollection<InvoiceWizardPreviewLine> invoiceWizardPreviewLines)
		{
			// An empty grid removes nothing, so invoicing without a preview keeps every due
			// template; a grid with rows but no ticks removes them all.
			if (invoiceWizardPreviewLines.Count == 0)
			{
				return;
			}

			// Only ticked rows become keys; the value is unused, so the dictionary serves as a
			// lookup set. ToDictionary throws ArgumentException if two ticked rows share a doc
			// entry.
			var ticked = invoiceWizardPreviewLines.Where(invoiceWizardPreviewLine => invoiceWizardPreviewLine.InvoiceThis).ToDictionary(invoiceWizardPreviewLine => invoiceWizardPreviewLine.InvoiceTemplateDocEntry, invoiceWizardPreviewLine => (object)null);

			// The loop walks backwards so RemoveAt does not shift the entries still to be visited.
			// Example: templates A, B, C with A and C ticked: index 2 (C) stays, index 1 (B) is
			// removed, index 0 (A) stays.
			for (var recurringInvoiceLineIndex = dueTemplates.Count - 1; recurringInvoiceLineIndex >= 0; recurringInvoiceLineIndex--)
			{
				if (!ticked.ContainsKey(dueTemplates[recurringInvoiceLineIndex].DocEntry))
				{
					dueTemplates.RemoveAt(recurringInvoiceLineIndex);
				}
			}
		}

		/// <summary>
		/// Populate the invoice wizard preview grid based on the selection criteria specified.
		/// </summary>
		/// <param name="eventForm">The form which contains the preview grid</param>
		static void PopulatePreview(B1Form eventForm)
		{
			// The grid is rebuilt from scratch on every press; clearing happens inside the try so
			// a failed date check still leaves an empty grid.
			var previewDataTable = eventForm.DataTables[DataTable.Preview.Uid];
			eventForm.Freeze();

			List<InvoiceWizardPreviewLine> invoiceWizardPreviewLines;
			try
			{
				previewDataTable.Rows.Clear();

				var wizardParameters = GetWizardParameters(eventForm);

				// Same date check as the invoice button, so the preview and the invoicing refuse
				// the same dates.
				if (DateController.IsDateOutOutOfBounds(wizardParameters.InvoiceTemplateDay, wizardParameters.InvoiceTemplateMonth, wizardParameters.InvoiceTemplateYear))
				{
					throw new InvalidInvoiceTemplateDayException();
				}

				var date = DateController.ComputeInvoiceTemplateDateWithSpecialFebruaryCase(wizardParameters.InvoiceTemplateDay, wizardParameters.InvoiceTemplateMonth, wizardParameters.InvoiceTemplateYear);
				// The preview lines come with their tick state already set, which is copied into
				// the grid unchanged.
				invoiceWizardPreviewLines = PreviewLinesController.GetPreviewLinesFromDatabase(date, wizardParameters);

				// All rows are added in one call before any value is set, so rowIndex below always
				// addresses an existing row.
				previewDataTable.Rows.Add(invoiceWizardPreviewLines.Count);

				for (var rowIndex = 0; rowIndex < invoiceWizardPreviewLines.Count; rowIndex++)
				{
					var invoiceWizardPreviewLine = invoiceWizardPreviewLines[rowIndex];

					previewDataTable.SetValue(DataTable.Preview.Columns.InvoiceThis, rowIndex, invoiceWizardPreviewLine.InvoiceThis ? "Y" : "N");
					previewDataTable.SetValue(DataTable.Preview.Columns.InvoiceTemplateDocEntry, rowIndex, invoiceWizardPreviewLine.InvoiceTemplateDocEntry);
					previewDataTable.SetValue(DataTable.Preview.Columns.CardCode, rowIndex, invoiceWizardPreviewLine.CardCode);
					previewDataTable.SetValue(DataTable.Preview.Columns.CardName, rowIndex, invoiceWizardPreviewLine.CardName);
					previewDataTable.SetValue(DataTable.Preview.Columns.InvoiceTemplateDocTotal, rowIndex, invoiceWizardPreviewLine.InvoiceTemplateDocTotal);

					// The counter in the status bar runs from (1/n) to (n/n) while the form is
					// frozen.
					Notification.StatusbarWarning(string.Format(Translation.GeneratingPreviewPleaseWait,
																	string.Format("({0}/{1})", rowIndex + 1, invoiceWizardPreviewLines.Count)));
				}

				Notification.StatusbarClear();
				eventForm.Grids[Grid.Preview].AutoResizeColumns();
			}
			finally
			{
				// Unfreezing in finally keeps the form usable when the date check or the database
				// read throws.
				eventForm.UnFreeze();
			}

			// The empty-result warning comes after the status bar was cleared, so it is the
			// message left visible.
			if (invoiceWizardPreviewLines.Count == 0)
			{
				Notification.StatusbarWarning(Translation.NoActiveInvoiceTemplatesWasFoundOnTheChoosenInvoiceDay);
			}
		}

		/// <summary>
		/// Display the confirmation prompt for whether the user wants to continue with the invoicing.
		/// </summary>
		/// <param name="invoiceCreationCount">The number of invoices that will be created</param>
		/// <returns>True, if the user has decided to invoice; otherwise, false.</returns>
		static bool PromptUserContinueWithInvoicingRevertNotPossible(int invoiceCreationCount)
		{
			return Notification.Prompt(string.Format(Translation.ThisWillMakeArInvoicesProceed, invoiceCreationCount));
		}

		/// <summary>
		/// Open the invoicing wizard form.
		/// </summary>
		static void OpenForm()
		{
			// DesignForm returns either the saved XML layout or one built from code; the defaults
			// below are applied on every opening in both cases.
			var invoiceWizardForm = DesignForm();

			// Unfrozen only near the end; there is no finally block here, so an exception in
			// between leaves the form frozen.
			invoiceWizardForm.Freeze();

			//Firmakode
			invoiceWizardForm.AddEnviromentInformationToTitle();

			//Year
			invoiceWizardForm.ComboBoxes[ComboBox.År].SelectByValue(DateTime.Today.Year.ToString(CultureInfo.InvariantCulture));

			//Default month and invoice day
			var monthAsString = DateTime.Today.Month.ToString(CultureInfo.InvariantCulture);
			// The month becomes two characters, matching the two-character Month user data source:
			// March gives "3", padded to "03"; November stays "11". The day is written unpadded
			// because its data source is a number.
			if (monthAsString.Length == 1)
			{
				monthAsString = "0" + monthAsString;
			}
			invoiceWizardForm.ComboBoxes[ComboBox.Måned].SelectByValue(monthAsString);
			invoiceWizardForm.UserDatasources[Userdatasource.Faktureringsdag].ValueAsString = DateTime.Today.Day.ToString(CultureInfo.InvariantCulture);
            
			//Open Document Print
			var configuration = ConfigurationController.GetConfiguration();
			// Start values come from the stored configuration; the draft setting also fixes the
			// print checkbox's enabled state, as in EventItem.
			invoiceWizardForm.UserDatasources[Userdatasource.OpenDocumentPrint].ValueAsString = configuration.OpenDocumentPrint ? "Y" : "N";

            //Seperate control of drafts and document printing
			if (configuration.SaveAsDraft)
			{
				invoiceWizardForm.UserDatasources[Userdatasource.Draft].ValueAsString = "Y";
				((B1Item)invoiceWizardForm.CheckBoxes[Checkbox.OpenDocumentPrint]).Enabled = false;
			}
			else
			{
				invoiceWizardForm.UserDatasources[Userdatasource.Draft].ValueAsString = "N";
				((B1Item)invoiceWizardForm.CheckBoxes[Checkbox.OpenDocumentPrint]).Enabled = true;
			}

			//Alternative date for invoicing
			if (configuration.AlternativeInvoiceDate)
			{
				((B1Item)invoiceWizardForm.CheckBoxes[Checkbox.AlternativeInvoiceDate]).Visible = true;
				((B1Item)invoiceWizardForm.CheckBoxes[Checkbox.AlternativeInvoiceDate]).Click();
			}
			else
			{
				((B1Item)invoiceWizardForm.CheckBoxes[Checkbox.AlternativeInvoiceDate]).Visible = false;
				// Without the configuration option the box stays hidden and its data source is set
				// to "N", so GetWizardParameters sees the option as off. With the option on, the
				// box is shown and clicked so it starts ticked.
				invoiceWizardForm.UserDatasources[Userdatasource.AlternativeInvoiceDate].ValueAsString = "N";
			}

			//Payment terms
			var paymentTermsComboBox = invoiceWizardForm.ComboBoxes[ComboBox.PaymentTerms];
			// Each filter combo gets its company values with an "All" entry (key -999) added in
			// front, and -999 is pre-selected further down, so a new form filters on nothing.
			var paymentTerms = ValidValuesHelper.Common.PaymentTerms;
			const int all = -999;
			ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(all.ToString(), SboTranslation.All), ref paymentTerms);
			paymentTermsComboBox.SetValidValues(paymentTerms);

			//SalesEmployee
			var salesEmployeeComboBox = invoiceWizardForm.ComboBoxes[ComboBox.SalesEmployee];
			var salesEmployees = ValidValuesHelper.Common.SalesEmployees;
			ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(all.ToString(), SboTranslation.All), ref salesEmployees);
			salesEmployeeComboBox.SetValidValues(salesEmployees);

			//Shipping type
			var shippingTypeComboBox = invoiceWizardForm.ComboBoxes[ComboBox.ShippingType];
			var shippingTypes = ValidValuesHelper.Common.ShippingTypes;
			ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(all.ToString(), SboTranslation.All), ref shippingTypes);
			shippingTypeComboBox.SetValidValues(shippingTypes);

			//Project
			var projectComboBox = invoiceWizardForm.ComboBoxes[ComboBox.Project];
			var projects = ValidValuesHelper.Common.Projects;
			ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(all.ToString(), SboTranslation.All), ref projects);
			projectComboBox.SetValidValues(projects);

			//Indicator
			var indicatorComboBox = invoiceWizardForm.ComboBoxes[ComboBox.Indicator];
			var indicators = ValidValuesHelper.Common.Indicators;
			ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(all.ToString(), SboTranslation.All), ref indicators);
			indicatorComboBox.SetValidValues(indicators);

			//Series
			var seriesComboBox = invoiceWizardForm.ComboBoxes[ComboBox.Series];
			// Series values are built directly in a dictionary that starts with the "All" entry;
			// Dictionary.Add throws if two series share a number.
			var seriesValidValues = new Dictionary<string, string>() { { all.ToString(), SboTranslation.All } };

			foreach (var series in DocumentSeriesController.GetInvoiceSeriesCollection())
			{
				seriesValidValues.Add(series.Series.ToString(), series.Name);
			}
			seriesComboBox.SetValidValues(seriesValidValues);

			//Pre-selected combo box values
			invoiceWizardForm.UserDatasources[Userdatasource.PaymentTerms].ValueAsInteger = all;
			// The pre-selected values are written to the bound user data sources rather than to
			// the combos; Project and Series take the key as the string "-999".
			invoiceWizardForm.UserDatasources[Userdatasource.SalesEmployee].ValueAsInteger = all;
			invoiceWizardForm.UserDatasources[Userdatasource.Project].ValueAsString = all.ToString();
			invoiceWizardForm.UserDatasources[Userdatasource.Indicator].ValueAsInteger = all;
			invoiceWizardForm.UserDatasources[Userdatasource.Series].ValueAsString = all.ToString();
			invoiceWizardForm.UserDatasources[Userdatasource.ShippingType].ValueAsInteger = all;

			// Preview table
			var preview = invoiceWizardForm.Grids[Grid.Preview];
			// Only the tick-box column stays editable; the other columns are made read-only, so
			// the grid can change nothing but the tick state.
			preview.Columns[DataTable.Preview.Columns.InvoiceThis].Title = string.Empty;

			var invoiceTemplateDocEntrColumn = preview.Columns[DataTable.Preview.Columns.InvoiceTemplateDocEntry];
			invoiceTemplateDocEntrColumn.Title = Translation.InvoiceTemplate;
			invoiceTemplateDocEntrColumn.Editable = false;

			var cardCodeColumn = preview.EditTextColumns[DataTable.Preview.Columns.CardCode];
			cardCodeColumn.Title = Translation.CustomerNumber;
			cardCodeColumn.Editable = false;
			// The customer column and the template column (set in DesignForm) both get a linked
			// object type, which is what gives them the link arrows handled in EventItem.
			cardCodeColumn.LinkedObjectType = "2";

			var cardNameColumn = preview.Columns[DataTable.Preview.Columns.CardName];
			cardNameColumn.Title = SboTranslation.CustomerName;
			cardNameColumn.Editable = false;

			var invoiceTemplateDocTotalColumn = preview.Columns[DataTable.Preview.Columns.InvoiceTemplateDocTotal];
			invoiceTemplateDocTotalColumn.Title = Translation.Total;
			invoiceTemplateDocTotalColumn.Editable = false;
			invoiceTemplateDocTotalColumn.RightJustified = true;

			// Column sorting is switched on only when the client version check passes. Because
			// sorting reorders rows, the link handler maps grid rows back to data-table rows.
			if (SBO.Enviroment.SboVersion.IsGridAndMatrixSumColumnSupported())
			{
				invoiceTemplateDocEntrColumn.TitleObject.Sortable = true;
				cardCodeColumn.TitleObject.Sortable = true;
				cardNameColumn.TitleObject.Sortable = true;
				invoiceTemplateDocTotalColumn.TitleObject.Sortable = true;
			}

			preview.AutoResizeColumns();

			invoiceWizardForm.UnFreeze();

			// Update is called after unfreezing so the finished form is redrawn once with all
			// defaults.
			invoiceWizardForm.Update();
		}

		/// <summary>
		/// Design the invoice wizard form and make it ready for being opened.
		/// </summary>
		/// <returns>The designed B1Form which has been made ready for being opened.</returns>
		static B1Form DesignForm()
		{
			try
			{
				// A non-null result is returned as is; only when it is null is the form built in
				// code and then saved with SaveToXML.
				var form = B1Form.GetFromXml(FormType);
				if (form == null)
				{
					// Fixed border and a 640 by 460 size.
					form = new B1Form(Translation.InvoiceWizard, FormType, BoFormBorderStyle.fbs_Fixed, 640, 460, false);

					//UserDatasource
					form.UserDatasources.Add(Userdatasource.Faktureringsdag, BoDataType.dt_SHORT_NUMBER, 2);
					// One-character text sources hold the "Y"/"N" states of the checkboxes.
					form.UserDatasources.Add(Userdatasource.OpenDocumentPrint, BoDataType.dt_SHORT_TEXT, 1);
					form.UserDatasources.Add(Userdatasource.PaymentTerms, BoDataType.dt_SHORT_NUMBER);
					form.UserDatasources.Add(Userdatasource.IncludeAllreadyInvoiced, BoDataType.dt_SHORT_TEXT, 1);
					form.UserDatasources.Add(Userdatasource.AlternativeInvoiceDate, BoDataType.dt_SHORT_TEXT, 1);
					form.UserDatasources.Add(Userdatasource.AlternativeInvoiceDateToUse, BoDataType.dt_DATE, -1);
					form.UserDatasources.Add(Userdatasource.Draft, BoDataType.dt_SHORT_TEXT, 1);
					form.UserDatasources.Add(Userdatasource.Year, BoDataType.dt_SHORT_NUMBER);
					form.UserDatasources.Add(Userdatasource.Month, BoDataType.dt_SHORT_TEXT, 2);
					form.UserDatasources.Add(Userdatasource.Project, BoDataType.dt_SHORT_TEXT, 20);
					form.UserDatasources.Add(Userdatasource.ShippingType, BoDataType.dt_SHORT_NUMBER, 11);
					form.UserDatasources.Add(Userdatasource.Series, BoDataType.dt_SHORT_NUMBER, 11);
					form.UserDatasources.Add(Userdatasource.Indicator, BoDataType.dt_SHORT_TEXT, 8);
					form.UserDatasources.Add(Userdatasource.SalesEmployee, BoDataType.dt_SHORT_NUMBER, 11);

					//DataTable
					var previewDataTable = form.DataTables.Add(DataTable.Preview.Uid);
					// The data-table columns are the fields the preview writes and
					// GetWizardParameters reads back: tick state, template doc entry, customer
					// code and name, and template total.
					previewDataTable.Columns.Add(DataTable.Preview.Columns.InvoiceThis, BoFieldsType.ft_AlphaNumeric, 1);
					previewDataTable.Columns.Add(DataTable.Preview.Columns.InvoiceTemplateDocEntry, BoFieldsType.ft_AlphaNumeric, 50);
					previewDataTable.Columns.Add(DataTable.Preview.Columns.CardCode, BoFieldsType.ft_AlphaNumeric, 15);
					previewDataTable.Columns.Add(DataTable.Preview.Columns.CardName, BoFieldsType.ft_AlphaNumeric, 100);
					previewDataTable.Columns.Add(DataTable.Preview.Columns.InvoiceTemplateDocTotal, BoFieldsType.ft_Float, 11);

					//Grid
					var preview = form.Grids.Add(Grid.Preview, previewDataTable, 600, 200, BoMatrixSelect.ms_None);
					// The first column is shown as checkboxes, which is why it holds "Y"/"N".
					preview.Columns[DataTable.Preview.Columns.InvoiceThis].Type = BoGridColumnType.gct_CheckBox; //BOY_1
					preview.EditTextColumns[DataTable.Preview.Columns.InvoiceTemplateDocEntry].LinkedObjectType = "1";

					//Static texts
					var monthStaticText = form.StaticTexts.Add(StaticText.Måned, SboTranslation.Month);
					var invoiceDayStaticText = form.StaticTexts.Add(StaticText.Faktureringsdag, Translation.InvoiceDay);
					var invoiceDayTextRectangle = form.StaticTexts.Add(StaticText.DatoForFakturering, Translation.DateForInvoicing, 190);
					var yderligereKriterierTextRectangle = form.StaticTexts.Add(StaticText.YderligereKriterier, Translation.SelectionCriteria + " (" + Translation.HeaderLevel + ")", 250);
					var yearStaticText = form.StaticTexts.Add(StaticText.År, SboTranslation.Year);
					var paymenttermsStaticText = form.StaticTexts.Add(StaticText.PaymentTerms, SboTranslation.PaymentTerms, 70);
					var salesEmployeeStaticText = form.StaticTexts.Add(StaticText.SalesEmployee, SboTranslation.SalesEmployee, 70);
					var indicatorStaticText = form.StaticTexts.Add(StaticText.Indicator, Translation.Indicator, 70);
					var projectStaticText = form.StaticTexts.Add(StaticText.Project, SboTranslation.Project, 70);
					var shippingTypeStaticText = form.StaticTexts.Add(StaticText.ShippingType, SboTranslation.ShippingType, 70);
					var seriesStaticText = form.StaticTexts.Add(StaticText.Series, Translation.Series, 70);

					//Buttons
					var previewButton = form.Buttons.Add(Button.Preview, SboTranslation.Preview);
					// The invoice button is added as the form's OK button, alongside a Cancel
					// button.
					form.Buttons.AddOk(Button.Fakturer, SboTranslation.Ok);
					form.Buttons.AddCancel();

					//Input fields
					var yearComboBox = form.ComboBoxes.Add(ComboBox.År, Common.Years2000To2020, true, Userdatasource.Year);
					var monthComboBox = form.ComboBoxes.Add(ComboBox.Måned, Common.MonthsUk, true, Userdatasource.Month);
					// The day field is bound to "BOY_7d", the same UID as
					// Userdatasource.Faktureringsdag.
					var invoiceDayEditText = form.EditTexts.Add(EditText.Faktureringsdag, Translation.InvoiceDay, string.Empty, "BOY_7d");

					// The alternative date field starts hidden and is shown only when its checkbox
					// is ticked, as handled in EventItem.
					var alternativeInvoicingDate = form.EditTexts.Add(EditText.AlternativeInvoiceDateToUse, Translation.AlternativeInvoiceData, Userdatasource.AlternativeInvoiceDateToUse, 60);
					((B1Item)alternativeInvoicingDate).Visible = false;

					var openDocumentPrintCheckbox = form.CheckBoxes.Add(Checkbox.OpenDocumentPrint, Translation.OpenDocumentPrintingAfterInvoicing, Userdatasource.OpenDocumentPrint, 300);
					var includeAlreadyInvoiceCheckbox = form.CheckBoxes.Add(Checkbox.IncludeAllreadyInvoiced, Translation.IncludeAlreadyInvoicedTemplates, Userdatasource.IncludeAllreadyInvoiced, 300);
					var saveAsDraftCheckbox = form.CheckBoxes.Add(Checkbox.SaveAsDraft, SboTranslation.SaveAsDraft, Userdatasource.Draft, 300);

					// Hidden by default; OpenForm makes it visible only when the configuration
					// enables alternative invoice dates.
					var alternativeInvoiceDateChecked = form.CheckBoxes.Add(Checkbox.AlternativeInvoiceDate, Translation.AlternativeInvoiceData, Userdatasource.AlternativeInvoiceDate, 150);
					((B1Item)alternativeInvoiceDateChecked).Visible = false;

					var paymenttermsComboBox = form.ComboBoxes.Add(ComboBox.PaymentTerms, true, Userdatasource.PaymentTerms, 100);
					var salesEmployeeComboBox = form.ComboBoxes.Add(ComboBox.SalesEmployee, true, Userdatasource.SalesEmployee, 100);
					var seriesComboBox = form.ComboBoxes.Add(ComboBox.Series, true, Userdatasource.Series, 100);
					var indicatorComboBox = form.ComboBoxes.Add(ComboBox.Indicator, true, Userdatasource.Indicator, 100);
					var shippingTypeComboBox = form.ComboBoxes.Add(ComboBox.ShippingType, true, Userdatasource.ShippingType, 100);
					var projectComboBox = form.ComboBoxes.Add(ComboBox.Project, true, Userdatasource.Project, 100);

					//Rectangles
					var dateForInvoicingRectangle = form.Rectangles.Add(Rectangle.DatoForFakturering, 190, 60);
					var yderligereKriterierRectangle = form.Rectangles.Add(Rectangle.YderligereKriterier, 400, 60);

					//Date for invoicing
					invoiceDayTextRectangle.Move(5, 5);
					// Positions are relative to items placed earlier, so this sequence has to keep
					// its order: each item is placed after the item it is positioned against.
					dateForInvoicingRectangle.PlaceBelow(invoiceDayTextRectangle);

					yearStaticText.PlaceBelow(invoiceDayTextRectangle, 10);
					yearStaticText.Move(5, 0);
					yearComboBox.PlaceRightTo(yearStaticText);

					monthStaticText.PlaceBelow(yearStaticText);
					monthComboBox.PlaceRightTo(monthStaticText);

					invoiceDayStaticText.PlaceBelow(monthStaticText);
					invoiceDayEditText.PlaceRightTo(invoiceDayStaticText);

					//Selection criteria rectangle
					yderligereKriterierTextRectangle.PlaceRightTo(invoiceDayTextRectangle);
					yderligereKriterierRectangle.PlaceBelow(yderligereKriterierTextRectangle);

					// The payment-terms label is placed first; PlaceItems then lays out the twelve
					// label and combo items of the selection criteria relative to it.
					paymenttermsStaticText.PlaceBelow(yderligereKriterierTextRectangle, 10);
					paymenttermsStaticText.Move(5, 0);

					form.PlaceItems(4, true, new B1Item[] { paymenttermsStaticText, paymenttermsComboBox, projectStaticText, projectComboBox, salesEmployeeStaticText, salesEmployeeComboBox, shippingTypeStaticText, shippingTypeComboBox, seriesStaticText, seriesComboBox, indicatorStaticText, indicatorComboBox });

					paymenttermsComboBox.PlaceRightTo(paymenttermsStaticText);
					paymenttermsComboBox.LinkTo(monthStaticText);

					// The lower part of the form stacks up as include-already-invoiced box,
					// Preview button, grid, print box, draft box and alternative-date box, each
					// under the previous one.
					includeAlreadyInvoiceCheckbox.PlaceBelow(dateForInvoicingRectangle, 10);

					previewButton.PlaceBelow(includeAlreadyInvoiceCheckbox, 10);

					preview.PlaceBelow(previewButton, 10);
					openDocumentPrintCheckbox.PlaceBelow(preview, 5);

					saveAsDraftCheckbox.PlaceBelow(openDocumentPrintCheckbox);

					alternativeInvoiceDateChecked.PlaceBelow(saveAsDraftCheckbox);
					alternativeInvoicingDate.PlaceRightTo(alternativeInvoiceDateChecked);

					//Linked items
					monthStaticText.LinkTo(monthComboBox);
					// Labels are linked to their fields, and the alternative-date checkbox to its
					// date field.
					invoiceDayStaticText.LinkTo(invoiceDayEditText);
					yearStaticText.LinkTo(yearComboBox);
					paymenttermsStaticText.LinkTo(paymenttermsComboBox);
					alternativeInvoiceDateChecked.LinkTo(alternativeInvoicingDate);

					//Focus order
					form.SetTabOrder(new B1Item[] { yearComboBox, monthComboBox, invoiceDayEditText, paymenttermsComboBox, salesEmployeeComboBox, seriesComboBox, projectComboBox, shippingTypeComboBox, indicatorComboBox });

					//Locale
					form.AddSupportForHebrewLanguage();

					// Saving here means later openings get the form from GetFromXml and skip the
					// code above.
					form.SaveToXML();
				}

				return form;
			}
			catch (Exception exception)
			{
				// Callers get a plain Exception that carries only the original message, not the
				// original type or stack.
				throw new Exception(exception.Message);
			}
		}

		/// <summary>
		/// Get the wizard parameters based on the specified form
		/// The form must be the form which contains the invoice wizard preview grid
		/// </summary>
		/// <param name="eventForm">The form which contains the invoice wizard preview grid</param>
		/// <returns>The application parameters</returns>
		static WizardParameters GetWizardParameters(B1Form eventForm)
		{
			// Year and month are read as integers through their combo data sources, so the padded
			// month "03" becomes 3.
			var invoiceTemplateYear = eventForm.ComboBoxes[ComboBox.År].GetDataSourceValueAsInteger();
			var invoiceTemplateMonth = eventForm.ComboBoxes[ComboBox.Måned].GetDataSourceValueAsInteger();
			var invoiceTemplateDay = eventForm.EditTexts[EditText.Faktureringsdag].GetDataSourceValueAsInteger();
			var paymentTermsForFilter = eventForm.UserDatasources[Userdatasource.PaymentTerms].ValueAsInteger;
			var openDocumentPrint = eventForm.CheckBoxes[Checkbox.OpenDocumentPrint].Checked;
			// Include-already-invoiced is read as a Boolean from its data source, while the print,
			// draft and alternative-date boxes use their Checked state.
			var includeAllreadyInvoiced = eventForm.CheckBoxes[Checkbox.IncludeAllreadyInvoiced].GetDataSourceValueAsBoolean();
			var saveAsDraft = eventForm.CheckBoxes[Checkbox.SaveAsDraft].Checked;

			var alternativeInvoiceDateChecked = eventForm.CheckBoxes[Checkbox.AlternativeInvoiceDate].Checked;
			DateTime? alternativeInvoiceDate;
			// An empty date field comes back as DateTime.MinValue and is turned into null; the
			// invoice button refuses null while the alternative-date box is ticked.
			var alternativeInvoiceDateValueAsString = eventForm.EditTexts[EditText.AlternativeInvoiceDateToUse].GetDataSourceValueAsDateTime();
			if (alternativeInvoiceDateValueAsString == DateTime.MinValue)
			{
				alternativeInvoiceDate = null;
			}
			else
			{
				alternativeInvoiceDate = alternativeInvoiceDateValueAsString;
			}

			var salesEmployeeFilter = eventForm.UserDatasources[Userdatasource.SalesEmployee].ValueAsInteger;
			var seriesFilter = eventForm.UserDatasources[Userdatasource.Series].ValueAsInteger;
			var shippingTypeFilter = eventForm.UserDatasources[Userdatasource.ShippingType].ValueAsInteger;
			var indicatorFilter = eventForm.UserDatasources[Userdatasource.Indicator].ValueAsString;
			var projectFilter = eventForm.UserDatasources[Userdatasource.Project].ValueAsString;

			var previewLines = new List<InvoiceWizardPreviewLine>();
			var previewDataTable = eventForm.DataTables[DataTable.Preview.Uid];
			// Every grid row becomes a preview line, ticked or not; the tick is true only for the
			// exact value "Y".
			for (var rowIndex = 0; rowIndex < previewDataTable.Rows.Count; rowIndex++)
			{
				var invoiceThis = previewDataTable.GetValueAsString(DataTable.Preview.Columns.InvoiceThis, rowIndex);
				var doAddPreviewLine = invoiceThis == "Y";
				var invoiceTemplateDocEntry = previewDataTable.GetValueAsString(DataTable.Preview.Columns.InvoiceTemplateDocEntry, rowIndex);
				var cardCode = previewDataTable.GetValueAsString(DataTable.Preview.Columns.CardCode, rowIndex);
				var cardName = previewDataTable.GetValueAsString(DataTable.Preview.Columns.CardName, rowIndex);
				var invoiceTemplateDocTotal = previewDataTable.GetValueAsDouble(DataTable.Preview.Columns.InvoiceTemplateDocTotal, rowIndex);
				previewLines.Add(new InvoiceWizardPreviewLine(doAddPreviewLine, invoiceTemplateDocEntry, cardCode, cardName, invoiceTemplateDocTotal));
			}


			// The snapshot has no link back to the form; DoInvoice and the other helpers work only
			// from these values.
			var wizardParameters = new WizardParameters(paymentTermsForFilter, alternativeInvoiceDate, alternativeInvoiceDateChecked, saveAsDraft, includeAllreadyInvoiced, openDocumentPrint, invoiceTemplateDay, invoiceTemplateMonth, invoiceTemplateYear, previewLines, salesEmployeeFilter, projectFilter, shippingTypeFilter, indicatorFilter, seriesFilter);
			return wizardParameters;
		}

		/// <summary>
		/// UIDs of the form's buttons.
		/// </summary>
		struct Button
		{
			public const string Fakturer = "BOY_5";
			public const string Preview = "BOY_29";
		}

		/// <summary>
		/// UIDs of the checkbox items; each is bound to a user data source in Userdatasource.
		/// </summary>
		struct Checkbox
		{
			public const string OpenDocumentPrint = "BOY_10";
			public const string IncludeAllreadyInvoiced = "BOY_17";
			public const string AlternativeInvoiceDate = "BOY_19";
			public const string SaveAsDraft = "BOY_24";
		}

		/// <summary>
		/// UIDs of the combo boxes; the change handler clears the preview when any of them changes.
		/// </summary>
		struct ComboBox
		{
			public const string Måned = "BOY_6";
			public const string År = "BOY_9";
			public const string PaymentTerms = "BOY_14";
			public const string Project = "BOY_34";
			public const string ShippingType = "BOY_35";
			public const string Indicator = "BOY_36";
			public const string Series = "BOY_37";
			public const string SalesEmployee = "BOY_43";
		}

		/// <summary>
		/// UID of the preview data table and of its columns; the column UIDs are looked up both in
		/// the data table and in the grid's column collections.
		/// </summary>
		struct DataTable
		{
			public struct Preview
			{
				public const string Uid = "BOY_27";

				public struct Columns
				{
					public const string InvoiceThis = "BOY_1";
					public const string InvoiceTemplateDocEntry = "BOY_2";
					public const string CardCode = "BOY_3";
					public const string CardName = "BOY_4";
					public const string InvoiceTemplateDocTotal = "BOY_5";
				}
			}
		}

		/// <summary>
		/// UIDs of the edit-text items.
		/// </summary>
		struct EditText
		{
			public const string Faktureringsdag = "BOY_7";
			public const string AlternativeInvoiceDateToUse = "BOY_22";
		}

		/// <summary>
		/// UID of the preview grid, which is bound to the preview data table.
		/// </summary>
		struct Grid
		{
			public const string Preview = "BOY_28";
		}

		/// <summary>
		/// UIDs of the two frame rectangles: one around the date inputs and one around the
		/// selection criteria.
		/// </summary>
		struct Rectangle
		{
			public const string DatoForFakturering = "BOY_15";
			public const string YderligereKriterier = "BOY_16";
		}

		/// <summary>
		/// UIDs of the label items, each linked to or laid out next to its input in DesignForm.
		/// </summary>
		struct StaticText
		{
			public const string Måned = "BOY_1";
			public const string Faktureringsdag = "BOY_2";
			public const string År = "BOY_8";
			public const string DatoForFakturering = "BOY_11";
			public const string YderligereKriterier = "BOY_12";
			public const string PaymentTerms = "BOY_13";
			public const string Project = "BOY_38";
			public const string ShippingType = "BOY_39";
			public const string Indicator = "BOY_40";
			public const string Series = "BOY_41";
			public const string SalesEmployee = "BOY_44";
		}

		/// <summary>
		/// UIDs of the user data sources that hold the control values; GetWizardParameters reads
		/// several filters straight from here.
		/// </summary>
		struct Userdatasource
		{
			/// <summary>
			/// Also written as a literal when the day field is created in DesignForm.
			/// </summary>
			public const string Faktureringsdag = "BOY_7d";
			public const string OpenDocumentPrint = "BOY_10d";
			public const string PaymentTerms = "BOY_14d";
			public const string IncludeAllreadyInvoiced = "BOY_18";
			public const string AlternativeInvoiceDate = "BOY_20";
			public const string AlternativeInvoiceDateToUse = "BOY_21";
			public const string Draft = "BOY_23";
			public const string Year = "BOY_25";
			public const string Month = "BOY_26";
			public const string Project = "BOY_30";
			public const string ShippingType = "BOY_31";
			public const string Indicator = "BOY_32";
			public const string Series = "BOY_33";
			public const string SalesEmployee = "BOY_42";
		}
	}
}
