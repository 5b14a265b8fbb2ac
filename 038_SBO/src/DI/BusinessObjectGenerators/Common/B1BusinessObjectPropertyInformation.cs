using System;

namespace SBO.DI.BusinessObjectGenerators.Common
{
    /// <summary>
    /// Attribute describing how a generated C# property maps to an SBO field.
    /// </summary>
    internal class B1BusinessObjectPropertyInformation : Attribute
    {
        public string PropertyName { get; private set; }
        public string FieldName { get; private set; }
        public B1BusinessObjectPropertyValueType ValueType { get; private set; }
        public int MaxLenght { get; private set; }
        public bool ReadOnly { get; set; }
        public bool IgnoreEmptyValues { get; set; }
        public string LinkedTable { get; set; }
        public string LinkedField { get; set; }


        /// <summary>
        /// Constructor to describe a Business Object Property
        /// </summary>
        /// <param name="propertyName">Name of the C# property to create</param>
        /// <param name="fieldName">Name of the field to interface with</param>
        /// <param name="valueType">Type of data to interface with</param>
        /// <param name="maxLenght">Maximum length of data from SBO</param>
        /// <param name="readOnly">Should writes always be discarded?</param>
        /// <param name="ignoreEmptyValues">Should data be propagated to SBO if they are empty</param>
        /// <param name="linkedTable">If this field has a linked table in SBO</param>
        /// <param name="linkedField">If this field has a linked field (UDF ONLY!)</param>
        public B1BusinessObjectPropertyInformation(string propertyName, string fieldName, B1BusinessObjectPropertyValueType valueType, int maxLenght = -1, bool readOnly = false, bool ignoreEmptyValues = false, string linkedTable = "", string linkedField = "")
        {
            // Defaults: MaxLenght -1, ReadOnly false, IgnoreEmptyValues false, and LinkedTable and
            // LinkedField both empty.
            PropertyName = propertyName;
            FieldName = fieldName;
            ValueType = valueType;
            MaxLenght = maxLenght;
            ReadOnly = readOnly;
            IgnoreEmptyValues = ignoreEmptyValues;
            LinkedTable = linkedTable;
            LinkedField = linkedField;
        }

        public override string ToString()
        {
            // IgnoreEmptyValues is not included in this text.
            return "Property: " + PropertyName + " - Field: " + FieldName + " - ValueType: " + ValueType +
                   " - MaxLenght: " + MaxLenght + " - ReadOnly: " + ReadOnly + " - LinkedTable: " + LinkedTable +
                   " - LinkedField: " + LinkedField;
        }
    }
}
