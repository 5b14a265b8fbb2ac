/*
 * Carries the inputs of a custom print request. DiBusinessPartnerMapper parses ContactCode as an
 * integer contact person, and DocKey and FormType can be changed after construction.
 */
namespace B1Print.Model
{
	public class CustomPrintingData
	{
		public CustomPrintingData(string docKey, string contactCode, string formType, string primaryFieldUid)
		{
			DocKey = docKey;
			ContactCode = contactCode;
			FormType = formType;
			PrimaryFieldUid = primaryFieldUid;
		}

		public string DocKey { get; set; }
		public string ContactCode { get; private set; }
		public string FormType { get; set; }
		public string PrimaryFieldUid { get; private set; }
	}
}
