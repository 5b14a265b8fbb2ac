/*
 * Wraps a COM class for managed callers: new activates the COM class registered under the Guid
 * below, and each extern method is forwarded through interop to that instance, with no managed
 * state. Its dispatch identifiers run from 50 upward, while most sibling wrappers start at 1, so
 * identifiers cannot be copied between these classes.
 */
namespace SAPbobsCOM
{


    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.TypeLibType((System.Int16)2)]
    [System.Runtime.InteropServices.ClassInterface((short)0)]
    [System.Runtime.InteropServices.Guid("57544A70-71BC-4A35-B018-BB43DD24941A")]
    public partial class WarehousesClass : Warehouses, IWarehouses
    {
        /// <summary>
        /// Add, Update and Remove take no arguments, so any data they act on can only come from
        /// state the COM object already holds; each returns the COM call's int unexamined.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(50)]
        public extern virtual int Add();



        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(51)]
        public extern virtual int Update();



        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(52)]
        public extern virtual int Remove();



        /// <summary>
        /// Lookup uses a string code marshalled In as a BSTR, not a number as in
        /// WarehouseLocationsClass.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(53)]
        public extern virtual bool GetByKey([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] [System.Runtime.InteropServices.In] string WhsCode);



        /// <summary>
        /// The value passed is sent to the COM side, and the caller's variable is overwritten with
        /// whatever string comes back.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(54)]
        public extern virtual void SaveXML([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] [System.Runtime.InteropServices.In] [System.Runtime.InteropServices.Out] ref string FileName);



        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(57)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public extern virtual string GetAsXML();



        /// <summary>
        /// The file name is In only and passed by value, so unlike SaveXML the caller's string
        /// variable is never replaced.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(58)]
        public extern virtual void SaveToFile([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] [System.Runtime.InteropServices.In] string FileName);

    }

}
