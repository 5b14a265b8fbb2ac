// Stand-in for the ERP client's UI API (SAPbouiCOM): the client's own forms and menus. A client
// form opens on demand (by form type, menu or linked object) with a title, the buttons "1" and "2"
// and, for the forms listed here, the items the jobs read (edit texts, combo boxes, static texts,
// buttons, folders, matrices) bound to the company database's tables; a document's lines matrix
// takes typed lines (38 items, 39 services), a typed partner fills its name, currency and contact
// persons, and a document is saved as the DI API adds one (status, prices, totals). Records of these
// forms and of forms of user-defined objects are found, browsed, loaded, saved and removed here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace SAPbouiCOM
{
    internal static class SystemForms
    {
        private class Known
        {
            public string Type, Title, Menu, ObjectType, Table, Key, Lines;
            // the table of another form's record that the items show and that form saves (the payment means: the payment's)
            public string Record;
            // "uid:Field" an edit text, "uid:Field:combo" a combo box, "uid::static" a static text (no field: unbound),
            // "uid:Field:check" a check box, "uid::folder" a folder, "uid:Field:option:VALUE" an option button (the buttons of
            // one field are a group), "uid::button[:CAPTION]" a button
            public string[] Header = new string[0];
            // "Table:Field": a data source holding the rows whose Field is the record's key; "Table:" all rows;
            // "Table:Field:RowKey": rows written back by their own key when the record is updated
            public string[] Sources = new string[0];
            // "uid:Table:col=Field,…[:COL]" a matrix over a data source (no table: unbound columns) that, with COL, adds
            // an empty row when COL of its last row is filled; "pane:uid,…" items shown on one pane only
            public string[] Matrices = new string[0], Panes = new string[0];
            // "uid:top:height" items the client draws larger than a line
            public string[] Sizes = new string[0];
        }

        /// <summary>The valid values of client combo boxes ("formType/uid"): value=description|… or a query.</summary>
        private static readonly Dictionary<string, string> ComboValues = new Dictionary<string, string>
        {
            { "134/40", "C=Customer|S=Vendor|L=Lead" },
            { "134/79", "SELECT Code, Name FROM OCRY ORDER BY Code" },
            { "134/121", "SELECT BankCode, BankName FROM ODSC ORDER BY BankCode" },
            { "134/215", "SELECT Code, Name FROM OCRY ORDER BY Code" },
            { "134/209", "SELECT BankCode, BankName FROM ODSC ORDER BY BankCode" },
            { "134/16", "SELECT GroupCode, GroupName FROM OCRG ORDER BY GroupCode" },
            { "134/11", "SELECT CurrCode, CurrName FROM OCRN ORDER BY CurrCode" },
            { "134/102", "SELECT TrnspCode, TrnspName FROM OSHP ORDER BY TrnspCode" },
            { "134/430", "SELECT Code, Name FROM OLNG ORDER BY Code" },
            { "134/81", "SELECT ListNum, ListName FROM OPLN ORDER BY ListNum" },
            { "134/283", "SELECT HldCode, HldCode FROM OHLD ORDER BY HldCode" },
            { "134/76", "Y=Liable|N=Exempt|E=EU" },
            { "134/75", "SELECT GroupNum, PymntGroup FROM OCTG ORDER BY GroupNum" },
            { "150/39", "SELECT ItmsGrpCod, ItmsGrpNam FROM OITB ORDER BY ItmsGrpCod" },
            { "150/214", "I=Items|L=Labor|T=Travel" },
            { "150/249", "B=Backflush|M=Manual" },
            { "150/114", "SELECT FirmCode, FirmName FROM OMRC ORDER BY FirmCode" },
            { "150/35", "SELECT TrnspCode, TrnspName FROM OSHP ORDER BY TrnspCode" },
            { "150/149", "SELECT Code, Name FROM OVTG WHERE Category = 'I' ORDER BY Code" },
            { "150/69", "SELECT Code, Name FROM OVTG WHERE Category = 'O' ORDER BY Code" },
            { "150/75", "SELECT UnitCode, UnitName FROM OLGT ORDER BY UnitCode" },
            { "150/51", "SELECT UnitCode, UnitName FROM OLGT ORDER BY UnitCode" },
            { "document/3", "I=Item|S=Service" },
            { "document/20", "SELECT SlpCode, SlpName FROM OSLP ORDER BY SlpCode" },
            { "document/47", "SELECT GroupNum, PymntGroup FROM OCTG ORDER BY GroupNum" },
            { "document/157", "SELECT PrjCode, PrjName FROM OPRJ ORDER BY PrjCode" },
            { "document/121", "SELECT TrnspCode, TrnspName FROM OSHP ORDER BY TrnspCode" },
            { "document/120", "SELECT Code, Name FROM OIDC ORDER BY Code" },
            { "184/3", "23=Sales Quotation|17=Sales Order|15=Delivery|16=Returns|203=A/R Down Payment Invoice|13=A/R Invoice|14=A/R Credit Memo" },
            { "866/13", "1=January|2=February|3=March|4=April|5=May|6=June|7=July|8=August|9=September|10=October|11=November|12=December" },
        };

        // item or service document (3), contact person (85), sales employee (20), project (157), payment terms (47), numbering
        // series (88), shipping type (121), indicator (120), discount (24), the accounting folder (138)
        private static readonly string[] DocumentHeader = { "4:CardCode", "54:CardName", "8:DocNum", "10:DocDate", "12:DocDueDate", "14:NumAtCard", "16:Comments", "29:DocTotal",
            "3:DocType:combo", "85:CntctCode:combo", "20:SlpCode:combo", "157:Project:combo", "47:GroupNum:combo", "88:Series:combo", "121:TrnspCode:combo",
            "120:Indicator:combo", "24:DiscPrcnt", "138::folder" };

        // the payment means: folders checks (3, matrix 28 with the amount 7), bank transfer (4: account 26, sum 34), credit card (5) and
        // cash (6: sum 38); the outgoing form's account 32, the overall amount 12 and in foreign currency 46; bound to the payment
        private static readonly string[] PaymentMeansHeader = { "3::folder", "4::folder", "5::folder", "6::folder", "26:TrsfrAcct", "32:CashAcct", "34:TrsfrSum",
            "38:CashSum", "12:DocTotal", "46:DocTotalFC" };

        // the payment's partner is a customer (option 56) or a vendor (57); a payment on account (37) of an amount (13)
        private static readonly string[] PaymentHeader = { "5:CardCode", "32:CardName", "3:DocNum", "10:DocDate", "26:Comments", "56:DocType:option:C", "57:DocType:option:S",
            "37:PayNoDoc:check", "13:NoDocSum" };

        private static readonly List<Known> Forms = new List<Known>
        {
            new Known
            {
                Type = "134", Title = "Business Partner Master Data", Menu = "2561", ObjectType = "2", Table = "OCRD", Key = "CardCode",
                Header = new[]
                {
                    "5:CardCode", "7:CardName", "40:CardType:combo", "43:Phone1", "60:E_Mail", "79:BankCountr:combo", "121:BankCode:combo", "89:DflAccount:combo",
                    "119:DflBranch", "210000436::static", "210000435:DflBankKey:combo", "117:CntctPrsn", "3::folder", "9::folder", "16:GroupCode:combo", "11:Currency:combo",
                    "102:ShipType:combo", "222:ProjectCod", "345:", "430:LangCode:combo", "97:IntrstRate", "81:ListNum:combo", "83:Discount", "85:CreditLine",
                    "87:DebtLine", "283::combo", "215:BankCountr:combo", "209:BankCode:combo", "124:DflAccount:combo", "76:VatStatus:combo", "183:ECVatGroup",
                    "41:LicTradNum", "394:IntrntSite", "75:GroupNum:combo", "115::button:Set as Default", "271::button"
                },
                Sources = new[] { "OCRB:CardCode", "OPYM:", "OCPR:CardCode:CntctCode", "CRD1:CardCode" },
                // the addresses: their list (69) and their fields (178: name, street, city, zip code, state, country)
                Matrices = new[] { "69::", "178:CRD1:1=Address,2=Street,4=City,5=ZipCode,7=State,8=Country:1" },
                // "Set as Default" (115) under the contact persons
                Panes = new[] { "3:115" }
            },
            new Known
            {
                Type = "150", Title = "Item Master Data", Menu = "3073", ObjectType = "4", Table = "OITM", Key = "ItemCode",
                Header = new[]
                {
                    "5:ItemCode", "7:ItemName", "39:ItmsGrpCod:combo", "163::folder", "214:ItemType:combo", "42:AssetItem:check", "14:InvntItem:check",
                    "13:SellItem:check", "12:PrchseItem:check", "172:Phantom:check", "249:IssueMthd:combo", "114:FirmCode:combo", "35:ShipType:combo",
                    "16:CardCode", "20:BuyUnitMsr", "151:", "153:", "117::combo", "149::combo", "55:", "155:", "157:", "69::combo", "251:InvntryUom",
                    "83:ByWh:check", "88:", "90:MinLevel", "213:MaxLevel",
                    // the sales (66, 54, 61, 67, 71; volume unit 75) and purchase (37, 10, 99, 38, 47; volume unit 51)
                    // dimensions beside button 112
                    "112::button", "66:", "54:", "61:", "67:", "71:", "75::combo", "37:", "10:", "99:", "38:", "47:", "51::combo"
                }
            },
            Document("149", "Sales Quotation", "2049", "23", "OQUT", "QUT1"),
            Document("139", "Sales Order", "2050", "17", "ORDR", "RDR1"),
            Document("140", "Delivery", "2051", "15", "ODLN", "DLN1"),
            Document("180", "Returns", "2052", "16", "ORDN", "RDN1"),
            Document("133", "A/R Invoice", "2053", "13", "OINV", "INV1"),
            Document("179", "A/R Credit Memo", "2055", "14", "ORIN", "RIN1"),
            Document("142", "Purchase Order", "2305", "22", "OPOR", "POR1"),
            Document("143", "Goods Receipt PO", "2306", "20", "OPDN", "PDN1"),
            Document("141", "A/P Invoice", "2308", "18", "OPCH", "PCH1", "128:PaymentRef"),
            Document("65300", "A/R Down Payment Invoice", "2071", "203", "ODPI", "DPI1"),
            Document("181", "A/P Credit Memo", "2309", "19", "ORPC", "RPC1"),
            new Known { Type = "170", Title = "Incoming Payments", Menu = "2817", ObjectType = "24", Table = "ORCT", Key = "DocEntry", Header = PaymentHeader },
            new Known { Type = "426", Title = "Outgoing Payments", Menu = "2818", ObjectType = "46", Table = "OVPM", Key = "DocEntry", Header = PaymentHeader },
            new Known { Type = "866", Title = "Exchange Rates and Indexes", Menu = "3333", Header = new[] { "12::combo", "13::combo" } },
            new Known { Type = "392", Title = "Journal Entry", Menu = "1540", ObjectType = "30", Table = "OJDT", Key = "TransId", Header = new[] { "5:Number", "6:RefDate", "10:Memo" } },
            new Known { Type = "806", Title = "Chart of Accounts", Menu = "1537", ObjectType = "1", Table = "OACT", Key = "AcctCode" },
            new Known { Type = "60100", Title = "Employee Master Data", Menu = "3590", ObjectType = "171", Table = "OHEM", Key = "empID", Header = new[] { "33:empID", "38:firstName", "37:lastName" } },
            new Known { Type = "651", Title = "Activity", Menu = "2563", ObjectType = "33", Table = "OCLG", Key = "ClgCode" },
            new Known { Type = "320", Title = "Sales Opportunity", Menu = "2566", ObjectType = "97", Table = "OOPR", Key = "OpprId" },
            new Known { Type = "60110", Title = "Service Call", Menu = "3587", ObjectType = "191", Table = "OSCL", Key = "callID" },
            new Known { Type = "65211", Title = "Production Order", Menu = "4369", ObjectType = "202", Table = "OWOR", Key = "DocEntry" },
            new Known { Type = "62", Title = "Warehouses - Setup", ObjectType = "64", Table = "OWHS", Key = "WhsCode" },
            new Known
            {
                Type = "60014", Title = "Dunning Wizard", Menu = "2063", Table = "ODWZ", Key = "WizardId",
                // 75 save parameters, 76 save recommendation as draft, 77 print letters and exit, 230000096 execute, print later: one group;
                // Next 80, Back 13, execute 12 and 1320000158
                Header = new[] { "21:WizardName", "22:CreateDate", "75::option:S", "76::option:R", "77::option:P", "230000096::option:E",
                                 "80::button", "13::button", "12::button", "1320000158::button" },
                Sources = new[] { "DWZ2:WizardId" },
                Matrices = new[] { "10:ODWZ:1=WizardName,4=Status", "67:DWZ2:18=CardCode" },
                Panes = new[] { "1:10", "2:21,22", "6:67", "7:75,76,77,230000096,12,1320000158" }
            },
            new Known { Type = "60213", Title = "Layouts" },
            new Known { Type = "146", Title = "Payment Means", Record = "ORCT", Header = PaymentMeansHeader, Matrices = new[] { "28::7=:7" } },
            new Known { Type = "196", Title = "Payment Means", Record = "OVPM", Header = PaymentMeansHeader, Matrices = new[] { "28::7=:7" } },
            // the report type (3, the first chosen) and its caption (10000041)
            new Known { Type = "152", Title = "Open Items List", Header = new[] { "3::combo", "10000041::static" } },
            // the folders of the table format (4), the row format (5) and the document (6)
            new Known { Type = "998", Title = "Form Settings", Header = new[] { "4::folder", "5::folder", "6::folder" } },
            // the query (3), the button beside it (16) and the result (7) below
            new Known { Type = "110", Title = "Query Generator", Header = new[] { "3:", "16::button", "7:" }, Sizes = new[] { "7:150:200" } },
            new Known { Type = "65088", Title = "Line Details", Header = new[] { "5:" } },
            // the document printing selection (menu 2058): the document type (3: the sales documents in the client's order, which the
            // add-on chooses by index), its series (25), only open (6) and only not printed (5), the date (7, 9) and number (11, 13)
            // ranges and the copies (22); OK (1) lists the documents in the results (191)
            new Known { Type = "184", Title = "Document Printing - Selection Criteria", Menu = "2058", Header = new[] { "3::combo", "25::combo", "6::check", "5::check", "7:", "9:", "11:", "13:", "22:" } },
            // the documents the selection lists (see ListDocuments): matrix 3, row number 0, number 1, customer 4, key 6
            new Known { Type = "191", Title = "Document Printing", Matrices = new[] { "3::0=,1=,4=,6=" } },
            new Known { Type = "0", Title = "System Message" },
            new Known { Type = "169", Title = "Main Menu" },
        };

        private static Known Document(string type, string title, string menu, string objectType, string table, string lines, params string[] header)
        {
            return new Known { Type = type, Title = title, Menu = menu, ObjectType = objectType, Table = table, Key = "DocEntry", Lines = lines, Header = DocumentHeader.Concat(header).ToArray() };
        }

        public static string FormTypeOf(BoFormObjectEnum objectType)
        {
            string code = ((int)objectType).ToString(CultureInfo.InvariantCulture);
            var known = Forms.FirstOrDefault(f => f.ObjectType == code);
            return known != null ? known.Type : code;
        }

        /// <summary>One above the highest value of the field in the object's table (1 for an empty table).</summary>
        public static int NextSerialNumber(string fieldName, string objectType)
        {
            var known = Forms.FirstOrDefault(f => f.ObjectType == objectType && f.Table != null);
            string table = known?.Table;
            if (table == null)
            {
                var udo = DiLink.Query("SELECT TableName FROM OUDO WHERE Code = '" + (objectType ?? "").Replace("'", "''") + "'");
                if (udo.Rows.Count == 0) return 1;
                table = "@" + udo.Rows[0][0];
            }
            return NextNumber(table, fieldName.Replace("]", "]]"));
        }

        public static string FormTypeOfMenu(string menuUid)
        {
            return Forms.FirstOrDefault(f => f.Menu == menuUid)?.Type;
        }

        public static string TitleOf(string formType)
        {
            var known = Forms.FirstOrDefault(f => f.Type == formType);
            if (known != null) return known.Title;
            var open = Client.Application.Forms.FirstOfType(formType);
            return open != null && open.Title.Length > 0 ? open.Title : "Form " + formType;
        }

        /// <summary>Gives a client form its title, items and data sources.</summary>
        public static void Build(Form form)
        {
            var known = Forms.FirstOrDefault(f => f.Type == form.TypeEx);
            form.Title = TitleOf(form.TypeEx);
            form.Width = 560;
            form.Height = 420;
            if (form.TypeEx == "60213")
            {
                LayoutList(form);
                return;
            }
            form.Items.Add("1", BoFormItemTypes.it_BUTTON).Top = 380;
            form.Items.Add("2", BoFormItemTypes.it_BUTTON).Top = 380;
            ((Button)form.Items.Item("2").Specific).Caption = "Cancel";
            if (form.TypeEx.StartsWith("UDT_", StringComparison.Ordinal))
            {
                UserTable(form, form.TypeEx.Substring(4));
                return;
            }
            string bound = known?.Table ?? known?.Record;
            var payment = known?.Record == null ? null : Payment(form, known.Record);
            if (payment != null) form.DataSources.DBDataSources.Add(payment);
            bool hasTable = bound != null && (payment != null || TryAddSource(form, bound));
            int top = 5;
            foreach (var entry in known?.Header ?? new string[0])
            {
                var parts = entry.Split(':');
                string kind = parts.Length > 2 ? parts[2] : "edit";
                var item = form.Items.Add(parts[0], kind == "combo" ? BoFormItemTypes.it_COMBO_BOX : kind == "static" ? BoFormItemTypes.it_STATIC
                    : kind == "option" ? BoFormItemTypes.it_OPTION_BUTTON : kind == "check" ? BoFormItemTypes.it_CHECK_BOX
                    : kind == "folder" ? BoFormItemTypes.it_FOLDER : kind == "button" ? BoFormItemTypes.it_BUTTON : BoFormItemTypes.it_EDIT);
                if (kind == "option") item.ValOn = parts[3];
                if (kind == "button" && parts.Length > 3) item.Caption = parts[3];
                // unbound option buttons are one group
                var firstOption = form.Items.All.FirstOrDefault(i => i.Type == BoFormItemTypes.it_OPTION_BUTTON && i != item && !i.DataBind.DataBound);
                if (kind == "option" && parts[1].Length == 0 && firstOption != null) ((OptionBtn)item.Specific).GroupWith(firstOption.UniqueID);
                // the folders of a form are one group
                var firstFolder = form.Items.All.FirstOrDefault(i => i.Type == BoFormItemTypes.it_FOLDER && i != item);
                if (kind == "folder" && firstFolder != null) ((Folder)item.Specific).GroupWith(firstFolder.UniqueID);
                item.Top = top;
                item.Left = 120;
                top += 15;
                if (hasTable && parts[1].Length > 0 && form.DataSources.DBDataSources.Item(bound).Fields.Cast<Field>().Any(f => f.Name.Equals(parts[1], StringComparison.OrdinalIgnoreCase)))
                    item.DataBind.SetBound(true, bound, parts[1]);
                if (kind == "combo") LoadComboValues(known, item);
            }
            if (known == null)
            {
                form.Mode = BoFormMode.fm_OK_MODE;
                return;
            }
            if (known.Table != null) form.BusinessObject.Type = known.ObjectType ?? "";
            foreach (var source in known.Sources)
                if (TryAddSource(form, source.Split(':')[0]) && source.EndsWith(":")) form.DataSources.DBDataSources.Item(source.Split(':')[0]).Query();
            if (form.TypeEx == "134") ContactPersons(form);
            foreach (var parts in known.Matrices.Select(m => m.Split(':')))
            {
                var matrix = (Matrix)form.Items.Add(parts[0], BoFormItemTypes.it_MATRIX).Specific;
                foreach (var col in parts[2].Split(',').Where(c => c.Length > 0).Select(c => c.Split('=')))
                {
                    var column = matrix.Columns.Add(col[0], BoFormItemTypes.it_EDIT);
                    if (parts[1].Length > 0 && col[1].Length > 0) column.DataBind.SetBound(true, parts[1], col[1]);
                }
                if (parts.Length > 3) matrix.NewRowColumn = parts[3];
                matrix.Clear();
            }
            foreach (var pane in known.Panes.Select(p => p.Split(':')))
                foreach (var uid in pane[1].Split(','))
                    form.Items.Item(uid).FromPane = form.Items.Item(uid).ToPane = int.Parse(pane[0], CultureInfo.InvariantCulture);
            foreach (var size in known.Sizes.Select(p => p.Split(':')))
            {
                form.Items.Item(size[0]).Top = int.Parse(size[1], CultureInfo.InvariantCulture);
                form.Items.Item(size[0]).Height = int.Parse(size[2], CultureInfo.InvariantCulture);
            }
            if (known.Table == null)
            {
                if (hasTable && payment == null) form.DataSources.DBDataSources.Item(bound).InsertRecord(0);
                string currency = payment?.Raw("DocCurr", payment.Offset) ?? "";
                if (payment != null) form.Items.Item("46").Visible = currency.Length > 0 && DiLink.Query("SELECT 1 FROM OADM WHERE MainCurncy <> @p0", currency).Rows.Count > 0;
                form.Mode = BoFormMode.fm_OK_MODE;
                foreach (var matrix in form.BoundMatrices) matrix.LoadFromDataSource();
                if (form.TypeEx == "152") ((ComboBox)form.Items.Item("3").Specific).Select(0);
                return;
            }
            if (known.Lines != null && TryAddSource(form, known.Lines))
            {
                var matrixItem = form.Items.Add("38", BoFormItemTypes.it_MATRIX);
                matrixItem.Top = top + 10;
                matrixItem.Height = 200;
                matrixItem.Width = 540;
                var matrix = (Matrix)matrixItem.Specific;
                var fields = form.DataSources.DBDataSources.Item(known.Lines).Fields.Cast<Field>().Select(f => f.Name).ToList();
                // the partner's catalog number (2), the bar code (4), discount (15), tax code (18), warehouse (24), sales employee
                // (27), distribution rule (30), project (31), the row status (40), the row type (257) and a column for each user
                // field of the lines
                foreach (var col in new[] { "0:LineNum", "1:ItemCode", "2:SubCatNum", "3:Dscription", "4:CodeBars", "11:Quantity", "14:Price", "15:DiscPrcnt",
                                            "18:VatGroup", "21:LineTotal", "24:WhsCode", "27:SlpCode", "30:OcrCode", "31:Project", "40:LineStatus", "257:LineType" }
                         .Concat(fields.Where(f => f.StartsWith("U_", StringComparison.OrdinalIgnoreCase)).Select(f => f + ":" + f)))
                {
                    var parts = col.Split(':');
                    var column = matrix.Columns.Add(parts[0], BoFormItemTypes.it_EDIT);
                    column.Title = parts[1];
                    var field = fields.FirstOrDefault(f => f.Equals(parts[1], StringComparison.OrdinalIgnoreCase));
                    if (field != null) column.DataBind.SetBound(true, known.Lines, field);
                }
                // a regular line keeps its row type "R" in its data but shows it empty
                matrix.Columns.Item("257").Shows = value => value == "R" ? "" : value;
                // a line is typed into the empty row at the end; entering its item adds the next
                matrix.NewRowColumn = "1";
                matrix.RowEntered = row => EnteredLine(matrix, row);
                matrix.Clear();
                // a service document's lines (shown instead of 38): the row number (0), the description (1), the G/L account (94)
                var servicesItem = form.Items.Add("39", BoFormItemTypes.it_MATRIX);
                servicesItem.Top = matrixItem.Top;
                servicesItem.Height = 200;
                servicesItem.Width = 540;
                servicesItem.Visible = false;
                var services = (Matrix)servicesItem.Specific;
                foreach (var col in new[] { "0:LineNum", "1:Dscription", "94:AcctCode" }.Select(c => c.Split(':')))
                    services.Columns.Add(col[0], BoFormItemTypes.it_EDIT).DataBind.SetBound(true, known.Lines, col[1]);
                services.NewRowColumn = "1";
                services.Clear();
                if (known.ObjectType != null)
                    foreach (var objectType in new[] { "2", "4", "171" })
                        form.ChooseFromLists.Add(new ChooseFromListCreationParams { UniqueID = objectType, ObjectType = objectType });
            }
            form.Mode = BoFormMode.fm_ADD_MODE;
            if (hasTable) form.DataSources.DBDataSources.Item(known.Table).InsertRecord(0);
            if (hasTable) NewRecord(form);
        }

        /// <summary>The payment means (146, 196) are opened from their payment (170, 426: the form before them) and work on its
        /// record: they show the amount being paid (12: of a new payment the amount on account 13, where 37 is ticked), the
        /// total in foreign currency (46) only for a payment in one, and the sums (34, 38) empty until set. Null when they
        /// follow no payment.</summary>
        private static DBDataSource Payment(Form form, string table)
        {
            var forms = form.Application.Forms;
            var before = forms.Count > 1 ? forms.Item(forms.Count - 2) : null;
            var payment = before != null && before.IsSystem && Forms.Any(f => f.Type == before.TypeEx && f.Table == table) ? before.DataSources.DBDataSources.Find(table) : null;
            if (payment == null || payment.Size == 0) return null;
            if (before.Mode == BoFormMode.fm_ADD_MODE)
                payment.SetValue("DocTotal", payment.Offset, payment.Raw("PayNoDoc", payment.Offset) == "Y" ? payment.Raw("NoDocSum", payment.Offset) : "");
            payment.Unset.UnionWith(new[] { "TrsfrSum", "CashSum" });
            return payment;
        }

        /// <summary>A new document is an item document (3, its lines in 38) in the first numbering series of its object (88),
        /// with no contact persons (85) until its partner is entered. A new business partner is a customer (40).</summary>
        internal static void NewRecord(Form form)
        {
            var partner = form.TypeEx == "134" ? form.DataSources.DBDataSources.Find("OCRD") : null;
            if (partner != null && partner.Size > 0) partner.SetValue("CardType", partner.Offset, "C");
            var known = Forms.FirstOrDefault(f => f.Type == form.TypeEx && f.Lines != null);
            var header = known == null ? null : form.DataSources.DBDataSources.Find(known.Table);
            if (header == null || header.Size == 0) return;
            header.SetValue("DocType", header.Offset, "I");
            ShowLines(form, "I");
            var series = form.Items.Item("88").ValidValues;
            if (series.Count > 0) header.SetValue("Series", header.Offset, series.Item(0).Value);
            Partner(form, header, null);
        }

        /// <summary>A document shows its lines in matrix 38, a service document (type "S") in 39.</summary>
        private static void ShowLines(Form form, string docType)
        {
            if (!form.Items.Exists("39")) return;
            form.Items.Item("38").Visible = docType != "S";
            form.Items.Item("39").Visible = docType == "S";
        }

        /// <summary>What a client document does itself when its partner (4) is typed: it shows the partner's name (54), takes
        /// the partner's currency (the local one for a partner of all currencies "##") and payment terms (47) and offers its
        /// contact persons (85), the partner's default one chosen.</summary>
        public static void Validated(Item item)
        {
            var form = item.Form;
            var known = Forms.FirstOrDefault(f => f.Type == form.TypeEx && f.Lines != null);
            if (!form.IsSystem || known == null || item.UniqueID != "4" || form.Mode == BoFormMode.fm_FIND_MODE) return;
            Partner(form, form.DataSources.DBDataSources.Item(known.Table), item.Value);
        }

        private static void Partner(Form form, DBDataSource header, string cardCode)
        {
            var contacts = form.Items.Item("85").ValidValues;
            contacts.Clear();
            if (cardCode == null) return;
            var partner = DiLink.Query("SELECT CardName, CASE WHEN IFNULL(Currency, '##') = '##' THEN (SELECT MainCurncy FROM OADM) ELSE Currency END, " +
                                       "(SELECT CntctCode FROM OCPR WHERE OCPR.CardCode = OCRD.CardCode AND OCPR.Name = OCRD.CntctPrsn), GroupNum FROM OCRD WHERE CardCode = @p0", cardCode).Rows;
            if (partner.Count == 0) return;
            header.SetValue("CardName", header.Offset, ValueText.Format(partner[0][0]));
            header.SetValue("DocCur", header.Offset, ValueText.Format(partner[0][1]));
            header.SetValue("GroupNum", header.Offset, ValueText.Format(partner[0][3]));
            foreach (var row in DiLink.Query("SELECT CntctCode, Name FROM OCPR WHERE CardCode = @p0 ORDER BY CntctCode", cardCode).Rows)
                contacts.Add(ValueText.Format(row[0]), ValueText.Format(row[1]));
            header.SetValue("CntctCode", header.Offset, ValueText.Format(partner[0][2]));
        }

        /// <summary>What the client fills in a document line when its item is entered, where the line has none yet: the
        /// row type (257, a regular line, shown empty), the item's description (3) and the quantity 1 (11).</summary>
        private static void EnteredLine(Matrix matrix, int row)
        {
            Action<string, Func<string>> fill = (uid, value) =>
            {
                var column = matrix.Columns.Item(uid);
                if (column.GetCell(row - 1).Length == 0) column.SetCell(row - 1, value());
            };
            fill("257", () => "R");
            fill("3", () =>
            {
                var item = DiLink.Query("SELECT ItemName FROM OITM WHERE ItemCode = '" + matrix.Columns.Item("1").GetCell(row - 1).Replace("'", "''") + "'").Rows;
                return item.Count == 0 ? "" : Convert.ToString(item[0][0], CultureInfo.InvariantCulture);
            });
            fill("11", () => "1");
        }

        /// <summary>A user table's window (form type UDT_NAME, from menu 51200): matrix "3" over the table's rows, a
        /// column for each field ("Code", "Name", the user fields), and an empty row for a new entry.</summary>
        private static void UserTable(Form form, string name)
        {
            var rows = form.DataSources.DBDataSources.Add("@" + name);
            rows.Query();
            rows.InsertRecord(rows.Size);
            var matrix = (Matrix)form.Items.Add("3", BoFormItemTypes.it_MATRIX).Specific;
            foreach (Field field in rows.Fields) matrix.Columns.Add(field.Name, BoFormItemTypes.it_EDIT).DataBind.SetBound(true, rows.TableName, field.Name);
            matrix.LoadFromDataSource();
        }

        /// <summary>The partner's contact persons (pane 3): matrix "107" over OCPR, columns "1" the name, "8" the
        /// e-mail and the table's user fields (a combo box where the field has valid values).</summary>
        private static void ContactPersons(Form form)
        {
            var item = form.Items.Add("107", BoFormItemTypes.it_MATRIX);
            item.FromPane = item.ToPane = 3;
            var matrix = (Matrix)item.Specific;
            matrix.Columns.Add("1", BoFormItemTypes.it_EDIT).DataBind.SetBound(true, "OCPR", "Name");
            matrix.Columns.Add("8", BoFormItemTypes.it_EDIT).DataBind.SetBound(true, "OCPR", "E_MailL");
            foreach (var field in form.DataSources.DBDataSources.Item("OCPR").Fields.Cast<Field>().Where(f => f.Name.StartsWith("U_", StringComparison.OrdinalIgnoreCase)))
            {
                var values = DiLink.Query("SELECT FldValue, UFD1.Descr FROM UFD1 JOIN CUFD ON CUFD.TableID = UFD1.TableID AND CUFD.FieldID = UFD1.FieldID " +
                                          "WHERE UFD1.TableID = 'OCPR' AND CUFD.AliasID = '" + field.Name.Substring(2).Replace("'", "''") + "' ORDER BY IndexID").Rows;
                var column = matrix.Columns.Add(field.Name, values.Count > 0 ? BoFormItemTypes.it_COMBO_BOX : BoFormItemTypes.it_EDIT);
                column.DataBind.SetBound(true, "OCPR", field.Name);
                foreach (var row in values)
                    column.ValidValues.Add(Convert.ToString(row[0], CultureInfo.InvariantCulture), Convert.ToString(row[1], CultureInfo.InvariantCulture));
            }
        }

        /// <summary>The client's layout list: the report types (combo "5", the first chosen), the layouts of the
        /// chosen type (matrix "2", column "1" the layout's code), OK "17" and Cancel "16".</summary>
        private static void LayoutList(Form form)
        {
            var combo = form.Items.Add("5", BoFormItemTypes.it_COMBO_BOX);
            foreach (var row in DiLink.Query("SELECT Code, Name FROM RTYP ORDER BY Code").Rows)
                combo.ValidValues.Add(Convert.ToString(row[0], CultureInfo.InvariantCulture), Convert.ToString(row[1], CultureInfo.InvariantCulture));
            form.DataSources.DBDataSources.Add("RDOC");
            var matrixItem = form.Items.Add("2", BoFormItemTypes.it_MATRIX);
            matrixItem.Top = 20;
            matrixItem.Height = 340;
            ((Matrix)matrixItem.Specific).Columns.Add("1", BoFormItemTypes.it_EDIT).DataBind.SetBound(true, "RDOC", "DocCode");
            form.Items.Add("17", BoFormItemTypes.it_BUTTON).Top = 380;
            form.Items.Add("16", BoFormItemTypes.it_BUTTON).Top = 380;
            ((Button)form.Items.Item("17").Specific).Caption = "OK";
            ((Button)form.Items.Item("16").Specific).Caption = "Cancel";
            form.Mode = BoFormMode.fm_OK_MODE;
            if (combo.ValidValues.Count > 0) ((ComboBox)combo.Specific).Select(0);
        }

        /// <summary>What a client form does itself when a combo box value is chosen: a document shows the lines of its type
        /// (3), the layout list shows the layouts of the chosen report type; the document printing selection offers the
        /// series of the chosen type (25: -2 all of them, the first chosen).</summary>
        public static void Chosen(Item combo)
        {
            var form = combo.Form;
            if (form.IsSystem && combo.UniqueID == "3") ShowLines(form, combo.Value);
            if (form.IsSystem && form.TypeEx == "184" && combo.UniqueID == "3")
            {
                var series = form.Items.Item("25");
                series.ValidValues.Clear();
                series.ValidValues.Add("-2", "All");
                series.ValidValues.LoadSeries(combo.Value, BoSeriesMode.sf_View);
                ((ComboBox)series.Specific).Select(0);
            }
            if (!form.IsSystem || form.TypeEx != "60213" || combo.UniqueID != "5" || !form.Items.Exists("2")) return;
            form.DataSources.DBDataSources.Item("RDOC").Query(Equal("TypeCode", combo.Value));
            ((Matrix)form.Items.Item("2").Specific).LoadFromDataSource();
        }

        /// <summary>What the dunning wizard (60014) does itself when a button is pressed: Next (80) and Back (13) go to
        /// the next or previous pane (1 to 7).</summary>
        public static void Pressed(Form form, Item button)
        {
            if (form.TypeEx == "60014" && button.UniqueID == "80") form.PaneLevel = Math.Min(7, form.PaneLevel + 1);
            if (form.TypeEx == "60014" && button.UniqueID == "13") form.PaneLevel = Math.Max(1, form.PaneLevel - 1);
        }

        /// <summary>After the dunning wizard's execute (12, 1320000158): the chosen option becomes the loaded wizard's
        /// status (77, print letters, leaves it) and the wizard closes; after the document printing selection's OK (1)
        /// its documents are listed; false for any other button.</summary>
        public static bool Executed(Form form, Item button)
        {
            if (form.TypeEx == "184" && button.UniqueID == "1")
            {
                ListDocuments(form);
                return true;
            }
            if (form.TypeEx != "60014" || (button.UniqueID != "12" && button.UniqueID != "1320000158")) return false;
            var chosen = new[] { "75", "76", "230000096" }.Select(u => form.Items.Item(u)).FirstOrDefault(o => ((OptionBtn)o.Specific).Selected);
            var wizard = form.DataSources.DBDataSources.Item("ODWZ");
            if (chosen != null && wizard.Size > 0)
                DiLink.Execute("UPDATE ODWZ SET Status = '" + chosen.ValOn + "' WHERE WizardId = " + Literal(wizard.Fields.Item("WizardId"), wizard.Raw("WizardId", 0)));
            Actions.CloseForm(form);
            return true;
        }

        /// <summary>The document printing results (191) list, by number, the documents of the selection's type and series
        /// (-2 all) within its date and number ranges, with "only not printed" (5) those not printed yet; the selection stays open.</summary>
        private static void ListDocuments(Form selection)
        {
            Func<string, string> text = uid => selection.Items.Item(uid).Value;
            // dates as the add-on formats them for the client (dd.MM.yy) or as stored
            Func<string, DateTime?> date = uid => text(uid).Length == 0 ? (DateTime?)null : DateTime.TryParseExact(text(uid), "dd.MM.yy", CultureInfo.InvariantCulture,
                DateTimeStyles.None, out var shown) ? shown : ValueText.ParseDate(text(uid));
            Func<string, object> number = uid => text(uid).Length == 0 ? null : (object)long.Parse(text(uid), CultureInfo.InvariantCulture);
            var table = Forms.FirstOrDefault(f => f.Lines != null && f.ObjectType == text("3"))?.Table;
            if (table == null) throw new ClientException("Choose a document type");
            var found = DiLink.Query("SELECT * FROM [" + table + "] WHERE (@p0 = -2 OR Series = @p0) AND (@p1 IS NULL OR DocDate >= @p1) AND (@p2 IS NULL OR DocDate < @p2)" +
                                     " AND (@p3 IS NULL OR DocNum >= @p3) AND (@p4 IS NULL OR DocNum <= @p4) AND (@p5 = 0 OR IFNULL(Printed, 'N') = 'N') ORDER BY DocNum",
                                     text("25").Length == 0 ? -2 : int.Parse(text("25"), CultureInfo.InvariantCulture), date("7"), date("9")?.AddDays(1), number("11"), number("13"),
                                     ((CheckBox)selection.Items.Item("5").Specific).Checked);
            var results = Actions.OpenSystemForm(selection.Application, "191", null);
            var documents = results.DataSources.DBDataSources.Add(table);
            foreach (var row in found.Rows)
            {
                documents.InsertRecord(documents.Size);
                for (int i = 0; i < row.Length; i++) documents.SetValue(found.Columns[i].Name, documents.Size - 1, ValueText.Format(row[i]));
            }
            var matrix = (Matrix)results.Items.Item("3").Specific;
            foreach (var column in new[] { "1:DocNum", "4:CardCode", "6:DocEntry" }.Select(c => c.Split(':')))
                matrix.Columns.Item(column[0]).DataBind.SetBound(true, table, column[1]);
            matrix.LoadFromDataSource();
        }

        /// <summary>A client combo box's valid values: fixed ones, the rows of a query, (year) the years around this one, a
        /// document's numbering series or (open items list) the kinds of document.</summary>
        private static void LoadComboValues(Known known, Item combo)
        {
            string values, formType = known.Type;
            if (formType == "866" && combo.UniqueID == "12")
                for (int year = DateTime.Today.Year - 25; year <= DateTime.Today.Year + 5; year++) combo.ValidValues.Add(year.ToString(CultureInfo.InvariantCulture), year.ToString(CultureInfo.InvariantCulture));
            else if (known.Lines != null && combo.UniqueID == "88") combo.ValidValues.LoadSeries(known.ObjectType, BoSeriesMode.sf_Add);
            else if (formType == "152" && combo.UniqueID == "3")
                foreach (var document in Forms.Where(f => f.Lines != null))
                    combo.ValidValues.Add((combo.ValidValues.Count + 1).ToString(CultureInfo.InvariantCulture), document.Title);
            else if (!ComboValues.TryGetValue(formType + "/" + combo.UniqueID, out values) && (known.Lines == null || !ComboValues.TryGetValue("document/" + combo.UniqueID, out values))) return;
            else if (values.StartsWith("SELECT", StringComparison.Ordinal))
            {
                foreach (var row in DiLink.Query(values).Rows)
                    if (combo.ValidValues.Find(Convert.ToString(row[0], CultureInfo.InvariantCulture)) == null)
                        combo.ValidValues.Add(Convert.ToString(row[0], CultureInfo.InvariantCulture), Convert.ToString(row[1], CultureInfo.InvariantCulture));
            }
            else
                foreach (var value in values.Split('|')) combo.ValidValues.Add(value.Split('=')[0], value.Split('=')[1]);
        }

        private static bool TryAddSource(Form form, string table)
        {
            try
            {
                form.DataSources.DBDataSources.Add(table);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>The data source holding the form's record (the listed form's table, else a user-defined
        /// object's first data source) and its key field; null when the form has no record.</summary>
        private static DBDataSource Header(Form form, out string key, out Known known)
        {
            known = Forms.FirstOrDefault(f => f.Type == form.TypeEx && f.Table != null);
            key = null;
            // the payment means show the payment's record, which the payment's form keeps
            if (known == null && Forms.Any(f => f.Type == form.TypeEx && f.Record != null)) return null;
            var sources = form.DataSources.DBDataSources.Cast<DBDataSource>().ToList();
            if (sources.Count == 0) return null;
            var table = known?.Table;
            var header = table != null ? sources.FirstOrDefault(s => s.TableName.Equals(table, StringComparison.OrdinalIgnoreCase)) : sources[0];
            if (header == null) return null;
            var names = header.Fields.Cast<Field>().Select(f => f.Name).ToList();
            key = known?.Key ?? (names.Contains("DocEntry") && !(names.Contains("Code") && form.BusinessObject.Type.Length > 0) ? "DocEntry" : "Code");
            return header;
        }

        /// <summary>The data sources holding the record's lines, each with the field that holds the record's key:
        /// a listed form's lines table and further tables, a user-defined object's child tables.</summary>
        private static IEnumerable<KeyValuePair<DBDataSource, string>> Lines(Form form, Known known, string key)
        {
            var sources = form.DataSources.DBDataSources.Cast<DBDataSource>().ToList();
            Func<string, DBDataSource> source = form.DataSources.DBDataSources.Find;
            if (known == null)
                return string.IsNullOrEmpty(form.BusinessObject.Type) ? Enumerable.Empty<KeyValuePair<DBDataSource, string>>()
                    : sources.Skip(1).Where(s => s.TableName.StartsWith("@")).Select(s => new KeyValuePair<DBDataSource, string>(s, key)).ToList();
            var lines = new List<KeyValuePair<DBDataSource, string>>();
            if (known.Lines != null && source(known.Lines) != null) lines.Add(new KeyValuePair<DBDataSource, string>(source(known.Lines), key));
            foreach (var extra in known.Sources.Select(x => x.Split(':')).Where(x => x[1].Length > 0 && source(x[0]) != null))
                lines.Add(new KeyValuePair<DBDataSource, string>(source(extra[0]), extra[1]));
            return lines;
        }

        private static Conditions Equal(string field, string value)
        {
            var conditions = new ConditionsClass();
            var condition = conditions.Add();
            condition.Alias = field;
            condition.CondVal = value;
            return conditions;
        }

        /// <summary>Reads record <paramref name="key"/> into the form's data sources and its matrices bound to
        /// them; false when there is no such record.</summary>
        public static bool LoadRecord(Form form, string key)
        {
            string keyField;
            Known known;
            var header = Header(form, out keyField, out known);
            if (header == null || (known == null && !form.IsSystem && string.IsNullOrEmpty(form.BusinessObject.Type))) return false;
            header.Query(Equal(keyField, key));
            foreach (var lines in Lines(form, known, keyField)) lines.Key.Query(Equal(lines.Value, key));
            foreach (var matrix in form.BoundMatrices) matrix.LoadFromDataSource();
            if (known?.Lines != null && header.Size > 0) ShowLines(form, header.Raw("DocType", 0));
            return header.Size > 0;
        }

        /// <summary>The key of the record a business object's form shows (in OK or update mode), or null.</summary>
        public static string ShownKey(Form form)
        {
            string key;
            Known known;
            var header = Header(form, out key, out known);
            if (header == null || header.Size == 0 || form.BusinessObject.Type.Length == 0 || (form.Mode != BoFormMode.fm_OK_MODE && form.Mode != BoFormMode.fm_UPDATE_MODE)) return null;
            string value = header.Raw(key, Math.Min(header.Offset, header.Size - 1));
            return value.Length == 0 ? null : value;
        }

        /// <summary>Deletes record <paramref name="keyValue"/> of the form from the company database: its row and its lines' rows.</summary>
        public static void DeleteRecord(Form form, string keyValue)
        {
            string key;
            Known known;
            var header = Header(form, out key, out known);
            foreach (var lines in Lines(form, known, key)) DiLink.Execute("DELETE FROM [" + lines.Key.TableName + "] WHERE [" + lines.Value + "] = @p0", keyValue);
            DiLink.Execute("DELETE FROM [" + header.TableName + "] WHERE [" + key + "] = @p0", keyValue);
        }

        /// <summary>Find: the key of the first record (in key order) whose fields equal the values entered in
        /// find mode, or null.</summary>
        public static string FindRecord(Form form)
        {
            string key;
            Known known;
            var header = Header(form, out key, out known);
            if (header == null || header.Size == 0) return null;
            int record = Math.Min(header.Offset, header.Size - 1);
            var conditions = new ConditionsClass();
            foreach (Field field in header.Fields)
            {
                string value = header.Raw(field.Name, record);
                if (value.Length == 0) continue;
                if (conditions.Count > 0) conditions.Item(conditions.Count - 1).Relationship = BoConditionRelationship.cr_AND;
                var condition = conditions.Add();
                condition.Alias = field.Name;
                condition.CondVal = field.Type == BoFieldsType.ft_Date ? ValueText.ParseDate(value).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : value;
            }
            var found = DiLink.Query("SELECT [" + key + "] FROM [" + header.TableName + "]" + conditions.ToWhereClause() + " ORDER BY [" + key + "]");
            return found.Rows.Count == 0 ? null : ValueText.Format(found.Rows[0][0]);
        }

        /// <summary>The key of the record the browse menu goes to (1288 next, 1289 previous, 1290 first, 1291
        /// last; next and previous go round), or null when there is no record.</summary>
        public static string BrowseRecord(Form form, string menuUid)
        {
            string key;
            Known known;
            var header = Header(form, out key, out known);
            if (header == null) return null;
            string current = header.Size == 0 ? "" : header.Raw(key, Math.Min(header.Offset, header.Size - 1));
            string column = "[" + key + "]", from = " FROM [" + header.TableName + "]", literal = Literal(header.Fields.Item(key), current);
            Func<string, string> first = sql => { var rows = DiLink.Query(sql).Rows; return rows.Count == 0 ? null : ValueText.Format(rows[0][0]); };
            string lowest = "SELECT " + column + from + " ORDER BY " + column + " LIMIT 1", highest = "SELECT " + column + from + " ORDER BY " + column + " DESC LIMIT 1";
            switch (menuUid)
            {
                case "1288": return (current.Length > 0 ? first("SELECT " + column + from + " WHERE " + column + " > " + literal + " ORDER BY " + column + " LIMIT 1") : null) ?? first(lowest);
                case "1289": return (current.Length > 0 ? first("SELECT " + column + from + " WHERE " + column + " < " + literal + " ORDER BY " + column + " DESC LIMIT 1") : null) ?? first(highest);
                case "1290": return first(lowest);
                default: return first(highest);
            }
        }

        /// <summary>Writes the record the form shows (its header DB data source, and its lines) to the
        /// company database: a new row in add mode, the changed row in update mode. Returns the
        /// record's key as the client's object key XML.</summary>
        public static string SaveRecord(Form form, bool add)
        {
            if (form.TypeEx.StartsWith("UDT_", StringComparison.Ordinal)) return SaveUserTable(form);
            string key;
            Known known;
            var header = Header(form, out key, out known);
            if (header == null) return "";
            var names = header.Fields.Cast<Field>().Select(f => f.Name).ToList();
            if (header.Size == 0) header.InsertRecord(0);
            int record = Math.Min(header.Offset, header.Size - 1);
            foreach (var counter in new[] { key, "DocNum" })
                if (add && names.Contains(counter) && header.Fields.Item(counter).Type == BoFieldsType.ft_Integer && (header.Raw(counter, record).Length == 0 || header.Raw(counter, record) == "0"))
                    header.SetValue(counter, record, NextNumber(header.TableName, counter).ToString(CultureInfo.InvariantCulture));
            string keyValue = header.Raw(key, record);
            if (keyValue.Length == 0) throw new ClientException("Enter a value in field " + key);
            var lines = known?.Lines == null ? null : form.DataSources.DBDataSources.Find(known.Lines);
            if (lines != null) FillDocument(form, header, record, lines, known.ObjectType);
            if (add && (known?.Table == "OCRD" || known?.Table == "OITM"))
            {
                var data = new SAPbobsCOM.RowAccess { Current = new SAPbobsCOM.Row() };
                foreach (var name in names) data.Current[name] = header.Raw(name, record);
                SAPbobsCOM.BusinessObject.Active(data);
                foreach (var name in names) header.SetValue(name, record, (string)data.Current[name]);
            }
            if (add) Insert(header, record);
            else Update(header, record, key);
            if (known == null && !string.IsNullOrEmpty(form.BusinessObject.Type))
            {
                foreach (var m in form.Items.Cast<Item>().Where(i => i.Type == BoFormItemTypes.it_MATRIX)) ((Matrix)m.Specific).FlushToDataSource();
                foreach (var child in Lines(form, null, key).Select(l => l.Key))
                {
                    DiLink.Execute("DELETE FROM [" + child.TableName + "] WHERE [" + key + "] = " + Literal(child.Fields.Item(key), keyValue));
                    for (int i = 0; i < child.Size; i++)
                    {
                        child.SetValue(key, i, keyValue);
                        child.SetValue("LineId", i, (i + 1).ToString(CultureInfo.InvariantCulture));
                        Insert(child, i);
                    }
                }
            }
            if (lines != null)
            {
                DiLink.Execute("DELETE FROM [" + lines.TableName + "] WHERE [" + key + "] = " + Literal(lines.Fields.Item(key), keyValue));
                for (int i = 0; i < lines.Size; i++)
                {
                    lines.SetValue(key, i, keyValue);
                    if (lines.Fields.Cast<Field>().Any(f => f.Name == "LineNum")) lines.SetValue("LineNum", i, i.ToString(CultureInfo.InvariantCulture));
                    Insert(lines, i);
                }
            }
            // rows of further tables that have a key of their own (contact persons) are written back as shown
            foreach (var extra in (known?.Sources ?? new string[0]).Select(x => x.Split(':')).Where(x => x.Length > 2 && !add))
            {
                var rows = form.DataSources.DBDataSources.Find(extra[0]);
                if (rows == null) continue;
                foreach (var m in form.Items.All.Where(i => i.Type == BoFormItemTypes.it_MATRIX).Select(i => (Matrix)i.Specific))
                    if (m.Columns.All.Any(c => c.DataBind.TableName == rows.TableName)) m.FlushToDataSource();
                for (int i = 0; i < rows.Size; i++)
                    if (rows.Raw(extra[2], i).Length > 0) Update(rows, i, extra[2]);
            }
            return KeyXml(key, keyValue);
        }

        /// <summary>A document takes the lines of the matrix of its type (38 items, 39 services) and what the client fills in a
        /// document it saves, by the DI API's rule: an open document, its posting and due dates and header discount, open regular
        /// lines, a line's price from the partner's price list, the totals.</summary>
        private static void FillDocument(Form form, DBDataSource header, int record, DBDataSource lines, string objectType)
        {
            if (form.Items.Exists("38")) ((Matrix)form.Items.Item(header.Raw("DocType", record) == "S" ? "39" : "38").Specific).FlushToDataSource();
            Func<DBDataSource, int, SAPbobsCOM.Row> read = (source, i) =>
            {
                var row = new SAPbobsCOM.Row();
                foreach (Field f in source.Fields)
                    if (source.Raw(f.Name, i).Length > 0) row[f.Name] = f.Type == BoFieldsType.ft_Date ? (object)ValueText.ParseDate(source.Raw(f.Name, i)) : source.Raw(f.Name, i);
                return row;
            };
            Action<DBDataSource, int, SAPbobsCOM.Row> write = (source, i, row) =>
            {
                foreach (Field f in source.Fields) if (row.ContainsKey(f.Name)) source.SetValue(f.Name, i, ValueText.Format(row[f.Name]));
            };
            var document = read(header, record);
            if (!document.ContainsKey("ObjType")) document["ObjType"] = objectType;
            var rows = Enumerable.Range(0, lines.Size).Select(i => read(lines, i)).ToList();
            SAPbobsCOM.DocumentObject.Fill((SAPbobsCOM.CompanyClass)DiLink.Company, new SAPbobsCOM.RowAccess { Current = document }, rows);
            write(header, record, document);
            for (int i = 0; i < rows.Count; i++) write(lines, i, rows[i]);
        }

        /// <summary>A user table's window writes the table's rows back as shown (a row with no code is left out).</summary>
        private static string SaveUserTable(Form form)
        {
            ((Matrix)form.Items.Item("3").Specific).FlushToDataSource();
            var rows = form.DataSources.DBDataSources.Item(0);
            DiLink.Execute("DELETE FROM [" + rows.TableName + "]");
            for (int i = 0; i < rows.Size; i++)
                if (rows.Raw("Code", i).Length > 0) Insert(rows, i);
            return "";
        }

        /// <summary>Writes record <paramref name="record"/> of the data source as a new row of its table.</summary>
        private static void Insert(DBDataSource source, int record)
        {
            var values = source.Fields.Cast<Field>().Where(f => source.Raw(f.Name, record).Length > 0).ToList();
            DiLink.Execute("INSERT INTO [" + source.TableName + "] (" + string.Join(", ", values.Select(f => "[" + f.Name + "]")) + ") VALUES (" +
                           string.Join(", ", values.Select(f => Literal(f, source.Raw(f.Name, record)))) + ")");
        }

        /// <summary>Writes record <paramref name="record"/> of the data source over its row (found by <paramref name="key"/>):
        /// every field, so one emptied on the form is emptied in the database.</summary>
        private static void Update(DBDataSource source, int record, string key)
        {
            var values = source.Fields.Cast<Field>().Where(f => f.Name != key).ToList();
            DiLink.Execute("UPDATE [" + source.TableName + "] SET " + string.Join(", ", values.Select(f => "[" + f.Name + "] = " + (source.Raw(f.Name, record).Length == 0 ? "NULL" : Literal(f, source.Raw(f.Name, record))))) +
                           " WHERE [" + key + "] = " + Literal(source.Fields.Item(key), source.Raw(key, record)));
        }

        /// <summary>The client's object key: the key field as XML (the journal entry's TransId as JdtNum,
        /// the service call's callID as ServiceCallID).</summary>
        private static string KeyXml(string keyField, string value)
        {
            string tag = keyField == "TransId" ? "JdtNum" : keyField == "callID" ? "ServiceCallID" : keyField;
            return "<?xml version=\"1.0\" encoding=\"UTF-16\" ?><ObjectParams><" + tag + ">" + System.Security.SecurityElement.Escape(value) + "</" + tag + "></ObjectParams>";
        }

        /// <summary>The object key of record <paramref name="key"/> shown on the form.</summary>
        public static string KeyXml(Form form, string key)
        {
            string keyField;
            Known known;
            Header(form, out keyField, out known);
            return KeyXml(keyField ?? "DocEntry", key);
        }

        private static int NextNumber(string table, string field)
        {
            var max = DiLink.Query("SELECT MAX([" + field + "]) FROM [" + table + "]");
            var value = max.Rows.Count == 0 ? null : max.Rows[0][0];
            return value == null || value is DBNull || Convert.ToString(value, CultureInfo.InvariantCulture) == "" ? 1 : Convert.ToInt32(value, CultureInfo.InvariantCulture) + 1;
        }

        /// <summary>A value as an SQL literal; dates (yyyyMMdd in the form) as the database keeps them.</summary>
        internal static string Literal(Field field, string value)
        {
            if (field.Type == BoFieldsType.ft_Date && value.Length > 0) value = ValueText.ParseDate(value).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            return "'" + value.Replace("'", "''") + "'";
        }

        /// <summary>The rows of the choose-from-list's object whose key (or name) is <paramref name="value"/>,
        /// within the list's conditions, as the selected objects.</summary>
        public static DataTable SelectObjects(Form form, ChooseFromList list, string value)
        {
            var table = new DataTable(list.UniqueID);
            var known = Forms.FirstOrDefault(f => f.ObjectType == list.ObjectType && f.Table != null);
            string tableName = known?.Table, key = known?.Key;
            if (tableName == null)
            {
                var udo = DiLink.Query("SELECT TableName, TYPE FROM OUDO WHERE Code = '" + list.ObjectType.Replace("'", "''") + "'");
                if (udo.Rows.Count == 0) return table;
                tableName = "@" + udo.Rows[0][0];
                key = Convert.ToString(udo.Rows[0][1], CultureInfo.InvariantCulture) == "3" ? "DocEntry" : "Code";
            }
            var conditions = list.Conditions.Copy();
            // the list's own conditions in brackets, and the typed key
            if (conditions.Count > 0)
            {
                conditions.Item(0).BracketOpenNum++;
                conditions.Item(conditions.Count - 1).BracketCloseNum++;
            }
            var condition = conditions.Add();
            if (conditions.Count > 1) conditions.Item(conditions.Count - 2).Relationship = BoConditionRelationship.cr_AND;
            condition.Alias = key;
            condition.CondVal = value;
            table.ExecuteQuery("SELECT * FROM [" + tableName + "]" + conditions.ToWhereClause());
            return table;
        }
    }

    internal static class SystemMenus
    {
        private static readonly Dictionary<string, string> Titles = new Dictionary<string, string>
        {
            { "512", "File" }, { "768", "Edit" }, { "40960", "View" }, { "1280", "Data" }, { "5888", "Goto" }, { "43520", "Modules" },
            { "4864", "Tools" }, { "1024", "Window" }, { "43564", "Help" }, { "3328", "Administration" }, { "1536", "Financials" },
            { "2560", "Sales Opportunities" }, { "2048", "Sales - A/R" }, { "2304", "Purchasing - A/P" }, { "43535", "Business Partners" },
            { "43537", "Banking" }, { "3072", "Inventory" }, { "4352", "Production" }, { "43543", "MRP" }, { "3584", "Service" },
            { "43544", "Human Resources" }, { "43545", "Reports" }, { "43523", "Add-Ons" }, { "3333", "Exchange Rates and Indexes" },
            { "1281", "Find" }, { "1282", "Add" }, { "1283", "Remove" }, { "1284", "Cancel" }, { "1286", "Close" }, { "1288", "Next Record" },
            { "1289", "Previous Record" }, { "1290", "First Record" }, { "1291", "Last Record" }, { "1292", "Add Row" }, { "1293", "Delete Row" },
            { "519", "Print Preview" }, { "520", "Print" }, { "526", "Exit" }, { "51200", "User-Defined Windows" }, { "5892", "Payment Means" },
        };

        private static readonly HashSet<string> Popups = new HashSet<string>
        {
            "512", "768", "40960", "1280", "5888", "43520", "4864", "1024", "43564", "3328", "1536", "2560", "2048", "2304", "43535",
            "43537", "3072", "4352", "43543", "3584", "43544", "43545", "43523", "43540", "43525", "51200"
        };

        public static void Create(Menus root)
        {
            foreach (var uid in new[] { "512", "768", "40960", "1280", "5888", "43520", "4864", "1024", "43564" })
                root.AddEx(new MenuCreationParams { UniqueID = uid, String = Titles[uid], Type = BoMenuType.mt_POPUP });
        }

        /// <summary>A client menu an add-on names before anyone showed it: created where the client has it. The
        /// user-defined windows (51200, under Tools) hold an entry "NAME - Description" for each user table of no object.</summary>
        public static MenuItem OnDemand(Application application, string uid)
        {
            string title;
            if (!Titles.TryGetValue(uid, out title)) title = "Menu " + uid;
            var parent = application.Menus.Item(uid == "51200" ? "4864" : "43520").SubMenus;
            var menu = parent.AddEx(new MenuCreationParams { UniqueID = uid, String = title, Type = Popups.Contains(uid) ? BoMenuType.mt_POPUP : BoMenuType.mt_STRING });
            if (uid == "51200")
                foreach (var row in DiLink.Query("SELECT TableName, Descr FROM OUTB WHERE IFNULL(ObjectType, 0) = 0 ORDER BY TableName").Rows)
                    menu.SubMenus.AddEx(new MenuCreationParams { UniqueID = (51201 + menu.SubMenus.Count).ToString(CultureInfo.InvariantCulture), String = row[0] + " - " + row[1] });
            return menu;
        }

        /// <summary>What the client does for its own menu entries.</summary>
        public static void Perform(Application application, string uid, Form active)
        {
            if (application.Menus.Contains(uid) && application.Menus.Item(uid).Parent.Owner?.UID == "51200")
            {
                Actions.OpenSystemForm(application, "UDT_" + application.Menus.Item(uid).String.Split(' ')[0], null);
                return;
            }
            string formType = SystemForms.FormTypeOfMenu(uid);
            if (formType != null)
            {
                // the client opens its master data (partners, items, employees) from the menu in find mode
                Actions.OpenSystemForm(application, formType, null, formType == "134" || formType == "150" || formType == "60100");
                return;
            }
            if (active == null) return;
            switch (uid)
            {
                case "1281":
                    active.Mode = BoFormMode.fm_FIND_MODE;
                    break;
                case "1282":
                    Actions.NewRecord(active);
                    active.Mode = BoFormMode.fm_ADD_MODE;
                    break;
                case "1283":
                    Actions.RemoveRecord(active);
                    break;
                case "1288":
                case "1289":
                case "1290":
                case "1291":
                    string key = SystemForms.BrowseRecord(active, uid);
                    if (key != null) Actions.LoadRecord(active, key);
                    break;
                case "1286":
                    Actions.UserClose(active);
                    break;
                // the payment means of the incoming (170) or outgoing (426) payment shown
                case "5892":
                    if (active.TypeEx == "170" || active.TypeEx == "426") Actions.OpenSystemForm(application, active.TypeEx == "170" ? "146" : "196", null);
                    break;
                case "519":
                case "520":
                    if (application.RaisePrintEvent(active, BoEventTypes.et_PRINT, true))
                    {
                        if (application.RaiseReportDataEvent(active, true)) application.RaiseReportDataEvent(active, false);
                        application.RaisePrintEvent(active, BoEventTypes.et_PRINT, false);
                    }
                    break;
            }
        }
    }
}
