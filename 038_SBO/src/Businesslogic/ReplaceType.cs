/*
 * Kinds of replaced value. Unknown is declared first, so it is the zero default.
 */
namespace SBO.Businesslogic
{
    public enum ReplaceType
    {
        Unknown,
        String,
        Date,
        Number,
        Currency
    }
}
