// Stands in for the Crystal Reports engine's list of the parameters a report asks for.
using System;
using System.Collections.Generic;

namespace CrystalDecisions.CrystalReports.Engine
{
    public class ParameterFieldDefinition
    {
        public ParameterFieldDefinition(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    public class ParameterFieldDefinitions : List<ParameterFieldDefinition>
    {
        public ParameterFieldDefinition this[string name]
        {
            get { return Find(field => string.Equals(field.Name, name, StringComparison.OrdinalIgnoreCase)); }
        }
    }
}
