/*
 * Wraps a landed-cost code COM object activated by its CLSID, and each extern method runs in it.
 * Records are keyed by a BSTR string code, not an int. Only Add and Update are declared for
 * changes, and both return the COM method's int result unchecked.
 */
namespace SAPbobsCOM
{
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


    /// <summary>
    /// The CoClass LandedCostsCodesClass.
    /// </summary>
    /// <guid>{52E836D1-B708-41C5-850C-624B33BB2BE3}</guid>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("52E836D1-B708-41C5-850C-624B33BB2BE3")]
    public class LandedCostsCodesClass : ILandedCostsCodes, LandedCostsCodes {
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(1)]
        public virtual extern void SaveToFile([MarshalAs(UnmanagedType.BStr), In] string bstrFileName);

        /// <summary>
        /// Unlike SaveToFile, the name is passed by reference in and out, so the caller's string
        /// may be replaced.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern void SaveXML([MarshalAs(UnmanagedType.BStr), In, Out] ref string pbstrFileName);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetAsXML();

        /// <summary>
        /// A null bstrCode is sent to COM as a null BSTR.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(6)]
        public virtual extern bool GetByKey([MarshalAs(UnmanagedType.BStr), In] string bstrCode);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(7)]
        public virtual extern int Add();

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(8)]
        public virtual extern int Update();
    }
}
