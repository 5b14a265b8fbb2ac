using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI.FormItemCollections;
using SBO.UI.FormItems;

namespace SBO.UI
{
    /// <summary>
    /// Thin wrapper over a UI API form: most members pass straight through to the wrapped form, and
    /// the item collections wrap its items and data sources. Forms built in code are cached as XML
    /// in the user's CachedData folder (SaveToXML) and loaded from there later (GetFromXml).
    /// </summary>
    public class B1Form
    {
        private const string UniversalLinkButtonUid = "BOY_ULB";
        private const string UniversalLinkEditTextUid = "BOY_ULB_E";
        private const string UniversalLinkDatasourceUid = "BOY_ULB_DS";

        private readonly Form _innerForm;

        #region Constructors

        /// <summary>
        /// Wraps the open form with the given unique ID.
        /// </summary>
        public B1Form(string uniqueId)
            : this(Connection.SboApplication.Forms.Item(uniqueId))
        {
        }

        public B1Form(Form innerForm)
        {
            _innerForm = innerForm;
        }

        /// <summary>
        /// Builds a new visible form with a unique ID made from the form type.
        /// </summary>
        public B1Form(string title, string formType, BoFormBorderStyle borderStyle, int width, int height, bool addOkAndCancelButtons = false)
            : this(GenerateUniqueFormUid(formType), title, formType, borderStyle, width, height, null, addOkAndCancelButtons)
        {
        }

        /// <summary>
        /// Builds a new visible form for a business object (UDO) type, which the form browses by.
        /// </summary>
        public B1Form(string title, string formType, BoFormBorderStyle borderStyle, int width, int height, string objectType, bool addOkAndCancelButtons = false)
            : this(GenerateUniqueFormUid(formType), title, formType, borderStyle, width, height, objectType, addOkAndCancelButtons)
        {
        }

        public B1Form(string uniqueId, string title, string formType, BoFormBorderStyle borderStyle, int width, int height)
            : this(uniqueId, title, formType, borderStyle, width, height, null, false)
        {
        }

        private B1Form(string uniqueId, string title, string formType, BoFormBorderStyle borderStyle, int width, int height, string objectType, bool addOkAndCancelButtons)
        {
            var creationParams = (FormCreationParams)Connection.SboApplication.CreateObject(BoCreatableObjectType.cot_FormCreationParams);
            creationParams.UniqueID = uniqueId;
            creationParams.FormType = formType;
            creationParams.BorderStyle = borderStyle;
            creationParams.Modality = borderStyle == BoFormBorderStyle.fbs_Modal ? BoFormModality.fm_Modal : BoFormModality.fm_None;
            if (!string.IsNullOrEmpty(objectType))
            {
                creationParams.ObjectType = objectType;
            }

            _innerForm = Connection.SboApplication.Forms.AddEx(creationParams);
            _innerForm.Title = title;
            _innerForm.Width = width;
            _innerForm.Height = height;
            _innerForm.Visible = true;
            // A form for a business object (UDO) is saved through the standard OK button "1", like the others asked to have them.
            if (addOkAndCancelButtons || !string.IsNullOrEmpty(objectType))
            {
                Buttons.AddOk();
                Buttons.AddCancel();
            }
            // Built in code, not loaded from the XML cache: design still to be saved.
            CurrentlyInDesignNotificationMode = true;
        }

        #endregion

        #region Inner objects

        public Form InnerForm { get { return _innerForm; } }
        public Items InnerFormItems { get { return _innerForm.Items; } }
        public DataTables InnerFormDataTables { get { return _innerForm.DataSources.DataTables; } }
        public DBDataSources InnerFormDbDataSources { get { return _innerForm.DataSources.DBDataSources; } }
        public UserDataSources InnerFormUserDataSources { get { return _innerForm.DataSources.UserDataSources; } }
        public SAPbouiCOM.ChooseFromListCollection InnerChooseFromLists { get { return _innerForm.ChooseFromLists; } }

        #endregion

        #region Item collections

        // Created on first use and kept, so counters inside a collection (help buttons) hold for
        // the life of this wrapper.
        private ItemCollection _items;
        private EditTextCollection _editTexts;
        private ComboBoxCollection _comboBoxes;
        private StaticTextCollection _staticTexts;
        private ButtonCollection _buttons;
        private CheckBoxCollection _checkBoxes;
        private FolderCollection _folders;
        private GridCollection _grids;
        private MatrixCollection _matrixes;
        private OptionBtnCollection _optionBtns;
        private LinkedButtonCollection _linkedButtons;
        private PictureBoxCollection _pictureBoxes;
        private RectangleCollection _rectangles;
        private ButtonComboboxCollection _buttonComboboxes;
        private PaneComboBoxCollection _paneComboBoxes;
        private DataTableCollection _dataTables;
        private DbDatasourceCollection _dbDatasources;
        private UserDatasourceCollection _userDatasources;
        private FormItemCollections.ChooseFromListCollection _chooseFromLists;

        public ItemCollection Items { get { return _items ?? (_items = new ItemCollection(this)); } }
        public EditTextCollection EditTexts { get { return _editTexts ?? (_editTexts = new EditTextCollection(this)); } }
        public ComboBoxCollection ComboBoxes { get { return _comboBoxes ?? (_comboBoxes = new ComboBoxCollection(this)); } }
        public StaticTextCollection StaticTexts { get { return _staticTexts ?? (_staticTexts = new StaticTextCollection(this)); } }
        public ButtonCollection Buttons { get { return _buttons ?? (_buttons = new ButtonCollection(this)); } }
        public CheckBoxCollection CheckBoxes { get { return _checkBoxes ?? (_checkBoxes = new CheckBoxCollection(this)); } }
        public FolderCollection Folders { get { return _folders ?? (_folders = new FolderCollection(this)); } }
        public GridCollection Grids { get { return _grids ?? (_grids = new GridCollection(this)); } }
        public MatrixCollection Matrixes { get { return _matrixes ?? (_matrixes = new MatrixCollection(this)); } }
        public OptionBtnCollection OptionBtns { get { return _optionBtns ?? (_optionBtns = new OptionBtnCollection(this)); } }
        public LinkedButtonCollection LinkedButtons { get { return _linkedButtons ?? (_linkedButtons = new LinkedButtonCollection(this)); } }
        public PictureBoxCollection PictureBoxes { get { return _pictureBoxes ?? (_pictureBoxes = new PictureBoxCollection(this)); } }
        public RectangleCollection Rectangles { get { return _rectangles ?? (_rectangles = new RectangleCollection(this)); } }
        public ButtonComboboxCollection ButtonComboboxes { get { return _buttonComboboxes ?? (_buttonComboboxes = new ButtonComboboxCollection(this)); } }
        public PaneComboBoxCollection PaneComboBoxes { get { return _paneComboBoxes ?? (_paneComboBoxes = new PaneComboBoxCollection(this)); } }
        public DataTableCollection DataTables { get { return _dataTables ?? (_dataTables = new DataTableCollection(this)); } }
        public DbDatasourceCollection DBDatasources { get { return _dbDatasources ?? (_dbDatasources = new DbDatasourceCollection(this)); } }
        public UserDatasourceCollection UserDatasources { get { return _userDatasources ?? (_userDatasources = new UserDatasourceCollection(this)); } }
        public FormItemCollections.ChooseFromListCollection ChooseFromLists { get { return _chooseFromLists ?? (_chooseFromLists = new FormItemCollections.ChooseFromListCollection(this)); } }

        public B1Item GetItem(string itemUid)
        {
            return Items[itemUid];
        }

        #endregion

        #region Exposed properties

        public string UniqueID { get { return _innerForm.UniqueID; } }
        public string TypeEx { get { return _innerForm.TypeEx; } }
        public bool IsSystem { get { return _innerForm.IsSystem; } }
        public bool Modal { get { return _innerForm.Modal; } }
        public DataBrowser DataBrowser { get { return _innerForm.DataBrowser; } }

        /// <summary>
        /// True for a form built in code in this session (not loaded from the XML cache).
        /// </summary>
        public bool CurrentlyInDesignNotificationMode { get; private set; }

        public string Title
        {
            get { return _innerForm.Title; }
            set { _innerForm.Title = value; }
        }
        public BoFormMode Mode
        {
            get { return _innerForm.Mode; }
            set { _innerForm.Mode = value; }
        }
        public int PaneLevel
        {
            get { return _innerForm.PaneLevel; }
            set { _innerForm.PaneLevel = value; }
        }
        public int Left
        {
            get { return _innerForm.Left; }
            set { _innerForm.Left = value; }
        }
        public int Top
        {
            get { return _innerForm.Top; }
            set { _innerForm.Top = value; }
        }
        public int Width
        {
            get { return _innerForm.Width; }
            set { _innerForm.Width = value; }
        }
        public int Height
        {
            get { return _innerForm.Height; }
            set { _innerForm.Height = value; }
        }
        public int ClientWidth
        {
            get { return _innerForm.ClientWidth; }
            set { _innerForm.ClientWidth = value; }
        }
        public int ClientHeight
        {
            get { return _innerForm.ClientHeight; }
            set { _innerForm.ClientHeight = value; }
        }
        public bool Visible
        {
            get { return _innerForm.Visible; }
            set { _innerForm.Visible = value; }
        }
        public BoFormStateEnum State
        {
            get { return _innerForm.State; }
            set { _innerForm.State = value; }
        }
        public BoFormBorderStyle BorderStyle
        {
            get { return _innerForm.BorderStyle; }
        }
        public string DefButton
        {
            get { return _innerForm.DefButton; }
            set { _innerForm.DefButton = value; }
        }
        public string ActiveItem
        {
            get { return _innerForm.ActiveItem; }
            set { _innerForm.ActiveItem = value; }
        }
        public bool AutoManaged
        {
            get { return _innerForm.AutoManaged; }
            set { _innerForm.AutoManaged = value; }
        }
        public BoAutoFormMode SupportedModes
        {
            get { return (BoAutoFormMode)_innerForm.SupportedModes; }
            set { _innerForm.SupportedModes = (int)value; }
        }
        public string BrowseBy
        {
            get { return _innerForm.DataBrowser.BrowseBy; }
            set { _innerForm.DataBrowser.BrowseBy = value; }
        }

        #endregion

        #region Exposed methods

        public void Freeze()
        {
            _innerForm.Freeze(true);
        }

        public void UnFreeze()
        {
            _innerForm.Freeze(false);
        }

        public void Update()
        {
            _innerForm.Update();
        }

        public void Close()
        {
            _innerForm.Close();
        }

        public void Select()
        {
            _innerForm.Select();
        }

        public void EnableMenu(string menuUid, bool enable)
        {
            _innerForm.EnableMenu(menuUid, enable);
        }

        public string GetAsXml()
        {
            return _innerForm.GetAsXML();
        }

        public void SwitchToAdd()
        {
            _innerForm.Mode = BoFormMode.fm_ADD_MODE;
        }

        public void SwitchToFind()
        {
            _innerForm.Mode = BoFormMode.fm_FIND_MODE;
        }

        public void SwitchToOK()
        {
            _innerForm.Mode = BoFormMode.fm_OK_MODE;
        }

        public void SwitchToUpdate()
        {
            _innerForm.Mode = BoFormMode.fm_UPDATE_MODE;
        }

        /// <summary>
        /// Centres the form on the client's desktop.
        /// </summary>
        public void Centrer()
        {
            var desktop = Connection.SboApplication.Desktop;
            _innerForm.Left = (desktop.Width - _innerForm.Width) / 2;
            _innerForm.Top = (desktop.Height - _innerForm.Height) / 2;
        }

        /// <summary>
        /// Adds the company database the user works in to the title.
        /// </summary>
        public void AddEnviromentInformationToTitle()
        {
            _innerForm.Title = string.Format("{0} - {1}", _innerForm.Title, Connection.SboApplication.Company.DatabaseName);
        }

        /// <summary>
        /// On a Hebrew client the form reads right to left: every item is mirrored horizontally
        /// inside the form. Other languages leave the form as it is.
        /// </summary>
        public void AddSupportForHebrewLanguage()
        {
            if (Addon.CurrentRunningLanguage != BoLanguages.ln_Hebrew)
                return;

            var clientWidth = _innerForm.ClientWidth;
            for (var i = 0; i < _innerForm.Items.Count; i++)
            {
                var item = _innerForm.Items.Item(i);
                item.Left = clientWidth - item.Left - item.Width;
            }
        }

        public void MassSetEnabledStatus(BoAutoFormMode mode, bool isEnabled, params string[] itemUids)
        {
            foreach (var itemUid in itemUids)
            {
                GetItem(itemUid).SetEnabledStatus(mode, isEnabled);
            }
        }

        public void PlaceItems(int alternatingLeftMargin, bool moveBeneath, params string[] itemUids)
        {
            PlaceItems(alternatingLeftMargin, moveBeneath, DefaultHorizontalSpacing, DefaultVerticalSpacing, itemUids);
        }

        public void PlaceItems(int alternatingLeftMargin, bool moveBeneath, int horizontalSpacing, int verticalSpacing, params string[] itemUids)
        {
            PlaceItems(alternatingLeftMargin, moveBeneath, horizontalSpacing, verticalSpacing, itemUids.Select(GetItem).ToArray());
        }

        public void PlaceItems(int alternatingLeftMargin, bool moveBeneath, params B1Item[] formItems)
        {
            PlaceItems(alternatingLeftMargin, moveBeneath, DefaultHorizontalSpacing, DefaultVerticalSpacing, formItems);
        }

        /// <summary>
        /// Lays the items out in the order given from the first item's position, in rows of
        /// alternatingLeftMargin items: each item goes right of the one before it, and every
        /// alternatingLeftMargin-th item goes back to the left margin on a new row. The new row
        /// starts below the lowest item of the row above (moveBeneath) or below the row's first item.
        /// </summary>
        public void PlaceItems(int alternatingLeftMargin, bool moveBeneath, int horizontalSpacing, int verticalSpacing, params B1Item[] formItems)
        {
            for (var i = 1; i < formItems.Length; i++)
            {
                if (i % alternatingLeftMargin != 0)
                {
                    formItems[i].PlaceRightTo(formItems[i - 1], horizontalSpacing);
                    continue;
                }

                var rowStart = i - alternatingLeftMargin;
                var above = formItems[rowStart];
                for (var j = rowStart + 1; moveBeneath && j < i; j++)
                {
                    if (formItems[j].Top + formItems[j].Height > above.Top + above.Height)
                        above = formItems[j];
                }
                formItems[i].Left = formItems[rowStart].Left;
                formItems[i].Top = above.Top + above.Height + verticalSpacing;
            }
        }

        public void SetTabOrder(params B1Item[] items)
        {
            SetTabOrder(items.Select(item => item.UniqueID).ToArray());
        }

        /// <summary>
        /// Gives the items tab positions 1, 2, 3 ... in the order given, through one XML update of
        /// the form.
        /// </summary>
        public void SetTabOrder(params string[] itemUids)
        {
            var xmlItems = new StringBuilder();
            for (var i = 0; i < itemUids.Length; i++)
            {
                xmlItems.AppendFormat("<item uid=\"{0}\" tab_order=\"{1}\"/>", itemUids[i], i + 1);
            }

            var xml = "<?xml version=\"1.0\" encoding=\"utf-16\"?><Application><forms><action type=\"update\"><form uid=\"" +
                      UniqueID + "\"><items><action type=\"update\">" + xmlItems +
                      "</action></items></form></action></forms></Application>";
            Connection.SboApplication.LoadBatchActions(ref xml);
        }

        /// <summary>
        /// Gets the next number of the series for the business object type.
        /// </summary>
        public int GetNextSerialNumber(string series, string objectType)
        {
            return _innerForm.BusinessObject.GetNextSerialNumber(series, objectType);
        }

        /// <summary>
        /// Writes the next DocNum of the form's business object into the browse-by field's data
        /// source, then focuses the given item (if one is given).
        /// </summary>
        public void SetNextAutoNumber(string itemToFocus = null)
        {
            var editControlToBrowseBy = EditTexts[BrowseBy];
            DBDatasources[editControlToBrowseBy.InnerEditText.DataBind.TableName].SetValue("DocNum",
                GetNextSerialNumber("DocNum", _innerForm.BusinessObject.Type).ToString());
            Update();
            if (!string.IsNullOrEmpty(itemToFocus))
                Items[itemToFocus].Focus();
        }

        /// <summary>
        /// Adds the hidden edit field and linked button that ActivateUniversalLinkButton uses.
        /// </summary>
        public void AddUniversalLinkButton()
        {
            UserDatasources.Add(UniversalLinkDatasourceUid, BoDataType.dt_SHORT_TEXT, 254);
            EditTexts.Add(UniversalLinkEditTextUid, string.Empty, UniversalLinkDatasourceUid).MoveOffScreen();
            LinkedButtons.Add(UniversalLinkButtonUid, UniversalLinkEditTextUid, BoLinkedObject.lf_None).MoveOffScreen();
        }

        /// <summary>
        /// Opens the object of the given type and key as a linked button would, through the
        /// hidden universal link button (added here if the form lacks it).
        /// </summary>
        public void ActivateUniversalLinkButton(string objectType, string key)
        {
            Item linkItem;
            try
            {
                linkItem = InnerFormItems.Item(UniversalLinkButtonUid);
            }
            catch
            {
                AddUniversalLinkButton();
                linkItem = InnerFormItems.Item(UniversalLinkButtonUid);
            }

            new B1LinkedButton(linkItem, this).LinkedObjectType = objectType;
            UserDatasources[UniversalLinkDatasourceUid].ValueAsString = key;
            new B1Item(linkItem, this).Click();
        }

        public void ActivateUniversalLinkButton(string objectType, int key)
        {
            ActivateUniversalLinkButton(objectType, key.ToString());
        }

        /// <summary>
        /// Saves the form's XML to the cache, where GetFromXml(TypeEx) finds it.
        /// </summary>
        public void SaveToXML()
        {
            SaveToXML(GetXmlPath(TypeEx));
        }

        public void SaveToXML(string path)
        {
            File.WriteAllText(path, _innerForm.GetAsXML(), Encoding.Unicode);
        }

        #endregion

        #region Static methods

        public static B1Form ActiveForm
        {
            get { return new B1Form(Connection.SboApplication.Forms.ActiveForm); }
        }

        public static B1Form GetForm(string uniqueId)
        {
            return new B1Form(uniqueId);
        }

        /// <summary>
        /// Opens a form of the type from the XML the cache holds for it; null when there is none
        /// (the caller then builds the form in code). In XML mode the cache is not used.
        /// </summary>
        public static B1Form GetFromXml(string formType)
        {
            return GetFromXml(formType, GetXmlPath(formType));
        }

        public static B1Form GetFromXml(string formType, string path)
        {
            if (AddonData.IsXmlMode || !File.Exists(path))
                return null;

            var creationParams = (FormCreationParams)Connection.SboApplication.CreateObject(BoCreatableObjectType.cot_FormCreationParams);
            creationParams.UniqueID = GenerateUniqueFormUid(formType);
            creationParams.FormType = formType;
            creationParams.XmlData = File.ReadAllText(path);

            var form = new B1Form(Connection.SboApplication.Forms.AddEx(creationParams));
            form.Visible = true;
            return form;
        }

        /// <summary>
        /// The form type itself while no open form uses it as unique ID, else the form type with
        /// the first free number appended ("_2", "_3", ...).
        /// </summary>
        public static string GenerateUniqueFormUid(string formType)
        {
            var usedUids = GetOpenForms().Select(form => form.UniqueID).ToList();
            var uid = formType;
            for (var i = 2; usedUids.Contains(uid); i++)
            {
                uid = formType + "_" + i;
            }
            return uid;
        }

        public static bool IsFormOpen(string uniqueId)
        {
            return IsFormOpen(uniqueId, true);
        }

        /// <summary>
        /// Tells whether a form with the unique ID is open; with useAbsolutRelationship it is also
        /// made the active form.
        /// </summary>
        public static bool IsFormOpen(string uniqueId, bool useAbsolutRelationship)
        {
            B1Form form;
            return IsFormOpen(uniqueId, useAbsolutRelationship, out form);
        }

        public static bool IsFormOpen(string uniqueId, bool useAbsolutRelationship, out B1Form form)
        {
            form = GetOpenForms().FirstOrDefault(openForm => openForm.UniqueID == uniqueId);
            if (form == null)
                return false;

            if (useAbsolutRelationship)
                form.Select();
            return true;
        }

        public static B1Form[] GetOpenForms()
        {
            var forms = Connection.SboApplication.Forms;
            var openForms = new List<B1Form>();
            for (var i = 0; i < forms.Count; i++)
            {
                openForms.Add(new B1Form(forms.Item(i)));
            }
            return openForms.ToArray();
        }

        public static B1Form[] GetFormsOfType(string formType)
        {
            return GetOpenForms().Where(form => form.TypeEx == formType).ToArray();
        }

        public static B1Form GetFirstFormOfType(string formType)
        {
            return GetFormsOfType(formType).FirstOrDefault();
        }

        public static bool IsAnyFormOfTypeOpen(string formType)
        {
            return GetFormsOfType(formType).Length > 0;
        }

        public static bool IsFormType(B1Form form, string formTypeEx)
        {
            return form.TypeEx == formTypeEx;
        }

        /// <summary>
        /// System forms have numeric form types (a UDF side form "-" and the number); any other
        /// form counts as a system form when the client says so.
        /// </summary>
        public static bool IsSystemForm(string formType, B1Form form)
        {
            int number;
            if (int.TryParse(formType.TrimStart('-'), out number))
                return true;
            return form != null && form.IsSystem;
        }

        /// <summary>
        /// The form a UDF side form (type "-" + parent type) belongs to: the open form of the
        /// parent type with the same type count. Null when there is none.
        /// </summary>
        public static B1Form GetParentFormToSidebar(string sidebarUniqueId)
        {
            var sidebar = GetForm(sidebarUniqueId).InnerForm;
            if (!sidebar.TypeEx.StartsWith("-"))
                return null;

            return GetFormsOfType(sidebar.TypeEx.Substring(1)).FirstOrDefault(form => form.InnerForm.TypeCount == sidebar.TypeCount);
        }

        private static string GetXmlPath(string formType)
        {
            return Path.Combine(Addon.AddonData.GetUserCachedDataFolder(), formType + ".xml");
        }

        #endregion

        #region Spacing defaults

        private const int DefaultHorizontalSpacing = 15;
        private const int DefaultVerticalSpacing = 1;

        #endregion
    }
}
