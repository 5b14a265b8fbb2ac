/*
 * Wraps a knowledge-base solution COM object created by CLSID, with every extern method executed
 * inside it. Solutions are keyed by an int. Add, Update, Remove and Close return the COM method's
 * int result for the caller to check, and the XML methods return BSTR text or write a file. No
 * Cancel is declared, unlike the item and journal-entry classes.
 */
namespace SAPbobsCOM
{
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


    /// <summary>
    /// The CoClass KnowledgeBaseSolutionsClass.
    /// </summary>
    /// <guid>{7A042067-2E94-48B5-A7CB-3534F6223B35}</guid>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("7A042067-2E94-48B5-A7CB-3534F6223B35")]
    public class KnowledgeBaseSolutionsClass : IKnowledgeBaseSolutions, KnowledgeBaseSolutions {
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(1)]
        public virtual extern int Add();

        /// <summary>
        /// FileName is passed in and copied back as a BSTR, so the caller's variable can change.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern void SaveXML([MarshalAs(UnmanagedType.BStr), In, Out] ref string FileName);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public virtual extern int Update();

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(4)]
        public virtual extern int Remove();

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(5)]
        public virtual extern bool GetByKey([In] int SolutionCode);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(21)]
        public virtual extern int Close();

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(62)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetAsXML();

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(63)]
        public virtual extern void SaveToFile([MarshalAs(UnmanagedType.BStr), In] string FileName);
    }
}
