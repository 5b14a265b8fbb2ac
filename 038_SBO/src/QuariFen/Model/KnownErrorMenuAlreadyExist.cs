using System.Collections.Generic;

namespace SBO.QuariFen.Model
{
    /// <summary>
    /// A menu that is added again while it still exists (e.g. after a restart of the add-on) is
    /// harmless, so the error form is not shown.
    /// </summary>
    internal class KnownErrorMenuAlreadyExist : KnownError
    {
        public KnownErrorMenuAlreadyExist()
        {
            ErrorToLookFor = new List<string> { "Menu - Already exists" };
            TextToDisplay = string.Format("Menu already exists: {0}", ExceptionMessageKeyword);
            ErrorSourcesToReactTo = new List<ErrorSource> { ErrorSource.All };
            Type = KnownErrorType.Ignore;
        }
    }
}
