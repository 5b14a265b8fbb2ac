/*
 * Holds the replacement pairs for one business partner; the list passed in is kept as the same
 * reference.
 */
using SBO.DataAccess;
using SBO.DI;
using System.Collections.Generic;

namespace LetterMerge.Model
{
    public class BusinessPartnerRecipient
    {
        public BusinessPartnerRecipient(List<WordToReplace> wordsToReplace)
        {          
            this.WordsToReplace = wordsToReplace;
        }
        public List<WordToReplace> WordsToReplace { get; private set; }
    }
}
