/*
 * Looks up MailChimp member details by email, either in one list or across every list from
 * ListController, and answers bounce and unsubscribe checks against member sets from
 * MemberController. Each detail lookup goes through GetMemberInfoFromEmailAndList. That method
 * sends a list id and an array of emails to the configured API's listMemberInfo call and passes
 * the raw reply to Transform. Transform builds one MemberInfo per returned item that has an email,
 * taking the first name and interest groupings from its merge fields. GetAllMembers queries every
 * list's members in batches of at most 49 emails.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

using B1MailChimp.Model;

namespace B1MailChimp.Control
{
    public static class MemberInfoController
    {
        /// <summary>
        /// Queries each list separately with a one-email array and keeps only results whose Email
        /// equals the input exactly (case-sensitive). The result has one entry per list holding the
        /// address, or none.
        /// </summary>
        public static List<MemberInfo> FindMemberByEmail(string email)
        {
            var listsAux = ListController.Lists();
            var emails = new[] { email };
            var obj = listsAux
                .SelectMany(list => GetMemberInfoFromEmailAndList(list.Id, emails), (list, memberInfo) => new { list, memberInfo })
                .Where(e => e.memberInfo.Email == email)
                .Select(e => e.memberInfo)
                .ToList();

            return obj;
        }

        public static List<string> FindListByEmail(string email)
        {
            var membersList = MemberController.GetAllMembers();
            var listNames = new List<string>();

            foreach (var list in membersList)
            {
                foreach (var member in list.Value)
                {
                    if (member.Email == email)
                    {
                        // Adds the key once per matching member, so a list holding the address
                        // twice is named twice.
                        listNames.Add(list.Key);
                    }
                }
            }

            return listNames;
        }

        /// <summary>
        /// Asks a single list and returns null when the reply yields no member with an email.
        /// </summary>
        public static MemberInfo FindMemberByEmail(string email, string list)
        {
            var emails = new[] {email};

            return GetMemberInfoFromEmailAndList(list, emails).FirstOrDefault();
        }

        /// <summary>
        /// Sends the whole array to every list and keeps whatever each reply yields, with no email
        /// filter, so an address can appear once per list.
        /// </summary>
        public static List<MemberInfo> FindMembersByEmail(string[] emails)
        {
            return ListController.Lists()
                .SelectMany(list => GetMemberInfoFromEmailAndList(list.Id, emails))
                .ToList();
        }

        public static bool IsBounce(string list, string email)
        {
            // Loads the list's full hard-bounce set and scans it for an exact, case-sensitive
            // email match.
            return MemberController.MembersHardBounce(list).Any(listMember => listMember.Email == email);
        }

        public static bool IsUnsubscribed(string list, string email)
        {
            // Same scan over the list's unsubscribed members.
            return MemberController.MembersUnSubscribed(list).Any(listMember => listMember.Email == email);
        }

        public static IEnumerable<MemberInfo> GetAllMembers()
        {
            var membersList = MemberController.GetAllMembers();
            const int batchSize = 49;
            var counter = 0;
            var emails = new List<string>();
            var memberInfoList = new List<MemberInfo>();

            foreach (var list in membersList)
            {
                foreach (var member in list.Value)
                {
                    emails.Add(member.Email);
                    counter++;

                    // Keep the max limit of MailChimp
                    if (counter == batchSize)
                    {
                        memberInfoList.AddRange(GetMemberInfoFromEmailAndList(list.Key, emails.ToArray()));
                        counter = 0;
                        emails.Clear();
                    }
                }

                // Flushes the rest before the next list starts, because each batch is sent with
                // this list's id; resetting counter and buffer keeps batches from mixing lists.
                memberInfoList.AddRange(GetMemberInfoFromEmailAndList(list.Key, emails.ToArray()));
                counter = 0;
                emails.Clear();
            }

            return memberInfoList;
        }


        #region Very useful methods

        /// <summary>
        /// This method will get the memberInfo for a bunch of emails
        /// </summary>
        /// <param name="listId">ListId</param>
        /// <param name="email">Email list</param>
        /// <returns>MemberInfo list</returns>
        private static IEnumerable<MemberInfo> GetMemberInfoFromEmailAndList(string listId, string[] email)
        {
            // The list id is passed on so Transform can stamp it on every member.
            var mailChimpResponse = ConfigurationController.GetConfiguration().Api.listMemberInfo(ConfigurationController.GetConfiguration().ApiKey, listId, email);
            return Transform(mailChimpResponse, listId);
        }

        /// <summary>
        /// Used internal to transform the response from listMemberInfo API
        /// </summary>
        /// <param name="listMemberInfo">Response from the API</param>
        /// <param name="listId">The list id</param>
        private static IEnumerable<MemberInfo> Transform(Model.Raw.MCListMemberInfo listMemberInfo, string listId)
        {
            List<MemberInfo> tempMembers = new List<MemberInfo>();

            Model.Raw.MCListMemberInfo.data_item[] dataInfo = listMemberInfo.data;

            // Items whose email is null are skipped; an empty reply yields no members.
            if (dataInfo.Count() != 0)
            {
                for (int index = 0; index < dataInfo.Count(); index++)
                {
                    if (dataInfo[index].email == null)
                    {
                        continue;
                    }

                    #region Process Merge Tags

                    // Only the FNAME and GROUPINGS keys are used, so a member without FNAME gets
                    // an empty name and one without GROUPINGS an empty group list.
                    IDictionaryEnumerator enu = ((Hashtable) dataInfo[index].merges).GetEnumerator();
                    String fullName = String.Empty;
                    List<MemberGroup> memberGroups = new List<MemberGroup>();

                    while (enu.MoveNext())
                    {
                        switch (enu.Key.ToString())
                        {
                            case "FNAME":
                                fullName = enu.Value.ToString();
                                break;
                            case "GROUPINGS":
                                Array groupArray = (Array)enu.Value;
                                memberGroups = GetGroups(groupArray);
                                break;
                        }
                    }
                    tempMembers.Add(new MemberInfo(dataInfo[index].id, dataInfo[index].email, dataInfo[index].status, dataInfo[index].member_rating,
                                                    listId, fullName, memberGroups));

                    #endregion
                }
            }

            return tempMembers;
        }

        /// <summary>
        /// Use this method to get a member group from a IEnumerator object. Needed because for some reason
        /// there is no type for this type of member information on the Mailchimp API
        /// </summary>
        /// <param name="groupArray">The group as a hashtable array</param>
        /// <returns>The list of member groups</returns>
        private static List<MemberGroup> GetGroups(IEnumerable groupArray)
        {
            List<MemberGroup> memberGroups = new List<MemberGroup>();
            IEnumerator enu = groupArray.GetEnumerator();

            while (enu.MoveNext())
            {
                // Each non-null element is a Hashtable for one grouping; null elements are
                // skipped.
                if (enu.Current != null)
                {
                    IDictionaryEnumerator enuInner = ((Hashtable) enu.Current).GetEnumerator();
                    // These defaults stay when a key is missing.
                    int id = 0;
                    string name = string.Empty;
                    string groups = string.Empty;
                    while (enuInner.MoveNext())
                    {
                        switch (enuInner.Key.ToString())
                        {
                            case "name":
                                name = enuInner.Value.ToString();
                                break;
                            case "id":
                                // Goes through the string form, so a value that is not an integer
                                // throws FormatException.
                                id = Convert.ToInt32(enuInner.Value.ToString());
                                break;
                            case "groups":
                                groups = enuInner.Value.ToString();
                                break;
                        }
                    }

                    // Splits on commas not preceded by a backslash, then restores escaped commas
                    // and trims: "Red, Blue\, Green" gives "Red" and "Blue, Green". An empty
                    // string yields one empty entry.
                    memberGroups.Add(new MemberGroup(id, name,
                                                     Regex.Split(groups, @"(?<=[^\\]),")
                                                          .Select(r => r.Replace("\\,", ",").Trim())
                                                          .ToList()));
                }
            }

            return memberGroups;
        }

        #endregion
    }
}
