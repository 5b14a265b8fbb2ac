/*
 * Reads users from the OUSR table and turns each row into a User with its internal key, user code
 * and name. Rows with GROUPS equal to 99 are always left out, and the two flags add conditions
 * that also drop the manager account or superusers.
 */
namespace MasterDataManager.Control
{
    using MasterDataManager.Model;
    using SBO.DataAccess;
    using System.Collections.Generic;

    public static class UserController
    {
        public static List<User> GetUsers(bool includeManager, bool includeSuperUsers)
        {
            List<User> users = new List<User>();

            string sql = "SELECT INTERNAL_K, USER_CODE, U_NAME FROM OUSR WHERE GROUPS != 99 ";

            if (!includeManager)
            {
                sql += " AND USER_CODE!='manager' ";
            }

            if (!includeSuperUsers)
            {
                sql += " AND SUPERUSER!='Y' ";
            }

            // The reader is closed in the finally block, so it is released even when reading a row
            // throws partway through.
            IDataLayerReader reader = DataLayer.GetRecords(sql);

            try
            {
                foreach (IDataLayerReaderRow row in reader.Rows)
                {
                    int id = row.GetValueAsInteger("INTERNAL_K");
                    string username = row.GetValueAsString("USER_CODE");
                    string name = row.GetValueAsString("U_NAME");

                    users.Add(new User(id, username, name));
                }
            }
            finally
            {
                reader.Close();
            }

            return users;
        }
    }
}
