/*
 * Immutable record of one metadata import outcome: the result, the item type, a description and an
 * error message, all fixed at construction and stored exactly as given.
 */
namespace MasterDataManager.Model
{
    public class MetadataImportResult
    {
        public ImportResult ImportResult { get; private set; }
        public string Type { get; private set; }
        public string Description { get; private set; }
        public string ErrorMessage { get; private set; }

        public MetadataImportResult(ImportResult importResult, string type, string description, string errorMessage)
        {
            ImportResult = importResult;
            Type = type;
            Description = description;
            ErrorMessage = errorMessage;
        }
    }
}
