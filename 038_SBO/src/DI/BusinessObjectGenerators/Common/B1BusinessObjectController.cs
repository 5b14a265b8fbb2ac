/*
 * Copies values from attributed business-object properties onto DI API targets. A value goes
 * either into a UDF Fields collection or onto a named property of a target object, which is set by
 * reflection. GetAllB1BusinessObjectPropertyInformation reads the metadata attribute on each enum
 * member into a dictionary keyed by member name. GetPropertyMaps pairs each attributed property
 * with that metadata through the attribute's integer, and the resulting maps are what the two Set
 * methods use. The GetValueAs helpers read a map's PropertyInfo and unbox the result to the needed
 * type. Both setters wrap any failure in an Exception that names the field and the value reached
 * so far.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using SAPbobsCOM;
using SBO.Businesslogic;

namespace SBO.DI.BusinessObjectGenerators.Common
{
    /// <summary>
    /// Every member is static and works only on its arguments, so the methods can be called in any
    /// order once the property maps exist.
    /// </summary>
    internal static class B1BusinessObjectController
    {
        #region SetUdfViaReflection

        /// <summary>
        /// Writes one property of businessObject into the UDF named by map.UdfUid, choosing how to
        /// read and what to write from map.ValueType. Nullable kinds that read null write nothing.
        /// Non-nullable kinds unbox the boxed value and throw if it is null or of another type.
        /// Each branch returns, so at most one SetValue call happens.
        /// </summary>
        internal static void SetUdfViaReflection(IB1BusinessObject businessObject, IB1BusinessObjectPropertyMap map, Fields udfFields)
        {
            // Holds the text of the value once it has been read, only so the wrapping exception
            // can show it. It stays empty if reading fails.
            var value = string.Empty;
            var udfUid = map.UdfUid;
            try
            {
                // Object is read the same way as String, so the property must still hold a string
                // or null. GetValueAsString turns null into an empty string.
                if(map.ValueType == B1ValueType.String || map.ValueType == B1ValueType.Object)
                {
                    var valueAsString = GetValueAsString(map, businessObject);
                    value = valueAsString;
                    // An empty string is written only when the metadata does not ask to ignore
                    // empty values. Either way the method returns here, so no later branch runs.
                    if(!string.IsNullOrEmpty(valueAsString) || !map.B1BusinessObjectPropertyInformation.IgnoreEmptyValues)
                        udfFields.SetValue(udfUid, valueAsString);
                    return;
                }

                // An Enum property is boxed as its enum type, and unboxing it to int works only
                // when the enum's underlying type is int.
                if(map.ValueType == B1ValueType.Integer || map.ValueType == B1ValueType.Enum || map.ValueType == B1ValueType.NullableInteger)
                {
                    int? propertyValueAsInteger;
                    // NullableInteger is the only kind read as nullable. Integer and Enum are
                    // unboxed directly and throw inside the try if the property is null.
                    if(map.ValueType == B1ValueType.NullableInteger)
                        propertyValueAsInteger = GetValueAsNullableInteger(map, businessObject);
                    else
                        propertyValueAsInteger = GetValueAsInteger(map, businessObject);

                    // A null nullable integer leaves the UDF untouched rather than clearing it.
                    if(propertyValueAsInteger != null)
                    {
                        value = propertyValueAsInteger.Value.ToString();
                        udfFields.SetValue(udfUid, propertyValueAsInteger.Value);
                    }
                    return;
                }

                if(map.ValueType == B1ValueType.Double || map.ValueType == B1ValueType.NullableDouble)
                {
                    double? propertyValueAsDouble;
                    // A non-nullable double must be boxed exactly as double. A property typed int
                    // or float would fail the unboxing cast and end in the wrapping exception.
                    if(map.ValueType == B1ValueType.NullableDouble)
                        propertyValueAsDouble = GetValueAsNullableDouble(map, businessObject);
                    else
                        propertyValueAsDouble = GetValueAsDouble(map, businessObject);

                    if(propertyValueAsDouble != null)
                    {
                        // The invariant culture keeps the message text in one format, for example
                        // 1.5 rather than 1,5, whatever the thread culture is.
                        value = propertyValueAsDouble.Value.ToString(CultureInfo.InvariantCulture);
                        udfFields.SetValue(udfUid, propertyValueAsDouble.Value);
                    }
                    return;
                }

                if(map.ValueType == B1ValueType.DateTime || map.ValueType == B1ValueType.NullableDateTime)
                {
                    DateTime? propertyValueAsDateTime;
                    if(map.ValueType == B1ValueType.NullableDateTime)
                        propertyValueAsDateTime = GetValueAsNullableDateTime(map, businessObject);
                    else
                        propertyValueAsDateTime = GetValueAsDateTime(map, businessObject);

                    if(propertyValueAsDateTime != null)
                    {
                        // The eight-digit year-month-day text is kept only for the error message.
                        // SetValue below receives the DateTime value itself.
                        var dateValue = propertyValueAsDateTime.Value.ToString("yyyyMMdd");
                        value = dateValue;
                        udfFields.SetValue(udfUid, propertyValueAsDateTime.Value);
                    }
                    return;
                }

                if(map.ValueType == B1ValueType.B1Time)
                {
                    // B1Time has no nullable branch, so the property is unboxed directly. Its
                    // ToString result is kept only for the message, and SetValue receives the
                    // B1Time object.
                    var propertyValueAsB1Time = GetValueAsB1Time(map, businessObject);
                    var b1TimeValue = propertyValueAsB1Time.ToString();
                    value = b1TimeValue;
                    udfFields.SetValue(udfUid, propertyValueAsB1Time);
                    return;
                }
                if(map.ValueType == B1ValueType.Boolean || map.ValueType == B1ValueType.NullableBoolean)
                {
                    bool? propertyValueAsBoolean;
                    if(map.ValueType == B1ValueType.NullableBoolean)
                        propertyValueAsBoolean = GetValueAsNullableBoolean(map, businessObject);
                    else
                        propertyValueAsBoolean = GetValueAsBoolean(map, businessObject);

                    if(propertyValueAsBoolean != null)
                    {
                        // Booleans are stored as the one-character text Y or N, not as a bool. For
                        // example, true becomes Y, and that string is what the UDF receives.
                        var dateValue = propertyValueAsBoolean.Value ? "Y" : "N";
                        value = dateValue;
                        udfFields.SetValue(udfUid, dateValue);
                    }
                    return;
                }
                // Any other ValueType ends up here. Because this is inside the try, the catch
                // below rewraps it with the UDF id.
                throw new ArgumentOutOfRangeException();
            }
            catch(Exception exception)
            {
                // Keeps the original exception as InnerException and repeats its message, so the
                // UDF id and the value read so far show in one line.
                throw new Exception(string.Format("Error setting UDF: '{0}' with value '{1}' ({2})", udfUid, value, exception.Message), exception);
            }
        }

        #endregion

        #region SetPropertyViaReflection

        /// <summary>
        /// Sets the target's property named in the metadata from businessObject, using
        /// InvokeMember. The outer switch picks by the target's declared kind and the inner
        /// switches by the source map.ValueType. Letters, bools or integers are converted to the
        /// integer of the target's SDK enum where needed.
        /// </summary>
        internal static void SetPropertyViaReflection(IB1BusinessObject businessObject, IB1BusinessObjectPropertyMap map, object targetBusinessObject)
        {
            // Read-only targets are skipped silently, before any value is read.
            if(map.B1BusinessObjectPropertyInformation.ReadOnly)
                return;

            // Plays the same role as in SetUdfViaReflection: it holds the value reached so far,
            // for the error message only.
            object value = null;
            try
            {
                switch(map.B1BusinessObjectPropertyInformation.ValueType)
                {
                    case B1BusinessObjectPropertyValueType.String:
                    // Unknown is the kind given when an enum member has no metadata attribute, and
                    // it is handled as text.
                    case B1BusinessObjectPropertyValueType.Unknown:
                        var valueAsString = GetValueAsString(map, businessObject);
                        if(!string.IsNullOrEmpty(valueAsString) || !map.B1BusinessObjectPropertyInformation.IgnoreEmptyValues)
                        {
                            value = valueAsString;
                            // InvokeMember with SetProperty looks up the public property by name
                            // on the runtime type and assigns it. A missing name or a mismatched
                            // argument type raises an exception, which the catch rewraps.
                            targetBusinessObject.GetType()
                                .InvokeMember(map.B1BusinessObjectPropertyInformation.PropertyName,
                                    BindingFlags.SetProperty, null, targetBusinessObject, new object[] { valueAsString });
                        }
                        break;
                    case B1BusinessObjectPropertyValueType.Integer:
                        int? valueAsInteger;
                        // Unlike the UDF path, this branch is chosen by the target kind, so any
                        // source kind other than NullableInteger, such as Enum, is unboxed as int.
                        if(map.ValueType == B1ValueType.NullableInteger)
                            valueAsInteger = GetValueAsNullableInteger(map, businessObject);
                        else
                            valueAsInteger = GetValueAsInteger(map, businessObject);

                        // A null value skips the assignment and leaves the target's existing value
                        // in place.
                        if(valueAsInteger != null)
                        {
                            value = valueAsInteger.Value;
                            targetBusinessObject.GetType()
                                .InvokeMember(map.B1BusinessObjectPropertyInformation.PropertyName,
                                    BindingFlags.SetProperty, null, targetBusinessObject, new object[] { valueAsInteger.Value });
                        }
                        break;
                    case B1BusinessObjectPropertyValueType.Double:
                        double? valueAsDouble;
                        if(map.ValueType == B1ValueType.NullableDouble)
                            valueAsDouble = GetValueAsNullableDouble(map, businessObject);
                        else
                            valueAsDouble = GetValueAsDouble(map, businessObject);

                        if(valueAsDouble != null)
                        {
                            value = valueAsDouble.Value;
                            targetBusinessObject.GetType()
                                .InvokeMember(map.B1BusinessObjectPropertyInformation.PropertyName,
                                    BindingFlags.SetProperty, null, targetBusinessObject, new object[] { valueAsDouble.Value });
                        }
                        break;
                    case B1BusinessObjectPropertyValueType.DateTime:
                        // A DateTime target accepts a DateTime, nullable DateTime or B1Time
                        // source. Any other source kind throws with a message naming that kind.
                        switch(map.ValueType)
                        {
                            case B1ValueType.DateTime:
                            case B1ValueType.NullableDateTime:
                                DateTime? valueAsDateTime;
                                if(map.ValueType == B1ValueType.NullableDateTime)
                                    valueAsDateTime = GetValueAsNullableDateTime(map, businessObject);
                                else
                                    valueAsDateTime = GetValueAsDateTime(map, businessObject);

                                if(valueAsDateTime != null)
                                {
                                    value = valueAsDateTime.Value;
                                    targetBusinessObject.GetType()
                                        .InvokeMember(map.B1BusinessObjectPropertyInformation.PropertyName,
                                            BindingFlags.SetProperty, null, targetBusinessObject, new object[] { valueAsDateTime.Value });
                                }
                                break;

                            case B1ValueType.B1Time:
                                var b1TimeValue = GetValueAsB1Time(map, businessObject);
                                // B1Time is converted by its own GetAsDateTime method, and that
                                // DateTime is what the target receives.
                                var valueAsDateTimeConverted = b1TimeValue.GetAsDateTime();
                                value = valueAsDateTimeConverted;
                                targetBusinessObject.GetType().InvokeMember(map.B1BusinessObjectPropertyInformation.PropertyName, BindingFlags.SetProperty, null, targetBusinessObject, new object[] { valueAsDateTimeConverted });
                                break;

                            default:
                                throw new ArgumentOutOfRangeException(string.Format("A DateTime Property can't be set via a {0} value-type", map.ValueType));
                        }
                        break;

                    case B1BusinessObjectPropertyValueType.YesNoEnum:
                        // Letters are compared after ToUpperInvariant, so y and Y both give tYES.
                        // Any other text, the empty string included, gives tNO.
                        int valuetAsYesNoEnum;
                        switch(map.ValueType)
                        {
                            case B1ValueType.String:
                                valuetAsYesNoEnum = GetValueAsString(map, businessObject).ToUpperInvariant() == "Y" ? (int)BoYesNoEnum.tYES : (int)BoYesNoEnum.tNO;
                                break;

                            case B1ValueType.Boolean:
                                // Boolean true maps to tYES and false maps to tNO.
                                valuetAsYesNoEnum = GetValueAsBoolean(map, businessObject) ? (int)BoYesNoEnum.tYES : (int)BoYesNoEnum.tNO;
                                break;

                            case B1ValueType.Integer:
                            case B1ValueType.Enum:
                                // Integer and Enum sources pass through unchanged, so the number
                                // must already equal a BoYesNoEnum value. It is not range-checked
                                // here.
                                valuetAsYesNoEnum = GetValueAsInteger(map, businessObject);
                                break;

                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                        value = valuetAsYesNoEnum;
                        targetBusinessObject.GetType().InvokeMember(map.B1BusinessObjectPropertyInformation.PropertyName, BindingFlags.SetProperty, null, targetBusinessObject, new object[] { valuetAsYesNoEnum });
                        break;

                    case B1BusinessObjectPropertyValueType.BoDocumentTypes:
                        int valueAsBoDocumentTypeEnum;
                        switch(map.ValueType)
                        {
                            case B1ValueType.String:
                                // Only I, in either case, selects items. Every other string, the
                                // empty string included, selects service.
                                valueAsBoDocumentTypeEnum = GetValueAsString(map, businessObject).ToUpperInvariant() == "I" ? (int)BoDocumentTypes.dDocument_Items : (int)BoDocumentTypes.dDocument_Service;
                                break;

                            case B1ValueType.Integer:
                            case B1ValueType.Enum:
                                // As with the other enum targets, an integer source is used as the
                                // enum value without any check.
                                valueAsBoDocumentTypeEnum = GetValueAsInteger(map, businessObject);
                                break;

                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                        value = valueAsBoDocumentTypeEnum;
                        targetBusinessObject.GetType().InvokeMember(map.B1BusinessObjectPropertyInformation.PropertyName, BindingFlags.SetProperty, null, targetBusinessObject, new object[] { valueAsBoDocumentTypeEnum });
                        break;

                    case B1BusinessObjectPropertyValueType.BoStatus:
                        int valueAsBoStatusEnum;
                        switch(map.ValueType)
                        {
                            case B1ValueType.String:
                                // For example, a source of d becomes D and selects bost_Delivered.
                                // Unrecognised letters and the empty string fall back to
                                // bost_Open.
                                var valueAsString1 = GetValueAsString(map, businessObject).ToUpperInvariant();
                                switch(valueAsString1)
                                {
                                    case "P":
                                        valueAsBoStatusEnum = (int)BoStatus.bost_Paid;
                                        break;
                                    case "C":
                                        valueAsBoStatusEnum = (int)BoStatus.bost_Close;
                                        break;
                                    case "D":
                                        valueAsBoStatusEnum = (int)BoStatus.bost_Delivered;
                                        break;
                                    default:
                                        valueAsBoStatusEnum = (int)BoStatus.bost_Open;
                                        break;
                                }
                                break;

                            case B1ValueType.Integer:
                            case B1ValueType.Enum:
                                valueAsBoStatusEnum = GetValueAsInteger(map, businessObject);
                                break;

                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                        value = valueAsBoStatusEnum;
                        targetBusinessObject.GetType().InvokeMember(map.B1BusinessObjectPropertyInformation.PropertyName, BindingFlags.SetProperty, null, targetBusinessObject, new object[] { valueAsBoStatusEnum });
                        break;

                    case B1BusinessObjectPropertyValueType.BoItemTreeTypes:
                        // Unlike the cases above, each inner branch assigns the target itself, so
                        // the outer break only ends the case.
                        switch(map.ValueType)
                        {
                            case B1ValueType.String:
                                var valueAsString1 = GetValueAsString(map, businessObject).ToUpperInvariant();
                                int valueAsBoItemTreeTypeEnum;
                                switch(valueAsString1)
                                {
                                    case "A":
                                        valueAsBoItemTreeTypeEnum = (int)BoItemTreeTypes.iAssemblyTree;
                                        break;
                                    case "S":
                                        valueAsBoItemTreeTypeEnum = (int)BoItemTreeTypes.iSalesTree;
                                        break;
                                    case "I":
                                        valueAsBoItemTreeTypeEnum = (int)BoItemTreeTypes.iIngredient;
                                        break;
                                    case "P":
                                        valueAsBoItemTreeTypeEnum = (int)BoItemTreeTypes.iProductionTree;
                                        break;
                                    case "T":
                                        valueAsBoItemTreeTypeEnum = (int)BoItemTreeTypes.iTemplateTree;
                                        break;
                                    default:
                                        // Any text other than A, S, I, P or T, the empty string
                                        // included, means iNotATree.
                                        valueAsBoItemTreeTypeEnum = (int)BoItemTreeTypes.iNotATree;
                                        break;
                                }
                                value = valueAsBoItemTreeTypeEnum;
                                targetBusinessObject.GetType().InvokeMember(map.B1BusinessObjectPropertyInformation.PropertyName, BindingFlags.SetProperty, null, targetBusinessObject, new object[] { valueAsBoItemTreeTypeEnum });
                                break;

                            case B1ValueType.Integer:
                            case B1ValueType.Enum:
                                var valueAsIntegeBoItemTreeTypeEnum = GetValueAsInteger(map, businessObject);
                                value = valueAsIntegeBoItemTreeTypeEnum;
                                targetBusinessObject.GetType().InvokeMember(map.B1BusinessObjectPropertyInformation.PropertyName, BindingFlags.SetProperty, null, targetBusinessObject, new object[] { valueAsIntegeBoItemTreeTypeEnum });
                                break;

                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                        break;

                    case B1BusinessObjectPropertyValueType.BoDocSpecialLineType:
                        switch(map.ValueType)
                        {
                            case B1ValueType.String:
                                var valueAsString1 = GetValueAsString(map, businessObject).ToUpperInvariant();
                                int valueAsBoDocSpecialLineType;
                                switch(valueAsString1)
                                {
                                    case "S":
                                        // Only S gives a subtotal line. Anything else is treated
                                        // as a text line.
                                        valueAsBoDocSpecialLineType = (int)BoDocSpecialLineType.dslt_Subtotal;
                                        break;
                                    default:
                                        valueAsBoDocSpecialLineType = (int)BoDocSpecialLineType.dslt_Text;
                                        break;
                                }
                                value = valueAsBoDocSpecialLineType;
                                targetBusinessObject.GetType().InvokeMember(map.B1BusinessObjectPropertyInformation.PropertyName, BindingFlags.SetProperty, null, targetBusinessObject, new object[] { valueAsBoDocSpecialLineType });
                                break;

                            case B1ValueType.Integer:
                            case B1ValueType.Enum:
                                var valueAsIntegeBoDocSpecialLineType = GetValueAsInteger(map, businessObject);
                                value = valueAsIntegeBoDocSpecialLineType;
                                targetBusinessObject.GetType().InvokeMember(map.B1BusinessObjectPropertyInformation.PropertyName, BindingFlags.SetProperty, null, targetBusinessObject, new object[] { valueAsIntegeBoDocSpecialLineType });
                                break;

                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                        break;

                    case B1BusinessObjectPropertyValueType.BoCardTypes:
                        switch(map.ValueType)
                        {
                            case B1ValueType.String:
                                var valueAsString1 = GetValueAsString(map, businessObject).ToUpperInvariant();
                                int valueAsBoCardTypes;
                                switch(valueAsString1)
                                {
                                    case "L":
                                        // Only L and S are checked. Every other value, the empty
                                        // string included, gives cCustomer.
                                        valueAsBoCardTypes = (int)BoCardTypes.cLid;
                                        break;
                                    case "S":
                                        valueAsBoCardTypes = (int)BoCardTypes.cSupplier;
                                        break;
                                    default:
                                        valueAsBoCardTypes = (int)BoCardTypes.cCustomer;
                                        break;
                                }
                                value = valueAsBoCardTypes;
                                targetBusinessObject.GetType().InvokeMember(map.B1BusinessObjectPropertyInformation.PropertyName, BindingFlags.SetProperty, null, targetBusinessObject, new object[] { valueAsBoCardTypes });
                                break;

                            case B1ValueType.Integer:
                            case B1ValueType.Enum:
                                var valueAsIntegeBoCardTypes = GetValueAsInteger(map, businessObject);
                                value = valueAsIntegeBoCardTypes;
                                targetBusinessObject.GetType().InvokeMember(map.B1BusinessObjectPropertyInformation.PropertyName, BindingFlags.SetProperty, null, targetBusinessObject, new object[] { valueAsIntegeBoCardTypes });
                                break;

                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                        break;

                    case B1BusinessObjectPropertyValueType.BoFatherCardTypes:
                        switch(map.ValueType)
                        {
                            case B1ValueType.String:
                                var valueAsString1 = GetValueAsString(map, businessObject).ToUpperInvariant();
                                int valueAsBoFatherCardTypes;
                                switch(valueAsString1)
                                {
                                    case "D":
                                        // Only D selects cDelivery_sum. The fallback is
                                        // cPayments_sum.
                                        valueAsBoFatherCardTypes = (int)BoFatherCardTypes.cDelivery_sum;
                                        break;
                                    default:
                                        valueAsBoFatherCardTypes = (int)BoFatherCardTypes.cPayments_sum;
                                        break;
                                }
                                value = valueAsBoFatherCardTypes;
                                targetBusinessObject.GetType().InvokeMember(map.B1BusinessObjectPropertyInformation.PropertyName, BindingFlags.SetProperty, null, targetBusinessObject, new object[] { valueAsBoFatherCardTypes });
                                break;

                            case B1ValueType.Integer:
                            case B1ValueType.Enum:
                                var valueAsIntegeBoFatherCardTypes = GetValueAsInteger(map, businessObject);
                                value = valueAsIntegeBoFatherCardTypes;
                                targetBusinessObject.GetType().InvokeMember(map.B1BusinessObjectPropertyInformation.PropertyName, BindingFlags.SetProperty, null, targetBusinessObject, new object[] { valueAsIntegeBoFatherCardTypes });
                                break;

                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                        break;

                    case B1BusinessObjectPropertyValueType.BoVatStatus:
                        int valueAsBoVatStatus;
                        switch(map.ValueType)
                        {
                            case B1ValueType.String:
                                var valueAsString1 = GetValueAsString(map, businessObject).ToUpperInvariant();
                                switch(valueAsString1)
                                {
                                    // E picks vEC and N picks vExempted. Every other text, the
                                    // empty string included, gives vLiable.
                                    case "E":
                                        valueAsBoVatStatus = (int)BoVatStatus.vEC;
                                        break;
                                    case "N":
                                        valueAsBoVatStatus = (int)BoVatStatus.vExempted;
                                        break;
                                    default:
                                        valueAsBoVatStatus = (int)BoVatStatus.vLiable;
                                        break;
                                }
                                break;

                            case B1ValueType.Integer:
                            case B1ValueType.Enum:
                                valueAsBoVatStatus = GetValueAsInteger(map, businessObject);
                                break;

                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                        value = valueAsBoVatStatus;
                        targetBusinessObject.GetType().InvokeMember(map.B1BusinessObjectPropertyInformation.PropertyName, BindingFlags.SetProperty, null, targetBusinessObject, new object[] { valueAsBoVatStatus });
                        break;

                    case B1BusinessObjectPropertyValueType.BoAddressType:
                        int valueAsBoAddressType;
                        switch(map.ValueType)
                        {
                            case B1ValueType.String:
                                var valueAsString1 = GetValueAsString(map, businessObject).ToUpperInvariant();
                                switch(valueAsString1)
                                {
                                    // Only S selects ship-to. Anything else means bill-to.
                                    case "S":
                                        valueAsBoAddressType = (int)BoAddressType.bo_ShipTo;
                                        break;
                                    default:
                                        valueAsBoAddressType = (int)BoAddressType.bo_BillTo;
                                        break;
                                }
                                break;

                            case B1ValueType.Integer:
                            case B1ValueType.Enum:
                                valueAsBoAddressType = GetValueAsInteger(map, businessObject);
                                break;

                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                        value = valueAsBoAddressType;
                        targetBusinessObject.GetType().InvokeMember(map.B1BusinessObjectPropertyInformation.PropertyName, BindingFlags.SetProperty, null, targetBusinessObject, new object[] { valueAsBoAddressType });
                        break;

                    case B1BusinessObjectPropertyValueType.BoGenderTypes:
                        int valueAsBoGenderType;
                        switch(map.ValueType)
                        {
                            case B1ValueType.String:
                                var valueAsString1 = GetValueAsString(map, businessObject).ToUpperInvariant();
                                switch(valueAsString1)
                                {
                                    // F gives female, and E and the empty string give undefined.
                                    // Every other letter gives male, so an unknown code becomes
                                    // gt_Male.
                                    case "F":
                                        valueAsBoGenderType = (int)BoGenderTypes.gt_Female;
                                        break;
                                    case "E":
                                        valueAsBoGenderType = (int)BoGenderTypes.gt_Undefined;
                                        break;
                                    case "":
                                        valueAsBoGenderType = (int)BoGenderTypes.gt_Undefined;
                                        break;
                                    default:
                                        valueAsBoGenderType = (int)BoGenderTypes.gt_Male;
                                        break;
                                }
                                break;

                            case B1ValueType.Integer:
                            case B1ValueType.Enum:
                                valueAsBoGenderType = GetValueAsInteger(map, businessObject);
                                break;

                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                        value = valueAsBoGenderType;
                        targetBusinessObject.GetType().InvokeMember(map.B1BusinessObjectPropertyInformation.PropertyName, BindingFlags.SetProperty, null, targetBusinessObject, new object[] { valueAsBoGenderType });
                        break;

                    case B1BusinessObjectPropertyValueType.BoInventorySystem:
                        int valueAsBoInventorySystem;
                        switch(map.ValueType)
                        {
                            case B1ValueType.String:
                                var valueAsString1 = GetValueAsString(map, businessObject).ToUpperInvariant();
                                switch(valueAsString1)
                                {
                                    // F picks FIFO and S picks standard. Any other text selects
                                    // moving average.
                                    case "F":
                                        valueAsBoInventorySystem = (int)BoInventorySystem.bis_FIFO;
                                        break;
                                    case "S":
                                        valueAsBoInventorySystem = (int)BoInventorySystem.bis_Standard;
                                        break;
                                    default:
                                        valueAsBoInventorySystem = (int)BoInventorySystem.bis_MovingAverage;
                                        break;
                                }
                                break;

                            case B1ValueType.Integer:
                            case B1ValueType.Enum:
                                valueAsBoInventorySystem = GetValueAsInteger(map, businessObject);
                                break;

                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                        value = valueAsBoInventorySystem;
                        targetBusinessObject.GetType().InvokeMember(map.B1BusinessObjectPropertyInformation.PropertyName, BindingFlags.SetProperty, null, targetBusinessObject, new object[] { valueAsBoInventorySystem });
                        break;

                    case B1BusinessObjectPropertyValueType.BoGlMethods:
                        int valueAsBoGlMethod;
                        switch(map.ValueType)
                        {
                            case B1ValueType.String:
                                var valueAsString1 = GetValueAsString(map, businessObject).ToUpperInvariant();
                                switch(valueAsString1)
                                {
                                    case "L":
                                        valueAsBoGlMethod = (int)BoGLMethods.glm_ItemLevel;
                                        break;
                                    case "C":
                                        valueAsBoGlMethod = (int)BoGLMethods.glm_ItemLevel;
                                        break;
                                    default:
                                        valueAsBoGlMethod = (int)BoGLMethods.glm_WH;
                                        break;
                                }
                                break;

                            case B1ValueType.Integer:
                            case B1ValueType.Enum:
                                valueAsBoGlMethod = GetValueAsInteger(map, businessObject);
                                break;

                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                        value = valueAsBoGlMethod;
                        targetBusinessObject.GetType().InvokeMember(map.B1BusinessObjectPropertyInformation.PropertyName, BindingFlags.SetProperty, null, targetBusinessObject, new object[] { valueAsBoGlMethod });
                        break;

                    case B1BusinessObjectPropertyValueType.BoIssueMethod:
                        int valueAsBoIssueMethod;
                        switch(map.ValueType)
                        {
                            case B1ValueType.String:
                                var valueAsString1 = GetValueAsString(map, businessObject).ToUpperInvariant();
                                switch(valueAsString1)
                                {
                                    // Only M selects manual issue. Anything else gives backflush.
                                    case "M":
                                        valueAsBoIssueMethod = (int)BoIssueMethod.im_Manual;
                                        break;
                                    default:
                                        valueAsBoIssueMethod = (int)BoIssueMethod.im_Backflush;
                                        break;
                                }
                                break;

                            case B1ValueType.Integer:
                            case B1ValueType.Enum:
                                valueAsBoIssueMethod = GetValueAsInteger(map, businessObject);
                                break;

                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                        value = valueAsBoIssueMethod;
                        targetBusinessObject.GetType().InvokeMember(map.B1BusinessObjectPropertyInformation.PropertyName, BindingFlags.SetProperty, null, targetBusinessObject, new object[] { valueAsBoIssueMethod });
                        break;

                    case B1BusinessObjectPropertyValueType.ItemTypeEnum:
                        int valueAsItemTypeEnum;
                        switch(map.ValueType)
                        {
                            case B1ValueType.String:
                                var valueAsString1 = GetValueAsString(map, businessObject).ToUpperInvariant();
                                switch(valueAsString1)
                                {
                                    // L gives labor and T gives travel. All other text, the empty
                                    // string included, gives items.
                                    case "L":
                                        valueAsItemTypeEnum = (int)ItemTypeEnum.itLabor;
                                        break;
                                    case "T":
                                        valueAsItemTypeEnum = (int)ItemTypeEnum.itTravel;
                                        break;
                                    default:
                                        valueAsItemTypeEnum = (int)ItemTypeEnum.itItems;
                                        break;
                                }
                                break;

                            case B1ValueType.Integer:
                            case B1ValueType.Enum:
                                valueAsItemTypeEnum = GetValueAsInteger(map, businessObject);
                                break;

                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                        value = valueAsItemTypeEnum;
                        targetBusinessObject.GetType().InvokeMember(map.B1BusinessObjectPropertyInformation.PropertyName, BindingFlags.SetProperty, null, targetBusinessObject, new object[] { valueAsItemTypeEnum });
                        break;

                    default:
                        // Any other target kind reaches this default. The catch below rewraps it
                        // with the property name.
                        throw new ArgumentOutOfRangeException();
                }
            }
            catch(Exception exception)
            {
                // The message shows the property name and the last value assigned, which is still
                // null when the read itself failed.
                throw new Exception(string.Format("Exception setting property '{0}' with value '{1}' ({2})", map.B1BusinessObjectPropertyInformation.PropertyName, value, exception.Message), exception);
            }
        }

        #endregion

        #region GetValueAs

        /// <summary>
        /// Each reader calls the map's PropertyInfo getter on businessObject and casts the boxed
        /// result. A non-nullable cast throws NullReferenceException on null and
        /// InvalidCastException on any other boxed type.
        /// </summary>
        private static DateTime GetValueAsDateTime(IB1BusinessObjectPropertyMap map, IB1BusinessObject businessObject)
        {
            return (DateTime)map.PropertyInfo.GetValue(businessObject, null);
        }

        internal static DateTime? GetValueAsNullableDateTime(IB1BusinessObjectPropertyMap map, IB1BusinessObject businessObject)
        {
            // Nullable casts turn a null result into null, which lets the callers skip the write
            // instead of failing.
            return (DateTime?)map.PropertyInfo.GetValue(businessObject, null);
        }

        private static B1Time GetValueAsB1Time(IB1BusinessObjectPropertyMap map, IB1BusinessObject businessObject)
        {
            return (B1Time)map.PropertyInfo.GetValue(businessObject, null);
        }

        internal static string GetValueAsString(IB1BusinessObjectPropertyMap map, IB1BusinessObject businessObject)
        {
            // Null becomes an empty string, so callers can call ToUpperInvariant and test for
            // emptiness without a null check.
            return (string)map.PropertyInfo.GetValue(businessObject, null) ?? string.Empty;
        }

        private static bool GetValueAsBoolean(IB1BusinessObjectPropertyMap map, IB1BusinessObject businessObject)
        {
            return (bool)map.PropertyInfo.GetValue(businessObject, null);
        }

        internal static bool? GetValueAsNullableBoolean(IB1BusinessObjectPropertyMap map, IB1BusinessObject businessObject)
        {
            return (bool?)map.PropertyInfo.GetValue(businessObject, null);
        }

        internal static int GetValueAsInteger(IB1BusinessObjectPropertyMap map, IB1BusinessObject businessObject)
        {
            return (int)map.PropertyInfo.GetValue(businessObject, null);
        }

        internal static int? GetValueAsNullableInteger(IB1BusinessObjectPropertyMap map, IB1BusinessObject businessObject)
        {
            return (int?)map.PropertyInfo.GetValue(businessObject, null);
        }

        private static double GetValueAsDouble(IB1BusinessObjectPropertyMap map, IB1BusinessObject businessObject)
        {
            return (double)map.PropertyInfo.GetValue(businessObject, null);
        }

        internal static double? GetValueAsNullableDouble(IB1BusinessObjectPropertyMap map, IB1BusinessObject businessObject)
        {
            return (double?)map.PropertyInfo.GetValue(businessObject, null);
        }

        internal static IList GetValueAsList(IB1BusinessObjectPropertyMap map, IB1BusinessObject businessObject)
        {
            // The property must hold an IList, such as a List<T> of lines. A null value is
            // returned as null.
            return (IList)map.PropertyInfo.GetValue(businessObject, null);
        }

        #endregion

        #region GetPropertyMaps

        /// <summary>
        /// Builds one metadata entry per enum member name by copying the fields of the member's
        /// B1BusinessObjectPropertyInformation attribute into a new instance. Members without the
        /// attribute still get an entry, with null names, Unknown kind, length -1 and both flags
        /// false.
        /// </summary>
        internal static Dictionary<string, B1BusinessObjectPropertyInformation> GetAllB1BusinessObjectPropertyInformation(Type enumType)
        {
            var allEnums = new Dictionary<string, B1BusinessObjectPropertyInformation>();

            // Enum.GetNames yields each name once, so Add never meets a duplicate key.
            var enumNames = Enum.GetNames(enumType);
            foreach(var enumName in enumNames)
            {
                string propertyName = null;
                string fieldName = null;
                var maxLength = -1;
                var readOnly = false;
                var ignoreEmptyValues = false;
                string linkedTable = null;
                string linkedField = null;
                B1BusinessObjectPropertyValueType valueType = B1BusinessObjectPropertyValueType.Unknown;

                var fieldInfo = enumType.GetField(enumName);
                // Only the first attribute of that type is used, and inherited ones are not
                // considered because inherit is false.
                var enumAttribute = fieldInfo.GetCustomAttributes(typeof(B1BusinessObjectPropertyInformation), false).FirstOrDefault() as B1BusinessObjectPropertyInformation;
                if(enumAttribute != null)
                {
                    fieldName = enumAttribute.FieldName;
                    // MaxLenght is the attribute's own property name. Its value is copied into
                    // maxLength.
                    maxLength = enumAttribute.MaxLenght;
                    propertyName = enumAttribute.PropertyName;
                    valueType = enumAttribute.ValueType;
                    readOnly = enumAttribute.ReadOnly;
                    ignoreEmptyValues = enumAttribute.IgnoreEmptyValues;
                    linkedTable = enumAttribute.LinkedTable;
                    linkedField = enumAttribute.LinkedField;
                }

                allEnums.Add(enumName, new B1BusinessObjectPropertyInformation(propertyName, fieldName, valueType, maxLength, readOnly, ignoreEmptyValues, linkedTable, linkedField));
            }
            return allEnums;
        }

        /// <summary>
        /// Produces one map for each B1BusinessObjectProperty attribute on each public property of
        /// type. Each property is paired with the metadata found through the attribute's integer as
        /// a member of enumType. A property with two such attributes yields two maps, and a
        /// property with none yields no map.
        /// </summary>
        internal static IEnumerable<IB1BusinessObjectPropertyMap> GetPropertyMaps(Type type, IDictionary<string, B1BusinessObjectPropertyInformation> allB1BusinessObjectPropertyInformation, Type enumType, bool ignoreReadOnlyProperties)
        {
            var result = new List<IB1BusinessObjectPropertyMap>();

            var bolPropertyInfo = type.GetProperties();
            foreach(var propertyInfo in bolPropertyInfo)
            {
                var boPropertyAttibutes = propertyInfo.GetCustomAttributes(typeof(B1BusinessObjectProperty), true);
                // Each raw attribute is first turned into a B1BusinessObjectProperty carrying its
                // integer, UDF id, Validate flag and the matching metadata.
                foreach(var boPropertyAttribute in boPropertyAttibutes.Select(propertyAttibute => GetAttributeInformation(propertyAttibute, allB1BusinessObjectPropertyInformation, enumType)))
                {
                    // The value type is derived from the property's declared type by
                    // ObjectGeneratorHelper.GetTypeOfProperty. TypeAsInteger, UdfUid and Validate
                    // come from the attribute.
                    result.Add(new B1BusinessObjectPropertyMap(propertyInfo, boPropertyAttribute.TypeAsInteger, boPropertyAttribute.B1BusinessObjectPropertyInformation, boPropertyAttribute.UdfUid, ObjectGeneratorHelper.GetTypeOfProperty(propertyInfo), boPropertyAttribute.Validate));
                }
            }

            // When read-only entries are kept, the list is returned as is. Otherwise a filtered
            // copy drops every map whose metadata has ReadOnly set.
            if(!ignoreReadOnlyProperties)
                return result;

            return result.Where(x => x.B1BusinessObjectPropertyInformation.ReadOnly == false).ToList();
        }

        /// <summary>
        /// Returns the first map whose TypeAsInteger equals the given number, or null when none
        /// does. Each element checked must be a B1BusinessObjectPropertyMap, because Cast throws on
        /// any other implementation reached before a match.
        /// </summary>
        internal static B1BusinessObjectPropertyMap GetPropertyMapEntry(IEnumerable<IB1BusinessObjectPropertyMap> b1BusinessObjectPropertyMaps, int propertyTypeIntegerValue)
        {
            return b1BusinessObjectPropertyMaps.Cast<B1BusinessObjectPropertyMap>().FirstOrDefault(x => x.TypeAsInteger == propertyTypeIntegerValue);
        }

        /// <summary>
        /// Reads TypeAsInteger (a non-public instance property), UdfUid and Validate from the
        /// attribute by name. Any attribute passed in must expose all three, or GetProperty returns
        /// null and the following GetValue call throws.
        /// </summary>
        private static B1BusinessObjectProperty GetAttributeInformation(object propertyAttibute, IDictionary<string, B1BusinessObjectPropertyInformation> allB1BusinessObjectPropertyInformation, Type enumType)
        {
            var typeAsInteger = (int)propertyAttibute.GetType().GetProperty("TypeAsInteger", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(propertyAttibute, null);
            var udfUid = (string)propertyAttibute.GetType().GetProperty("UdfUid").GetValue(propertyAttibute, null);
            var validate = (bool)propertyAttibute.GetType().GetProperty("Validate").GetValue(propertyAttibute, null);

            // Enum.GetName returns null when the integer is not a defined member. In that case, or
            // when the dictionary lacks the name, the default metadata with Unknown kind and
            // length -1 is kept.
            var name = Enum.GetName(enumType, typeAsInteger);

            var b1BusinessObjectPropertyInformation = new B1BusinessObjectPropertyInformation(null, null, B1BusinessObjectPropertyValueType.Unknown, -1, false, false, "", "");
            if(name != null && allB1BusinessObjectPropertyInformation.ContainsKey(name))
                b1BusinessObjectPropertyInformation = allB1BusinessObjectPropertyInformation[name];

            return new B1BusinessObjectProperty(typeAsInteger, udfUid, validate, b1BusinessObjectPropertyInformation);
        }

        internal static IEnumerable<IB1BusinessObjectPropertyMap> GetPropertyMapFromMapEntry(B1BusinessObjectPropertyMap headerLineMap, Type enumType, bool ignoreReadOnlyProperties)
        {
            // The mapped property's type must be generic, and its first type argument is taken as
            // the line type: for example, List<T> gives T. A non-generic type makes the index
            // fail.
            var lineType = headerLineMap.PropertyInfo.PropertyType.GetGenericArguments()[0];
            // The metadata dictionary is rebuilt from enumType on every call rather than passed
            // in, and the same read-only filter rule applies to the line maps.
            var subB1BusinessObjectPropertyMaps = GetPropertyMaps(lineType, GetAllB1BusinessObjectPropertyInformation(enumType), enumType, ignoreReadOnlyProperties);
            return subB1BusinessObjectPropertyMaps;
        }

        #endregion
    }
}
