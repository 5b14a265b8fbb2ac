/*
 * Holds one list member's id, email, status, rating, list id, name and groups. All of these are
 * set once by the constructor and are read-only from outside. Groups keeps the list reference it
 * was given, so later changes to that list are visible through it.
 */
using System.Collections.Generic;

namespace B1MailChimp.Model
{
    public class MemberInfo
    {
        public MemberInfo(string id, string email, string status, int memberRating, string listId, string name, List<MemberGroup> groups)
        {
            Id = id;
            Email = email;
            Status = status;
            MemberRating = memberRating;
            ListId = listId;
            Name = name;
            Groups = groups;
        }

        public string Id { get; private set; }
        public string Email { get; private set; }
        public string Status { get; private set; }
        public int MemberRating { get; private set; }
        public string ListId { get; private set; }
        public string Name { get; private set; }
        public List<MemberGroup> Groups { get; private set; }
    }
}
