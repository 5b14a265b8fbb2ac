using System;
using System.Collections.Generic;
using UniversalFunctions.Model;

namespace UniversalFunctions.Public.FileExporter
{
    /// <summary>
    /// Values filled by user code for a file export. Keys are stored upper case, as the templates
    /// look them up; a list of collections becomes a list the template can loop with foreach.
    /// </summary>
    public class SourceDataCollection
    {
        public Dictionary<string, object> Objects { get; private set; }

        public SourceDataCollection()
        {
            Objects = new Dictionary<string, object>();
        }

        public void Add(string key, string value)
        {
            Objects.Add(key.ToUpperInvariant(), new FileExporterValue(value));
        }

        public void Add(string key, int value)
        {
            Objects.Add(key.ToUpperInvariant(), new FileExporterValue(value));
        }

        public void Add(string key, double value)
        {
            Objects.Add(key.ToUpperInvariant(), new FileExporterValue(value));
        }

        public void Add(string key, DateTime value)
        {
            Objects.Add(key.ToUpperInvariant(), new FileExporterValue(value));
        }

        public void Add(string key, List<SourceDataCollection> lines)
        {
            Objects.Add(key.ToUpperInvariant(), lines);
        }
    }
}
