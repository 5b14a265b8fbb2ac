/*
 * Turns the selected billing objects into SAP Business One sales documents inside one transaction.
 * Each document is a delivery note or an invoice, or a draft of either. CreateDocuments picks a
 * template document for each billing object, fills the header through SetHeaderData and the lines
 * through SetLineData, then calls Add. Each new key is written back to the billing object and
 * recorded in the result. After the loop the transaction is rolled back when the result reports
 * failure. Otherwise the registrations are updated from the same billing objects and the
 * transaction is committed. Unexpected exceptions also roll back, and they are reported in the
 * result and the log instead of being rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using B1TimeTask.LRF;
using B1TimeTask.Model;
using SAPbobsCOM;
using SBO;
using SBO.DataAccess;
using SBO.DI;
using SBO.Logging;
using SBO.Businesslogic;

namespace B1TimeTask.Control
{
    /// <summary>
    /// Stateless helper. Document creation state lives only in the billing objects passed in and in
    /// the returned result.
    /// </summary>
    public static class DocumentController
    {
        /// <summary>
        /// Create documents based on selection in the BillingObject-collection.
        /// </summary>
        /// <param name="targetDocumentDate">Target document date.</param>
        /// <param name="billingObjects">The billing objects.</param>
        /// <returns>A <see cref="BillingObjectCreationResult"/>.</returns>
        public static BillingObjectCreationResult CreateDocuments(DateTime targetDocumentDate, IEnumerable<BillingObject> billingObjects)
        {
            // Returned on every path, including after an exception, so callers read success or
            // failure from it rather than catching exceptions.
            var result = new BillingObjectCreationResult();

            // We use transactions because it is possible to update registrations as we NEED to do it.
            Transactions.Start();
            // From here on every step runs inside the transaction, so any exception reaches the
            // catch below and rolls back documents already added.
            try
            {
                // The sequence is read once so that the filtered loop and the later registration
                // update work on the same objects. That matters because the loop writes
                // TargetObjectType and TargetDocEntry into them.
                var billingObjectList = billingObjects as IList<BillingObject> ?? billingObjects.ToList();

                // For all <BillingObject -collection> WHERE <BillingObject>.Include
                foreach (BillingObject billingObject in billingObjectList.Where(x => x.Include))
                {
                    // Only lines marked Include count. A billing object with none of them produces
                    // no document and is given TargetDocEntry -1 in the else branch.
                    if (billingObject.Lines.Any(x => x.Action == BillingObjectLineAction.Include))
                    {
                        Documents doc;
                        // Only "15" and "13" are handled. Any other value throws, which ends the
                        // loop and rolls back every document added before it.
                        switch (billingObject.TargetObjectType)
                        {
                            case "15":
                                // For a draft, TargetObjectType is overwritten with "112" on the
                                // billing object itself. The recorded created-document type and
                                // the registration update therefore see the draft type.
                                // DocObjectCode tells the draft which document it stands for.
                                if (billingObject.CreateAsDraft)
                                {
                                    // Eg. BillingObject with [TargetObjectType:DeliveryNotesDocument] & [CreateAsDraft:true]
                                    billingObject.TargetObjectType = "112"; // Draft-DeliveryNote
                                    doc = B1BusinessObjects.Documents.Drafts.TemplateObject;
                                    doc.DocObjectCode = BoObjectTypes.oDeliveryNotes;
                                }
                                else
                                {
                                    // Eg. BillingObject with [TargetObjectType:DeliveryNotesDocument] & [CreateAsDraft:false]
                                    doc = B1BusinessObjects.Documents.Sales.DeliveryNotes.TemplateObject;
                                }

                                break;
                            case "13":
                                // Same draft handling as the delivery note case, with the draft
                                // marked as an invoice.
                                if (billingObject.CreateAsDraft)
                                {
                                    // Eg. BillingObject with [TargetObjectType:Invoice] & [CreateAsDraft:true]
                                    billingObject.TargetObjectType = "112"; // Draft
                                    doc = B1BusinessObjects.Documents.Drafts.TemplateObject;
                                    doc.DocObjectCode = BoObjectTypes.oInvoices;
                                }
                                else
                                {
                                    // Eg. BillingObject with [TargetObjectType:Invoice] & [CreateAsDraft:false]
                                    doc = B1BusinessObjects.Documents.Sales.Invoices.TemplateObject;
                                }

                                break;
                            default:
                                throw new Exception("Unknown DocumentTargetType");
                        }

                        // Header and lines are both written onto the template object returned
                        // above, so they must be set before Add is called on it.
                        SetHeaderData(targetDocumentDate, billingObject, doc);
                        SetLineData(billingObject, doc.Lines);

                        // Add returns 0 on success. Any other value means the document was
                        // rejected, and the reason is read from the last error just below.
                        if (doc.Add() != 0)
                        {
                            // We must close the current transaction and open a new transaction to continue with the next
                            // row if a transaction is not open it gives an error "SAP Business One is busy, try again"
                            Transactions.Start();
                            // The error is recorded against this billing object and the loop goes
                            // on, so problems with later billing objects are reported in the same
                            // run.
                            result.AddErrorMessageLine(billingObject, GetLastError.ErrorNumberAndDescription);
                        }
                        else
                        {
                            // The key of the document just added is stored on the billing object,
                            // where the registration update reads it.
                            billingObject.TargetDocEntry = GetNewObjectKey.KeyAsInteger;
                            result.AddCreatedDocumentDocEntry(billingObject.TargetDocEntry, billingObject.TargetObjectType);
                        }
                    }
                    else
                    {
                        // The case here is if LinesCount == 0 because if a document is created it won't reach this point
                        billingObject.TargetDocEntry = -1;
                    }
                }

                // All or nothing: one failed document discards every document added in this run,
                // and the registrations are left unchanged.
                if (result.Success == false)
                {
                    Transactions.EndAndRollback();
                }
                else
                {
                    // Runs before the commit, so registration targets and billed amounts are
                    // stored only together with the documents they point to.
                    BillingController.UpdateRegistrationsWithTargetAndBilledAmount(billingObjectList);
                    Transactions.EndAndCommit();
                }
            }
            catch (Exception exception)
            {
                Transactions.EndAndRollback();

                // Formatting the exception object writes its full ToString text, including type
                // and stack trace, into both the result and the log.
                var errorMsg = string.Format("{0}: {1}.", Translation.UnexpectedError, exception);
                result.AddErrorMessageLine(errorMsg);
                Log.WriteDefaultLogEntry(errorMsg, LogEntryType.Error);
            }

            return result;
        }

        /// <summary>
        /// Sets the header data of the document.
        /// </summary>
        /// <param name="targetDocumentDate">Posting date of the documents.</param>
        /// <param name="billingObject">The billing object.</param>
        /// <param name="doc">The target document.</param>
        private static void SetHeaderData(DateTime targetDocumentDate, BillingObject billingObject, Documents doc)
        {
            // Business partner and posting date are always set; currency is set only in the case
            // handled further down.
            doc.CardCode = billingObject.CardCode;

            doc.DocDate = targetDocumentDate;

            // The UDF column name comes from a fixed literal. The card code is passed as a
            // parameter limited to length 15.
            var sql = string.Format("SELECT Currency, U_{0} FROM OCRD WHERE CardCode = @CardCode", "BOY_38_BILCUR");
            DataLayerCommand command = new DataLayerCommand(sql);
            command.AddParameter("@CardCode", billingObject.CardCode, 15);

            var record = DataLayer.GetRecord(command);
            // Without a partner record the header keeps only CardCode and DocDate, and DocCurrency
            // is not touched.
            if (record == null)
            {
                // Error should never happend as the CardCode is checked against the chache before the billing is executed
                return;
            }

            try
            {
                var businessPartnerCurrency = record.GetValueAsString("Currency");
                // The billing currency UDF replaces the document currency only when the partner's
                // Currency is "##" and the UDF is not empty. In every other case DocCurrency is
                // left as it is.
                var businessBillingCurrency = record.GetValueAsString("U_BOY_38_BILCUR");

                // If the BusinessPartners currency = System currency and if BILLING CURRENCY is not empty
                if (businessPartnerCurrency == "##" && !string.IsNullOrEmpty(businessBillingCurrency))
                {
                    // Currency of the document is the same as the currency on the BusinessPartners UDF
                    doc.DocCurrency = businessBillingCurrency;
                }
            }
            finally
            {
                // Closing in finally releases the record even if reading a value throws.
                record.Close();
            }
        }

        /// <summary>
        /// Sets the line data of the document.
        /// </summary>
        /// <param name="billingObject">The billing object.</param>
        /// <param name="documentLines">The document lines.</param>
        private static void SetLineData(BillingObject billingObject, IDocument_Lines documentLines)
        {
            // The document's line collection starts positioned on one line, so Add is called only
            // from the second included line on. For example, three included lines lead to two Add
            // calls and three document lines.
            bool firstLine = true;
            foreach (var billingObjectLine in billingObject.Lines.Where(x => x.Action == BillingObjectLineAction.Include))
            {
                if (firstLine == false)
                {
                    documentLines.Add();
                }
                else
                {
                    firstLine = false;
                }

                documentLines.ItemCode = billingObjectLine.ItemCode;
                documentLines.Quantity = billingObjectLine.Quantity;

                // Optional values are assigned only when present, so an empty description, project
                // or cost centre does not overwrite what the line already holds.
                if (!string.IsNullOrEmpty(billingObjectLine.ItemDescription))
                {
                    documentLines.ItemDescription = billingObjectLine.ItemDescription;
                }

                if (!string.IsNullOrEmpty(billingObjectLine.Project))
                {
                    documentLines.ProjectCode = billingObjectLine.Project;
                }

                // The first cost centre is always written. Dimensions 2 to 5 are written only when
                // multi-dimension cost accounting is enabled and that dimension is active.
                if (!string.IsNullOrEmpty(billingObjectLine.ProfitCenter1))
                {
                    documentLines.CostingCode = billingObjectLine.ProfitCenter1;
                }

                if (CostAccountingHelper.IsMultiDimensionCostAccountingEnabled())
                {
                    if (CostAccountingHelper.Dimension2().Active)
                    {
                        if (!string.IsNullOrEmpty(billingObjectLine.ProfitCenter2))
                        {
                            documentLines.CostingCode2 = billingObjectLine.ProfitCenter2;
                        }
                    }

                    if (CostAccountingHelper.Dimension3().Active)
                    {
                        if (!string.IsNullOrEmpty(billingObjectLine.ProfitCenter3))
                        {
                            documentLines.CostingCode3 = billingObjectLine.ProfitCenter3;
                        }
                    }

                    if (CostAccountingHelper.Dimension4().Active)
                    {
                        if (!string.IsNullOrEmpty(billingObjectLine.ProfitCenter4))
                        {
                            documentLines.CostingCode4 = billingObjectLine.ProfitCenter4;
                        }
                    }

                    if (CostAccountingHelper.Dimension5().Active)
                    {
                        if (!string.IsNullOrEmpty(billingObjectLine.ProfitCenter5))
                        {
                            documentLines.CostingCode5 = billingObjectLine.ProfitCenter5;
                        }
                    }
                }

                // The task is looked up again for each line. Its billing type and connected object
                // decide the pricing and base-document rules below.
                var task = TaskController.GetTaskByDocEntry(billingObjectLine.TaskId);

                // For fixed-price tasks the line's total amount drives the price, but in two
                // different fields. With Quantity 2 and TotalAmount 100, a task connected to "17"
                // gets LineTotal 100. A task connected to "2" gets UnitPrice 100, which makes 200
                // for the line. Other connected types keep their normal pricing.
                if (task.BillingType == BillingType.FixedPrice)
                {
                    switch (task.ConnectedObject.ConnectedObjectType)
                    {
                        case "17": // SalesOrder
                            documentLines.LineTotal = billingObjectLine.TotalAmount;
                            documentLines.Currency = billingObjectLine.TotalAmountCurrency;
                            break;
                        case "2": // Business partner
                            documentLines.UnitPrice = billingObjectLine.TotalAmount;
                            documentLines.Currency = billingObjectLine.TotalAmountCurrency;
                            break;
                        default:
                            break;
                    }
                }

                if (task.ConnectedObject.ConnectedObjectType == "17")
                {
                    // Only if invoice connection to order line
                    if (billingObjectLine.BaseRef != null && billingObjectLine.BaseLine != null)
                    {
                        documentLines.BaseEntry = billingObjectLine.BaseRef.Value;
                        documentLines.BaseType = 17;
                        documentLines.BaseLine = billingObjectLine.BaseLine.Value;
                    }
                }

                // Every line carries the remark, the task id and the ids of the time registrations
                // it bills, stored as one comma-separated string.
                var fields = documentLines.UserFields.Fields;
                fields.SetValue("U_BOY_38_EXT_REM", billingObjectLine.Remark);
                fields.SetValue("U_BOY_38_TASK_ID", billingObjectLine.TaskId);
                fields.SetValue("U_BOY_38_TIME_REGS", RegistrationController.GetTimeRegistrationIdsAsCommaseparatedList(billingObjectLine.Registrations));
            }
        }
    }
}
