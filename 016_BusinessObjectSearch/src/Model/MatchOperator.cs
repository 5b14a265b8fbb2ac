/*
 * Two-member enum choosing whether matches combine with And or Or.
 */
namespace BusinessObjectSearch.Model
{
    public enum MatchOperator
    {
        /// <summary>
        /// Numbering starts at 1, so a default zero names neither.
        /// </summary>
        And = 1,
        Or = 2
    }
}
