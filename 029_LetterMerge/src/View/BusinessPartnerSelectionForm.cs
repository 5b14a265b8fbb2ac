/*
 * Lets the user pick business partners for a mass letter merge, either through simple filters
 * (group, country, type, project, sales employee and partner properties) or through a free SQL
 * clause typed on an advanced pane. OpenForm builds or loads the form with DesignForm, stores the
 * opening form's UID in a user data source and fills the combo lists. EventItem then routes every
 * press to the static handlers. GetTemplateSql turns the current form state into a query, which
 * both the preview and the template save use. Templates live in the @BOY_20_SKA table. OK sends
 * the checked partners back to the opening form, and both OK and Cancel close this form and
 * refresh the opener.
 */
using System.Collections.Generic;
using System.Linq;
using LetterMerge.Control;
using LetterMerge.Model;
using LetterMerge.IXVONIX;
using SAPbobsCOM;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.Businesslogic;
using SBO.UI;
using SBO.UI.Collections;
using SBO.UI.Events;
using SBO.UI.FormItems;
using BoDataType = SAPbouiCOM.BoDataType;
using BoMatrixSelect = SAPbouiCOM.BoMatrixSelect;

namespace LetterMerge.View
{
// ReSharper disable once ClassNeverInstantiated.Global - instantiated via reflection
// ReSharper disable once UnusedMember.Global
    public class BusinessPartnerSelectionForm : ModuleFormAdapter
    {
        /// <summary>
        /// Form type id: DesignForm uses it to look up the saved XML definition, and EventItem uses
        /// it to filter events and to call the grid column-select routine.
        /// </summary>
        public const string FormType = "BOY_20_FSK";

        public BusinessPartnerSelectionForm(AddonData addonData)
            : base(addonData)
        {
        }

        /// <summary>
        /// Runs the base handling first, then acts only on events whose FormTypeEx is this form.
        /// Only the first matching branch runs, so the two header-press branches have to stay ahead
        /// of the single-row property branch.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // These two calls run for every event passed in, before the form-type check. Each gets
            // this form's type and a grid UID.
            pVal.DisableGridColumnSelect(BusinessPartnerSelectionForm.FormType, BusinessPartnerSelectionForm.Grid.BusinessPartners.Uid);
            pVal.DisableGridColumnSelect(BusinessPartnerSelectionForm.FormType, BusinessPartnerSelectionForm.Grid.Properties.Uid);

            if (pVal.FormTypeEx == BusinessPartnerSelectionForm.FormType)
            {
                // Suffix _1 is the Simple tab and _0 the Advanced tab, because DesignForm adds the
                // tab names in the order Advanced, Simple. GetTemplateSql and
                // AddUpdateBusinessPartnerSelection read the pane level set here to choose between
                // the two query modes.
                if (pVal.IsItemPressed(BusinessPartnerSelectionForm.Folders.FolderPrefix + "_1", EventState.After))
                {
                    eventForm.PaneLevel = (int)BusinessPartnerSelectionForm.Panelevel.Simple;
                }
                else if (pVal.IsItemPressed(BusinessPartnerSelectionForm.Folders.FolderPrefix + "_0", EventState.After))
                {
                    eventForm.PaneLevel = (int)BusinessPartnerSelectionForm.Panelevel.Advanced;
                }
                else if (pVal.IsComboSelect(BusinessPartnerSelectionForm.ComboBoxes.Template))
                {
                    // Picking a template loads its stored values into the form and then previews
                    // its partners at once.
                    SelectBusinessPartnerSelection(eventForm);
                }
                else if (pVal.IsItemPressed(BusinessPartnerSelectionForm.Buttons.AddTemplate, EventState.After))
                {
                    AddUpdateBusinessPartnerSelection(eventForm, false);
                }
                else if (pVal.IsItemPressed(BusinessPartnerSelectionForm.Buttons.UpdateTemplate, EventState.After))
                {
                    // Updating looks the template up by the combo's code. With no template chosen,
                    // the press does nothing and shows no message.
                    if (eventForm.ComboBoxes[BusinessPartnerSelectionForm.ComboBoxes.Template].Selected != null)
                    {
                        AddUpdateBusinessPartnerSelection(eventForm, true);
                        eventForm.Update();
                    }
                }
                else if (pVal.IsItemPressed(BusinessPartnerSelectionForm.Buttons.RemoveTemplate, EventState.After))
                {
                    RemoveBusinessPartnerSelection(eventForm);
                }
                else if (pVal.IsItemPressed(BusinessPartnerSelectionForm.Buttons.Preview, EventState.After))
                {
                    PreviewBusinessPartners(eventForm);
                }
                else if (pVal.IsItemPressed(BusinessPartnerSelectionForm.Buttons.Ok, EventState.After))
                {
                    SelectBusinessPartners(eventForm);
                }
                else if (pVal.IsItemPressed("2", EventState.After))
                {
                    // "2" is the id given to AddCancel in DesignForm. Cancel closes the form and
                    // refreshes the opener's selection combo, but passes no partners back.
                    UpdateParentFormsBpSelectionCombobox(eventForm);
                }
                else if ((pVal.EventType == BoEventTypes.et_ITEM_PRESSED) && (pVal.ColUID == BusinessPartnerSelectionForm.Grid.Properties.DataTable.Columns.CheckBox) && (pVal.BeforeAction) && pVal.Row == -1)
                {
                    // A before-action press on row -1 of the property include column is treated as
                    // a header press and toggles every row. Because this branch comes first, a
                    // header press does not clear the IgnoreProperties box.
                    SelectAllNoneProperties(eventForm);
                }
                else if ((pVal.EventType == BoEventTypes.et_ITEM_PRESSED) && (pVal.ColUID == BusinessPartnerSelectionForm.Grid.BusinessPartners.DataTable.Columns.Include) && (pVal.BeforeAction) && pVal.Row == -1)
                {
                    SelectAllNoneBusinessPartners(eventForm);
                }
                else if ((pVal.EventType == BoEventTypes.et_ITEM_PRESSED) && (pVal.ColUID == BusinessPartnerSelectionForm.Grid.Properties.DataTable.Columns.CheckBox) && (pVal.BeforeAction) && pVal.Row != -1)
                {
                    // Ticking a single property clears IgnoreProperties. Otherwise GetTemplateSql
                    // would skip the property clause and the tick would have no effect.
                    eventForm.CheckBoxes[BusinessPartnerSelectionForm.CheckBoxes.IgnoreProperties].Checked = false;
                }
            }
        }

        /// <summary>
        /// Concatenates the include cell of every property row in grid order, one character per
        /// row. For example, rows N, Y, N, Y give "NYNY". An empty grid gives an empty string,
        /// which GetTemplateSql treats as no properties chosen. The same string is saved on a
        /// template and read back by SelectBusinessPartnerSelection.
        /// </summary>
        private static string GetPropertyString(B1Form eventForm)
        {
            var properties = string.Empty;
            var dt = eventForm.DataTables[BusinessPartnerSelectionForm.Grid.Properties.DataTable.Uid];
            for (var i = 0; i < dt.Rows.Count; i++)
            {
                properties += dt.GetValueAsString(BusinessPartnerSelectionForm.Grid.Properties.DataTable.Columns.CheckBox, i);
            }

            return properties;
        }

        /// <summary>
        /// Header toggle for the partner grid. If any row is "Y", every row becomes "N"; otherwise
        /// every row becomes "Y". For example, N, Y, N becomes all N, and N, N becomes all Y. The
        /// first loop stops at the first "Y" it finds. With no rows, nothing changes.
        /// </summary>
        private static void SelectAllNoneBusinessPartners(B1Form eventForm)
        {
            var dt = eventForm.DataTables[BusinessPartnerSelectionForm.Grid.BusinessPartners.DataTable.Uid];
            var newValue = false;
            for (var i = 0; !newValue && i < dt.Rows.Count; i++)
            {
                if (dt.GetValueAsString(BusinessPartnerSelectionForm.Grid.BusinessPartners.DataTable.Columns.Include, i) == "Y")
                {
                    newValue = true;
                }
            }

            // The form is frozen during the bulk write so the grid is not redrawn once per row.
            eventForm.Freeze();
            for (var i = 0; i < dt.Rows.Count; i++)
            {
                dt.SetValue(BusinessPartnerSelectionForm.Grid.BusinessPartners.DataTable.Columns.Include, i, newValue ? "N" : "Y");
            }

            eventForm.UnFreeze();
        }

        /// <summary>
        /// Applies the same toggle rule to the property include column. For example, all N becomes
        /// all Y, and any Y makes every row N.
        /// </summary>
        private static void SelectAllNoneProperties(B1Form eventForm)
        {
            var dt = eventForm.DataTables[BusinessPartnerSelectionForm.Grid.Properties.DataTable.Uid];
            var newValue = false;
            for (var i = 0; !newValue && i < dt.Rows.Count; i++)
            {
                if (dt.GetValueAsString(BusinessPartnerSelectionForm.Grid.Properties.DataTable.Columns.CheckBox, i) == "Y")
                {
                    newValue = true;
                }
            }

            eventForm.Freeze();
            for (var i = 0; i < dt.Rows.Count; i++)
            {
                dt.SetValue(BusinessPartnerSelectionForm.Grid.Properties.DataTable.Columns.CheckBox, i, newValue ? "N" : "Y");
            }

            eventForm.UnFreeze();
        }

        /// <summary>
        /// Hands control back to the form that opened this one, found by the UID that OpenForm
        /// stored. It returns that form so SelectBusinessPartners can fill its grid.
        /// </summary>
        private static B1Form UpdateParentFormsBpSelectionCombobox(B1Form eventForm)
        {
            // The parent has to be looked up before Close, because its UID is held in this form's
            // own user data source.
            var parentForm = B1Form.GetForm(eventForm.UserDatasources[BusinessPartnerSelectionForm.UserDataSources.Parent].ValueAsString);
            eventForm.Close();
            parentForm.Select();
            MassLetterMergeForm.RefreshBusinessPartnerSelection(parentForm);

            return parentForm;
        }

        /// <summary>
        /// Turns every partner row whose Include cell is "Y" into a BusinessPartner, in grid order,
        /// and passes the list to the parent's grid. If no row is included, this form stays open
        /// and only a status bar warning is shown.
        /// </summary>
        private static void SelectBusinessPartners(B1Form eventForm)
        {
            var bps = new List<BusinessPartner>();
            var dt = eventForm.DataTables[BusinessPartnerSelectionForm.Grid.BusinessPartners.DataTable.Uid];
            for (var i = 0; i < dt.Rows.Count; i++)
            {
                if (dt.GetValueAsString(BusinessPartnerSelectionForm.Grid.BusinessPartners.DataTable.Columns.Include, i) == "Y")
                {
                    var cardCode = dt.GetValueAsString(BusinessPartnerSelectionForm.Grid.BusinessPartners.DataTable.Columns.CardCode, i);
                    var cardName = dt.GetValueAsString(BusinessPartnerSelectionForm.Grid.BusinessPartners.DataTable.Columns.CardName, i);
                    var cardType = dt.GetValueAsString(BusinessPartnerSelectionForm.Grid.BusinessPartners.DataTable.Columns.CardType, i);
                    bps.Add(new BusinessPartner(cardCode, cardName, cardType));
                }
            }

            if (bps.Count > 0)
            {
                // Any exception while reaching or filling the parent, including one from a parent
                // that no longer exists, is reported as the opening form having been closed.
                try
                {
                    var parentForm = UpdateParentFormsBpSelectionCombobox(eventForm);
                    MassLetterMergeForm.PopulateGrid(parentForm, bps, true);
                }
                catch
                {
                    Notification.MessageBox(Translation.TheFormThatOpenedThisFormHasBeenClosed);
                }
            }
            else
            {
                Notification.StatusbarWarning(Translation.NoBusinessPartnersSelected);
            }
        }

        /// <summary>
        /// Returns a ready form. If GetFromXml finds a saved definition for the form type it is
        /// used as is; otherwise the form is built here and saved with SaveToXML. Because the build
        /// is skipped whenever a saved definition exists, changes to items or layout in this method
        /// only appear on a freshly built form.
        /// </summary>
        private static B1Form DesignForm()
        {
            // A null result means no saved definition exists, and only then is the form created
            // and laid out below.
            var eventForm = B1Form.GetFromXml(BusinessPartnerSelectionForm.FormType);
            if (eventForm == null)
            {
                // Create form
                eventForm = new B1Form(Translation.BpSelectionAdvanced, BusinessPartnerSelectionForm.FormType, BoFormBorderStyle.fbs_Sizable, 630, 500, false);
                // Datasources
                eventForm.DBDatasources.Add("@BOY_20_SKA");
                // Userdatasources
                eventForm.UserDatasources.Add(BusinessPartnerSelectionForm.UserDataSources.Parent, BoDataType.dt_SHORT_TEXT, 20);
                // Simple - Advanced
                var st1 = eventForm.StaticTexts.Add(BusinessPartnerSelectionForm.StaticTexts.Template, SboTranslation.Template, 70);
                var st2 = eventForm.StaticTexts.Add(BusinessPartnerSelectionForm.StaticTexts.TemplateName, SboTranslation.Name, 70);
                var st3 = eventForm.StaticTexts.Add(BusinessPartnerSelectionForm.StaticTexts.TemplateManager, Translation.TemplateManager, 120);
                // Labels added with AddToPane at the Simple level belong to the simple filter
                // pane. Labels added with plain Add serve the template manager area.
                var st4 = eventForm.StaticTexts.AddToPane((int)BusinessPartnerSelectionForm.Panelevel.Simple, BusinessPartnerSelectionForm.StaticTexts.BusinessPartnerGroup, SboTranslation.Group);
                var st5 = eventForm.StaticTexts.AddToPane((int)BusinessPartnerSelectionForm.Panelevel.Simple, BusinessPartnerSelectionForm.StaticTexts.Country, SboTranslation.Country);
                var st6 = eventForm.StaticTexts.AddToPane((int)BusinessPartnerSelectionForm.Panelevel.Simple, BusinessPartnerSelectionForm.StaticTexts.BusinessPartnerType, SboTranslation.BpType);
                var st7 = eventForm.StaticTexts.AddToPane((int)BusinessPartnerSelectionForm.Panelevel.Simple, BusinessPartnerSelectionForm.StaticTexts.Project, SboTranslation.Project);
                var st8 = eventForm.StaticTexts.AddToPane((int)BusinessPartnerSelectionForm.Panelevel.Simple, BusinessPartnerSelectionForm.StaticTexts.SalesEmployee, SboTranslation.SalesEmployee);
                // SqlTip
                var st9 = eventForm.StaticTexts.AddToPane((int)BusinessPartnerSelectionForm.Panelevel.Advanced, BusinessPartnerSelectionForm.StaticTexts.SqlTipPart1, @"SELECT OCRD.CardCode, OCRD.CardName,", 300);
                // The two tip labels on the Advanced pane spell out the fixed SELECT that
                // GetTemplateSql puts in front of the SQL box text, so the user types only what
                // follows FROM OCRD.
                var st10 = eventForm.StaticTexts.AddToPane((int)BusinessPartnerSelectionForm.Panelevel.Advanced, BusinessPartnerSelectionForm.StaticTexts.SqlTipPart2, @"OCRD.CardType FROM OCRD", 300);

                // Buttons
                var b1 = eventForm.Buttons.Add(BusinessPartnerSelectionForm.Buttons.AddTemplate, Translation.AddWithShortcut);
                var b2 = eventForm.Buttons.Add(BusinessPartnerSelectionForm.Buttons.UpdateTemplate, Translation.UpdateWithShortcut);
                var b3 = eventForm.Buttons.Add(BusinessPartnerSelectionForm.Buttons.RemoveTemplate, Translation.DeleteWithShortcut);
                // Preview is also made the default button further down.
                eventForm.Buttons.AddBottomRight(BusinessPartnerSelectionForm.Buttons.Preview, Translation.PreviewWithShortcut);
                eventForm.Buttons.AddOk(BusinessPartnerSelectionForm.Buttons.Ok, SboTranslation.Ok);
                // The id "2" must match the Cancel check in EventItem.
                eventForm.Buttons.AddCancel("2", SboTranslation.Cancel);

                // Grids
                // Grid + Datatable
                var dt1 = eventForm.DataTables.Add(BusinessPartnerSelectionForm.Grid.BusinessPartners.DataTable.Uid);
                // Include holds a single "Y" or "N" per row. CardCode, CardName and CardType are
                // sized 15, 100 and 20 to take the OCRD values written by PreviewBusinessPartners.
                dt1.Columns.Add(BusinessPartnerSelectionForm.Grid.BusinessPartners.DataTable.Columns.Include, BoFieldsType.ft_AlphaNumeric, 1);
                dt1.Columns.Add(BusinessPartnerSelectionForm.Grid.BusinessPartners.DataTable.Columns.CardCode, BoFieldsType.ft_AlphaNumeric, 15);
                dt1.Columns.Add(BusinessPartnerSelectionForm.Grid.BusinessPartners.DataTable.Columns.CardName, BoFieldsType.ft_AlphaNumeric, 100);
                dt1.Columns.Add(BusinessPartnerSelectionForm.Grid.BusinessPartners.DataTable.Columns.CardType, BoFieldsType.ft_AlphaNumeric, 20);
                // The partner grid is bound to dt1, so every read and write in the handlers goes
                // through that data table rather than the grid.
                var g1 = eventForm.Grids.Add(BusinessPartnerSelectionForm.Grid.BusinessPartners.Uid, dt1, 315, 425, BoMatrixSelect.ms_Auto);
                // Grid + Datatable
                var dt2 = eventForm.DataTables.Add(BusinessPartnerSelectionForm.Grid.Properties.DataTable.Uid);
                // These column names must match the aliases PROPERTY and CHECKBOX in the OCQG
                // query that OpenForm runs to fill this table.
                dt2.Columns.Add(BusinessPartnerSelectionForm.Grid.Properties.DataTable.Columns.Property, BoFieldsType.ft_AlphaNumeric, 50);
                dt2.Columns.Add(BusinessPartnerSelectionForm.Grid.Properties.DataTable.Columns.CheckBox, BoFieldsType.ft_Integer, 1);
                // The property grid belongs only to the Simple pane, because properties are used
                // only by the simple query.
                var g2 = eventForm.Grids.AddToPane((int)BusinessPartnerSelectionForm.Panelevel.Simple, BusinessPartnerSelectionForm.Grid.Properties.Uid, dt2, 175, 150, BoMatrixSelect.ms_Auto);
                // Edit text multiline - lines
                var et1 = eventForm.EditTexts.AddTextAreaToPane((int)BusinessPartnerSelectionForm.Panelevel.Advanced, BusinessPartnerSelectionForm.EditTexts.SqlBox, "SqlBox", "@BOY_20_SKA", "U_BOY_20_SQLB", 285, 270, true);
                // Text Box
                var et2 = eventForm.EditTexts.Add(BusinessPartnerSelectionForm.EditTexts.BusinessPartnerSelectionName, SboTranslation.Name, "@BOY_20_SKA", "Name", 120);
                // Combobox
                var c1 = eventForm.ComboBoxes.AddToPane((int)BusinessPartnerSelectionForm.Panelevel.Simple, BusinessPartnerSelectionForm.ComboBoxes.Country, true, "@BOY_20_SKA", "U_BOY_20_LAND", 49);
                // The template combo is bound to the Code field of @BOY_20_SKA, so its
                // SelectedValue is the template code that SelectBusinessPartnerSelection,
                // RemoveBusinessPartnerSelection and AddUpdateBusinessPartnerSelection work with.
                var c2 = eventForm.ComboBoxes.Add(BusinessPartnerSelectionForm.ComboBoxes.Template, true, "@BOY_20_SKA", "Code", 120);
                // Each filter combo is bound to a field of @BOY_20_SKA, so querying that data
                // source by Code fills the filters from a stored template.
                var c3 = eventForm.ComboBoxes.AddToPane((int)BusinessPartnerSelectionForm.Panelevel.Simple, BusinessPartnerSelectionForm.ComboBoxes.BusinessPartnerGroup, true, "@BOY_20_SKA", "U_BOY_20_GRUP", 49);
                var c4 = eventForm.ComboBoxes.AddToPane((int)BusinessPartnerSelectionForm.Panelevel.Simple, BusinessPartnerSelectionForm.ComboBoxes.BusinessPartnerType, true, "@BOY_20_SKA", "U_BOY_20_FPTY", 49);
                var c5 = eventForm.ComboBoxes.AddToPane((int)BusinessPartnerSelectionForm.Panelevel.Simple, BusinessPartnerSelectionForm.ComboBoxes.Project, true, "@BOY_20_SKA", "U_BOY_20_PROJ", 49);
                var c6 = eventForm.ComboBoxes.AddToPane((int)BusinessPartnerSelectionForm.Panelevel.Simple, BusinessPartnerSelectionForm.ComboBoxes.SalesEmployee, true, "@BOY_20_SKA", "U_BOY_20_SAMB", 49);
                // Option buttons
                var opt1 = eventForm.OptionBtns.AddToPane((int)BusinessPartnerSelectionForm.Panelevel.Simple, BusinessPartnerSelectionForm.OptionButtons.And, SboTranslation.And, "@BOY_20_SKA", "U_BOY_20_OGEL", string.Empty);
                // Both option buttons are bound to the same field, and the last argument groups Or
                // with And, so exactly one of them is selected at a time.
                var opt2 = eventForm.OptionBtns.AddToPane((int)BusinessPartnerSelectionForm.Panelevel.Simple, BusinessPartnerSelectionForm.OptionButtons.Or, SboTranslation.Or, "@BOY_20_SKA", "U_BOY_20_OGEL", BusinessPartnerSelectionForm.OptionButtons.And);
                // Check boxes
                var chk1 = eventForm.CheckBoxes.AddToPane((int)BusinessPartnerSelectionForm.Panelevel.Simple, BusinessPartnerSelectionForm.CheckBoxes.IgnoreProperties, Translation.IgnoreProperties, "@BOY_20_SKA", "U_BOY_20_IGPR", 120);
                // Rectancle
                var rec1 = eventForm.Rectangles.Add(BusinessPartnerSelectionForm.Rectangles.TemplateManager, 275, 80);
                // Folders
                var folder = new TabNames { SboTranslation.Advanced, Translation.Simple };
                // Tabs are created from the TabNames list in order, so Advanced gets suffix _0 and
                // Simple gets _1 after FolderPrefix.
                eventForm.Folders.AddRange(BusinessPartnerSelectionForm.Folders.FolderPrefix, folder, 275, 315, 330, 100);
                // Layout
                c4.Width = 82;
                // All five filter combos share a width of 82 so they line up in one column.
                c3.Width = 82;
                c1.Width = 82;
                c5.Width = 82;
                c6.Width = 82;
                // The rectangle frames the template controls: the template combo, the name box and
                // the add, update and delete buttons.
                rec1.Top = 15;
                rec1.Left = 330;
                st1.Left = 335;
                st1.Top = 20;
                // The "template manager" caption sits just above the template label, nudged 10
                // left and 5 up so it reads as the frame's title.
                st3.PlaceAboveEx(st1);
                st3.Move(-10, -5);
                // The template combo follows its label and is pulled 20 back toward it. LinkTo
                // ties the label to the combo.
                c2.PlaceRightTo(st1);
                c2.Move(-20, 0);
                st1.LinkTo(c2);

                st2.PlaceBelow(st1);
                st2.Move(0, 5);
                // The name box sits under the template combo, 5 lower, with its label linked to
                // it.
                et2.PlaceBelow(c2);
                st2.LinkTo(et2);
                et2.Move(0, 5);

                // Add, update and delete are stacked to the right of the template combo with 5
                // between them.
                b1.PlaceRightTo(c2, 10);
                b2.PlaceBelow(b1, 5);
                b3.PlaceBelow(b2, 5);
                // The group combo anchors the filter column at a fixed spot. Each following combo
                // is placed below the previous one and moved 5 down.
                c3.Left = 510;
                c3.Top = 130;
                c3.Move(0, 5);
                st4.PlaceLeftTo(c3);
                // Each label is first placed left of its combo, then moved a further 85 left to
                // leave room for the text, and then linked to the combo.
                st4.Move(-85, 0);
                st4.LinkTo(c3);

                c1.PlaceBelow(c3);
                c1.Move(0, 5);
                st5.PlaceLeftTo(c1);
                st5.Move(-85, 0);
                st5.LinkTo(c1);

                c4.PlaceBelow(c1);
                c4.Move(0, 5);
                st6.PlaceLeftTo(c4);
                st6.Move(-85, 0);
                st6.LinkTo(c4);

                c5.PlaceBelow(c4);
                c5.Move(0, 5);
                st7.PlaceLeftTo(c5);
                st7.Move(-85, 0);
                st7.LinkTo(c5);

                c6.PlaceBelow(c5);
                c6.Move(0, 5);
                st8.PlaceLeftTo(c6);
                st8.Move(-85, 0);
                st8.LinkTo(c6);
                // The partner grid is offset 6 right and 13 down from where it was added.
                g1.Move(6, 13);

                // The property grid is placed at a fixed spot under the filters and widened by 80
                // to fit property names.
                g2.Top = 270;
                g2.Left = 340;
                g2.Width = g2.Width + 80;

                // The IgnoreProperties box sits above the property grid, with the Or button beside
                // it and the And button above Or.
                chk1.PlaceAboveEx(g2);
                opt2.PlaceRightTo(chk1);
                opt1.PlaceAboveEx(opt2);

                // The SQL box is trimmed by 30 in width and 5 in height to fit under the tip
                // labels on the Advanced pane.
                et1.Width = et1.Width - 30;
                et1.Height = et1.Height - 5;

                // The two tip lines sit at a fixed spot, and the SQL box follows directly below
                // them, so the visible prefix reads straight into the typed clause.
                st9.Top = 130;
                st9.Left = 340;
                st10.PlaceBelow(st9);
                et1.PlaceBelow(st10);

                // Default button
                eventForm.DefButton = BusinessPartnerSelectionForm.Buttons.Preview;

                // The last layout step runs before the form is saved, so the saved definition
                // includes it.
                eventForm.AddSupportForHebrewLanguage();

                // The saved definition is what GetFromXml returns on the next open, which skips
                // the whole build.
                eventForm.SaveToXML();
            }

            return eventForm;
        }

        /// <summary>
        /// Opens the selection form for eventForm, which is the opening form. It stores that form's
        /// UID, switches to the Simple tab, fills the property grid and all combo lists, sets
        /// defaults and formats both grids.
        /// </summary>
        public static void OpenForm(B1Form eventForm)
        {
            var businessPartnerSelectionController = BusinessPartnerSelectionController.Instance;
            var advancedEventForm = BusinessPartnerSelectionForm.DesignForm();
            // Storing the opener's UID here is what later lets OK and Cancel find the parent form
            // again.
            advancedEventForm.UserDatasources[BusinessPartnerSelectionForm.UserDataSources.Parent].ValueAsString = eventForm.UniqueID;
            // Clicking the Simple tab raises an item press that EventItem turns into the Simple
            // pane level, so the form always opens in simple mode.
            advancedEventForm.Folders[BusinessPartnerSelectionForm.Folders.FolderPrefix + "_1"].Click();
            var grid = advancedEventForm.Grids[BusinessPartnerSelectionForm.Grid.BusinessPartners.Uid];
            // The try/finally makes sure the form is unfrozen even if a query or a column lookup
            // throws.
            try
            {
                advancedEventForm.Freeze();
                var grid2 = advancedEventForm.Grids[BusinessPartnerSelectionForm.Grid.Properties.Uid];
                var dt = advancedEventForm.DataTables[BusinessPartnerSelectionForm.Grid.Properties.DataTable.Uid];
                // Loads one row per property, ordered by GroupCode, with every include cell set to
                // "N". GetTemplateSql maps row position j (counting from 1) to column QryGroup j,
                // so this order carries meaning.
                dt.ExecuteQuery(@"SELECT GroupName AS PROPERTY, 'N' AS CHECKBOX FROM OCQG ORDER BY GroupCode");

                // The template combo lists the saved templates returned by the controller.
                advancedEventForm.ComboBoxes[BusinessPartnerSelectionForm.ComboBoxes.Template].SetValidValues(businessPartnerSelectionController.GetBusinessPartnerSelectionsAsValidValues());

                var vv1 = ValidValuesHelper.Common.BpGroups;
                // An empty entry is put in front of each lookup list to give a "no filter" choice.
                // GetTemplateSql skips any combo whose value is empty.
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(string.Empty, string.Empty), ref vv1);
                advancedEventForm.ComboBoxes[BusinessPartnerSelectionForm.ComboBoxes.BusinessPartnerGroup].SetValidValues(vv1);

                var vv2 = ValidValuesHelper.Common.Countries;
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(string.Empty, string.Empty), ref vv2);
                advancedEventForm.ComboBoxes[BusinessPartnerSelectionForm.ComboBoxes.Country].SetValidValues(vv2);

                var cbType = advancedEventForm.ComboBoxes[BusinessPartnerSelectionForm.ComboBoxes.BusinessPartnerType];
                // The type filter uses the CardType codes C, S and L, with an empty first entry
                // for no filter.
                var vvType = new Dictionary<string, string>
                {
                    {string.Empty, string.Empty},
                    {"C", SboTranslation.Customer},
                    {"S", SboTranslation.Supplier},
                    {"L", SboTranslation.Lead}
                };
                cbType.SetValidValues(vvType);

                var vv3 = ValidValuesHelper.Common.Projects;
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(string.Empty, string.Empty), ref vv3);
                advancedEventForm.ComboBoxes[BusinessPartnerSelectionForm.ComboBoxes.Project].SetValidValues(vv3);

                var vv4 = ValidValuesHelper.Common.SalesEmployees;
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(string.Empty, string.Empty), ref vv4);
                advancedEventForm.ComboBoxes[BusinessPartnerSelectionForm.ComboBoxes.SalesEmployee].SetValidValues(vv4);

                // Defaults are Or and "ignore properties", so a fresh simple query uses only the
                // combo filters until a property is ticked.
                advancedEventForm.OptionBtns[BusinessPartnerSelectionForm.OptionButtons.Or].Selected = true;
                advancedEventForm.CheckBoxes[BusinessPartnerSelectionForm.CheckBoxes.IgnoreProperties].Checked = true;

                // "WHERE..." is a placeholder. PreviewBusinessPartners refuses any SQL that still
                // contains it, so an advanced preview needs the user's own clause first.
                advancedEventForm.EditTexts[BusinessPartnerSelectionForm.EditTexts.SqlBox].String = "WHERE...";

                grid2.EditTextColumns["RowsHeader"].Width = 22;
                var col2a = grid2.CheckBoxColumns[BusinessPartnerSelectionForm.Grid.Properties.DataTable.Columns.CheckBox];
                col2a.Title = SboTranslation.Include;
                // Width is moved from the include column to the property name column, which is
                // also made read-only.
                col2a.Width = col2a.Width - 48;
                var col2b = grid2.EditTextColumns[BusinessPartnerSelectionForm.Grid.Properties.DataTable.Columns.Property];
                col2b.Title = SboTranslation.Property;
                col2b.Width = col2b.Width + 45;
                col2b.Editable = false;

                grid.EditTextColumns["RowsHeader"].Width = 22;
                var col1 = grid.EditTextColumns[BusinessPartnerSelectionForm.Grid.BusinessPartners.DataTable.Columns.CardCode];
                col1.Title = SboTranslation.BpCode;
                col1.Editable = false;
                // Setting the business partner linked object type gives each CardCode cell a link
                // to that partner's record.
                col1.LinkedObjectType = ((int)BoLinkedObject.lf_BusinessPartner).ToString();

                var col2 = grid.EditTextColumns[BusinessPartnerSelectionForm.Grid.BusinessPartners.DataTable.Columns.CardName];
                col2.Title = SboTranslation.BpName;
                col2.Editable = false;
                col2.Width = col2.Width + 25;

                // Include is the only editable column in the partner grid, and its empty title
                // leaves the header free for the select-all press.
                var col3 = grid.CheckBoxColumns[BusinessPartnerSelectionForm.Grid.BusinessPartners.DataTable.Columns.Include];
                col3.Title = string.Empty;
                col3.Editable = true;

                var col4 = grid.ComboBoxColumns[BusinessPartnerSelectionForm.Grid.BusinessPartners.DataTable.Columns.CardType];
                col4.Title = SboTranslation.BpType;
                col4.Editable = false;
                col4.Width = 60;
                // The type column shows descriptions such as Customer rather than the stored
                // letter.
                col4.DisplayType = BoComboDisplayType.cdt_Description;
                // Values are added only when the column has none yet, so the same codes are never
                // added twice.
                if (col4.ValidValues.Count == 0)
                {
                    var validValues = new Dictionary<string, string>
                    {
                        {"C", SboTranslation.Customer},
                        {"L", SboTranslation.Lead},
                        {"S", SboTranslation.Supplier}
                    };
                    col4.SetValidValues(validValues);
                }

                advancedEventForm.Update();
                // Columns are resized once the data and widths are in place.
                grid.AutoResizeColumns();
            }
            finally
            {
                advancedEventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Deletes the chosen template after the user confirms. An empty code only gives a warning,
        /// and a refused delete gives a status bar warning.
        /// </summary>
        private static void RemoveBusinessPartnerSelection(B1Form eventForm)
        {
            var code = eventForm.ComboBoxes[BusinessPartnerSelectionForm.ComboBoxes.Template].SelectedValue;
            if (code != string.Empty)
            {
                if (Notification.Prompt("Are you sure you wish to remove the selected template"))
                {
                    var businessPartnerSelectionController = BusinessPartnerSelectionController.Instance;
                    if (businessPartnerSelectionController.RemoveBusinessPartnerSelection(code))
                    {
                        Notification.StatusbarSuccess(Translation.TemplateDeleted);

                        // The combo is cleared and reloaded from the controller so the removed
                        // template disappears. The first remaining template is then selected, or
                        // the bound value is blanked when none are left.
                        eventForm.ComboBoxes[BusinessPartnerSelectionForm.ComboBoxes.Template].Clear();
                        eventForm.ComboBoxes[BusinessPartnerSelectionForm.ComboBoxes.Template].SetValidValues(businessPartnerSelectionController.GetBusinessPartnerSelectionsAsValidValues());

                        if (eventForm.ComboBoxes[BusinessPartnerSelectionForm.ComboBoxes.Template].ValidValues.Count > 0)
                        {
                            eventForm.ComboBoxes[BusinessPartnerSelectionForm.ComboBoxes.Template].SelectByIndex(0);
                        }
                        else
                        {
                            eventForm.ComboBoxes[BusinessPartnerSelectionForm.ComboBoxes.Template].SetDatasourceValue(string.Empty);
                        }
                    }
                    else
                    {
                        Notification.StatusbarWarning(Translation.TemplateCouldNotBeDeleted);
                    }
                }
            }
            else
            {
                Notification.StatusbarWarning("No template to delete");
            }
        }

        private static void SelectBusinessPartnerSelection(B1Form eventForm)
        {
            var code = eventForm.ComboBoxes[BusinessPartnerSelectionForm.ComboBoxes.Template].SelectedValue;
            var dbDatasource = eventForm.DBDatasources["@BOY_20_SKA"];
            // Querying the data source by Code fills every control bound to @BOY_20_SKA in
            // DesignForm: the name box, filter combos, SQL box and ignore box.
            dbDatasource.Query(new B1Conditions("Code", code));

            var i = 0;
            eventForm.Freeze();
            var dt = eventForm.DataTables[BusinessPartnerSelectionForm.Grid.Properties.DataTable.Uid];
            // Each character of the stored property string sets the property row at the same
            // index: 'Y' ticks the row and anything else gives "N". For example, "NYN" leaves only
            // row 1 ticked. Rows past the end of the string keep their current value.
            foreach (var value in dbDatasource.GetValueAsString("U_BOY_20_EGEN"))
            {
                dt.SetValue(BusinessPartnerSelectionForm.Grid.Properties.DataTable.Columns.CheckBox, i, value == 'Y' ? "Y" : "N");
                i++;
            }

            var uiOpl = dbDatasource.GetValueAsString("U_BOY_20_OPBT");
            // "S" selects the Simple tab and any other value selects Advanced. The click raises
            // the press that EventItem turns into a pane level.
            if (uiOpl == "S")
            {
                eventForm.Folders[BusinessPartnerSelectionForm.Folders.FolderPrefix + "_1"].Click();
            }
            else
            {
                eventForm.Folders[BusinessPartnerSelectionForm.Folders.FolderPrefix + "_0"].Click();
            }

            var andOr = dbDatasource.GetValueAsString("U_BOY_20_OGEL");
            // "O" selects Or and any other value selects And. These are the same letters
            // AddUpdateBusinessPartnerSelection writes to AndOr.
            if (andOr == "O")
            {
                eventForm.OptionBtns[BusinessPartnerSelectionForm.OptionButtons.Or].Selected = true;
            }
            else
            {
                eventForm.OptionBtns[BusinessPartnerSelectionForm.OptionButtons.And].Selected = true;
            }

            eventForm.UnFreeze();

            // The preview runs after UnFreeze, using the pane and filters just restored.
            BusinessPartnerSelectionForm.PreviewBusinessPartners(eventForm);
        }

        /// <summary>
        /// Builds the query for the current pane, runs it through the controller and refills the
        /// partner grid with one row per result, every row starting as included.
        /// </summary>
        private static void PreviewBusinessPartners(B1Form eventForm)
        {
            var sql = BusinessPartnerSelectionForm.GetTemplateSql(eventForm);
            // SQL that still contains the "WHERE..." placeholder is never run; a message asks for
            // a real clause instead.
            if (!sql.Contains("WHERE..."))
            {
                try
                {
                    var bps = BusinessPartnerSelectionController.GetBusinessPartnersFromSql(sql);
                    var dt = eventForm.DataTables[BusinessPartnerSelectionForm.Grid.BusinessPartners.DataTable.Uid];

                    eventForm.Freeze();
                    var i = 0;
                    // Rows are cleared and exactly bps.Count rows are added before filling, so no
                    // rows from an earlier preview remain. The clearing happens only after the
                    // query has returned, so a failed query leaves the previous preview in place.
                    dt.Rows.Clear();
                    dt.Rows.Add(bps.Count);
                    foreach (var bp in bps)
                    {
                        dt.SetValue(BusinessPartnerSelectionForm.Grid.BusinessPartners.DataTable.Columns.CardCode, i, bp.CardCode);
                        dt.SetValue(BusinessPartnerSelectionForm.Grid.BusinessPartners.DataTable.Columns.CardName, i, bp.CardName);
                        dt.SetValue(BusinessPartnerSelectionForm.Grid.BusinessPartners.DataTable.Columns.CardType, i, bp.CardType);
                        dt.SetValue(BusinessPartnerSelectionForm.Grid.BusinessPartners.DataTable.Columns.Include, i, "Y");
                        // Progress is shown every 25 rows. For 60 partners, i equals 0, 25 and 50
                        // give "1 of 60", "26 of 60" and "51 of 60".
                        if (i % 25 == 0)
                        {
                            Notification.StatusbarWarning(Translation.FillingGridWithBusinessPartners + " " + (i + 1) + " " + Translation.Of + " " + bps.Count);
                        }

                        i++;
                    }

                    eventForm.UnFreeze();
                    Notification.Statusbar(Translation.PreviewCompleted, BoStatusBarMessageType.smt_Success);
                }
                catch (System.Exception e)
                {
                    // Errors from the query or from filling the grid are shown in a message box
                    // after the SQL error text.
                    Notification.MessageBox(Translation.SqlError + ": " + e.Message);
                }
            }
            else
            {
                Notification.MessageBox(Translation.SqlError + ": " + Translation.WhereClauseMustBePresentToRetriveAValidResult);
            }
        }

        /// <summary>
        /// Saves the form state as a new template, or over the chosen one when doUpdate is true. A
        /// name is required. For an update, a code the controller cannot find makes the method
        /// return without any message.
        /// </summary>
        private static void AddUpdateBusinessPartnerSelection(B1Form eventForm, bool doUpdate)
        {
            var code = eventForm.ComboBoxes[BusinessPartnerSelectionForm.ComboBoxes.Template].SelectedValue;
            var name = eventForm.EditTexts[BusinessPartnerSelectionForm.EditTexts.BusinessPartnerSelectionName].Value;
            if (name != string.Empty)
            {
                var businessPartnerSelectionController = BusinessPartnerSelectionController.Instance;
                var businessPartnerSelection = doUpdate
                    ? businessPartnerSelectionController.BusinessPartnerSelections.GetByCode(code)
                    : new BusinessPartnerSelection();
                if (businessPartnerSelection != null)
                {
                    // In both the add and the update case, Code is copied from the template
                    // combo's current value.
                    businessPartnerSelection.Code = code;
                    businessPartnerSelection.Name = name;
                    businessPartnerSelection.BusinessPartnerGroup = eventForm.ComboBoxes[BusinessPartnerSelectionForm.ComboBoxes.BusinessPartnerGroup].Selected.Value;
                    businessPartnerSelection.Country = eventForm.ComboBoxes[BusinessPartnerSelectionForm.ComboBoxes.Country].Selected.Value;
                    businessPartnerSelection.BusinessPartnerType = eventForm.ComboBoxes[BusinessPartnerSelectionForm.ComboBoxes.BusinessPartnerType].Selected.Value;
                    businessPartnerSelection.Project = eventForm.ComboBoxes[BusinessPartnerSelectionForm.ComboBoxes.Project].Selected.Value;
                    businessPartnerSelection.SalesEmployee = eventForm.ComboBoxes[BusinessPartnerSelectionForm.ComboBoxes.SalesEmployee].Selected.Value;
                    businessPartnerSelection.SqlBox = eventForm.EditTexts[BusinessPartnerSelectionForm.EditTexts.SqlBox].Value;
                    // The property ticks are stored as the string from GetPropertyString. Pane,
                    // And/Or and the ignore box are stored as the letters S/A, A/O and Y/N, which
                    // SelectBusinessPartnerSelection reads back.
                    businessPartnerSelection.Properties = BusinessPartnerSelectionForm.GetPropertyString(eventForm);
                    businessPartnerSelection.SimpleAdvanced = eventForm.PaneLevel == (int)BusinessPartnerSelectionForm.Panelevel.Simple ? "S" : "A";
                    businessPartnerSelection.AndOr = eventForm.OptionBtns[BusinessPartnerSelectionForm.OptionButtons.And].Selected ? "A" : "O";
                    businessPartnerSelection.IgnoreProperties = eventForm.CheckBoxes[BusinessPartnerSelectionForm.CheckBoxes.IgnoreProperties].Checked ? "Y" : "N";
                    // The stored SQL is built from the current form state, so it reflects
                    // whichever pane was showing when the template was saved.
                    businessPartnerSelection.TemplateSql = BusinessPartnerSelectionForm.GetTemplateSql(eventForm);
                    var res = businessPartnerSelectionController.AddUpdateBusinessPartnerSelection(businessPartnerSelection, doUpdate);

                    if (res)
                    {
                        if (doUpdate)
                        {
                            Notification.StatusbarSuccess(Translation.TheFollowingTemplateHasBeenUpdated + " " + name);
                        }
                        else
                        {
                            Notification.StatusbarSuccess(Translation.NewTemplateSavedWithTheName + " " + name);
                        }

                        // After a successful save the combo is reloaded so a new template appears,
                        // and the saved code is selected again.
                        var cb = eventForm.ComboBoxes[BusinessPartnerSelectionForm.ComboBoxes.Template];
                        cb.Clear();
                        cb.SetValidValues(businessPartnerSelectionController.GetBusinessPartnerSelectionsAsValidValues());
                        cb.SelectByValue(businessPartnerSelection.Code);
                    }
                    else
                    {
                        if (doUpdate)
                        {
                            Notification.StatusbarWarning(Translation.TheFollowingTemplateCouldNotBeUpdated + " " + name);
                        }
                        else
                        {
                            Notification.StatusbarWarning(Translation.TemplateCouldNotBeSaved);
                        }
                    }
                }
            }
            else
            {
                Notification.StatusbarWarning(Translation.ATemplateMustHaveANameInOrderToBeSaved);
            }
        }

        /// <summary>
        /// Doubles every single quote so the value stays inside its quoted literal; for example,
        /// O'Neil becomes O''Neil. A null value passes through as null.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Builds the partner query. The advanced pane takes the user's clause as typed; the simple
        /// pane builds a WHERE from the filters and the ticked properties.
        /// </summary>
        private static string GetTemplateSql(B1Form eventForm)
        {
            string sql;
            if (eventForm.PaneLevel == (int)BusinessPartnerSelectionForm.Panelevel.Advanced)
            {
                // Puts the fixed prefix in front of the SQL box text exactly as typed. For
                // example, "WHERE CardType = 'C'" gives "SELECT OCRD.CardCode, OCRD.CardName,
                // OCRD.CardType FROM OCRD WHERE CardType = 'C'". No ORDER BY is added in this
                // mode.
                sql = @"SELECT OCRD.CardCode, OCRD.CardName, OCRD.CardType FROM OCRD " + eventForm.EditTexts[BusinessPartnerSelectionForm.EditTexts.SqlBox].Value;
            }
            else
            {
                // Each non-empty filter adds "AND column = 'value' " with a trailing space.
                // Filters are always joined with AND; the And/Or option affects only the property
                // clause.
                var whereGroup = string.Empty;
                var group = eventForm.ComboBoxes[BusinessPartnerSelectionForm.ComboBoxes.BusinessPartnerGroup].SelectedValue;
                var country = eventForm.ComboBoxes[BusinessPartnerSelectionForm.ComboBoxes.Country].SelectedValue;
                var type = eventForm.ComboBoxes[BusinessPartnerSelectionForm.ComboBoxes.BusinessPartnerType].SelectedValue;
                var project = eventForm.ComboBoxes[BusinessPartnerSelectionForm.ComboBoxes.Project].SelectedValue;
                var slpCode = eventForm.ComboBoxes[BusinessPartnerSelectionForm.ComboBoxes.SalesEmployee].SelectedValue;
                if (group != string.Empty)
                {
                    whereGroup += @"AND T0.GroupCode = '" + EscapeSqlValue(group) + @"' ";
                }

                if (country != string.Empty)
                {
                    whereGroup += @"AND T0.Country = '" + EscapeSqlValue(country) + @"' ";
                }

                if (type != string.Empty)
                {
                    whereGroup += @"AND T0.CardType = '" + EscapeSqlValue(type) + @"' ";
                }

                if (project != string.Empty)
                {
                    whereGroup += @"AND T0.ProjectCod = '" + EscapeSqlValue(project) + @"' ";
                }

                if (slpCode != string.Empty)
                {
                    whereGroup += @"AND T0.SlpCode = '" + EscapeSqlValue(slpCode) + @"' ";
                }

                // T0.CardCode=T0.CardCode holds for every row with a non-null CardCode and gives
                // the query a WHERE, so each filter can start with AND.
                sql = @"SELECT T0.CardCode, T0.CardName, T0.CardType FROM OCRD T0 WHERE T0.CardCode=T0.CardCode " + whereGroup;
                // The property clause is added only when the ignore box is unticked and at least
                // one property is ticked.
                if (!eventForm.CheckBoxes[BusinessPartnerSelectionForm.CheckBoxes.IgnoreProperties].Checked)
                {
                    var whereGroupProperties = string.Empty;
                    // Upper-casing the string lets a lower-case "y" count as ticked.
                    var properties = BusinessPartnerSelectionForm.GetPropertyString(eventForm).ToUpperInvariant();
                    if (properties.Contains("Y"))
                    {
                        whereGroupProperties += @"AND ";
                        // j is the 1-based row position, mapped to column QryGroup j. For example,
                        // "NYNY" with And gives "AND (T0.QryGroup2 = 'Y' AND  T0.QryGroup4 =
                        // 'Y')". The parentheses keep an OR chain from loosening the AND filters
                        // before it.
                        var j = 1;
                        var andOr = eventForm.OptionBtns[BusinessPartnerSelectionForm.OptionButtons.And].Selected ? " AND " : " OR ";
                        var first = true;
                        foreach (var val in properties)
                        {
                            if (val == 'Y')
                            {
                                if (first)
                                {
                                    whereGroupProperties += "(T0.QryGroup" + j + @" = 'Y'";
                                    first = false;
                                }
                                else
                                {
                                    whereGroupProperties += andOr + @" T0.QryGroup" + j + @" = 'Y'";
                                }
                            }

                            j++;
                        }

                        whereGroupProperties += @")";
                        sql += whereGroupProperties;
                    }
                }

                // Sorting by name is applied only to simple-mode queries.
                sql += @" ORDER BY T0.CardName";
            }

            return sql;
        }

        /// <summary>
        /// Item UIDs of the template combo and the five filter combos.
        /// </summary>
        private struct ComboBoxes
        {
            public const string Template = "BOY_20_25";
            public const string BusinessPartnerGroup = "BOY_20_11";
            public const string BusinessPartnerType = "BOY_20_12";
            public const string Country = "BOY_20_10";
            public const string Project = "BOY_20_13";
            public const string SalesEmployee = "BOY_20_14";
        }

        /// <summary>
        /// UIDs of the And/Or option pair, which sets how ticked properties are combined.
        /// </summary>
        private struct OptionButtons
        {
            public const string And = "BOY_20_30";
            public const string Or = "BOY_20_31";
        }

        /// <summary>
        /// UID of the box that makes GetTemplateSql leave properties out.
        /// </summary>
        private struct CheckBoxes
        {
            public const string IgnoreProperties = "BOY_20_32";
        }
        /// <summary>
        /// Pane level numbers assigned to the form's PaneLevel and passed to AddToPane.
        /// GetTemplateSql and AddUpdateBusinessPartnerSelection compare against them to tell the
        /// two modes apart.
        /// </summary>
        private struct Panelevel
        {
            public const int Simple = 1;
            public const int Advanced = 3;
        }

        /// <summary>
        /// UIDs of the labels, including the two lines of the fixed SQL prefix shown on the
        /// Advanced pane.
        /// </summary>
        private struct StaticTexts
        {
            public const string Template = "BOY_20_16";
            public const string TemplateName = "BOY_20_39";
            public const string TemplateManager = "BOY_20_40";
            public const string BusinessPartnerGroup = "BOY_20_17";
            public const string Country = "BOY_20_18";
            public const string BusinessPartnerType = "BOY_20_22";
            public const string Project = "BOY_20_23";
            public const string SalesEmployee = "BOY_20_24";
            public const string SqlTipPart1 = "BOY_20_34";
            public const string SqlTipPart2 = "BOY_20_37";
        }

        /// <summary>
        /// UIDs of the template name box and the advanced SQL text area.
        /// </summary>
        private struct EditTexts
        {
            public const string BusinessPartnerSelectionName = "BOY_20_21";
            public const string SqlBox = "BOY_20_03";
        }

        private struct Folders
        {
            /// <summary>
            /// Tabs are addressed as this prefix plus "_0" for Advanced or "_1" for Simple.
            /// </summary>
            public const string FolderPrefix = "BOY_20";
        }
        /// <summary>
        /// Button UIDs. Cancel is not listed here because it uses the id "2" directly.
        /// </summary>
        private struct Buttons
        {
            public const string RemoveTemplate = "BOY_20_28";
            public const string UpdateTemplate = "BOY_20_29";
            public const string AddTemplate = "BOY_20_15";
            public const string Ok = "BOY_20_35";
            public const string Preview = "BOY_20_33";
        }

        /// <summary>
        /// UIDs of both grids, their data tables and the column names used in every read and write.
        /// </summary>
        private struct Grid
        {
            public struct BusinessPartners
            {
                public const string Uid = "BOY_20_04";

                public struct DataTable
                {
                    public const string Uid = "BOY_20_05";

                    public struct Columns
                    {
                        /// <summary>
                        /// Include holds "Y" or "N". SelectBusinessPartners passes on only the rows
                        /// where it is "Y".
                        /// </summary>
                        public const string Include = "INKLUDER";
                        public const string CardCode = "CARDCODE";
                        public const string CardName = "CARDNAME";
                        public const string CardType = "CARDTYPE";
                    }
                }
            }

            public struct Properties
            {
                public const string Uid = "BOY_20_06";

                public struct DataTable
                {
                    public const string Uid = "BOY_20_07";

                    public struct Columns
                    {
                        /// <summary>
                        /// These names must match the aliases in the OCQG query in OpenForm, which
                        /// fills this table.
                        /// </summary>
                        public const string Property = "PROPERTY";
                        public const string CheckBox = "CHECKBOX";
                    }
                }
            }
        }

        private struct UserDataSources
        {
            /// <summary>
            /// Holds the UID of the opening form, written by OpenForm and read when the form closes
            /// through OK or Cancel.
            /// </summary>
            public const string Parent = "BOY_20_08";
        }

        private struct Rectangles
        {
            /// <summary>
            /// UID of the rectangle around the template controls.
            /// </summary>
            public const string TemplateManager = "BOY_20_38";
        }
    }
}
