/*
 * Assertion and implicit-use annotation enums. In the flags enums, Default combines bits: 7 is
 * Access|Assign|Instantiated (1|2|4), and WithMembers 3 is Itself|Members (1|2).
 */
using System;

namespace JetBrains.Annotations
{
    public enum AssertionConditionType
    {
        IS_TRUE = 0,
        IS_FALSE = 1,
        IS_NULL = 2,
        IS_NOT_NULL = 3,
    }

    [Flags]
    public enum ImplicitUseKindFlags
    {
        Default = 7,
        Access = 1,
        Assign = 2,
        Instantiated = 4,
    }

    [Flags]
    public enum ImplicitUseTargetFlags
    {
        Default = 1,
        Itself = 1,
        Members = 2,
        WithMembers = 3,
    }
}
