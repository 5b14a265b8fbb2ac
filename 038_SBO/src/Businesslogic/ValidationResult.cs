/*
 * Collects validation entries in a list in the order they are added. HasEntries becomes true once
 * any entry is present, and AddRange appends every entry of another result.
 */
using System.Collections.Generic;

namespace SBO.Businesslogic {
    public class ValidationResult : IValidationResult {
        private readonly List<IValidationResultEntry> _resultEntries;

        public bool HasEntries {
            get { return _resultEntries.Count != 0; }
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public ValidationResult() {
            _resultEntries = new List<IValidationResultEntry>();
        }

        /// <summary>
        /// Return Collection of Results
        /// </summary>
        /// <returns></returns>
        public List<IValidationResultEntry> GetResultEntries() {
            // Returns the internal list itself, so entries a caller adds or removes change this
            // result and HasEntries.
            return _resultEntries;
        }

        /// <summary>
        /// Add Item to Collection
        /// </summary>
        /// <param name="item"></param>
        public void Add(IValidationResultEntry item) {
            _resultEntries.Add(item);
        }

        public void AddRange(ValidationResult validationResult) {
            // A null argument throws NullReferenceException.
            _resultEntries.AddRange(validationResult.GetResultEntries());
        }
    }
}
