using System;
using System.Collections;
using SAPbouiCOM;

namespace SBO.UI.FormItems
{
    /// <summary>
    /// Simple typed wrapper around SAPbouiCOM.ValidValues.
    /// </summary>
    public class B1ValidValues : IEnumerable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="B1ValidValues"/> class.
        /// </summary>
        /// <param name="innerValidValues">The inner validvalues.</param>
        public B1ValidValues(SAPbouiCOM.ValidValues innerValidValues)
        {
            // The wrapper keeps this reference and holds no copy of the list, so every member
            // below reads and changes the screen's own value list.
            InnerValidValues = innerValidValues;
        }

        /// <summary>
        /// Gets the inner validvalues.
        /// </summary>
        /// <value>The inner validvalues.</value>
        public ValidValues InnerValidValues { get; private set; }

        /// <summary>
        /// Removes the validvalue where <paramref name="value"/> are equal <see cref="BoSearchKey.psk_ByValue"/>.
        /// </summary>
        /// <param name="value">The value.</param>
        public void RemoveByValue(string value)
        {
            // Removes by the stored value and not by the text shown to the user.
            InnerValidValues.Remove(value, BoSearchKey.psk_ByValue);
        }

        /// <summary>
        /// Removes the validvalue where <paramref name="description"/> are equal <see cref="BoSearchKey.psk_ByDescription"/>.
        /// </summary>
        /// <param name="description">The description.</param>
        public void RemoveByDescription(string description)
        {
            // Removes by the text shown to the user; the stored value is not compared.
            InnerValidValues.Remove(description, BoSearchKey.psk_ByDescription);
        }

        /// <summary>
        /// Adds the validvalue use <see cref="SetValidValues"/> instead.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="description">The description.</param>
        /// <returns>Added ValidValue</returns>
        [Obsolete("Candidate for deletion - pending evaluation (Use SetValidValuesInstead for add)")]
        public B1ValidValue Add(string value, string description)
        {
            // A value longer than 30 characters is rejected with an exception, while an over-long
            // description below is cut short instead.
            if (value.Length > 30)
            {
                throw new ArgumentException("Value of a valid value can max be 30 chars", "value");
            }

            // A description over 50 characters is cut to its first 50, so "A" repeated 60 times is
            // stored as "A" repeated 50 times. A null value or description throws before anything
            // is added.
            if (description.Length > 50)
            {
                description = description.Substring(0, 50);
            }

            // The new entry is wrapped straight away, so the caller works on the list's own entry.
            SAPbouiCOM.ValidValue newValidValue = InnerValidValues.Add(value, description);
            return new B1ValidValue(newValidValue);
        }

        /// <summary>
        /// Removes the validvalue where <paramref name="index"/> are equal <see cref="BoSearchKey.psk_Index"/>.
        /// </summary>
        /// <param name="index">The index.</param>
        public void RemoveByIndex(int index)
        {
            // The index counts from zero, and the entries after it move down by one once it is
            // gone.
            InnerValidValues.Remove(index, BoSearchKey.psk_Index);
        }

        /// <summary>
        /// Removes a validvalue.
        /// </summary>
        /// <param name="index">Index (of type <paramref name="searchKey"/></param>
        /// <param name="searchKey">The search key.</param>
        public void Remove(object index, BoSearchKey searchKey)
        {
            // How index is read depends on searchKey: a string value, a string description or an
            // int position.
            InnerValidValues.Remove(index, searchKey);
        }

        /// <summary>
        /// Carries out the required search on the existing series for Document object types only, and returns all the matching series.
        /// </summary>
        /// <param name="objectType">Type of the object.</param>
        /// <param name="mode">The mode.</param>
        public void LoadSeries(string objectType, BoSeriesMode mode)
        {
            // The list is filled by the UI API from the series of the given document object type.
            InnerValidValues.LoadSeries(objectType, mode);
        }

        /// <summary>
        /// Gets the count.
        /// </summary>
        /// <value>The count.</value>
        public int Count
        {
            // The count is read live from the inner list on every call, so it changes as entries
            // are added or removed.
            get { return InnerValidValues.Count; }
        }

        /// <summary>
        /// Gets the <see cref="SBO.UI.FormItems.B1ValidValue"/> with the specified value.
        /// </summary>
        /// <value></value>
        public B1ValidValue this[string value]
        {
            // A new wrapper is created on each access, so two reads of the same entry give two
            // different objects.
            get { return new B1ValidValue(InnerValidValues.Item(value)); }
        }

        /// <summary>
        /// Gets the <see cref="SBO.UI.FormItems.B1ValidValue"/> at the specified index.
        /// </summary>
        /// <value></value>
        public B1ValidValue this[int index]
        {
            // The index counts from zero; a new wrapper is created on each access.
            get { return new B1ValidValue(InnerValidValues.Item(index)); }
        }

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <value></value>
        /// <returns>
        /// An <see cref="T:System.Collections.IEnumerator"></see> object that can be used to iterate through the collection.
        /// </returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            // The enumerator yields the raw UI API entries and not B1ValidValue wrappers.
            return InnerValidValues.GetEnumerator();
        }

        /// <summary>
        /// Clears all validvalues.
        /// </summary>
        public void Clear()
        {
            // The count is read once before the loop, and index 0 is removed every time, because
            // entries shift down after each removal. Removing at i would skip every other entry
            // and run past the end. An empty list does nothing.
            for (int count = Count, i = 0; i < count; i++)
            {
                RemoveByIndex(0);
            }
        }
    }
}
