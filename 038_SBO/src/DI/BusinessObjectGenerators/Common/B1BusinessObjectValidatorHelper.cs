/*
 * Checks one mapped property of a business object against its maximum length and appends an error
 * to the caller's list when the value is too long. Only maps with an empty UdfUid and a String
 * value type are tested; any other map adds nothing.
 */
using System.Collections.Generic;

namespace SBO.DI.BusinessObjectGenerators.Common
{
    internal static class B1BusinessObjectValidatorHelper
    {
        internal static void ValidateDataLenghts(string sourceLocationDetails, IB1BusinessObject businessObject, IB1BusinessObjectPropertyMap map, ref List<BusinessObjectValidationError> result)
        {
            // Maps that carry a UdfUid are skipped entirely.
            if (string.IsNullOrEmpty(map.UdfUid))
            {
                string valueAsString;
                // Only the String case is handled; other value types leave the switch without a
                // check.
                switch (map.ValueType)
                {
                    case B1ValueType.String:
                        valueAsString = B1BusinessObjectController.GetValueAsString(map, businessObject);
                        if (valueAsString.Length > map.B1BusinessObjectPropertyInformation.MaxLenght)
                        {
                            result.Add(new BusinessObjectValidationError(ValidationErrorType.PropertyValueTooLong, string.Format(sourceLocationDetails + " - Value: '{0}' is too long for property '{1}' (is '{2}' chars but can max be '{3}' chars)", valueAsString, map.B1BusinessObjectPropertyInformation.PropertyName,
                                                                                                  valueAsString.Length, map.B1BusinessObjectPropertyInformation.MaxLenght), exception: null,
                                                            source: businessObject, sourceLocationDetails: sourceLocationDetails, sourceProperty: map.B1BusinessObjectPropertyInformation.PropertyName,
                                                            sourcePropertyValueType: map.B1BusinessObjectPropertyInformation.ValueType, sourceValueTested: valueAsString, testedLenght: valueAsString.Length, maxLenght: map.B1BusinessObjectPropertyInformation.MaxLenght,
                                                            targetProperty: map.PropertyInfo.Name));
                        }
                        break;
                }
            }
        }
    }
}
