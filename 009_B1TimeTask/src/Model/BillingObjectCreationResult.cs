/*
 * Adds to a validation result the documents created during billing, stored as object-type and
 * entry pairs, plus error lines that are both recorded and written to the default log. Callers add
 * entries as documents are created, then ask for the lowest or highest entry of one object type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using B1TimeTask.LRF;
using SBO;
using SBO.Logging;

namespace B1TimeTask.Model
{
    public class BillingObjectCreationResult : ValidationResult
    {
        /// <summary>
        /// A list rather than a dictionary, so one object type can hold many entries, duplicates
        /// included.
        /// </summary>
        private readonly List<KeyValuePair<string, int>> _createdDocEntries;

        public BillingObjectCreationResult()
        {
            _createdDocEntries = new List<KeyValuePair<string, int>>();
        }

        public int? GetFirstDocEntry(string objectType)
        {
            var docEntries = _createdDocEntries.Where(x => x.Key == objectType).Select(x => x.Value);

            // Returns null when no document of that type was recorded; otherwise the smallest
            // entry, e.g. entries 17, 12, 20 give 12.
            if (docEntries.Count() > 0)
                return docEntries.OrderBy(x => x).First();

            return null;
        }

        public int? GetLastDocEntry(string objectType)
        {
            var docEntries = _createdDocEntries.Where(x => x.Key == objectType).Select(x => x.Value);

            if (docEntries.Count() > 0)
                return docEntries.OrderBy(x => x).Last();

            return null;
        }

        public void AddCreatedDocumentDocEntry(int docEntry, string objectType)
        {
            _createdDocEntries.Add(new KeyValuePair<string, int>(objectType, docEntry));
        }

        public void AddErrorMessageLine(BillingObject billingObject, string sapErrorMessage)
        {
            var message = string.Format("{0}:{1} - {2}. {3}: {4}",
                    Translation.ErrorWhileCreatingInvoiceForCustomer, billingObject.CardCode, billingObject.CardName, // customer number and name
                    Translation.ErrorMessage, sapErrorMessage); // error message

            AddErrorMessage(message);
            Log.WriteDefaultLogEntry(message, LogEntryType.Error);
        }
    }
}
