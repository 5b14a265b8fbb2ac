/*
 * Model types for the merge settings: a template-file entry, a list of merge-table value pairs
 * with a duplicate check, and a collection of template entries that can only be added to and
 * enumerated.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace LetterMerge.Model
{
    public class ConfigurationFile
    {
        /// <summary>
        /// Code stays publicly settable, while Path, Description and Default can only be set here.
        /// </summary>
        public ConfigurationFile(string code, bool @default, string description, string path)
        {
            Code = code;
            Default = @default;
            Description = description;
            Path = path;
        }

        public string Code { get; set; }

        public string Path { get; private set; }

        public string Description { get; private set; }

        public bool Default { get; private set; }
    }

    public class MergeTableCollection : List<MergeTable>
    {
        /// <summary>
        /// Scans the list in order and compares both values case-insensitively through
        /// ToUpperInvariant, so "Name" and "NAME" count as equal. An empty collection returns
        /// false.
        /// </summary>
        public bool AllreadyExist(string bpValue, string docValue)
        {
            for (int i = 0; i < Count; i++)
            {
                if (this[i].BpVal.ToUpperInvariant() == bpValue.ToUpperInvariant() && this[i].DocVal.ToUpperInvariant() == docValue.ToUpperInvariant())
                    return true;
            }

            return false;
        }
    }

    /// <summary>
    /// Wraps a private list so callers can only add and enumerate entries. Duplicates are accepted.
    /// </summary>
    public class ConfigurationFileCollection : IEnumerable<ConfigurationFile>
    {
        private readonly List<ConfigurationFile> _innerList;

        public ConfigurationFileCollection()
        {
            _innerList = new List<ConfigurationFile>();
        }

        public void Add(ConfigurationFile item)
        {
            _innerList.Add(item);
        }

        public IEnumerator<ConfigurationFile> GetEnumerator()
        {            
            return _innerList.GetEnumerator();            
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _innerList.GetEnumerator();            
        }
    }
}
