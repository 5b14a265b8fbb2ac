/*
 * An immutable pair of a property number and its name.
 */
namespace MasterDataManager.Model
{
    public class Property
    {
        public Property(int number, string name)
        {
            Number = number;
            Name = name;
        }
        public int Number { get; private set; }
        public string Name { get; private set; }
    }
}
