/*
 * Binds managed code to a COM class: creating WarehouseLocationsClass with new activates the COM
 * class whose CLSID is the Guid below, and every method is an extern stub with no managed body,
 * which the runtime forwards to that COM instance. The class declares no fields, so all record
 * state between calls is held by the COM object.
 */
namespace SAPbobsCOM
{


    /// <summary>
    /// TypeLibType 2 is TypeLibTypeFlags.FCanCreate and ClassInterface 0 is
    /// ClassInterfaceType.None, so no class interface is generated and callers reach members
    /// through the implemented interfaces.
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.TypeLibType((System.Int16)2)]
    [System.Runtime.InteropServices.Guid("000DE7D3-9F70-4BA6-BDE0-F4FFFDD7813E")]
    [System.Runtime.InteropServices.ClassInterface((short)0)]
    public class WarehouseLocationsClass : WarehouseLocations, IWarehouseLocations
    {
        /// <summary>
        /// InternalCall plus extern means the runtime supplies the body by calling into the COM
        /// object. DispId is the identifier used for late-bound calls, so it must keep matching the
        /// COM type's numbering.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1)]
        public extern virtual void SaveToFile([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] [System.Runtime.InteropServices.In] string bstrFileName);



        /// <summary>
        /// The ref string is marshalled In and Out as a BSTR: the COM side receives the caller's
        /// value, and whatever it writes back replaces the caller's variable when the call returns.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(2)]
        public extern virtual void SaveXML([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] [System.Runtime.InteropServices.In] [System.Runtime.InteropServices.Out] ref string pbstrFileName);



        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(3)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public extern virtual string GetAsXML();



        /// <summary>
        /// The key here is a plain int, unlike the string keys used by WarehousesClass and
        /// WithholdingTaxCodesClass.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(6)]
        public extern virtual bool GetByKey([System.Runtime.InteropServices.In] int lCode);



        /// <summary>
        /// The int result is passed back without being inspected here, so any check of it is left
        /// to the caller.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(7)]
        public extern virtual int Add();



        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(8)]
        public extern virtual int Update();

    }

}
