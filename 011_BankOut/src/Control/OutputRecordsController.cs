/*
 * Counts export records whose configuration field equals the given code; a null code counts as
 * empty, and quotes are doubled before querying.
 */
using SBO.DataAccess;

namespace BankOut.Control
{
    public static class OutputRecordsController
    {
        public static int GetNumberofRecordsWhereConfigIsUsed(string kode)
        {
            return DataLayer.GetValueAsInteger("SELECT COUNT(*) FROM [@BOY_BANK_UD] WHERE U_BOY_CONF='" + (kode ?? string.Empty).Replace("'", "''") + "'");
        }
    }
}
