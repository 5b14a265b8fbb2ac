namespace B1MailChimp.Model
{
    /// <summary>
    /// One member of a list as the list-members call returns it; Reason and ReasonText are only
    /// given for unsubscribed members.
    /// </summary>
    public class ListMember
    {
        public string Email { get; private set; }
        public string Reason { get; private set; }
        public string ReasonText { get; private set; }

        public ListMember(string email, string reason, string reasonText)
        {
            Email = email;
            Reason = reason;
            ReasonText = reasonText;
        }
    }
}
