/*
 * Offers to carry a changed payment term on the Business Partner Master Data form over to that
 * partner's documents. Selecting a new value in combo "75" sets the shared
 * Module.PaymentTermsChanged flag and records the card code with the term id. Pressing item "1" in
 * OK mode then checks three things: the recorded pair matches the form, the partner has documents,
 * and the user confirms. If all hold, each document entry is updated with the new term while
 * progress is reported.
 */
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using Toolbox.Control;
using Toolbox.Model;
using SBO.UI.FormItems;
using SAPbobsCOM;

namespace Toolbox.Functions
{
	public class PaymentTermsUpdate : IFunction, IFunctionItemEvent
	{
		// Partner and payment term that the pending change was made for.
		private static string _changedPaymentTerm;

		public void HandleItemEvent(B1ItemEvent pVal, B1Form eventForm, AddonData addonData, Config config)
		{
			switch (pVal.FormTypeEx)
			{
				case "134":
					if (config.BusinessPartner.UseUpdatePaymentTerm)
					{
						if (pVal.IsComboSelect("75") && pVal.ItemChanged)
						{
							Module.PaymentTermsChanged = true;
							// Stored as card code and term id joined by "|", for example
							// "C1000|3", so a later save for another partner or term does not
							// match.
							_changedPaymentTerm = eventForm.EditTexts["5"].GetDataSourceValueAsString() + "|" + eventForm.ComboBoxes["75"].GetDataSourceValueAsInteger();
						}
						if (pVal.IsItemPressed("1", SAPbouiCOM.BoFormMode.fm_OK_MODE) && Module.PaymentTermsChanged)
						{
							var cardCode = eventForm.EditTexts["5"].GetDataSourceValueAsString();
							var paymentTermsId = eventForm.ComboBoxes["75"].GetDataSourceValueAsInteger();

							var frm134DocEntries = DocumentController.GetDocEntriesForBusinessPartner(cardCode);
							if (_changedPaymentTerm == cardCode + "|" + paymentTermsId && frm134DocEntries.Count > 0 && Notification.Prompt(string.Format(LRF.Translation.PaymentTermHasChanged, frm134DocEntries.Count)))
							{
								var soUpdatePrg = 1;
								foreach (var docEntry in frm134DocEntries)
								{
									Notification.StatusbarWarning(string.Format(LRF.Translation.UpdatingSalesOrderPleaseWait, soUpdatePrg, frm134DocEntries.Count));
									DocumentController.UpdateSalesOrderWithNewPaymentTerm(docEntry, paymentTermsId);
									soUpdatePrg += 1;
								}
								Notification.StatusbarSuccess(LRF.Translation.UpdateOfSalesOrdersIsComplete);
							}

							// The flag is cleared after every save in OK mode, whether the update
							// ran, was declined or did not match.
							Module.PaymentTermsChanged = false;
						}
					}
					break;
			}
		}

		public void SetupEventFilter(AddonEventFilter eventFilter, Config config)
		{
			if (config.BusinessPartner.UseUpdatePaymentTerm)
			{
				eventFilter.Add(SAPbouiCOM.BoEventTypes.et_ITEM_PRESSED, "134");
				eventFilter.Add(SAPbouiCOM.BoEventTypes.et_COMBO_SELECT, "134");
			}
		}
	}
}
