/*
 * Outcome of a database operation, including a success that was then rolled back.
 */
namespace SBO.DI
{
    public enum DatabaseOperationResultType
    {
        Success = 0,
        Failure = 1,
        SuccessButRollback = 2,
    }
}
