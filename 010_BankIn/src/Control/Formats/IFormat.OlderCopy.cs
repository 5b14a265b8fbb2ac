/*
 * Contract for reading a configured bank file into bank lines.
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
