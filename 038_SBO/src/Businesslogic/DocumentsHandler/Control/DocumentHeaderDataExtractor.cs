/*
 * Loads one document header by DocEntry from a table the caller names and returns it as a
 * Document, reading the row through B1Recordset instead of a DI business object.
 * GetDocumentHeaderData checks the table name, builds a SELECT * query, then fills the Document in
 * one object initializer that calls a typed getter (string, double, integer or DateTimeEx) for
 * each column by name. Many property names differ from their columns: ClosingRemarks comes from
 * Footer, OpeningRemarks from Header and ReserveInvoice from isIns. It then asks UdfHelper for the
 * table's user-defined fields and reads each one from the same row. The class is static and keeps
 * no state between calls.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using SBO.Businesslogic.DocumentsHandler.Model;
using SBO.DI;

namespace SBO.Businesslogic.DocumentsHandler.Control
{
    /// <summary>
    /// This class extracts document data directly from the database layer, either in addition
    /// to or without the use of SBO Functions DI.
    /// </summary>
    public static class DocumentHeaderDataExtractor
    {
        #region Members

        /// <summary>
        /// This method extracts the header data in a document from the database layer.
        /// This method can be used globally as both static and public. This method
        /// will extract the fields of all major standard documents in SAP - this is
        /// achieved by using a DocEntry filter and the table that is to be read.
        /// </summary>
        public static Document GetDocumentHeaderData(string table, int docEntry)
        {
            // The table name is concatenated straight into the SQL text, so before use it is
            // checked against a whitelist of letters, digits, underscore and @. For example,
            // "OINV" and "@MY_DOCS" pass. "OINV WHERE 1=1" fails at the first space, and
            // "dbo.OINV" fails at the dot, so schema-qualified names are rejected as well.
            // docEntry needs no such check because it is an int, and it can only render as digits
            // with an optional leading minus sign.
            if (!string.IsNullOrEmpty(table) && !Regex.IsMatch(table, "^[A-Za-z0-9_@]+$"))
            {
                // The exception names the table parameter and is raised before any query runs, so
                // no recordset is opened for a rejected name.
                throw new ArgumentException("Invalid table name.", "table");
            }

            // Filter the data
            string sql = "SELECT * FROM " + table + " WHERE DocEntry = " + docEntry;

            // Retrieve the data
            B1Recordset rs = new B1Recordset(sql);

            // Build up the object
            var document = new Document
            {
                Address = rs.GetValueAsString("Address"),
                Address2 = rs.GetValueAsString("Address2"),
                AgentCode = rs.GetValueAsString("AgentCode"),
                ApplyTaxOnFirstInstallment = rs.GetValueAsString("VATFirst"),
                AqcsTax = rs.GetValueAsDouble("AqcsTax"),
                AqcsTaxFc = rs.GetValueAsDouble("AqcsTaxFC"),
                AqcsTaxSc = rs.GetValueAsDouble("AqcsTaxSC"),
                ArchiveNonremovableSalesQuotation = rs.GetValueAsString("IgnRelDoc"),
                AutoCrtFlw = rs.GetValueAsString("AutoCrtFlw"),
                BaseAmount = rs.GetValueAsDouble("BaseAmnt"),
                BaseAmountFc = rs.GetValueAsDouble("BaseAmntFC"),
                BaseAmountSc = rs.GetValueAsDouble("BaseAmntSC"),
                BaseVtAt = rs.GetValueAsDouble("BaseVtAt"),
                BaseVtAtFc = rs.GetValueAsDouble("BaseVtAtFC"),
                BaseVtAtSc = rs.GetValueAsDouble("BaseVtAtSC"),
                BillOfExchangeReserved = rs.GetValueAsString("BoeReserev"),
                BillToOw = rs.GetValueAsString("BillToOW"),
                BlkCredMmo = rs.GetValueAsString("BlkCredMmo"),
                BlockDunning = rs.GetValueAsString("BlockDunn"),
                Box1099 = rs.GetValueAsString("Box1099"),
                BpChannelCode = rs.GetValueAsString("BPChCode"),
                BpChannelContact = rs.GetValueAsInteger("BPChCntc"),
                BpLIdAssignedToInvoice = rs.GetValueAsInteger("BPLId"),
                BpLName = rs.GetValueAsString("BPLName"),
                BpNameOw = rs.GetValueAsString("BPNameOW"),
                BuildDesc = rs.GetValueAsString("BuildDesc"),
                CancelDate = rs.GetValueAsDateTimeEx("CancelDate"),
                CardCode = rs.GetValueAsString("CardCode"),
                CardName = rs.GetValueAsString("CardName"),
                Canceled = rs.GetValueAsString("Canceled"),
                CashDiscFc = rs.GetValueAsDouble("CashDiscFC"),
                CashDiscNt = rs.GetValueAsDouble("CashDiscnt"),
                CashDiscPr = rs.GetValueAsDouble("CashDiscPr"),
                CashDiscSc = rs.GetValueAsDouble("CashDiscSC"),
                CdcOffset = rs.GetValueAsInteger("CdcOffset"),
                CeecFlag = rs.GetValueAsString("CEECFlag"),
                CentralBankIndicator = rs.GetValueAsString("CntrlBnk"),
                CertNum = rs.GetValueAsString("CertNum"),
                CheckDigit = rs.GetValueAsString("CheckDigit"),
                ClosingDate = rs.GetValueAsDateTimeEx("ClsDate"),
                ClosingRemarks = rs.GetValueAsString("Footer"),
                Comments = rs.GetValueAsString("Comments"),
                Confirmed = rs.GetValueAsString("Confirmed"),
                ContactPersonCode = rs.GetValueAsInteger("CntctCode"),
                ControlAccount = rs.GetValueAsString("CtlAccount"),
                CopyNumber = rs.GetValueAsInteger("CopyNumber"),
                CorrInv = rs.GetValueAsInteger("CorrInv"),
                CreateTran = rs.GetValueAsString("CreateTran"),
                CreationDate = rs.GetValueAsDateTimeEx("CreateDate"),
                CurSource = rs.GetValueAsString("CurSource"),
                DataSource = rs.GetValueAsString("DataSource"),
                DeferredTax = rs.GetValueAsString("DeferrTax"),
                DepositNum = rs.GetValueAsInteger("DepositNum"),
                DiscountPercent = rs.GetValueAsDouble("DiscPrcnt"),
                DiscSumFc = rs.GetValueAsDouble("DiscSumFC"),
                DiscSumSc = rs.GetValueAsDouble("DiscSumSy"),
                DocCurrency = rs.GetValueAsString("DocCur"),
                DocDate = rs.GetValueAsDateTimeEx("DocDate"),
                DocDueDate = rs.GetValueAsDateTimeEx("DocDueDate"),
                DocEntry = rs.GetValueAsInteger("DocEntry"),
                DocNum = rs.GetValueAsInteger("DocNum"), 
                DocRate = rs.GetValueAsDouble("DocRate"),
                DocTime = rs.GetValueAsInteger("DocTime"),
                DocTotal = rs.GetValueAsDouble("DocTotal"),
                DocTotalFc = rs.GetValueAsDouble("DocTotalFC"),
                DocTotalSc = rs.GetValueAsDouble("DocTotalSy"),
                DocType = rs.GetValueAsString("DocType"),
                DocumentsOwner = rs.GetValueAsInteger("OwnerCode"),
                DocumentStatus = rs.GetValueAsString("DocStatus"),
                DocumentSubType = rs.GetValueAsString("DocSubType"),
                
                DownPaymentAmount = rs.GetValueAsDouble("DpmAmnt"),
                DownpaymentAmountFc = rs.GetValueAsDouble("DpmAmntFC"),
                DownpaymentAmountSc = rs.GetValueAsDouble("DpmAmntSC"),
                DownPaymentPercentage = rs.GetValueAsDouble("DpmPrcnt"),
                DownPaymentType = rs.GetValueAsString("Posted"),
                DpmAppl = rs.GetValueAsDouble("DpmAppl"),
                DpmApplFc = rs.GetValueAsDouble("DpmApplFC"),
                DpmApplSc = rs.GetValueAsDouble("DpmApplSC"),
                DpmAppVat = rs.GetValueAsDouble("DpmAppVat"),
                DpmAppVatF = rs.GetValueAsDouble("DpmAppVatF"),
                DpmAppVatS = rs.GetValueAsDouble("DpmAppVatS"),
                DpmDrawn = rs.GetValueAsString("DpmDrawn"),
                DpmStatus = rs.GetValueAsString("DpmStatus"),
                DpmVat = rs.GetValueAsDouble("DpmVat"),
                DpmVatFc = rs.GetValueAsDouble("DpmVatFC"),
                DpmVatSc = rs.GetValueAsDouble("DpmVatSC"),
                DraftKey = rs.GetValueAsInteger("draftKey"),
                DunnLevel = rs.GetValueAsInteger("DunnLevel"),
                DutyStatus = rs.GetValueAsString("DutyStatus"),
                Excised = rs.GetValueAsString("Excised"),
                ExcRefDate = rs.GetValueAsDateTimeEx("ExcRefDate"),
                ExcRmvTime = rs.GetValueAsString("ExcRmvTime"),

                ExemptionValidityDateFrom = rs.GetValueAsDateTimeEx("FromDate"),
                ExemptionValidityDateTo = rs.GetValueAsDateTimeEx("ToDate"),
                ExpAn = rs.GetValueAsDouble("ExpAnSum"),
                ExpAnFc = rs.GetValueAsDouble("ExpAnFrgn"),
                ExpAnSc = rs.GetValueAsDouble("ExpAnSys"),
                ExpAppl = rs.GetValueAsDouble("ExpAppl"),
                ExpApplFc = rs.GetValueAsDouble("ExpApplFC"),
                ExpApplSc = rs.GetValueAsDouble("ExpApplSC"),
                Exported = rs.GetValueAsString("Exported"),
                ExptVat = rs.GetValueAsDouble("ExptVat"),
                ExptVatFc = rs.GetValueAsDouble("ExptVAtFC"),
                ExptVatSc = rs.GetValueAsDouble("ExptVAtSC"),
                ExternalCorrectedDocNum = rs.GetValueAsString("CorrExt"),
                ExtraDays = rs.GetValueAsInteger("ExtraDays"),
                ExtraMonth = rs.GetValueAsInteger("ExtraMonth"),
                FatherCard = rs.GetValueAsString("FatherCard"),
                FatherType = rs.GetValueAsString("FatherType"),
                FederalTaxId = rs.GetValueAsString("LicTradNum"),
                Filler = rs.GetValueAsString("Filler"),
                FinancialPeriod = rs.GetValueAsInteger("FinncPriod"),
                Flags = rs.GetValueAsInteger("Flags"),
                FlwRefDate = rs.GetValueAsDateTimeEx("FlwRefDate"),
                FlwRefNum = rs.GetValueAsString("FlwRefNum"),
                FolioNumber = rs.GetValueAsInteger("FolioNum"),
                FolioPrefixString = rs.GetValueAsString("FolioPref"),
                Form1099 = rs.GetValueAsInteger("Form1099"),
                GrossBase = rs.GetValueAsInteger("GrossBase"),
                GrossProfit = rs.GetValueAsDouble("GrosProfit"),
                GrossProfitFc = rs.GetValueAsDouble("GrosProfFC"),
                GrossProfSy = rs.GetValueAsDouble("GrosProfSy"),
                GtsChecker = rs.GetValueAsInteger("Checker"),
                GtsPayee = rs.GetValueAsInteger("Payee"),
                HandWritten = rs.GetValueAsString("Handwrtten"),
                ImportEnt = rs.GetValueAsInteger("ImportEnt"),
                ImportFileNum = rs.GetValueAsInteger("LndCstNum"),
                Indicator = rs.GetValueAsString("Indicator"),
                Instance = rs.GetValueAsInteger("Instance"),
                InsuranceOperation347 = rs.GetValueAsString("InsurOp347"),
                InvntDirec = rs.GetValueAsString("InvntDirec"),
                JournalMemo = rs.GetValueAsString("JrnlMemo"),
                KvVatCode = rs.GetValueAsString("KVVATCode"),
                LanguageCode = rs.GetValueAsInteger("LangCode"),
                LastPmnTyp = rs.GetValueAsString("LastPmnTyp"),
                LogInstanc = rs.GetValueAsInteger("LogInstanc"),
                LpgFolioN = rs.GetValueAsInteger("LPgFolioN"),
                LyPmtAt = rs.GetValueAsDouble("LYPmtAt"),
                LyPmtAtFc = rs.GetValueAsDouble("LYPmtAtFC"),
                LyPmtAtSc = rs.GetValueAsDouble("LYPmtAtSC"),
                ManualNumber = rs.GetValueAsString("ManualNum"),
                Max1099 = rs.GetValueAsDouble("Max1099"),
                MaximumCashDiscount = rs.GetValueAsString("MaxDscn"),
                MInvDate = rs.GetValueAsDateTimeEx("MInvDate"),
                MInvNum = rs.GetValueAsInteger("MInvNum"),
                NbSbVatFc = rs.GetValueAsDouble("NbSbVATFC"),
                NCorrInv = rs.GetValueAsInteger("NCorrInv"),
                NetProcedure = rs.GetValueAsString("NetProc"),
                NnSbVat = rs.GetValueAsDouble("NnSbVAt"),
                NnSbVatSc = rs.GetValueAsDouble("NnSbVAtSc"),
                NtsApprNo = rs.GetValueAsString("NTSApprNo"),
                NtsApprov = rs.GetValueAsString("NTSApprov"),
                NtseTaxNo = rs.GetValueAsString("NTSeTaxNo"),
                NtsWebSite = rs.GetValueAsInteger("NTSWebsite"),
                ObjectType = rs.GetValueAsString("ObjType"),
                OpenForLaC = rs.GetValueAsString("OpenForLaC"),
                OpeningRemarks = rs.GetValueAsString("Header"),
                PaidSum = rs.GetValueAsDouble("PaidSum"),
                PaidSumFc = rs.GetValueAsDouble("PaidSumFc"),
                PaidSumSc = rs.GetValueAsDouble("PaidSumSc"),
                PaidToDate = rs.GetValueAsDouble("PaidToDate"),
                PaidToDateFc = rs.GetValueAsDouble("PaidFC"),
                PaidToDateSc = rs.GetValueAsDouble("PaidSys"),
                PartialSupply = rs.GetValueAsString("PartSupply"),
                PayDuMonth = rs.GetValueAsString("PayDuMonth"),
                PaymentBlockEntry = rs.GetValueAsInteger("PayBlckRef"),
                PaymentBlock = rs.GetValueAsString("PayBlock"),
                PaymentGroupCode = rs.GetValueAsInteger("GroupNum"),
                PaymentMethod = rs.GetValueAsString("PeyMethod"),
                PaymentReference = rs.GetValueAsString("PaymentRef"),
                PayToBankAccountNo = rs.GetValueAsString("BnkAccount"),
                PayToBankBranch = rs.GetValueAsString("BnkBranch"),
                PayToBankCode = rs.GetValueAsString("BankCode"),
                PayToBankCountry = rs.GetValueAsString("BnkCntry"),
                PayToCode = rs.GetValueAsString("PayToCode"),
                PeriodIndicator = rs.GetValueAsString("PIndicator"),
                Pick = rs.GetValueAsString("Pick"),
                PickRemark = rs.GetValueAsString("PickRmrk"),
                PickStatus = rs.GetValueAsString("PickStatus"),
                PoPrss = rs.GetValueAsString("PoPrss"),
                Printed = rs.GetValueAsString("Printed"),
                Project = rs.GetValueAsString("Project"),
                ReceiptNum = rs.GetValueAsInteger("ReceiptNum"),
                Reference1 = rs.GetValueAsString("Ref1"),
                Reference2 = rs.GetValueAsString("Ref2"),
                RequriedDate = rs.GetValueAsDateTimeEx("ReqDate"),
                Reserve = rs.GetValueAsString("Reserve"),
                ReserveInvoice = rs.GetValueAsString("isIns"),
                ResidenNum = rs.GetValueAsString("ResidenNum"),
                RetInvoice = rs.GetValueAsString("RetInvoice"),
                RevisionPo = rs.GetValueAsString("RevisionPo"),
		        Rounding = rs.GetValueAsString("Rounding"),

                RoundingDiffAmount = rs.GetValueAsDouble("RoundDif"),
                RoundingDiffAmountFc = rs.GetValueAsDouble("RoundDifFC"),
                RoundingDiffAmountSc = rs.GetValueAsDouble("RoundDifSy"),
                SalesPersonCode = rs.GetValueAsInteger("SlpCode"),
                Segment = rs.GetValueAsInteger("Segment"),
                SelfInv = rs.GetValueAsString("selfInv"),
                SequenceCode = rs.GetValueAsInteger("SeqCode"),
                SequenceModel = rs.GetValueAsString("Model"),
                SequenceSerial = rs.GetValueAsInteger("Serial"),
                Series = rs.GetValueAsInteger("Series"),
                SeriesString = rs.GetValueAsString("SeriesStr"),
                ServiceGrossProfitPercent = rs.GetValueAsDouble("SrvGpPrcnt"),
                ShipToCode = rs.GetValueAsString("ShipToCode"),
                ShipToOw = rs.GetValueAsString("ShipToOW"),
                ShowScn = rs.GetValueAsString("ShowSCN"),
                StampNum = rs.GetValueAsString("StampNum"),
                StationId = rs.GetValueAsInteger("StationId"),
                Submitted = rs.GetValueAsString("submitted"),
                SubSeriesString = rs.GetValueAsString("SubStr"),
                SumAbsId = rs.GetValueAsInteger("SumAbsId"),
                SummeryType = rs.GetValueAsString("SummryType"),
                SumRptDate = rs.GetValueAsDateTimeEx("SumRptDate"),
                SysRate = rs.GetValueAsDouble("SysRate"),
                TaxDate = rs.GetValueAsDateTimeEx("TaxDate"),
                TaxExemptionLetterNum = rs.GetValueAsString("LetterNum"),
                TrackingNumber = rs.GetValueAsString("TrackNo"),
                TaxOnExAp = rs.GetValueAsDouble("TaxOnExAp"),
                TaxOnExApF = rs.GetValueAsDouble("TaxOnExApF"),
                TaxOnExApS = rs.GetValueAsDouble("TaxOnExApS"),
                TaxOnExp = rs.GetValueAsDouble("TaxOnExp"),
                TaxOnExpFc = rs.GetValueAsDouble("TaxOnExpFc"),
                TaxOnExpSc = rs.GetValueAsDouble("TaxOnExpSc"),
                TotalDiscount = rs.GetValueAsDouble("DiscSum"),
                TotalEqualizationTax = rs.GetValueAsDouble("EquVatSum"),
                TotalEqualizationTaxFc = rs.GetValueAsDouble("EquVatSumF"),
                TotalEqualizationTaxSc = rs.GetValueAsDouble("EquVatSumS"),
                TotalExpFc = rs.GetValueAsDouble("TotalExpFC"),
                TotalExpns = rs.GetValueAsDouble("TotalExpns"),
                TotalExpSc = rs.GetValueAsDouble("TotalExpSC"),
                Transfered = rs.GetValueAsString("Transfered"),
                TransNum = rs.GetValueAsInteger("TransId"),
                TransportationsCode = rs.GetValueAsInteger("TrnspCode"),
                TxInvRptDt = rs.GetValueAsDateTimeEx("TxInvRptDt"),
                TxInvRptNo = rs.GetValueAsString("TxInvRptNo"),
                VatDate = rs.GetValueAsDateTimeEx("VatDate"),
                VatJeNum = rs.GetValueAsInteger("VatJENum"),
                VatPaid = rs.GetValueAsDouble("VatPaid"),
                VatPaidFc = rs.GetValueAsDouble("VatPaidFC"),
                VatPaidSc = rs.GetValueAsDouble("VatPaidSys"),
                VatPercent = rs.GetValueAsDouble("VatPercent"),
                VatRegNum = rs.GetValueAsString("VATRegNum"),
                VatSum = rs.GetValueAsDouble("VatSum"),
                VatSumFc = rs.GetValueAsDouble("VatSumFC"),
                VatSumSys = rs.GetValueAsDouble("VatSumSy"),
                VersionNum = rs.GetValueAsString("VersionNum"),
                Volume = rs.GetValueAsDouble("Volume"),
                VolumeUnit = rs.GetValueAsInteger("VolUnit"),
                WarehouseUpdateType = rs.GetValueAsString("InvntSttus"),
                WddStatus = rs.GetValueAsString("WddStatus"),

                Weight = rs.GetValueAsDouble("Weight"),
                WeightUnit = rs.GetValueAsInteger("WeightUnit"),
                WtAmount = rs.GetValueAsDouble("WTSum"),
                WtAmountFc = rs.GetValueAsDouble("WTSumFC"),
                WtAmountSc = rs.GetValueAsDouble("WTSumSC"),
                WtApplied = rs.GetValueAsDouble("WtApplied"),
                WtAppliedFc = rs.GetValueAsDouble("WtAppliedF"),
                WtAppliedSc = rs.GetValueAsDouble("WtAppliedS"),
                WtDetails = rs.GetValueAsString("WtDetails"),
                WtExemptedAmount = rs.GetValueAsDouble("ExepAmnt"),
                WtExemptedAmountFc = rs.GetValueAsDouble("ExepAmntFC"),
                WtExemptedAmountSc = rs.GetValueAsDouble("ExepAmntSC"),
                WtNonSubjectAmount = rs.GetValueAsDouble("NnSbAmnt"),
                WtNonSubjectAmountFc = rs.GetValueAsDouble("NbSbAmntFC"),
                WtNonSubjectAmountSc = rs.GetValueAsDouble("NnSbAmntSC")
            };

            // ----------------------------------------------------------
            // UDF support
            // UDFs are detected and added automatically with this step
            // ----------------------------------------------------------
            var udfs = UdfHelper.GetUdfsFromTable(table);
            // Each user-defined field that UdfHelper reports for this table becomes a Udf whose Id
            // is the alias with a U_ prefix; for example, alias Region gives U_Region. The same
            // prefixed name is used to read the column from the raw recordset behind rs. The value
            // comes from the row rs currently points to, which is the row the header properties
            // were read from. No MoveNext is called, so if the filter matched more than one row,
            // only the current one is used. The raw Value object is passed to UdfValue rather than
            // going through the typed getters used above.
            foreach (var item in udfs.Select(sboFunctionsUdf => new Udf
            {
                Id = "U_" + sboFunctionsUdf.Alias, 
                Value = new UdfValue(rs.InnerRecordset.Fields.Item("U_" + sboFunctionsUdf.Alias).Value)
            }))
            {
                // The object initializer above never sets Udfs, so this line relies on Document
                // providing that collection itself. Items are appended in the order UdfHelper
                // returned them. A table with no user-defined fields leaves the collection as
                // Document created it.
                document.Udfs.Add(item);
            }

            // A full, blocking garbage collection is forced on every call once rs is no longer
            // read; UdoController.GetFromDatabase does the same after its read loop. Callers that
            // load many documents in a loop pay for this collection once per document.
            System.GC.Collect();
            // Return the object to the caller
            return document;
        }

        #endregion
    }
}
