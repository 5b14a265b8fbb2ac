/*
 * Wraps one validation message, which only the constructor sets.
 */
namespace SBO.Businesslogic {
    public class ValidationResultEntry : IValidationResultEntry {
        public string Message { get; private set; }

        public ValidationResultEntry(string message) {
            Message = message;
        }
    }
}
