/*
 * Holds a row number together with a form data object key, both settable after construction.
 */
namespace Shared.Model
{
    public class DotNetEventObject
    {
        public DotNetEventObject(int row, string formDataObjectKey)
        {
            Row = row;
            FormDataObjectKey = formDataObjectKey;
        }

        public int Row { get; set; }

        public string FormDataObjectKey { get; set; }
    }
}
