namespace B1DocumentManager.Model
{
    /// <summary>
    /// What a keyword's value refers to. The number is stored in U_BOY_KEYTYPE; 0 stands for no
    /// type.
    /// </summary>
    public enum KeywordType
    {
        ProfitCenter = 1,
        Project = 2,
        Custom = 3,
        Document = 4,
        SalesOpportunity = 5,
        JournalEntry = 6,
        ProductionOrder = 7,
        ServiceCall = 8,
        PaymentIn = 9,
        PaymentOut = 10
    }
}
