/*
 * Groups the value kinds used to identify properties, classes and values. B1ValueType numbers are
 * explicit, and the nullable kinds follow the plain ones.
 */
namespace SBO
{
    public enum B1PropertyIdentifierType
    {
        Field,
        DataColumn,
        SubTable
    }

    public enum B1ClassIdentifierType
    {
        Table,
        Data,
        Udo
    }

    public enum B1ValueType
    {
        String = 0,
        Integer = 1,
        Double = 2,
        DateTime = 3,
        B1Time = 4,
        Boolean = 5,
        Object = 6,
        Enum = 7,
        NullableBoolean = 8,
        NullableInteger = 9,
        NullableDouble = 10,
        NullableDateTime = 11,
    }
}
