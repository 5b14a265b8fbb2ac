/*
 * Caches the company schedule records from the data layer in a static list. The list is loaded on
 * the first request and then serves every lookup by configuration id. ResetCache clears it, so the
 * next request reloads from the database.
 */
using System.Collections.Generic;
using System.Linq;
using SBO.DataAccess;
using UniversalFunctions.Model;

namespace UniversalFunctions.Control
{
    public class UniversalFunctionScheduleController
    {
        private static List<UniversalFunctionCompanySchedule> _companySchedules = null;

        public static UniversalFunctionCompanySchedule GetSchedule(string configurationId)
        {
            // Returns the first schedule whose ConfigurationId matches exactly, or null when none
            // matches.
            return GetSchedules().Where(x => x.ConfigurationId == configurationId).FirstOrDefault();
        }

        public static void ResetCache()
        {
            _companySchedules = null;
        }

        public static List<UniversalFunctionCompanySchedule> GetSchedules()
        {
            if (_companySchedules == null)
            {
                _companySchedules = GetFromDatabase();
            }
            return _companySchedules;
        }

        /// <summary>
        /// Reads from the database on every call, bypassing the cached list and leaving it
        /// unchanged.
        /// </summary>
        public static List<UniversalFunctionCompanySchedule> GetFromDatabase()
        {
            return DataLayer.ObjectGenerator<UniversalFunctionCompanySchedule>.GetRecords();
        }
    }
}
