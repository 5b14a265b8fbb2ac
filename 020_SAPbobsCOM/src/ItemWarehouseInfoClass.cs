/*
 * Wraps a line-based COM object created by CLSID. SetCurrentLine passes an int line number to it,
 * while Add and Delete take no arguments and return nothing, so they act on whatever state the COM
 * object holds.
 */
namespace SAPbobsCOM
{
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


    /// <summary>
    /// The CoClass ItemWarehouseInfoClass.
    /// </summary>
    /// <guid>{494EAB50-0ED0-4773-8BCF-9F769A80B6BC}</guid>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("494EAB50-0ED0-4773-8BCF-9F769A80B6BC")]
    public partial class ItemWarehouseInfoClass : IItemWarehouseInfo, ItemWarehouseInfo {
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(1)]
        public virtual extern void Add();

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public virtual extern void SetCurrentLine(int LineNum);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(61)]
        public virtual extern void Delete();
    }
}
