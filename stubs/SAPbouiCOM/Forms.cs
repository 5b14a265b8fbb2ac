// Stand-in for the ERP client's UI API (SAPbouiCOM): the open forms of the client and a form
// with its items, data sources, choose-from-lists and form menu.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace SAPbouiCOM
{
    public class Forms : IEnumerable
    {
        private readonly Application _application;
        private readonly List<Form> _forms = new List<Form>();
        private int _nextUid = 1;

        internal Forms(Application application)
        {
            _application = application;
        }

        public int Count => _forms.Count;

        /// <summary>The form the user works in: the one activated last.</summary>
        public Form ActiveForm
        {
            get
            {
                if (_forms.Count == 0) throw new ClientException("No active form");
                return _forms[_forms.Count - 1];
            }
        }

        /// <summary>By unique ID (string) or by zero-based index.</summary>
        public Form Item(object index)
        {
            if (index is string)
            {
                var form = _forms.FirstOrDefault(f => f.UniqueID == (string)index);
                if (form == null) throw new ClientException("Form - Invalid Form: " + index);
                return form;
            }
            int i = Convert.ToInt32(index, CultureInfo.InvariantCulture);
            if (i < 0 || i >= _forms.Count) throw new ClientException("Form - Invalid Form index: " + i);
            return _forms[i];
        }

        public Form AddEx(FormCreationParams creationParams)
        {
            string uid = string.IsNullOrEmpty(creationParams.UniqueID) ? NewUid() : creationParams.UniqueID;
            if (_forms.Any(f => f.UniqueID == uid)) throw new ClientException("Form - Already exists [66000-11]: " + uid);
            // with no type given the form's XML gives it, else the unique ID
            string type = !string.IsNullOrEmpty(creationParams.FormType) ? creationParams.FormType
                : (string.IsNullOrEmpty(creationParams.XmlData) ? null : XmlBatch.FormTypeOf(creationParams.XmlData)) ?? uid;
            var form = new Form(_application, uid, type, TypeCountOf(type)) { BorderStyle = creationParams.BorderStyle, Modal = creationParams.Modality == BoFormModality.fm_Modal };
            bool masterData = false;
            if (!string.IsNullOrEmpty(creationParams.ObjectType))
            {
                form.BusinessObject.Type = creationParams.ObjectType;
                var udo = DiLink.Query("SELECT TableName, TYPE FROM OUDO WHERE Code = '" + creationParams.ObjectType.Replace("'", "''") + "'");
                if (udo.Rows.Count > 0)
                {
                    masterData = Convert.ToInt32(udo.Rows[0][1], CultureInfo.InvariantCulture) == 1;
                    form.DataSources.DBDataSources.Add("@" + Convert.ToString(udo.Rows[0][0]).TrimStart('@'));
                    foreach (var child in DiLink.Query("SELECT TableName FROM UDO1 WHERE Code = '" + creationParams.ObjectType.Replace("'", "''") + "' ORDER BY SonNum").Rows)
                        form.DataSources.DBDataSources.Add("@" + Convert.ToString(child[0]).TrimStart('@'));
                }
            }
            _forms.Add(form);
            if (!string.IsNullOrEmpty(creationParams.XmlData)) XmlBatch.ApplyForm(_application, form, creationParams.XmlData);
            // a user-defined object's form starts with one record, in the mode its XML gives, else as the client's
            // own forms: a master data object's in find mode, a document's in add mode
            if (form.BusinessObject.Type.Length > 0 && form.DataSources.DBDataSources.Count > 0 && form.DataSources.DBDataSources.Item(0).Size == 0)
            {
                if (string.IsNullOrEmpty(creationParams.XmlData) || !XmlBatch.GivesMode(creationParams.XmlData)) form.Mode = masterData ? BoFormMode.fm_FIND_MODE : BoFormMode.fm_ADD_MODE;
                if (form.Mode == BoFormMode.fm_FIND_MODE) form.DataSources.DBDataSources.Item(0).ClearForFind();
                else form.DataSources.DBDataSources.Item(0).InsertRecord(0);
            }
            return form;
        }

        public Form Add(string formType, int formTypeCount = -1, string uniqueId = "")
        {
            var creationParams = new FormCreationParams { FormType = formType, UniqueID = uniqueId };
            return AddEx(creationParams);
        }

        /// <summary>The form of type <paramref name="formType"/> whose type count is <paramref name="typeCount"/>.</summary>
        public Form GetForm(object formType, int typeCount)
        {
            string type = Convert.ToString(formType, CultureInfo.InvariantCulture);
            var form = _forms.FirstOrDefault(f => f.TypeEx == type && f.TypeCount == typeCount);
            if (form == null) throw new ClientException("Form - Not found: " + type + "/" + typeCount);
            return form;
        }

        public Form GetFormByTypeAndCount(int formType, int typeCount)
        {
            return GetForm(formType.ToString(CultureInfo.InvariantCulture), typeCount);
        }

        public IEnumerator GetEnumerator()
        {
            return _forms.ToList().GetEnumerator();
        }

        internal IEnumerable<Form> All => _forms;

        internal Form Find(string uidOrType)
        {
            return _forms.LastOrDefault(f => f.UniqueID == uidOrType) ?? _forms.LastOrDefault(f => f.TypeEx == uidOrType);
        }

        internal Form FirstOfType(string formType)
        {
            return _forms.FirstOrDefault(f => f.TypeEx == formType);
        }

        internal void Remove(Form form)
        {
            _forms.Remove(form);
        }

        internal void BringToFront(Form form)
        {
            if (_forms.Remove(form)) _forms.Add(form);
        }

        internal string NewUid()
        {
            string uid;
            do uid = "F_" + _nextUid++; while (_forms.Any(f => f.UniqueID == uid));
            return uid;
        }

        private int TypeCountOf(string type)
        {
            int count = 1;
            while (_forms.Any(f => f.TypeEx == type && f.TypeCount == count)) count++;
            return count;
        }
    }

    public enum BoFormModality { fm_None = 0, fm_Modal = 1 }

    public class FormCreationParams
    {
        public string UniqueID { get; set; } = "";
        public string FormType { get; set; } = "";
        public BoFormBorderStyle BorderStyle { get; set; } = BoFormBorderStyle.fbs_Sizable;
        public BoFormModality Modality { get; set; } = BoFormModality.fm_None;
        public string ObjectType { get; set; } = "";
        public string XmlData { get; set; } = "";
    }

    /// <summary>The parts of a form the framework's exceptions and helpers read.</summary>
    public interface IForm
    {
        string UniqueID { get; }
        string TypeEx { get; }
        string Title { get; set; }
        Items Items { get; }
        BoFormMode Mode { get; set; }
    }

    public class Form : IForm
    {
        private readonly Application _application;
        private BoFormMode _mode = BoFormMode.fm_OK_MODE;
        private int _freezeCount;

        internal Form(Application application, string uid, string type, int typeCount)
        {
            _application = application;
            UniqueID = uid;
            TypeEx = type;
            TypeCount = typeCount;
            Items = new Items(this);
            DataSources = new DataSources(this);
            ChooseFromLists = new ChooseFromListCollection(this);
            Menu = new Menus(application, null);
            BusinessObject = new BusinessObject();
            DataBrowser = new DataBrowser();
            Settings = new FormSettings();
        }

        internal Application Application => _application;
        internal bool IsOpen { get; set; } = true;
        internal HashSet<string> DisabledMenus { get; } = new HashSet<string>();

        public string UniqueID { get; }
        public string TypeEx { get; }

        public int Type
        {
            get
            {
                int type;
                return int.TryParse(TypeEx, NumberStyles.Integer, CultureInfo.InvariantCulture, out type) ? type : 0;
            }
        }

        public int TypeCount { get; }
        public string Title { get; set; } = "";
        public int Left { get; set; }
        public int Top { get; set; }
        public int Width { get; set; } = 400;
        public int Height { get; set; } = 300;
        public int ClientWidth { get => Width - 16; set => Width = value + 16; }
        public int ClientHeight { get => Height - 38; set => Height = value + 38; }
        public int MaxWidth { get; set; }
        public int MaxHeight { get; set; }
        private bool _visible;

        /// <summary>Showing a form for the first time prints it as opened.</summary>
        public bool Visible
        {
            get { return _visible; }
            set
            {
                if (value && !_visible && IsOpen) Client.Print("[form] " + UniqueID + " opened: " + TypeEx + " \"" + Title + "\"");
                _visible = value;
            }
        }
        public bool Modal { get; set; }
        public bool Selected => IsOpen && _application.Forms.Count > 0 && _application.Forms.ActiveForm == this;
        public bool IsSystem { get; internal set; }
        public int PaneLevel { get; set; }
        public string DefButton { get; set; } = "";
        public string ActiveItem { get; set; } = "";
        public bool AutoManaged { get; set; }
        public int SupportedModes { get; set; } = -1;
        public BoFormBorderStyle BorderStyle { get; set; } = BoFormBorderStyle.fbs_Sizable;
        public BoFormStateEnum State { get; set; } = BoFormStateEnum.fs_Restore;
        public string ReportType { get; set; } = "";
        public bool Frozen => _freezeCount > 0;

        /// <summary>The form's mode. Going into find mode empties the form: its DB data sources hold one
        /// record with no values (the search criteria), the matrices that show them no rows. On the client's own
        /// forms and on those set AutoManaged, entering another mode (OK and update are one) sets the items'
        /// states for it (Items.OnModeEntered).</summary>
        public BoFormMode Mode
        {
            get { return _mode; }
            set
            {
                bool find = value == BoFormMode.fm_FIND_MODE && _mode != BoFormMode.fm_FIND_MODE;
                int entered = (IsSystem || AutoManaged) && AutoMode(value) != AutoMode(_mode) ? AutoMode(value) : 0;
                _mode = value;
                if (find)
                {
                    foreach (DBDataSource source in DataSources.DBDataSources) source.ClearForFind();
                    foreach (var matrix in BoundMatrices) matrix.Clear();
                }
                Items.OnModeChanged(value);
                if (entered != 0) Items.OnModeEntered(entered);
            }
        }

        /// <summary>The BoAutoFormMode bit of a mode (0 for none): update mode is the OK mode edited.</summary>
        private static int AutoMode(BoFormMode mode)
        {
            switch (mode)
            {
                case BoFormMode.fm_OK_MODE:
                case BoFormMode.fm_UPDATE_MODE: return (int)BoAutoFormMode.afm_Ok;
                case BoFormMode.fm_ADD_MODE: return (int)BoAutoFormMode.afm_Add;
                case BoFormMode.fm_FIND_MODE: return (int)BoAutoFormMode.afm_Find;
                case BoFormMode.fm_VIEW_MODE: return (int)BoAutoFormMode.afm_View;
                default: return 0;
            }
        }

        /// <summary>The matrices that show DB data sources (a column bound to a table).</summary>
        internal IEnumerable<Matrix> BoundMatrices => Items.All.Where(i => i.Type == BoFormItemTypes.it_MATRIX).Select(i => (Matrix)i.Specific)
            .Where(m => m.Columns.All.Any(c => c.DataBind.DataBound && c.DataBind.TableName.Length > 0)).ToList();

        public Items Items { get; }
        public DataSources DataSources { get; }
        public ChooseFromListCollection ChooseFromLists { get; }
        public Menus Menu { get; }
        public BusinessObject BusinessObject { get; }
        public DataBrowser DataBrowser { get; }
        public FormSettings Settings { get; }

        public void Freeze(bool freeze)
        {
            _freezeCount = freeze ? _freezeCount + 1 : Math.Max(0, _freezeCount - 1);
        }

        /// <summary>
        /// The body is empty in this stub, so nothing changes on the form, while in the client
        /// Update redraws the form's display.
        /// </summary>
        public void Update()
        {
        }

        public void Refresh()
        {
        }

        public void Resize(int width, int height)
        {
            Width += width;
            Height += height;
        }

        public void Select()
        {
            CheckOpen();
            _application.Forms.BringToFront(this);
        }

        /// <summary>Closes the form as the add-on asks: form close and unload events, then it is gone.</summary>
        public void Close()
        {
            CheckOpen();
            Actions.CloseForm(this);
        }

        public void EnableMenu(string menuUid, bool enable)
        {
            if (enable) DisabledMenus.Remove(menuUid);
            else DisabledMenus.Add(menuUid);
        }

        public string GetAsXML()
        {
            CheckOpen();
            return XmlBatch.FormToXml(this);
        }

        public override string ToString()
        {
            return UniqueID;
        }

        internal void CheckOpen()
        {
            if (!IsOpen) throw new ClientException("Form - Invalid Form");
        }
    }

    public class DataSources
    {
        internal DataSources(Form form)
        {
            DataTables = new DataTables(form);
            DBDataSources = new DBDataSources(form);
            UserDataSources = new UserDataSources(form);
        }

        public DataTables DataTables { get; }
        public DBDataSources DBDataSources { get; }
        public UserDataSources UserDataSources { get; }
    }

    public class BusinessObject
    {
        public string Type { get; set; } = "";
        public string Key { get; set; } = "";

        /// <summary>The next number of the series field (e.g. DocNum) of the object type: one above the highest.</summary>
        public int GetNextSerialNumber(string fieldName, string objectType)
        {
            return SystemForms.NextSerialNumber(fieldName, objectType);
        }
    }

    public class DataBrowser
    {
        public string BrowseBy { get; set; } = "";
    }

    public class FormSettings
    {
        public bool Enabled { get; set; } = true;
        public string MatrixUID { get; set; } = "";
    }
}
