/*
 * Replacement output style, either raw text or SQL-formatted.
 */
namespace SBO.Businesslogic
{
    public enum ReplaceStyle
    {
        Raw,
        Sql
    }
}
