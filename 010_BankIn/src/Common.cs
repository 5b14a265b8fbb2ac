/*
 * Constant names for the add-on's user-defined tables, their fields, its menu items and its
 * user-defined objects, shared by module setup, forms and queries. Field constants omit the "U_"
 * prefix, so code that queries a column adds it, as the configuration-usage count does. The Config
 * menu item and UDO reuse the configuration form's type. The import menu item, UDO and header
 * table share one string, so a clicked menu UID can be matched directly to the form or object it
 * opens.
 */
using System;
using BankIn.View;

namespace BankIn
{
	/// <summary>
	/// Menu UIDs; event handlers compare a clicked menu's UID against these values.
	/// </summary>
	public struct MenuItems
	{
		public const string Config = ConfigurationForm.FormType;
		public const string Indlæsning = "BOY_BANK_IND";
	}

	public struct Tables
	{
		public struct Config
		{
			public const string Uid = "BOY_BANK_CONFIG";

			public struct Fields
			{
				public const string File = "BOY_FILE";
				public const string Comments = "BOY_COMM";
				public const string CardCodeStart = "BOY_CCS";
				public const string CardCodeMinLenght = "BOY_CCML";
				public const string InvoiceStart = "BOY_INS";
				public const string InvoiceMinLenght = "BOY_INML";
				public const string Account = "BOY_ACCT";
				public const string Type = "BOY_TYPE";
				public const string Default = "BOY_DEF";
			}
		}

		public struct IndlæsningHeader
		{
			public const string Uid = "BOY_BANK_IND";

			public struct Fields
			{
				public const string Code = "BOY_CONF";
				public const string Date = "BOY_DATO";
				public const string Comments = "BOY_COMM";
				public const string Account = "BOY_ACCT";
				public const string Total = "BOY_TOT";
			}
		}

		public struct IndlæsningLines
		{
			public const string Uid = "BOY_BANK_IND_LINES";

			public struct Fields
			{
				public const string Date = "BOY_DATO";
				public const string Auto = "BOY_AUTO";
				public const string Manual = "BOY_MANU";
				public const string AccountBalanceregistration = "BOY_KONT";
				public const string Comments = "BOY_COMM";
				public const string BankAmount = "BOY_BAMO";
				public const string DocAmount = "BOY_IAMO";
				public const string CustomerCode = "BOY_CUSC";
				public const string CustomerName = "BOY_CUSN";
				public const string DocNum = "BOY_INV";
				public const string ReferenceBank = "BOY_REFB";
				public const string ReferenceJournal = "BOY_REFJ";
				public const string LineNum = "BOY_LNR";
				public const string BankLineType = "BOY_BLT";
			}
		}
	}

	public struct Udo
	{
        public const string Indlæsning = "BOY_BANK_IND";
        public const string Config = ConfigurationForm.FormType;
	}
}
