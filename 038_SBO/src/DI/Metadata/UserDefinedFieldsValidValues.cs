/*
 * A string-to-string dictionary of value and description pairs; its indexer, Add and Remove hide
 * the base members but only forward to them.
 */
using System.Collections.Generic;
using SBO.Businesslogic;

namespace SBO.DI.Metadata
{
    /// <summary>
    /// Class is used to add valid values to a list of valid values in User Defined Field metadata. 
    /// </summary>
    public class UserDefinedFieldsValidValues : Dictionary<string, string>
    {
        /// <summary>
        /// Get throws KeyNotFoundException for an absent value; set adds a new pair or overwrites
        /// an existing description.
        /// </summary>
        public new string this[string val]
        {
            get
            {
               return base[val];
            }
            set
            {
                base[val] = value;
            }
        }

        /// <summary>
        /// Throws ArgumentException when the value is already present, as Dictionary.Add does.
        /// </summary>
        public new void Add(string value, string description)
        {
            base.Add(value,description);
        }

        public new void Remove(string value)
        {
            base.Remove(value);
        }

        /// <summary>
        /// Copies each pair into a new collection; the source dictionary is not kept.
        /// </summary>
        public static UserDefinedFieldsValidValues CreateValidValuesCollection(Dictionary<string,string> validValues)
        {
            var newCollection = new UserDefinedFieldsValidValues();

            foreach (KeyValuePair<string, string> pair in validValues)
            {
                newCollection.Add(pair.Key,pair.Value);
            }

            return newCollection;
        }

        public struct Common
        {
            /// <summary>
            /// Builds a new collection on every read, so changes to one result never reach another.
            /// </summary>
            public static UserDefinedFieldsValidValues YesNo
            {
                get
                {
                    var validValues = ValidValuesHelper.Common.YesNo;

                    var result = new UserDefinedFieldsValidValues();

                    foreach (KeyValuePair<string, string> pair in validValues)
                    {
                        result.Add(pair.Key, pair.Value);
                    }

                    return result;
                }
            }
        }
    }
}
