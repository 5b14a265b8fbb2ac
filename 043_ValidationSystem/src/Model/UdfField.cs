/*
 * Immutable snapshot of one grid row in the add-tab form, used to swap rows when fields are
 * reordered.
 */
namespace ValidationSystem.Model
{
    public class UdfField
    {
        public bool Include { get; private set; }
        public string Alias { get; private set; }
        public string Description { get; private set; }

        public UdfField(bool include, string alias, string description)
        {
            Include = include;
            Alias = alias;
            Description = description;
        }
    }
}
