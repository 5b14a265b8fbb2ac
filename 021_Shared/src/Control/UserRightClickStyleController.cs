/*
 * Reads and writes the current user's right-click style, which is kept in a user field on the OUSR
 * users table. The first read queries it by the user's internal key and caches it in a static
 * field, and later reads use that cache. An update writes the database first and then the cache,
 * so the two stay aligned within this process.
 */
using System;
using SBO.DataAccess;
using SBO.Enviroment;
using Shared.Model;

namespace Shared.Control
{
    public static class UserRightClickStyleController
    {
        /// <summary>
        /// Stays null until the first read or update; only the two methods here set it.
        /// </summary>
        private static UserRightClickStyle? _cachedUserRightClickStyle;

        public static UserRightClickStyle GetRightClickStyleForCurrentUser()
        {
            if (!_cachedUserRightClickStyle.HasValue)
            {
                string sql = string.Format("SELECT U_{0} FROM OUSR WHERE INTERNAL_K = @InternalKey",
                                           "BOY_B1UP_RCS");

                IDataLayerCommand command = new DataLayerCommand(sql);
                command.AddParameter("@InternalKey", UserInformation.CurrentUser.InternalKey);

                // Any integer that is stored is cast straight to the enum.
                _cachedUserRightClickStyle = (UserRightClickStyle) DataLayer.GetValueAsInteger(command);
            }

            return _cachedUserRightClickStyle.Value;
        }

        public static void UpdateRightClickStyleForCurrentUser(UserRightClickStyle newStyle)
        {
            // The style's integer value is formatted into the SQL text, while the user key goes in
            // as a parameter.
            string sql = string.Format("UPDATE OUSR SET U_{0} = {1} WHERE INTERNAL_K = @InternalKey",
                                       "BOY_B1UP_RCS",
                                       Convert.ToInt32(newStyle));

            IDataLayerCommand command = new DataLayerCommand(sql);
            command.AddParameter("@InternalKey", UserInformation.CurrentUser.InternalKey);

            DataLayer.ExecuteCommand(command);

            _cachedUserRightClickStyle = newStyle;
        }
    }
}
