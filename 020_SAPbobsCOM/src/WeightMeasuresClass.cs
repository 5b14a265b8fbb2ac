/*
 * Exposes a COM class to managed code: construction activates the COM class under the Guid below,
 * and every extern member is a stub that the runtime forwards to it, with no managed fields
 * holding state. Its members and dispatch identifiers 1, 2, 3, 6, 7 and 8 line up with
 * WarehouseLocationsClass, and it adds Remove at 9, so the two can be kept in step when edited.
 */
namespace SAPbobsCOM
{


    /// <summary>
    /// The attributes appear in a different order than in WarehousesClass, but attribute order has
    /// no effect; the Guid alone selects which COM class is activated.
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.TypeLibType((System.Int16)2)]
    [System.Runtime.InteropServices.Guid("701AB128-130F-4ECA-B477-EDAC4B7C875A")]
    [System.Runtime.InteropServices.ClassInterface((short)0)]
	public class WeightMeasuresClass : WeightMeasures, IWeightMeasures
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1)]
        public extern virtual void SaveToFile([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] [System.Runtime.InteropServices.In] string bstrFileName);



        /// <summary>
        /// In/Out ref BSTR: on return the caller's variable holds whatever string the COM method
        /// left in it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(2)]
        public extern virtual void SaveXML([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] [System.Runtime.InteropServices.In] [System.Runtime.InteropServices.Out] ref string pbstrFileName);



        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(3)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public extern virtual string GetAsXML();



        /// <summary>
        /// The unit code is a by-value int passed In, and the bool comes back from the COM method.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(6)]
        public extern virtual bool GetByKey([System.Runtime.InteropServices.In] int lUnitCode);



        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(7)]
        public extern virtual int Add();



        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(8)]
        public extern virtual int Update();



        /// <summary>
        /// Remove has no parameters, so it can only work from state that the COM object already
        /// holds.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(9)]
        public extern virtual int Remove();

    }

}
