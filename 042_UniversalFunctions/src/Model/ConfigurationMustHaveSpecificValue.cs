/*
 * Holds the list of lines for a must-have check. CreateEmptyInstance starts with an empty list.
 * Clone returns a new instance whose list is built from each line's own Clone, in the same order.
 */
using System.Collections.Generic;
using System.Linq;
using SAPbobsCOM;

namespace UniversalFunctions.Model
{
    public class ConfigurationMustHaveSpecificValue
    {
        public ConfigurationMustHaveSpecificValue(List<ConfigurationMustHaveSpecificValueLine> lines)
        {
            Lines = lines;
        }
        public List<ConfigurationMustHaveSpecificValueLine> Lines { get; private set; }
        public static ConfigurationMustHaveSpecificValue CreateEmptyInstance()
        {
            return new ConfigurationMustHaveSpecificValue(new List<ConfigurationMustHaveSpecificValueLine>());
        }

        public ConfigurationMustHaveSpecificValue Clone()
        {
            return new ConfigurationMustHaveSpecificValue(Lines.Select(line => line.Clone()).ToList());
        }
    }
}
