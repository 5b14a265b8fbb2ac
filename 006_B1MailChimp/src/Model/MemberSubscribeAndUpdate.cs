using System.Collections.Generic;

namespace B1MailChimp.Model
{
    /// <summary>
    /// The arguments of one subscribe call: list, address, merge vars and the call's options in
    /// the order the API takes them.
    /// </summary>
    public class MemberSubscribeAndUpdate
    {
        public string ListId { get; private set; }
        public string Email { get; private set; }
        public Dictionary<string, object> MergeVars { get; private set; }
        public string EmailType { get; private set; }
        public bool DoubleOptin { get; private set; }
        public bool UpdateExisting { get; private set; }
        public bool ReplaceInterests { get; private set; }
        public bool SendWelcome { get; private set; }

        public MemberSubscribeAndUpdate(string listId, string email, Dictionary<string, object> mergeVars, string emailType, bool doubleOptin, bool updateExisting, bool replaceInterests, bool sendWelcome)
        {
            ListId = listId;
            Email = email;
            MergeVars = mergeVars;
            EmailType = emailType;
            DoubleOptin = doubleOptin;
            UpdateExisting = updateExisting;
            ReplaceInterests = replaceInterests;
            SendWelcome = sendWelcome;
        }
    }
}
