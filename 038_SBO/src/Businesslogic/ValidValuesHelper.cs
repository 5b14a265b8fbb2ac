using System;
using System.Collections.Generic;
using System.Linq;

namespace SBO.Businesslogic {
    public static partial class ValidValuesHelper {
        #region GetValidValues

        /// <summary>
        /// Generate validvalues from objects when they are in Dictionary, take object typeParameters as keys, value must contain a value of a property in the given type.
        /// </summary>
        /// <typeparam name="TKey">typeparameter of dictionary key</typeparam>
        /// <typeparam name="TValue">typeparameter of dictionary item</typeparam>
        /// <param name="objects"></param>
        /// <param name="descriptionPropertyName"></param>
        /// <returns></returns>
        public static Dictionary<string, string> GetValidValues<TKey, TValue>(
            IDictionary<TKey, TValue> objects,
            string descriptionPropertyName) {
            // Keys come from TKey.ToString(), so two dictionary keys that print the same text make
            // Add throw ArgumentException.
            var results = new Dictionary<string, string>();

            // Empty input gives an empty result. The property is looked up again for each entry,
            // so values of mixed runtime types work as long as each has the property.
            foreach (var obj in objects) {
                //grab name through reflection
                var descriptionPropertyInfo = obj.Value.GetType().GetProperty(descriptionPropertyName);

                if (descriptionPropertyInfo == null) {
                    throw new ArgumentException(
                        "Property: " + descriptionPropertyName + " was not found in getting Valid Values");
                }

                // A null property value throws NullReferenceException at ToString(). There is no
                // fallback to an empty description.
                results.Add(obj.Key.ToString(), descriptionPropertyInfo.GetValue(obj.Value, null).ToString());
            }

            return results;
        }

        /// <summary>
        /// Generate validvalues from objects when they are in a Dictionary
        /// </summary>
        /// <typeparam name="TKey"></typeparam>
        /// <typeparam name="TValue"></typeparam>
        /// <param name="objects"></param>
        /// <param name="valuePropertyName"></param>
        /// <param name="descriptionPropertyName"></param>
        /// <returns></returns>
        public static Dictionary<string, string> GetValidValues<TKey, TValue>(
            IDictionary<TKey, TValue> objects,
            string valuePropertyName,
            string descriptionPropertyName) {
            // Both key and description are read from the value object, so the dictionary's own
            // keys are ignored here.
            var results = new Dictionary<string, string>();

            foreach (var obj in objects) {
                //grab key value and name through reflection
                var valuePropertyInfo = obj.Value.GetType().GetProperty(valuePropertyName);

                if (valuePropertyInfo == null) {
                    throw new ArgumentException(
                        "Property: " + valuePropertyName + " was not found in getting Valid Values");
                }

                var descriptionPropertyInfo = obj.Value.GetType().GetProperty(descriptionPropertyName);

                if (descriptionPropertyInfo == null) {
                    throw new ArgumentException(
                        "Property: " + descriptionPropertyName + " was not found in getting Valid Values");
                }

                // A value property that repeats across entries makes Add throw ArgumentException,
                // unlike GenerateValidValues, which keeps the first and skips the rest. A null
                // value or description throws at ToString().
                results.Add(
                    valuePropertyInfo.GetValue(obj.Value, null).ToString(),
                    descriptionPropertyInfo.GetValue(obj.Value, null).ToString());
            }

            return results;
        }

        /// <summary>
        /// Generate validvalues from a list of objects
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="objects"></param>
        /// <param name="valuePropertyName"></param>
        /// <param name="descriptionPropertyName"></param>
        /// <returns></returns>
        public static Dictionary<string, string> GetValidValues<T>(
            IList<T> objects,
            string valuePropertyName,
            string descriptionPropertyName) {
            // The list order becomes the insertion order of the result. A null element throws at
            // obj.GetType().
            var results = new Dictionary<string, string>();

            foreach (var obj in objects) {
                //grab key value and name through reflection
                var valuePropertyInfo = obj.GetType().GetProperty(valuePropertyName);

                if (valuePropertyInfo == null) {
                    throw new ArgumentException(
                        "Property: " + valuePropertyName + " was not found in getting Valid Values");
                }

                var descriptionPropertyInfo = obj.GetType().GetProperty(descriptionPropertyName);

                if (descriptionPropertyInfo == null) {
                    throw new ArgumentException(
                        "Property: " + descriptionPropertyName + " was not found in getting Valid Values");
                }

                // A value property that repeats across elements makes Add throw ArgumentException.
                // It is not de-duplicated.
                results.Add(
                    valuePropertyInfo.GetValue(obj, null).ToString(),
                    descriptionPropertyInfo.GetValue(obj, null).ToString());
            }

            return results;
        }

        #endregion

        /// <summary>
        /// Combine multiple validvalue results
        /// </summary>
        public static Dictionary<string, string> CombineValidValueSets(
            params Dictionary<string, string>[] validValueSet) {
            // A null or empty argument array returns a new empty dictionary.
            var result = new Dictionary<string, string>();

            if (validValueSet == null ||
                validValueSet.Length == 0)
                return result;

            var firstRun = true;

            // Null sets are skipped, so the first non-null set counts as "first".
            foreach (var validValues in validValueSet.Where(x => x != null)) {
                if (firstRun) {
                    // The first set is returned as the same instance, not a copy, so later sets
                    // are added into the caller's dictionary. On a key clash the earlier set wins,
                    // for example {"1":"A"} then {"1":"B","2":"C"} gives {"1":"A","2":"C"}.
                    result = validValues;
                    firstRun = false;
                } else
                    foreach (var validValue in validValues.Where(x => !result.ContainsKey(x.Key)))
                        result.Add(validValue.Key, validValue.Value);
            }

            return result;
        }

        /// <summary>
        /// Add given validvalue to front of the dictionary :)
        /// </summary>
        /// <param name="fixedValidValueToAddToFront"></param>
        /// <param name="validValues"></param>
        public static void AddFixedValidValueInFront(KeyValuePair<string, string> fixedValidValueToAddToFront,
            ref Dictionary<string, string> validValues) {
            // An existing key leaves the dictionary unchanged, including its description.
            if (validValues.ContainsKey(fixedValidValueToAddToFront.Key))
                return;

            var newDict = new Dictionary<string, string> {
                {fixedValidValueToAddToFront.Key, fixedValidValueToAddToFront.Value}
            };

            // The one-entry newDict comes first, so it becomes the result and the old entries are
            // appended after it. Ordering relies on Dictionary enumerating in insertion order when
            // nothing has been removed.
            validValues = CombineValidValueSets(newDict, validValues);
        }

        /// <summary>
        /// Add given validvalue to end of the dictionary :)
        /// </summary>
        /// <param name="fixedValidValueToAddToEnd"></param>
        /// <param name="validValues"></param>
        public static void AddFixedValidValueInTheEnd(KeyValuePair<string, string> fixedValidValueToAddToEnd,
            ref Dictionary<string, string> validValues) {
            if (validValues.ContainsKey(fixedValidValueToAddToEnd.Key))
                return;

            var newDict = new Dictionary<string, string> {
                {fixedValidValueToAddToEnd.Key, fixedValidValueToAddToEnd.Value}
            };

            // validValues comes first and is returned as the same instance, so the caller's
            // dictionary is changed in place and gets the new entry at the end.
            validValues = CombineValidValueSets(validValues, newDict);
        }
    }
}
