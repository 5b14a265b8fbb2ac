/*
 * Describes one SQL report variable: its UI data type and length, a description, an object type
 * with a field name, and a dictionary of valid values. Every value arrives through the constructor
 * and is read-only afterwards, except ValidValues.
 */
using System.Collections.Generic;
using SAPbouiCOM;

namespace UniversalFunctions.Functions.SqlReport.Model
{
    public class SqlVariableDataObject
    {
        public SqlVariableDataObject(BoDataType dataType, int dataTypeLenght, string description, string objectType, string objectTypeFieldName, Dictionary<string, string> validValues)
        {
            DataType = dataType;
            DataTypeLenght = dataTypeLenght;
            Description = description;
            ObjectType = objectType;
            ObjectTypeFieldName = objectTypeFieldName;
            ValidValues = validValues;
        }//End

        public BoDataType DataType { get; private set; }

        public int DataTypeLenght { get; private set; }

        public string Description { get; private set; }

        public string ObjectType { get; private set; }

        public string ObjectTypeFieldName { get; private set; }

        /// <summary>
        /// The only settable member; the constructor stores the dictionary it receives without
        /// copying it.
        /// </summary>
        public Dictionary<string, string> ValidValues { get; set; }
    }//End
}//End
