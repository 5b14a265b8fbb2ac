/*
 * Both enums number their members explicitly from 1, so the default value 0 names no member of
 * either.
 */
using System;

namespace SBO.Feedback.Model
{
    public enum ValueType
    {
        String = 1,
        Integer = 2,
        Double = 3,
        DateTime = 4,
        Boolean = 5
    }

    public enum Operation
    {
        Overwrite = 1,
        Append = 2,
        Sum = 3,
        Count = 4,
        Set = 5
    }
}
