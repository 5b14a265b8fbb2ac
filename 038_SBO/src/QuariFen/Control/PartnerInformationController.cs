/*
 * Keeps the one partner-information record in a static cache. Reads load it lazily from the user
 * table under the fixed key SETUP. Updates write through and then reload, and ClearCache makes the
 * next read query again.
 */
using System;
using SBO.DI;
using SBO.QuariFen.Model;

namespace SBO.QuariFen.Control
{
    public static class PartnerInformationController
    {
        private const string DefaultCode = "SETUP";

        private static PartnerInformation _cachedPartnerInformation;
        public static PartnerInformation GetPartnerInformation()
        {
            // If GetFromDatabase returns null, nothing is cached and every call queries the table
            // again.
            return _cachedPartnerInformation ?? (_cachedPartnerInformation = GetFromDatabase());
        }

        private static PartnerInformation GetFromDatabase()
        {
            // The delegate ignores its B1UserTable argument; when invoked it adds a SETUP record
            // whose third value is empty.
            Action<B1UserTable> createNewRecordIfItDoesNotExisit = delegate
            {
                B1UserTable.AddRecordIfItDoesNotExist(new PartnerInformation(DefaultCode,DefaultCode,string.Empty));
            };
            return B1UserTable.ObjectGenerator<PartnerInformation>.GetRecord(DefaultCode, createNewRecordIfItDoesNotExisit);
        }

        public static void UpdatePartnerInformation(PartnerInformation partnerInformation)
        {
            B1UserTable.UpdateRecord(partnerInformation);
            // Reloads after writing so the cache matches what the table now holds.
            Refresh();
        }

        public static void Refresh()
        {
			_cachedPartnerInformation = GetFromDatabase();
        }

		public static void ClearCache()
		{
			_cachedPartnerInformation = null;
		}
    }
}
