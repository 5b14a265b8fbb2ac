namespace LanroVo
{
    public partial class LanroVoOrderRec
    {
        /// <summary>
        /// Joins the screen to the client's events. The handlers are never removed; once the
        /// form is unloaded they ignore every event (see Dispose).
        /// </summary>
        private void AddEventHandlers()
        {
            _sboApplication.ItemEvent += (string formUid, ref SAPbouiCOM.ItemEvent pVal, out bool bubbleEvent) => { bubbleEvent = true; ItemEvent(formUid, ref pVal, ref bubbleEvent); };
            _sboApplication.MenuEvent += (ref SAPbouiCOM.MenuEvent pVal, out bool bubbleEvent) => { bubbleEvent = true; MenuEvent(ref pVal, ref bubbleEvent); };
            _sboApplication.RightClickEvent += (ref SAPbouiCOM.ContextMenuInfo eventInfo, out bool bubbleEvent) => { bubbleEvent = true; RightClickEvent(ref eventInfo, ref bubbleEvent); };
        }
    }
}
