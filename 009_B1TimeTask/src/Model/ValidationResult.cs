using System.Text;

namespace B1TimeTask.Model
{
    /// <summary>
    /// Validation result
    /// </summary>
    public class ValidationResult
    {
        #region Instance fields

        /// <summary>
        /// Holds a StringBuilder for holding error strings
        /// </summary>
        private readonly StringBuilder _errorStringBuilder;

        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public ValidationResult()
        {
            // A new result counts as successful until an error is added.
            Success = true;
            _errorStringBuilder = new StringBuilder();
        }

        #endregion

        #region Instance properties

        /// <summary>
        /// Indicates whether the validation was successsful. A successful validation returns true, an unsuccessful validation returns false. <seealso cref="ErrorString"/>
        /// </summary>
        /// <value>True/false.</value>
        public bool Success { get; private set; }
        
        /// <summary>
        /// Returns an errorstring describing that validation failed (if validation succeeded this string is empty)
        /// </summary>
        /// <value>Empty if Success is true</value>
        public string ErrorString
        {
            get
            {
                return _errorStringBuilder.ToString();
            }
        }

        #endregion

        #region Instance methods

        #region AddErrorMessage

        /// <summary>
        /// Adds an error message to the classes errorStringBuilder. This sets Success to false.
        /// </summary>
        /// <param name="message">Message to add without a new line</param>
        public void AddErrorMessage(string message)
        {
            //This method can only make Success false - not true
            Success = false;

            // No separator is added, so consecutive messages run together unless the caller adds
            // spacing.
            _errorStringBuilder.Append(message);
        }
        
        #endregion

        #region AddErrorMessageLine

        /// <summary>
        /// Adds an error message (with a line ending) to the classes errorStringBuilder. This sets Success to false.
        /// </summary>
        /// <param name="message">Message to add with a new line</param>
        public void AddErrorMessageLine(string message)
        {
            //This method can only make Success false - not true
            Success = false;

            _errorStringBuilder.AppendLine(message);
        }

        #endregion

        #region AddErrorMessageFormat

        /// <summary>
        /// Adds an error message with string.format behavior
        /// </summary>
        /// <param name="format">The message</param>
        /// <param name="args">Format arguments</param>
        public void AddErrorMessageFormat(string format, params object[] args)
        {
            //This method can only make Success false - not true
            Success = false;

            // Throws FormatException when the placeholders in format do not match args; Success is
            // already false by that point.
            _errorStringBuilder.AppendFormat(format, args);
        }
        
        #endregion

        #endregion
    }
}
