/*
 * Wraps a COM collection of Layer objects that .NET code can index and enumerate. Item returns a
 * Layer for a VARIANT index, Add returns a Layer interface, and GetEnumerator lets foreach walk
 * the collection. The collection can also be exported as XML text or to a file.
 */
namespace SAPbobsCOM
{
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


    /// <summary>
    /// The CoClass LayersClass.
    /// </summary>
    /// <guid>{43885104-EC53-4FF2-965B-BA783636A33E}</guid>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    [DefaultMember("Item")]
    [Guid("43885104-EC53-4FF2-965B-BA783636A33E")]
    public class LayersClass : ILayers, Layers, System.Collections.IEnumerable {
        /// <summary>
        /// DispId -4 is the COM new-enumerator identifier. The custom marshaler turns the
        /// IEnumVARIANT the object returns into a managed IEnumerator, which is what lets foreach
        /// work on this class.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [TypeLibFunc(TypeLibFuncFlags.FRestricted)]
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers" +
            ", Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public virtual extern System.Collections.IEnumerator GetEnumerator();

        /// <summary>
        /// DispId 0 marks the default member for late binding, matching DefaultMember("Item"). The
        /// index is sent as a VARIANT, so any value that fits a VARIANT may be passed, and the COM
        /// object decides what it accepts.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(0)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern Layer Item([In, MarshalAs(UnmanagedType.Struct)] object vtIndex);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(2)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern Layer Add();

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public virtual extern void ToXMLFile([MarshalAs(UnmanagedType.BStr), In] string bstrFileName);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(4)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string ToXMLString();

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(5)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetXMLSchema();
    }
}
