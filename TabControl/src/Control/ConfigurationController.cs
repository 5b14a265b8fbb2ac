using System.Collections.Generic;
using TabControl.Model;
using static SBO.DataAccess.DataLayer;

namespace TabControl.Control
{
    /// <summary>
    /// Reads the tab control entries from the company database.
    /// </summary>
    public static class ConfigurationController
    {
        public static List<TabControlEntry> GetAllTabControlEntries()
        {
            return ObjectGenerator<TabControlEntry>.GetRecords();
        }
    }
}
