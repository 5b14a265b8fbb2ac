/*
 * Moves business documents between three forms: the in-memory Document model, SAP Business One DI
 * API document objects, and XML files. To create documents, CreateSboDocuments calls
 * CreateSboDocument for each one. That method gets a DI template object for the numeric object
 * type, copies header fields and then line fields onto it, and calls Add. To read a document,
 * GetDocument maps the object type code to its header and row table names and hands them to the
 * two data extractors. The XML methods use one XmlSerializer for Document per file, so one file
 * holds one document. The class keeps no state between calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using SAPbobsCOM;
using SBO.Businesslogic.DocumentsHandler.Model;
using SBO.DI;

namespace SBO.Businesslogic.DocumentsHandler.Control
{
    /// <summary>
    /// Holds only static methods and no fields, so each call depends only on its arguments and on
    /// the shared DI objects reached through SBO.DI.
    /// </summary>
    public class DocumentsController
    {
        /// <summary>
        /// Adds documents to SBO
        /// </summary>
        /// <param name="documents"></param>
        /// <returns>List of exceptions (type=string) that occured</returns>
        public static List<string> CreateSboDocuments(List<Document> documents)
        {
            // Gets one message for each document that failed; an empty list means every document
            // in the input was added without an exception.
            var returnValue = new List<string>();

            // Each document is tried on its own, so one failure does not stop the rest of the
            // batch. A null list throws before the loop starts, and documents added earlier in the
            // batch stay added.
            foreach (Document d in documents)
            {
                try
                {
                    // Any exception from mapping or from the DI Add call lands in the catch below,
                    // including FormatException from a non-numeric ObjectType.
                    CreateSboDocument(d);
                }
                catch (Exception e)
                {
                    // Formatting the exception itself writes its full text: type, message and
                    // stack trace. A failure raised by CreateSboDocument therefore reads like
                    // "Error adding document [5]: System.Exception: Could not add document [5]:
                    // ...", with the DocEntry repeated.
                    returnValue.Add(string.Format("Error adding document [{0}]: {1}", d.DocEntry, e));
                }
            }

            // Forces one garbage collection after the whole batch, not after each document; it
            // runs whether or not any document failed.
            GC.Collect();
            // The caller must check this list, because failures are reported here rather than
            // thrown.
            return returnValue;
        }

        /// <summary>
        /// Adds a document to SBO
        /// </summary>
        /// <param name="document"></param>
        public static void CreateSboDocument(Document document)
        {
            // The string code is turned into a number and cast to the enum. For example, "17"
            // becomes 17. The cast does not check that the number names a real BoObjectTypes
            // member. A null ObjectType converts to 0, and text that is not a number throws
            // FormatException.
            BoObjectTypes boOt = (BoObjectTypes)(Convert.ToInt32(document.ObjectType));
            // This object is filled in place by the two helpers below and is then added; nothing
            // is written to the database before the Add call.
            SAPbobsCOM.Documents doc = SBO.DI.B1BusinessObjects.Documents.GetTemplateObject(boOt);

            // Header fields are copied before the lines, and both helpers write into the same DI
            // object.
            AddHeaderDataToDocument(document, doc);
            AddLineDataToDocument(document, doc);

            // The DI Add call returns 0 on success and a non-zero error code on failure; only the
            // non-zero case is handled here.
            if (doc.Add() != 0)
            {
                // The error text comes from GetLastError right after the failed Add, so no other
                // DI call may run between them. The DocEntry in the message is the one from the
                // model, not a key given by the database.
                throw new Exception(string.Format(
                    "Could not add document [{0}]: {1}", document.DocEntry, GetLastError.ErrorNumberAndDescription));
            }
        }

        /// <summary>
        /// Gets a document from SBO by it's id
        /// </summary>
        /// <param name="objectType"></param>
        /// <param name="docEntry"></param>
        /// <returns></returns>
        public static Document GetDocument(BoObjectTypes objectType, int docEntry)
        {
            // Turns the enum into its underlying number as text. For example,
            // BoObjectTypes.oInvoices (13) becomes "13", which matches the string cases in
            // GetRelatedTableNamesFromObjectType.
            string type = Convert.ToInt32(objectType).ToString();
            return GetDocument(type, docEntry);
        }

        /// <summary>
        /// Gets a document from SBO by it's id
        /// </summary>
        /// <param name="objectType"></param>
        /// <param name="docEntry"></param>
        /// <returns></returns>
        public static Document GetDocument(string objectType, int docEntry)
        {
            // An unknown code throws ArgumentOutOfRangeException here, before any table is read.
            var names = GetRelatedTableNamesFromObjectType(objectType);

            // Only the Header and Rows names are used here; the other table names in the result
            // are not read by this method.
            var returnValue = DocumentHeaderDataExtractor.GetDocumentHeaderData(names.Header, docEntry);
            // The line list from the extractor replaces whatever Lines the header extractor set,
            // and both reads use the same docEntry.
            returnValue.Lines = DocumentLineDataExtractor.GetDocumentLineData(names.Rows, docEntry);

            return returnValue;
        }

        /// <summary>
        /// Adds header data to the document
        /// </summary>
        /// <param name="document"></param>
        /// <param name="doc"></param>
        private static void AddHeaderDataToDocument(Document document, IDocuments doc)
        {
            #region Header properties

            // Every property below follows the same rule: a null or empty string, or a null
            // nullable value, leaves the DI default untouched. So this mapping can set a field but
            // cannot clear it to empty.
            if (!string.IsNullOrEmpty(document.Address))
                doc.Address = document.Address;

            if (!string.IsNullOrEmpty(document.Address2))
                doc.Address2 = document.Address2;

            if (!string.IsNullOrEmpty(document.AgentCode))
                doc.AgentCode = document.AgentCode;

            // Yes/no flags are compared with "Y" exactly. Any other non-empty text, such as "N",
            // "y" or "yes", becomes tNO.
            if (!string.IsNullOrEmpty(document.ApplyTaxOnFirstInstallment))
                doc.ApplyTaxOnFirstInstallment = (document.ApplyTaxOnFirstInstallment == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO);

            if (!string.IsNullOrEmpty(document.ArchiveNonremovableSalesQuotation))
                doc.ArchiveNonremovableSalesQuotation = (document.ArchiveNonremovableSalesQuotation == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO);

            if (!string.IsNullOrEmpty(document.BlockDunning))
                doc.BlockDunning = (document.BlockDunning == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO);

            if (!string.IsNullOrEmpty(document.Box1099))
                doc.Box1099 = document.Box1099;

            if (!string.IsNullOrEmpty(document.BpChannelCode))
                doc.BPChannelCode = document.BpChannelCode;

            // The null check comes before the cast because an explicit cast of a null nullable
            // value throws InvalidOperationException.
            if (document.BpChannelContact != null)
                doc.BPChannelContact = (int)document.BpChannelContact;

            if (document.BpLIdAssignedToInvoice != null)
                doc.BPL_IDAssignedToInvoice = (int)document.BpLIdAssignedToInvoice;

            // Dates count as unset when null and also when they equal DateTime.MinValue. A default
            // date in the model therefore never reaches the DI object.
            if (document.CancelDate != null && document.CancelDate != DateTime.MinValue)
            {
                doc.CancelDate = (DateTime)document.CancelDate;
            }

            if (!string.IsNullOrEmpty(document.CardCode))
                doc.CardCode = document.CardCode;

            if (!string.IsNullOrEmpty(document.CardName))
                doc.CardName = document.CardName;

            if (!string.IsNullOrEmpty(document.CentralBankIndicator))
                doc.CentralBankIndicator = document.CentralBankIndicator;

            if (document.ClosingDate != null && document.ClosingDate != DateTime.MinValue)
                doc.ClosingDate = (DateTime)document.ClosingDate;

            if (!string.IsNullOrEmpty(document.ClosingRemarks))
                doc.ClosingRemarks = document.ClosingRemarks;

            if (!string.IsNullOrEmpty(document.Comments))
                doc.Comments = document.Comments;

            if (!string.IsNullOrEmpty(document.Confirmed))
                doc.Confirmed = (document.Confirmed == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO);

            if (document.ContactPersonCode != null)
                doc.ContactPersonCode = (int)document.ContactPersonCode;

            if (!string.IsNullOrEmpty(document.ControlAccount))
                doc.ControlAccount = document.ControlAccount;

            if (!string.IsNullOrEmpty(document.DeferredTax))
                doc.DeferredTax = (document.DeferredTax == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO);

            // Numeric values are cast to double for the DI property, and a value of 0 is still
            // written because only null is skipped.
            if (document.DiscountPercent != null)
                doc.DiscountPercent = (double)document.DiscountPercent;

            if (!string.IsNullOrEmpty(document.DocCurrency))
                doc.DocCurrency = document.DocCurrency;

            if (document.DocDate != null && document.DocDate != DateTime.MinValue)
                doc.DocDate = (DateTime)document.DocDate;

            if (document.DocDueDate != null && document.DocDueDate != DateTime.MinValue)
                doc.DocDueDate = (DateTime)document.DocDueDate;

            // HandWritten decides numbering. When it is empty, neither DocNum nor Series is
            // written, even if document.Series has a value, and the DI defaults apply.
            if (!string.IsNullOrEmpty(document.HandWritten))
            {
                // Only exact "Y" turns on handwritten mode, and then DocNum is required: its value
                // is cast with no null check.
                if (document.HandWritten == "Y")
                {
                    doc.HandWritten = BoYesNoEnum.tYES;
                    doc.DocNum = (int)document.DocNum;
                    doc.Series = -1; // HANDWRITTEN mode, explicitly ignore Series
                }
                else
                {
                    // Any other non-empty value, including "N" or "y", selects normal numbering.
                    // Series is then written only when the model has one.
                    doc.HandWritten = BoYesNoEnum.tNO;
                    if (document.Series != null)
                        doc.Series = (int)document.Series;
                }
            }

            // The DocObjectCodeEx property gets the same code that chose the template type in
            // CreateSboDocument.
            if (!string.IsNullOrEmpty(document.ObjectType))
                doc.DocObjectCodeEx = document.ObjectType;

            if (document.DocRate != null)
                doc.DocRate = (double) document.DocRate;

            // DocTime is written on every call, with no null or MinValue check, unlike the other
            // fields. Its text form is passed to B1Time for conversion.
            doc.DocTime = new B1Time(document.DocTime.ToString()).GetAsDateTime();

            if (document.DocTotal != null)
                doc.DocTotal = (double) document.DocTotal;

            if (document.DocTotalFc != null)
                doc.DocTotalFc = (double) document.DocTotalFc;

            // The document type is always set to item type, whatever the model holds, so every
            // document created here is item-based.
            doc.DocType = BoDocumentTypes.dDocument_Items;

            // For the owner, and for GtsChecker and GtsPayee further down, 0 counts as unset as
            // well as null.
            if (document.DocumentsOwner != null && document.DocumentsOwner != 0)
                doc.DocumentsOwner = (int) document.DocumentsOwner;

            if (document.DownPaymentAmount != null)
                doc.DownPaymentAmount = (double) document.DownPaymentAmount;

            if (document.DownpaymentAmountFc != null)
                doc.DownPaymentAmountFC = (double) document.DownpaymentAmountFc;

            if (document.DownpaymentAmountSc != null)
                doc.DownPaymentAmountSC = (double) document.DownpaymentAmountSc;

            if (document.DownPaymentPercentage != null)
                doc.DownPaymentPercentage = (double) document.DownPaymentPercentage;

            // "0" becomes a down payment request; any other non-empty value becomes a down payment
            // invoice.
            if (!string.IsNullOrEmpty(document.DownPaymentType))
                doc.DownPaymentType = (document.DownPaymentType == "0" ? DownPaymentTypeEnum.dptRequest : DownPaymentTypeEnum.dptInvoice);

            if (document.ExemptionValidityDateFrom != null && document.ExemptionValidityDateFrom != DateTime.MinValue)
                doc.ExemptionValidityDateFrom = (DateTime) document.ExemptionValidityDateFrom;

            if (document.ExemptionValidityDateTo != null && document.ExemptionValidityDateTo != DateTime.MinValue)
                doc.ExemptionValidityDateTo = (DateTime) document.ExemptionValidityDateTo;

            if (!string.IsNullOrEmpty(document.ExternalCorrectedDocNum))
                doc.ExternalCorrectedDocNum = document.ExternalCorrectedDocNum;

            if (!string.IsNullOrEmpty(document.FederalTaxId))
                doc.FederalTaxID = document.FederalTaxId;

            // FolioNumber, Form1099 and the other nullable ints below are written even when their
            // value is 0, because only null is skipped.
            if (document.FolioNumber != null)
                doc.FolioNumber = (int) document.FolioNumber;

            if (!string.IsNullOrEmpty(document.FolioPrefixString))
                doc.FolioPrefixString = document.FolioPrefixString;

            if (document.Form1099 != null)
                doc.Form1099 = (int) document.Form1099;

            if (document.GtsChecker != null && document.GtsChecker != 0)
                doc.GTSChecker = (int) document.GtsChecker;

            if (document.GtsPayee != null && document.GtsPayee != 0)
                doc.GTSPayee = (int) document.GtsPayee;

            if (document.ImportFileNum != null)
                doc.ImportFileNum = (int) document.ImportFileNum;

            if (!string.IsNullOrEmpty(document.Indicator))
                doc.Indicator = document.Indicator;

            if (!string.IsNullOrEmpty(document.InsuranceOperation347))
                doc.InsuranceOperation347 = (document.InsuranceOperation347 == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO);

            if (!string.IsNullOrEmpty(document.IsPayToBank))
                doc.IsPayToBank = (document.IsPayToBank == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO);

            if (!string.IsNullOrEmpty(document.JournalMemo))
                doc.JournalMemo = document.JournalMemo;

            if (document.LanguageCode != null)
                doc.LanguageCode = (int) document.LanguageCode;

            if (!string.IsNullOrEmpty(document.ManualNumber))
                doc.ManualNumber = document.ManualNumber;

            if (!string.IsNullOrEmpty(document.MaximumCashDiscount))
                doc.MaximumCashDiscount = (document.MaximumCashDiscount == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO);

            if (!string.IsNullOrEmpty(document.NumAtCard))
                doc.NumAtCard = document.NumAtCard;

            if (document.NumberOfInstallments != null)
                doc.NumberOfInstallments = (int) document.NumberOfInstallments;

            if (!string.IsNullOrEmpty(document.OpeningRemarks))
                doc.OpeningRemarks = document.OpeningRemarks;

            if (!string.IsNullOrEmpty(document.PartialSupply))
                doc.PartialSupply = (document.PartialSupply == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO);

            if (!string.IsNullOrEmpty(document.PaymentBlock))
                doc.PaymentBlock = (document.PaymentBlock == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO);

            if (document.PaymentBlockEntry != null)
                doc.PaymentBlockEntry = (int) document.PaymentBlockEntry;

            if (document.PaymentGroupCode != null)
                doc.PaymentGroupCode = (int) document.PaymentGroupCode;

            if (!string.IsNullOrEmpty(document.PaymentMethod))
                doc.PaymentMethod = document.PaymentMethod;

            if (!string.IsNullOrEmpty(document.PaymentReference))
                doc.PaymentReference = document.PaymentReference;

            if (!string.IsNullOrEmpty(document.PayToBankAccountNo))
                doc.PayToBankAccountNo = document.PayToBankAccountNo;

            if (!string.IsNullOrEmpty(document.PayToBankBranch))
                doc.PayToBankBranch = document.PayToBankBranch;

            if (!string.IsNullOrEmpty(document.PayToBankCode))
                doc.PayToBankCode = document.PayToBankCode;

            if (!string.IsNullOrEmpty(document.PayToBankCountry))
                doc.PayToBankCountry = document.PayToBankCountry;

            if (!string.IsNullOrEmpty(document.PayToCode))
                doc.PayToCode = document.PayToCode;

            if (!string.IsNullOrEmpty(document.Pick))
                doc.Pick = (document.Pick == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO);

            if (!string.IsNullOrEmpty(document.PickRemark))
                doc.PickRemark = document.PickRemark;

            // "1" maps to printed, "2" to not printed with financial impact, and any other
            // non-empty text, such as "0" or "3", to not printed.
            if (!string.IsNullOrEmpty(document.Printed))
            {
                switch (document.Printed)
                {
                    case "1":
                        doc.Printed = PrintStatusEnum.psYes;
                        break;
                    case "2":
                        doc.Printed = PrintStatusEnum.psNo_FinancialImpact;
                        break;
                    default:
                        doc.Printed = PrintStatusEnum.psNo;
                        break;
                }
            }

            if (!string.IsNullOrEmpty(document.Project))
                doc.Project = document.Project;

            if (!string.IsNullOrEmpty(document.Reference1))
                doc.Reference1 = document.Reference1;

            if (!string.IsNullOrEmpty(document.Reference2))
                doc.Reference2 = document.Reference2;

            // The property names on both sides are used as spelled; the model's RequriedDate feeds
            // the DI property of the same name.
            if (document.RequriedDate != null && document.RequriedDate != DateTime.MinValue)
                doc.RequriedDate = (DateTime) document.RequriedDate;

            if (!string.IsNullOrEmpty(document.ReserveInvoice))
                doc.ReserveInvoice = (document.ReserveInvoice == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO);

            if (!string.IsNullOrEmpty(document.RevisionPo))
                doc.RevisionPo = (document.RevisionPo == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO);

            if (!string.IsNullOrEmpty(document.Rounding))
                doc.Rounding = (document.Rounding == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO);

            if (document.RoundingDiffAmount != null)
                doc.RoundingDiffAmount = (double) document.RoundingDiffAmount;

            if (document.SalesPersonCode != null)
                doc.SalesPersonCode = (int) document.SalesPersonCode;

            if (document.SequenceCode != null)
                doc.SequenceCode = (int) document.SequenceCode;

            if (!string.IsNullOrEmpty(document.SequenceModel))
                doc.SequenceModel = document.SequenceModel;

            if (document.SequenceSerial != null)
                doc.SequenceSerial = (int) document.SequenceSerial;

            // SeriesString is written apart from the numeric Series handled in the HandWritten
            // block, and it does not depend on HandWritten.
            if (!string.IsNullOrEmpty(document.SeriesString))
                doc.SeriesString =document.SeriesString;
            
            if (document.ServiceGrossProfitPercent != null)
                doc.ServiceGrossProfitPercent = (double) document.ServiceGrossProfitPercent;

            if (!string.IsNullOrEmpty(document.ShipToCode))
                doc.ShipToCode = document.ShipToCode;

            if (!string.IsNullOrEmpty(document.ShowScn))
                doc.ShowSCN = (document.ShowScn == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO);

            if (!string.IsNullOrEmpty(document.SubSeriesString))
                doc.SubSeriesString = document.SubSeriesString;

            // "1" maps to summary by items, "2" to summary by documents, and any other non-empty
            // value to no summary.
            if (!string.IsNullOrEmpty(document.SummeryType))
            {
                switch (document.SummeryType)
                {
                    case "1":
                        doc.SummeryType = BoDocSummaryTypes.dst_ByItems;
                        break;
                    case "2":
                        doc.SummeryType = BoDocSummaryTypes.dst_ByDocuments;
                        break;
                    default:
                        doc.SummeryType = BoDocSummaryTypes.dst_NoSummary;
                        break;
                }
            }

            if (document.TaxDate != null && document.TaxDate != DateTime.MinValue)
            {
                doc.TaxDate = (DateTime) document.TaxDate;
            }

            if (!string.IsNullOrEmpty(document.TaxExemptionLetterNum))
                doc.TaxExemptionLetterNum = document.TaxExemptionLetterNum;

            if (!string.IsNullOrEmpty(document.TrackingNumber))
                doc.TrackingNumber = document.TrackingNumber;

            if (document.TransportationsCode != null)
                doc.TransportationCode = (int) document.TransportationsCode;

            if (!string.IsNullOrEmpty(document.UseCorrectionVatGroup))
                doc.UseCorrectionVATGroup = (document.UseCorrectionVatGroup == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO);

            if (!string.IsNullOrEmpty(document.UseShpdGoodsAct))
                doc.UseShpdGoodsAct = (document.UseShpdGoodsAct == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO);

            if (document.VatDate != null && document.VatDate != DateTime.MinValue)
            {
                doc.VatDate = (DateTime) document.VatDate;
            }

            // This is the last header property; user fields are written after all standard header
            // fields.
            if (document.VatPercent != null)
                doc.VatPercent = (double) document.VatPercent;

            #endregion

            #region User fields

            // A null Udfs collection throws here, after the standard header fields have already
            // been written.
            foreach (Udf udf in document.Udfs)
            {
                // Header user field ids get a "U_" prefix when it is missing, so "Ref" becomes
                // "U_Ref". The id is changed on the model object itself, so the caller's Document
                // is altered. A second run leaves it as "U_Ref", because the prefix is then
                // present.
                if (!udf.Id.StartsWith("U_"))
                    udf.Id = "U_" + udf.Id;

                // The value is set through the field name on the DI object; GetValueAsObject
                // supplies the typed value from the model.
                doc.UserFields.Fields.Item(udf.Id).Value = udf.Value.GetValueAsObject();
            }

            #endregion
        }

        /// <summary>
        /// Adds row data to the document
        /// </summary>
        /// <param name="document"></param>
        /// <param name="doc"></param>
        private static void AddLineDataToDocument(Document document, IDocuments doc)
        {
            // The DI Lines object works as a cursor: each setter below writes to whichever row is
            // current at that moment.
            var docLines = doc.Lines;
            var firstRow = true;
            foreach (var docLine in document.Lines)
            {
                // The first model line fills the row the DI object already holds, and each later
                // line calls Add to move to a new row. For three lines, Add runs twice. An empty
                // Lines list leaves the DI row unfilled and calls Add no times.
                if (firstRow)
                    firstRow = false; // first line is created automatically
                else
                    docLines.Add();

                #region Line properties

                // Line properties follow the same rule as the header: null, empty and
                // null-nullable values are skipped, and yes/no flags map only "Y" to tYES.
                if (!string.IsNullOrEmpty(docLine.AccountCode))
                    docLines.AccountCode = docLine.AccountCode;

                if (docLine.ActualDeliveryDate != null && docLine.ActualDeliveryDate != DateTime.MinValue)
                    docLines.ActualDeliveryDate = (DateTime) docLine.ActualDeliveryDate;

                if (!string.IsNullOrEmpty(docLine.Address))
                    docLines.Address = docLine.Address;

                if (!string.IsNullOrEmpty(docLine.BackOrder))
                    docLines.BackOrder = (docLine.BackOrder == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO);

                if (!string.IsNullOrEmpty(docLine.BarCode))
                    docLines.BarCode = docLine.BarCode;

                // The base document link is written only when BaseEntry is set and not 0. BaseLine
                // and BaseType are then cast with no null check, so they must carry values
                // together with BaseEntry.
                if (docLine.BaseEntry != null && docLine.BaseEntry != 0)
                {
                    docLines.BaseEntry = (int) docLine.BaseEntry;
                    docLines.BaseLine = (int) docLine.BaseLine;
                    docLines.BaseType = (int) docLine.BaseType;
                }

                if (!string.IsNullOrEmpty(docLine.CfopCode))
                    docLines.CFOPCode = docLine.CfopCode;

                if (!string.IsNullOrEmpty(docLine.ChangeAssemblyBoMWarehouse))
                    docLines.ChangeAssemlyBoMWarehouse = docLine.ChangeAssemblyBoMWarehouse;

                if (!string.IsNullOrEmpty(docLine.CogsAccountCode))
                    docLines.COGSAccountCode = docLine.CogsAccountCode;

                if (!string.IsNullOrEmpty(docLine.CogsCostingCode))
                    docLines.COGSCostingCode = docLine.CogsCostingCode;

                if (docLine.CommissionPercent != null)
                    docLines.CommisionPercent = (double) docLine.CommissionPercent;

                if (!string.IsNullOrEmpty(docLine.ConsumerSalesForecast))
                    docLines.ConsumerSalesForecast = (docLine.ConsumerSalesForecast == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO);

                // "0" marks the line as the "was" part of a correction invoice; any other
                // non-empty value marks it as "should be".
                if (!string.IsNullOrEmpty(docLine.CorrectionInvoiceItem))
                    docLines.CorrectionInvoiceItem = docLine.CorrectionInvoiceItem == "0" ? BoCorInvItemStatus.ciis_Was : BoCorInvItemStatus.ciis_ShouldBe;

                if (docLine.CorrInvAmountToDiffAcct != null)
                    docLines.CorrInvAmountToDiffAcct = (double) docLine.CorrInvAmountToDiffAcct;

                if (docLine.CorrInvAmountToStock != null)
                    docLines.CorrInvAmountToStock = (double) docLine.CorrInvAmountToStock;

                if (!string.IsNullOrEmpty(docLine.CostingCode))
                    docLines.CostingCode = docLine.CostingCode;

                if (!string.IsNullOrEmpty(docLine.CostingCode2))
                    docLines.CostingCode2 = docLine.CostingCode2;

                if (!string.IsNullOrEmpty(docLine.CostingCode3))
                    docLines.CostingCode3 = docLine.CostingCode3;

                if (!string.IsNullOrEmpty(docLine.CostingCode4))
                    docLines.CostingCode4 = docLine.CostingCode4;

                if (!string.IsNullOrEmpty(docLine.CostingCode5))
                    docLines.CostingCode5 = docLine.CostingCode5;

                if (!string.IsNullOrEmpty(docLine.CountryOrg))
                    docLines.CountryOrg = docLine.CountryOrg;

                if (!string.IsNullOrEmpty(docLine.CstCode))
                    docLines.CSTCode = docLine.CstCode;

                if (!string.IsNullOrEmpty(docLine.Currency))
                    docLines.Currency = docLine.Currency;

                if (!string.IsNullOrEmpty(docLine.DeferredTax))
                    docLines.DeferredTax = (docLine.DeferredTax == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO);

                if (docLine.DiscountPercent != null)
                    docLines.DiscountPercent = (double) docLine.DiscountPercent;

                if (!string.IsNullOrEmpty(docLine.DistributeExpense))
                    docLines.DistributeExpense = (docLine.DistributeExpense == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO);

                if (docLine.ExciseAmount != null)
                    docLines.ExciseAmount = (double) docLine.ExciseAmount;

                if (!string.IsNullOrEmpty(docLine.ExLineNo))
                    docLines.ExLineNo = docLine.ExLineNo;

                if (docLine.Factor1 != null)
                    docLines.Factor1 = (double) docLine.Factor1;

                if (docLine.Factor2 != null)
                    docLines.Factor2 = (double) docLine.Factor2;

                if (docLine.Factor3 != null)
                    docLines.Factor3 = (double) docLine.Factor3;

                if (docLine.Factor4 != null)
                    docLines.Factor4 = (double)docLine.Factor4;

                // The model's FreeTxt fills the DI FreeText property.
                if (!string.IsNullOrEmpty(docLine.FreeTxt))
                    docLines.FreeText = docLine.FreeTxt;

                if (docLine.GrossBase != null)
                    docLines.GrossBase = (int) docLine.GrossBase;

                if (docLine.GrossBuyPrice != null)
                    docLines.GrossBuyPrice = (double) docLine.GrossBuyPrice;

                if (docLine.GrossProfitTotalBasePrice != null)
                    docLines.GrossProfitTotalBasePrice = (double) docLine.GrossProfitTotalBasePrice;

                if (docLine.Height1 != null)
                    docLines.Height1 = (double) docLine.Height1;

                if (docLine.Height2 != null)
                    docLines.Height2 = (double) docLine.Height2;

                if (docLine.Height1Unit != null)
                    docLines.Hight1Unit = (int) docLine.Height1Unit;

                if (docLine.Height2Unit != null)
                    docLines.Height2Unit = (int) docLine.Height2Unit;

                if (!string.IsNullOrEmpty(docLine.ItemCode))
                    docLines.ItemCode = docLine.ItemCode;
                
                if (!string.IsNullOrEmpty(docLine.ItemDescription))
                    docLines.ItemDescription = docLine.ItemDescription;

                if (!string.IsNullOrEmpty(docLine.ItemDetails))
                    docLines.ItemDetails = docLine.ItemDetails;

                if (docLine.Length1 != null)
                    docLines.Lengh1 = (double) docLine.Length1;

                if (docLine.Length1Unit != null)
                    docLines.Lengh1Unit = (int) docLine.Length1Unit;

                if (docLine.Length2 != null)
                    docLines.Lengh2 = (double) docLine.Length2;

                if (docLine.Length2Unit != null)
                    docLines.Lengh2Unit = (int) docLine.Length2Unit;

                // "1" maps to closed, "2" to paid, "3" to delivered, and any other non-empty value
                // to open.
                if (!string.IsNullOrEmpty(docLine.LineStatus))
                {
                    switch (docLine.LineStatus)
                    {
                        case "1":
                            docLines.LineStatus = BoStatus.bost_Close;
                            break;
                        case "2":
                            docLines.LineStatus = BoStatus.bost_Paid;
                            break;
                        case "3":
                            docLines.LineStatus = BoStatus.bost_Delivered;
                            break;
                        default:
                            docLines.LineStatus = BoStatus.bost_Open;
                            break;
                    }
                }

                if (docLine.LineTotal != null)
                    docLines.LineTotal = (double) docLine.LineTotal;

                // Only "R" gives a regular line; any other non-empty value, including lower-case
                // "r", gives an alternative line.
                if (!string.IsNullOrEmpty(docLine.LineType))
                    docLines.LineType = docLine.LineType == "R" ? BoDocLineType.dlt_Regular : BoDocLineType.dlt_Alternative;

                if (docLine.LocationCode != null)
                    docLines.LocationCode = (int) docLine.LocationCode;

                if (!string.IsNullOrEmpty(docLine.MessureUnit))
                    docLines.MeasureUnit = docLine.MessureUnit;

                // Price, PriceAfterVat, Quantity and the totals are each written when present. The
                // DI object receives all of them in the order shown here.
                if (docLine.Price != null)
                    docLines.Price = (double) docLine.Price;

                if (docLine.PriceAfterVat != null)
                    docLines.PriceAfterVAT = (double) docLine.PriceAfterVat;

                if (!string.IsNullOrEmpty(docLine.ProjectCode))
                    docLines.ProjectCode = docLine.ProjectCode;

                if (docLine.Quantity != null)
                    docLines.Quantity = (double) docLine.Quantity;

                if (docLine.Rate != null)
                    docLines.Rate = (double) docLine.Rate;

                if (docLine.RowTotalFc != null)
                    docLines.RowTotalFC = (double) docLine.RowTotalFc;

                if (docLine.SalesPersonCode != null)
                    docLines.SalesPersonCode = (int) docLine.SalesPersonCode;

                if (!string.IsNullOrEmpty(docLine.SerialNum))
                    docLines.SerialNum = docLine.SerialNum;

                if (docLine.ShipDate != null && docLine.ShipDate != DateTime.MinValue)
                {
                    docLines.ShipDate = (DateTime) docLine.ShipDate;
                }

                if (docLine.ShippingMethod != null)
                    docLines.ShippingMethod = (int) docLine.ShippingMethod;

                if (!string.IsNullOrEmpty(docLine.ShipToCode))
                    docLines.ShipToCode = docLine.ShipToCode;

                if (!string.IsNullOrEmpty(docLine.SupplierCatNum))
                    docLines.SupplierCatNum = docLine.SupplierCatNum;

                if (!string.IsNullOrEmpty(docLine.Sww))
                    docLines.SWW = docLine.Sww;

                if (!string.IsNullOrEmpty(docLine.TaxCode))
                    docLines.TaxCode = docLine.TaxCode;

                // The TaxLiable flag is taken from the TaxStatus value of the model line.
                if (!string.IsNullOrEmpty(docLine.TaxStatus))
                    docLines.TaxLiable = (docLine.TaxStatus == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO);

                if (!string.IsNullOrEmpty(docLine.TaxOnly))
                    docLines.TaxOnly = (docLine.TaxOnly == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO);

                if (docLine.TaxPercentagePerRow != null)
                    docLines.TaxPercentagePerRow = (double) docLine.TaxPercentagePerRow;

                // "1" maps to taxable, "2" to use tax, and any other non-empty value to no tax.
                if (!string.IsNullOrEmpty(docLine.TaxType))
                {
                    switch (docLine.TaxType)
                    {
                        case "1":
                            docLines.TaxType = BoTaxTypes.tt_Yes;
                            break;
                        case "2":
                            docLines.TaxType = BoTaxTypes.tt_UseTax;
                            break;
                        default:
                            docLines.TaxType = BoTaxTypes.tt_No;
                            break;
                    }
                }

                // "0" maps to a complete transaction; any other non-empty value maps to reject.
                if (!string.IsNullOrEmpty(docLine.TransactionType))
                    docLines.TransactionType = docLine.TransactionType == "0"
                                                   ? BoTransactionTypeEnum.botrntComplete
                                                   : BoTransactionTypeEnum.botrntReject;

                if (docLine.UnitPrice != null)
                    docLines.UnitPrice = (double) docLine.UnitPrice;

                if (docLine.UnitOfMessure != null)
                    docLines.UnitsOfMeasurment = (double) docLine.UnitOfMessure;

                // Usage is passed to the DI object as its text form, not as a number.
                if (docLine.Usage != null)
                    docLines.Usage = docLine.Usage.ToString();

                if (!string.IsNullOrEmpty(docLine.UseBaseUnits))
                    docLines.UseBaseUnits = (docLine.UseBaseUnits == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO);

                if (!string.IsNullOrEmpty(docLine.VatGroup))
                    docLines.VatGroup = docLine.VatGroup;

                if (!string.IsNullOrEmpty(docLine.VendorNum))
                    docLines.VendorNum = docLine.VendorNum;

                if (docLine.Volume != null)
                    docLines.Volume = (double) docLine.Volume;

                if (docLine.VolumeUnit != null)
                    docLines.VolumeUnit = (int) docLine.VolumeUnit;

                if (!string.IsNullOrEmpty(docLine.WarehouseCode))
                    docLines.WarehouseCode = docLine.WarehouseCode;

                if (docLine.Weight1 != null)
                    docLines.Weight1 = (double) docLine.Weight1;

                if (docLine.Weight1Unit != null)
                    docLines.Weight1Unit = (int) docLine.Weight1Unit;

                if (docLine.Weight2 != null)
                    docLines.Weight2 = (double) docLine.Weight2;

                if (docLine.Weight2Unit != null)
                    docLines.Weight2Unit = (int) docLine.Weight2Unit;

                if (docLine.Width1 != null)
                    docLines.Width1 = (double) docLine.Width1;

                if (docLine.Width1Unit != null)
                    docLines.Width1Unit = (int) docLine.Width1Unit;

                if (docLine.Width2 != null)
                    docLines.Width2 = (double) docLine.Width2;

                if (docLine.Width2Unit != null)
                    docLines.Width2Unit = (int) docLine.Width2Unit;

                if (!string.IsNullOrEmpty(docLine.WtLiable))
                    docLines.WTLiable = (docLine.WtLiable == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO);

                #endregion

                #region User fields

                // Line user field ids are used as given: no "U_" prefix is added here, unlike for
                // the header. A null Udfs collection on a line throws after that line's standard
                // fields are written.
                foreach (Udf udf in docLine.Udfs)
                {
                    docLines.UserFields.Fields.Item(udf.Id).Value = udf.Value.GetValueAsObject();
                }

                #endregion
            }
        }

        /// <summary>
        /// Retrieve related table names from the object type
        /// </summary>
        /// <param name="objectType"></param>
        /// <returns>Document tables names</returns>
        public static DocumentTableNames GetRelatedTableNamesFromObjectType(string objectType)
        {
            // Table names not set by the chosen case keep their default value in the returned
            // object.
            var returnValue = new DocumentTableNames();

            // Cases match exact codes as text; the BoObjectTypes overload of GetDocument produces
            // these strings from the enum.
            switch (objectType)
            {
                #region Sales

                // Each case follows one naming scheme. The header table is "O" plus a three-letter
                // stem, and the row tables are the stem plus a suffix. For example, "17" gives the
                // header ORDR, the rows RDR1 and the tax extension RDR12.
                case "23": // Sales Quote
                    returnValue.Header = "OQUT";
                    returnValue.Rows = "QUT1";
                    returnValue.FreightRows = "QUT2";
                    returnValue.Freight = "QUT3";
                    returnValue.TaxAmountPerDocument = "QUT4";
                    returnValue.WithHoldingTax = "QUT5";
                    returnValue.Installments = "QUT6";
                    returnValue.DeliveryPackages = "QUT7";
                    returnValue.ItemsInPackage = "QUT8";
                    returnValue.DrawnDpm = "QUT9";
                    returnValue.RowStructure = "QUT10";
                    returnValue.TaxExtension = "QUT12";
                    break;
                case "17": // Sales Order
                    returnValue.Header = "ORDR";
                    returnValue.Rows = "RDR1";
                    returnValue.FreightRows = "RDR2";
                    returnValue.Freight = "RDR3";
                    returnValue.TaxAmountPerDocument = "RDR4";
                    returnValue.WithHoldingTax = "RDR5";
                    returnValue.Installments = "RDR6";
                    returnValue.DeliveryPackages = "RDR7";
                    returnValue.ItemsInPackage = "RDR8";
                    returnValue.DrawnDpm = "RDR9";
                    returnValue.RowStructure = "RDR10";
                    returnValue.TaxExtension = "RDR12";
                    break;
                case "15": // Delivery note
                    returnValue.Header = "ODLN";
                    returnValue.Rows = "DLN1";
                    returnValue.FreightRows = "DLN2";
                    returnValue.Freight = "DLN3";
                    returnValue.TaxAmountPerDocument = "DLN4";
                    returnValue.WithHoldingTax = "DLN5";
                    returnValue.Installments = "DLN6";
                    returnValue.DeliveryPackages = "DLN7";
                    returnValue.ItemsInPackage = "DLN8";
                    returnValue.DrawnDpm = "DLN9";
                    returnValue.RowStructure = "DLN10";
                    returnValue.TaxExtension = "DLN12";
                    break;
                case "16": // Return note
                    returnValue.Header = "ORDN";
                    returnValue.Rows = "RDN1";
                    returnValue.FreightRows = "RDN2";
                    returnValue.Freight = "RDN3";
                    returnValue.TaxAmountPerDocument = "RDN4";
                    returnValue.WithHoldingTax = "RDN5";
                    returnValue.Installments = "RDN6";
                    returnValue.DeliveryPackages = "RDN7";
                    returnValue.ItemsInPackage = "RDN8";
                    returnValue.DrawnDpm = "RDN9";
                    returnValue.RowStructure = "RDN10";
                    returnValue.TaxExtension = "RDN12";
                    break;
                // For "203", and for "204" below, TaxExtension is left unset, because these two
                // cases assign no suffix-12 table.
                case "203": // Invoice downpayment
                    returnValue.Header = "ODPI";
                    returnValue.Rows = "DPI1";
                    returnValue.FreightRows = "DPI2";
                    returnValue.Freight = "DPI3";
                    returnValue.TaxAmountPerDocument = "DPI4";
                    returnValue.WithHoldingTax = "DPI5";
                    returnValue.Installments = "DPI6";
                    returnValue.DeliveryPackages = "DPI7";
                    returnValue.ItemsInPackage = "DPI8";
                    returnValue.DrawnDpm = "DPI9";
                    returnValue.RowStructure = "DPI10";
                    break;
                case "13": // Invoice
                    returnValue.Header = "OINV";
                    returnValue.Rows = "INV1";
                    returnValue.FreightRows = "INV2";
                    returnValue.Freight = "INV3";
                    returnValue.TaxAmountPerDocument = "INV4";
                    returnValue.WithHoldingTax = "INV5";
                    returnValue.Installments = "INV6";
                    returnValue.DeliveryPackages = "INV7";
                    returnValue.ItemsInPackage = "INV8";
                    returnValue.DrawnDpm = "INV9";
                    returnValue.RowStructure = "INV10";
                    // Among all the cases, only "13" sets DrawnDpmDetail (INV11); every other code
                    // leaves it unset.
                    returnValue.DrawnDpmDetail = "INV11";
                    returnValue.TaxExtension = "INV12";
                    break;
                case "14": // Creditmemo
                    returnValue.Header = "ORIN";
                    returnValue.Rows = "RIN1";
                    returnValue.FreightRows = "RIN2";
                    returnValue.Freight = "RIN3";
                    returnValue.TaxAmountPerDocument = "RIN4";
                    returnValue.WithHoldingTax = "RIN5";
                    returnValue.Installments = "RIN6";
                    returnValue.DeliveryPackages = "RIN7";
                    returnValue.ItemsInPackage = "RIN8";
                    returnValue.DrawnDpm = "RIN9";
                    returnValue.RowStructure = "RIN10";
                    returnValue.TaxExtension = "RIN12";
                    break;

                #endregion

                #region Purchasing

                // The purchase quote code is "540000006", far outside the small numbers of the
                // other types, and it must match exactly as text.
                case "540000006": // Purchase Quote
                    returnValue.Header = "OPQT";
                    returnValue.Rows = "PQT1";
                    returnValue.FreightRows = "PQT2";
                    returnValue.Freight = "PQT3";
                    returnValue.TaxAmountPerDocument = "PQT4";
                    returnValue.WithHoldingTax = "PQT5";
                    returnValue.Installments = "PQT6";
                    returnValue.DeliveryPackages = "PQT7";
                    returnValue.ItemsInPackage = "PQT8";
                    returnValue.DrawnDpm = "PQT9";
                    returnValue.RowStructure = "PQT10";
                    returnValue.TaxExtension = "PQT12";
                    break;
                case "22": // Purchase Order
                    returnValue.Header = "OPOR";
                    returnValue.Rows = "POR1";
                    returnValue.FreightRows = "POR2";
                    returnValue.Freight = "POR3";
                    returnValue.TaxAmountPerDocument = "POR4";
                    returnValue.WithHoldingTax = "POR5";
                    returnValue.Installments = "POR6";
                    returnValue.DeliveryPackages = "POR7";
                    returnValue.ItemsInPackage = "POR8";
                    returnValue.DrawnDpm = "POR9";
                    returnValue.RowStructure = "POR10";
                    returnValue.TaxExtension = "POR12";
                    break;
                case "20": // Goods Receipt Po
                    returnValue.Header = "OPDN";
                    returnValue.Rows = "PDN1";
                    returnValue.FreightRows = "PDN2";
                    returnValue.Freight = "PDN3";
                    returnValue.TaxAmountPerDocument = "PDN4";
                    returnValue.WithHoldingTax = "PDN5";
                    returnValue.Installments = "PDN6";
                    returnValue.DeliveryPackages = "PDN7";
                    returnValue.ItemsInPackage = "PDN8";
                    returnValue.DrawnDpm = "PDN9";
                    returnValue.RowStructure = "PDN10";
                    returnValue.TaxExtension = "PDN12";
                    break;
                case "21": // Goods Return
                    returnValue.Header = "ORPD";
                    returnValue.Rows = "RPD1";
                    returnValue.FreightRows = "RPD2";
                    returnValue.Freight = "RPD3";
                    returnValue.TaxAmountPerDocument = "RPD4";
                    returnValue.WithHoldingTax = "RPD5";
                    returnValue.Installments = "RPD6";
                    returnValue.DeliveryPackages = "RPD7";
                    returnValue.ItemsInPackage = "RPD8";
                    returnValue.DrawnDpm = "RPD9";
                    returnValue.RowStructure = "RPD10";
                    returnValue.TaxExtension = "RPD12";
                    break;
                case "204": // A/P Down payment
                    returnValue.Header = "ODPO";
                    returnValue.Rows = "DPO1";
                    returnValue.FreightRows = "DPO2";
                    returnValue.Freight = "DPO3";
                    returnValue.TaxAmountPerDocument = "DPO4";
                    returnValue.WithHoldingTax = "DPO5";
                    returnValue.Installments = "DPO6";
                    returnValue.DeliveryPackages = "DPO7";
                    returnValue.ItemsInPackage = "DPO8";
                    returnValue.DrawnDpm = "DPO9";
                    returnValue.RowStructure = "DPO10";
                    break;
                case "18": // AP Invoice
                    returnValue.Header = "OPCH";
                    returnValue.Rows = "PCH1";
                    returnValue.FreightRows = "PCH2";
                    returnValue.Freight = "PCH3";
                    returnValue.TaxAmountPerDocument = "PCH4";
                    returnValue.WithHoldingTax = "PCH5";
                    returnValue.Installments = "PCH6";
                    returnValue.DeliveryPackages = "PCH7";
                    returnValue.ItemsInPackage = "PCH8";
                    returnValue.DrawnDpm = "PCH9";
                    returnValue.RowStructure = "PCH10";
                    returnValue.TaxExtension = "PCH12";
                    break;
                case "19": // A/P credit memo
                    returnValue.Header = "ORPC";
                    returnValue.Rows = "RPC1";
                    returnValue.FreightRows = "RPC2";
                    returnValue.Freight = "RPC3";
                    returnValue.TaxAmountPerDocument = "RPC4";
                    returnValue.WithHoldingTax = "RPC5";
                    returnValue.Installments = "RPC6";
                    returnValue.DeliveryPackages = "RPC7";
                    returnValue.ItemsInPackage = "RPC8";
                    returnValue.DrawnDpm = "RPC9";
                    returnValue.RowStructure = "RPC10";
                    returnValue.TaxExtension = "RPC12";
                    break;
                #endregion

                // Any code not listed, including a null string, which a switch on string sends
                // here, throws with the parameter name "objectType".
                default:
                    throw new ArgumentOutOfRangeException("objectType");
            }

            // The result is a new object on every call, so callers can change it without affecting
            // later calls.
            return returnValue;
        }

        /// <summary>
        /// Serialize given document to XML
        /// </summary>
        /// <param name="document"></param>
        /// <param name="path"></param>
        public static void SerializeDocumentToXml(Document document, string path)
        {
            // Arguments are checked before anything touches the file system.
            if (document == null)
                throw new ArgumentNullException("document");
            if(string.IsNullOrEmpty(path))
                throw new ArgumentNullException(path, "Path must not be empty");

            // The extension check is case-sensitive, so "out" becomes "out.xml" but "out.XML"
            // becomes "out.XML.xml".
            if (!path.EndsWith(".xml"))
                path += ".xml";

            // XmlSerializer writes the public read/write properties of Document, so only those
            // survive a round trip through XML.
            var xsSubmit = new XmlSerializer(typeof(Document));

            // StreamWriter creates the file or overwrites an existing one at that path.
            TextWriter writer = new StreamWriter(path);
            xsSubmit.Serialize(writer, document);
            // Closing the writer flushes the buffered XML to the file; without it the file may be
            // left incomplete.
            writer.Close();
        }

        /// <summary>
        /// Deserialize a document from given XML file
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static Document DeserializeDocumentFromXml(string path)
        {
            // Unlike serialization, no ".xml" is added here, so the path must name the file
            // exactly.
            if (string.IsNullOrEmpty(path))
                throw new ArgumentNullException(path, "Path must not be empty");

            // The file must hold XML produced for the Document type; a file of any other shape
            // throws InvalidOperationException from Deserialize.
            var xsSubmit = new XmlSerializer(typeof(Document));
            TextReader reader = new StreamReader(path);
            var returnValue = (Document) xsSubmit.Deserialize(reader);
            // The reader is closed only after Deserialize returns, so the document is complete
            // before the file is released.
            reader.Close();

            return returnValue;
        }

        /// <summary>
        /// Loads every file in a folder whose name matches the pattern as one Document each. A
        /// single file that fails aborts the whole call, unlike the batch add, which collects
        /// errors.
        /// </summary>
        public static List<Document> DeserializeDocumentsFromXml(string folder, string searchPattern, SearchOption searchOption)
        {
            if (string.IsNullOrEmpty(folder))
                throw new ArgumentNullException(folder, "Folder must not be empty");

            // A missing folder throws DirectoryNotFoundException before any search, so an empty
            // result always means the folder exists but no file matched.
            if(!Directory.Exists(folder))
                throw new DirectoryNotFoundException("Folder [" + folder + "] does not exists");

            // searchPattern uses Directory.GetFiles wildcards, for example "*.xml";
            // SearchOption.AllDirectories also searches subfolders.
            var files = Directory.GetFiles(folder, searchPattern, searchOption);
            // Each path goes through DeserializeDocumentFromXml in the order GetFiles returned.
            // The list is built in full here, so all files are read before the method returns.
            var returnValue = files.Select(DeserializeDocumentFromXml).ToList();

            return returnValue;
        }
    }
}
