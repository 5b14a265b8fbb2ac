// Stand-in for the DI API's ReportLayoutsService (layouts in RDOC with their items in RITM, defaults in
// RDFL), FormPreferencesService (column preferences in CPRF) and SeriesService (series in NNM1). Layouts
// and preferences travel as XML files written and read by these same services.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;

namespace SAPbobsCOM
{
    public interface IReportLayoutsService
    {
        object GetDataInterface(ReportLayoutsServiceDataInterfaces Interface);
        object GetDataInterfaceFromXMLString(string xml);
        object GetDataInterfaceFromXMLFile(string FileName);
        ReportLayout GetReportLayout(ReportLayoutParams Params);
        ReportLayoutParams AddReportLayout(ReportLayout Layout);
        void DeleteReportLayout(ReportLayoutParams Params);
        ReportLayout GetDefaultReportLayout(ReportParams Params);
        void SetDefaultReport(DefaultReportParams Params);
    }

    public interface ReportLayoutsService : IReportLayoutsService { }

    public interface ReportLayoutParams { string LayoutCode { get; set; } }

    public interface ReportParams
    {
        string ReportCode { get; set; }
        string CardCode { get; set; }
        int UserID { get; set; }
    }

    public interface DefaultReportParams : ReportParams { string LayoutCode { get; set; } }

    public interface ReportLayout
    {
        string LayoutCode { get; set; }
        string Name { get; set; }
        string TypeCode { get; set; }
        string Author { get; set; }
        ReportLayoutItems ReportLayoutItems { get; }
        void ToXMLFile(string FileName);
        string ToXMLString();
    }

    public interface ReportLayoutItems
    {
        int Count { get; }
        ReportLayoutItem Item(object Index);
        ReportLayoutItem Add();
    }

    public interface ReportLayoutItem { string String { get; set; } }

    internal class ReportLayoutParamsObject : DefaultReportParams, ReportLayoutParams
    {
        public string LayoutCode { get; set; }
        public string ReportCode { get; set; }
        public string CardCode { get; set; }
        public int UserID { get; set; }
    }

    internal class ReportLayoutObject : ReportLayout, ReportLayoutItems
    {
        internal readonly List<ReportLayoutItem> Items = new List<ReportLayoutItem>();

        public string LayoutCode { get; set; }
        public string Name { get; set; }
        public string TypeCode { get; set; }
        public string Author { get; set; }
        public ReportLayoutItems ReportLayoutItems { get { return this; } }
        public int Count { get { return Items.Count; } }
        public ReportLayoutItem Item(object Index) { return Items[Convert.ToInt32(Index)]; }

        public ReportLayoutItem Add()
        {
            Items.Add(new ItemObject());
            return Items[Items.Count - 1];
        }

        public string ToXMLString()
        {
            return new XElement("ReportLayout", new XElement("LayoutCode", LayoutCode), new XElement("Name", Name),
                new XElement("TypeCode", TypeCode), new XElement("Author", Author),
                new XElement("ReportLayoutItems", Items.Select(i => new XElement("ReportLayoutItem", new XElement("String", i.String))))).ToString();
        }

        public void ToXMLFile(string FileName) { System.IO.File.WriteAllText(FileName, ToXMLString()); }

        public static ReportLayoutObject FromXml(string xml)
        {
            var e = XElement.Parse(xml);
            var layout = new ReportLayoutObject
            {
                LayoutCode = (string)e.Element("LayoutCode"), Name = (string)e.Element("Name"),
                TypeCode = (string)e.Element("TypeCode"), Author = (string)e.Element("Author")
            };
            foreach (var item in e.Descendants("ReportLayoutItem")) layout.Add().String = (string)item.Element("String");
            return layout;
        }

        internal class ItemObject : ReportLayoutItem { public string String { get; set; } }
    }

    internal class ReportLayoutsServiceObject : ReportLayoutsService
    {
        readonly CompanyClass _company;

        public ReportLayoutsServiceObject(CompanyClass company) { _company = company; }

        public object GetDataInterface(ReportLayoutsServiceDataInterfaces Interface)
        {
            // Any value other than rlsdiReportLayout gives one params object that serves as
            // ReportLayoutParams, ReportParams and DefaultReportParams alike, where the DI API
            // hands out a separate object for each kind of data interface.
            return Interface == ReportLayoutsServiceDataInterfaces.rlsdiReportLayout ? (object)new ReportLayoutObject() : new ReportLayoutParamsObject();
        }

        public object GetDataInterfaceFromXMLString(string xml) { return ReportLayoutObject.FromXml(xml); }

        public object GetDataInterfaceFromXMLFile(string FileName) { return ReportLayoutObject.FromXml(System.IO.File.ReadAllText(FileName)); }

        public ReportLayout GetReportLayout(ReportLayoutParams Params)
        {
            var row = Schema.Read(_company, "SELECT DocCode, DocName, TypeCode, Author FROM RDOC WHERE DocCode = @p0", Params.LayoutCode).FirstOrDefault();
            if (row == null) throw new COMException("No matching records found", -2028);
            var layout = new ReportLayoutObject
            {
                LayoutCode = (string)row["DocCode"], Name = (string)row["DocName"], TypeCode = (string)row["TypeCode"], Author = (string)row["Author"]
            };
            foreach (var item in Schema.Read(_company, "SELECT String FROM RITM WHERE DocCode = @p0 ORDER BY ItemNum", Params.LayoutCode))
                layout.Add().String = (string)item["String"];
            return layout;
        }

        /// <summary>Stores the layout under a new code made of its type code and a number.</summary>
        public ReportLayoutParams AddReportLayout(ReportLayout Layout)
        {
            var layout = (ReportLayoutObject)Layout;
            int n = Convert.ToInt32(_company.Scalar("SELECT COUNT(*) FROM RDOC WHERE TypeCode = @p0", layout.TypeCode)) + 1;
            string code;
            while (_company.Scalar("SELECT DocCode FROM RDOC WHERE DocCode = @p0", code = layout.TypeCode + n) != null) n++;
            _company.Execute("INSERT INTO RDOC (DocCode, DocName, TypeCode, Author) VALUES (@p0, @p1, @p2, @p3)", code, layout.Name, layout.TypeCode, layout.Author);
            for (int i = 0; i < layout.Items.Count; i++)
                _company.Execute("INSERT INTO RITM (DocCode, ItemNum, String) VALUES (@p0, @p1, @p2)", code, i, layout.Items[i].String);
            layout.LayoutCode = code;
            return new ReportLayoutParamsObject { LayoutCode = code };
        }

        public void DeleteReportLayout(ReportLayoutParams Params)
        {
            _company.Execute("DELETE FROM RITM WHERE DocCode = @p0", Params.LayoutCode);
            if (_company.Execute("DELETE FROM RDOC WHERE DocCode = @p0", Params.LayoutCode) == 0)
                throw new COMException("No matching records found", -2028);
        }

        /// <summary>The default for the user and business partner, else for the report type.</summary>
        public ReportLayout GetDefaultReportLayout(ReportParams Params)
        {
            var code = _company.Scalar("SELECT LayoutCode FROM RDFL WHERE ReportCode = @p0 AND CardCode IN (@p1, '') AND UserID IN (@p2, -1) " +
                                       "ORDER BY CardCode DESC, UserID DESC LIMIT 1", Params.ReportCode, Params.CardCode ?? "", Params.UserID);
            if (code == null) throw new COMException("No default report layout", -2028);
            return GetReportLayout(new ReportLayoutParamsObject { LayoutCode = (string)code });
        }

        public void SetDefaultReport(DefaultReportParams Params)
        {
            _company.Execute("DELETE FROM RDFL WHERE ReportCode = @p0 AND CardCode = @p1 AND UserID = @p2", Params.ReportCode, Params.CardCode ?? "", Params.UserID);
            _company.Execute("INSERT INTO RDFL (ReportCode, CardCode, UserID, LayoutCode) VALUES (@p0, @p1, @p2, @p3)",
                             Params.ReportCode, Params.CardCode ?? "", Params.UserID, Params.LayoutCode);
        }
    }

    public interface IFormPreferencesService
    {
        object GetDataInterface(FormPreferencesServiceDataInterfaces Interface);
        object GetDataInterfaceFromXMLFile(string FileName);
        ColumnsPreferences GetColumnsPreferences(ColumnsPreferencesParams Params);
        void UpdateColumnsPreferences(ColumnsPreferencesParams Params, ColumnsPreferences Preferences);
    }

    public interface FormPreferencesService : IFormPreferencesService { }

    public interface ColumnsPreferencesParams
    {
        string FormID { get; set; }
        int User { get; set; }
    }

    public interface ColumnsPreferences
    {
        int Count { get; }
        ColumnsPreference Item(object Index);
        void ToXMLFile(string FileName);
    }

    public interface ColumnsPreference
    {
        string FormID { get; set; }
        int User { get; set; }
        string ItemNumber { get; set; }
        string Column { get; set; }
        BoYesNoEnum VisibleInForm { get; set; }
        BoYesNoEnum EditableInForm { get; set; }
        int Width { get; set; }
    }

    internal class ColumnsPreferencesObject : ColumnsPreferencesParams, ColumnsPreferences
    {
        internal readonly List<ColumnsPreference> Items = new List<ColumnsPreference>();

        public string FormID { get; set; }
        public int User { get; set; }
        public int Count { get { return Items.Count; } }
        public ColumnsPreference Item(object Index) { return Items[Convert.ToInt32(Index)]; }

        public void ToXMLFile(string FileName)
        {
            new XElement("ColumnsPreferences", Items.Select(p => new XElement("ColumnsPreference",
                new XElement("FormID", p.FormID), new XElement("User", p.User), new XElement("ItemNumber", p.ItemNumber),
                new XElement("Column", p.Column), new XElement("VisibleInForm", p.VisibleInForm == BoYesNoEnum.tYES ? "Y" : "N"),
                new XElement("EditableInForm", p.EditableInForm == BoYesNoEnum.tYES ? "Y" : "N"), new XElement("Width", p.Width)))).Save(FileName);
        }

        internal class Preference : ColumnsPreference
        {
            public string FormID { get; set; }
            public int User { get; set; }
            public string ItemNumber { get; set; }
            public string Column { get; set; }
            public BoYesNoEnum VisibleInForm { get; set; }
            public BoYesNoEnum EditableInForm { get; set; }
            public int Width { get; set; }
        }
    }

    internal class FormPreferencesServiceObject : FormPreferencesService
    {
        readonly CompanyClass _company;

        public FormPreferencesServiceObject(CompanyClass company) { _company = company; }

        /// <summary>
        /// The Interface argument is ignored: one object serves as both the params and the
        /// preferences collection, where the DI API hands out a separate object for each kind of
        /// data interface.
        /// </summary>
        public object GetDataInterface(FormPreferencesServiceDataInterfaces Interface) { return new ColumnsPreferencesObject(); }

        static BoYesNoEnum YN(object v) { return Convert.ToString(v) == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO; }

        public object GetDataInterfaceFromXMLFile(string FileName)
        {
            var prefs = new ColumnsPreferencesObject();
            foreach (var e in XElement.Load(FileName).Elements("ColumnsPreference"))
                prefs.Items.Add(new ColumnsPreferencesObject.Preference
                {
                    FormID = (string)e.Element("FormID"), User = (int)e.Element("User"), ItemNumber = (string)e.Element("ItemNumber"),
                    Column = (string)e.Element("Column"), VisibleInForm = YN((string)e.Element("VisibleInForm")),
                    EditableInForm = YN((string)e.Element("EditableInForm")), Width = (int)e.Element("Width")
                });
            return prefs;
        }

        public ColumnsPreferences GetColumnsPreferences(ColumnsPreferencesParams Params)
        {
            var prefs = new ColumnsPreferencesObject();
            foreach (var r in Schema.Read(_company, "SELECT * FROM CPRF WHERE FormID = @p0 AND UserSign = @p1", Params.FormID, Params.User))
                prefs.Items.Add(new ColumnsPreferencesObject.Preference
                {
                    FormID = Convert.ToString(r["FormID"]), User = Convert.ToInt32(r["UserSign"]), ItemNumber = Convert.ToString(r["ItemID"]),
                    Column = Convert.ToString(r["ColID"]), VisibleInForm = YN(r["VisInForm"]), EditableInForm = YN(r["EditInForm"]), Width = Convert.ToInt32(r["Width"])
                });
            return prefs;
        }

        public void UpdateColumnsPreferences(ColumnsPreferencesParams Params, ColumnsPreferences Preferences)
        {
            _company.Execute("DELETE FROM CPRF WHERE FormID = @p0 AND UserSign = @p1", Params.FormID, Params.User);
            for (int i = 0; i < Preferences.Count; i++)
            {
                var p = Preferences.Item(i);
                _company.Execute("INSERT INTO CPRF (FormID, UserSign, ItemID, ColID, VisInForm, EditInForm, Width) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6)",
                                 Params.FormID, Params.User, p.ItemNumber, p.Column, p.VisibleInForm == BoYesNoEnum.tYES ? "Y" : "N",
                                 p.EditableInForm == BoYesNoEnum.tYES ? "Y" : "N", p.Width);
            }
        }
    }

    public interface SeriesService
    {
        object GetDataInterface(SeriesServiceDataInterfaces Interface);
        ISeriesCollection GetDocumentSeries(DocumentTypeParams Params);
    }

    public interface DocumentTypeParams { string Document { get; set; } string DocumentSubType { get; set; } }

    public interface Series
    {
        int Series { get; }
        string Name { get; }
        string Prefix { get; }
        int InitialNumber { get; }
        int NextNumber { get; }
    }

    public interface ISeriesCollection : IEnumerable<Series>
    {
        int Count { get; }
        Series Item(object Index);
    }

    internal class SeriesServiceObject : SeriesService, DocumentTypeParams
    {
        readonly CompanyClass _company;

        public SeriesServiceObject(CompanyClass company) { _company = company; }

        public string Document { get; set; }
        public string DocumentSubType { get; set; }

        /// <summary>
        /// The Interface argument is ignored: every kind asked for gives a fresh service object
        /// that also acts as the DocumentTypeParams, where the DI API hands out a separate object
        /// for each kind of data interface.
        /// </summary>
        public object GetDataInterface(SeriesServiceDataInterfaces Interface) { return new SeriesServiceObject(_company); }

        public ISeriesCollection GetDocumentSeries(DocumentTypeParams Params)
        {
            return new SeriesList(Schema.Read(_company, "SELECT Series, SeriesName, BeginStr, InitialNum, NextNumber FROM NNM1 WHERE ObjectCode = @p0 ORDER BY Series", Params.Document)
                .Select(r => (Series)new SeriesItem
                {
                    Series = Convert.ToInt32(r["Series"]), Name = Convert.ToString(r["SeriesName"]), Prefix = Convert.ToString(r["BeginStr"]),
                    InitialNumber = Convert.ToInt32(r["InitialNum"] ?? 0), NextNumber = Convert.ToInt32(r["NextNumber"] ?? 0)
                }).ToList());
        }

        class SeriesItem : Series
        {
            public int Series { get; set; }
            public string Name { get; set; }
            public string Prefix { get; set; }
            public int InitialNumber { get; set; }
            public int NextNumber { get; set; }
        }

        class SeriesList : ISeriesCollection
        {
            readonly List<Series> _items;

            public SeriesList(List<Series> items) { _items = items; }

            public int Count { get { return _items.Count; } }
            public Series Item(object Index) { return _items[Convert.ToInt32(Index)]; }
            public IEnumerator<Series> GetEnumerator() { return _items.GetEnumerator(); }
            IEnumerator IEnumerable.GetEnumerator() { return _items.GetEnumerator(); }
        }
    }
}
