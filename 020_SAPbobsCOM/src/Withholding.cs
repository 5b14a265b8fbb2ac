/*
 * Declares withholding-tax types shared with the COM library: three enums whose integer values
 * cross the interop boundary as plain numbers, a class with string-key lookup, add, update, remove
 * and XML export, and three classes exposing only Add and SetCurrentLine. None of the classes has
 * fields. Each is a ComImport wrapper: new activates the COM class registered under its Guid, and
 * the runtime forwards its extern methods to that object.
 */
namespace SAPbobsCOM
{


    /// <summary>
    /// The Guid gives the enum its type-library identity. The explicit values 0 to 2 are what the
    /// COM side receives, so reordering members is harmless, but renumbering them changes their
    /// meaning at the boundary.
    /// </summary>
    [System.Runtime.InteropServices.Guid("4F1E177D-8E7F-4F05-9669-94804978A591")]
    public enum WithholdingTaxCodeBaseTypeEnum
    {

        wtcbt_Gross = 0,

        wtcbt_Net = 1,

        wtcbt_VAT = 2, 
    }



    /// <summary>
    /// Only 0 and 1 are named, but C# lets any int be cast to this enum without error, so a value
    /// such as 5 would reach COM unchanged.
    /// </summary>
    [System.Runtime.InteropServices.Guid("B112284C-3DE7-4AE3-A4C4-A81F7AE7F689")]
    public enum WithholdingTaxCodeCategoryEnum
    {

        wtcc_Invoice = 0,

        wtcc_Payment = 1, 
    }



    /// <summary>
    /// Members use dispatch identifiers 1, 2, 3, 6, 7, 8 and 9. The three int-returning write
    /// methods take no arguments and hand back the COM result unexamined.
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.TypeLibType((System.Int16)2)]
    [System.Runtime.InteropServices.ClassInterface((short)0)]
    [System.Runtime.InteropServices.Guid("DB78F75E-A7AB-4DEC-A2CF-62ACE2A3E27F")]
    public class WithholdingTaxCodesClass : WithholdingTaxCodes, IWithholdingTaxCodes
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1)]
        public extern virtual void SaveToFile([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] [System.Runtime.InteropServices.In] string bstrFileName);



        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(2)]
        public extern virtual void SaveXML([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] [System.Runtime.InteropServices.In] [System.Runtime.InteropServices.Out] ref string pbstrFileName);



        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(3)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public extern virtual string GetAsXML();



        /// <summary>
        /// The code is marshalled In as a BSTR; a null string goes to COM as a null BSTR and is not
        /// rejected here.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(6)]
        public extern virtual bool GetByKey([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] [System.Runtime.InteropServices.In] string bstrWtCode);



        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(7)]
        public extern virtual int Add();



        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(8)]
        public extern virtual int Update();



        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(9)]
        public extern virtual int Remove();

    }



    /// <summary>
    /// Add here returns void, unlike the header class's int-returning Add, so the caller gets no
    /// result value back; under default interop signature handling, a failure HRESULT is raised as
    /// an exception.
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.TypeLibType((System.Int16)2)]
    [System.Runtime.InteropServices.Guid("68C30771-F870-4567-8F0A-D7E21756D2BB")]
    [System.Runtime.InteropServices.ClassInterface((short)0)]
    public class WithholdingTaxCodes_LinesClass : WithholdingTaxCodes_Lines, IWithholdingTaxCodes_Lines
    {
        /// <summary>
        /// Parameterless and void, so the caller receives no line number from it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1)]
        public extern virtual void Add();



        /// <summary>
        /// LineNum is passed as a plain int with no range check in the wrapper, so an out-of-range
        /// value reaches the COM object as given.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(2)]
        public extern virtual void SetCurrentLine(int LineNum);

    }



    /// <summary>
    /// SetCurrentLine uses dispatch identifier 20 and Add uses 21, rather than the 2 and 1 in
    /// WithholdingTaxCodes_LinesClass, so identifiers are per interface and must not be unified.
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.TypeLibType((System.Int16)2)]
    [System.Runtime.InteropServices.ClassInterface((short)0)]
    [System.Runtime.InteropServices.Guid("F00B2064-7046-4E6A-9286-1284170CFA80")]
    public class WithholdingTaxDataClass : WithholdingTaxData, IWithholdingTaxData
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(20)]
        public extern virtual void SetCurrentLine(int LineNum);



        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(21)]
        public extern virtual void Add();

    }



    /// <summary>
    /// This class has the same members and identifiers as WithholdingTaxDataClass; only the Guid
    /// and the implemented interfaces differ, and these decide which COM class is created.
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.TypeLibType((System.Int16)2)]
    [System.Runtime.InteropServices.Guid("95AF3307-477A-4189-A934-CC32F18264F7")]
    [System.Runtime.InteropServices.ClassInterface((short)0)]
    public class WithholdingTaxLinesClass : WithholdingTaxLines, IWithholdingTaxLines
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(20)]
        public extern virtual void SetCurrentLine(int LineNum);



        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(21)]
        public extern virtual void Add();

    }



    /// <summary>
    /// Values 0 and 1 travel to COM as integers, so new members need fresh numbers rather than
    /// reuse of these.
    /// </summary>
    [System.Runtime.InteropServices.Guid("1FF13061-9F5A-433D-8C40-05E4A8099826")]
    public enum WithholdingTypeEnum
    {

        wt_VatWithholding = 0,

        wt_IncomeTaxWithholding = 1, 
    }

}
