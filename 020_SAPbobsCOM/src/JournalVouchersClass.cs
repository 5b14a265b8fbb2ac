/*
 * Wraps a COM object created from its CLSID that declares only Add, whose int result is passed
 * back to the caller without being checked here.
 */
namespace SAPbobsCOM
{
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


    /// <summary>
    /// The CoClass JournalVouchersClass.
    /// </summary>
    /// <guid>{FC75103E-6EAA-4246-A097-B6F81E9DD4A3}</guid>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("FC75103E-6EAA-4246-A097-B6F81E9DD4A3")]
    public class JournalVouchersClass : IJournalVouchers, JournalVouchers {
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(1)]
        public virtual extern int Add();
    }
}
