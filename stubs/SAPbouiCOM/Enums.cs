// Stand-in for the ERP client's UI API (SAPbouiCOM): the enumerations the add-on uses.
namespace SAPbouiCOM
{
    public enum BoAppEventTypes { aet_ShutDown = 1, aet_CompanyChanged = 2, aet_LanguageChanged = 3, aet_ServerTerminition = 4, aet_FontChanged = 5 }

    public enum BoAutoFormMode { afm_All = -1, afm_Ok = 1, afm_Add = 2, afm_Find = 4, afm_View = 8, afm_Update = 16 }

    public enum BoAutoManagedAttr { ama_Visible = 1, ama_Editable = 2 }

    public enum BoButtonTypes { bt_Caption = 0, bt_Image = 1 }

    public enum BoCellClickType { ct_Regular = 0, ct_Double = 1, ct_Linked = 2 }

    /// <summary>The client's colours as the RGB values items take (red + green * 256 + blue * 65536).</summary>
    public enum BoColors { c_Red = 0x0000FF, c_Green = 0x00FF00, c_Blue = 0xFF0000, c_Orange = 0x00A5FF, c_Highlight = 0x00FFFF }

    public enum BoColumnSumType { bst_None = 0, bst_Auto = 1, bst_Manual = 2 }

    public enum BoColumnDisplayType { cdt_Value = 0, cdt_Description = 1, cdt_both = 2 }

    public enum BoComboDisplayType { cdt_Value = 0, cdt_Description = 1, cdt_both = 2 }

    public enum BoConditionOperation
    {
        co_NONE = 0, co_EQUAL = 1, co_GRATER_THAN = 2, co_LESS_THAN = 3, co_GRATER_EQUAL = 4, co_LESS_EQUAL = 5,
        co_NOT_EQUAL = 6, co_CONTAIN = 7, co_NOT_CONTAIN = 8, co_START = 9, co_END = 10, co_BETWEEN = 11,
        co_NOT_BETWEEN = 12, co_IS_NULL = 13, co_NOT_NULL = 14
    }

    public enum BoConditionRelationship { cr_NONE = 0, cr_AND = 1, cr_OR = 2 }

    public enum BoCreatableObjectType
    {
        cot_FormCreationParams = 0, cot_MenuCreationParams = 1, cot_ChooseFromListCreationParams = 2, cot_Conditions = 3
    }

    public enum BoDataType
    {
        dt_LONG_NUMBER = 0, dt_SHORT_NUMBER = 1, dt_QUANTITY = 2, dt_PRICE = 3, dt_RATE = 4, dt_MEASURE = 5, dt_SUM = 6,
        dt_PERCENT = 7, dt_LONG_TEXT = 8, dt_SHORT_TEXT = 9, dt_DATE = 10,
        dt_ALPHANUMERIC = dt_SHORT_TEXT, dt_MEMO = dt_LONG_TEXT, dt_MEMO_TEXT = dt_LONG_TEXT
    }

    public enum BoDataTableXmlSelect { dxs_All = 0, dxs_DataOnly = 1 }

    public enum BoEventTypes
    {
        et_ALL_EVENTS = 0, et_ITEM_PRESSED = 1, et_KEY_DOWN = 2, et_GOT_FOCUS = 3, et_LOST_FOCUS = 4, et_COMBO_SELECT = 5,
        et_CLICK = 6, et_DOUBLE_CLICK = 7, et_MATRIX_LINK_PRESSED = 8, et_MATRIX_COLLAPSE_PRESSED = 9, et_VALIDATE = 10,
        et_MATRIX_LOAD = 11, et_DATASOURCE_LOAD = 12, et_FORM_LOAD = 16, et_FORM_UNLOAD = 17, et_FORM_ACTIVATE = 18,
        et_FORM_DEACTIVATE = 19, et_FORM_CLOSE = 20, et_FORM_RESIZE = 21, et_FORM_KEY_DOWN = 22, et_FORM_MENU_HILIGHT = 23,
        et_PRINT = 24, et_PRINT_DATA = 25, et_EDIT_REPORT = 26, et_CHOOSE_FROM_LIST = 27, et_RIGHT_CLICK = 28,
        et_MENU_CLICK = 32, et_FORM_DATA_ADD = 33, et_FORM_DATA_UPDATE = 34, et_FORM_DATA_DELETE = 35,
        et_FORM_DATA_LOAD = 36, et_PICKER_CLICKED = 37, et_GRID_SORT = 38, et_Drag = 39, et_FORM_DRAW = 40,
        et_UDO_FORM_BUILD = 41, et_UDO_FORM_OPEN = 42, et_FORM_VISIBLE = 45, et_UDO_FORM_SHOW = 46,
        et_PRINT_LAYOUT_KEY = 80
    }

    public enum BoExpandType { et_ValueOnly = 0, et_DescriptionOnly = 1, et_ValueDescription = 2 }

    public enum BoFieldsType
    {
        ft_NotDefined = 0, ft_AlphaNumeric = 1, ft_Integer = 2, ft_Text = 3, ft_Date = 4, ft_Float = 5, ft_ShortNumber = 6,
        ft_Quantity = 7, ft_Price = 8, ft_Rate = 9, ft_Measure = 10, ft_Sum = 11, ft_Percent = 12
    }

    public enum BoFontStyle { fs_Plain = 0, fs_None = fs_Plain, fs_Bold = 1, fs_Italic = 2, fs_Underline = 4, fs_Strikeout = 8 }

    public enum BoFormBorderStyle
    {
        fbs_None = 0, fbs_Fixed = 1, fbs_Sizable = 2, fbs_FixedNoTitle = 3, fbs_Floating = 4, fbs_Modal = 5, fbs_FixedSmall = 6,
        fbs_FixedTitle = fbs_Fixed, bofmd_Resizable = fbs_Sizable, Single = fbs_Fixed
    }

    public enum BoFormItemTypes
    {
        it_BUTTON = 4, it_STATIC = 8, it_EDIT = 16, it_FOLDER = 99, it_RECTANGLE = 100, it_FRAME = it_RECTANGLE, it_ACTIVE_X = 102,
        it_PANE_COMBO_BOX = 104, it_COMBO_BOX = 113, it_LINKED_BUTTON = 116, it_PICTURE = 117, it_EXTEDIT = 118,
        it_CHECK_BOX = 121, it_OPTION_BUTTON = 122, it_MATRIX = 127, it_GRID = 128, it_BUTTON_COMBO = 129,
        it_WEB_BROWSER = 131
    }

    public enum BoFormMode
    {
        fm_FIND_MODE = 0, fm_OK_MODE = 1, fm_UPDATE_MODE = 2, fm_ADD_MODE = 3, fm_VIEW_MODE = 4, fm_PRINT_MODE = 5,
        fm_EDIT_MODE = 6
    }

    /// <summary>
    /// The client's own enumeration declares many more object types than these; a form type outside
    /// this list has no named member in this stub.
    /// </summary>
    public enum BoFormObjectEnum
    {
        fo_None = -1, fo_UserDefinedObject = 0, fo_GLAccounts = 1, fo_BusinessPartner = 2, fo_Items = 4,
        fo_Invoice = 13, fo_DeliveryNotes = 15, fo_Order = 17, fo_PurchaseOrder = 22, fo_Quotation = 23,
        fo_JournalPosting = 30, fo_Warehouses = 64, fo_SalesOpportunity = 97, fo_ServiceCall = 191,
        fo_ProductionOrder = 202
    }

    public enum BoFormStateEnum { fs_Minimized = 1, fs_Maximized = 2, fs_Restore = 3, fs_Visible = 4 }

    public enum BoGridColumnType
    {
        gct_EditText = 16, gct_ComboBox = 113, gct_Picture = 117, gct_CheckBox = 121
    }

    public enum BoLanguages
    {
        ln_Hebrew = 1, ln_Spanish_Ar = 2, ln_English = 3, ln_Polish = 5, ln_English_Sg = 6, ln_Spanish_Pa = 7,
        ln_English_Gb = 8, ln_German = 9, ln_Serbian = 10, ln_Danish = 11, ln_Norwegian = 12, ln_Italian = 13,
        ln_Hungarian = 14, ln_Chinese = 15, ln_Dutch = 16, ln_Finnish = 17, ln_Greek = 18, ln_Portuguese = 19,
        ln_Swedish = 20, ln_English_Cy = 21, ln_French = 22, ln_Spanish = 23, ln_Russian = 24, ln_Spanish_La = 25,
        ln_Czech_Cz = 26, ln_Slovak_Sk = 27, ln_Korean_Kr = 28, ln_Portuguese_Br = 29, ln_Japanese_Jp = 30,
        ln_Turkish_Tr = 31, ln_TrdtnlChinese_Hk = 35
    }

    /// <summary>
    /// As with the form object types, the client's own enumeration has many more linked objects
    /// than the ones declared here, so code using others will not compile against this stub.
    /// </summary>
    public enum BoLinkedObject
    {
        lf_None = -1, lf_UserDefinedObject = 0, lf_GLAccounts = 1, lf_BusinessPartner = 2, lf_Items = 4,
        lf_Invoice = 13, lf_DeliveryNotes = 15, lf_Order = 17, lf_PurchaseOrder = 22, lf_Quotation = 23,
        lf_JournalPosting = 30, lf_PaymentTermsTypes = 40, lf_SalesEmployee = 53, lf_LoadingFactors = 62,
        lf_ProjectCodes = 63, lf_Warehouses = 64, lf_SalesOpportunity = 97, lf_Employee = 171, lf_ServiceCall = 191,
        lf_ProductionOrder = 202, lf_Forecast = 198, lf_MemorandumDeliveryNote = 15, lf_SpecialPrices = 7,
        lf_ProfitCenter = 61, lf_SalesOrder = 17
    }

    public enum BoMatrixLayoutType { mlt_Normal = 0, mlt_VerticalStaticTitle = 1, mlt_VerticalFreeTitle = 2 }

    public enum BoMatrixSelect { ms_None = 0, ms_Single = 1, ms_Simple = ms_Single, ms_Auto = 2, ms_Extended = 3, ms_NotSupported = 4 }

    public enum BoMatrixXmlSelect { mxs_All = 0, mxs_None = 1 }

    public enum BoMenuType { mt_STRING = 0, mt_ENTRY = mt_STRING, mt_POPUP = 1, mt_SEPERATOR = 2 }

    public enum BoMessageTime { bmt_Short = 0, bmt_Medium = 1, bmt_Long = 2 }

    public enum BoModifiersEnum { mt_None = 0, mt_SHIFT = 512, mt_ALT = 2048, mt_CTRL = 4096 }

    public enum BoOrderType { ot_RowOrder = 0, ot_SelectionOrder = 1 }

    public enum BoPickerType { pt_None = 0, pt_Calendar = 1, pt_Calculator = 2 }

    public enum BoPrintEventTypes { pet_Print = 0, pet_Preview = 1 }

    public enum BoProgressBarEventTypes { pbet_ProgressBarCreated = 0, pbet_ProgressBarStopped = 1, pbet_ProgressBarReleased = 2 }

    public enum BoScrollBars { sb_None = 0, sb_Horizontal = 1, sb_Vertical = 2, sb_Both = 3 }

    public enum BoSearchKey { psk_Index = 0, psk_ByValue = 1, psk_ByDescription = 2 }

    public enum BoSeparateLineType { slt_Top = 0, slt_Bottom = 1 }

    public enum BoSeriesMode { sf_Add = 0, sf_View = 1, sf_Update = 2 }

    public enum BoStatusBarMessageType { smt_None = 0, smt_Warning = 1, smt_Error = 2, smt_Success = 3 }

    public enum BoTextStyle
    {
        ts_PLAIN_FONT = 0, ts_NORMAL = ts_PLAIN_FONT, ts_PLAIN = ts_PLAIN_FONT, bts_Regular = ts_PLAIN_FONT, ts_BOLD = 1, ts_ITALIC = 2,
        ts_UNDERLINE = 4, ts_SIZE_MEDIUM = 8, ts_SIZE_LARGE = 16, ts_COLOR_RED = 32, ts_COLOR_BLUE = 64
    }

    public enum BoWindowsMessageType { bo_WM_TIMER = 0 }

}
