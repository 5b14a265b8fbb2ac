/*
 * Fills the empty or null U_BOY_FTEX column of every [@BOY_MANDATORY] row with that row's own
 * Code.
 */
namespace MandatoryFields.Control {
    public static class MigrationController {
        public static void ConvertOldSettingsToUserSpecific() {
            SBO.DataAccess.DataLayer.ExecuteCommand(
                "UPDATE [@BOY_MANDATORY] SET U_BOY_FTEX=Code WHERE (U_BOY_FTEX='' OR U_BOY_FTEX IS NULL)");
        }
    }
}
