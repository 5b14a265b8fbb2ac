/*
 * Counts import headers whose configuration-code column equals the given code; single quotes are
 * doubled for the SQL literal and null counts as empty.
 */
using SBO.DataAccess;
using System;

namespace BankIn.Control
{
    public static class InputRecordController
    {

        public static int GetNumberOfRecordsConfigurationIsUsedIn(string kode)
        {
            return DataLayer.GetValueAsInteger(string.Format("SELECT COUNT(*) FROM [@{0}] WHERE U_{1}='{2}'", Tables.IndlæsningHeader.Uid, Tables.IndlæsningHeader.Fields.Code, (kode ?? string.Empty).Replace("'", "''")));
        }
    }
}
