/*
 * Collects keyword validation messages through its base class and keeps the configurations that
 * passed in Keywords. A new result starts successful with an empty message builder and list.
 */
using System.Collections.Generic;

namespace B1DocumentManager.Model
{
    public class KeywordValidationResult : ValidationResultBase
    {
        private readonly List<KeywordConfiguration> _keywords;

        public KeywordValidationResult()
        {
            ErrorBuilder = new System.Text.StringBuilder();
            Success = true;
            _keywords = new List<KeywordConfiguration>();
        }

        public List<KeywordConfiguration> Keywords
        {
            get { return _keywords; }
        }
    }
}
