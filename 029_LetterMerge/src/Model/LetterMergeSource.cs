/*
 * Two-valued enum numbered from 1, so zero is not a named member.
 */
namespace LetterMerge.Model
{
    public enum LetterMergeSource
    {
        Template = 1,
        File = 2
    }
}
