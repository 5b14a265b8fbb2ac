/*
 * Holds one connected object's values as fixed data: the constructor sets the id, display value,
 * type, and the card code and name. The setters are private, so callers that use IConnectedObject
 * can read these values but not change them.
 */
namespace B1TimeTask.Model
{
    /// <summary>
    /// A connected object (business partner or sales order) read from the database.
    /// </summary>
    public class ConnectedObjectAdapter : IConnectedObject
    {
        public ConnectedObjectAdapter(string id, string displayValue, string connectedObjectType, string cardCode, string cardName)
        {
            Id = id;
            DisplayValue = displayValue;
            ConnectedObjectType = connectedObjectType;
            CardCode = cardCode;
            CardName = cardName;
        }

        public string Id { get; private set; }
        public string DisplayValue { get; private set; }
        public string ConnectedObjectType { get; private set; }
        public string CardCode { get; private set; }
        public string CardName { get; private set; }
    }
}
