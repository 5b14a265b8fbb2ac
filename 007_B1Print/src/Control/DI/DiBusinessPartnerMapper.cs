/*
 * Builds the business-partner and contact-person inputs for a print run from an
 * ExternalFormPrintingData. GetBpModel returns the card code for document, account balance,
 * account balance preview, dunning wizard or custom-printing sources, plus the language code only
 * when the company has multi-language support; any other source gets an empty model.
 * GetContactPersonCode parses the contact code carried by custom printing. For document printing
 * it instead reads the contact column of the source table row keyed by the document entry.
 */
using B1Print.Model;
using SBO.Businesslogic;
using SBO.DataAccess;
using SBO.ID;

namespace B1Print.Control.DI
{
	public static class DiBusinessPartnerMapper
	{
		public static BusinessPartnerModel GetBpModel(string eventFromType, ExternalFormPrintingData externalFormPrintingData)
		{
			// Any one of these form types, or a custom-printing source, yields a populated model;
			// every other event form type gets a model with both values null.
			if (ExternalFormPrintingController.IsFormTypeDocumentPrinting(eventFromType) ||
			    ExternalFormPrintingController.IsFormTypeAccountBalancePrinting(eventFromType) ||
			    ExternalFormPrintingController.IsFormTypeAccountBalancePreviewPrinting(eventFromType) ||
			    ExternalFormPrintingController.IsFormTypeDunningWizard(eventFromType) ||
			    externalFormPrintingData.ExternalPrintSource == ExternalPrintSource.CustomPrinting)
			{
				string cardCode = externalFormPrintingData.BpCardCode;
				// The language stays null when multi-language support is off, even if the printing
				// data carries one.
				int? langCode = null;
				if (B1CompanyInfo.GetCompanyInfo().MultiLanguageSupport)
				{
					langCode = externalFormPrintingData.LangCode;
				}

                return new BusinessPartnerModel(cardCode, langCode);
			}

			return new BusinessPartnerModel(null, null);
		}

		public static int? GetContactPersonCode(string eventFormType, ExternalFormPrintingData externalFormPrintingData)
		{
			if (externalFormPrintingData.ExternalPrintSource == ExternalPrintSource.CustomPrinting)
			{
				string contactCode = externalFormPrintingData.CustomPrintingData.ContactCode;
				int? contactCodeInt = null;
				int contactCodeTemp;
				// A code that is empty or not a whole number yields null rather than an error; for
				// example "12" gives 12 and "A1" gives null.
				if (!string.IsNullOrEmpty(contactCode) && int.TryParse(contactCode, out contactCodeTemp))
				{
					contactCodeInt = contactCodeTemp;
				}

				return contactCodeInt;
			}

			if (ExternalFormPrintingController.IsFormTypeDocumentPrinting(eventFormType))
			{
				// The contact column name differs per table; CntctCode is used for any table not
				// listed below.
				string fld = "CntctCode";
				switch (externalFormPrintingData.Table)
				{
					case "OOPR":
						fld = "CprCode";
						break;
					case "OSCL":
						fld = "ContctCode";
						break;
					case "OINS":
						fld = "contactCod";
						break;
				}

				// The row is matched on the table's primary key against DocumentData.DocEntry,
				// which the ExternalFormPrintingData constructors default to -1 unless a
				// DocumentData is supplied.
				var tableKey = TableFields.GetPrimaryKeyFromTable(externalFormPrintingData.Table);
				return (DataLayer.GetValueAsInteger(string.Format("SELECT {0} FROM {1} WHERE {2} = {3}", fld, externalFormPrintingData.Table, tableKey, externalFormPrintingData.DocumentData.DocEntry)));
			}

			// Sources that are neither custom printing nor document printing have no contact
			// person.
			return null;
		}
	}
}
