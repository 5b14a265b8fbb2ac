/*
 * Wraps a journal-entry COM object created from its CLSID, and each extern method is executed by
 * that object. It combines record calls keyed by an int (GetByKey, Add, Update, Remove, Cancel,
 * Close) with SetCurrentLine, which passes a line number. The int results of the record calls go
 * back to the caller unchecked. XML export returns text or writes a file.
 */
namespace SAPbobsCOM
{
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


    /// <summary>
    /// The CoClass JournalEntriesClass.
    /// </summary>
    /// <guid>{6E3987D0-11D5-4A95-B5B7-E5BCFE88E060}</guid>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("6E3987D0-11D5-4A95-B5B7-E5BCFE88E060")]
    public class JournalEntriesClass : IJournalEntries, JournalEntries {
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public virtual extern int Add();

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(4)]
        public virtual extern bool GetByKey(int JdtNum);

        /// <summary>
        /// Marshaled as an in/out BSTR, so FileName may hold a different string after the call
        /// returns.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(16)]
        public virtual extern void SaveXML([MarshalAs(UnmanagedType.BStr), In, Out] ref string FileName);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(17)]
        public virtual extern int Update();

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(18)]
        public virtual extern int Remove();

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(19)]
        public virtual extern int Cancel();

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(20)]
        public virtual extern int Close();

        /// <summary>
        /// The line number travels by value, marked [In], and DispId 26 must match the type library
        /// for late-bound callers.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(26)]
        public virtual extern void SetCurrentLine([In] int LineNum);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(30)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetAsXML();

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(31)]
        public virtual extern void SaveToFile([MarshalAs(UnmanagedType.BStr), In] string FileName);
    }
}
