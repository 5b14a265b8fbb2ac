/*
 * Identifies the record to print either by entry and number or by item code; the item-code
 * constructor leaves DocEntry and DocNum at 0.
 */
namespace B1Print.Model
{
	public class DocumentData
	{
		public DocumentData(int docEntry, int docNum)
		{
			DocEntry = docEntry;
			DocNum = docNum;	
		}

		public DocumentData(string itemCode)
		{
			ItemCode = itemCode;
		}

		public string ItemCode { get; set; }

		public int DocEntry { get; private set; }
		public int DocNum { get; private set; }
	}
}
