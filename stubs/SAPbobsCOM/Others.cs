// Stand-in for the DI API's Messages (internal messages: OALR with recipients in OAIB and data columns
// in ALR2), Payments (ORCT/OVPM/OPDF), TaxInvoices and ProductionOrders (OWOR with lines WOR1).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace SAPbobsCOM
{
    public enum BoMsgPriorities { pr_Low = 0, pr_Normal = 1, pr_High = 2 }

    public interface IMessages
    {
        string Subject { get; set; }
        string MessageText { get; set; }
        BoMsgPriorities Priority { get; set; }
        Recipients Recipients { get; }
        void AddDataColumn(string ColumnName, string Link, BoObjectTypes ObjectType, string ObjectKey);
        int Add();
    }

    public interface Messages : IMessages { }

    public interface Recipients
    {
        string UserCode { get; set; }
        BoYesNoEnum SendInternal { get; set; }
        BoYesNoEnum SendEmail { get; set; }
        int Count { get; }
        void Add();
        void SetCurrentLine(int LineNum);
    }

    internal class MessageObject : BusinessObject, Messages
    {
        readonly RecipientLines _recipients;
        readonly LineSet _columns;

        public MessageObject(CompanyClass company) : base(company, "OALR", "Code")
        {
            AutoKey = "Code";
            _recipients = new RecipientLines(this);
            _columns = Lines("ALR2");
            LineSets.Add(_recipients);
        }

        public string Subject { get { return S("Subject"); } set { Set("Subject", value); } }
        public string MessageText { get { return S("UserText"); } set { Set("UserText", value); } }
        public BoMsgPriorities Priority { get { return E<BoMsgPriorities>("Priority"); } set { Set("Priority", value); } }
        public Recipients Recipients { get { return _recipients; } }

        public void AddDataColumn(string ColumnName, string Link, BoObjectTypes ObjectType, string ObjectKey)
        {
            if (_columns.Current.Count > 0) _columns.Add();
            _columns.Set("ColName", ColumnName);
            _columns.Set("Value", Link);
            _columns.Set("ObjType", ((int)ObjectType).ToString());
            _columns.Set("KeyStr", ObjectKey);
        }

        protected override void BeforeAdd()
        {
            Set("MsgDate", DateTime.Now);
            Set("UserSign", Company.Scalar("SELECT INTERNAL_K FROM OUSR WHERE USER_CODE = @p0", Company.UserName));
        }

        class RecipientLines : LineSet, Recipients
        {
            public RecipientLines(BusinessObject owner) : base(owner, "OAIB") { }

            public string UserCode { get { return S("UserCode"); } set { Set("UserCode", value); } }
            public BoYesNoEnum SendInternal { get { return YN("SendIntrnl"); } set { Set("SendIntrnl", value); } }
            public BoYesNoEnum SendEmail { get { return YN("SendEMail"); } set { Set("SendEMail", value); } }
        }
    }

    public interface IPayments
    {
        int DocEntry { get; }
        int DocNum { get; set; }
        string CardCode { get; set; }
        string CardName { get; set; }
        DateTime DocDate { get; set; }
        double CashSum { get; set; }
        double TransferSum { get; set; }
        string TransferAccount { get; set; }
        DateTime TransferDate { get; set; }
        string TransferReference { get; set; }
        string DocCurrency { get; set; }
        DateTime DueDate { get; set; }
        DateTime TaxDate { get; set; }
        string Remarks { get; set; }
        Payments_Invoices Invoices { get; }
        UserFields UserFields { get; }
        int Add();
        int Update();
        int Cancel();
        bool GetByKey(int DocEntry);
    }

    public interface Payments : IPayments { }

    public interface Payments_Invoices
    {
        int DocEntry { get; set; }
        BoRcptInvTypes InvoiceType { get; set; }
        double SumApplied { get; set; }
        int Count { get; }
        void Add();
        void SetCurrentLine(int LineNum);
    }

    /// <summary>A payment (ORCT, OVPM, OPDF) with the documents it pays in RCT2/VPM2/PDF2 (payment key in DocNum).</summary>
    internal class PaymentObject : BusinessObject, Payments
    {
        readonly InvoiceLines _invoices;

        public PaymentObject(CompanyClass company, string table) : base(company, table, "DocEntry")
        {
            AutoKey = "DocEntry";
            _invoices = new InvoiceLines(this, table.Substring(1, 3) + "2");
            LineSets.Add(_invoices);
        }

        public string TransferAccount { get { return S("TrsfrAcct"); } set { Set("TrsfrAcct", value); } }
        public DateTime TransferDate { get { return Dt("TrsfrDate"); } set { Set("TrsfrDate", value); } }
        public string TransferReference { get { return S("TrsfrRef"); } set { Set("TrsfrRef", value); } }
        public string DocCurrency { get { return S("DocCurr"); } set { Set("DocCurr", value); } }
        public DateTime DueDate { get { return Dt("DocDueDate"); } set { Set("DocDueDate", value); } }
        public DateTime TaxDate { get { return Dt("TaxDate"); } set { Set("TaxDate", value); } }
        public Payments_Invoices Invoices { get { return _invoices; } }

        class InvoiceLines : LineSet, Payments_Invoices
        {
            public InvoiceLines(BusinessObject owner, string table) : base(owner, table, "InvoiceId") { ParentKeys = new[] { "DocNum" }; }

            public int DocEntry { get { return I("DocEntry"); } set { Set("DocEntry", value); } }
            public BoRcptInvTypes InvoiceType { get { return E<BoRcptInvTypes>("InvType"); } set { Set("InvType", ((int)value).ToString()); } }
            public double SumApplied { get { return D("SumApplied"); } set { Set("SumApplied", value); } }
        }

        public int DocEntry { get { return I("DocEntry"); } }
        public int DocNum { get { return I("DocNum"); } set { Set("DocNum", value); } }
        public string CardCode { get { return S("CardCode"); } set { Set("CardCode", value); } }
        public string CardName { get { return S("CardName"); } set { Set("CardName", value); } }
        public DateTime DocDate { get { return Dt("DocDate"); } set { Set("DocDate", value); } }
        public double CashSum { get { return D("CashSum"); } set { Set("CashSum", value); } }
        public double TransferSum { get { return D("TrsfrSum"); } set { Set("TrsfrSum", value); } }
        public string Remarks { get { return S("Comments"); } set { Set("Comments", value); } }

        public bool GetByKey(int DocEntry) { return Load(DocEntry); }

        /// <summary>The document tables a payment's lines pay, by invoice type (13 invoice, 14 credit note,
        /// 18 and 19 their purchase kinds, 203 and 204 down payments).</summary>
        static readonly Dictionary<string, string> PaidTables = new Dictionary<string, string>
        {
            { "13", "OINV" }, { "14", "ORIN" }, { "18", "OPCH" }, { "19", "ORPC" }, { "203", "ODPI" }, { "204", "ODPO" }
        };

        /// <summary>Adds the payment as the client posts it: the business partner's name, the sums in local
        /// currency (a foreign currency payment keeps its sum in TrsfrSumFC, at the day's rate), its journal
        /// entry (TransId) and the paid amounts and status of the documents it pays.</summary>
        public override int Add()
        {
            PartnerName();
            if (Get("DocDate") == null) Set("DocDate", DateTime.Today);
            double rate = 1;
            bool fc = false;
            string local = Convert.ToString(Company.Scalar("SELECT MainCurncy FROM OADM"));
            if (S("DocCurr") != "" && !string.Equals(S("DocCurr"), local, StringComparison.OrdinalIgnoreCase))
            {
                var dayRate = Company.Scalar("SELECT Rate FROM ORTT WHERE Currency = @p0 AND date(RateDate) = date(@p1)", S("DocCurr"), Dt("DocDate"));
                if (dayRate == null) return Company.SetError(-10, "Update the exchange rate for " + S("DocCurr"));
                rate = Convert.ToDouble(dayRate, CultureInfo.InvariantCulture);
                fc = true;
                Set("TrsfrSumFC", TransferSum);
                Set("TrsfrSum", TransferSum * rate);
                Set("DocRate", rate);
            }
            Set("TransId", Schema.NextNumber(Company, "OJDT", "TransId"));
            int result = base.Add();
            if (result != 0) return result;
            try
            {
                PostPaid(rate, fc);
            }
            catch (Mono.Data.Sqlite.SqliteException e)
            {
                return Fail(e);
            }
            return result;
        }

        void PostPaid(double rate, bool fc)
        {
            // Only a header row goes into OJDT here, with no debit or credit lines, whereas the DI
            // API posts the payment's journal entry with its lines.
            Company.Execute("INSERT INTO OJDT (TransId, Number, RefDate, Memo) VALUES (@p0, @p0, @p1, @p2)", I("TransId"), Dt("DocDate"), S("Comments"));
            double left = (CashSum + D("TrsfrSum")) / rate;
            foreach (var line in _invoices.Rows.Where(r => r.Count > 0))
            {
                _invoices.Current = line;
                string table;
                if (!PaidTables.TryGetValue(_invoices.S("InvType"), out table)) continue;
                var doc = Schema.Read(Company, "SELECT DocTotal, DocTotalFC, PaidToDate, PaidFC FROM [" + table + "] WHERE DocEntry = @p0", _invoices.I("DocEntry")).FirstOrDefault();
                if (doc == null) continue;
                double total = Convert.ToDouble(doc[fc ? "DocTotalFC" : "DocTotal"] ?? 0.0, CultureInfo.InvariantCulture);
                double paid = Convert.ToDouble(doc[fc ? "PaidFC" : "PaidToDate"] ?? 0.0, CultureInfo.InvariantCulture);
                double applied = _invoices.D("SumApplied") != 0 ? _invoices.D("SumApplied") : Math.Min(total - paid, left);
                left -= applied;
                Company.Execute("UPDATE [" + table + "] SET PaidToDate = IFNULL(PaidToDate, 0) + @p0, PaidFC = IFNULL(PaidFC, 0) + @p1, " +
                                "DocStatus = CASE WHEN @p2 >= @p3 - 0.005 THEN 'C' ELSE DocStatus END WHERE DocEntry = @p4",
                                applied * rate, fc ? applied : 0, paid + applied, total, _invoices.I("DocEntry"));
                Company.Execute("UPDATE [" + _invoices.Table + "] SET SumApplied = @p0 WHERE DocNum = @p1 AND InvoiceId = @p2", applied, I("DocEntry"), _invoices.I("InvoiceId"));
            }
        }

        protected override void BeforeAdd()
        {
            if (I("DocNum") == 0) Set("DocNum", Schema.NextNumber(Company, Table, "DocNum"));
            Set("DocTotal", CashSum + TransferSum);
            int id = 0;
            foreach (var line in _invoices.Rows.Where(r => r.Count > 0))
            {
                line["InvoiceId"] = id++;
                if (!line.ContainsKey("InvType")) line["InvType"] = Table == "OVPM" ? "18" : "13";
            }
        }

        /// <summary>
        /// Cancel here only sets Canceled to Y and saves through Update. It leaves the paid
        /// documents' PaidToDate and status as they are and posts no reversal, whereas the DI API's
        /// Cancel reverses the payment's journal entry and reopens the documents it paid.
        /// </summary>
        public int Cancel()
        {
            Set("Canceled", "Y");
            return Update();
        }
    }

    public interface ITaxInvoices
    {
        int DocEntry { get; }
        bool GetByKey(int DocEntry);
    }

    public interface TaxInvoices : ITaxInvoices { }

    public interface IProductionOrders
    {
        int AbsoluteEntry { get; }
        int DocumentNumber { get; set; }
        string ItemNo { get; set; }
        double PlannedQuantity { get; set; }
        DateTime DueDate { get; set; }
        string Warehouse { get; set; }
        UserFields UserFields { get; }
        int Add();
        int Update();
        bool GetByKey(int DocEntry);
    }

    public interface ProductionOrders : IProductionOrders { }

    internal class ProductionOrderObject : BusinessObject, ProductionOrders
    {
        public ProductionOrderObject(CompanyClass company) : base(company, "OWOR", "DocEntry") { AutoKey = "DocEntry"; }

        public int DocEntry { get { return I("DocEntry"); } }
        public int AbsoluteEntry { get { return I("DocEntry"); } }
        public int DocumentNumber { get { return I("DocNum"); } set { Set("DocNum", value); } }
        public string ItemNo { get { return S("ItemCode"); } set { Set("ItemCode", value); } }
        public double PlannedQuantity { get { return D("PlannedQty"); } set { Set("PlannedQty", value); } }
        public DateTime DueDate { get { return Dt("DueDate"); } set { Set("DueDate", value); } }
        public string Warehouse { get { return S("Warehouse"); } set { Set("Warehouse", value); } }

        public bool GetByKey(int DocEntry) { return Load(DocEntry); }

        /// <summary>
        /// Only the header is filled before adding, and nothing here creates component lines. The
        /// DI API fills a standard production order's components from the item's bill of materials
        /// when none are given.
        /// </summary>
        protected override void BeforeAdd()
        {
            if (I("DocNum") == 0) Set("DocNum", Schema.NextNumber(Company, Table, "DocNum"));
            if (S("Status") == "") Set("Status", "P");
        }
    }

    internal class TaxInvoiceObject : BusinessObject, TaxInvoices
    {
        public TaxInvoiceObject(CompanyClass company, string table) : base(company, table, "DocEntry") { AutoKey = "DocEntry"; }

        public int DocEntry { get { return I("DocEntry"); } }

        public bool GetByKey(int DocEntry) { return Load(DocEntry); }
    }

    internal class JournalEntryObject : BusinessObject, JournalEntries
    {
        public JournalEntryObject(CompanyClass company) : base(company, "OJDT", "TransId") { AutoKey = "TransId"; }

        public bool GetByKey(int JdtNum) { return Load(JdtNum); }
    }
}
