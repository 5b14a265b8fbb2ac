namespace LanroVo
{
    public partial class LanroVoItemProjAvail
    {
        /// <summary>
        /// Joins the screen to the client's events. The handlers are never removed; once the
        /// form is unloaded they ignore every event (see Dispose).
        /// </summary>
        private void AddEventHandlers()
        {
            _sboApplication.ItemEvent += ItemEvent;
            _sboApplication.MenuEvent += MenuEvent;
        }
    }
}
