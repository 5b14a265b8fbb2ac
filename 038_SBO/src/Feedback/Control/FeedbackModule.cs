/*
 * Groups feedback entries under one module identifier and name, keeping them in a dictionary keyed
 * by each entry's Key so a key is stored at most once.
 */
using System.Collections.Generic;
using SBO.Feedback.Model;

namespace SBO.Feedback.Control
{
    public class FeedbackModule
    {
        internal string ModuleIdentifier { get; private set; }
        internal string ModuleName { get; private set; }
        internal Dictionary<string, ModuleEntry> EntryCollection { get; private set; }

        public FeedbackModule(string identifier, string moduleName)
        {
            ModuleIdentifier = identifier;
            ModuleName = moduleName;
            EntryCollection = new Dictionary<string, ModuleEntry>();
        }

        public void AddEntry(ModuleEntry entry)
        {
            // An entry whose key is already present is silently dropped, and the first entry added
            // under that key stays.
            if(!EntryCollection.ContainsKey(entry.Key))
            {
                EntryCollection.Add(entry.Key, entry);
            }
        }
    }
}
