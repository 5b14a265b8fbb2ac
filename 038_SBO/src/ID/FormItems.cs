/*
 * Holds string identifiers for the items on a set of forms, grouped first by form and then by
 * control kind (button, edit text, combo box, folder, matrix and so on). Callers write a path such
 * as FormItems.Documents.EditText.BpCode instead of a bare digit string. Every member is a
 * compile-time constant, so the file has no state, no methods and no call order to respect. The
 * same digit string often recurs under different forms, so an identifier names one item only once
 * its form is known. Matrix groups add an identifier for the grid itself and a nested Columns set
 * for the columns inside it.
 */
namespace SBO.ID
{
    /// <summary>
    /// Declared abstract with only a protected constructor, so it cannot be created with new. Its
    /// nested structs are reached through the type name, and the class acts only as a container for
    /// them. A subclass could still be declared, but it would gain nothing except access to these
    /// same nested types.
    /// </summary>
    public abstract class FormItems
    {
        /// <summary>
        /// Empty and protected: it blocks direct instantiation but still allows derivation, and it
        /// has nothing to initialize because the class declares no instance fields.
        /// </summary>
        protected FormItems() { }

        /// <summary>
        /// Each top-level nested struct stands for one form and holds only further structs or
        /// constants. Const members are implicitly static, so no instance of these structs is ever
        /// needed, and a default instance would carry no data.
        /// </summary>
        public struct Activities
        {
            public struct EditText
            {
                /// <summary>
                /// Values are strings, not integers, and the parentheses around each literal change
                /// nothing. Because these are const, each value is copied into calling assemblies
                /// at compile time, so an edit here reaches other assemblies only after they are
                /// rebuilt. Being const strings, they can also serve as case labels in a switch.
                /// </summary>
                public const string Number = ("5");
                public const string BpCode = ("9");
                public const string BpName = ("10");
                public const string BpType = ("11");
                public const string Telephone = ("15");
                public const string Remarks = ("53");
                public const string Content = ("25");
                public const string Duration = ("78");
                public const string Reminder = ("86");
                public const string LinkedDocumentNumber = ("45");
                public const string PreviousActivity = ("148");
                public const string SourceObjectType = ("143");
                public const string SourceObjectNumber = ("145");
                public const string Street = ("135");
                public const string City = ("136");
                public const string Room = ("141");
            }
        }

        public struct AddonManager
        {
            public struct Button
            {
                public const string Start = ("10");
                public const string Stop = ("11");
            }
        }

        /// <summary>
        /// Range fields come in From/To pairs. The aging reports further down use the same pairing
        /// but have their own values, so a pair cannot be reused across reports.
        /// </summary>
        public struct BpReconciliation
        {
            public struct EditText
            {
                public const string FromBpCode = ("120000008");
                public const string ToBpCode = ("120000077");
            }
        }

        /// <summary>
        /// The largest group. A StaticText entry is often one above its EditText: Code is 5 and 6,
        /// Name 7 and 8, Tel1 43 and 44. The pattern does not always hold (Fax is 47 as edit text
        /// but 50 as static text; MobilePhone is 51 and 48), so each value must be looked up by
        /// name, never computed from a neighbour.
        /// </summary>
        public struct BusinessPartners
        {
            public struct Button
            {
                public const string ContactPersonSetAsDefault = ("115");
                public const string AddressSetAsDefault = ("70");
            }

            /// <summary>
            /// Combo box values do not follow their labels in any fixed way. TaxStatus is 76 here
            /// and 71 in StaticText, PaymentTerms is 75 and 78, and PriceList is 81 and 82.
            /// CurrencyDisplay is a separate combo box from Currency, so code must pick the one it
            /// means.
            /// </summary>
            public struct ComboBox
            {
                public const string Type = ("40");
                public const string Group = ("16");
                public const string Currency = ("11");
                public const string CurrencyDisplay = ("38");
                public const string ShippingType = ("102");
                public const string Project = ("222");
                public const string SalesEmployee = ("52");
                public const string PaymentTerms = ("75");
                public const string PriceList = ("81");
                public const string DunningTerm = ("331");
                public const string CreditCardType = ("153");
                public const string Priority = ("179");
                public const string Holidays = ("283");
                public const string BankCountry = ("215");
                public const string BankBank = ("209");
                public const string BankAccount = ("124");
                public const string Language = ("430");
                public const string TaxStatus = ("76");
            }

            /// <summary>
            /// Some edit texts sit just below their labels (Password 185 with StaticText 184,
            /// WebSite 394 with 395), and others are far apart (UnifiedFederalTaxId 73 with 62).
            /// Use the named constant in every case.
            /// </summary>
            public struct EditText
            {
                public const string Code = ("5");
                public const string Name = ("7");
                public const string WebSite = ("394");
                public const string Password = ("185");
                public const string ForeignName = ("128");
                public const string FederalTaxId = ("41");
                public const string AccountBalance = ("26");
                public const string Deliveries = ("29");
                public const string Orders = ("31");
                public const string Oppotunities = ("149");
                public const string Tel1 = ("43");
                public const string Tel2 = ("45");
                public const string MobilePhone = ("51");
                public const string Fax = ("47");
                public const string Email = ("60");
                public const string FactoringIndicatorCode = ("39");
                public const string FactoringIndicatorName = ("49");
                public const string ContactPerson = ("117");
                public const string IdNo2 = ("113");
                public const string UnifiedFederalTaxId = ("73");
                public const string Remarks = ("108");
                public const string InterestOnArraysProcent = ("97");
                public const string TotalDiscount = ("83");
                public const string CreditLimit = ("85");
                public const string CommitmentLimit = ("87");
            }

            /// <summary>
            /// Tab identifiers are strings of differing length. Sorting them as text would not
            /// match numeric order ("10" for Properties sorts before "3" for General), so never
            /// order or compare them as numbers-in-text.
            /// </summary>
            public struct Folder
            {
                public const string General = ("3");
                public const string ContactPersons = ("13");
                public const string Addresses = ("15");
                public const string PaymentTerms = ("156");
                public const string PaymentRun = ("214");
                public const string Accounting = ("4");
                public const string Properties = ("10");
                public const string Remarks = ("9");
                public const string Attachments = ("1320002081");
            }

            /// <summary>
            /// _UID is the identifier of the grid itself, while Columns holds identifiers of
            /// columns inside it. The two sets are separate: Columns.Name is "1", the same string
            /// as Common.ButtonOk, so a column value passed where an item value is expected would
            /// name a different control.
            /// </summary>
            public struct MatrixAddressValues
            {
                public const string _UID = ("178");
                public struct Columns
                {
                    public const string Name = ("1");
                    public const string Street = ("2");
                    public const string Block = ("3");
                    public const string City = ("4");
                    public const string ZipCode = ("5");
                    public const string County = ("6");
                    public const string State = ("7");
                    public const string Country = ("8");
                    public const string FederalTaxId = ("9");
                }
            }

            /// <summary>
            /// Columns are declared in no numeric order (Id 1, then FirstName, then Title 51), and
            /// some values are much longer than their neighbours. The list cannot be scanned or
            /// stepped through by value.
            /// </summary>
            public struct MatrixContactPersons
            {
                public const string _UID = ("107");
                public struct Columns
                {
                    public const string Id = ("1");
                    public const string FirstName = ("480000057");
                    public const string Title = ("51");
                    public const string MiddleName = ("480000061");
                    public const string Position = ("13");
                    public const string LastName = ("480000059");
                    public const string Address = ("3");
                    public const string Telephone1 = ("4");
                    public const string Telephone2 = ("14");
                    public const string MobilePhone = ("6");
                    public const string Fax = ("7");
                    public const string Pager = ("9");
                    public const string Remarks1 = ("10");
                    public const string Remarks2 = ("11");
                    public const string Email = ("8");
                    public const string Password = ("12");
                }
            }

            /// <summary>
            /// Only the grid's own identifier is defined for this matrix and for MatrixProperties
            /// below. Neither has a nested Columns set here.
            /// </summary>
            public struct MatrixPaymentMethods
            {
                public const string _UID = ("217");
            }

            public struct MatrixProperties
            {
                public const string _UID = ("136");
            }

            /// <summary>
            /// Labels rather than inputs. Several share a name with an EditText or ComboBox in this
            /// form but carry a different value: Code is 6 here and 5 in EditText, and Language is
            /// 431 here and 430 in ComboBox. Choose the group that matches the control you need.
            /// </summary>
            public struct StaticText
            {
                public const string Code = ("6");
                public const string Name = ("8");
                public const string Currency = ("12");
                public const string Group = ("17");
                public const string FactoringIndicator = ("22");
                public const string AccountBalance = ("27");
                public const string Deliveries = ("30");
                public const string Orders = ("32");
                public const string FederalTaxId = ("42");
                public const string Tel1 = ("44");
                public const string Tel2 = ("46");
                public const string MobilePhone = ("48");
                public const string Fax = ("50");
                public const string SalesEmployee = ("59");
                public const string EMail = ("61");
                public const string UnifiedFederalTaxId = ("62");
                public const string AccountsReceivable = ("64");
                public const string TaxStatus = ("71");
                public const string Priority = ("72");
                public const string PaymentTerms = ("78");
                public const string BankCountry = ("80");
                public const string PriceList = ("82");
                public const string TotalDiscountPercentage = ("84");
                public const string CreditLimit = ("86");
                public const string CommitmentLimit = ("88");
                public const string BankAccount = ("90");
                public const string WithholdingTaxPercentage = ("93");
                public const string InterestOnArrearsPercentage = ("98");
                public const string ShippingType = ("101");
                public const string Remarks = ("109");
                public const string IdNo2 = ("114");
                public const string ContactPerson = ("118");
                public const string BankBranch = ("120");
                public const string BankCode = ("122");
                public const string ConsolidatingBp = ("126");
                public const string ForeignName = ("129");
                public const string AverageDelay = ("144");
                public const string Opportunities = ("148");
                public const string CreditCardType = ("150");
                public const string CreditCardNo = ("151");
                public const string CreditCardExpirationDate = ("152");
                public const string TaxGroup = ("182");
                public const string Password = ("184");
                public const string TaxExemptNo = ("189");
                public const string DunningLevel = ("194");
                public const string DunningDate = ("197");
                public const string HouseBankBank = ("208");
                public const string HouseBankAccount = ("216");
                public const string HouseBankBranch = ("220");
                public const string BpProject = ("223");
                public const string Holidays = ("284");
                public const string ControlAccounts = ("292");
                public const string DunningTerm = ("330");
                public const string BpChannelCode = ("333");
                public const string Technician = ("336");
                public const string Territory = ("343");
                public const string TaxCode = ("353");
                public const string BusinessPartnerType = ("358");
                public const string WebSite = ("395");
                public const string Language = ("431");
                public const string AutomaticPosting = ("1250002075");
            }
        }

        /// <summary>
        /// The nested group name Udo is used as it stands. Its Select and Cancel buttons hold "1"
        /// and "2", the same strings as Common.ButtonOk and Common.ButtonCancel.
        /// </summary>
        public struct ChooseFormList
        {
            public struct Udo {
                /// <summary>
                /// Expand and Collaps use 13 and 14, separate from Select and Cancel. The CheckBox,
                /// EditText and Matrix values below (11, 6 and 7) are distinct from these four.
                /// </summary>
                public struct Button {
                    public const string Select = ("1");
                    public const string Cancel = ("2");
                    public const string Expand = ("13");
                    public const string Collaps = ("14");
                }

                public struct CheckBox
                {
                    public const string KeepVisible = ("11");
                }

                public struct EditText
                {
                    public const string Find = ("6");
                }

                public struct Matrix
                {
                    public const string Uid = ("7");
                }
            }
        }

        /// <summary>
        /// Unlike most groups, these two constants sit directly in the struct with no control-kind
        /// level beneath them. A path therefore reads FormItems.Common.ButtonOk rather than going
        /// through a Button struct.
        /// </summary>
        public struct Common
        {
            public const string ButtonOk = ("1");
            public const string ButtonCancel = ("2");
        }

        public struct CustomerEquipmentCard
        {
            public struct EditText
            {
                public const string BpCode = ("48");
                public const string BpName = ("49");
            }
        }

        /// <summary>
        /// Holds exactly the same two values as VendorLiabilitiesAging at the end of the file. The
        /// groups are independent, so changing one does not change the other.
        /// </summary>
        public struct CustomerReceivablesAging
        {
            public struct EditText
            {
                public const string FromBpCode = ("10000004");
                public const string ToBpCode = ("10000006");
            }
        }

        public struct DiscountGroups
        {
            public struct EditText
            {
                public const string BpCode = ("10");
            }
        }

        /// <summary>
        /// Two grids are defined here: item lines under _UID 38 and service lines under _UID 39.
        /// Both number their first column Hash as "0", so the grid identifier is what tells them
        /// apart.
        /// </summary>
        public struct Documents
        {
            /// <summary>
            /// Spelled Checkbox, and Combobox below, in lower case, unlike CheckBox and ComboBox
            /// elsewhere. C# names are case-sensitive, so a path must use the exact casing of the
            /// group it targets.
            /// </summary>
            public struct Checkbox
            {
                public const string ProcurementDocument = ("104");
                public const string SplitPurchaseOrder = ("106");
                public const string NetProcedure = ("125");
                public const string PrintPickingSheet = ("126");
                public const string Approved = ("136");
                public const string AllowPartialDelivery = ("137");
                public const string BlockDunningLetters = ("144");
                public const string PaymentBlock = ("149");
                public const string MaximumCashDiscount = ("151");
                public const string CreateOnlineQuotation = ("540002125");
            }

            public struct Combobox
            {
                public const string DocumentType = ("3");
                public const string ContactPerson = ("85");
                public const string Currency = ("70");
                public const string SummaryType = ("75");
                public const string SalesEmployee = ("20");
                public const string Project = ("157");
                public const string PaymentTerms = ("47");
                public const string PaymentMethod = ("148");
                public const string Language = ("216");
                public const string Series = ("88");
                public const string ShippingType = ("121");
                public const string Indicator = ("120");
                public const string Status = ("81");
            }

            /// <summary>
            /// CopyTo and CopyFrom are consecutive long values. They sit in their own struct rather
            /// than under a Button group, so they are reached as Documents.CopyButtons.
            /// </summary>
            public struct CopyButtons
            {
                public const string CopyTo = ("10000329");
                public const string CopyFrom = ("10000330");
            }

            public struct EditText
            {
                public const string BpCode = ("4");
                public const string Number = ("8");
                public const string BpName = ("54");
                public const string CustomerRefNumber = ("14");
                public const string Comments = ("16");
                public const string PostingDate = ("10");
                public const string DueDate = ("12");
                public const string DeliveryDate = ("12");
                public const string DocumentDiscountPercentage = ("24");
            }

            /// <summary>
            /// Tab identifiers for the document form. Content is 112, Logistics 114 and Accounting
            /// 138, all distinct from the item-lines grid (38) and service-lines grid (39).
            /// </summary>
            public struct Folder
            {
                public const string Content = ("112");
                public const string Logistics = ("114");
                public const string Accounting = ("138");
            }

            /// <summary>
            /// The OcrCode columns count downward: OcrCode is 2004, then OcrCode2 2003, down to
            /// OcrCode5 at 2000. A suffix cannot be turned into an identifier by adding to a base,
            /// so use the named constant.
            /// </summary>
            public struct MatrixItemLines
            {
                public const string _UID = ("38");
                public struct Columns
                {
                    public const string DiscountPercentage = ("15");
                    public const string Project = ("31");
                    public const string SalesEmployee = ("27");
                    public const string ProfitCenter = ("30");
                    public const string WarehouseCode = ("24");
                    public const string VatCode = ("18");
                    public const string Hash = ("0");
                    public const string ItemCode = ("1");
                    public const string BpCatalogNumber = ("2");
                    public const string ItemName = ("3");
                    public const string Barcode = ("4");
                    public const string LineStatus = ("40");
                    public const string LineType = ("257");
                    public const string Quantity = ("11");
                    public const string OcrCode = ("2004");
                    public const string OcrCode2 = ("2003");
                    public const string OcrCode3 = ("2002");
                    public const string OcrCode4 = ("2001");
                    public const string OcrCode5 = ("2000");
                    public const string DeliveredQty = ("10000312");
                    public const string CogsOrcCo2 = ("10002039");
                }
            }

            /// <summary>
            /// Description is "1", the same string as ItemCode in the item-lines grid. This only
            /// works because the two grids have different _UID values.
            /// </summary>
            public struct MatrixServiceLines
            {
                public const string _UID = ("39");
                public struct Columns
                {
                    public const string Hash = ("0");
                    public const string GlAccount = ("94");
                    public const string Description = ("1");
                }
            }
        }

        /// <summary>
        /// A single button identifier placed directly on the struct, so it is reached as
        /// FormItems.DrawDocumentWizard.ButtonFinish.
        /// </summary>
        public struct DrawDocumentWizard
        {
            public const string ButtonFinish = ("49");
        }

        public struct EmployeeMasterData
        {
            public struct EditText
            {
                public const string EmployeeNo = ("33");
            }
        }

        /// <summary>
        /// GoodsIssue and GoodsReceipt below both give their line grid as "13". They are separate
        /// constants in separate groups.
        /// </summary>
        public struct GoodsIssue
        {
            public struct Matrix
            {
                public const string Lines = ("13");
            }
        }

        public struct GoodsReceipt
        {
            public struct Matrix
            {
                public const string Lines = ("13");
            }
        }

        /// <summary>
        /// Every value here, including the option buttons, is identical to OutgoingPayment. The two
        /// groups are kept apart, so a change to one is not carried over to the other.
        /// </summary>
        public struct IncomingPayment
        {
            public struct EditText
            {
                public const string BpCode = ("5");
                public const string BpName = ("32");
                public const string Number = ("3");
                public const string PostingDate = ("10");
                public const string DueDate = ("121");
                public const string DocumentDate = ("90");
                public const string Reference = ("22");
                public const string TransactionNumber = ("52");
                public const string Remarks = ("26");
                public const string JournalRemarks = ("59");
            }

            /// <summary>
            /// The three option buttons are consecutive, 56 to 58, under the same member names in
            /// both payment groups.
            /// </summary>
            public struct OptionButton
            {
                public const string Customer = ("56");
                public const string Supplier = ("57");
                public const string Account = ("58");
            }
        }

        public struct InventoryTransfer
        {
            public struct EditText
            {
                public const string BpCode = ("3");
            }

            public struct Matrix
            {
                public const string Lines = ("23");
            }
        }

        public struct Items
        {
            public struct EditText
            {
                public const string ItemCode = ("5");
                public const string ItemName = ("7");
                public const string BarCode = ("107");
            }
        }

        /// <summary>
        /// The grid is named Uid here, not _UID as in BusinessPartners, Documents and
        /// ProductionOrder, so the member name depends on the group.
        /// </summary>
        public struct JournalEntry
        {
            public struct EditText
            {
                public const string Number = ("141");
            }

            public struct MatrixLines
            {
                public const string Uid = ("76");

                /// <summary>
                /// The same column name can map to different values in different grids. OcrCode2 is
                /// 2001 here but 2003 in Documents item lines, and here OcrCode3 to OcrCode5 run
                /// upward from 2003 to 2005.
                /// </summary>
                public struct Columns
                {
                    public const string Hash = ("0");
                    public const string AcctCode = ("1");
                    public const string AcctName = ("2");
                    public const string Debit = ("5");
                    public const string Credit = ("6");
                    public const string GrossValue = ("73");
                    public const string BaseAmount = ("35");
                    public const string OcrCode2 = ("2001");
                    public const string ProficCenter = ("2006");
                    public const string OcrCode3 = ("2003");
                    public const string OcrCode4 = ("2004");
                    public const string OcrCode5 = ("2005");
                    public const string PayBlock = ("350001046");
                    public const string PayBlockRef = ("350001048");
                }
            }
        }

        public struct LandedCosts
        {
            public struct EditText
            {
                public const string BpCode = ("3");
            }
        }

        /// <summary>
        /// BpCode appears twice, as CheckBox.BpCode ("22") and EditText.BpCode ("3"). Only the
        /// control-kind level in the path tells which one is meant.
        /// </summary>
        public struct LastPricesReport
        {
            public struct CheckBox
            {
                public const string BpCode = ("22");
            }
            public struct EditText
            {
                public const string BpCode = ("3");
                public const string ItemCode = ("4");
            }
        }

        public struct OutgoingPayment
        {
            public struct EditText
            {
                public const string BpCode = ("5");
                public const string BpName = ("32");
                public const string Number = ("3");
                public const string PostingDate = ("10");
                public const string DueDate = ("121");
                public const string DocumentDate = ("90");
                public const string Reference = ("22");
                public const string TransactionNumber = ("52");
                public const string Remarks = ("26");
                public const string JournalRemarks = ("59");
            }

            public struct OptionButton
            {
                public const string Customer = ("56");
                public const string Supplier = ("57");
                public const string Account = ("58");
            }
        }

        public struct PickAndPack
        {
            /// <summary>
            /// The three drawer buttons are declared out of numeric order (Open 7, Released 6,
            /// Picked 8), so their position in the list says nothing about their values.
            /// </summary>
            public struct Button
            {
                public const string GoBackIcon = ("9");
                public const string ReleaseToPickList = ("11");
                public const string Deliver = ("13");
                public const string DrawerOpen = ("7");
                public const string DrawerReleased = ("6");
                public const string DrawerPicked = ("8");
            }
        }

        public struct Picklist
        {
            public struct Button
            {
                public const string Find = ("3");
                public const string Cancel = ("4");
                public const string Deliver = ("56");
                public const string PickAll = ("57");
                public const string ClearAll = ("58");
            }

            public struct Combobox
            {
                public const string User = ("20");
                public const string Status = ("52");
            }

            public struct EditText
            {
                public const string Remarks = ("17");
                public const string PickNumber = ("6");
                public const string PickDate = ("9");
                public const string Picker = ("7");
            }

            /// <summary>
            /// The grid is "11", and its ItemName column is also "11". The column value applies
            /// only inside the grid, and the grid value only among form items.
            /// </summary>
            public struct Matrix
            {
                public const string Uid = ("11");

                public struct Columns
                {
                    public const string ItemCode = ("12");
                    public const string ItemName = ("11");
                    public const string Hash = ("0");
                }
            }

            /// <summary>
            /// Label values differ from their edit texts in both directions: PickNumber is 5 here
            /// and 6 in EditText, and PickDate is 10 here and 9 there.
            /// </summary>
            public struct StaticText
            {
                public const string Remarks = ("17");
                public const string PickNumber = ("5");
                public const string PickDate = ("10");
                public const string User = ("19");
                public const string Picker = ("8");
                public const string Status = ("53");
            }
        }

        public struct ProductionOrder
        {
            public struct EditText
            {
                public const string ProductNumber = ("6");
                public const string ProductDescription = ("8");
                public const string PlannedQuantity = ("12");
                public const string UoM = ("76");
                public const string Warehouse = ("78");
                public const string Number = ("18");
                public const string OrderDate = ("24");
                public const string DueDate = ("26");
                public const string SalesOrder = ("32");
                public const string Customer = ("68");
                public const string Remarks = ("3");
                public const string JournalRemark = ("84");
            }

            /// <summary>
            /// Only the component grid's own identifier is defined; no Columns set is declared for
            /// it.
            /// </summary>
            public struct MatrixComponents
            {
                public const string _UID = ("37");
            }
        }

        /// <summary>
        /// The BpCode edit text has a different value on nearly every form: 4 on Documents, 5 on
        /// the payment forms, 9 here and on Activities, 14 on ServiceCall and 2 on ServiceContract.
        /// The form level in the path is therefore required.
        /// </summary>
        public struct SalesOpportunity
        {
            public struct EditText
            {
                public const string BpCode = ("9");
                public const string BpName = ("11");
                public const string OpportunityName = ("137");
                public const string Number = ("74");
            }
        }

        public struct ServiceCall
        {
            public struct EditText
            {
                public const string BpCode = ("14");
                public const string BpName = ("79");
                public const string Telephone = ("107");
                public const string Subject = ("6");
                public const string Remarks = ("54");
            }
        }

        /// <summary>
        /// BpCode and BpName are "2" and "4" here. Elsewhere those strings are other items, such as
        /// Common.ButtonCancel and Documents.EditText.BpCode.
        /// </summary>
        public struct ServiceContract
        {
            public struct EditText
            {
                public const string BpCode = ("2");
                public const string BpName = ("4");
            }
        }

        public struct SpecialPricesForBusinessPartners
        {
            public struct EditText
            {
                public const string BpCode = ("5");
            }
        }

        /// <summary>
        /// Same From/To values as CustomerReceivablesAging, held separately so each report is
        /// addressed through its own group.
        /// </summary>
        public struct VendorLiabilitiesAging
        {
            public struct EditText
            {
                public const string FromBpCode = ("10000004");
                public const string ToBpCode = ("10000006");
            }
        }
    }
}
