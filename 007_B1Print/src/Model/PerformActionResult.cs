/*
 * Holds a notes text that is set once at construction and read-only afterwards.
 */
using Elderix.Utilities;

namespace B1Print.Model
{
    internal class PerformActionResult
    {
        public string Notes { get; private set; }

        public PerformActionResult(string notes)
        {
            Notes = notes;
        }
    }
}
