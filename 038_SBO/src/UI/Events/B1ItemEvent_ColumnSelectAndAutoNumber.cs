using System;
using SAPbouiCOM;
using SBO.Businesslogic.FormInfo;
using SBO.UI.FormItems;
using SBO.Enviroment;

namespace SBO.UI.Events
{
    //Other Metods
    public partial class B1ItemEvent
    {
        /// <summary>
        /// Gets or sets a bool which indicates whether to pass the event or not
        /// </summary>
        public bool BubbleEvent { get; set; }

        /// <summary>
        /// Disables the select event of a Matrix on a row
        /// </summary>
        /// <param name="formType">Form Type Description</param>
        /// <param name="matrixUid">Matrix UID</param>
        public void DisableMatrixColumnSelectEx(string formType, string matrixUid)
        {
            // Row 0 on a matrix is taken as the column-header click. Clearing BubbleEvent only has
            // effect on the before-action pass.
            if(FormTypeEx == formType && Row == 0 && IsClick(matrixUid,EventState.BeforeAction))
            {
                BubbleEvent = false;
            }
        }

        /// <summary>
        /// Disables the select event of a Matrix on a row exept for the hashed column
        /// </summary>
        /// <param name="formType">Form Type Description</param>
        /// <param name="matrixUid">Matrix UID</param>
        /// <param name="hashColumnUid">Uid of the column that will still recieve the select event</param>
        public void DisableMatrixColumnSelectEx(string formType, string matrixUid, string hashColumnUid)
        {
            // Clicks in hashColumnUid are left alone; a click in any other column of that header
            // row is blocked.
            if (FormTypeEx == formType && ColUID != hashColumnUid && Row == 0 && IsClick(matrixUid, EventState.BeforeAction))
            {
                BubbleEvent = false;
            }
        }

        /// <summary>
        /// Disables the select event of a Grid on a row
        /// </summary>
        /// <param name="formType"></param>
        /// <param name="gridUid"></param>
        public void DisableGridColumnSelect(string formType, string gridUid)
        {
            // For a grid the header row is -1, not 0 as for a matrix.
            if(FormTypeEx == formType && Row == -1 && IsClick(gridUid, EventState.BeforeAction))
            {
                BubbleEvent = false;
            }
        }

        /// <summary>
        /// Disables the select event of a Grid on a row exept for the hashed column
        /// </summary>
        /// <param name="formType"></param>
        /// <param name="gridUid"></param>
        /// <param name="hashColumnUid"></param>
        public void DisableGridColumnSelect(string formType, string gridUid, string hashColumnUid)
        {
            if (FormTypeEx == formType && ColUID != hashColumnUid && Row == -1 && IsClick(gridUid, EventState.BeforeAction))
            {
                BubbleEvent = false;
            }
        }

        /// <summary>
        /// Sets the next Autonumber on Action Sucess
        /// </summary>
        /// <param name="formType">Form Type Description</param>
        /// <param name="itemToFocus">Item Uid to Focus</param>
        public void SetNextAutoNumberOnActionSucess(string formType, string itemToFocus)
        {
            // Item "1" is pressed in add mode and the action succeeded. This runs after the add,
            // so the next number goes onto the now-empty form.
            if (FormTypeEx == formType && IsItemPressed("1", BoFormMode.fm_ADD_MODE, EventState.ActionSuccess))
            {
                B1Form.GetForm(FormUID).SetNextAutoNumber(itemToFocus);
            }
        }
    }
}
