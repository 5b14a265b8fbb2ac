namespace UniversalFunctions.Model
{
    /// <summary>Simple class to enhance/add functionality to get possibility to execute another universal</summary>
    public class ConfigurationLineLoopActionUniversalFunction
    {
        /// <summary>Initializes a new instance of the ConfigurationLineLoopActionUniversalFunction class.</summary>
        /// <param name="firstPassUniversalFunction">The first pass universal function.</param>
        /// <param name="linePassUniversalFunction">The line pass universal function.</param>
        public ConfigurationLineLoopActionUniversalFunction(string firstPassUniversalFunction, string linePassUniversalFunction)
        {
            // A new instance always begins before the first pass, so the first call to
            // GetNextUniversalFunctionToExecute returns FirstPassUniversalFunction.
            FirstPassMade = false;
            FirstPassUniversalFunction = firstPassUniversalFunction;
            LinePassUniversalFunction = linePassUniversalFunction;
        }

        /// <summary>Gets or sets the line pass universal function.</summary>
        public string LinePassUniversalFunction { get; set; }

        /// <summary>Gets or sets the first pass universal function.</summary>
        public string FirstPassUniversalFunction { get; set; }

        /// <summary>Gets or sets a value indicating whether a first pass is made.</summary>
        public bool FirstPassMade { get; set; }

        /// <summary>Gets the next universal action to execute</summary>
        /// <returns>The name of the universal function as string</returns>
        public string GetNextUniversalFunctionToExecute()
        {
            // Nothing in this method sets FirstPassMade, so the caller has to set it after the
            // first pass or the first-pass function keeps being returned.
            if (!FirstPassMade)
            {
                return FirstPassUniversalFunction;
            }

            return LinePassUniversalFunction;
        }

        /// <summary>Create an object with empty data</summary>
        /// <returns> An instance of the object </returns>
        public static ConfigurationLineLoopActionUniversalFunction CreateEmptyInstance()
        {
            string firstPassUniversalFunction = string.Empty;
            string linePassUniversalFunction = string.Empty;
            return new ConfigurationLineLoopActionUniversalFunction(firstPassUniversalFunction, linePassUniversalFunction);
        }

        /// <summary>Gets a copy of the object</summary>
        /// <returns> The copy of type ConfigurationLineLoopActionUniversalFunction </returns>
        public ConfigurationLineLoopActionUniversalFunction Clone()
        {
            // FirstPassMade is not passed on: the clone goes back to false whatever the state of
            // the source object.
            return new ConfigurationLineLoopActionUniversalFunction(FirstPassUniversalFunction, LinePassUniversalFunction);
        }
    }
}
