/*
 * Series choice for production documents, offering only primary or all series.
 */
namespace SBO.Businesslogic
{
    public enum DocumentSeriesProduktion
    {
        Primary,
        All
    }
}
