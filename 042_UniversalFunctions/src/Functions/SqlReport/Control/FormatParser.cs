/*
 * Parses a column format string into one FormatEntry per ';'-separated item. Each item is an index
 * followed by bracketed options separated by '|'. Example: "0[SUM|RIGHT];2[CAP:Total]" gives entry
 * 0 with sum and right justification, and entry 2 captioned "Total".
 */
using System.Collections.Generic;
using UniversalFunctions.Functions.SqlReport.Model;

namespace UniversalFunctions.Functions.SqlReport.Control
{
    public static class FormatParser
    {
        public static List<FormatEntry> GetEntriesFromFormat(string rawFormat)
        {
            var ret = new List<FormatEntry>();
            var split = rawFormat.Split(new[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries);
            foreach (var item in split)
            {
                var indexNumberString = item.Substring(0, item.IndexOf("["));
                // The value length drops the index, the '[' and one final character, which the
                // format expects to be ']'. Example: "3[SUM|RIGHT]" is 12 characters with index
                // "3", so Substring(2, 9) yields "SUM|RIGHT". An item without '[' throws on the
                // first Substring, and a non-numeric index throws in Convert.ToInt32.
                var justValues = item.Substring(item.IndexOf("[") + 1, item.Length - indexNumberString.Length - 2);
                var indexNumber = System.Convert.ToInt32(indexNumberString);

                FormatEntry toAdd = new FormatEntry(indexNumber, string.Empty, string.Empty, false, false, false, string.Empty);

                var splitFormatIndex = justValues.Split('|');
                foreach (var formatOption in splitFormatIndex)
                {
                    // Option names are matched without regard to case. An LB: target is stored
                    // upper-cased, while a CAP: caption keeps the case written in the format.
                    var formatOptionUpper = formatOption.ToUpperInvariant();
                    switch(formatOptionUpper)
                    {
                        case "SUM":
                            toAdd.Sum = true;
                            break;
                        case "RIGHT":
                            toAdd.RightJustified = true;
                            break;
                        case "EDIT":
                            toAdd.Editable = true;
                            break;
                        default:
                            if (formatOptionUpper.StartsWith("LB:"))
                            {
                                toAdd.GoldenArrowType = "LB:";
                                toAdd.GoldenArrowUniversalFunction = formatOptionUpper.Substring("LB:".Length);
                            }
                            else if (formatOptionUpper.StartsWith("CAP:"))
                            {
                                toAdd.Caption = formatOption.Substring("CAP:".Length);
                            }
                            else
                            {
                                // Any other option becomes the golden arrow type, replacing any
                                // earlier type in the same item. This includes an empty option
                                // from "3[]" or a trailing '|'.
                                toAdd.GoldenArrowType = formatOptionUpper;
                            }
                            break;
                    }
                }

                ret.Add(toAdd);
            }

            return ret;
        }
    }
}
