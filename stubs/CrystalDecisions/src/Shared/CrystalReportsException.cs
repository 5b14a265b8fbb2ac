// Stands in for the Crystal Reports runtime's error: a report that cannot be loaded, or that lacks parameter values.
using System;

namespace CrystalDecisions.Shared
{
    public class CrystalReportsException : Exception
    {
        public CrystalReportsException(string message)
            : base(message)
        {
        }
    }
}
