/*
 * Wraps a COM lines object with two void methods: SetCurrentLine takes an int line number and Add
 * takes none. Both act on state inside the COM object and report failure only through exceptions
 * raised from COM errors.
 */
namespace SAPbobsCOM
{
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


    /// <summary>
    /// The CoClass JournalEntries_LinesClass.
    /// </summary>
    /// <guid>{70BFE200-77E9-4D02-B0E6-49800F3E9AD2}</guid>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("70BFE200-77E9-4D02-B0E6-49800F3E9AD2")]
    public class JournalEntries_LinesClass : IJournalEntries_Lines, JournalEntries_Lines {
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public virtual extern void SetCurrentLine(int LineNum);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(4)]
        public virtual extern void Add();
    }
}
