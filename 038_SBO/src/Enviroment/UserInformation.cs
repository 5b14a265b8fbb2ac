/*
 * Holds the OUSR record of the user logged on to the DI company, fetched by user code with a
 * parameterized query. CurrentUser fills a static field on first access and returns the cached
 * object afterwards. ClearCache empties that field, so the next access queries the database again.
 * GetUser throws when no row matches, and it closes the record in every case.
 */
using System;
using SBO.DataAccess;

namespace SBO.Enviroment
{
    /// <summary>
    /// The user logged on to the company, read from OUSR on first use and cached until ClearCache
    /// (the DI disconnect calls it).
    /// </summary>
    public class UserInformation
    {
        private static UserInformation _currentUser;

        public static UserInformation CurrentUser
        {
            // The user name is taken from the DI company connection, so that connection must be
            // open on the first access after a clear.
            get { return _currentUser ?? (_currentUser = GetUser(DI.Connection.SboCompany.UserName)); }
        }

        public static void ClearCache()
        {
            _currentUser = null;
        }

        public string Username { get; private set; }
        public string Name { get; private set; }
        public string Email { get; private set; }
        public int InternalKey { get; private set; }
        public bool IsSuperUser { get; private set; }
        public bool HasCockpitEnabled { get; private set; }

        private static UserInformation GetUser(string username)
        {
            var command = new DataLayerCommand("SELECT USER_CODE, U_NAME, E_Mail, INTERNAL_K, SUPERUSER, EnbCockpit FROM OUSR WHERE USER_CODE = @UserCode");
            command.AddParameter("@UserCode", username);
            var record = DataLayer.GetRecord(command);
            try
            {
                if (!record.HasRow)
                {
                    // This is thrown inside the try, so the finally still closes the record, and
                    // the cache stays null for the next access.
                    throw new Exception(string.Format("Could not find user '{0}'", username));
                }

                return new UserInformation
                {
                    Username = record.GetValueAsString("USER_CODE"),
                    Name = record.GetValueAsString("U_NAME"),
                    Email = record.GetValueAsString("E_Mail"),
                    InternalKey = record.GetValueAsInteger("INTERNAL_K"),
                    IsSuperUser = record.GetValueAsBoolean("SUPERUSER"),
                    HasCockpitEnabled = record.GetValueAsBoolean("EnbCockpit")
                };
            }
            finally
            {
                record.Close();
            }
        }
    }
}
