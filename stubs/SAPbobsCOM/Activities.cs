// Stand-in for the DI API's Contacts (activities, OCLG), Attachments2 (attachments, OATC with lines
// ATC1; the file is copied into the attachments folder OADP.AttachPath when one is set),
// MultiLanguageTranslations (OMLT with translations MLT1) and UserPermissionTree (OUPT with forms UPT1).
using System;
using System.IO;

namespace SAPbobsCOM
{
    public interface IContacts
    {
        BoActivities Activity { get; set; }
        int ActivityType { get; set; }
        string Subject { get; set; }
        string CardCode { get; set; }
        int ContactPersonCode { get; set; }
        int HandledBy { get; set; }
        string Details { get; set; }
        string Notes { get; set; }
        DateTime StartDate { get; set; }
        DateTime EndDuedate { get; set; }
        DateTime StartTime { get; set; }
        DateTime EndTime { get; set; }
        int AttachmentEntry { get; set; }
        BoYesNoEnum Personalflag { get; set; }
        BoYesNoEnum Inactiveflag { get; set; }
        BoYesNoEnum Closed { get; set; }
        BoYesNoEnum Reminder { get; set; }
        double ReminderPeriod { get; set; }
        BoDurations ReminderType { get; set; }
        UserFields UserFields { get; }
        int Add();
        int Update();
        bool GetByKey(int ContactCode);
    }

    public interface Contacts : IContacts { }

    internal class ContactObject : BusinessObject, Contacts
    {
        const string Actions = "CMTNO";

        public ContactObject(CompanyClass company) : base(company, "OCLG", "ClgCode") { AutoKey = "ClgCode"; }

        public BoActivities Activity { get { return (BoActivities)Math.Max(0, Actions.IndexOf(S("Action") == "" ? "C" : S("Action"), StringComparison.Ordinal)); } set { Set("Action", Actions[(int)value].ToString()); } }
        public int ActivityType { get { return I("CntctType"); } set { Set("CntctType", value); } }
        public string Subject { get { return S("CntctSbjct"); } set { Set("CntctSbjct", value); } }
        public string CardCode { get { return S("CardCode"); } set { Set("CardCode", value); } }
        public int ContactPersonCode { get { return I("CntctCode"); } set { Set("CntctCode", value); } }
        public int HandledBy { get { return I("AttendUser"); } set { Set("AttendUser", value); } }
        public string Details { get { return S("Details"); } set { Set("Details", value); } }
        public string Notes { get { return S("Notes"); } set { Set("Notes", value); } }
        public DateTime StartDate { get { return Dt("CntctDate"); } set { Set("CntctDate", value.Date); } }
        public DateTime EndDuedate { get { return Dt("endDate"); } set { Set("endDate", value.Date); } }
        public DateTime StartTime { get { return Dt("BeginTime"); } set { Set("BeginTime", value); } }
        public DateTime EndTime { get { return Dt("ENDTime"); } set { Set("ENDTime", value); } }
        public int AttachmentEntry { get { return I("AtcEntry"); } set { Set("AtcEntry", value); } }
        public BoYesNoEnum Personalflag { get { return YN("personal"); } set { Set("personal", value); } }
        public BoYesNoEnum Inactiveflag { get { return YN("inactive"); } set { Set("inactive", value); } }
        public BoYesNoEnum Closed { get { return YN("Closed"); } set { Set("Closed", value); } }
        public BoYesNoEnum Reminder { get { return YN("Reminder"); } set { Set("Reminder", value); } }
        public double ReminderPeriod { get { return D("RemQty"); } set { Set("RemQty", value); } }
        public BoDurations ReminderType { get { return E<BoDurations>("RemType"); } set { Set("RemType", value); } }

        public bool GetByKey(int ContactCode) { return Load(ContactCode); }

        protected override void BeforeAdd()
        {
            if (Get("CntctDate") == null) Set("CntctDate", DateTime.Today);
        }
    }

    public interface IAttachments2
    {
        Attachments2_Lines Lines { get; }
        int Add();
        bool GetByKey(int AbsoluteEntry);
    }

    public interface Attachments2 : IAttachments2 { }

    public interface Attachments2_Lines
    {
        string SourcePath { get; set; }
        string FileName { get; set; }
        string FileExtension { get; set; }
        BoYesNoEnum Override { get; set; }
        int Count { get; }
        void Add();
        void SetCurrentLine(int LineNum);
    }

    internal class AttachmentObject : BusinessObject, Attachments2
    {
        readonly AttachmentLines _lines;

        public AttachmentObject(CompanyClass company) : base(company, "OATC", "AbsEntry")
        {
            AutoKey = "AbsEntry";
            _lines = new AttachmentLines(this);
            LineSets.Add(_lines);
        }

        public Attachments2_Lines Lines { get { return _lines; } }

        public bool GetByKey(int AbsoluteEntry) { return Load(AbsoluteEntry); }

        /// <summary>Copies each file into the attachments folder (when set) and records where it went.</summary>
        protected override void BeforeAdd()
        {
            string folder = Convert.ToString(Company.Scalar("SELECT AttachPath FROM OADP"));
            foreach (var line in _lines.Rows)
            {
                if (line.Count == 0) continue;
                _lines.Current = line;
                string name = _lines.FileName, source = Path.Combine(_lines.SourcePath, name);
                if (_lines.FileExtension == "" && Path.HasExtension(name))
                {
                    _lines.FileExtension = Path.GetExtension(name).TrimStart('.');
                    _lines.FileName = Path.GetFileNameWithoutExtension(name);
                }
                if (folder == "") continue;
                string target = Path.Combine(folder, name);
                // a file already in the attachments folder stays where it is
                if (!string.Equals(Path.GetFullPath(source), Path.GetFullPath(target), StringComparison.Ordinal)) File.Copy(source, target, _lines.Override == BoYesNoEnum.tYES);
                line["trgtPath"] = folder;
            }
            _lines.SetCurrentLine(0);
            Set("Date", DateTime.Today);
        }

        class AttachmentLines : LineSet, Attachments2_Lines
        {
            public AttachmentLines(BusinessObject owner) : base(owner, "ATC1", "Line") { }

            public string SourcePath { get { return S("srcPath"); } set { Set("srcPath", value); } }
            public string FileName { get { return S("FileName"); } set { Set("FileName", value); } }
            public string FileExtension { get { return S("FileExt"); } set { Set("FileExt", value); } }
            public BoYesNoEnum Override { get { return YN("Override"); } set { Set("Override", value); } }
        }
    }

    public interface IMultiLanguageTranslations
    {
        string TableName { get; set; }
        string FieldAlias { get; set; }
        string PrimaryKeyofobject { get; set; }
        TranslationsInUserLanguages TranslationsInUserLanguages { get; }
        int Add();
        int Update();
        bool GetByKey(int Numerator);
    }

    public interface MultiLanguageTranslations : IMultiLanguageTranslations { }

    public interface TranslationsInUserLanguages
    {
        int LanguageCodeOfUserLanguage { get; set; }
        string Translationscontent { get; set; }
        int Count { get; }
        void Add();
        void SetCurrentLine(int LineNum);
    }

    internal class TranslationObject : BusinessObject, MultiLanguageTranslations
    {
        readonly TranslationLines _lines;

        public TranslationObject(CompanyClass company) : base(company, "OMLT", "TranEntry")
        {
            AutoKey = "TranEntry";
            _lines = new TranslationLines(this);
            LineSets.Add(_lines);
        }

        public string TableName { get { return S("TableName"); } set { Set("TableName", value); } }
        public string FieldAlias { get { return S("FieldAlias"); } set { Set("FieldAlias", value); } }
        public string PrimaryKeyofobject { get { return S("PK"); } set { Set("PK", value); } }
        public TranslationsInUserLanguages TranslationsInUserLanguages { get { return _lines; } }

        public bool GetByKey(int Numerator) { return Load(Numerator); }

        class TranslationLines : LineSet, TranslationsInUserLanguages
        {
            public TranslationLines(BusinessObject owner) : base(owner, "MLT1", "LangCode") { }

            public int LanguageCodeOfUserLanguage { get { return I("LangCode"); } set { Set("LangCode", value); } }
            public string Translationscontent { get { return S("Trans"); } set { Set("Trans", value); } }
        }
    }

    public interface IUserPermissionTree
    {
        string PermissionID { get; set; }
        string Name { get; set; }
        string ParentID { get; set; }
        BoUPTOptions Options { get; set; }
        BoYesNoEnum IsItem { get; set; }
        UserPermissionForms UserPermissionForms { get; }
        int Add();
        int Update();
        int Remove();
        bool GetByKey(string PermissionID);
    }

    public interface UserPermissionTree : IUserPermissionTree { }

    public interface UserPermissionForms
    {
        string FormType { get; set; }
        int Count { get; }
        void Add();
        void SetCurrentLine(int LineNum);
    }

    internal class PermissionTreeObject : BusinessObject, UserPermissionTree
    {
        readonly FormLines _forms;

        public PermissionTreeObject(CompanyClass company) : base(company, "OUPT", "PermId")
        {
            _forms = new FormLines(this);
            LineSets.Add(_forms);
        }

        public string PermissionID { get { return S("PermId"); } set { Set("PermId", value); } }
        public string Name { get { return S("Name"); } set { Set("Name", value); } }
        public string ParentID { get { return S("Father"); } set { Set("Father", value); } }
        public BoUPTOptions Options { get { return E<BoUPTOptions>("Options"); } set { Set("Options", value); } }
        public BoYesNoEnum IsItem { get { return YN("IsItem"); } set { Set("IsItem", value); } }
        public UserPermissionForms UserPermissionForms { get { return _forms; } }

        public bool GetByKey(string PermissionID) { return Load(PermissionID); }

        /// <summary>Removes the entry with its forms (UPT1); the object is left empty, ready for a new entry.</summary>
        public override int Remove()
        {
            int result = base.Remove();
            if (result != 0) return result;
            Current = new Row();
            _forms.Reset(new Row[0]);
            return 0;
        }

        class FormLines : LineSet, UserPermissionForms
        {
            public FormLines(BusinessObject owner) : base(owner, "UPT1", "FormType") { }

            public string FormType { get { return S("FormType"); } set { Set("FormType", value); } }
        }
    }
}
