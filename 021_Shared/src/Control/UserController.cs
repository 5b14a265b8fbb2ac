/*
 * Decides whether a user is covered by a semicolon-separated user list, and reads every user code
 * from the OUSR table in lower case. Matching ignores case because the list entries and the
 * checked user are both lowered before comparison.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SBO.DataAccess;

namespace Shared.Control
{
	public static class UserController
	{
		/// <summary>
		/// An empty list matches everyone. Otherwise Include returns true only when the user is in
		/// the list, and any other setting returns true only when the user is not in it. Example:
		/// for "Anna;bob", user "BOB" matches under Include and does not match under the other
		/// setting.
		/// </summary>
		public static bool IsRelevantForUser(string userToCheck, string stringWithUsers, Shared.Model.UserSetting userSetting)
		{
			if (stringWithUsers == string.Empty)
				return true;
			List<string> allUsers = GetUsersFromStringWithUsers(stringWithUsers);
			if (userSetting == Shared.Model.UserSetting.Include)
			{
				if (allUsers.Contains(userToCheck.ToLowerInvariant()))
					return true;
			}
			else
			{
				if (!allUsers.Contains(userToCheck.ToLowerInvariant()))
					return true;
			}
			return false;
		}
		
		public static List<string> GetAllUsersLowerCase()
		{
			List<string> users = new List<string>();
			IDataLayerReader reader = DataLayer.GetRecords("SELECT USER_CODE FROM OUSR");
			// The reader is closed in finally, so it is released even if a row read throws.
			try
			{
				users.AddRange(reader.Rows.Select(row => row.GetValueAsString("USER_CODE").ToLowerInvariant()));
				return users;
			}
			finally
			{
				reader.Close();
			}
		}

		/// <summary>
		/// Empty segments from ";;" or a trailing ';' are dropped before the group-key
		/// transformation. Lowered duplicates are then kept once, so "Bob;bob" yields a single
		/// "bob".
		/// </summary>
		private static List<string> GetUsersFromStringWithUsers(string stringWithUsers)
		{
			List<string> users = new List<string>();
			string[] usersSplit = stringWithUsers.Split(new []{ ';' }, StringSplitOptions.RemoveEmptyEntries);
			usersSplit = UserGroupController.TransformUserGroupsKeysIntoUsers(usersSplit);
			foreach (string userSplit in usersSplit.Where(userSplit => !users.Contains(userSplit.ToLowerInvariant())))
				users.Add(userSplit.ToLowerInvariant());
			
			return users;
		}
	}
}
