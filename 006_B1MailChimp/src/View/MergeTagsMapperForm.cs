/*
 * Shows a SAP Business One form that maps a MailChimp list's merge tags to fields of business
 * partner, contact person, bill-to or ship-to address data. OpenForm builds or loads the form
 * through DesignForm, fills the list combo box and formats the grid. Choosing a list makes
 * PopulateGrid fill one row per merge tag, using any saved mappings. EventItem routes the rest: a
 * field edit runs ValidateField, which test-runs a query, and pressing item "1" in update mode
 * passes the mapped rows on through AddMergeTags.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

using B1MailChimp.Control;
using B1MailChimp.LRF;
using B1MailChimp.Model;

using SAPbouiCOM;
using SBO.QuariFen;
using SBO.DataAccess;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace B1MailChimp.View
{
    public class MergeTagsMapperForm : ModuleFormAdapter
    {
        // Form settings
        public const string FormType = "BOY_18_MERGETAGS";

        #region Constructor

        public MergeTagsMapperForm(AddonData addonData)
            : base(addonData)
        {
        }

        #endregion


        #region Events

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            // Events from other form types get only the base handling.
            if (pVal.FormTypeEx == FormType)
            {
                // Before changing the list
                if (pVal.IsComboSelect(ComboBox.List, EventState.Before))
                {
                    // Update mode means the grid has unsaved edits; if the user declines, clearing
                    // BubbleEvent cancels the list change and the edits stay.
                    if (eventForm.Mode == BoFormMode.fm_UPDATE_MODE && !Notification.Prompt(Translation.YouHaveUnsavedChanges + SBO.QuariFen.LRF.SboTranslation.ContinueAnyway))
                    {
                        pVal.BubbleEvent = false;
                    }
                }

                // Value changed on the grid
                else if (pVal.IsValidate(Grid.MergeTagGrid, new[] { DataTable.Columns.TagField }))
                {
                    ValidateField(pVal, eventForm);
                }

                // After choosing our list
                else if (pVal.IsComboSelect(ComboBox.List, EventState.After))
                {
                    // Runs after the selection has gone through, when PopulateGrid can read the
                    // newly chosen list from the data source.
                    PopulateGrid(eventForm);
                }

                // After adding tags to our list
                else if (pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE, EventState.Before))
                {
                    // Runs before the press is handled, and only in update mode, turning grid rows
                    // into mappings.
                    AddMergeTags(eventForm);
                }
            }
        }

        private static void ValidateField(B1ItemEvent pVal, B1Form eventForm)
        {
            // The row whose field cell was just validated; its table choice comes from the same
            // row.
            int row = pVal.Row;
            var dataTable = eventForm.DataTables[DataTable.Uid];
            var field = dataTable.GetValueAsString(DataTable.Columns.TagField, row);
            var table = dataTable.GetValueAsInteger(DataTable.Columns.TagTable, row);

            // Nothing is checked while the field is empty or the table is -1 (None).
            if (!string.IsNullOrEmpty(field) && table != -1)
            {
                // Only letters, digits and underscores, not starting with a digit, pass; anything
                // else is rejected before the name goes into the query.
                if (!Regex.IsMatch(field, @"^[A-Za-z_][A-Za-z0-9_]*$"))
                {
                    Notification.MessageBox(Translation.InvalidFieldNameSupplied + ": " + field);
                    return;
                }

                try
                {
                    var tableType = (MergeTagMap.TableType) table;
                    var sbQuery = new StringBuilder();

                    sbQuery.AppendFormat("SELECT TOP 1 ");

                    // Values 1 to 4 pick aliases T0 to T3; table 2 with field Name gives "SELECT
                    // TOP 1  T1.Name AS 'T1.Name'" before the FROM part.
                    switch (tableType)
                    {
                        case MergeTagMap.TableType.BusinessPartner:
                            {
                                sbQuery.AppendFormat(" T0.{0} AS 'T0.{0}' ", field);
                            }
                            break;

                        case MergeTagMap.TableType.ContactPerson:
                            {
                                sbQuery.AppendFormat(" T1.{0} AS 'T1.{0}' ", field);
                            }
                            break;

                        case MergeTagMap.TableType.AddressBillTo:
                            {
                                sbQuery.AppendFormat(" T2.{0} AS 'T2.{0}' ", field);
                            }
                            break;

                        case MergeTagMap.TableType.AddressShipTo:
                            {
                                sbQuery.AppendFormat(" T3.{0} AS 'T3.{0}' ", field);
                            }
                            break;
                    }

                    // The joins give each alias a table: T0 business partners, T1 their contact
                    // persons, T2 and T3 the same address table.
                    sbQuery.AppendFormat(" FROM {0} T0", "OCRD");
                    sbQuery.AppendFormat(" JOIN {0} T1 ON T0.CardCode = T1.CardCode", "OCPR");
                    sbQuery.AppendFormat(" INNER JOIN {0} T2 ON T0.CardCode = T2.CardCode", "CRD1");
                    sbQuery.AppendFormat(" INNER JOIN {0} T3 ON T0.CardCode = T3.CardCode", "CRD1");
                    sbQuery.AppendFormat(" WHERE");
                    // T2 is narrowed to the partner's default bill-to address (type B), T3 to its
                    // default ship-to address (type S).
                    sbQuery.AppendFormat(" T2.AdresType = 'B' AND T2.Address = T0.BilltoDef");
                    sbQuery.AppendFormat(" AND T3.AdresType = 'S' AND T3.Address = T0.ShipToDef");
                    // The result is discarded; only whether the query runs matters, and any
                    // exception, such as an unknown column, shows the invalid-field message below.
                    DataLayer.ExecuteCommand(sbQuery.ToString());
                    GC.Collect(); // Because of com objects
                }
                catch (Exception)
                {
                    Notification.MessageBox(Translation.InvalidFieldNameSupplied + ": " + field);
                }
            }
        }

        private void AddMergeTags(B1Form eventForm)
        {
            // The warning shows before the freeze; the finally block unfreezes even if saving
            // throws.
            Notification.StatusbarWarning(Translation.UpdatingContactInformationPleaseWait);

            try
            {
                eventForm.Freeze();
                var dataTable = eventForm.DataTables[DataTable.Uid];
                // Every mapping built here belongs to the list now chosen in the combo box.
                var list = eventForm.UserDatasources[UserdataSource.List].ValueAsString;

                var mergeTagMaps = new List<MergeTagMap>();

                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    var field = dataTable.GetValueAsString(DataTable.Columns.TagField, i);
                    var table = dataTable.GetValueAsInteger(DataTable.Columns.TagTable, i);

                    // Rows with no field or with table -1 are left out, so clearing either cell
                    // keeps that tag out of what is passed on.
                    if (!string.IsNullOrEmpty(field) && table != -1)
                    {
                        var mergeTag = dataTable.GetValueAsString(DataTable.Columns.TagName, i);
                        mergeTagMaps.Add(new MergeTagMap(list, mergeTag, (MergeTagMap.TableType) table, field));
                    }
                }

                MergeTagsMapperController.UpdateMergeTags(mergeTagMaps, list);
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        private static void PopulateGrid(B1Form eventForm)
        {
            var list = eventForm.UserDatasources[UserdataSource.List].ValueAsString;

            // With no list chosen the grid is left unchanged.
            if (!string.IsNullOrEmpty(list))
            {
                Notification.StatusbarWarning(Translation.PleaseWaitWhileCollectingDataFromMailchimp);

                eventForm.Freeze();

                // The EMAIL tag never reaches the grid, so it cannot be mapped here.
                var mergeVars = MailChimpMergeVarsController.GetInterestGroupings(list).Where(x => x.Tag != "EMAIL").ToList();

                var dataTable = eventForm.DataTables[DataTable.Uid];
                // The columns are added after Clear with the same ids and sizes as in DesignForm,
                // so FormatGrid finds the ids it expects.
                dataTable.Clear();
                dataTable.Columns.Add(DataTable.Columns.TagName, BoFieldsType.ft_AlphaNumeric, 30);
                dataTable.Columns.Add(DataTable.Columns.TagTable, BoFieldsType.ft_AlphaNumeric, 5);
                dataTable.Columns.Add(DataTable.Columns.TagField, BoFieldsType.ft_AlphaNumeric, 20);
                // Adds one empty row per merge tag up front; the loop fills row i from
                // mergeVars[i].
                dataTable.Rows.Add(mergeVars.Count);

                // Saved mappings are loaded once, then searched per tag by list id and tag name.
                var mergeTagMaps = MergeTagsMapperController.GetMergeTags();

                for (int i = 0; i < mergeVars.Count; i++)
                {
                    #region Populate Table

                    var tagName = mergeVars[i].Tag;
                    var mergeTag = mergeTagMaps.FirstOrDefault(x => x.List == list && x.MergeTag == tagName);
                    
                    if (mergeTag != null)
                    {
                        dataTable.SetValue(DataTable.Columns.TagName, i, tagName);
                        // The enum is written as its invariant integer string, matching the combo
                        // values set in FormatGrid.
                        dataTable.SetValue(DataTable.Columns.TagTable, i, ((int)mergeTag.Table).ToString(CultureInfo.InvariantCulture));
                        dataTable.SetValue(DataTable.Columns.TagField, i, mergeTag.Field);
                        continue;
                    }

                    dataTable.SetValue(DataTable.Columns.TagName, i, tagName);
                    // Unmapped tags get "-1", shown as None in the table combo.
                    dataTable.SetValue(DataTable.Columns.TagTable, i, "-1");
                    dataTable.SetValue(DataTable.Columns.TagField, i, string.Empty);

                    #endregion
                }

                // Runs after the columns are rebuilt, so captions, editability and combo values
                // apply to the new columns.
                FormatGrid(eventForm);
                eventForm.UnFreeze();
                Notification.StatusbarWarning(Translation.Ready);
            }
        }

        #endregion


        #region Open Form

        public static void OpenForm()
        {
            // Without an API key nothing can be fetched, so the form does not open.
            if (string.IsNullOrEmpty(ConfigurationController.GetConfiguration().ApiKey))
            {
                Notification.StatusbarError(Translation.InvalidConfigurationPleaseMakeSureTheAPIKeyIsCorrect);
                return;
            }

            B1Form eventForm = DesignForm();

            try
            {
                eventForm.Freeze();

                // The merge-tag cache is refreshed every time the form opens.
                MailChimpMergeVarsController.RefreshCache();

                eventForm.AddEnviromentInformationToTitle();
                // The combo stores list ids and shows names; ToDictionary throws if two lists
                // share an id.
                var lists = ListController.Lists().ToDictionary(mailList => mailList.Id, mailList => mailList.Name);
                var listComboBox = eventForm.ComboBoxes[ComboBox.List];
                listComboBox.SetValidValues(lists);
                FormatGrid(eventForm);
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        private static void FormatGrid(B1Form f)
        {
            // The grid's data table must already hold the three column ids used below.
            var g = f.Grids[Grid.MergeTagGrid];

            #region Tags Column

            B1GridColumnEditText tagNameColumn = g.EditTextColumns[DataTable.Columns.TagName];
            // Tag names come from MailChimp and stay read-only; only table and field can be
            // edited.
            tagNameColumn.Editable = false;
            tagNameColumn.TitleObject.Caption = Translation.MergeName;
            tagNameColumn.TitleObject.Sortable = true;

            #endregion


            #region Merge Table Column

            // Keys are TableType integers as invariant strings plus "-1" for None, the same
            // strings PopulateGrid writes.
            var tables = new Dictionary<string,string>
                             {
                                 { "-1", "None"},
                                 { Convert.ToInt32(MergeTagMap.TableType.BusinessPartner).ToString(CultureInfo.InvariantCulture), SBO.QuariFen.LRF.SboTranslation.BusinessPartner},
                                 { Convert.ToInt32(MergeTagMap.TableType.ContactPerson).ToString(CultureInfo.InvariantCulture), SBO.QuariFen.LRF.SboTranslation.ContactPerson},
                                 { Convert.ToInt32(MergeTagMap.TableType.AddressBillTo).ToString(CultureInfo.InvariantCulture), SBO.QuariFen.LRF.SboTranslation.Address + " " + Translation.BillTo},
                                 { Convert.ToInt32(MergeTagMap.TableType.AddressShipTo).ToString(CultureInfo.InvariantCulture), SBO.QuariFen.LRF.SboTranslation.Address + " " + Translation.ShipTo},
                             };

            B1GridColumnComboBox tagTableColumn = g.ComboBoxColumns[DataTable.Columns.TagTable];
            tagTableColumn.Editable = true;
            tagTableColumn.TitleObject.Caption = Translation.Table;
            tagTableColumn.TitleObject.Sortable = true;
            // Shows descriptions, so the user sees table names instead of the stored numbers.
            tagTableColumn.DisplayType = BoComboDisplayType.cdt_Description;
            tagTableColumn.SetValidValues(tables);

            #endregion


            #region Field Column

            B1GridColumnEditText tagFieldColumn = g.EditTextColumns[DataTable.Columns.TagField];
            tagFieldColumn.Editable = true;
            tagFieldColumn.TitleObject.Caption = Translation.Field;
            tagFieldColumn.TitleObject.Sortable = true;

            #endregion


            g.AutoResizeColumns();
        }

        /// <summary>
        /// Design the form
        /// </summary>
        private static B1Form DesignForm()
        {
            // Null until the form has been built and saved once; after that the stored XML is used
            // and this block is skipped.
            B1Form form = B1Form.GetFromXml(FormType);
            if (form == null)
            {
                #region Create Form

                form = new B1Form(Translation.MergeTagMapping, FormType, BoFormBorderStyle.fbs_Fixed, 515, 485, true);

                #region DataSources

                // Holds the selected list id, bound to the combo box below.
                form.UserDatasources.Add(UserdataSource.List, BoDataType.dt_SHORT_TEXT, 254);

                #endregion


                #region Data tables

                B1DataTable dataTable = form.DataTables.Add(DataTable.Uid);
                // Sizes must match the columns PopulateGrid rebuilds.
                dataTable.Columns.Add(DataTable.Columns.TagName, BoFieldsType.ft_AlphaNumeric, 30);
                dataTable.Columns.Add(DataTable.Columns.TagTable, BoFieldsType.ft_AlphaNumeric, 5);
                dataTable.Columns.Add(DataTable.Columns.TagField, BoFieldsType.ft_AlphaNumeric, 20);

                #endregion


                #region Grids

                B1Grid grid = form.Grids.Add(Grid.MergeTagGrid, dataTable, 495, 400, BoMatrixSelect.ms_None);

                #endregion


                #region Static Texts

                B1StaticText listStaticText = form.StaticTexts.Add(StaticText.List, Translation.SelectList);

                #endregion


                #region ComboBoxes

                B1ComboBox listComboBox = form.ComboBoxes.Add(ComboBox.List, true, UserdataSource.List, 200);
                // Picking a list leaves the form mode alone, so the unsaved-changes prompt in
                // EventItem reacts to grid edits rather than to the list choice.
                listComboBox.AffectsFormMode = false;

                #endregion


                // Set Item Location
                listStaticText.Move(5, 5);
                listComboBox.PlaceRightTo(listStaticText);
                grid.PlaceBelow(listStaticText);

                #endregion


                // Right-to-left language support
                form.AddSupportForHebrewLanguage();

                // Saved so later calls load the form from XML.
                form.SaveToXML();
            }
            return form;
        }
        
        #endregion


        #region Form IDs
        /// <summary>
        /// Item and data source ids shared by DesignForm, the event handlers and FormatGrid.
        /// </summary>
        private struct ComboBox
        {
            public const string List = "BOY_6";
        }

        private struct DataTable
        {
            public const string Uid = "BOY_2";

            public struct Columns
            {
                public const string TagName = "BOY_3";
                public const string TagTable = "BOY_4";
                public const string TagField = "BOY_5";
            }
        }

        private struct Grid
        {
            public const string MergeTagGrid = "BOY_1";
        }

        private struct StaticText
        {
            public const string List = "BOY_8";
        }

        private struct UserdataSource
        {
            public const string List = "BOY_7";
        }
        #endregion
    }
}
