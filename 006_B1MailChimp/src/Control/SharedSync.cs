/*
 * Sends every contact person's email to the Mailchimp lists it appears on and writes status flags
 * back to the contact rows. DoSync first requires a configured Api, then loads each contact's code
 * and email through GetContacts. For each list that MemberInfoController finds for an email, it
 * checks unsubscribed, subscribed and hard-bounce members, flags a bounce, and sends a
 * subscribe-and-update request with merge tags from MergeTagsMapperController. After all lists are
 * checked, the contact is flagged unsubscribed only if it was unsubscribed on at least one list
 * and subscribed on none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using B1MailChimp.Model;
using SBO.DataAccess;
using SBO.DI;

namespace B1MailChimp.Control
{
	public static class SharedSync
	{
		/// <summary>
		/// Nothing here runs in a transaction. If a call throws, the loop stops and the updates
		/// already made for earlier contacts remain.
		/// </summary>
		public static void DoSync()
		{
			if (ConfigurationController.GetConfiguration().Api == null)
			{
				throw new Exception("API Key not valid, please input a correct API key");
			}
			var sapActiveCons = GetContacts();
			foreach (var sapContact in sapActiveCons)
			{
				var mcList = MemberInfoController.FindListByEmail(sapContact.Value);
				ListMember unsubList = null;
				ListMember subList = null;
				foreach (var s in mcList)
				{
					var unsubMembers = MemberController.MembersUnSubscribed(s);
					// Emails are compared case-insensitively through ToUpperInvariant. unsubList
					// and subList only record whether any list matched, not which list.
					var unsubMember = unsubMembers.FirstOrDefault(x => x.Email.ToUpperInvariant() == sapContact.Value.ToUpperInvariant());
					if (unsubMember != null)
					{
						unsubList = unsubMember;
					}
					var subMembers = MemberController.MembersSubscribed(s);
					var subMember = subMembers.FirstOrDefault(x => x.Email.ToUpperInvariant() == sapContact.Value.ToUpperInvariant());

					if (subMember != null)
					{
						subList = subMember;
					}

					var hardBounce = MemberController.MembersHardBounce(s);
					if (hardBounce.Any(m => m.Email.ToUpperInvariant() == sapContact.Value.ToUpperInvariant()))
					{
						// The contact code is an int, so it is placed directly in the SQL. This
						// method only ever sets the bounce flag to 'Y' and never resets it.
						DataLayer.ExecuteCommand(string.Format("UPDATE {0} SET U_{1} = 'Y' WHERE CntctCode = {2} ", "OCPR", "BOY_18_BOUNCE", sapContact.Key));
					}

					var mergeTags = MergeTagsMapperController.GetMergeTagsForEmail(s, sapContact.Value);
					var member = new MemberSubscribeAndUpdate(s, sapContact.Value, mergeTags, "Html", false, true, true, false);
					MemberController.MemberSubscibeAndUpdate(member);
				}
				// For example, unsubscribed on list A and subscribed on list B leaves the flag
				// alone, while unsubscribed on A and absent from B's subscribed members sets it to
				// 'Y'.
				if (unsubList != null && subList == null)
				{
					DataLayer.ExecuteCommand(string.Format("UPDATE {0} SET U_{1} = 'Y' WHERE CntctCode = {2} ", "OCPR", "BOY_18_UNSUB", sapContact.Key));
				}
			}
		}

		/// <summary>
		/// Maps each contact code to its email across all contact rows. Dictionary.Add throws if
		/// the same code appears twice.
		/// </summary>
		private static Dictionary<int, string> GetContacts()
		{
			var queryStringBuilder = new System.Text.StringBuilder();
			queryStringBuilder.AppendFormat("SELECT ");
			queryStringBuilder.AppendFormat("T0.CntctCode, ");
			queryStringBuilder.AppendFormat("T0.E_MailL ");            
			queryStringBuilder.AppendFormat("FROM {0} T0", "OCPR");

			var dic = new Dictionary<int, string>();

			IDataLayerReader records = DataLayer.GetRecords(queryStringBuilder.ToString());
			try
			{
				foreach (IDataLayerReaderRow row in records.Rows)
				{
					var id = row.GetValueAsInteger("CntctCode");
					var email = row.GetValueAsString("E_MailL");
				    dic.Add(id, email);
				}
			}
			finally
			{
				records.Close();
			}
			return dic;
		}
	}
}
