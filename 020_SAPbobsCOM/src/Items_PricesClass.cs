/*
 * Wraps a COM object whose only declared method, SetCurrentLine, passes an int line number to it;
 * construction activates the COM class by its CLSID.
 */
namespace SAPbobsCOM
{
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


    /// <summary>
    /// The CoClass Items_PricesClass.
    /// </summary>
    /// <guid>{5C63DF2C-6C18-4447-A9BB-B6277EF0DAF2}</guid>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("5C63DF2C-6C18-4447-A9BB-B6277EF0DAF2")]
    public partial class Items_PricesClass : IItems_Prices, Items_Prices {
        /// <summary>
        /// Declared without [In], the int still travels to COM by value.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public virtual extern void SetCurrentLine(int LineNum);
    }
}
