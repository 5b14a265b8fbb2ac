namespace B1MailChimp
{
    /// <summary>
    /// Values the client stores: Y/N flags and the business partner types (OCRD.CardType).
    /// </summary>
    public static class B1Con
    {
        public const string Yes = "Y";
        public const string No = "N";
        public const string Lead = "L";
        public const string Customer = "C";
        public const string Supplier = "S";
    }
}
