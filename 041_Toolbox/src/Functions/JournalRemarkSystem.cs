/*
 * Fills the journal memo of newly added sales and purchase documents from a configurable template.
 * After a successful form-data add on a document form, HandleFormDataEvent reads DocEntry from the
 * event's ObjectKey XML. GetDocument then loads the matching document through the DI API by form
 * type, and GetTypeName supplies a translated type label. ReplaceKeywords fills the template
 * before the document is updated. SetupEventFilter registers the add event for the listed form
 * types only while the option is enabled, and the handler checks the same option again.
 */
using SAPbobsCOM;
using SBO.QuariFen;
using SBO.DI;
using SBO.Logging;
using SBO.UI;
using SBO.UI.Events;
using Toolbox.Model;
using LrfTranslation = SBO.QuariFen.LRF.SboTranslation;

namespace Toolbox.Functions
{
	public class JournalRemarkSystem : IFunction, IFunctionFormDataEvent
	{
		#region IFunction members

		public void HandleFormDataEvent(B1FormDataEvent pVal, B1Form eventForm, AddonData addonData, Config config)
		{
			if (config.Documents.UseJournalRemarksSystem)
			{
				if (pVal.IsFormTypePurchaseDocument || pVal.IsFormTypeSalesDocument)
				{
					// Only the after-action add event is handled, so the document is read and
					// updated after it has been stored.
					if (!pVal.BeforeAction && pVal.EventType == SAPbouiCOM.BoEventTypes.et_FORM_DATA_ADD)
					{
						if (pVal.ObjectKey != string.Empty)
						{
							var objectKeyDoc = new System.Xml.XmlDataDocument();
							// Clearing the resolver keeps LoadXml from fetching any external
							// resource the key text might reference.
							objectKeyDoc.XmlResolver = null;
							objectKeyDoc.LoadXml(pVal.ObjectKey);
							var xnl = objectKeyDoc.GetElementsByTagName("DocEntry");
							if (xnl.Count > 0)
							{
								int docEntry;
								// An empty DocEntry is only logged, while a conversion failure
								// below is also shown in the status bar.
								if (xnl[0].InnerText == string.Empty)
								{
									var msg = "Error during retrival of DocEntry (Empty) for newly added document of type " + pVal.FormTypeEx + ". Please manually check the Journal Remark for this document";
									Log.WriteDefaultLogEntry(msg);
									return;
								}
								try
								{
									// Convert.ToInt32 throws on non-numeric text or on values
									// outside the Int32 range; both cases end the handler.
									docEntry = System.Convert.ToInt32(xnl[0].InnerText);
								}
								catch (System.Exception ex)
								{
									var msg = "Error during retrival of DocEntry (Conversion error) for newly added document of type " + pVal.FormTypeEx + ". Please manually check the Journal Remark for this document";
									Log.WriteDefaultLogEntry(msg + " (" + ex.Message + ")");
									Notification.StatusbarError(msg);
									return;
								}

								// Null for form types GetDocument has no case for, or when the key
								// is not found, so such documents are left as they are.
								var doc = GetDocument(pVal, docEntry);
								if (doc != null)
								{
									var cardCode = doc.CardCode;
									var cardName = doc.CardName;
									var numAtCard = doc.NumAtCard;
									var docNum = doc.DocNum.ToString();
									var docDate = doc.DocDate.ToShortDateString();
									var paymentReference = doc.PaymentReference;
									// Item code and description come from whichever line the Lines
									// collection currently points to after loading.
									var itemCode = doc.Lines.ItemCode;
									var itemDescription = doc.Lines.ItemDescription;
									var typeName = GetTypeName(doc);
									// Address is captured before the memo update so it can be
									// written back in the second update below.
									var address = doc.Address;
									var dueDate = doc.DocDueDate.ToShortDateString();
									var taxDate = doc.TaxDate.ToShortDateString();

									doc.JournalMemo = ReplaceKeywords(config.Documents.JournalRemarkTemplate, typeName, cardCode,
										cardName, numAtCard, docNum, docDate, paymentReference, itemCode, itemDescription,
										dueDate, taxDate);

									// Update returns a nonzero code on failure; the failure is
									// logged with the last DI error and is not shown to the user.
									if (doc.Update() != 0)
									{
										Log.WriteDefaultLogEntry("Journal Remark System was unable to update document (" +
										                         GetLastError.ErrorNumberAndDescription + ")");
									}
									else
									{
										// Only for this one installation id, the document is
										// loaded again and the captured address is written back in
										// a second update.
										if (SBO.UI.Connection.SboApplication.Company.InstallationId == "0020181508")
										{
											doc = GetDocument(pVal, docEntry);
											if (doc != null)
											{
												doc.Address = address;
												if (doc.Update() != 0)
												{
													Log.WriteDefaultLogEntry("Journal Remark System was unable to update document (" +
													                         GetLastError.ErrorNumberAndDescription + ")");
												}
											}
										}
									}

									// Releases the COM object held at this point, so the DI
									// document is freed without waiting for garbage collection.
									if (doc != null && System.Runtime.InteropServices.Marshal.IsComObject(doc))
									{
										System.Runtime.InteropServices.Marshal.ReleaseComObject(doc);
									}
								}
							}
						}
						else
						{
							Log.WriteDefaultLogEntry("FormEventHandlers ObjectKey was empty");
						}
					}
				}
			}
		}

		/// <summary>
		/// Maps the document's object code to a translated type label for the [Type] placeholder;
		/// an unlisted code yields an empty string, so that placeholder is removed.
		/// </summary>
		private static string GetTypeName(Documents doc)
		{
			var typeName = string.Empty;
			switch (doc.DocObjectCodeEx)
			{
				case "13":
					typeName = LrfTranslation.ArInvoices;
					break;
				case "14":
					typeName = LrfTranslation.CreditNote;
					break;
				case "15":
					typeName = LrfTranslation.Delivery;
					break;
				case "16":
					typeName = LrfTranslation.Return;
					break;
				case "17":
					typeName = LrfTranslation.SalesOrder;
					break;
				case "18":
					typeName = LrfTranslation.ApInvoice;
					break;
				case "19":
					typeName = LrfTranslation.ApCreditMemo;
					break;
				case "20":
					typeName = LrfTranslation.GoodsReceiptPo;
					break;
				case "21":
					typeName = LrfTranslation.GoodsReturns;
					break;
				case "22":
					typeName = LrfTranslation.PurchaseOrder;
					break;
				case "23":
					typeName = LrfTranslation.SalesQuotation;
					break;
				case "203":
					typeName = LrfTranslation.ArDownPayment;
					break;
				case "204":
					typeName = LrfTranslation.ApDownPayment;
					break;
			}
			return typeName;
		}

		/// <summary>
		/// Picks the DI document collection by UI form type, so several form types can share one
		/// collection, as the invoice cases do. Returns null when no case matches.
		/// </summary>
		private static Documents GetDocument(B1FormDataEvent pVal, int docEntry)
		{
			Documents doc = null;
			switch (pVal.FormTypeEx)
			{
				case "149": //Sales Quotation
					doc = SBO.DI.B1BusinessObjects.Documents.Sales.Quotations.GetByKey(docEntry);
					break;
				case "60091": //A/R Reserve Invoice
					doc = SBO.DI.B1BusinessObjects.Documents.Sales.Invoices.GetByKey(docEntry);
					break;
				case "140": //Delivery
					doc = SBO.DI.B1BusinessObjects.Documents.Sales.DeliveryNotes.GetByKey(docEntry);
					break;
				case "139": //Sales Orders
					doc = SBO.DI.B1BusinessObjects.Documents.Sales.Orders.GetByKey(docEntry);
					break;
				case "180": //Returns
					doc = SBO.DI.B1BusinessObjects.Documents.Sales.Returns.GetByKey(docEntry);
					break;
				case "179": //A/R Credit Note
					doc = SBO.DI.B1BusinessObjects.Documents.Sales.CreditNotes.GetByKey(docEntry);
					break;
				case "133": //A/R Invoice
					doc = SBO.DI.B1BusinessObjects.Documents.Sales.Invoices.GetByKey(docEntry);
					break;
				case "60090":
					doc = SBO.DI.B1BusinessObjects.Documents.Sales.Invoices.GetByKey(docEntry);
					break;
				case "60092": //A/P Reserve Invoice
					doc = SBO.DI.B1BusinessObjects.Documents.Purchase.Invoices.GetByKey(docEntry);
					break;
				case "141": //A/P Invoice
					doc = SBO.DI.B1BusinessObjects.Documents.Purchase.Invoices.GetByKey(docEntry);
					break;
				case "540000988": //Purchase Quotation
					// Purchase quotations are only loaded where the running version supports them;
					// otherwise doc stays null.
					if (SBO.Enviroment.SboVersion.IsPurchaseQuotationSupported())
					{
						var quotation = (Documents) SBO.DI.Connection.SboCompany.GetBusinessObject(BoObjectTypes.oPurchaseQuotations);
						// GetByKey reports a missing key as false, and null is returned instead of
						// an unloaded object.
						if (!quotation.GetByKey(docEntry))
						{
							doc = null;
							break;
						}
						doc = quotation;
					}
					break;
				case "142": //Purchase Order
					doc = SBO.DI.B1BusinessObjects.Documents.Purchase.Orders.GetByKey(docEntry);
					break;
				case "181": //A/P Credit Memo
					doc = SBO.DI.B1BusinessObjects.Documents.Purchase.CreditNotes.GetByKey(docEntry);
					break;
				case "182": //Goods Return
					doc = SBO.DI.B1BusinessObjects.Documents.Purchase.Returns.GetByKey(docEntry);
					break;
				case "143": //Goods Receipt PO
					doc = SBO.DI.B1BusinessObjects.Documents.Purchase.DeliveryNotes.GetByKey(docEntry);
					break;
				case "65300": //A/R Down Payment
				case "65308":
					doc = SBO.DI.B1BusinessObjects.Documents.Sales.DownPayment.GetByKey(docEntry);
					break;
				case "65301": //A/P Down Payment
				case "65309":
					doc = SBO.DI.B1BusinessObjects.Documents.Purchase.DownPayment.GetByKey(docEntry);
					break;
			}
			return doc;
		}

		/// <summary>
		/// Replaces each placeholder in turn, so text inserted by an earlier replacement that
		/// contains a later placeholder is replaced as well; for example, a card name containing
		/// [Ref] would receive the reference number.
		/// </summary>
		private static string ReplaceKeywords(string template, string typeName, string cardCode, string cardName, string numAtCard, string docNum, string docDate, string paymentReference, string itemCode, string itemDescription, string dueDate, string taxDate)
		{
			template = template.Replace("[CardCode]", cardCode);
			template = template.Replace("[CardName]", cardName);
			template = template.Replace("[Ref]", numAtCard);
			template = template.Replace("[DocNum]", docNum);
			template = template.Replace("[DocDate]", docDate);
			template = template.Replace("[DueDate]", dueDate);
			template = template.Replace("[TaxDate]", taxDate);
			template = template.Replace("[PayRef]", paymentReference);
			template = template.Replace("[Item]", itemCode);
			template = template.Replace("[Description]", itemDescription);
			template = template.Replace("[Type]", typeName);

			// The result is cut to its first 50 characters: a 62-character memo keeps characters 0
			// to 49 and loses the last 12.
			if (template.Length > 50)
			{
				template = template.Substring(0, 50);
			}
			return template;
		}

		public void SetupEventFilter(AddonEventFilter eventFilter, Config config)
		{
			if (config.Documents.UseJournalRemarksSystem)
			{
				eventFilter.Add(SAPbouiCOM.BoEventTypes.et_FORM_DATA_ADD,
					"65213", "65214", "720", "721", "149", "60091", "65300", "65308",
					"140", "139", "180", "179", "133", "60090", "60092", "65309",
					"65301", "141", "142", "540000988", "181", "182", "143");
			}
		}
		#endregion
	}
}
