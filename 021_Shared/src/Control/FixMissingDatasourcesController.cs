/*
 * Before checking the first row of the named DB data source, any edits in the named matrix are
 * pushed into the data sources. If that row's Code is empty, Code is written back as empty and the
 * matrix is reloaded from the sources.
 */
using SBO.UI.FormItems;
using SBO.UI;

namespace Shared.Control
{
    public static class FixMissingDatasourcesController
    {
        public static void FixMissingDatasources(B1Form eventForm, string dbdsUid, string matrixUid)
        {
            B1Matrix matrix = null;
            if (!string.IsNullOrEmpty(matrixUid))
            {
                matrix = eventForm.Matrixes[matrixUid];

                matrix.FlushToDataSource();
            }

            var dbds = eventForm.DBDatasources[dbdsUid];
            // A data source with no rows is left untouched; Offset 0 selects its first row before
            // Code is read.
            if (dbds.Size > 0)
            {
                dbds.Offset = 0;

                var code = dbds.GetValueAsString("Code");

                if (string.IsNullOrEmpty(code))
                {
                    dbds.SetValue("Code", string.Empty);

                    if (matrix != null)
                        matrix.LoadFromDataSource();
                }
            }
        }
    }
}
