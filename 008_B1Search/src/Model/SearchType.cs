/*
 * Search kinds stored as integers; Normal is 0, the default, and Custom is 999, which import and
 * export always write.
 */
namespace B1Search.Model
{
    public enum SearchType
    {
        Normal = 0,
        Activities = 1,
        ApDocuments = 2,
        ApDocumentsAndLines = 3,
        ArDocuments = 4,
        ArDocumentsAndLines = 5,
        BusinessPartners = 6,
        Employees = 7,
        IncomingPayments = 8,
        Items = 9,
        OutgoingPayments = 10,
        Production = 11,
        SalesOpportunities = 12,
        ServiceCalls = 13,
        ServiceContract = 14,
        CustomerEquipmentCard = 15,
        Google = 16,
        Bing = 17,
        Wikipedia = 18,
        Twitter = 19,
        Custom = 999
    }
}
