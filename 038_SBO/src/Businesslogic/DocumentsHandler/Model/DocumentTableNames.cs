/*
 * Holds a set of table names as thirteen independent string properties, one for each related part
 * such as header, rows, freight, tax, installments and packages; there are no defaults or checks,
 * so any name never assigned stays null.
 */
namespace SBO.Businesslogic.DocumentsHandler.Model
{
	public class DocumentTableNames
	{
		public string Header
		{
			get;
			set;
		}

		public string Rows
		{
			get;
			set;
		}

		public string FreightRows
		{
			get;
			set;
		}

		public string Freight
		{
			get;
			set;
		}

		public string TaxAmountPerDocument
		{
			get;
			set;
		}

		public string WithHoldingTax
		{
			get;
			set;
		}

		public string Installments
		{
			get;
			set;
		}

		public string DeliveryPackages
		{
			get;
			set;
		}

		public string ItemsInPackage
		{
			get;
			set;
		}

		public string DrawnDpm
		{
			get;
			set;
		}

		public string RowStructure
		{
			get;
			set;
		}

		public string DrawnDpmDetail
		{
			get;
			set;
		}

		public string TaxExtension
		{
			get;
			set;
		}
	}
}
