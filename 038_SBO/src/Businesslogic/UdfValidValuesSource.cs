/*
 * Where a field's valid values come from. None is 3, not zero.
 */
namespace SBO.Businesslogic
{
    public enum UdfValidValuesSource
    {
        LinkedTable = 1,
        FixedValidValues = 2,
        None = 3
    }
}
