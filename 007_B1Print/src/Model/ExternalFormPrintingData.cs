/*
 * Bundles what a print run knows about its source: origin, table, business partner, language and
 * one source-specific payload. The base constructor fills the document, account balance and
 * dunning data with defaults, so none of those is null. Each overload chains to it and then
 * replaces one of them with the payload it is given. CustomPrintingData has no default and stays
 * null unless its overload is used.
 */
using System;

namespace B1Print.Model
{
	public class ExternalFormPrintingData
	{
		public ExternalFormPrintingData(ExternalPrintSource externalPrintSource, string table, string bpCardCode, int? langCode)
		{
		    ExternalPrintSource = externalPrintSource;
			Table = table;
			BpCardCode = bpCardCode;
			LangCode = langCode;

		    // Readers such as the contact lookup get -1, empty or minimum values instead of a null
		    // reference when the data came from another kind of source.
		    AccountBalanceData = new AccountBalanceData("<<NO ACCOUNT BALANCE DATA>>", null);
		    DocumentData = new DocumentData(-1, -1);
		    DunningWizardData = new DunningWizardData(-1, string.Empty, -1, string.Empty, DateTime.MinValue, DateTime.MinValue);
		}

		public ExternalFormPrintingData(ExternalPrintSource externalPrintSource, string table, string bpCardCode, int? langCode, DocumentData documentData)
			: this(externalPrintSource, table, bpCardCode, langCode)
		{
			DocumentData = documentData;
		}

		public ExternalFormPrintingData(ExternalPrintSource externalPrintSource, string table, string bpCardCode, int? langCode, AccountBalanceData accountBalanceData)
			: this(externalPrintSource, table, bpCardCode, langCode)
		{
			AccountBalanceData = accountBalanceData;
		}

		public ExternalFormPrintingData(ExternalPrintSource externalPrintSource, string table, string bpCardCode, int? langCode, DunningWizardData dunningWizardData)
			: this(externalPrintSource, table, bpCardCode, langCode)
		{
			DunningWizardData = dunningWizardData;
		}

		public ExternalFormPrintingData(ExternalPrintSource externalPrintSource, string table, string bpCardCode, int? langCode, CustomPrintingData customPrintingData)
			: this(externalPrintSource, table, bpCardCode, langCode)
		{
			// Only this overload sets CustomPrintingData; DiBusinessPartnerMapper reads its
			// ContactCode whenever the source is CustomPrinting, so that source needs this
			// overload.
			CustomPrintingData = customPrintingData;
		}

		public int? LangCode { get; private set; }
		public DocumentData DocumentData { get; set; }
		public AccountBalanceData AccountBalanceData { get; set; }
		public DunningWizardData DunningWizardData { get; set; }
		public CustomPrintingData CustomPrintingData { get; set; }
		public ExternalPrintSource ExternalPrintSource { get; private set; }
		public string Table { get; private set; }
		public string BpCardCode { get; private set; }
	}
}
