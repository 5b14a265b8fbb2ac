/*
 * Adds or removes a "make mandatory" entry in a form item's right-click menu for super users. On
 * the before-action event it records the clicked item in static fields, along with the column for
 * grids and matrices. It then adds menu BOY_MANDATORY_ADD with an icon from the add-on's resource
 * folder. On the after-action event it clears the recorded values and removes the entry.
 */
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.Enviroment;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Shared.Control;

namespace MandatoryFields.Control
{
    public static class RightClickOnTheFlyController
    {
        /// <summary>
        /// Hold the target of the current right-click between the before-action and after-action
        /// events; the after-action event resets both to empty. Clicks on edit, combo box and
        /// extended edit items never set or clear the column UID.
        /// </summary>
        public static string MakeMandatoryOntheFlyItemUid = string.Empty;
        public static string MakeMandatoryOntheFlyColUid = string.Empty;

        /// <summary>
        /// Returns without changes for a fixed list of form types, for form types starting with
        /// "-", and for clicks without an item UID. Item types other than edit, combo box, extended
        /// edit, grid and matrix get no menu entry, and neither do users who are not super users.
        /// </summary>
        public static void ShowMakeMandatoryOnTheFlyOption(B1RightClickEvent pVal, B1Form eventForm, AddonData addonData)
        {
            string eventFormType = eventForm.TypeEx;

            switch (eventFormType)
            {
                case "40005":
                case "198":
                case "820":
                case "60500":
                case "60551":
                case "60550":
                case "BOY_63_01":
                case "BOY_63_02":
                    return;
            }

            if (eventFormType.StartsWith("-"))
            {
                return;
            }
            if (pVal.ItemUid == string.Empty)
            {
                return;
            }

            B1MenuItem popupMenu = RightClickController.GetRightClickMenuItemParent();
            string makeMandatoryIconFileName = string.Format(@"{0}\make_mandatory.bmp", addonData.GetAddonResourceFolder());

            B1Item eventItem = eventForm.Items[pVal.ItemUid];
            switch (eventItem.Type)
            {
                case BoFormItemTypes.it_EDIT:
                case BoFormItemTypes.it_COMBO_BOX:
                case BoFormItemTypes.it_EXTEDIT:
                    if (UserInformation.CurrentUser.IsSuperUser)
                    {
                        if (pVal.BeforeAction)
                        {
                            MakeMandatoryOntheFlyItemUid = pVal.ItemUid;
                            popupMenu.AddMenuItem("BOY_MANDATORY_ADD", LRF.Translation.MakeThisFieldMandatory,
                                makeMandatoryIconFileName);
                        }
                        else
                        {
                            MakeMandatoryOntheFlyItemUid = string.Empty;
                            B1MenuItem.RemoveMenuItem("BOY_MANDATORY_ADD");
                        }
                    }
                    break;
                case BoFormItemTypes.it_GRID:
                case BoFormItemTypes.it_MATRIX:
                    if (UserInformation.CurrentUser.IsSuperUser)
                    {
                        // Grid or matrix clicks where ColUid is null or empty get no menu entry
                        // and leave the recorded values untouched.
                        if (!string.IsNullOrEmpty(pVal.ColUid))
                        {
                            if (pVal.BeforeAction)
                            {
                                MakeMandatoryOntheFlyItemUid = pVal.ItemUid;
                                MakeMandatoryOntheFlyColUid = pVal.ColUid;
                                popupMenu.AddMenuItem("BOY_MANDATORY_ADD", LRF.Translation.MakeThisColumnMandatory,
                                    makeMandatoryIconFileName);
                            }
                            else
                            {
                                MakeMandatoryOntheFlyItemUid = string.Empty;
                                MakeMandatoryOntheFlyColUid = string.Empty;
                                B1MenuItem.RemoveMenuItem("BOY_MANDATORY_ADD");
                            }
                        }
                    }
                    break;
            }
        }
    }
}
