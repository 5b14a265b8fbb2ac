/*
 * A validation result exposes its entries as a list, and each entry carries one message.
 */
using System.Collections.Generic;

namespace SBO.Businesslogic
{
    public interface IValidationResult
    {
        List<IValidationResultEntry> GetResultEntries();
    }

    public interface IValidationResultEntry
    {
        string Message { get; }
    }
}
