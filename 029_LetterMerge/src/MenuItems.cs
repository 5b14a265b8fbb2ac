/*
 * Identifiers for the two letter merge menu entries, held as constants.
 */
namespace LetterMerge
{
    public struct MenuItems
    {
        public const string LetterMergeConfig = "BOY_20_01";
        public const string MassLetterMerge = "BOY_20_02";
    }
}
