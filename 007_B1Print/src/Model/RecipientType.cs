/*
 * Address field for a recipient: To, Cc or Bcc, numbered from 1.
 */
namespace B1Print.Model
{
    public enum RecipientType
    {
        To = 1,
        Cc = 2,
        Bcc = 3,
        Undefined = 4,
    }
}
