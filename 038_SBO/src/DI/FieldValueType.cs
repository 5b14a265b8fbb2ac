/*
 * Field value kinds. The members are implicitly numbered 0 to 5 in declaration order.
 */
using System;

namespace SBO.DI
{
    public enum FieldValueType
    {
        String,
        Integer,
        Double,
        DateTime,
        B1Time,
        Boolean
    }
}
