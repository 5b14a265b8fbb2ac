/*
 * Fetches the members of each mailing list by status through the API and API key held in the
 * configuration, and caches each list-and-status result in a static dictionary until RefreshCache
 * clears it. GetAllMembers joins the three status results for every list. Subscribe and
 * unsubscribe go straight to the API and leave the cache alone, so cached member lists show their
 * effect only after RefreshCache.
 */
using System.Collections.Generic;
using System.Linq;
using B1MailChimp.Model;
using B1MailChimp.Model.Raw;

namespace B1MailChimp.Control
{
    /// <summary>
    /// Members of the lists by status (subscribed, unsubscribed, cleaned = hard bounce), fetched
    /// once per list and status until RefreshCache; subscribe and unsubscribe calls.
    /// </summary>
    public static class MemberController
    {
        /// <summary>
        /// The most members one list-members call returns.
        /// </summary>
        private const int PageSize = 15000;

        /// <summary>
        /// Keyed by list id, a slash and the status name, e.g. "abc/cleaned".
        /// </summary>
        private static readonly Dictionary<string, List<ListMember>> CachedMembers = new Dictionary<string, List<ListMember>>();

        /// <summary>
        /// Every member of every list, whatever its status, keyed by list id.
        /// </summary>
        public static Dictionary<string, List<ListMember>> GetAllMembers()
        {
            // Each list needs up to three fetches the first time; later calls are answered from
            // the cache.
            return ListController.Lists().ToDictionary(list => list.Id,
                list => MembersSubscribed(list.Id).Concat(MembersUnSubscribed(list.Id)).Concat(MembersHardBounce(list.Id)).ToList());
        }

        public static List<ListMember> MembersSubscribed(string listId)
        {
            return Members(listId, MCListMembers.Status.subscribed);
        }

        public static List<ListMember> MembersUnSubscribed(string listId)
        {
            return Members(listId, MCListMembers.Status.unsubscribed);
        }

        public static List<ListMember> MembersHardBounce(string listId)
        {
            return Members(listId, MCListMembers.Status.cleaned);
        }

        public static void MemberSubscibeAndUpdate(MemberSubscribeAndUpdate member)
        {
            var config = ConfigurationController.GetConfiguration();
            // The member's merge vars are converted by MailChimpMergeVarsController before the
            // call.
            config.Api.listSubscribe(config.ApiKey, member.ListId, member.Email, MailChimpMergeVarsController.FormatMemberMergeVars(member.MergeVars),
                                     member.EmailType, member.DoubleOptin, member.UpdateExisting, member.ReplaceInterests, member.SendWelcome);
        }

        public static void MemberUnsubscribe(string email, string listId)
        {
            var config = ConfigurationController.GetConfiguration();
            config.Api.listUnsubscribe(config.ApiKey, listId, email);
        }

        public static void RefreshCache()
        {
            // Drops every list and status at once; the next Members call for a key fetches it
            // again.
            CachedMembers.Clear();
        }

        /// <summary>
        /// Reads page after page until the list's total is reached.
        /// </summary>
        private static List<ListMember> Members(string listId, MCListMembers.Status status)
        {
            var key = listId + "/" + status;
            if (!CachedMembers.ContainsKey(key))
            {
                var config = ConfigurationController.GetConfiguration();
                var members = new List<ListMember>();
                MCListMembers page;
                var start = 0;
                do
                {
                    // start goes up by one per call (0, 1, 2...), so it counts pages of PageSize.
                    page = config.Api.listMembers(config.ApiKey, listId, status.ToString(), string.Empty, start++, PageSize);
                    members.AddRange(page.data.Select(m => new ListMember(m.email, m.reason, m.reason_text)));
                } while (page.data.Length > 0 && members.Count < page.total);
                CachedMembers.Add(key, members);
            }
            return CachedMembers[key];
        }
    }
}
