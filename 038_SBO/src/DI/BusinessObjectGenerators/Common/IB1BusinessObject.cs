namespace SBO.DI.BusinessObjectGenerators.Common
{
    /// <summary>
    /// Marks a class whose properties carry the business object property attributes that the
    /// generators map onto a DI business object.
    /// </summary>
    public interface IB1BusinessObject
    {
    }
}
