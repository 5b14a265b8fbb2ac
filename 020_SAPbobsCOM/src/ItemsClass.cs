/*
 * Wraps an item-record COM object created from its CLSID, and every extern method is executed by
 * that object. Records are keyed by a string code marshaled as a BSTR, unlike the int keys of most
 * classes here. Add, Update, Remove, Cancel and Close return the COM method's int result
 * unexamined. The XML methods either return BSTR text or write it to a file.
 */
namespace SAPbobsCOM
{
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


    /// <summary>
    /// The CoClass ItemsClass.
    /// </summary>
    /// <guid>{210393EC-DEF3-4E55-965C-C2891393A73C}</guid>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("210393EC-DEF3-4E55-965C-C2891393A73C")]
    public partial class ItemsClass : IItems, Items {
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern int Add();

        /// <summary>
        /// The item code is converted to a BSTR, and a null string arrives on the COM side as a
        /// null BSTR.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public virtual extern bool GetByKey([MarshalAs(UnmanagedType.BStr)] string ItemCode);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(39)]
        public virtual extern void SaveXML([MarshalAs(UnmanagedType.BStr), In, Out] ref string FileName);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(40)]
        public virtual extern int Update();

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(46)]
        public virtual extern int Remove();

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(47)]
        public virtual extern int Cancel();

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(48)]
        public virtual extern int Close();

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(133)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetAsXML();

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(134)]
        public virtual extern void SaveToFile([MarshalAs(UnmanagedType.BStr), In] string FileName);
    }
}
