/*
 * Which database a report reads from, numbered from 1.
 */
namespace B1Print.Model
{
    public enum ReportDatasource
    {
        AsInReport = 1,
        ThisDatabase = 2,
        ThisDatabaseCompatibleConnection = 3
    }
}
