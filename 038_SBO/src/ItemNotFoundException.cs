/*
 * Two exceptions for a form item that could not be found, one by UID and one by index. Both
 * messages name the form type and title.
 */
using System;

namespace SBO
{
    public class ItemNotFoundByUidException : Exception
    {
        public ItemNotFoundByUidException(string formType, string formTitle, string itemUid)
            : base(string.Format("Could not find Item with ItemUID: \"{0}\" on Form: {1} ({2})", itemUid, formType, formTitle))
        { }
    }

    public class ItemNotFoundByIndexException : Exception
    {
        public ItemNotFoundByIndexException(string formType, string formTitle, int index)
            : base(string.Concat("Could not find Item with Index: \"", index, "\" on Form: ", formType, " (", formTitle, ")"))
        { }
    }
}
