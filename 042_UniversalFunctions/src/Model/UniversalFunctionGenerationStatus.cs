using System;

namespace UniversalFunctions.Model
{
    /// <summary>Class containing the status of the generation of the UniversalFunction</summary>
    public class UniversalFunctionGenerationStatus
    {
        /// <summary>The Key</summary>
        public string DocKey;

        /// <summary>Check to indentify if the process succeeded or not</summary>
        public bool Success;

        /// <summary>The message to express if there where any errors</summary>
        public string Message;

        /// <summary>Initializes a new instance of the <see cref="UniversalFunctionGenerationStatus" /> class.</summary>
        /// <param name="docKey">The doc key</param>
        /// <param name="success">if set to <c>true</c> [success] .</param>
        /// <param name="message">The message.</param>
        public UniversalFunctionGenerationStatus(string docKey, bool success, string message)
        {
            DocKey = docKey;
            Success = success;
            Message = message;
            // Both null and empty messages are stored as "None", so Message is never null or empty
            // after construction.
            if (String.IsNullOrEmpty(message))
            {
                Message = "None";
            }
        }

        /// <summary>Returns a <see cref="System.String" /> that represents this instance.</summary>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
        public override string ToString()
        {
            return String.Format("Key: {0} : Message: {1}", DocKey, Message);
        }
    }
}
