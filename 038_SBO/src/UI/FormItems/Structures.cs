/*
 * Two code enums: the load-method values start at 1, so their default 0 names no member.
 */
using System;
using System.ComponentModel;

namespace SBO.UI.FormItems
{
    public enum B1DataTableLoadMethod
    {
        Code = 1,
        Xml = 2
    }

    /// <summary>
    /// Numbered from 0, so this enum's default is SingleRowAdded.
    /// </summary>
    public enum UpdateRowHeaderNumbersReasonForUpdate
    {
        [Description("Single row added")]
        SingleRowAdded = 0,

        [Description("Multiple rows added")]
        MultipleRowsAdded = 1,

        [Description("Remove")]
        Remove = 2,

        [Description("Remove")]
        Load = 3
    }
}
