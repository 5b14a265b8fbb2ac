/*
 * Fills U_BOY_FTEX with each row's Code in [@BOY_IPT] wherever that column is empty or null,
 * leaving filled rows untouched, then forces a garbage collection.
 */
#region

using SBO.DataAccess;

#endregion

namespace ItemPlacementTool.Control
{
    public static class MigrationController
    {
        public static void ConvertOldSettingsToUserSpecific()
        {
            DataLayer.ExecuteCommand(
                       string.Format(
                           "UPDATE [@{0}] SET U_{1}=Code WHERE (U_{2}='' OR U_{3} IS NULL)", "BOY_IPT",
                           "BOY_FTEX",
                           "BOY_FTEX",
                           "BOY_FTEX"));
            System.GC.Collect();
        }
    }
}
