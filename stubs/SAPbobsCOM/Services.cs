// Stand-in for the DI API's CompanyService (with AdminInfo from OADM) and the GeneralService that serves
// user-defined objects: rows of the UDO's tables as registered in OUDO/UDO1. The other business services
// are in ReportServices.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace SAPbobsCOM
{
    public enum ServiceTypes { ReportLayoutsService, FormPreferencesService, SeriesService }
    public enum GeneralServiceDataInterfaces { gsGeneralData, gsGeneralDataParams, gsInvokeParams, gsGeneralCollectionParams }
    public enum ReportLayoutsServiceDataInterfaces { rlsdiReportLayout, rlsdiReportLayoutParams, rlsdiReportParams, rlsdiDefaultReportParams }
    public enum FormPreferencesServiceDataInterfaces { fpsdiColumnsPreferencesParams }
    public enum BoMoneyPrecisionTypes { mpt_Sum, mpt_Price, mpt_Rate, mpt_Quantity, mpt_Percent, mpt_Measure }
    public enum BoQueryConditions { bqc_Equal, bqc_NotEqual, bqc_Contain }

    public interface ICompanyService
    {
        GeneralService GetGeneralService(string pServiceCode);
        object GetBusinessService(ServiceTypes serviceType);
        AdminInfo GetAdminInfo();
    }

    public interface CompanyService : ICompanyService { }

    public interface AdminInfo
    {
        string CompanyName { get; }
        string LocalCurrency { get; }
        string SystemCurrency { get; }
        int DefaultVendorPaymentTerms { get; }
        int DefaultCustomerPaymentTerms { get; }
        string TaxDefinitionforVatitem { get; }
    }

    public interface GeneralService
    {
        object GetDataInterface(GeneralServiceDataInterfaces Interface);
        GeneralDataParams Add(GeneralData Data);
        void Update(GeneralData Data);
        GeneralData GetByParams(GeneralDataParams Params);
        void Delete(GeneralDataParams Params);
        void Cancel(GeneralDataParams Params);
        void Close(GeneralDataParams Params);
        GeneralCollectionParams GetList();
        InvokeParams InvokeMethod(InvokeParams Params, GeneralData Data);
    }

    public interface GeneralData
    {
        void SetProperty(string Name, object Value);
        object GetProperty(string Name);
        GeneralDataCollection Child(string Name);
    }

    public interface GeneralDataCollection : IEnumerable
    {
        int Count { get; }
        GeneralData Item(object Index);
        GeneralData Add();
        void Remove(object Index);
    }

    public interface GeneralDataParams
    {
        void SetProperty(string Name, object Value);
        object GetProperty(string Name);
    }

    public interface GeneralCollectionParams : IEnumerable
    {
        int Count { get; }
        GeneralDataParams Item(object Index);
    }

    public interface InvokeParams
    {
        string Value { get; set; }
    }

    internal class CompanyServiceObject : CompanyService, AdminInfo
    {
        readonly CompanyClass _company;

        public CompanyServiceObject(CompanyClass company) { _company = company; }

        public GeneralService GetGeneralService(string pServiceCode) { return new GeneralServiceObject(_company, pServiceCode); }

        public object GetBusinessService(ServiceTypes serviceType)
        {
            switch (serviceType)
            {
                case ServiceTypes.ReportLayoutsService: return new ReportLayoutsServiceObject(_company);
                case ServiceTypes.FormPreferencesService: return new FormPreferencesServiceObject(_company);
                default: return new SeriesServiceObject(_company);
            }
        }

        /// <summary>
        /// GetAdminInfo hands back this object, so every property reads OADM again on each access
        /// and nothing can be set. In the DI API, AdminInfo is a data object whose properties can
        /// be changed and saved with UpdateAdminInfo, which this stub does not have.
        /// </summary>
        public AdminInfo GetAdminInfo() { return this; }

        string Admin(string column) { return Convert.ToString(_company.Scalar("SELECT [" + column + "] FROM OADM")); }

        public string CompanyName { get { return Admin("CompnyName"); } }
        public string LocalCurrency { get { return Admin("MainCurncy"); } }
        public string SystemCurrency { get { return Admin("SysCurrncy"); } }
        public int DefaultVendorPaymentTerms { get { int n; return int.TryParse(Admin("DfVendTerm"), out n) ? n : 0; } }
        public int DefaultCustomerPaymentTerms { get { int n; return int.TryParse(Admin("DfCustTerm"), out n) ? n : 0; } }
        public string TaxDefinitionforVatitem { get { return Admin("DfSVATItem"); } }
    }

    /// <summary>A property bag: the values of a GeneralData, GeneralDataParams or InvokeParams.</summary>
    internal class PropertyBag : GeneralDataParams, InvokeParams
    {
        internal readonly Row Values = new Row();

        public void SetProperty(string Name, object Value) { Values[Name] = Value; }

        public object GetProperty(string Name)
        {
            object v;
            if (!Values.TryGetValue(Name, out v)) throw new COMException("Invalid field name '" + Name + "'", -1);
            return v;
        }

        public string Value { get { return Convert.ToString(Values.ContainsKey("Value") ? Values["Value"] : ""); } set { Values["Value"] = value; } }
    }

    internal class GeneralDataObject : PropertyBag, GeneralData
    {
        internal readonly Dictionary<string, ChildRows> Children = new Dictionary<string, ChildRows>(StringComparer.OrdinalIgnoreCase);

        public GeneralDataObject(IEnumerable<string> children, Row values = null)
        {
            foreach (var child in children) Children[child] = new ChildRows();
            if (values != null) foreach (var kv in values) Values[kv.Key] = kv.Value;
        }

        public GeneralDataCollection Child(string Name)
        {
            ChildRows rows;
            if (!Children.TryGetValue(Name.TrimStart('@'), out rows)) throw new COMException("Invalid child '" + Name + "'", -1);
            return rows;
        }
    }

    internal class ChildRows : GeneralDataCollection
    {
        internal readonly List<GeneralDataObject> Rows = new List<GeneralDataObject>();

        public int Count { get { return Rows.Count; } }
        public GeneralData Item(object Index) { return Rows[Convert.ToInt32(Index)]; }

        public GeneralData Add()
        {
            var row = new GeneralDataObject(new string[0]);
            Rows.Add(row);
            return row;
        }

        public void Remove(object Index) { Rows.RemoveAt(Convert.ToInt32(Index)); }
        public IEnumerator GetEnumerator() { return Rows.GetEnumerator(); }
    }

    internal class ParamsList : GeneralCollectionParams
    {
        internal readonly List<GeneralDataParams> Items = new List<GeneralDataParams>();

        public int Count { get { return Items.Count; } }
        public GeneralDataParams Item(object Index) { return Items[Convert.ToInt32(Index)]; }
        public IEnumerator GetEnumerator() { return Items.GetEnumerator(); }
    }

    /// <summary>
    /// Serves a user-defined object: a master data UDO is keyed by Code, a document UDO by DocEntry; child
    /// rows live in the child tables with the parent's key and LineId.
    /// </summary>
    internal class GeneralServiceObject : GeneralService
    {
        readonly CompanyClass _company;
        readonly string _code;
        readonly string _table;
        readonly bool _document;
        readonly List<string> _children;

        public GeneralServiceObject(CompanyClass company, string code)
        {
            _company = company;
            var udo = Schema.Read(company, "SELECT TableName, TYPE FROM OUDO WHERE Code = @p0", code).FirstOrDefault();
            if (udo == null) throw new COMException("Invalid user-defined object '" + code + "'", -1);
            _code = code;
            _table = "@" + Convert.ToString(udo["TableName"]).TrimStart('@');
            _document = Convert.ToInt32(udo["TYPE"]) == (int)BoUDOObjType.boud_Document;
            _children = Schema.Read(company, "SELECT TableName FROM UDO1 WHERE Code = @p0 ORDER BY SonNum", code)
                              .Select(r => Convert.ToString(r["TableName"]).TrimStart('@')).ToList();
        }

        string Key { get { return _document ? "DocEntry" : "Code"; } }

        public object GetDataInterface(GeneralServiceDataInterfaces Interface)
        {
            switch (Interface)
            {
                case GeneralServiceDataInterfaces.gsGeneralData: return new GeneralDataObject(_children);
                case GeneralServiceDataInterfaces.gsGeneralCollectionParams: return new ParamsList();
                default: return new PropertyBag();
            }
        }

        public GeneralDataParams Add(GeneralData Data)
        {
            var data = (GeneralDataObject)Data;
            var row = new Row();
            foreach (var kv in data.Values) row[kv.Key] = kv.Value;
            if (_document || !row.ContainsKey("DocEntry")) row["DocEntry"] = Schema.NextNumber(_company, _table, "DocEntry");
            if (_document && !row.ContainsKey("DocNum")) row["DocNum"] = row["DocEntry"];
            if (!_document && Convert.ToString(row.ContainsKey("Code") ? row["Code"] : "") == "")
                throw new COMException("Field 'Code' must be filled", -1);
            row["Object"] = _code;
            row["CreateDate"] = DateTime.Today;
            if (_company.Scalar("SELECT COUNT(*) FROM [" + _table + "] WHERE [" + Key + "] = @p0", row[Key]) is long n && n > 0)
                throw new COMException("This entry already exists in the following tables (" + _table + ")", -2035);
            Schema.Insert(_company, _table, row);
            WriteChildren(data, row[Key]);
            var result = new PropertyBag();
            result.SetProperty(Key, row[Key]);
            _company.NewObjectKey = Convert.ToString(row[Key]);
            return result;
        }

        void WriteChildren(GeneralDataObject data, object key)
        {
            foreach (var child in data.Children)
            {
                string table = "@" + child.Key;
                _company.Execute("DELETE FROM [" + table + "] WHERE [" + Key + "] = @p0", key);
                int lineId = 1;
                foreach (var line in child.Value.Rows)
                {
                    var row = new Row();
                    foreach (var kv in line.Values) row[kv.Key] = kv.Value;
                    row[Key] = key;
                    row["LineId"] = lineId;
                    row["VisOrder"] = lineId++;
                    row["Object"] = _code;
                    Schema.Insert(_company, table, row);
                }
            }
        }

        public void Update(GeneralData Data)
        {
            var data = (GeneralDataObject)Data;
            var row = new Row();
            foreach (var kv in data.Values) row[kv.Key] = kv.Value;
            row["UpdateDate"] = DateTime.Today;
            Schema.Update(_company, _table, row, new[] { Key });
            WriteChildren(data, row[Key]);
        }

        object KeyOf(GeneralDataParams p) { return p.GetProperty(Key); }

        public GeneralData GetByParams(GeneralDataParams Params)
        {
            var key = KeyOf(Params);
            var row = Schema.Read(_company, "SELECT * FROM [" + _table + "] WHERE [" + Key + "] = @p0", key).FirstOrDefault();
            if (row == null) throw new COMException("No matching records found", -2028);
            var data = new GeneralDataObject(_children, row);
            foreach (var child in _children)
                foreach (var line in Schema.Read(_company, "SELECT * FROM [@" + child + "] WHERE [" + Key + "] = @p0 ORDER BY LineId", key))
                    data.Children[child].Rows.Add(new GeneralDataObject(new string[0], line));
            return data;
        }

        public void Delete(GeneralDataParams Params)
        {
            var key = KeyOf(Params);
            foreach (var child in _children) _company.Execute("DELETE FROM [@" + child + "] WHERE [" + Key + "] = @p0", key);
            if (_company.Execute("DELETE FROM [" + _table + "] WHERE [" + Key + "] = @p0", key) == 0)
                throw new COMException("No matching records found", -2028);
        }

        public void Cancel(GeneralDataParams Params) { SetColumn(Params, "Canceled", "Y"); }

        public void Close(GeneralDataParams Params) { SetColumn(Params, "Status", "C"); }

        void SetColumn(GeneralDataParams p, string column, string value)
        {
            if (_company.Execute("UPDATE [" + _table + "] SET [" + column + "] = @p0 WHERE [" + Key + "] = @p1", value, KeyOf(p)) == 0)
                throw new COMException("No matching records found", -2028);
        }

        public GeneralCollectionParams GetList()
        {
            var list = new ParamsList();
            foreach (var row in Schema.Read(_company, "SELECT [" + Key + "] FROM [" + _table + "] ORDER BY [" + Key + "]"))
            {
                var p = new PropertyBag();
                p.SetProperty(Key, row[Key]);
                list.Items.Add(p);
            }
            return list;
        }

        /// <summary>A UDO method runs in the object's own implementation library; the company database has none.</summary>
        public InvokeParams InvokeMethod(InvokeParams Params, GeneralData Data)
        {
            throw new COMException("User-defined object '" + _code + "' has no implementation to invoke", -1);
        }
    }
}
