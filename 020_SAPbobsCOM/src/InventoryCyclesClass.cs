/*
 * Lets .NET code create and drive an inventory-cycle COM object. Constructing the class activates
 * the COM class with the given CLSID. Each extern method is marked InternalCall and has no managed
 * body, so the runtime forwards the call to that object, where all state is kept.
 */
namespace SAPbobsCOM
{
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

    /// <summary>
    /// The CoClass InventoryCyclesClass.
    /// </summary>
    /// <guid>{A9FD63E5-C131-4554-975C-7D8C5C0A2A0A}</guid>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("A9FD63E5-C131-4554-975C-7D8C5C0A2A0A")]
    public class InventoryCyclesClass : IInventoryCycles, InventoryCycles {
        /// <summary>
        /// The DispId must match the type library, because late-bound IDispatch callers pick the
        /// member by this number and would otherwise reach the wrong one.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(1)]
        public virtual extern void SaveToFile([MarshalAs(UnmanagedType.BStr), In] string bstrFileName);

        /// <summary>
        /// The name is marshaled in and back out as a BSTR, so the caller's variable may hold a
        /// different string afterwards.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern void SaveXML([MarshalAs(UnmanagedType.BStr), In, Out] ref string pbstrFileName);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetAsXML();

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(6)]
        public virtual extern bool GetByKey([In] int lCode);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(7)]
        public virtual extern int Add();

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(8)]
        public virtual extern int Update();

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(9)]
        public virtual extern int Remove();
    }
}
