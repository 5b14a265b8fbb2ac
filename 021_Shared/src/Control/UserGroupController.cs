using System;
using System.Collections.Generic;
using System.Linq;
using SBO.DataAccess;
using Shared.Model;

namespace Shared.Control
{
    /// <summary>
    /// Keeps a process-wide cache of the user groups with their users, filled on first use and
    /// cleared by Refresh.
    /// </summary>
    public static class UserGroupController
    {
        private static List<UserGroup> _cachedUserGroups;

        /// <summary>
        /// True once the groups have been read from the database and not refreshed since.
        /// </summary>
        internal static bool IsCached
        {
            get { return _cachedUserGroups != null; }
        }

        internal static List<UserGroup> GetUserGroups()
        {
            return _cachedUserGroups ?? (_cachedUserGroups = DataLayer.ObjectGenerator<UserGroup>.GetRecords());
        }

        internal static void Refresh()
        {
            _cachedUserGroups = null;
        }

        /// <summary>
        /// Replaces each entry that is the code of a user group, ignoring case, with the users of
        /// that group; other entries are kept as they are. Example: with group "SALES" = a, b, the
        /// entries ["sales", "c"] give ["a", "b", "c"].
        /// </summary>
        internal static string[] TransformUserGroupsKeysIntoUsers(string[] usersAndUserGroups)
        {
            var users = new List<string>();
            foreach (string entry in usersAndUserGroups)
            {
                UserGroup userGroup = GetUserGroups().FirstOrDefault(x => string.Equals(x.Code, entry, StringComparison.OrdinalIgnoreCase));
                if (userGroup == null)
                    users.Add(entry);
                else
                    users.AddRange(userGroup.Lines.Select(line => line.UserCode));
            }
            return users.ToArray();
        }
    }
}
