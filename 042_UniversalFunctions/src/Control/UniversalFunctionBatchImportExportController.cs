namespace UniversalFunctions.Control
{
    /// <summary>
    /// Holds no members; the batch work for this window goes through ImportExportController.
    /// </summary>
    internal class UniversalFunctionBatchImportExportController
    {
    }
}
