/*
 * Carries three values set once by the constructor; the protected internal setters let only this
 * assembly or derived classes change them afterwards.
 */
namespace SBO.QuariFen.Model
{
    internal class KnownErrorResult
    {
        public bool WasKnownError { get; protected internal set; }
        public bool ShouldDisplayErrorForm { get; protected internal set; }
        public string SolutionUrl { get; protected internal set; }

        public KnownErrorResult(bool wasKnownError, bool shouldDisplayErrorForm, string solutionUrl)
        {
            WasKnownError = wasKnownError;
            ShouldDisplayErrorForm = shouldDisplayErrorForm;
            SolutionUrl = solutionUrl;
        }
    }
}
