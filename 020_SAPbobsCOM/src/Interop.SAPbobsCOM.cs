/*
 * Declares managed wrappers for COM coclasses that hold tax report data, and the integer enums
 * used with them. There are five single-object classes (document, filter, filter params, group,
 * series) and five collection classes, and none of them keeps managed state. Each extern method
 * forwards to the COM object through the interfaces in the class's base list. The runtime converts
 * strings to BSTRs, indexes to VARIANTs and returned interface pointers to runtime-callable
 * wrappers. Collections offer Item, Add, enumeration and XML export, while the single-object
 * classes also reload themselves from XML. A failing HRESULT reaches the caller as an exception,
 * not as a return code.
 */
namespace SAPbobsCOM
{
	/// <summary>
	/// ComImport with this Guid makes `new` ask COM for the object registered under that CLSID, so
	/// the Guid must match the registration exactly. TypeLibType flag 2 (FCanCreate) marks the
	/// coclass as creatable. ClassInterfaceType.None means no class interface is generated, so
	/// members are reached through the interfaces in the base list.
	/// </summary>
	[System.Runtime.InteropServices.ComImportAttribute()]
	[System.Runtime.InteropServices.GuidAttribute("48528290-6FDA-4F13-ABDE-8B3DE992ACCA")]
	[System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(2)))]
	[System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
	[System.Reflection.DefaultMemberAttribute("Item")]
	public class TaxReportBusinessPartnersClass : SAPbobsCOM.ITaxReportBusinessPartners, SAPbobsCOM.TaxReportBusinessPartners, System.Collections.IEnumerable
	{
		
		/// <summary>
		/// DispId -4 is the standard DISPID_NEWENUM, through which COM hands out an IEnumVARIANT.
		/// The custom marshaler wraps that as an IEnumerator so foreach works over the collection.
		/// Items arrive as plain objects whose type is set by the COM enumerator. TypeLibFunc flag
		/// 1 (FRestricted) only hides the member from type-library browsers.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler" +
			", CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d" +
			"50a3a")]
		[System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(1)))]
		[System.Runtime.InteropServices.DispIdAttribute(-4)]
		public virtual extern System.Collections.IEnumerator GetEnumerator();
		
		/// <summary>
		/// DispId 0 is DISPID_VALUE, and with DefaultMember("Item") on the class this is the
		/// indexer that late-bound callers reach by default. vtIndex is marshaled as a VARIANT
		/// (UnmanagedType.Struct on an object), so a boxed int or string keeps its type on the way
		/// across. Which index forms are accepted, and what happens out of range, is decided by the
		/// COM object, and a failure comes back as an exception.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
		[System.Runtime.InteropServices.DispIdAttribute(0)]
		public virtual extern SAPbobsCOM.TaxReportBusinessPartner Item([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object vtIndex);
		
		/// <summary>
		/// Asks the COM object for a new element and returns it through its interface, so the new
		/// item's values are set on the returned wrapper. DispId 1 is not used by any member of
		/// this class.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
		[System.Runtime.InteropServices.DispIdAttribute(2)]
		public virtual extern SAPbobsCOM.TaxReportBusinessPartner Add();
		
		/// <summary>
		/// The file name crosses as a BSTR. Whether the file is created or overwritten is decided
		/// on the COM side, and an I/O failure reported there arrives as an exception.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(3)]
		public virtual extern void ToXMLFile([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrFileName);
		
		/// <summary>
		/// The returned BSTR is copied into a managed string by the marshaler, so the caller has no
		/// native memory to release.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(4)]
		[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
		public virtual extern string ToXMLString();
		
		/// <summary>
		/// Takes no argument, so the schema text depends only on the object it is called on. Its
		/// DispId of 5 matches the other collection classes.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(5)]
		[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
		public virtual extern string GetXMLSchema();
	}
	
	/// <summary>
	/// Holds a single document object and has the same creation rules as the collections, but no
	/// Item, Add or enumeration. Its DispIds run 1 to 5, with FromXMLFile and FromXMLString at 4
	/// and 5.
	/// </summary>
	[System.Runtime.InteropServices.ComImportAttribute()]
	[System.Runtime.InteropServices.GuidAttribute("E6BBD705-997C-468F-924D-ABE0D1B96E8B")]
	[System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(2)))]
	[System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public class TaxReportDocumentClass : SAPbobsCOM.ITaxReportDocument, SAPbobsCOM.TaxReportDocument
	{
		
		/// <summary>
		/// Writes this one document, not a collection, to the named file. The path is passed as a
		/// BSTR.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(1)]
		public virtual extern void ToXMLFile([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrFileName);
		
		/// <summary>
		/// Returns the document as XML text; passing that text to FromXMLString on another instance
		/// reloads the same state, as far as the COM side supports the round trip.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(2)]
		[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
		public virtual extern string ToXMLString();
		
		/// <summary>
		/// Returns the schema as a managed string copied from the BSTR result.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(3)]
		[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
		public virtual extern string GetXMLSchema();
		
		/// <summary>
		/// Replaces the object's state with what the COM side reads from the named file. Any
		/// failure it reports, such as an unreadable file, arrives as an exception.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(4)]
		public virtual extern void FromXMLFile([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrFileName);
		
		/// <summary>
		/// Same as FromXMLFile, but the XML text itself is passed as a BSTR, so nothing touches the
		/// file system on this side.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(5)]
		public virtual extern void FromXMLString([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrXML);
	}
	
	/// <summary>
	/// Collection counterpart of TaxReportDocumentClass, with the same member layout and DispIds as
	/// the business-partner collection above. It has no FromXML methods, so a collection can be
	/// exported here but not reloaded.
	/// </summary>
	[System.Runtime.InteropServices.ComImportAttribute()]
	[System.Runtime.InteropServices.GuidAttribute("62EC03F0-1AC2-40AA-B3B4-CB7D3964E0BF")]
	[System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(2)))]
	[System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
	[System.Reflection.DefaultMemberAttribute("Item")]
	public class TaxReportDocumentsClass : SAPbobsCOM.ITaxReportDocuments, SAPbobsCOM.TaxReportDocuments, System.Collections.IEnumerable
	{
		
		/// <summary>
		/// Enumeration through DISPID_NEWENUM as in the other collections. Each yielded object has
		/// to be cast to TaxReportDocument before its members can be used.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler" +
			", CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d" +
			"50a3a")]
		[System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(1)))]
		[System.Runtime.InteropServices.DispIdAttribute(-4)]
		public virtual extern System.Collections.IEnumerator GetEnumerator();
		
		/// <summary>
		/// Indexer returning one TaxReportDocument. The index travels as a VARIANT, and its range
		/// is enforced by the COM side.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
		[System.Runtime.InteropServices.DispIdAttribute(0)]
		public virtual extern SAPbobsCOM.TaxReportDocument Item([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object vtIndex);
		
		/// <summary>
		/// Returns a fresh TaxReportDocument wrapper for a new element of this collection.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(2)]
		[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
		public virtual extern SAPbobsCOM.TaxReportDocument Add();
		
		/// <summary>
		/// Exports every document in the collection to one file, not one file per element.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(3)]
		public virtual extern void ToXMLFile([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrFileName);
		
		/// <summary>
		/// Returns the whole collection as one XML string.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(4)]
		[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
		public virtual extern string ToXMLString();
		
		/// <summary>
		/// Schema for the collection; it is separate from the single-document schema returned by
		/// TaxReportDocumentClass.GetXMLSchema.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(5)]
		[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
		public virtual extern string GetXMLSchema();
	}
	
	/// <summary>
	/// The Guid only names the enum in the type library. At run time just the integer crosses to
	/// COM, so the explicit values must keep matching the type library.
	/// </summary>
	[System.Runtime.InteropServices.GuidAttribute("095A75F3-1789-4EED-B923-7BCC0DEB5570")]
	public enum TaxReportFilterApArDocumentType
	{
		/// <summary>
		/// Zero, so default(TaxReportFilterApArDocumentType) equals this member.
		/// </summary>
		trfadt_APDocuments = 0,
		
		/// <summary>
		/// Only two values exist; a cast such as (TaxReportFilterApArDocumentType)2 still compiles
		/// and is passed to COM unchanged.
		/// </summary>
		trfadt_ARDocuments = 1,
	}
	
	/// <summary>
	/// Creatable filter object that has XML export and import but no collection members. Its
	/// DispIds run 1 to 5, matching the other single-object classes.
	/// </summary>
	[System.Runtime.InteropServices.ComImportAttribute()]
	[System.Runtime.InteropServices.GuidAttribute("120471FC-3B19-4A4B-89DB-8999A7439A3C")]
	[System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(2)))]
	[System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public class TaxReportFilterClass : SAPbobsCOM.ITaxReportFilter, SAPbobsCOM.TaxReportFilter
	{
		
		/// <summary>
		/// Saves the filter to the named file; FromXMLFile reads a saved filter back.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(1)]
		public virtual extern void ToXMLFile([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrFileName);
		
		/// <summary>
		/// Returns the filter as XML text.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(2)]
		[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
		public virtual extern string ToXMLString();
		
		/// <summary>
		/// Returns the filter's schema text.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(3)]
		[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
		public virtual extern string GetXMLSchema();
		
		/// <summary>
		/// Loads filter settings from the named file into this object. A failure reported by COM
		/// arrives as an exception.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(4)]
		public virtual extern void FromXMLFile([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrFileName);
		
		/// <summary>
		/// Loads filter settings from XML held in memory.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(5)]
		public virtual extern void FromXMLString([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrXML);
	}
	
	/// <summary>
	/// Its members share the trfdt_ prefix with TaxReportFilterDocumentType. C# scopes members by
	/// enum type, so the names never clash, but trfdt_Original and trfdt_ARInvoices are both 0, and
	/// an int cast between the two enums goes unchecked.
	/// </summary>
	[System.Runtime.InteropServices.GuidAttribute("4141EF6D-4B9A-49D3-9E65-FE00FA800FD4")]
	public enum TaxReportFilterDeclarationType
	{
		/// <summary>
		/// Zero, and so also the default value of this enum.
		/// </summary>
		trfdt_Original = 0,
		
		/// <summary>
		/// Value 1.
		/// </summary>
		trfdt_Substitute = 1,
		
		/// <summary>
		/// Value 2, the highest defined; any larger integer still compiles through a cast.
		/// </summary>
		trfdt_Complementary = 2,
	}
	
	/// <summary>
	/// Eleven contiguous values, 0 to 10. A cast from an int outside that range compiles and is
	/// sent to COM as it is.
	/// </summary>
	[System.Runtime.InteropServices.GuidAttribute("4BEBC863-EAC2-48CB-8A4D-559F9AFE3C14")]
	public enum TaxReportFilterDocumentType
	{
		/// <summary>
		/// Zero, so an unset field of this enum type reads as this member.
		/// </summary>
		trfdt_ARInvoices = 0,
		
		/// <summary>
		/// Value 1.
		/// </summary>
		trfdt_ARCreditMemos = 1,
		
		/// <summary>
		/// Value 2.
		/// </summary>
		trfdt_APInvoices = 2,
		
		/// <summary>
		/// Value 3.
		/// </summary>
		trfdt_APCreditMemos = 3,
		
		/// <summary>
		/// Value 4.
		/// </summary>
		trfdt_IncomingPayments = 4,
		
		/// <summary>
		/// Value 5.
		/// </summary>
		trfdt_JournalEntries = 5,
		
		/// <summary>
		/// Value 6.
		/// </summary>
		trfdt_OutgoingPayments = 6,
		
		/// <summary>
		/// Value 7; the name is written with a lower-case "for" as it stands.
		/// </summary>
		trfdt_ChecksforPayment = 7,
		
		/// <summary>
		/// Value 8.
		/// </summary>
		trfdt_InventoryTransfers = 8,
		
		/// <summary>
		/// Value 9.
		/// </summary>
		trfdt_ARDownPayment = 9,
		
		/// <summary>
		/// Value 10, the last defined value.
		/// </summary>
		trfdt_APDownPayment = 10,
	}
	
	/// <summary>
	/// Single filter-parameter object. It is also the element type of TaxReportFiltersParamsClass,
	/// and its members and DispIds match the other single-object classes.
	/// </summary>
	[System.Runtime.InteropServices.ComImportAttribute()]
	[System.Runtime.InteropServices.GuidAttribute("44E44FE4-3855-4EEF-9854-D8FF22F4801E")]
	[System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(2)))]
	[System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public class TaxReportFilterParamsClass : SAPbobsCOM.ITaxReportFilterParams, SAPbobsCOM.TaxReportFilterParams
	{
		
		/// <summary>
		/// Writes these parameters to a file given as a BSTR path.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(1)]
		public virtual extern void ToXMLFile([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrFileName);
		
		/// <summary>
		/// Returns these parameters as XML text.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(2)]
		[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
		public virtual extern string ToXMLString();
		
		/// <summary>
		/// Returns the schema for the parameter XML.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(3)]
		[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
		public virtual extern string GetXMLSchema();
		
		/// <summary>
		/// Loads parameters from the named file.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(4)]
		public virtual extern void FromXMLFile([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrFileName);
		
		/// <summary>
		/// Loads parameters from an XML string.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(5)]
		public virtual extern void FromXMLString([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrXML);
	}
	
	/// <summary>
	/// The order of values does not follow period length: Quarter is 0, Year 1 and Month 2, so code
	/// must not compare or step through them as if they were ordered by size.
	/// </summary>
	[System.Runtime.InteropServices.GuidAttribute("42585589-DC38-413D-A189-EE69CF065CEA")]
	public enum TaxReportFilterPeriod
	{
		/// <summary>
		/// Zero, so default(TaxReportFilterPeriod) is Quarter, not trfP_NULL.
		/// </summary>
		trfP_Quarter = 0,
		
		/// <summary>
		/// Value 1.
		/// </summary>
		trfP_Year = 1,
		
		/// <summary>
		/// Value 2.
		/// </summary>
		trfP_Month = 2,
		
		/// <summary>
		/// A real value, 3, that has to be set on purpose; zero-initialised fields never hold it.
		/// </summary>
		trfP_NULL = 3,
	}
	
	/// <summary>
	/// Two-value choice sent to COM as an integer.
	/// </summary>
	[System.Runtime.InteropServices.GuidAttribute("E3CBEB85-60B4-43A2-AC96-83093501B330")]
	public enum TaxReportFilterQuarterOrDates
	{
		/// <summary>
		/// Zero, so it is the default.
		/// </summary>
		trfqd_Interval = 0,
		
		/// <summary>
		/// Value 1.
		/// </summary>
		trfqd_Date = 1,
	}
	
	/// <summary>
	/// Two-value layout choice that crosses COM as 0 or 1.
	/// </summary>
	[System.Runtime.InteropServices.GuidAttribute("E756FE2A-611A-42E5-838F-B948C772CF67")]
	public enum TaxReportFilterReportLayoutType
	{
		/// <summary>
		/// Zero, so it is the default.
		/// </summary>
		trfrlt_RegisterBookLayout = 0,
		
		/// <summary>
		/// Value 1.
		/// </summary>
		trfrlt_DeclarationLayout = 1,
	}
	
	/// <summary>
	/// Twelve values, 0 to 11. trft_None sits at 7 rather than 0, so default(TaxReportFilterType)
	/// is trft_TaxReport, and code that tests for "no type" has to compare with 7.
	/// </summary>
	[System.Runtime.InteropServices.GuidAttribute("4EBE823A-A9AA-4768-AC3F-545A3E749A17")]
	public enum TaxReportFilterType
	{
		/// <summary>
		/// Zero, the default.
		/// </summary>
		trft_TaxReport = 0,
		
		/// <summary>
		/// Value 1.
		/// </summary>
		trft_WTReport = 1,
		
		/// <summary>
		/// Value 2; the number in the name has no link to the enum value.
		/// </summary>
		trft_Report347 = 2,
		
		/// <summary>
		/// Value 3; again the name's number is unrelated to the value.
		/// </summary>
		trft_Report349 = 3,
		
		/// <summary>
		/// Value 4.
		/// </summary>
		trft_ReconciliationReport = 4,
		
		/// <summary>
		/// Value 5.
		/// </summary>
		trft_StampTax = 5,
		
		/// <summary>
		/// Value 6.
		/// </summary>
		trft_SalesReport = 6,
		
		/// <summary>
		/// Value 7. It is not zero, so a zero-initialised field does not mean this.
		/// </summary>
		trft_None = 7,
		
		/// <summary>
		/// Value 8.
		/// </summary>
		trft_BoxReport = 8,
		
		/// <summary>
		/// Value 9.
		/// </summary>
		trft_AppendixOP = 9,
		
		/// <summary>
		/// Value 10.
		/// </summary>
		trft_AnnualSalesReport = 10,
		
		/// <summary>
		/// Value 11, the highest defined.
		/// </summary>
		trft_VATRefundReport = 11,
	}
	
	/// <summary>
	/// Collection of TaxReportFilterParams objects. Its name uses "Filters" while the element class
	/// uses "Filter", and its member layout matches the other collections.
	/// </summary>
	[System.Runtime.InteropServices.ComImportAttribute()]
	[System.Runtime.InteropServices.GuidAttribute("F060E5FE-31B3-4480-8A4F-EB5BB0964C4B")]
	[System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(2)))]
	[System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
	[System.Reflection.DefaultMemberAttribute("Item")]
	public class TaxReportFiltersParamsClass : SAPbobsCOM.ITaxReportFiltersParams, SAPbobsCOM.TaxReportFiltersParams, System.Collections.IEnumerable
	{
		
		/// <summary>
		/// DISPID_NEWENUM enumeration; each yielded object is a filter-parameter item to be cast
		/// before use.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler" +
			", CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d" +
			"50a3a")]
		[System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(1)))]
		[System.Runtime.InteropServices.DispIdAttribute(-4)]
		public virtual extern System.Collections.IEnumerator GetEnumerator();
		
		/// <summary>
		/// Indexer returning TaxReportFilterParams, not TaxReportFilter; the index crosses as a
		/// VARIANT.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
		[System.Runtime.InteropServices.DispIdAttribute(0)]
		public virtual extern SAPbobsCOM.TaxReportFilterParams Item([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object vtIndex);
		
		/// <summary>
		/// Returns a new TaxReportFilterParams element, whose values are then set through the
		/// returned wrapper.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(2)]
		[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
		public virtual extern SAPbobsCOM.TaxReportFilterParams Add();
		
		/// <summary>
		/// Exports all parameter sets in the collection to one file.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(3)]
		public virtual extern void ToXMLFile([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrFileName);
		
		/// <summary>
		/// Returns every parameter set as one XML string.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(4)]
		[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
		public virtual extern string ToXMLString();
		
		/// <summary>
		/// Schema for the parameter collection.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(5)]
		[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
		public virtual extern string GetXMLSchema();
	}
	
	/// <summary>
	/// Single report group with the usual five XML members at DispIds 1 to 5.
	/// </summary>
	[System.Runtime.InteropServices.ComImportAttribute()]
	[System.Runtime.InteropServices.GuidAttribute("360A35E4-0B22-4324-AA42-9DF442E64379")]
	[System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(2)))]
	[System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public class TaxReportGroupClass : SAPbobsCOM.ITaxReportGroup, SAPbobsCOM.TaxReportGroup
	{
		
		/// <summary>
		/// Writes the group to a file.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(1)]
		public virtual extern void ToXMLFile([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrFileName);
		
		/// <summary>
		/// Returns the group as XML text.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(2)]
		[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
		public virtual extern string ToXMLString();
		
		/// <summary>
		/// Returns the group schema.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(3)]
		[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
		public virtual extern string GetXMLSchema();
		
		/// <summary>
		/// Loads the group from a file; a failure reported by COM arrives as an exception.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(4)]
		public virtual extern void FromXMLFile([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrFileName);
		
		/// <summary>
		/// Loads the group from XML text.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(5)]
		public virtual extern void FromXMLString([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrXML);
	}
	
	/// <summary>
	/// Collection of TaxReportGroup objects with the standard collection layout: enumerator at -4,
	/// Item at 0, Add at 2 and XML members at 3 to 5.
	/// </summary>
	[System.Runtime.InteropServices.ComImportAttribute()]
	[System.Runtime.InteropServices.GuidAttribute("7FD8CD14-6E6B-4B4F-801A-0155E5389896")]
	[System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(2)))]
	[System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
	[System.Reflection.DefaultMemberAttribute("Item")]
	public class TaxReportGroupsClass : SAPbobsCOM.ITaxReportGroups, SAPbobsCOM.TaxReportGroups, System.Collections.IEnumerable
	{
		
		/// <summary>
		/// Enumerates groups through the IEnumVARIANT the COM side returns, converted by the custom
		/// marshaler.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler" +
			", CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d" +
			"50a3a")]
		[System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(1)))]
		[System.Runtime.InteropServices.DispIdAttribute(-4)]
		public virtual extern System.Collections.IEnumerator GetEnumerator();
		
		/// <summary>
		/// Indexer returning one TaxReportGroup, with the index passed as a VARIANT.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
		[System.Runtime.InteropServices.DispIdAttribute(0)]
		public virtual extern SAPbobsCOM.TaxReportGroup Item([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object vtIndex);
		
		/// <summary>
		/// Returns a newly added TaxReportGroup.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(2)]
		[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
		public virtual extern SAPbobsCOM.TaxReportGroup Add();
		
		/// <summary>
		/// Exports every group to one file.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(3)]
		public virtual extern void ToXMLFile([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrFileName);
		
		/// <summary>
		/// Returns every group as one XML string.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(4)]
		[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
		public virtual extern string ToXMLString();
		
		/// <summary>
		/// Schema for the group collection.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(5)]
		[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
		public virtual extern string GetXMLSchema();
	}
	
	/// <summary>
	/// Single series object. Despite its plural-looking name it is the element type, and
	/// TaxReportSeriesCollectionClass is the collection.
	/// </summary>
	[System.Runtime.InteropServices.ComImportAttribute()]
	[System.Runtime.InteropServices.GuidAttribute("9B4D2E09-CE62-49C7-BF5D-0D9BC6BD9F81")]
	[System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(2)))]
	[System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public class TaxReportSeriesClass : SAPbobsCOM.ITaxReportSeries, SAPbobsCOM.TaxReportSeries
	{
		
		/// <summary>
		/// Writes this series to a file.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(1)]
		public virtual extern void ToXMLFile([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrFileName);
		
		/// <summary>
		/// Returns this series as XML.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(2)]
		[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
		public virtual extern string ToXMLString();
		
		/// <summary>
		/// Returns the series schema.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(3)]
		[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
		public virtual extern string GetXMLSchema();
		
		/// <summary>
		/// Loads a series from a file.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(4)]
		public virtual extern void FromXMLFile([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrFileName);
		
		/// <summary>
		/// Loads a series from XML text.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(5)]
		public virtual extern void FromXMLString([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrXML);
	}
	
	/// <summary>
	/// Collection of TaxReportSeries objects. It is named with "Collection" because the singular
	/// and plural forms of "Series" are the same.
	/// </summary>
	[System.Runtime.InteropServices.ComImportAttribute()]
	[System.Runtime.InteropServices.GuidAttribute("B69F1DD8-E760-42A1-8E55-C7078C936DB5")]
	[System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(2)))]
	[System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
	[System.Reflection.DefaultMemberAttribute("Item")]
	public class TaxReportSeriesCollectionClass : SAPbobsCOM.ITaxReportSeriesCollection, SAPbobsCOM.TaxReportSeriesCollection, System.Collections.IEnumerable
	{
		
		/// <summary>
		/// DISPID_NEWENUM enumeration of TaxReportSeries items, returned as plain objects.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler" +
			", CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d" +
			"50a3a")]
		[System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(1)))]
		[System.Runtime.InteropServices.DispIdAttribute(-4)]
		public virtual extern System.Collections.IEnumerator GetEnumerator();
		
		/// <summary>
		/// Indexer returning one TaxReportSeries, with the index passed as a VARIANT.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
		[System.Runtime.InteropServices.DispIdAttribute(0)]
		public virtual extern SAPbobsCOM.TaxReportSeries Item([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object vtIndex);
		
		/// <summary>
		/// Returns a new TaxReportSeries element.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(2)]
		[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
		public virtual extern SAPbobsCOM.TaxReportSeries Add();
		
		/// <summary>
		/// Exports all series to one file.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(3)]
		public virtual extern void ToXMLFile([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrFileName);
		
		/// <summary>
		/// Returns all series as one XML string.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(4)]
		[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
		public virtual extern string ToXMLString();
		
		/// <summary>
		/// Schema for the series collection.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(5)]
		[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
		public virtual extern string GetXMLSchema();
	}
	
	/// <summary>
	/// Five values, 0 to 4, passed to COM as integers; the Guid identifies the enum in the type
	/// library.
	/// </summary>
	[System.Runtime.InteropServices.GuidAttribute("B3C40E9A-F52E-4722-88EB-7F3742DA1761")]
	public enum TaxTypeBlackListEnum
	{
		/// <summary>
		/// Zero, so default(TaxTypeBlackListEnum) is Excluded.
		/// </summary>
		ttblExcluded = 0,
		
		/// <summary>
		/// Value 1.
		/// </summary>
		ttblTaxable = 1,
		
		/// <summary>
		/// Value 2.
		/// </summary>
		ttblExempt = 2,
		
		/// <summary>
		/// Value 3.
		/// </summary>
		ttblNotTaxable = 3,
		
		/// <summary>
		/// Value 4, the highest defined.
		/// </summary>
		ttblNonSubject = 4,
	}
}
