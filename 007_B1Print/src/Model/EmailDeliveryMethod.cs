namespace B1Print.Model
{
    /// <summary>
    /// Defines different email delivery methods available to send emails.
    /// </summary>
    public enum EmailDeliveryMethod
    {
        /// <summary>
        /// Exchange comes after Undefined, so values are not in order of kind.
        /// </summary>
        Outlook = 1,
        Smtp = 2,
        Undefined = 3,
        Exchange = 4,
    }
}
