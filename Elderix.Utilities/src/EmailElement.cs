namespace Elderix.Utilities
{
    /// <summary>
    /// The header an address goes in. The values match the add-on's stored To/Cc/Bcc field.
    /// </summary>
    public enum EmailType
    {
        To = 1,
        Cc = 2,
        Bcc = 3
    }

    /// <summary>One recipient address of an e-mail and the header it goes in.</summary>
    public class EmailElement
    {
        public EmailElement(EmailType type, string address)
        {
            Type = type;
            Address = address;
        }

        public EmailType Type { get; private set; }
        public string Address { get; private set; }

        public override string ToString()
        {
            return Type + ": " + Address;
        }
    }
}
