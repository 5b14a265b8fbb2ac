/*
 * Enumerations used by the rule model: SQL structure kinds, a three-state flag, comparison
 * operators, condition kinds and form-mode filters.
 */
namespace ValidationSystem.Model
{
    public enum SqlStructures
    {
        None = 0,
        If = 1,
        IfElse = 2,
        CaseSimple = 3,
        CaseAdvanced = 4
    }

    /// <summary>
    /// Except for SqlStructures, values are implicit and count up from zero, so reordering members
    /// changes their numbers.
    /// </summary>
    public enum Validation3State
    {
        Ignore,
        True,
        False
    }

    public enum ValidationComparer
    {
        LessThan,
        Equal,
        NotEqual,
        GreaterThan,
        LessThanOrEqual,
        GreaterThanOrEqual,
        Contains,
        NotContains,
        StartsWith,
        EndsWith,
        NotStartWith,
        NotEndsWith
    }

    public enum ValidationConditionType
    {
        Simple,
        Advanced,
        NoCondition
    }

    public enum ValidationFormMode
    {
        All,
        Add,
        Find,
        Ok,
        Update,
        AddAndUpdate,
        AddAndOkAndUpdate,
        OkAndUpdate,
        History,
        ReadOnly,
        OkAndHistory,
        OkAndReadOnly,
        OkAndHistoryAndReadOnly
    }
}
