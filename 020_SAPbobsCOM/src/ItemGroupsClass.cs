/*
 * Wraps an item-group COM object so .NET code can create it by CLSID and call its methods, each an
 * InternalCall extern whose work is done by the COM object. The group key is an int, and the XML
 * methods return BSTR text or write it to a file. Add, Update and Remove return the COM method's
 * int result without this class inspecting it.
 */
namespace SAPbobsCOM
{
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


    /// <summary>
    /// The CoClass ItemGroupsClass.
    /// </summary>
    /// <guid>{5F2AE736-E6D3-4D3A-BCB5-F9EE3A45872A}</guid>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("5F2AE736-E6D3-4D3A-BCB5-F9EE3A45872A")]
    public partial class ItemGroupsClass : IItemGroups, ItemGroups {
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(42)]
        public virtual extern int Add();

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(43)]
        public virtual extern int Update();

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(44)]
        public virtual extern int Remove();

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(45)]
        public virtual extern bool GetByKey([In] int GroupCode);

        /// <summary>
        /// FileName goes in and comes back as a BSTR, so the variable passed by reference may be
        /// replaced by the call.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(46)]
        public virtual extern void SaveXML([MarshalAs(UnmanagedType.BStr), In, Out] ref string FileName);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(49)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetAsXML();

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(50)]
        public virtual extern void SaveToFile([MarshalAs(UnmanagedType.BStr), In] string FileName);
    }
}
