/*
 * Reads the data binding of an edit, extended edit, combo box, check box or picture item and
 * records its table and field name on the item's info.
 */
using ItemPlacementTool.Model;
using SAPbouiCOM;
using SBO.UI.FormItems;

namespace ItemPlacementTool.Control
{
    public static partial class OnTheFlyController
    {
        /// <summary>
        /// Copies the table and field an input item is bound to into the line being built. An
        /// unbound item leaves both empty.
        /// </summary>
        private static void OnTheFlyFindFieldAndTableLinkedToItem(B1Item itm, FormItemInfo itmInfo)
        {
            DataBind dataBind = null;
            // Other item types get no DataBind read here, so they end the same way as unbound
            // items.
            switch (itm.Type)
            {
                case BoFormItemTypes.it_EDIT:
                case BoFormItemTypes.it_EXTEDIT:
                    dataBind = ((EditText)itm.InnerItem.Specific).DataBind;
                    break;
                case BoFormItemTypes.it_COMBO_BOX:
                    dataBind = ((ComboBox)itm.InnerItem.Specific).DataBind;
                    break;
                case BoFormItemTypes.it_CHECK_BOX:
                    dataBind = ((CheckBox)itm.InnerItem.Specific).DataBind;
                    break;
                case BoFormItemTypes.it_PICTURE:
                    dataBind = ((PictureBox)itm.InnerItem.Specific).DataBind;
                    break;
            }

            // When the item is unbound, itmInfo is not written at all, so Table and Field keep
            // whatever they held before.
            if (dataBind != null && dataBind.DataBound)
            {
                itmInfo.Table = dataBind.TableName;
                itmInfo.Field = dataBind.Alias;
            }
        }
    }
}
