/*
 * Selects which document numbering series to use: primary, manual, or all.
 */
namespace SBO.Businesslogic
{
    public enum DocumentSeries
    {
        Primary,
        Manual,
        All
    }
}
