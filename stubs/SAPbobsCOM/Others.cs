// Stand-in for the DI API's Messages (internal messages: OALR with recipients in OAIB and data columns
// in ALR2), Payments (ORCT/OVPM/OPDF), TaxInvoices and ProductionOrders (OWOR with lines WOR1).
using System;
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

        protected override void BeforeAdd()
        {
            if (I("DocNum") == 0) Set("DocNum", Schema.NextNumber(Company, Table, "DocNum"));
            if (Get("DocDate") == null) Set("DocDate", DateTime.Today);
            Set("DocTotal", CashSum + TransferSum);
        }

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
