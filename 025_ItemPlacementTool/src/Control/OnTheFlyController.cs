/*
 * Captures one chosen form item on the fly and turns it into configuration lines. The Find methods
 * read the item, its linked label or buttons from the live form, build FormItemInfo records and
 * stage them in the static slots below, where a later call overwrites an earlier one.
 * AddSystemData and AddUdfData then append the staged records as rows to the system or UDF line
 * data sources, reload the matrix and clear the slots they used, so they must run after the Find
 * calls. OnTheFlyFindDescriptionForItem supplies the description and the linked items that those
 * calls take.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using ItemPlacementTool.LRF;
using ItemPlacementTool.Model;
using SAPbouiCOM;
using SBO.UI.FormItems;
using Shared.Control;
using Shared.Model;
using Elderix.Utilities;

#endregion

namespace ItemPlacementTool.Control
{
    public static partial class OnTheFlyController
    {
        /// <summary>
        /// Staged label linked to the captured item. FindDataForLinkedItems sets it for hide or
        /// move, and AddSystemData consumes and clears it.
        /// </summary>
        public static FormItemInfo OnTheFlySystemItemLabel;
        /// <summary>
        /// Staged record of the captured item itself, for hide or move, set by FindDataForItem.
        /// </summary>
        public static FormItemInfo OnTheFlySystemItemData;
        public static FormItemInfo OnTheFlySystemItemLinkedButton;
        /// <summary>
        /// Both FindDataForLinkedItems and FindDataForDirectLinkItem write this slot, so whichever
        /// runs last wins.
        /// </summary>
        public static FormItemInfo OnTheFlySystemItemChooseButton;
        /// <summary>
        /// Staged UDF candidate for AddUdfData, set only for the editable item types listed in the
        /// AddUdfField cases.
        /// </summary>
        public static FormItemInfo OnTheFlyUdfItem;
        public static string OntheFlyItemUid = string.Empty;

        /// <summary>
        /// Builds one record per linked item but stages only labels, linked buttons and buttons,
        /// and only for HideField or MoveField. If several linked items share a type, the last one
        /// stays staged. Labels take their live caption plus " (Label)", and other items take the
        /// given description plus " (LinkedButton)".
        /// </summary>
        public static void FindDataForLinkedItems(SBO.UI.B1Form parentForm,OnTheFlyType type, IEnumerable<XmlItemInfo> linkedItems, string description)
        {
            foreach (XmlItemInfo linkedItem in linkedItems)
            {
                var itmInfo = new FormItemInfo();
                if (linkedItem.Type == BoFormItemTypes.it_STATIC)
                {
                    itmInfo.Description = parentForm.StaticTexts[linkedItem.UniqueId].Caption + " (Label)";
                }
                else
                {
                    itmInfo.Description = description + " (LinkedButton)";
                }
                
                
                // Height, Uid and Type are copied in every case, so the system line always carries
                // the item's own size and id.
                itmInfo.Height = linkedItem.Height;
                itmInfo.Uid = linkedItem.UniqueId;
                itmInfo.Type = linkedItem.Type;

                switch (type)
                {
                    // Hiding marks the record hidden and puts 999 in both pane fields. Left, Top
                    // and Width stay at -1, so AddSystemData skips those columns.
                    case OnTheFlyType.HideField:
                        itmInfo.Hide = true;
                        itmInfo.FromPane = 999;
                        itmInfo.ToPane = 999;
                        if (linkedItem.Type == BoFormItemTypes.it_STATIC)
                        {
                            OnTheFlySystemItemLabel = itmInfo;
                        }
                        else if (linkedItem.Type == BoFormItemTypes.it_LINKED_BUTTON)
                        {
                            OnTheFlySystemItemLinkedButton = itmInfo;
                        }
                        else if (linkedItem.Type == BoFormItemTypes.it_BUTTON)
                        {
                            OnTheFlySystemItemChooseButton = itmInfo;
                        }
                        break;
                    case OnTheFlyType.MoveField:
                        itmInfo.Left = linkedItem.Left;
                        itmInfo.Top = linkedItem.Top;
                        itmInfo.Width = linkedItem.Width;
                        if (linkedItem.Type == BoFormItemTypes.it_STATIC)
                        {
                            OnTheFlySystemItemLabel = itmInfo;
                        }
                        else if (linkedItem.Type == BoFormItemTypes.it_LINKED_BUTTON)
                        {
                            OnTheFlySystemItemLinkedButton = itmInfo;
                        }
                        else if (linkedItem.Type == BoFormItemTypes.it_BUTTON)
                        {
                            OnTheFlySystemItemChooseButton = itmInfo;
                        }
                        break;
                    
                }
            }
        }

        /// <summary>
        /// Builds the record for the clicked item itself. A label uses its live caption plus "
        /// (Label)", and any other item uses the caller's description.
        /// </summary>
        public static void FindDataForItem(SBO.UI.B1Form parentForm,OnTheFlyType type, SBO.UI.FormItems.B1Item itm, string description)
        {
            var itmInfo = new FormItemInfo();
            if (itm.Type == BoFormItemTypes.it_STATIC)
            {
               itmInfo.Description = parentForm.StaticTexts[itm.UniqueID].Caption + " (Label)";
            }
            else
            {
                itmInfo.Description = description;
            }
            
            
            itmInfo.Height = itm.Height;
            itmInfo.Uid = itm.UniqueID;
            itmInfo.Type = itm.Type;

            switch (type)
            {
                // Only check boxes, combo boxes, edits, pictures and extended edits become UDF
                // candidates. For any other type this case stages nothing, and OnTheFlyUdfItem
                // keeps its earlier value.
                case OnTheFlyType.AddUdfField:
                    if (itm.Type == BoFormItemTypes.it_CHECK_BOX || itm.Type == BoFormItemTypes.it_COMBO_BOX || itm.Type == BoFormItemTypes.it_EDIT || 
                        itm.Type == BoFormItemTypes.it_PICTURE || itm.Type == BoFormItemTypes.it_EXTEDIT)
                    {
                        // The record goes through OnTheFlyFindFieldAndTableLinkedToItem before it
                        // is staged, and AddUdfData later writes its Table and Field.
                        OnTheFlyFindFieldAndTableLinkedToItem(itm, itmInfo);
                        OnTheFlyUdfItem = itmInfo;
                    }
                    break;
                case OnTheFlyType.HideField:
                    itmInfo.Hide = true;
                    itmInfo.FromPane = 999;
                    itmInfo.ToPane = 999;
                    OnTheFlySystemItemData = itmInfo;
                    break;
                case OnTheFlyType.MoveField:
                    itmInfo.Left = itm.Left;
                    itmInfo.Top = itm.Top;
                    itmInfo.Width = itm.Width;
                    OnTheFlySystemItemData = itmInfo;
                    break;
            }


        }

        /// <summary>
        /// Follows the item's own LinkTo to the item it points at and stages that target instead,
        /// either in the button slot for hide or move or as the UDF candidate.
        /// </summary>
        public static void FindDataForDirectLinkItem(SBO.UI.B1Form parentForm, OnTheFlyType type, SBO.UI.FormItems.B1Item itm, string description)
        {
            // With no link target, nothing is staged.
            if (((SAPbouiCOM.IItem)itm.InnerItem).LinkTo != string.Empty)
            {
                var linkedItem = parentForm.Items[((SAPbouiCOM.IItem)itm.InnerItem).LinkTo];
                // The target must be visible and level with the item: with the item at Top 100, a
                // target at 104 passes (difference 4) and one at 106 is skipped.
                if (linkedItem.Visible && Math.Abs(linkedItem.Top - ((SAPbouiCOM.IItem)itm.InnerItem).Top) <= 5)
                {
                    var itmInfo = new FormItemInfo();
                    if (itm.Type == BoFormItemTypes.it_STATIC)
                    {
                        itmInfo.Description = parentForm.StaticTexts[itm.UniqueID].Caption + " (Choose Button)";
                    }
                    else
                    {
                        itmInfo.Description = description;
                    }


                    // Size, id and type come from the target, while the description comes from the
                    // clicked item, so the line is named after what the user clicked.
                    itmInfo.Height = linkedItem.Height;
                    itmInfo.Uid = linkedItem.UniqueID;
                    itmInfo.Type = linkedItem.Type;

                    switch(type)
                    {
                        case OnTheFlyType.AddUdfField:
                            if (linkedItem.Type == BoFormItemTypes.it_CHECK_BOX || linkedItem.Type == BoFormItemTypes.it_COMBO_BOX || linkedItem.Type == BoFormItemTypes.it_EDIT ||
                                linkedItem.Type == BoFormItemTypes.it_PICTURE || linkedItem.Type == BoFormItemTypes.it_EXTEDIT)
                            {
                                OnTheFlyFindFieldAndTableLinkedToItem(linkedItem, itmInfo);
                                OnTheFlyUdfItem = itmInfo;
                            }
                            break;
                        case OnTheFlyType.HideField:
                            itmInfo.Hide = true;
                            itmInfo.FromPane = 999;
                            itmInfo.ToPane = 999;
                            OnTheFlySystemItemChooseButton = itmInfo;
                            break;
                        case OnTheFlyType.MoveField:
                            itmInfo.Left = linkedItem.Left;
                            itmInfo.Top = linkedItem.Top;
                            itmInfo.Width = linkedItem.Width;
                            OnTheFlySystemItemChooseButton = itmInfo;
                            break;
                    }
                    
                    
                }
            }
        }

        /// <summary>
        /// Works out a readable description for the source item and, for plain items, collects the
        /// visible items linked to it. When sourceItem is null, the description comes back
        /// unchanged.
        /// </summary>
        public static string OnTheFlyFindDescriptionForItem(SBO.UI.B1Form parentForm, string description, SBO.UI.FormItems.B1Item sourceItem, List<XmlItemInfo> linkedItems)
        {
            // A list created here is not seen by the caller, so linked items are only returned
            // through a list the caller passes in.
            if (linkedItems == null)
                linkedItems = new List<XmlItemInfo>();
            if (sourceItem != null)
            {
                switch (sourceItem.Type)
                {
                    case BoFormItemTypes.it_BUTTON:
                        // Captions lose their '&' access-key markers, so '&Add' becomes 'Add'.
                        description = parentForm.Buttons[sourceItem.UniqueID].Caption.Replace("&", string.Empty);
                        break;
                    case BoFormItemTypes.it_FOLDER:
                        description = parentForm.Folders[sourceItem.UniqueID].Caption.Replace("&", string.Empty);
                        break;
                    case BoFormItemTypes.it_CHECK_BOX:
                        description = parentForm.CheckBoxes[sourceItem.UniqueID].Caption.Replace("&", string.Empty);
                        break;
                    case BoFormItemTypes.it_OPTION_BUTTON:
                        description = parentForm.OptionBtns[sourceItem.UniqueID].Caption.Replace("&", string.Empty);
                        break;
                    // Other types take the caption of a visible label linked to them within 5
                    // units vertically. Every visible linked item in that band, label or not, is
                    // appended to linkedItems, and with several labels the last one's caption
                    // wins.
                    default:
                        var xmlItemInfos = XmlItemController.GetAllItems(parentForm);
                        foreach (XmlItemInfo itm in xmlItemInfos.Where(x => x.Visible))
                        {
                            if (itm.Type == BoFormItemTypes.it_STATIC)
                            {
                                if (itm.LinkTo == sourceItem.UniqueID && Math.Abs(itm.Top - sourceItem.Top) <= 5)
                                {
                                    description = itm.Caption;
                                    linkedItems.Add(itm);
                                }
                            }
                            else
                            {
                                if (itm.LinkTo == sourceItem.UniqueID && Math.Abs(itm.Top - sourceItem.Top) <= 5)
                                {
                                    linkedItems.Add(itm);
                                }
                            }
                        }
                        break;
                }
            }
            return description;
        }

        /// <summary>
        /// Appends one system line per staged record in the order data, label, linked button,
        /// choose button, then reloads the matrix and clears those four slots. With nothing staged,
        /// it only reloads.
        /// </summary>
        public static void AddSystemData(SBO.UI.FormItems.B1Matrix systemMatrix, SBO.UI.FormItems.B1DBDatasource systemLines)
        {
            var systemItems = new List<FormItemInfo>();
            if (OnTheFlySystemItemData != null)
                systemItems.Add(OnTheFlySystemItemData);

            if (OnTheFlySystemItemLabel != null)
                systemItems.Add(OnTheFlySystemItemLabel);

            if (OnTheFlySystemItemLinkedButton != null)
                systemItems.Add(OnTheFlySystemItemLinkedButton);

            if (OnTheFlySystemItemChooseButton != null)
                systemItems.Add(OnTheFlySystemItemChooseButton);


            foreach (FormItemInfo info in systemItems)
            {
                // The SetValue calls that follow address the new row at Size - 1, which relies on
                // InsertRecord appending at the end.
                systemLines.InsertRecord();
                systemLines.SetValue("U_BOY_DESC", systemLines.Size - 1, info.Description);

                // A value of -1 means not captured, so that column is left as the new row has it.
                if (info.FromPane != -1)
                    systemLines.SetValue("U_BOY_PANE", systemLines.Size - 1, info.FromPane);

                if (info.ToPane != -1)
                    systemLines.SetValue("U_BOY_PAN2", systemLines.Size - 1, info.ToPane);

                if (info.Height != -1)
                    systemLines.SetValue("U_BOY_HGT", systemLines.Size - 1, info.Height);

                if (info.Width != -1)
                    systemLines.SetValue("U_BOY_WDT", systemLines.Size - 1, info.Width);

                if (info.Left != -1)
                    systemLines.SetValue("U_BOY_X", systemLines.Size - 1, info.Left);

                if (info.Top != -1)
                    systemLines.SetValue("U_BOY_Y", systemLines.Size - 1, info.Top);

                // The hide flag and UID are written on every line, including moved items whose
                // Hide is false.
                systemLines.SetValue("U_BOY_HID", systemLines.Size - 1, info.Hide);
                systemLines.SetValue("U_BOY_UID", systemLines.Size - 1, info.Uid);
            }

            systemMatrix.LoadFromDataSource();
            // Clearing the slots keeps a later capture from adding these lines again.
            OnTheFlySystemItemChooseButton = null;
            OnTheFlySystemItemData = null;
            OnTheFlySystemItemLabel = null;
            OnTheFlySystemItemLinkedButton = null;
        }

        /// <summary>
        /// Adds at most one UDF line from the staged candidate, with a fresh BOYX_n UID, and clears
        /// the candidate. With nothing staged, rows and matrix are left untouched.
        /// </summary>
        public static void AddUdfData(SBO.UI.FormItems.B1Matrix udfMatrix, SBO.UI.FormItems.B1DBDatasource udfLines)
        {
            // The UIDs are enumerated when the suggestion is computed, before the insert, so the
            // new row is not among them. With rows BOYX_1 and BOYX_2, the new line gets BOYX_3.
            IEnumerable<string> exsistingUidForChosenType =
                                udfLines.Rows.Select(x => x.GetValueAsString("U_BOY_UID"));
            string nextUid = NewUdfItemController.GetNextSuggestedItemUid(exsistingUidForChosenType);

            if (OnTheFlyUdfItem != null)
            {
                udfLines.InsertRecord();
                udfLines.SetValue("U_BOY_DESC", udfLines.Size - 1, OnTheFlyUdfItem.Description);
                udfLines.SetValue("U_BOY_FLD", udfLines.Size - 1, OnTheFlyUdfItem.Field);
                // The label flag is always set to Y for lines captured this way.
                udfLines.SetValue("U_BOY_LBL", udfLines.Size - 1, "Y");
                udfLines.SetValue("U_BOY_TBL", udfLines.Size - 1, OnTheFlyUdfItem.Table);
                // The type code comes from GetIptType, so an edit or extended edit is stored as
                // ET.
                udfLines.SetValue("U_BOY_TYPE", udfLines.Size - 1, OnTheFlyUdfItem.GetIptType());
                udfLines.SetValue("U_BOY_UID", udfLines.Size - 1, StringHelper.ShortenString(nextUid, 10));
                if (OnTheFlyUdfItem.LabelWidth != -1)
                        udfLines.SetValue("U_BOY_LBLW", udfLines.Size - 1, OnTheFlyUdfItem.LabelWidth);
                if (OnTheFlyUdfItem.FromPane != -1)
                    udfLines.SetValue("U_BOY_PANE", udfLines.Size - 1, OnTheFlyUdfItem.FromPane);
                if (OnTheFlyUdfItem.ToPane != -1)
                    udfLines.SetValue("U_BOY_PAN2", udfLines.Size - 1, OnTheFlyUdfItem.ToPane);
                if (OnTheFlyUdfItem.Height != -1)
                    udfLines.SetValue("U_BOY_HGT", udfLines.Size - 1, OnTheFlyUdfItem.Height);
                if (OnTheFlyUdfItem.Width != -1)
                    udfLines.SetValue("U_BOY_WDT", udfLines.Size - 1, OnTheFlyUdfItem.Width);
                if (OnTheFlyUdfItem.Left != -1)
                    udfLines.SetValue("U_BOY_X", udfLines.Size - 1, OnTheFlyUdfItem.Left);
                if (OnTheFlyUdfItem.Top != -1)
                    udfLines.SetValue("U_BOY_Y", udfLines.Size - 1, OnTheFlyUdfItem.Top);

                udfMatrix.LoadFromDataSource();
                OnTheFlyUdfItem = null;
            }

           
        }

    }
}
