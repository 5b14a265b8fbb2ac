using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;
using SBO.Feedback.Model;
using ValueType = SBO.Feedback.Model.ValueType;

namespace SBO.Feedback.Control
{
    /// <summary>
    /// This class is used to encapsulate all module information used by the Entry Point
    /// </summary>
    public class ModuleController
    {
        /// <summary>
        /// Element and attribute names of the feedback XML. Changing any of them changes the format
        /// the receiving side has to read.
        /// </summary>
        private const string ModulesRoot = "modules";
        private const string EntriesRoot = "entries";
        private const string SingleEntry = "entry";
        private const string SingleModule = "module";
        private const string ModuleIdentifier = "moduleIdentifier";
        private const string ModuleName = "moduleName";
        private const string EntryKey = "key";
        private const string Operation = "operation";
        private const string EntryValueType = "valueType";

        /// <summary>
        /// Holds the collected data of all registered modules
        /// </summary>
        private readonly List<FeedbackModule> _moduleData;

        /// <summary>
        /// Default constructor
        /// </summary>
        public ModuleController() {
            // Modules are kept in the order they were added, and GetAsXElement writes them in that
            // order.
            _moduleData = new List<FeedbackModule>();
        }

        /// <summary>
        /// Add module data to the controller
        /// </summary>
        public void AddModule(FeedbackModule moduleData) {
            // Null is accepted here. GetAsXElement skips null entries instead of failing.
            _moduleData.Add(moduleData);
        }

        /// <summary>
        /// Gets the collected data as XML
        /// </summary>
        internal XElement GetAsXElement() {
            // The result looks like modules/module(moduleIdentifier, moduleName, entries/entry*).
            // A controller with no modules returns an empty modules element.
            var allModulesElement = new XElement(ModulesRoot);
            foreach (var singleModule in _moduleData) {
                if (singleModule != null) {
                    var allEntriesElement = new XElement(EntriesRoot);

                    // Each entry's text is its formatted value. The key goes in an attribute, and
                    // the operation and value type go in as their integer enum values, so
                    // renumbering either enum changes the XML.
                    foreach (var singleEntry in singleModule.EntryCollection) {
                        allEntriesElement.Add(new XElement(SingleEntry,
                                                           TransformValue(
                                                               singleEntry.Value.Value,
                                                               singleEntry.Value.ValueType),
                                                           new XAttribute(EntryKey,
                                                                          TransformIligalData(singleEntry.Key)),
                                                           new XAttribute(Operation,
                                                                          Convert
                                                                              .ToInt32(
                                                                                  singleEntry.Value.Operation)),
                                                           new XAttribute(EntryValueType,
                                                                          Convert
                                                                              .ToInt32(
                                                                                  singleEntry.Value.ValueType))));
                    }

                    // A module with no entries still gets an empty entries element. A null
                    // identifier or name throws inside TransformIligalData.
                    allModulesElement.Add(new XElement(SingleModule,
                                                       new XElement(ModuleIdentifier,
                                                                    TransformIligalData(singleModule.ModuleIdentifier)),
                                                       new XElement(ModuleName,
                                                                    TransformIligalData(singleModule.ModuleName)),
                                                       allEntriesElement));
                }
            }

            return allModulesElement;
        }

        /// <summary>
        /// The value must be boxed as exactly the type its ValueType names. For example, a boxed
        /// long tagged as Integer throws InvalidCastException on the unboxing cast. A null value
        /// throws for every listed type, and a type that is not listed yields an empty string.
        /// </summary>
        private static string TransformValue(object value, ValueType valueType) {
            switch (valueType) {
                case ValueType.String:
                    return value.ToString();
                case ValueType.Integer:
                    return ((int)value).ToString(CultureInfo.InvariantCulture);
                case ValueType.Boolean:
                    return (bool)value ? "Y" : "N";
                case ValueType.Double:
                    return ((double)value).ToString(CultureInfo.InvariantCulture);
                case ValueType.DateTime:
                    // Fixed invariant format, e.g. 2nd March 2021 14:05:09 gives "2021-03-02
                    // 14:05:09" whatever the thread culture is.
                    return ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                default:
                    return String.Empty;
            }
        }


        /// <summary>
        /// replaces illegal Strings for XDocument
        /// </summary>
        private static string TransformIligalData(string checkString) {
            // The escapes are first written with a "$AND$" placeholder so that the later "&"
            // replacement does not hit the ampersands added for the escapes. The placeholder
            // becomes "&" only at the end. For example, "a<b&c" becomes "a$AND$lt;b$AND$amp;c" and
            // then "a&lt;b&amp;c". Input that already contains "$AND$" also turns into "&". Null
            // input throws.
            return checkString.Replace("<", "$AND$lt;")
                              .Replace(">", "$AND$gt;")
                              .Replace("'", "$AND$apos;")
                              .Replace("\"", "$AND$quot;")
                              .Replace("&", "$AND$amp;")
                              .Replace("$AND$", "&");
        }
    }
}
