/*
 * Holds a business partner's code and optional language number; the code also serves as its string
 * form.
 */
namespace B1Print.Model
{
	public class BusinessPartnerModel
	{
		public string BpCode { get; private set; }
		public int? Lang { get; private set; }

		public BusinessPartnerModel(string bpCode, int? lang)
		{
			BpCode = bpCode;
			Lang = lang;
		}

		public override string ToString()
		{
			return BpCode;
		}
	}
}
