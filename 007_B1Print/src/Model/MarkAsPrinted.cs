/*
 * Records one document to flag as printed: its entry, its table and the run GUID it belongs to.
 */
namespace B1Print.Model
{
	public class MarkAsPrinted
	{
		public MarkAsPrinted(int docEntry, string table, string runGuid)
		{
			DocEntry = docEntry;
			Table = table;
			RunGuid = runGuid;
		}

		public int DocEntry { get; private set; }
		public string Table { get; private set; }
		public string RunGuid { get; private set; }
	}
}
