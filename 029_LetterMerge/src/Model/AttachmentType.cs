/*
 * ActivityDefaultController stores this as its integer, 1 or 2, in a table column.
 */
namespace LetterMerge.Model
{
    public enum AttachmentType
    {
        Template = 1,
        MergedDocument = 2
    }
}
