/*
 * Declares two COM wrappers: a class exposing only Add and SetCurrentLine, and a class with
 * lookup, add, update, cancel and XML export. Both are ComImport classes without fields:
 * construction activates the COM class under each Guid, and every extern call is forwarded by the
 * runtime. In the second class, Add, Update and Cancel are the three methods that return an int.
 */
namespace SAPbobsCOM
{


    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.TypeLibType((System.Int16)2)]
    [System.Runtime.InteropServices.ClassInterface((short)0)]
    [System.Runtime.InteropServices.Guid("457F56A9-7F85-4ABF-91A4-5384A0CED40C")]
    public class WorkOrder_LinesClass : WorkOrder_Lines, IWorkOrder_Lines
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1)]
        public extern virtual void Add();



        /// <summary>
        /// SetCurrentLine uses dispatch identifier 3, not 2 as in the withholding line classes, so
        /// identifiers cannot be inferred from method names.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(3)]
        public extern virtual void SetCurrentLine(int LineNum);

    }



    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.TypeLibType((System.Int16)2)]
    [System.Runtime.InteropServices.ClassInterface((short)0)]
    [System.Runtime.InteropServices.Guid("0C610415-1BAF-4B92-B485-23D9F3E5AA9E")]
    public class WorkOrdersClass : WorkOrders, IWorkOrders
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1)]
        public extern virtual int Add();



        /// <summary>
        /// No In attribute appears on this key, but a by-value int flows only into the call either
        /// way, so it behaves like the other int lookups.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(2)]
        public extern virtual bool GetByKey(int WkoKey);



        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(3)]
        public extern virtual int Update();



        /// <summary>
        /// The In/Out ref BSTR lets the COM side replace the caller's string on return.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(5)]
        public extern virtual void SaveXML([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] [System.Runtime.InteropServices.In] [System.Runtime.InteropServices.Out] ref string FileName);



        /// <summary>
        /// Cancel takes no arguments and returns the COM call's int unexamined, like Add and
        /// Update.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(30)]
        public extern virtual int Cancel();



        /// <summary>
        /// The BSTR result is converted to a managed string, while SaveToFile at identifier 35
        /// writes out instead of returning text.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(34)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public extern virtual string GetAsXML();



        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(35)]
        public extern virtual void SaveToFile([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] [System.Runtime.InteropServices.In] string FileName);

    }

}
