/*
 * Holds a macro text and a debug flag. CreateEmptyInstance returns an empty macro with debug off,
 * and Clone returns a new instance with the same two values.
 */
using System;


namespace UniversalFunctions.Model
{
    public class ConfigurationMacro
    {
        public ConfigurationMacro(string macro, bool debug)
        {
            Macro = macro;
            Debug = debug;
        }
        public String Macro { get; set; }
        public bool Debug { get; set; }

        public static ConfigurationMacro CreateEmptyInstance()
        {
            return new ConfigurationMacro(String.Empty, false);
        }

        public ConfigurationMacro Clone()
        {
            return new ConfigurationMacro(Macro, Debug);
        }
    }
}
