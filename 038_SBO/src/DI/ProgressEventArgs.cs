using System;

namespace SBO.DI
{
    /// <summary>
    /// Carries how many of the objects of a batch run have been handled so far, out of how many.
    /// </summary>
    public class ProgressEventArgs : EventArgs
    {
        public int ProgressCurrentCount { get; private set; }

        public int ProgressTotalCount { get; private set; }

        public ProgressEventArgs(int progressCurrentCount, int progressTotalCount)
        {
            ProgressCurrentCount = progressCurrentCount;
            ProgressTotalCount = progressTotalCount;
        }
    }
}
