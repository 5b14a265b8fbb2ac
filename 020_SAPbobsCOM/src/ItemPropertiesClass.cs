/*
 * Wraps an item-properties COM object created from its CLSID, and each extern method runs in that
 * object. Unlike the item-group class, it declares only GetByKey, Update and XML output, with no
 * Add or Remove.
 */
namespace SAPbobsCOM
{
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


    /// <summary>
    /// The CoClass ItemPropertiesClass.
    /// </summary>
    /// <guid>{91CC17DA-3F2C-464A-8060-8338ADD207DA}</guid>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("91CC17DA-3F2C-464A-8060-8338ADD207DA")]
    public class ItemPropertiesClass : IItemProperties, ItemProperties {
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(1)]
        public virtual extern void SaveToFile([MarshalAs(UnmanagedType.BStr), In] string bstrFileName);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern void SaveXML([MarshalAs(UnmanagedType.BStr), In, Out] ref string pbstrFileName);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetAsXML();

        /// <summary>
        /// The group code crosses to COM as an int marked [In], passed by value only.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(6)]
        public virtual extern bool GetByKey([In] int lGroupCode);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(8)]
        public virtual extern int Update();
    }
}
