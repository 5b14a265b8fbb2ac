/*
 * Parameter kinds for recordset commands. Their numbers match the first four B1ValueType members.
 */
namespace SBO.DI
{
    public enum B1RecordsetCommandParameterType
    {
        String = 0,
        Integer = 1,
        Double = 2,
        DateTime = 3,
    }
}
