namespace SBO
{
    /// <summary>
    /// Marks a class that is mapped to the company database through its B1Table, B1Field and
    /// B1SubTable attributes.
    /// </summary>
    public interface IB1Object
    {
    }
}
