/*
 * Contract for a reader that turns the configured bank file into BankLine objects.
 */
using System.Collections.Generic;
using BankIn.Model;

namespace BankIn.Control.Formats
{
    public interface IFormat
    {
        List<BankLine> ReadFile(Configuration configuration);
    }
}
