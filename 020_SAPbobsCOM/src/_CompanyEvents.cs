/*
 * Describes a COM dispinterface with one method, ProgressIndicator, and a delegate with the same
 * two-int signature for managed handlers.
 */
namespace SAPbobsCOM
{


    /// <summary>
    /// ComVisible(false) keeps this delegate out of COM. Its parameters mirror ProgressIndicator,
    /// so a handler receives the same two values.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void _ICompanyEvents_ProgressIndicatorEventHandler([System.Runtime.InteropServices.In] int MaxValue, [System.Runtime.InteropServices.In] int CurrentValue);



    /// <summary>
    /// TypeLibType 4096 is FDispatchable and InterfaceType 2 is InterfaceIsIDispatch, so calls
    /// arrive through IDispatch by dispatch identifier, here 1.
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.TypeLibType((System.Int16)4096)]
    [System.Runtime.InteropServices.Guid("57B97799-106E-4EA3-8203-1B30B6B7D463")]
    [System.Runtime.InteropServices.InterfaceType((short)2)]
    public interface _ICompanyEvents
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1)]
        void ProgressIndicator([System.Runtime.InteropServices.In] int MaxValue, [System.Runtime.InteropServices.In] int CurrentValue);

    }

}
