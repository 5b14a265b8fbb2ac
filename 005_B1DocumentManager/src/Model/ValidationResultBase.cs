using System.Text;
using LRFTranslation = B1DocumentManager.LRF.Translation;

namespace B1DocumentManager.Model
{
    /// <summary>
    /// Collects validation errors. It starts as successful and becomes a failure from the first
    /// added error onward.
    /// </summary>
    public class ValidationResultBase
    {
        protected StringBuilder ErrorBuilder;

        protected ValidationResultBase()
        {
            Success = true;
            ErrorBuilder = new StringBuilder();
        }
        /// <summary>
        /// Gets a value indicating whether this validation result is a success.
        /// </summary>
        public bool Success { get; protected set; }

        /// <summary>
        /// Gets the error message.
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                // The prefix is always added, even when no errors were recorded. Each error ends
                // with a line break, so one error per line follows the prefix.
                return LRFTranslation.Error + ": " + ErrorBuilder.ToString();
            }
        }

        /// <summary>
        /// Adds the error message.
        /// </summary>
        /// <param name="message">The message.</param>
        public void AddErrorMessage(string message)
        {
            // Success can never return to true once any message has been added.
            Success = false;
            ErrorBuilder.AppendLine(message);
        }
    }
}
