/*
 * Builds folder (tab) items on a B1Form through the SAP Business One UI API, either one folder at
 * a time or a whole row of tabs in one call. For each tab, the range methods create a user data
 * source and a folder bound to it. They group the folders into one tab set, then add a frame item
 * named with the bare itemUid just below the tabs. The pane variants restrict the folders to one
 * form pane; the plain range methods pass -1, which leaves the pane settings alone. The indexer
 * wraps an existing item in a new B1Folder on each access.
 */
using System;
using System.Collections.Generic;
using SBO.QuariFen;
using SBO.UI.Collections;
using SBO.UI.FormItems;

namespace SBO.UI.FormItemCollections
{
    public class FolderCollection : ItemCollection
    {
        public FolderCollection(B1Form innerB1Form)
            : base(innerB1Form) {
        }

        /// <summary>
        /// Creates a new Folder Item
        /// </summary>
        /// <param name="itemUid">Itemuid of the new Item</param>
        /// <param name="caption">Caption of the folder</param>
        /// <param name="groupWithitemUid">Place, where the item is placed</param>
        public B1Folder Add(string itemUid, string caption, string groupWithitemUid) {
            SAPbouiCOM.Item innerItem = CreateItem(itemUid, SAPbouiCOM.BoFormItemTypes.it_FOLDER);
            // Tab clicks are kept from changing the form's mode, so switching tabs does not mark
            // the form as modified.
            innerItem.AffectsFormMode = false;
            var innerGrid = (SAPbouiCOM.Folder)innerItem.Specific;
            innerGrid.Caption = LanguageHandler.PrepareCaption(caption);

            // Only the empty string skips grouping; any other value is passed on to GroupWith.
            if (groupWithitemUid != string.Empty) {
                innerGrid.GroupWith(groupWithitemUid);
            }

            return new B1Folder(innerItem, InnerB1Form);
        }

        public void AddRange(string itemUid, TabNames tabNames, int width, int height, int left, int top) {
            AddRangeToPane(-1, itemUid, tabNames, width, height, left, top);
        }

        public void AddRangeEx(string itemUid, Dictionary<int, string> tabs, int width, int height, int left, int top) {
            AddRangeToPaneEx(-1, itemUid, tabs, width, height, left, top);
        }

        /// <summary>
        /// Unlike Add, this creates the item directly on the form's Items and shows it on the given
        /// pane only. It always calls GroupWith, so groupWithitemUid has to name an existing
        /// folder.
        /// </summary>
        public B1Folder AddToPane(int panelevel, string itemUid, string caption, string groupWithitemUid) {
            SAPbouiCOM.Item innerItem = InnerB1Form.InnerForm.Items.Add(itemUid, SAPbouiCOM.BoFormItemTypes.it_FOLDER);
            innerItem.FromPane = panelevel;
            innerItem.ToPane = panelevel;
            innerItem.AffectsFormMode = false;
            var innerFolder = (SAPbouiCOM.Folder)innerItem.Specific;
            innerFolder.Caption = LanguageHandler.PrepareCaption(caption);
            innerFolder.GroupWith(groupWithitemUid);

            return new B1Folder(innerItem, InnerB1Form);
        }

        /// <summary>
        /// Example: itemUid "tab" with three names creates data sources tab_U0..tab_U2 and folders
        /// tab_0..tab_2, each grouped with the one before it, plus a frame called "tab". Every
        /// folder gets the same Top, Left and Width.
        /// </summary>
        public void AddRangeToPane(int panelevel, string itemUid, TabNames tabNames, int width, int height, int left,
                                   int top) {
            //Folder will need _N as UIDExtension. Length has to be max 9
            if (itemUid.Length > 7) {
                throw new UidToLongException(itemUid, 7, this);
            }

            SAPbouiCOM.UserDataSources uds = InnerB1Form.InnerForm.DataSources.UserDataSources;
            SAPbouiCOM.Items items = InnerB1Form.InnerFormItems;

            int i;
            SAPbouiCOM.Item item;
            SAPbouiCOM.Folder folder = null;
            for (i = 0; i < tabNames.Count; i++) {
                uds.Add(itemUid + "_U" + i, SAPbouiCOM.BoDataType.dt_LONG_TEXT, 1);
                item = items.Add(itemUid + "_" + i, SAPbouiCOM.BoFormItemTypes.it_FOLDER);

                //set position
                item.Top = top;
                item.Left = left;
                item.Width = width;

                //set intern pane Number
                if (panelevel != -1) {
                    item.ToPane = panelevel;
                    item.FromPane = panelevel;
                }

                item.AffectsFormMode = false;

                folder = (SAPbouiCOM.Folder)item.Specific;
                folder.Caption = LanguageHandler.PrepareCaption(tabNames[i]);

                try {
                    SAPbouiCOM.DataBind db = folder.DataBind;
                    // An empty table name binds the folder to the user data source made for it.
                    // Any failure is rethrown as a plain Exception carrying only the uid and the
                    // inner message.
                    db.SetBound(true, string.Empty, itemUid + "_U" + i);
                }
                catch (Exception ex) {
                    throw new Exception(string.Format("Binding to UDS with UID: {0}_U{1} failed - {2}", itemUid, i,
                                                      ex.Message));
                }

                if (i != 0) {
                    folder.GroupWith(itemUid + "_" + Convert.ToString(i - 1));
                }
            }

            //generate frame
            item = items.Add(itemUid, SAPbouiCOM.BoFormItemTypes.it_FRAME);
            item.Width = width;
            item.Height = height;
            try {
                // The frame is placed relative to folder "_1", so at least two tabs are needed.
                // With fewer, this lookup fails and the wrapped exception names the form by type
                // and title.
                SAPbouiCOM.Item bindItem = items.Item(itemUid + "_1");
                SAPbouiCOM.Item outerItem = items.Item(itemUid);
                outerItem.Left = bindItem.Left;
                // Subtracting one pixel lets the frame's top edge overlap the bottom of the tab
                // row.
                outerItem.Top = bindItem.Top + bindItem.Height - 1;
            }
            catch (Exception ex) {
                throw new Exception(string.Format("Could not find Item with itemUid: \"{0}\" on Form: {1} ({2}) [EX: {3}]",
                                                  itemUid, InnerB1Form.TypeEx, InnerB1Form.Title, ex.Message));
            }
        }

        public void AddRangeToPaneEx(int panelevel, string itemUid, Dictionary<int, string> tabs, int width, int height,
                                     int left, int top) {
            //Folder will need _N as UIDExtension. Length has to be max 9
            if (itemUid.Length > 6) {
                throw new UidToLongException(itemUid, 6, this);
            }

            SAPbouiCOM.Item lastItem  = null;
            // Integer division: width 300 with four tabs gives 75 each, at left, left+75, left+150
            // and left+225. Width 302 still gives 75, leaving 2 pixels uncovered. An empty
            // dictionary throws DivideByZeroException here.
            int tabWidth = width / (tabs.Count);
            int leftadd = 0;            
            
            SAPbouiCOM.UserDataSources uds = InnerB1Form.InnerForm.DataSources.UserDataSources;

            // Uid suffixes come from the dictionary keys rather than from positions, and folders
            // are created in the dictionary's enumeration order.
            foreach (int key in tabs.Keys) {
                uds.Add(itemUid + "_U" + key, SAPbouiCOM.BoDataType.dt_LONG_TEXT, 10);
                SAPbouiCOM.Item item = CreateItem(itemUid + "_" + key, SAPbouiCOM.BoFormItemTypes.it_FOLDER);

                //set position
                item.Top = top;
                item.Left = left+leftadd;
                leftadd += tabWidth;
                item.Width = tabWidth;

                //set intern pane Number
                if (panelevel != -1) {
                    item.ToPane = panelevel;
                    item.FromPane = panelevel;
                }

                item.AffectsFormMode = false;

                var folder = (SAPbouiCOM.Folder)item.Specific;
                folder.Caption = LanguageHandler.PrepareCaption(tabs[key]);

                try {
                    folder.DataBind.SetBound(true, "", itemUid + "_U" + key);
                }
                catch (Exception ex) {
                    throw new Exception("Binding to UDS with UID: " + itemUid + "_U" + key + " failed - " +
                                        ex.Message);
                }

                // lastItem ends up holding the first folder created. Every later folder groups
                // with that one rather than with its predecessor, and the frame is placed under
                // it.
                if (lastItem == null) {
                    lastItem = item;
                } else {
                    folder.GroupWith(lastItem.UniqueID);
                }
            }

            //generate frame
            if (lastItem != null) {
                // This sets the first folder's Left to left, the value it already has because
                // leftadd started at zero.
                lastItem.Left = left;
                SAPbouiCOM.Item item = InnerB1Form.InnerFormItems.Add(itemUid, SAPbouiCOM.BoFormItemTypes.it_FRAME);
                item.Width = width;
                item.Height = height;
                item.Left = lastItem.Left;
                item.Top = lastItem.Top + (lastItem.Height - 1);
            }
        }

        /// <summary>
        /// Each access builds a new wrapper around the item that GetItem returns.
        /// </summary>
        public B1Folder this[string itemUid] {
            get {
                return new B1Folder(GetItem(itemUid), InnerB1Form);
            }
        }
    }
}
