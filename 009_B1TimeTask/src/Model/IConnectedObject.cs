/*
 * Read-only contract for an id, display text, object type, and business partner code and name.
 */
namespace B1TimeTask.Model
{
    public interface IConnectedObject
    {
        string Id { get; }
        string DisplayValue { get; }
        string ConnectedObjectType { get; }
        string CardCode { get; }
        string CardName { get; }
    }
}
