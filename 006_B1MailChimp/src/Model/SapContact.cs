/*
 * Holds one contact row as fixed values: the constructor sets every property, and the setters are
 * private with no other members, so nothing outside the class can change them. The flags Bounce
 * and Unsubscribed are already booleans here.
 */
namespace B1MailChimp.Model
{
    /// <summary>
    /// A contact person (OCPR) with its business partner, as read by ContactsController.
    /// </summary>
    public class SapContact
    {
        public int CntctCode { get; private set; }
        public string Name { get; private set; }
        public string Email { get; private set; }
        public bool Bounce { get; private set; }
        public string CardName { get; private set; }
        public string CardCode { get; private set; }
        public bool Unsubscribed { get; private set; }
        public string CardType { get; private set; }
        public string GroupCode { get; private set; }

        /// <summary>
        /// Arguments are stored exactly as given, with no checks, so null or empty strings stay as
        /// they are.
        /// </summary>
        public SapContact(int cntctCode, string name, string email, bool bounce, string cardName, string cardCode, bool unsubscribed, string cardType, string groupCode)
        {
            CntctCode = cntctCode;
            Name = name;
            Email = email;
            Bounce = bounce;
            CardName = cardName;
            CardCode = cardCode;
            Unsubscribed = unsubscribed;
            CardType = cardType;
            GroupCode = groupCode;
        }
    }
}
