/*
 * Represents one search hit as read-only values set in the constructor: object type, id, details
 * text, date, file path and object key.
 */
using System;

namespace B1DocumentManager.Model
{
    public class SearchResult
    {
        public SearchResult(string objectType, string id, string details, DateTime date, string filePath, string objectKey)
        {
            this.ObjectType = objectType;
            this.Id = id;
            this.Details = details;
            this.Date = date;
            this.FilePath = filePath;
            this.ObjectKey = objectKey;
        }

        public string ObjectType { get; private set; }
        public string Id { get; private set; }
        public string Details { get; private set; }
        public DateTime Date { get; private set; }
        public string FilePath { get; private set; }
        public string ObjectKey { get; private set; }
    }
}
