/*
 * Wraps a line-based COM object through three void methods. SetCurrentLine takes an int line
 * number, while Add and Delete take no arguments, so they work on the line state kept inside the
 * COM object.
 */
namespace SAPbobsCOM
{
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


    /// <summary>
    /// The CoClass Items_PreferredVendorsClass.
    /// </summary>
    /// <guid>{03826AF0-3BF7-4C97-B1F1-D5B2CCE19621}</guid>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("03826AF0-3BF7-4C97-B1F1-D5B2CCE19621")]
    public class Items_PreferredVendorsClass : IItems_PreferredVendors, Items_PreferredVendors {
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public virtual extern void SetCurrentLine(int LineNum);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(4)]
        public virtual extern void Add();

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(5)]
        public virtual extern void Delete();
    }
}
