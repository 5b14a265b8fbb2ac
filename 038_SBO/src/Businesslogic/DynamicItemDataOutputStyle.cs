/*
 * Chooses whether dynamic item data is output in SQL style or raw style.
 */
namespace SBO.Businesslogic
{
    public enum DynamicItemDataOutputStyle
    {
        SqlStyle,
        RawStyle
    }
}
