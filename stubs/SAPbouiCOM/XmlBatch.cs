// Stand-in for the ERP client's UI API (SAPbouiCOM): the client's XML batch (LoadBatchActions,
// FormCreationParams.XmlData, Form.GetAsXML). Forms are added, updated (data sources, items,
// folder groups, choose-from-lists with their conditions, items' states per form mode) and removed; menus are added and removed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace SAPbouiCOM
{
    /// <summary>
    /// Runs batch XML against the application's forms and menus, and writes a form back out as
    /// batch XML in the same shape. Load parses the text once, matching element and attribute names
    /// without regard to case, and stops with a single error if the XML is malformed; otherwise a
    /// form or menu that throws only adds its message to the returned list, and the rest of the
    /// batch still runs. A new form is created through Forms.AddEx and then goes through the same
    /// ApplyFormElement path as an updated one, which sets only the form attributes that are
    /// present, then data sources, choose-from-lists, items and their folder or option-button
    /// groups, and visibility last. Menus nest through recursive LoadMenus calls, but a FatherUID
    /// attribute overrides the nesting level. FormToXml writes each group link as its own pair of
    /// items, which Load's group step chains back together, and leaves out any data binding that
    /// points at a data table.
    /// </summary>
    internal static class XmlBatch
    {
        /// <summary>Runs a batch; returns the errors (empty when every action succeeded).</summary>
        public static List<string> Load(Application application, string xml)
        {
            var errors = new List<string>();
            XElement root;
            try
            {
                root = XElement.Parse(xml.TrimStart('\uFEFF'));
            }
            catch (Exception ex)
            {
                errors.Add("Invalid XML: " + ex.Message);
                return errors;
            }
            foreach (var forms in Children(root, "forms"))
            foreach (var action in Children(forms, "action"))
            foreach (var formXml in Children(action, "form"))
            {
                try
                {
                    string type = Attr(action, "type", "add").ToLowerInvariant();
                    string uid = Attr(formXml, "uid", "");
                    if (type == "add")
                    {
                        var form = application.Forms.AddEx(new FormCreationParams
                        {
                            UniqueID = uid, FormType = Attr(formXml, "FormType", Attr(formXml, "appformnumber", "")),
                            BorderStyle = (BoFormBorderStyle)Int(formXml, "BorderStyle", (int)BoFormBorderStyle.fbs_Sizable),
                            ObjectType = Attr(formXml, "ObjectType", "")
                        });
                        ApplyFormElement(application, form, formXml, true);
                    }
                    else if (type == "update") ApplyFormElement(application, application.Forms.Item(uid), formXml, false);
                    else if (type == "remove") application.Forms.Item(uid).Close();
                }
                catch (Exception ex)
                {
                    errors.Add(ex.Message);
                }
            }
            foreach (var menus in Children(root, "Menus")) LoadMenus(application, application.Menus, menus, errors);
            return errors;
        }

        /// <summary>Applies the XML of FormCreationParams.XmlData to the new form.</summary>
        public static void ApplyForm(Application application, Form form, string xml)
        {
            var root = XElement.Parse(xml.TrimStart('\uFEFF'));
            var formXml = root.DescendantsAndSelf().FirstOrDefault(e => Is(e, "form"));
            if (formXml == null) throw new ClientException("Form XML has no form element");
            ApplyFormElement(application, form, formXml, true);
        }

        /// <summary>True when the XML's form element gives the form's mode.</summary>
        public static bool GivesMode(string xml)
        {
            var formXml = XElement.Parse(xml.TrimStart('\uFEFF')).DescendantsAndSelf().FirstOrDefault(e => Is(e, "form"));
            return formXml != null && Attr(formXml, "mode", "").Length > 0;
        }

        /// <summary>The form type the XML's form element gives (FormType, else appformnumber), or null.</summary>
        public static string FormTypeOf(string xml)
        {
            var formXml = XElement.Parse(xml.TrimStart('\uFEFF')).DescendantsAndSelf().FirstOrDefault(e => Is(e, "form"));
            string type = formXml == null ? "" : Attr(formXml, "FormType", Attr(formXml, "appformnumber", ""));
            return type.Length > 0 ? type : null;
        }

        private static void LoadMenus(Application application, Menus level, XElement menus, List<string> errors)
        {
            foreach (var action in Children(menus, "action"))
            {
                string type = Attr(action, "type", "add").ToLowerInvariant();
                foreach (var menu in Children(action, "Menu"))
                {
                    try
                    {
                        string uid = Attr(menu, "UniqueID", "");
                        if (type == "remove")
                        {
                            if (application.Menus.Exists(uid)) application.Menus.RemoveEx(uid);
                            continue;
                        }
                        string father = Attr(menu, "FatherUID", "");
                        var parent = father.Length > 0 ? application.Menus.Item(father).SubMenus : level;
                        var item = parent.AddEx(new MenuCreationParams
                        {
                            UniqueID = uid, String = Attr(menu, "String", ""), Type = MenuType(Int(menu, "Type", 1)),
                            Position = Int(menu, "Position", -1), Enabled = Attr(menu, "Enabled", "1") != "0",
                            Checked = Attr(menu, "Checked", "0") == "1", Image = Attr(menu, "Image", "")
                        });
                        foreach (var sub in Children(menu, "Menus")) LoadMenus(application, item.SubMenus, sub, errors);
                    }
                    catch (Exception ex)
                    {
                        errors.Add(ex.Message);
                    }
                }
            }
        }

        /// <summary>The batch writes menu types as 1 = string, 2 = pop-up, 3 = separator.</summary>
        private static BoMenuType MenuType(int type)
        {
            return type == 2 ? BoMenuType.mt_POPUP : type == 3 ? BoMenuType.mt_SEPERATOR : BoMenuType.mt_STRING;
        }

        private static void ApplyFormElement(Application application, Form form, XElement formXml, bool isNew)
        {
            if (Attr(formXml, "ObjectType", "").Length > 0) form.BusinessObject.Type = Attr(formXml, "ObjectType", "");
            if (formXml.Attribute("title") != null) form.Title = Attr(formXml, "title", "");
            if (formXml.Attribute("left") != null) form.Left = Int(formXml, "left", 0);
            if (formXml.Attribute("top") != null) form.Top = Int(formXml, "top", 0);
            if (formXml.Attribute("width") != null) form.Width = Int(formXml, "width", form.Width);
            if (formXml.Attribute("height") != null) form.Height = Int(formXml, "height", form.Height);
            if (formXml.Attribute("client_width") != null) form.ClientWidth = Int(formXml, "client_width", form.ClientWidth);
            if (formXml.Attribute("client_height") != null) form.ClientHeight = Int(formXml, "client_height", form.ClientHeight);
            if (formXml.Attribute("pane") != null) form.PaneLevel = Int(formXml, "pane", 0);
            if (formXml.Attribute("AutoManaged") != null) form.AutoManaged = Attr(formXml, "AutoManaged", "0") == "1";
            if (formXml.Attribute("SupportedModes") != null) form.SupportedModes = Int(formXml, "SupportedModes", -1);
            if (formXml.Attribute("mode") != null) form.Mode = (BoFormMode)Int(formXml, "mode", 1);
            if (formXml.Attribute("default_button") != null) form.DefButton = Attr(formXml, "default_button", "");

            foreach (var dataSources in Children(formXml, "datasources"))
            {
                foreach (var db in Children(dataSources, "dbdatasources"))
                foreach (var action in Children(db, "action"))
                foreach (var ds in Children(action, "datasource"))
                    form.DataSources.DBDataSources.Add(Attr(ds, "tablename", ""));
                foreach (var user in Children(dataSources, "userdatasources"))
                foreach (var action in Children(user, "action"))
                foreach (var ds in Children(action, "datasource"))
                    form.DataSources.UserDataSources.Add(Attr(ds, "uid", ""), (BoDataType)Int(ds, "type", (int)BoDataType.dt_SHORT_TEXT), Int(ds, "size", 10));
                foreach (var tables in Children(dataSources, "DataTables"))
                foreach (var t in Children(tables, "DataTable"))
                {
                    var table = form.DataSources.DataTables.Add(Attr(t, "Uid", ""));
                    foreach (var columns in Children(t, "Columns"))
                    foreach (var c in Children(columns, "Column"))
                        table.Columns.Add(Attr(c, "Uid", ""), (BoFieldsType)Int(c, "Type", 1), Int(c, "MaxLength", 0));
                    foreach (var query in Children(t, "Query"))
                        if (query.Value.Trim().Length > 0) table.ExecuteQuery(query.Value);
                }
            }
            foreach (var cfls in Children(formXml, "ChooseFromListCollection"))
            foreach (var action in Children(cfls, "action"))
            foreach (var cfl in Children(action, "ChooseFromList"))
                if (Attr(cfl, "UniqueID", "") != "-1")
                    form.ChooseFromLists.Add(new ChooseFromListCreationParams
                    {
                        UniqueID = Attr(cfl, "UniqueID", ""), ObjectType = Attr(cfl, "ObjectType", ""), MultiSelection = Attr(cfl, "MultiSelection", "0") == "1"
                    }).SetConditions(LoadConditions(cfl));
            foreach (var items in Children(formXml, "items"))
            foreach (var action in Children(items, "action"))
            {
                string type = Attr(action, "type", "add").ToLowerInvariant();
                foreach (var itemXml in Children(action, "item"))
                {
                    string uid = Attr(itemXml, "uid", "");
                    if (type == "add") ApplyItem(form, form.Items.Add(uid, (BoFormItemTypes)Int(itemXml, "type", (int)BoFormItemTypes.it_EDIT)), itemXml);
                    else if (type == "update") ApplyItem(form, form.Items.Item(uid), itemXml);
                    else if (type == "remove") form.Items.Remove(form.Items.Item(uid));
                }
                if (type == "group")
                {
                    var uids = Children(action, "item").Select(i => Attr(i, "uid", "")).ToList();
                    for (int i = 1; i < uids.Count; i++)
                    {
                        var item = form.Items.Item(uids[i]);
                        if (item.Type == BoFormItemTypes.it_FOLDER || item.Type == BoFormItemTypes.it_OPTION_BUTTON) item.GroupWithUid = uids[i - 1];
                    }
                }
            }
            foreach (var browser in Children(formXml, "DataBrowser")) form.DataBrowser.BrowseBy = Attr(browser, "BrowseBy", "");
            foreach (var settings in Children(formXml, "Settings"))
            {
                form.Settings.Enabled = Attr(settings, "Enabled", "1") != "0";
                form.Settings.MatrixUID = Attr(settings, "MatrixUID", "");
            }
            if (formXml.Attribute("visible") != null) form.Visible = Attr(formXml, "visible", "0") == "1";
        }

        private static void ApplyItem(Form form, Item item, XElement x)
        {
            item.Left = Int(x, "left", item.Left);
            item.Top = Int(x, "top", item.Top);
            item.Width = Int(x, "width", item.Width);
            item.Height = Int(x, "height", item.Height);
            item.Visible = Attr(x, "visible", "1") != "0";
            item.Enabled = Attr(x, "enabled", "1") != "0";
            item.FromPane = Int(x, "from_pane", item.FromPane);
            item.ToPane = Int(x, "to_pane", item.ToPane);
            item.LinkTo = Attr(x, "linkto", item.LinkTo);
            item.Description = Attr(x, "description", item.Description);
            item.DisplayDesc = Attr(x, "disp_desc", "0") == "1";
            item.RightJustified = Attr(x, "right_just", "0") == "1";
            item.AffectsFormMode = Attr(x, "AffectsFormMode", "1") != "0";
            item.TextStyle = Int(x, "text_style", item.TextStyle);
            item.FontSize = Int(x, "font_size", item.FontSize);
            // its state per form mode: attribute 1 visible, 2 editable, each mode's behaviour (BoModeVisualBehavior)
            foreach (var managed in Children(x, "AutoManagedAttribute"))
            foreach (var attribute in Children(managed, "Attribute"))
            foreach (var mode in new[] { "modeOk:1", "modeAdd:2", "modeFind:4" }.Select(m => m.Split(':')))
                if (attribute.Attribute(mode[0]) != null)
                    item.SetAutoManagedAttribute((BoAutoManagedAttr)Int(attribute, "id", 1), int.Parse(mode[1], CultureInfo.InvariantCulture), (BoModeVisualBehavior)Int(attribute, mode[0], 2));
            var specificXml = Children(x, "specific").FirstOrDefault();
            if (specificXml == null) return;
            item.Caption = Attr(specificXml, "caption", item.Caption);
            item.ValOn = Attr(specificXml, "val_on", item.ValOn);
            item.ValOff = Attr(specificXml, "val_off", item.ValOff);
            foreach (var bind in Children(specificXml, "databind"))
                if (Attr(bind, "databound", "0") == "1") item.DataBind.SetBound(true, Attr(bind, "table", ""), Attr(bind, "alias", ""));
            LoadValidValues(item.ValidValues, specificXml);
            var specific = item.Specific;
            if (specific is EditText)
            {
                var edit = (EditText)specific;
                edit.ChooseFromListUID = Attr(specificXml, "ChooseFromListUID", "");
                edit.ChooseFromListAlias = Attr(specificXml, "ChooseFromListAlias", "");
                edit.IsPassword = Attr(specificXml, "IsPassword", "0") == "1";
                edit.TabOrder = Int(specificXml, "TabOrder", 0);
            }
            else if (specific is Button)
            {
                var button = (Button)specific;
                button.Image = Attr(specificXml, "image", "");
                button.ChooseFromListUID = Attr(specificXml, "ChooseFromListUID", "");
            }
            else if (specific is LinkedButton)
            {
                var link = (LinkedButton)specific;
                int linked;
                if (int.TryParse(Attr(specificXml, "linkedObject", ""), NumberStyles.Integer, CultureInfo.InvariantCulture, out linked)) link.LinkedObject = (BoLinkedObject)linked;
                else link.LinkedObjectType = Attr(specificXml, "linkedObject", "");
                string objectType = Attr(specificXml, "LinkedObjectType", "");
                if (objectType.Length > 0 && objectType != "-1") link.LinkedObjectType = objectType;
            }
            else if (specific is Folder) ((Folder)specific).Pane = Int(specificXml, "pane", 0);
            else if (specific is Matrix)
            {
                var matrix = (Matrix)specific;
                matrix.SelectionMode = (BoMatrixSelect)Int(specificXml, "SelectionMode", (int)matrix.SelectionMode);
                matrix.Layout = (BoMatrixLayoutType)Int(specificXml, "layout", 0);
                foreach (var columns in Children(specificXml, "columns"))
                foreach (var action in Children(columns, "action"))
                foreach (var c in Children(action, "column"))
                {
                    var column = matrix.Columns.Add(Attr(c, "uid", ""), (BoFormItemTypes)Int(c, "type", (int)BoFormItemTypes.it_EDIT));
                    column.Title = Attr(c, "title", "");
                    column.Description = Attr(c, "description", "");
                    column.Visible = Attr(c, "visible", "1") != "0";
                    column.Editable = Attr(c, "editable", "1") != "0";
                    column.Width = Int(c, "width", column.Width);
                    column.DisplayDesc = Attr(c, "disp_desc", "0") == "1";
                    column.RightJustified = Attr(c, "right_just", "0") == "1";
                    column.AffectsFormMode = Attr(c, "AffectsFormMode", "1") != "0";
                    column.ValOn = Attr(c, "val_on", column.ValOn);
                    column.ValOff = Attr(c, "val_off", column.ValOff);
                    column.ChooseFromListUID = Attr(c, "ChooseFromListUID", "");
                    column.ChooseFromListAlias = Attr(c, "ChooseFromListAlias", "");
                    foreach (var bind in Children(c, "databind"))
                        if (Attr(bind, "databound", "0") == "1") column.DataBind.SetBound(true, Attr(bind, "table", ""), Attr(bind, "alias", ""));
                    LoadValidValues(column.ValidValues, c);
                    foreach (var ext in Children(c, "ExtendedObject"))
                    {
                        var link = (LinkedButton)column.ExtendedObject;
                        int linked;
                        if (int.TryParse(Attr(ext, "linkedObject", ""), NumberStyles.Integer, CultureInfo.InvariantCulture, out linked)) link.LinkedObject = (BoLinkedObject)linked;
                        string objectType = Attr(ext, "LinkedObjectType", "");
                        if (objectType.Length > 0 && objectType != "-1") link.LinkedObjectType = objectType;
                    }
                }
            }
            else if (specific is Grid)
            {
                var grid = (Grid)specific;
                grid.SelectionMode = (BoMatrixSelect)Int(specificXml, "SelectionMode", (int)grid.SelectionMode);
                string dataTable = Attr(specificXml, "DataTable", "");
                if (dataTable.Length > 0) grid.DataTable = form.DataSources.DataTables.Item(dataTable);
                foreach (var columns in Children(specificXml, "GridColumns"))
                foreach (var c in Children(columns, "GridColumn"))
                {
                    var state = grid.State(Attr(c, "UniqueID", ""));
                    state.Type = (BoGridColumnType)Int(c, "Type", (int)state.Type);
                    state.LinkedObjectType = Attr(c, "LinkedObjectType", state.LinkedObjectType);
                }
            }
        }

        /// <summary>A choose-from-list's conditions, as its element "conditions" holds them (one "condition" each).</summary>
        private static Conditions LoadConditions(XElement cfl)
        {
            var conditions = new ConditionsClass();
            foreach (var all in Children(cfl, "conditions"))
            foreach (var c in Children(all, "condition"))
            {
                var condition = conditions.Add();
                condition.BracketOpenNum = Int(c, "bracket_open_num", 0);
                condition.Alias = Attr(c, "alias", "");
                condition.Operation = (BoConditionOperation)Int(c, "operation", (int)BoConditionOperation.co_EQUAL);
                condition.CondVal = Attr(c, "cond_value", "");
                condition.CondEndVal = Attr(c, "cond_end_val", "");
                condition.BracketCloseNum = Int(c, "bracket_close_num", 0);
                condition.Relationship = (BoConditionRelationship)Int(c, "relationship", 0);
            }
            return conditions;
        }

        private static void LoadValidValues(ValidValues values, XElement parent)
        {
            foreach (var vv in Children(parent, "ValidValues"))
            foreach (var action in Children(vv, "action"))
            foreach (var v in Children(action, "ValidValue"))
                if (values.Find(Attr(v, "value", "")) == null) values.Add(Attr(v, "value", ""), Attr(v, "description", ""));
        }

        /// <summary>The form as batch XML that LoadBatchActions turns back into the same form.</summary>
        public static string FormToXml(Form form)
        {
            var formXml = new XElement("form",
                new XAttribute("appformnumber", form.TypeEx), new XAttribute("FormType", form.TypeEx), new XAttribute("type", (int)form.BorderStyle),
                new XAttribute("BorderStyle", (int)form.BorderStyle), new XAttribute("uid", form.UniqueID), new XAttribute("title", form.Title),
                new XAttribute("visible", form.Visible ? 1 : 0), new XAttribute("default_button", form.DefButton), new XAttribute("pane", form.PaneLevel),
                new XAttribute("color", 0), new XAttribute("left", form.Left), new XAttribute("top", form.Top), new XAttribute("width", form.Width),
                new XAttribute("height", form.Height), new XAttribute("client_width", form.ClientWidth), new XAttribute("client_height", form.ClientHeight),
                new XAttribute("AutoManaged", form.AutoManaged ? 1 : 0), new XAttribute("SupportedModes", form.SupportedModes),
                new XAttribute("ObjectType", form.BusinessObject.Type), new XAttribute("mode", (int)form.Mode));
            var sources = new XElement("datasources",
                new XElement("DataTables", form.DataSources.DataTables.Cast<DataTable>().Select(t => new XElement("DataTable", new XAttribute("Uid", t.UniqueID),
                    new XElement("Columns", t.Columns.Cast<DataColumn>().Select(c => new XElement("Column", new XAttribute("Uid", c.Name), new XAttribute("Type", (int)c.Type), new XAttribute("MaxLength", c.MaxLength))))))),
                new XElement("dbdatasources", new XElement("action", new XAttribute("type", "add"),
                    form.DataSources.DBDataSources.Cast<DBDataSource>().Select(d => new XElement("datasource", new XAttribute("tablename", d.TableName))))),
                new XElement("userdatasources", new XElement("action", new XAttribute("type", "add"),
                    form.DataSources.UserDataSources.Cast<UserDataSource>().Select(u => new XElement("datasource", new XAttribute("uid", u.UID), new XAttribute("type", (int)u.DataType), new XAttribute("size", u.Length))))));
            formXml.Add(sources);
            formXml.Add(new XElement("ChooseFromListCollection", new XElement("action", new XAttribute("type", "add"),
                form.ChooseFromLists.Cast<ChooseFromList>().Select(c => new XElement("ChooseFromList", new XAttribute("UniqueID", c.UniqueID), new XAttribute("ObjectType", c.ObjectType), new XAttribute("MultiSelection", c.MultiSelection ? 1 : 0),
                    new XElement("conditions", c.Conditions.Cast<Condition>().Select(x => new XElement("condition", new XAttribute("bracket_open_num", x.BracketOpenNum), new XAttribute("alias", x.Alias),
                        new XAttribute("operation", (int)x.Operation), new XAttribute("cond_value", x.CondVal), new XAttribute("cond_end_val", x.CondEndVal),
                        new XAttribute("bracket_close_num", x.BracketCloseNum), new XAttribute("relationship", (int)x.Relationship)))))))));
            formXml.Add(new XElement("items", new XElement("action", new XAttribute("type", "add"), form.Items.All.Select(ItemToXml))));
            var groups = form.Items.All.Where(i => i.GroupWithUid.Length > 0).ToList();
            if (groups.Count > 0)
                formXml.Add(new XElement("items", groups.Select(i => new XElement("action", new XAttribute("type", "group"), new XElement("item", new XAttribute("uid", i.GroupWithUid)), new XElement("item", new XAttribute("uid", i.UniqueID))))));
            if (form.DataBrowser.BrowseBy.Length > 0) formXml.Add(new XElement("DataBrowser", new XAttribute("BrowseBy", form.DataBrowser.BrowseBy)));
            var root = new XElement("Application", new XElement("forms", new XElement("action", new XAttribute("type", "add"), formXml)));
            return "<?xml version=\"1.0\" encoding=\"UTF-16\" ?>" + root.ToString(SaveOptions.DisableFormatting);
        }

        private static XElement ItemToXml(Item item)
        {
            var x = new XElement("item", new XAttribute("uid", item.UniqueID), new XAttribute("type", (int)item.Type), new XAttribute("left", item.Left),
                new XAttribute("top", item.Top), new XAttribute("width", item.Width), new XAttribute("height", item.Height), new XAttribute("visible", item.Visible ? 1 : 0),
                new XAttribute("enabled", item.Enabled ? 1 : 0), new XAttribute("from_pane", item.FromPane), new XAttribute("to_pane", item.ToPane),
                new XAttribute("disp_desc", item.DisplayDesc ? 1 : 0), new XAttribute("right_just", item.RightJustified ? 1 : 0), new XAttribute("description", item.Description),
                new XAttribute("linkto", item.LinkTo), new XAttribute("text_style", item.TextStyle), new XAttribute("font_size", item.FontSize),
                new XAttribute("AffectsFormMode", item.AffectsFormMode ? 1 : 0));
            var specific = new XElement("specific", new XAttribute("caption", item.Caption), new XAttribute("val_on", item.ValOn), new XAttribute("val_off", item.ValOff));
            if (item.DataBind.DataBound && item.DataBind.DataTableUid == null)
                specific.Add(new XElement("databind", new XAttribute("databound", 1), new XAttribute("table", item.DataBind.TableName), new XAttribute("alias", item.DataBind.Alias)));
            if (item.ValidValues.Count > 0) specific.Add(ValidValuesXml(item.ValidValues));
            var s = item.Specific;
            if (s is EditText) specific.Add(new XAttribute("ChooseFromListUID", ((EditText)s).ChooseFromListUID), new XAttribute("ChooseFromListAlias", ((EditText)s).ChooseFromListAlias));
            if (s is LinkedButton) specific.Add(new XAttribute("linkedObject", (int)((LinkedButton)s).LinkedObject), new XAttribute("LinkedObjectType", ((LinkedButton)s).LinkedObjectType));
            if (s is Folder) specific.Add(new XAttribute("pane", ((Folder)s).Pane));
            if (s is Matrix)
            {
                var m = (Matrix)s;
                specific.Add(new XAttribute("SelectionMode", (int)m.SelectionMode), new XAttribute("layout", (int)m.Layout));
                specific.Add(new XElement("columns", new XElement("action", new XAttribute("type", "add"), m.Columns.All.Select(c =>
                {
                    var cx = new XElement("column", new XAttribute("uid", c.UniqueID), new XAttribute("type", (int)c.Type), new XAttribute("title", c.Title),
                        new XAttribute("description", c.Description), new XAttribute("visible", c.Visible ? 1 : 0), new XAttribute("AffectsFormMode", c.AffectsFormMode ? 1 : 0),
                        new XAttribute("width", c.Width), new XAttribute("disp_desc", c.DisplayDesc ? 1 : 0), new XAttribute("editable", c.Editable ? 1 : 0),
                        new XAttribute("right_just", c.RightJustified ? 1 : 0), new XAttribute("val_on", c.ValOn), new XAttribute("val_off", c.ValOff),
                        new XAttribute("ChooseFromListUID", c.ChooseFromListUID), new XAttribute("ChooseFromListAlias", c.ChooseFromListAlias));
                    if (c.DataBind.DataBound && c.DataBind.DataTableUid == null)
                        cx.Add(new XElement("databind", new XAttribute("databound", 1), new XAttribute("table", c.DataBind.TableName), new XAttribute("alias", c.DataBind.Alias)));
                    if (c.ValidValues.Count > 0) cx.Add(ValidValuesXml(c.ValidValues));
                    if (c.Type == BoFormItemTypes.it_LINKED_BUTTON)
                        cx.Add(new XElement("ExtendedObject", new XAttribute("linkedObject", (int)((LinkedButton)c.ExtendedObject).LinkedObject), new XAttribute("LinkedObjectType", ((LinkedButton)c.ExtendedObject).LinkedObjectType)));
                    return cx;
                }))));
            }
            if (s is Grid)
            {
                var g = (Grid)s;
                specific.Add(new XAttribute("SelectionMode", (int)g.SelectionMode), new XAttribute("DataTable", g.DataTable == null ? "" : g.DataTable.UniqueID));
                specific.Add(new XElement("GridColumns", g.ColumnStates.Select(c => new XElement("GridColumn", new XAttribute("UniqueID", c.Key),
                    new XAttribute("Type", (int)c.Value.Type), new XAttribute("LinkedObjectType", c.Value.LinkedObjectType)))));
            }
            x.Add(specific);
            return x;
        }

        private static XElement ValidValuesXml(ValidValues values)
        {
            return new XElement("ValidValues", new XElement("action", new XAttribute("type", "add"),
                values.Cast<ValidValue>().Select(v => new XElement("ValidValue", new XAttribute("value", v.Value), new XAttribute("description", v.Description)))));
        }

        private static bool Is(XElement e, string name) => string.Equals(e.Name.LocalName, name, StringComparison.OrdinalIgnoreCase);

        private static IEnumerable<XElement> Children(XElement parent, string name) => parent.Elements().Where(e => Is(e, name)).ToList();

        private static string Attr(XElement e, string name, string fallback)
        {
            var a = e.Attributes().FirstOrDefault(x => string.Equals(x.Name.LocalName, name, StringComparison.OrdinalIgnoreCase));
            return a == null ? fallback : a.Value;
        }

        private static int Int(XElement e, string name, int fallback)
        {
            int value;
            return int.TryParse(Attr(e, name, ""), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : fallback;
        }
    }
}
