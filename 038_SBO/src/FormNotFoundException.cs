/*
 * Exception for a form lookup failure; the cause's message is copied into the text and not kept as
 * the inner exception.
 */
using System;

namespace SBO
{
    public class FormNotFoundException : Exception
    {
        public FormNotFoundException(string formUid, Exception ex)
            : base(string.Format("The wanted form with UID: \"{0}\" was not found [{1}]", formUid, ex.Message))
        { }
    }
}
