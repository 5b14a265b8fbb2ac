// Stand-in for the DI API's master data objects: BusinessPartners (with Addresses and ContactEmployees,
// tables OCRD, CRD1, OCPR), Items (OITM with WhsInfo OITW and PriceList ITM1), ItemGroups (OITB) and
// Warehouses (OWHS). Property to column names follow the add-on's own property maps.
using System;
using System.Collections.Generic;
using System.Linq;

namespace SAPbobsCOM
{
    /// <summary>
    /// This declares only part of the DI API's IBusinessPartners members. Members it leaves out,
    /// such as Series, will not compile against this stub even though they exist on the real
    /// interface.
    /// </summary>
    public interface IBusinessPartners
    {
        string AdditionalID { get; set; }
        string Address { get; set; }
        BoYesNoEnum BackOrder { get; set; }
        string BillToState { get; set; }
        string BilltoDefault { get; set; }
        BoYesNoEnum BlockDunning { get; set; }
        string CardCode { get; set; }
        string CardForeignName { get; set; }
        string CardName { get; set; }
        BoCardTypes CardType { get; set; }
        string Cellular { get; set; }
        string ChannelBP { get; set; }
        string City { get; set; }
        int CommissionGroupCode { get; set; }
        double CommissionPercent { get; set; }
        string ContactPerson { get; set; }
        string Country { get; set; }
        double CreditLimit { get; set; }
        string Currency { get; set; }
        double CurrentAccountBalance { get; set; }
        int DefaultTechnician { get; set; }
        double DiscountPercent { get; set; }
        string DunningTerm { get; set; }
        string EmailAddress { get; set; }
        string FatherCard { get; set; }
        BoFatherCardTypes FatherType { get; set; }
        string Fax { get; set; }
        string FederalTaxID { get; set; }
        string FreeText { get; set; }
        BoYesNoEnum Frozen { get; set; }
        DateTime FrozenFrom { get; set; }
        string FrozenRemarks { get; set; }
        DateTime FrozenTo { get; set; }
        int GroupCode { get; set; }
        int LanguageCode { get; set; }
        string MailAddress { get; set; }
        double MaxCommitment { get; set; }
        string Notes { get; set; }
        double OpenDeliveryNotesBalance { get; set; }
        int OpenOpportunities { get; set; }
        double OpenOrdersBalance { get; set; }
        BoYesNoEnum PartialDelivery { get; set; }
        string Password { get; set; }
        int PayTermsGrpCode { get; set; }
        string Phone1 { get; set; }
        string Phone2 { get; set; }
        string Picture { get; set; }
        int PriceListNum { get; set; }
        int Priority { get; set; }
        string ProjectCode { get; set; }
        int SalesPersonCode { get; set; }
        string ShipToDefault { get; set; }
        int ShippingType { get; set; }
        int Territory { get; set; }
        BoYesNoEnum Valid { get; set; }
        DateTime ValidFrom { get; set; }
        string ValidRemarks { get; set; }
        DateTime ValidTo { get; set; }
        string VatGroup { get; set; }
        string Block { get; set; }
        string County { get; set; }
        string DebitorAccount { get; set; }
        string DownPaymentClearAct { get; set; }
        string HouseBank { get; set; }
        string HouseBankAccount { get; set; }
        string HouseBankBranch { get; set; }
        string HouseBankCountry { get; set; }
        string Indicator { get; set; }
        double IntrestRatePercent { get; set; }
        string PeymentMethodCode { get; set; }
        BoYesNoEnum SinglePayment { get; set; }
        BoYesNoEnum CollectionAuthorization { get; set; }
        BPAccountReceivablePayble AccountRecivablePayables { get; }
        BPPaymentMethods BPPaymentMethods { get; }
        BoVatStatus VatLiable { get; set; }
        string Website { get; set; }
        string ZipCode { get; set; }
        BPAddresses Addresses { get; }
        ContactEmployees ContactEmployees { get; }
        UserFields UserFields { get; }
        DataBrowser Browser { get; }
        /// <summary>
        /// The DI API exposes Properties as an indexed COM property, reached through get_Properties
        /// and set_Properties. Here it is an ordinary property returning a PropertyFlags view whose
        /// indexer reads and writes the same QryGroup columns.
        /// </summary>
        PropertyFlags Properties { get; }
        BoYesNoEnum get_Properties(int Index);
        void set_Properties(int Index, BoYesNoEnum value);
        int Add();
        int Update();
        int Remove();
        bool GetByKey(string CardCode);
        string GetAsXML();
    }

    public interface BusinessPartners : IBusinessPartners { }

    public interface BPAccountReceivablePayble
    {
        BoBpAccountTypes AccountType { get; set; }
        string AccountCode { get; set; }
        int Count { get; }
        void Add();
        void SetCurrentLine(int LineNum);
    }

    public interface BPPaymentMethods
    {
        string PaymentMethodCode { get; set; }
        int Count { get; }
        void Add();
        void SetCurrentLine(int LineNum);
    }

    public interface IBPAddresses
    {
        string AddressName { get; set; }
        BoAddressType AddressType { get; set; }
        string BPCode { get; set; }
        string Block { get; set; }
        string BuildingFloorRoom { get; set; }
        string City { get; set; }
        string Country { get; set; }
        string County { get; set; }
        string FederalTaxID { get; set; }
        int RowNum { get; set; }
        string State { get; set; }
        string Street { get; set; }
        string StreetNo { get; set; }
        string TaxCode { get; set; }
        string ZipCode { get; set; }
        int Count { get; }
        UserFields UserFields { get; }
        void Add();
        void Delete();
        void SetCurrentLine(int LineNum);
    }

    public interface BPAddresses : IBPAddresses { }

    public interface IContactEmployees
    {
        string Address { get; set; }
        string CardCode { get; set; }
        string CityOfBirth { get; set; }
        DateTime DateOfBirth { get; set; }
        string E_Mail { get; set; }
        string Fax { get; set; }
        BoGenderTypes Gender { get; set; }
        int InternalCode { get; set; }
        string MobilePhone { get; set; }
        string Name { get; set; }
        string Pager { get; set; }
        string Password { get; set; }
        string Phone1 { get; set; }
        string Phone2 { get; set; }
        string PlaceOfBirth { get; set; }
        string Position { get; set; }
        string Profession { get; set; }
        string Remarks1 { get; set; }
        string Remarks2 { get; set; }
        string Title { get; set; }
        int Count { get; }
        UserFields UserFields { get; }
        void Add();
        void Delete();
        void SetCurrentLine(int LineNum);
    }

    public interface ContactEmployees : IContactEmployees { }

    /// <summary>The 64 yes/no property flags of a business partner or item (QryGroup1 … QryGroup64).</summary>
    public interface PropertyFlags
    {
        BoYesNoEnum this[int Index] { get; set; }
    }

    /// <summary>Walks the records whose keys are the first column of a recordset, loading each.</summary>
    public interface DataBrowser
    {
        Recordset Recordset { get; set; }
        int RecordCount { get; }
        bool EoF { get; }
        bool BoF { get; }
        void MoveFirst();
        void MoveNext();
        void MovePrevious();
        void MoveLast();
    }

    /// <summary>Business partner: OCRD with addresses (CRD1) and contact persons (OCPR).</summary>
    internal class BusinessPartnerObject : BusinessObject, BusinessPartners, PropertyFlags
    {
        readonly AddressLines _addresses;
        readonly ContactLines _contacts;
        readonly AccountLines _accounts;
        readonly PaymentMethodLines _methods;

        public BusinessPartnerObject(CompanyClass company) : base(company, "OCRD", "CardCode")
        {
            _addresses = new AddressLines(this);
            _contacts = new ContactLines(this);
            _accounts = new AccountLines(this);
            _methods = new PaymentMethodLines(this);
            LineSets.Add(_addresses);
            LineSets.Add(_contacts);
            LineSets.Add(_accounts);
            LineSets.Add(_methods);
        }

        public string AdditionalID { get { return S("AddID"); } set { Set("AddID", value); } }
        public string Address { get { return S("Address"); } set { Set("Address", value); } }
        public BoYesNoEnum BackOrder { get { return YN("BackOrder"); } set { Set("BackOrder", value); } }
        public string BillToState { get { return S("State1"); } set { Set("State1", value); } }
        public string BilltoDefault { get { return S("BillToDef"); } set { Set("BillToDef", value); } }
        public BoYesNoEnum BlockDunning { get { return YN("BlockDunn"); } set { Set("BlockDunn", value); } }
        public string CardCode { get { return S("CardCode"); } set { Set("CardCode", value); } }
        public string CardForeignName { get { return S("CardFName"); } set { Set("CardFName", value); } }
        public string CardName { get { return S("CardName"); } set { Set("CardName", value); } }
        public BoCardTypes CardType { get { return CardTypes.Get(S("CardType")); } set { Set("CardType", CardTypes.Code(value)); } }
        public string Cellular { get { return S("Cellular"); } set { Set("Cellular", value); } }
        public string ChannelBP { get { return S("ChannlBP"); } set { Set("ChannlBP", value); } }
        public string City { get { return S("City"); } set { Set("City", value); } }
        public int CommissionGroupCode { get { return I("CommGrCode"); } set { Set("CommGrCode", value); } }
        public double CommissionPercent { get { return D("Commission"); } set { Set("Commission", value); } }
        public string ContactPerson { get { return S("CntctPrsn"); } set { Set("CntctPrsn", value); } }
        public string Country { get { return S("Country"); } set { Set("Country", value); } }
        public double CreditLimit { get { return D("CreditLine"); } set { Set("CreditLine", value); } }
        public string Currency { get { return S("Currency"); } set { Set("Currency", value); } }
        public double CurrentAccountBalance { get { return D("Balance"); } set { Set("Balance", value); } }
        public int DefaultTechnician { get { return I("DfTcnician"); } set { Set("DfTcnician", value); } }
        public double DiscountPercent { get { return D("Discount"); } set { Set("Discount", value); } }
        public string DunningTerm { get { return S("DunTerm"); } set { Set("DunTerm", value); } }
        public string EmailAddress { get { return S("E_Mail"); } set { Set("E_Mail", value); } }
        public string FatherCard { get { return S("FatherCard"); } set { Set("FatherCard", value); } }
        public BoFatherCardTypes FatherType { get { return C<BoFatherCardTypes>("FatherType"); } set { SetChar("FatherType", value); } }
        public string Fax { get { return S("Fax"); } set { Set("Fax", value); } }
        public string FederalTaxID { get { return S("LicTradNum"); } set { Set("LicTradNum", value); } }
        public string FreeText { get { return S("Free_Text"); } set { Set("Free_Text", value); } }
        public BoYesNoEnum Frozen { get { return YN("frozenFor"); } set { Set("frozenFor", value); } }
        public DateTime FrozenFrom { get { return Dt("frozenFrom"); } set { Set("frozenFrom", value); } }
        public string FrozenRemarks { get { return S("FrozenComm"); } set { Set("FrozenComm", value); } }
        public DateTime FrozenTo { get { return Dt("frozenTo"); } set { Set("frozenTo", value); } }
        public int GroupCode { get { return I("GroupCode"); } set { Set("GroupCode", value); } }
        public int LanguageCode { get { return I("LangCode"); } set { Set("LangCode", value); } }
        public string MailAddress { get { return S("MailAddres"); } set { Set("MailAddres", value); } }
        public double MaxCommitment { get { return D("DebtLine"); } set { Set("DebtLine", value); } }
        public string Notes { get { return S("Notes"); } set { Set("Notes", value); } }
        public double OpenDeliveryNotesBalance { get { return D("DNotesBal"); } set { Set("DNotesBal", value); } }
        public int OpenOpportunities { get { return I("OprCount"); } set { Set("OprCount", value); } }
        public double OpenOrdersBalance { get { return D("OrderBalFC"); } set { Set("OrderBalFC", value); } }
        public BoYesNoEnum PartialDelivery { get { return YN("PartDelivr"); } set { Set("PartDelivr", value); } }
        public string Password { get { return S("Password"); } set { Set("Password", value); } }
        public int PayTermsGrpCode { get { return I("GroupNum"); } set { Set("GroupNum", value); } }
        public string Phone1 { get { return S("Phone1"); } set { Set("Phone1", value); } }
        public string Phone2 { get { return S("Phone2"); } set { Set("Phone2", value); } }
        public string Picture { get { return S("Picture"); } set { Set("Picture", value); } }
        public int PriceListNum { get { return I("ListNum"); } set { Set("ListNum", value); } }
        public int Priority { get { return I("Priority"); } set { Set("Priority", value); } }
        public string ProjectCode { get { return S("ProjectCod"); } set { Set("ProjectCod", value); } }
        public int SalesPersonCode { get { return I("SlpCode"); } set { Set("SlpCode", value); } }
        public string ShipToDefault { get { return S("ShipToDef"); } set { Set("ShipToDef", value); } }
        public int ShippingType { get { return I("ShipType"); } set { Set("ShipType", value); } }
        public int Territory { get { return I("Territory"); } set { Set("Territory", value); } }
        public BoYesNoEnum Valid { get { return YN("validFor"); } set { Set("validFor", value); } }
        public DateTime ValidFrom { get { return Dt("validFrom"); } set { Set("validFrom", value); } }
        public string ValidRemarks { get { return S("ValidComm"); } set { Set("ValidComm", value); } }
        public DateTime ValidTo { get { return Dt("ValidTo"); } set { Set("ValidTo", value); } }
        public string VatGroup { get { return S("ECVatGroup"); } set { Set("ECVatGroup", value); } }
        public string Block { get { return S("Block"); } set { Set("Block", value); } }
        public string County { get { return S("County"); } set { Set("County", value); } }
        public string DebitorAccount { get { return S("DebPayAcct"); } set { Set("DebPayAcct", value); } }
        public string DownPaymentClearAct { get { return S("DpmClear"); } set { Set("DpmClear", value); } }
        public string HouseBank { get { return S("HouseBank"); } set { Set("HouseBank", value); } }
        public string HouseBankAccount { get { return S("HousBnkAct"); } set { Set("HousBnkAct", value); } }
        public string HouseBankBranch { get { return S("HousBnkBrn"); } set { Set("HousBnkBrn", value); } }
        public string HouseBankCountry { get { return S("HousBnkCry"); } set { Set("HousBnkCry", value); } }
        public string Indicator { get { return S("Indicator"); } set { Set("Indicator", value); } }
        public double IntrestRatePercent { get { return D("IntrstRate"); } set { Set("IntrstRate", value); } }
        public string PeymentMethodCode { get { return S("PymCode"); } set { Set("PymCode", value); } }
        public BoYesNoEnum SinglePayment { get { return YN("SinglePaym"); } set { Set("SinglePaym", value); } }
        public BoYesNoEnum CollectionAuthorization { get { return YN("CollecAuth"); } set { Set("CollecAuth", value); } }
        public BPAccountReceivablePayble AccountRecivablePayables { get { return _accounts; } }
        public BPPaymentMethods BPPaymentMethods { get { return _methods; } }
        public BoVatStatus VatLiable { get { return C<BoVatStatus>("VatStatus"); } set { SetChar("VatStatus", value); } }
        public string Website { get { return S("IntrntSite"); } set { Set("IntrntSite", value); } }
        public string ZipCode { get { return S("ZipCode"); } set { Set("ZipCode", value); } }

        public BPAddresses Addresses { get { return _addresses; } }
        public ContactEmployees ContactEmployees { get { return _contacts; } }
        public DataBrowser Browser { get { return new Browsing(this, k => GetByKey(Convert.ToString(k))); } }
        public PropertyFlags Properties { get { return this; } }
        public BoYesNoEnum this[int Index] { get { return YN("QryGroup" + Index); } set { Set("QryGroup" + Index, value); } }
        public BoYesNoEnum get_Properties(int Index) { return this[Index]; }
        public void set_Properties(int Index, BoYesNoEnum value) { this[Index] = value; }

        public bool GetByKey(string CardCode) { return Load(CardCode); }

        protected override void BeforeAdd()
        {
            if (S("CardType") == "") Set("CardType", "C");
            Active(this);
        }
    }

    internal class AddressLines : LineSet, BPAddresses
    {
        public AddressLines(BusinessObject owner) : base(owner, "CRD1") { }

        public string AddressName { get { return S("Address"); } set { Set("Address", value); } }
        public BoAddressType AddressType { get { return C<BoAddressType>("AdresType"); } set { SetChar("AdresType", value); } }
        public string BPCode { get { return S("CardCode"); } set { Set("CardCode", value); } }
        public string Block { get { return S("Block"); } set { Set("Block", value); } }
        public string BuildingFloorRoom { get { return S("Building"); } set { Set("Building", value); } }
        public string City { get { return S("City"); } set { Set("City", value); } }
        public string Country { get { return S("Country"); } set { Set("Country", value); } }
        public string County { get { return S("County"); } set { Set("County", value); } }
        public string FederalTaxID { get { return S("LicTradNum"); } set { Set("LicTradNum", value); } }
        public int RowNum { get { return I("LineNum"); } set { Set("LineNum", value); } }
        public string State { get { return S("State"); } set { Set("State", value); } }
        public string Street { get { return S("Street"); } set { Set("Street", value); } }
        public string StreetNo { get { return S("StreetNo"); } set { Set("StreetNo", value); } }
        public string TaxCode { get { return S("TaxCode"); } set { Set("TaxCode", value); } }
        public string ZipCode { get { return S("ZipCode"); } set { Set("ZipCode", value); } }
    }

    /// <summary>Control accounts (CRD3) and payment methods (CRD2) of a business partner.</summary>
    internal class AccountLines : LineSet, BPAccountReceivablePayble
    {
        public AccountLines(BusinessObject owner) : base(owner, "CRD3", "AcctType") { }

        public BoBpAccountTypes AccountType { get { return C<BoBpAccountTypes>("AcctType"); } set { SetChar("AcctType", value); } }
        public string AccountCode { get { return S("AcctCode"); } set { Set("AcctCode", value); } }
    }

    internal class PaymentMethodLines : LineSet, BPPaymentMethods
    {
        public PaymentMethodLines(BusinessObject owner) : base(owner, "CRD2", "PymCode") { }

        public string PaymentMethodCode { get { return S("PymCode"); } set { Set("PymCode", value); } }
    }

    internal class ContactLines : LineSet, ContactEmployees
    {
        public ContactLines(BusinessObject owner) : base(owner, "OCPR", "CntctCode", true) { }

        public string Address { get { return S("Address"); } set { Set("Address", value); } }
        public string CardCode { get { return S("CardCode"); } set { Set("CardCode", value); } }
        public string CityOfBirth { get { return S("BirthCity"); } set { Set("BirthCity", value); } }
        public DateTime DateOfBirth { get { return Dt("BirthDate"); } set { Set("BirthDate", value); } }
        public string E_Mail { get { return S("E_MailL"); } set { Set("E_MailL", value); } }
        public string Fax { get { return S("Fax"); } set { Set("Fax", value); } }
        public BoGenderTypes Gender { get { return C<BoGenderTypes>("Gender"); } set { SetChar("Gender", value); } }
        public int InternalCode { get { return I("CntctCode"); } set { Set("CntctCode", value); } }
        public string MobilePhone { get { return S("Cellolar"); } set { Set("Cellolar", value); } }
        public string Name { get { return S("Name"); } set { Set("Name", value); } }
        public string Pager { get { return S("Pager"); } set { Set("Pager", value); } }
        public string Password { get { return S("Password"); } set { Set("Password", value); } }
        public string Phone1 { get { return S("Tel1"); } set { Set("Tel1", value); } }
        public string Phone2 { get { return S("Tel2"); } set { Set("Tel2", value); } }
        public string PlaceOfBirth { get { return S("BirthPlace"); } set { Set("BirthPlace", value); } }
        public string Position { get { return S("Position"); } set { Set("Position", value); } }
        public string Profession { get { return S("Profession"); } set { Set("Profession", value); } }
        public string Remarks1 { get { return S("Notes1"); } set { Set("Notes1", value); } }
        public string Remarks2 { get { return S("Notes2"); } set { Set("Notes2", value); } }
        public string Title { get { return S("Title"); } set { Set("Title", value); } }
    }

    /// <summary>Item: OITM with its warehouse lines (OITW) and price list lines (ITM1).</summary>
    internal class ItemObject : BusinessObject, Items, PropertyFlags
    {
        readonly WarehouseInfoLines _whs;
        readonly PriceLines _prices;

        public ItemObject(CompanyClass company) : base(company, "OITM", "ItemCode")
        {
            _whs = new WarehouseInfoLines(this);
            _prices = new PriceLines(this);
            LineSets.Add(_whs);
            LineSets.Add(_prices);
            // a new item has a price line for every price list
            _prices.Reset(Schema.Read(company, "SELECT ListNum AS PriceList FROM OPLN ORDER BY ListNum"));
        }

        public BoYesNoEnum AssetItem { get { return YN("AssetItem"); } set { Set("AssetItem", value); } }
        public string BarCode { get { return S("CodeBars"); } set { Set("CodeBars", value); } }
        public BoInventorySystem CostAccountingMethod { get { return C<BoInventorySystem>("EvalSystem"); } set { SetChar("EvalSystem", value); } }
        public string DefaultWarehouse { get { return S("DfltWH"); } set { Set("DfltWH", value); } }
        public string ForeignName { get { return S("FrgnName"); } set { Set("FrgnName", value); } }
        public BoYesNoEnum Frozen { get { return YN("frozenFor"); } set { Set("frozenFor", value); } }
        public DateTime FrozenFrom { get { return Dt("frozenFrom"); } set { Set("frozenFrom", value); } }
        public string FrozenRemarks { get { return S("frozenComm"); } set { Set("frozenComm", value); } }
        public DateTime FrozenTo { get { return Dt("frozenTo"); } set { Set("frozenTo", value); } }
        public BoGLMethods GLMethod { get { return C<BoGLMethods>("GLMethod"); } set { SetChar("GLMethod", value); } }
        public BoYesNoEnum InventoryItem { get { return YN("InvntItem"); } set { Set("InvntItem", value); } }
        public string InventoryUOM { get { return S("InvntryUom"); } set { Set("InvntryUom", value); } }
        public BoYesNoEnum IsPhantom { get { return YN("Phantom"); } set { Set("Phantom", value); } }
        public BoIssueMethod IssueMethod { get { return C<BoIssueMethod>("IssueMthd"); } set { SetChar("IssueMthd", value); } }
        public string ItemCode { get { return S("ItemCode"); } set { Set("ItemCode", value); } }
        public string ItemName { get { return S("ItemName"); } set { Set("ItemName", value); } }
        public ItemTypeEnum ItemType { get { return ItemTypes.Get(S("ItemType")); } set { Set("ItemType", ItemTypes.Code(value)); } }
        public int ItemsGroupCode { get { return I("ItmsGrpCod"); } set { Set("ItmsGrpCod", value); } }
        public string Mainsupplier { get { return S("CardCode"); } set { Set("CardCode", value); } }
        public BoYesNoEnum ManageBatchNumbers { get { return YN("ManBtchNum"); } set { Set("ManBtchNum", value); } }
        public BoYesNoEnum ManageSerialNumbers { get { return YN("ManSerNum"); } set { Set("ManSerNum", value); } }
        public BoYesNoEnum ManageSerialNumbersOnReleaseOnly { get { return YN("ManOutOnly"); } set { Set("ManOutOnly", value); } }
        public BoYesNoEnum ManageStockByWarehouse { get { return YN("ByWh"); } set { Set("ByWh", value); } }
        public int Manufacturer { get { return I("FirmCode"); } set { Set("FirmCode", value); } }
        public double MaxInventory { get { return D("MaxLevel"); } set { Set("MaxLevel", value); } }
        public double MinInventory { get { return D("MinLevel"); } set { Set("MinLevel", value); } }
        public string Picture { get { return S("PicturName"); } set { Set("PicturName", value); } }
        public BoYesNoEnum PurchaseItem { get { return YN("PrchseItem"); } set { Set("PrchseItem", value); } }
        public BoYesNoEnum SalesItem { get { return YN("SellItem"); } set { Set("SellItem", value); } }
        public int ShipType { get { return I("ShipType"); } set { Set("ShipType", value); } }
        public BoYesNoEnum Valid { get { return YN("validFor"); } set { Set("validFor", value); } }
        public DateTime ValidFrom { get { return Dt("validFrom"); } set { Set("validFrom", value); } }
        public string ValidRemarks { get { return S("validComm"); } set { Set("validComm", value); } }
        public DateTime ValidTo { get { return Dt("validTo"); } set { Set("validTo", value); } }
        public double DesiredInventory { get { return D("ReorderQty"); } set { Set("ReorderQty", value); } }
        public double OrderMultiple { get { return D("OrdrMulti"); } set { Set("OrdrMulti", value); } }
        public double MinOrderQuantity { get { return D("MinOrdrQty"); } set { Set("MinOrdrQty", value); } }
        public int LeadTime { get { return I("LeadTime"); } set { Set("LeadTime", value); } }
        public string OrderIntervals { get { return S("OrdrIntrvl"); } set { Set("OrdrIntrvl", value); } }
        public BoPlanningSystem PlanningSystem { get { return C<BoPlanningSystem>("PlaningSys"); } set { SetChar("PlaningSys", value); } }
        public BoProcurementMethod ProcurementMethod { get { return C<BoProcurementMethod>("PrcrmntMtd"); } set { SetChar("PrcrmntMtd", value); } }
        public int CustomsGroupCode { get { return I("CstGrpCode"); } set { Set("CstGrpCode", value); } }
        public string PurchaseVATGroup { get { return S("VatGroupPu"); } set { Set("VatGroupPu", value); } }
        public string PurchasePackagingUnit { get { return S("PurPackMsr"); } set { Set("PurPackMsr", value); } }
        public string PurchaseUnit { get { return S("BuyUnitMsr"); } set { Set("BuyUnitMsr", value); } }
        public double PurchaseFactor1 { get { return D("PurFactor1"); } set { Set("PurFactor1", value); } }
        public double PurchaseFactor2 { get { return D("PurFactor2"); } set { Set("PurFactor2", value); } }
        public double PurchaseFactor3 { get { return D("PurFactor3"); } set { Set("PurFactor3", value); } }
        public double PurchaseFactor4 { get { return D("PurFactor4"); } set { Set("PurFactor4", value); } }
        public string SalesUnit { get { return S("SalUnitMsr"); } set { Set("SalUnitMsr", value); } }
        public string SalesPackagingUnit { get { return S("SalPackMsr"); } set { Set("SalPackMsr", value); } }
        public string SalesVATGroup { get { return S("VatGourpSa"); } set { Set("VatGourpSa", value); } }
        public double SalesFactor1 { get { return D("SalFactor1"); } set { Set("SalFactor1", value); } }
        public double SalesFactor2 { get { return D("SalFactor2"); } set { Set("SalFactor2", value); } }
        public double SalesFactor3 { get { return D("SalFactor3"); } set { Set("SalFactor3", value); } }
        public double SalesFactor4 { get { return D("SalFactor4"); } set { Set("SalFactor4", value); } }
        public double PurchaseQtyPerPackUnit { get { return D("PurPackUn"); } set { Set("PurPackUn", value); } }
        public double SalesQtyPerPackUnit { get { return D("SalPackUn"); } set { Set("SalPackUn", value); } }

        public ItemWarehouseInfo WhsInfo { get { return _whs; } }
        public Items_Prices PriceList { get { return _prices; } }
        public DataBrowser Browser { get { return new Browsing(this, k => GetByKey(Convert.ToString(k))); } }
        public PropertyFlags Properties { get { return this; } }
        public BoYesNoEnum this[int Index] { get { return YN("QryGroup" + Index); } set { Set("QryGroup" + Index, value); } }

        public bool GetByKey(string ItemCode) { return Load(ItemCode); }

        protected override void BeforeAdd() { Active(this); }
    }

    internal class WarehouseInfoLines : LineSet, ItemWarehouseInfo
    {
        public WarehouseInfoLines(BusinessObject owner) : base(owner, "OITW", "WhsCode") { }

        public double Committed { get { return D("IsCommited"); } set { Set("IsCommited", value); } }
        public string CostAccount { get { return S("SaleCostAc"); } set { Set("SaleCostAc", value); } }
        public string DecreasingAccount { get { return S("DecreasAc"); } set { Set("DecreasAc", value); } }
        public string EUExpensesAccount { get { return S("EUExpensAc"); } set { Set("EUExpensAc", value); } }
        public string EURevenuesAccount { get { return S("EURevenuAc"); } set { Set("EURevenuAc", value); } }
        public string ExpenseClearingAct { get { return S("ExpClrAct"); } set { Set("ExpClrAct", value); } }
        public string ExpensesAccount { get { return S("ExpensesAc"); } set { Set("ExpensesAc", value); } }
        public string ForeignExpensAcc { get { return S("FrExpensAc"); } set { Set("FrExpensAc", value); } }
        public string ForeignRevenueAcc { get { return S("FrRevenuAc"); } set { Set("FrRevenuAc", value); } }
        public double InStock { get { return D("OnHand"); } set { Set("OnHand", value); } }
        public string IncreasingAccount { get { return S("IncreasAc"); } set { Set("IncreasAc", value); } }
        public string InventoryAccount { get { return S("BalInvntAc"); } set { Set("BalInvntAc", value); } }
        public double Ordered { get { return D("OnOrder"); } set { Set("OnOrder", value); } }
        public string PriceDifferenceAcc { get { return S("PriceDifAc"); } set { Set("PriceDifAc", value); } }
        public string ReturningAccount { get { return S("ReturnAc"); } set { Set("ReturnAc", value); } }
        public string RevenuesAccount { get { return S("RevenuesAc"); } set { Set("RevenuesAc", value); } }
        public string TransferAccount { get { return S("TransferAc"); } set { Set("TransferAc", value); } }
        public string VarienceAccount { get { return S("VarianceAc"); } set { Set("VarianceAc", value); } }
        public string WarehouseCode { get { return S("WhsCode"); } set { Set("WhsCode", value); } }
    }

    internal class PriceLines : LineSet, Items_Prices
    {
        public PriceLines(BusinessObject owner) : base(owner, "ITM1", "PriceList") { }

        public string Currency { get { return S("Currency"); } set { Set("Currency", value); } }
        public double Price { get { return D("Price"); } set { Set("Price", value); } }
        public int PriceList { get { return I("PriceList"); } set { Set("PriceList", value); } }
    }

    /// <summary>Item group (OITB) and warehouse (OWHS) with their G/L accounts.</summary>
    internal class ItemGroupObject : KeyedObject, ItemGroups
    {
        public ItemGroupObject(CompanyClass company) : base(company, "OITB", "ItmsGrpCod") { AutoKey = "ItmsGrpCod"; }

        public string CostAccount { get { return S("SaleCostAc"); } set { Set("SaleCostAc", value); } }
        public string DecreaseGLAccount { get { return S("DecresGlAc"); } set { Set("DecresGlAc", value); } }
        public string DecreasingAccount { get { return S("DecreasAc"); } set { Set("DecreasAc", value); } }
        public string EUExpensesAccount { get { return S("EUExpensAc"); } set { Set("EUExpensAc", value); } }
        public string EURevenuesAccount { get { return S("EURevenuAc"); } set { Set("EURevenuAc", value); } }
        public string ExchangeRateDifferencesAccount { get { return S("ExchangeAc"); } set { Set("ExchangeAc", value); } }
        public string ExpenseClearingAct { get { return S("ExpClrAct"); } set { Set("ExpClrAct", value); } }
        public string ExpensesAccount { get { return S("ExpensesAc"); } set { Set("ExpensesAc", value); } }
        public string ForeignExpensesAccount { get { return S("FrExpensAc"); } set { Set("FrExpensAc", value); } }
        public string ForeignRevenuesAccount { get { return S("FrRevenuAc"); } set { Set("FrRevenuAc", value); } }
        public string GoodsClearingAccount { get { return S("BalanceAcc"); } set { Set("BalanceAcc", value); } }
        public string GroupName { get { return S("ItmsGrpNam"); } set { Set("ItmsGrpNam", value); } }
        public string IncreaseGLAccount { get { return S("IncresGlAc"); } set { Set("IncresGlAc", value); } }
        public string IncreasingAccount { get { return S("IncreasAc"); } set { Set("IncreasAc", value); } }
        public string InventoryAccount { get { return S("BalInvntAc"); } set { Set("BalInvntAc", value); } }
        public int Number { get { return I("ItmsGrpCod"); } }
        public string PriceDifferencesAccount { get { return S("PriceDifAc"); } set { Set("PriceDifAc", value); } }
        public string ReturningAccount { get { return S("ReturnAc"); } set { Set("ReturnAc", value); } }
        public string RevenuesAccount { get { return S("RevenuesAc"); } set { Set("RevenuesAc", value); } }
        public string TransfersAccount { get { return S("TransferAc"); } set { Set("TransferAc", value); } }
        public string VarianceAccount { get { return S("VarianceAc"); } set { Set("VarianceAc", value); } }
        public string WIPMaterialAccount { get { return S("WipAcct"); } set { Set("WipAcct", value); } }
        public string WIPMaterialVarianceAccount { get { return S("WipVarAcct"); } set { Set("WipVarAcct", value); } }
    }

    internal class WarehouseObject : KeyedObject, Warehouses
    {
        public WarehouseObject(CompanyClass company) : base(company, "OWHS", "WhsCode") { }

        public string CostOfGoodsSold { get { return S("SaleCostAc"); } set { Set("SaleCostAc", value); } }
        public string DecreaseGLAccount { get { return S("DecresGlAc"); } set { Set("DecresGlAc", value); } }
        public string DecreasingAccount { get { return S("DecreasAc"); } set { Set("DecreasAc", value); } }
        public string EUExpensesAccount { get { return S("EUExpensAc"); } set { Set("EUExpensAc", value); } }
        public string EURevenuesAccount { get { return S("EURevenuAc"); } set { Set("EURevenuAc", value); } }
        public string ExchangeRateDifferencesAccount { get { return S("ExchangeAc"); } set { Set("ExchangeAc", value); } }
        public string ExpenseAccount { get { return S("ExpensesAc"); } set { Set("ExpensesAc", value); } }
        public string ExpensesClearingAccount { get { return S("ExpClrAct"); } set { Set("ExpClrAct", value); } }
        public string ForeignExpensesAccount { get { return S("FrExpensAc"); } set { Set("FrExpensAc", value); } }
        public string ForeignRevenuesAcc { get { return S("FrRevenuAc"); } set { Set("FrRevenuAc", value); } }
        public string GoodsClearingAcc { get { return S("BalanceAcc"); } set { Set("BalanceAcc", value); } }
        public string IncreaseGLAccount { get { return S("IncresGlAc"); } set { Set("IncresGlAc", value); } }
        public string IncreasingAcc { get { return S("IncreasAc"); } set { Set("IncreasAc", value); } }
        public string PriceDifferencesAccount { get { return S("PriceDifAc"); } set { Set("PriceDifAc", value); } }
        public string ReturningAccount { get { return S("ReturnAc"); } set { Set("ReturnAc", value); } }
        public string RevenuesAccount { get { return S("RevenuesAc"); } set { Set("RevenuesAc", value); } }
        public string StockAccount { get { return S("BalInvntAc"); } set { Set("BalInvntAc", value); } }
        public string TransfersAcc { get { return S("TransferAc"); } set { Set("TransferAc", value); } }
        public string VarianceAccount { get { return S("VarianceAc"); } set { Set("VarianceAc", value); } }
        public string WIPMaterialAccount { get { return S("WipAcct"); } set { Set("WipAcct", value); } }
        public string WIPMaterialVarianceAccount { get { return S("WipVarAcct"); } set { Set("WipVarAcct", value); } }
        public string WarehouseCode { get { return S("WhsCode"); } set { Set("WhsCode", value); } }
        public string WarehouseName { get { return S("WhsName"); } set { Set("WhsName", value); } }
    }

    internal class Browsing : DataBrowser
    {
        readonly BusinessObject _owner;
        readonly Func<object, bool> _load;

        public Browsing(BusinessObject owner, Func<object, bool> load)
        {
            _owner = owner;
            _load = load;
        }

        public Recordset Recordset
        {
            get { return _owner.BrowserRecordset; }
            set { _owner.BrowserRecordset = value; MoveFirst(); }
        }

        public int RecordCount { get { return Recordset == null ? 0 : Recordset.RecordCount; } }
        public bool EoF { get { return Recordset == null || Recordset.EoF; } }
        public bool BoF { get { return Recordset == null || Recordset.BoF; } }
        public void MoveFirst() { Recordset.MoveFirst(); Load(); }
        public void MoveNext() { Recordset.MoveNext(); Load(); }
        public void MovePrevious() { Recordset.MovePrevious(); Load(); }
        public void MoveLast() { Recordset.MoveLast(); Load(); }

        void Load()
        {
            if (!Recordset.EoF) _load(Recordset.Fields.Item(0).Value);
        }
    }
}
