// Stand-in for the ERP client's UI API (SAPbouiCOM): the connection object (SboGuiApi), the
// client application with its events, the logged-on company, status bar, progress bar, desktop,
// event filters and form resource information. Everything lives in memory in this process; the
// typed commands of Client act as the client's user.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace SAPbouiCOM
{
    public class SboGuiApi
    {
        public string AddonIdentifier { get; set; } = "";

        /// <summary>Attaches to the client. Any connection string is accepted; the one client application
        /// is created on first use and begins reading typed commands.</summary>
        public void Connect(string connectionString)
        {
            // Any non-null connection string is accepted here, unlike the client's UI API, which
            // refuses a connection string that does not lead to a running client.
            if (connectionString == null) throw new ArgumentNullException(nameof(connectionString));
            Client.Connect();
        }

        public Application GetApplication(int appId = -1)
        {
            return Client.Application;
        }

        public int GetAppIdFromProcessId(int processId)
        {
            // The processId argument is ignored and the one application's id, 1, is always
            // returned, whereas the client gives the id of the application running in that
            // process.
            return Client.Application.AppId;
        }
    }

    public interface IApplication
    {
        Form OpenForm(BoFormObjectEnum objectType, string udoObjectType, string objectKey);
    }

    public class Application : IApplication
    {
        private readonly List<string> _batchResults = new List<string>();
        private EventFilters _filters;

        internal Application()
        {
            Forms = new Forms(this);
            Menus = new Menus(this, null);
            StatusBar = new StatusBar(this);
            Desktop = new Desktop();
            Company = new Company();
            ResourceData = new ResourceData();
            SystemMenus.Create(Menus);
            // The client's main menu window is always open, under every other form.
            var mainMenu = Forms.AddEx(new FormCreationParams { FormType = "169", UniqueID = "F_0" });
            mainMenu.IsSystem = true;
            mainMenu.Title = "Main Menu";
        }

        public event _IApplicationEvents_ItemEventEventHandler ItemEvent;
        public event _IApplicationEvents_MenuEventEventHandler MenuEvent;
        public event _IApplicationEvents_AppEventEventHandler AppEvent;
        public event _IApplicationEvents_FormDataEventEventHandler FormDataEvent;
        public event _IApplicationEvents_PrintEventEventHandler PrintEvent;
        public event _IApplicationEvents_ReportDataEventEventHandler ReportDataEvent;
        public event _IApplicationEvents_RightClickEventEventHandler RightClickEvent;
        public event _IApplicationEvents_ProgressBarEventEventHandler ProgressBarEvent;
        public event _IApplicationEvents_StatusBarEventEventHandler StatusBarEvent;

        public int AppId { get; } = 1;
        public Forms Forms { get; }
        public Menus Menus { get; }
        public StatusBar StatusBar { get; }
        public Desktop Desktop { get; }
        public Company Company { get; }
        public ResourceData ResourceData { get; }
        public BoLanguages Language { get; set; } = BoLanguages.ln_English;
        public bool MetadataAutoRefresh { get; set; } = true;
        public bool IsHostedEnvironment { get; set; }
        public string ClientType { get; set; } = "D";

        public void SetStatusBarMessage(string text, BoMessageTime seconds = BoMessageTime.bmt_Short, bool isError = true)
        {
            StatusBar.SetText(text, seconds, isError ? BoStatusBarMessageType.smt_Error : BoStatusBarMessageType.smt_Warning);
        }

        /// <summary>Shows a message box. The pressed button (1-3) is the one given before by the
        /// typed command "answer N", else the default button.</summary>
        public int MessageBox(string text, int defaultBtn = 1, string btn1Caption = "Ok", string btn2Caption = "", string btn3Caption = "")
        {
            var buttons = new List<string>();
            foreach (var caption in new[] { btn1Caption, btn2Caption, btn3Caption })
                if (!string.IsNullOrEmpty(caption)) buttons.Add(caption);
            // Nothing is shown and nothing waits for a click: the pressed button comes from a
            // typed command, or is the default, and is printed. The client shows a modal box and
            // returns the button the user presses.
            int answer = Client.TakeAnswer(defaultBtn);
            if (answer < 1 || answer > Math.Max(1, buttons.Count)) answer = defaultBtn;
            var shown = new List<string>();
            for (int i = 0; i < buttons.Count; i++) shown.Add((i + 1) + "=" + buttons[i]);
            Client.Print("[message] " + text + (shown.Count > 0 ? " (" + string.Join(", ", shown) + ")" : "") + " -> " + answer);
            return answer;
        }

        public void SendKeys(string keys)
        {
            // The keys are only printed here; the client sends them to its active window as
            // keystrokes.
            Client.Print("[keys] " + keys);
        }

        public object CreateObject(BoCreatableObjectType objectType)
        {
            switch (objectType)
            {
                case BoCreatableObjectType.cot_FormCreationParams: return new FormCreationParams();
                case BoCreatableObjectType.cot_MenuCreationParams: return new MenuCreationParams();
                case BoCreatableObjectType.cot_ChooseFromListCreationParams: return new ChooseFromListCreationParams();
                case BoCreatableObjectType.cot_Conditions: return new ConditionsClass();
            }
            throw new ArgumentOutOfRangeException(nameof(objectType));
        }

        /// <summary>Runs the XML batch: forms and menus to add, update or remove.</summary>
        public void LoadBatchActions(ref string xml)
        {
            _batchResults.Clear();
            _batchResults.AddRange(XmlBatch.Load(this, xml));
        }

        public string GetLastBatchResults()
        {
            var result = "<?xml version=\"1.0\" encoding=\"UTF-16\"?><result>";
            foreach (var error in _batchResults)
                result += "<errors><error code=\"-1\" descr=\"" + System.Security.SecurityElement.Escape(error) + "\"/></errors>";
            return result + "</result>";
        }

        public void SetFilter(EventFilters filters = null)
        {
            _filters = filters;
        }

        public EventFilters GetFilter()
        {
            return _filters ?? new EventFilters();
        }

        public void ActivateToolbar(string menuUid)
        {
            ActivateMenuItem(menuUid);
        }

        public void RemoveWindowsMessage(BoWindowsMessageType messageType, bool removeAll)
        {
        }

        /// <summary>Selects a menu entry as the user would: menu event before, the action, menu event after.</summary>
        public void ActivateMenuItem(string menuUid)
        {
            if (!Menus.Exists(menuUid)) throw new ClientException("Menu " + menuUid + " not found");
            Menus.Item(menuUid).Activate();
        }

        public Form OpenForm(BoFormObjectEnum objectType, string udoObjectType, string objectKey)
        {
            string formType = objectType == BoFormObjectEnum.fo_UserDefinedObject ? "UDO_FT_" + udoObjectType : SystemForms.FormTypeOf(objectType);
            return Client.OpenSystemForm(formType, objectKey);
        }

        // ---- raising events (called by the stand-in's actions) ----

        internal bool IsFiltered(BoEventTypes eventType, string formType)
        {
            return _filters != null && !_filters.Passes(eventType, formType);
        }

        internal bool RaiseItemEvent(Form form, SAPbouiCOM.ItemEvent info)
        {
            info.FormUID = form.UniqueID;
            info.FormTypeEx = form.TypeEx;
            info.FormType = form.Type;
            info.FormTypeCount = form.TypeCount;
            info.FormMode = (int)form.Mode;
            if (ItemEvent == null || IsFiltered(info.EventType, form.TypeEx)) return true;
            bool bubble = true;
            foreach (_IApplicationEvents_ItemEventEventHandler handler in ItemEvent.GetInvocationList())
            {
                bool b;
                var copy = info; // each handler gets its own reference, as the client gives
                handler(form.UniqueID, ref copy, out b);
                bubble &= b;
            }
            return bubble;
        }

        internal bool RaiseMenuEvent(string menuUid, bool before)
        {
            var info = new SAPbouiCOM.MenuEvent { MenuUID = menuUid, BeforeAction = before };
            if (MenuEvent == null || IsFiltered(BoEventTypes.et_MENU_CLICK, null)) return true;
            bool bubble = true;
            foreach (_IApplicationEvents_MenuEventEventHandler handler in MenuEvent.GetInvocationList())
            {
                bool b;
                var copy = info; // each handler gets its own reference, as the client gives
                handler(ref copy, out b);
                bubble &= b;
            }
            return bubble;
        }

        internal bool RaiseFormDataEvent(Form form, BoEventTypes eventType, bool before, bool success, string objectKey)
        {
            var info = new BusinessObjectInfo
            {
                FormUID = form.UniqueID, FormTypeEx = form.TypeEx, EventType = eventType, BeforeAction = before,
                ActionSuccess = success, ObjectKey = objectKey ?? "", Type = form.BusinessObject.Type
            };
            if (FormDataEvent == null || IsFiltered(eventType, form.TypeEx)) return true;
            bool bubble = true;
            foreach (_IApplicationEvents_FormDataEventEventHandler handler in FormDataEvent.GetInvocationList())
            {
                bool b;
                var copy = info; // each handler gets its own reference, as the client gives
                handler(ref copy, out b);
                bubble &= b;
            }
            return bubble;
        }

        internal bool RaisePrintEvent(Form form, BoEventTypes eventType, bool before)
        {
            var info = new PrintEventInfo { FormUID = form.UniqueID, EventType = eventType, BeforeAction = before };
            if (PrintEvent == null || IsFiltered(eventType, form.TypeEx)) return true;
            bool bubble = true;
            foreach (_IApplicationEvents_PrintEventEventHandler handler in PrintEvent.GetInvocationList())
            {
                bool b;
                var copy = info; // each handler gets its own reference, as the client gives
                handler(ref copy, out b);
                bubble &= b;
            }
            return bubble;
        }

        internal bool RaiseReportDataEvent(Form form, bool before)
        {
            var info = new ReportDataInfo { FormUID = form.UniqueID, EventType = BoEventTypes.et_PRINT_DATA, BeforeAction = before };
            if (ReportDataEvent == null || IsFiltered(info.EventType, form.TypeEx)) return true;
            bool bubble = true;
            foreach (_IApplicationEvents_ReportDataEventEventHandler handler in ReportDataEvent.GetInvocationList())
            {
                bool b;
                var copy = info; // each handler gets its own reference, as the client gives
                handler(ref copy, out b);
                bubble &= b;
            }
            return bubble;
        }

        internal bool RaiseRightClickEvent(Form form, string itemUid, string colUid, int row, bool before, List<string> removedMenus)
        {
            var info = new ContextMenuInfo { FormUID = form.UniqueID, ItemUID = itemUid ?? "", ColUID = colUid ?? "", Row = row, BeforeAction = before, ActionSuccess = !before };
            if (RightClickEvent == null || IsFiltered(BoEventTypes.et_RIGHT_CLICK, form.TypeEx)) return true;
            bool bubble = true;
            foreach (_IApplicationEvents_RightClickEventEventHandler handler in RightClickEvent.GetInvocationList())
            {
                bool b;
                var copy = info; // each handler gets its own reference, as the client gives
                handler(ref copy, out b);
                bubble &= b;
            }
            removedMenus.AddRange(info.RemovedMenus);
            return bubble;
        }

        internal void RaiseProgressBarEvent(BoProgressBarEventTypes eventType)
        {
            var info = new SAPbouiCOM.ProgressBarEvent { EventType = eventType, BeforeAction = false };
            if (ProgressBarEvent == null) return;
            foreach (_IApplicationEvents_ProgressBarEventEventHandler handler in ProgressBarEvent.GetInvocationList())
            {
                bool b;
                var copy = info; // each handler gets its own reference, as the client gives
                handler(ref copy, out b);
            }
        }

        internal void RaiseStatusBarEvent(string text, BoStatusBarMessageType type)
        {
            StatusBarEvent?.Invoke(text, type);
        }

        internal void RaiseAppEvent(BoAppEventTypes eventType)
        {
            AppEvent?.Invoke(eventType);
        }
    }

    /// <summary>The client's logged-on company, as the UI API describes it.</summary>
    public interface ICompany
    {
        string Name { get; }
        string DatabaseName { get; }
        string UserName { get; }
        string InstallationId { get; }
        string Localization { get; }
        string GetConnectionContext(string cookie);
    }

    public class Company : ICompany
    {
        internal Company()
        {
        }

        /// <summary>Name of the company database file (setting COMPANY_DB), used as database name.</summary>
        public string DatabaseName => DiLink.DatabaseName;
        public string Name => DiLink.CompanyName;
        public string UserName => DiLink.UserName;
        /// <summary>
        /// This is the machine running this process, whereas the client reports the server of the
        /// company database.
        /// </summary>
        public string ServerName => Environment.MachineName;
        /// <summary>
        /// InstallationId and SystemId are fixed strings of zeros here, while the client reports
        /// its own installation's values.
        /// </summary>
        public string InstallationId => "0000000000";
        public string SystemId => "000000000000";

        /// <summary>The company's localization (country code): setting SBO_LOCALIZATION, default DK.</summary>
        public string Localization => Setting("SBO_LOCALIZATION", "DK");
        public int CurrentPeriod => DateTime.Today.Month;
        /// <summary>
        /// ServerDate and ServerTime come from this machine's clock, while the client reports the
        /// date and time of the database server.
        /// </summary>
        public string ServerDate => DateTime.Today.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
        public string ServerTime => DateTime.Now.ToString("HHmm", CultureInfo.InvariantCulture);

        /// <summary>Returns the connection context for the DI API's single sign-on: the cookie is joined
        /// with the database and user of this client.</summary>
        public string GetConnectionContext(string cookie)
        {
            return DiLink.GetConnectionContext(cookie);
        }

        private static string Setting(string name, string fallback)
        {
            var value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? fallback : value;
        }
    }

    public class StatusBar
    {
        private readonly Application _application;

        internal StatusBar(Application application)
        {
            _application = application;
        }

        internal ProgressBar ActiveProgressBar { get; set; }

        /// <summary>
        /// The seconds argument is ignored; nothing here times out. In the client it sets how long
        /// the message stays on the status bar.
        /// </summary>
        public void SetText(string text, BoMessageTime seconds = BoMessageTime.bmt_Short, BoStatusBarMessageType type = BoStatusBarMessageType.smt_Error)
        {
            // any value is taken (a value outside the type prints as its number)
            Client.Print("[status " + type.ToString().Replace("smt_", "") + "] " + text);
            _application.RaiseStatusBarEvent(text, type);
        }

        /// <summary>
        /// The stoppable argument is ignored and no stop button exists here, while the client shows
        /// one that lets the user stop the bar.
        /// </summary>
        public ProgressBar CreateProgressBar(string text, int maximum, bool stoppable)
        {
            if (ActiveProgressBar != null) throw new ClientException("A progress bar is already active");
            ActiveProgressBar = new ProgressBar(_application, text, maximum);
            Client.Print("[progress] " + text + " 0/" + maximum);
            _application.RaiseProgressBarEvent(BoProgressBarEventTypes.pbet_ProgressBarCreated);
            return ActiveProgressBar;
        }
    }

    public class ProgressBar
    {
        private readonly Application _application;
        private int _value;

        internal ProgressBar(Application application, string text, int maximum)
        {
            _application = application;
            Text = text;
            Maximum = maximum;
        }

        public string Text { get; set; }
        public int Maximum { get; set; }

        public int Value
        {
            get { return _value; }
            set
            {
                if (_application.StatusBar.ActiveProgressBar != this) throw new ClientException("Progress bar is stopped");
                _value = value;
            }
        }

        public void Stop()
        {
            if (_application.StatusBar.ActiveProgressBar != this) return;
            _application.StatusBar.ActiveProgressBar = null;
            Client.Print("[progress] " + Text + " " + _value + "/" + Maximum + " stopped");
            _application.RaiseProgressBarEvent(BoProgressBarEventTypes.pbet_ProgressBarStopped);
        }
    }

    public class Desktop
    {
        public int Left { get; set; }
        public int Top { get; set; }
        public int Width { get; set; } = 1280;
        public int Height { get; set; } = 1024;
        public string Title { get; set; } = "Client";
        public BoFormStateEnum State { get; set; } = BoFormStateEnum.fs_Maximized;
    }

    public class EventFilters : IEnumerable
    {
        private readonly List<EventFilter> _filters = new List<EventFilter>();

        public int Count => _filters.Count;

        public EventFilter Add(BoEventTypes eventType)
        {
            var filter = _filters.Find(f => f.EventType == eventType);
            if (filter == null) _filters.Add(filter = new EventFilter(eventType));
            return filter;
        }

        public EventFilter Item(object index)
        {
            if (index is BoEventTypes) return _filters.Find(f => f.EventType == (BoEventTypes)index);
            return _filters[Convert.ToInt32(index)];
        }

        public void Reset()
        {
            _filters.Clear();
        }

        public void Remove(BoEventTypes eventType)
        {
            _filters.RemoveAll(f => f.EventType == eventType);
        }

        /// <summary>Reads filters as &lt;filter&gt;&lt;events&gt;&lt;event type="N"&gt;&lt;forms&gt;&lt;form form_id="T"/&gt;...
        /// (form_id ALL_FORMS: every form).</summary>
        public void LoadFromXML(string xml)
        {
            _filters.Clear();
            var root = System.Xml.Linq.XElement.Parse(xml.TrimStart('\uFEFF'));
            foreach (var e in root.Descendants("event"))
            {
                var filter = Add((BoEventTypes)int.Parse((string)e.Attribute("type"), CultureInfo.InvariantCulture));
                foreach (var f in e.Descendants("form"))
                    if ((string)f.Attribute("form_id") != "ALL_FORMS") filter.AddEx((string)f.Attribute("form_id"));
            }
        }

        public IEnumerator GetEnumerator()
        {
            return _filters.GetEnumerator();
        }

        /// <summary>An event passes when its type is listed (or et_ALL_EVENTS is) and, where the entry
        /// names form types, the form's type is one of them.</summary>
        internal bool Passes(BoEventTypes eventType, string formType)
        {
            foreach (var filter in _filters)
            {
                if (filter.EventType != eventType && filter.EventType != BoEventTypes.et_ALL_EVENTS) continue;
                if (formType == null || filter.FormTypes.Count == 0 || filter.FormTypes.Contains(formType)) return true;
            }
            return false;
        }
    }

    public class EventFilter : IEnumerable
    {
        internal EventFilter(BoEventTypes eventType)
        {
            EventType = eventType;
        }

        internal List<string> FormTypes { get; } = new List<string>();

        public BoEventTypes EventType { get; }
        public int Count => FormTypes.Count;

        public void Add(int formType)
        {
            AddEx(formType.ToString(CultureInfo.InvariantCulture));
        }

        public void AddEx(string formType)
        {
            if (!FormTypes.Contains(formType)) FormTypes.Add(formType);
        }

        public EventForm Item(int index)
        {
            return new EventForm(FormTypes[index]);
        }

        public void RemoveEx(string formType)
        {
            FormTypes.Remove(formType);
        }

        public IEnumerator GetEnumerator()
        {
            return FormTypes.GetEnumerator();
        }
    }

    /// <summary>A form type an event filter names.</summary>
    public class EventForm
    {
        internal EventForm(string formType)
        {
            StringValue = formType;
        }

        public string StringValue { get; }
    }

    /// <summary>Titles of the client's forms and their items, as the client's resources give them.</summary>
    public class ResourceData
    {
        public FormInfo GetFormInfo(string formType)
        {
            return new FormInfo(formType, SystemForms.TitleOf(formType));
        }
    }

    public class FormInfo
    {
        private readonly string _formType;

        internal FormInfo(string formType, string title)
        {
            _formType = formType;
            Title = title;
        }

        public string Title { get; }
        public string Type => _formType;

        public ItemInfo GetItemInfo(string itemUid, string columnUid = "")
        {
            var form = Client.Application.Forms.FirstOfType(_formType);
            string description = itemUid, alias = "";
            if (form != null && form.Items.Exists(itemUid))
            {
                var item = form.Items.Item(itemUid);
                description = string.IsNullOrEmpty(columnUid) ? item.Description : item.ColumnDescription(columnUid);
                var bind = string.IsNullOrEmpty(columnUid) ? item.DataBind : item.ColumnDataBind(columnUid);
                if (bind != null && bind.DataBound) alias = bind.Alias;
            }
            return new ItemInfo(string.IsNullOrEmpty(description) ? itemUid : description) { Alias = alias };
        }
    }

    public class ItemInfo
    {
        internal ItemInfo(string description)
        {
            Description = description;
        }

        public string Description { get; }
        public string Title => Description;
        public string Alias { get; internal set; } = "";
    }

    /// <summary>An error the client reports to an add-on's call.</summary>
    public class ClientException : System.Runtime.InteropServices.COMException
    {
        /// <summary>
        /// Every error here carries the same code, -7000, while the client's errors carry codes
        /// that depend on the error.
        /// </summary>
        public ClientException(string message) : base(message, -7000)
        {
        }
    }
}
