/*
 * Flags a document row as printed by setting its Printed column to 'Y'. Rows of OPKL are matched
 * on AbsEntry; rows of every other table are matched on DocEntry.
 */
using SBO.DataAccess;

namespace B1Print.Control
{
	public static class MarkAsPrintedController
	{
		public static void MarkAsPrinted(int docEntry, string table)
		{
			switch (table)
			{
				case "OPKL":
					MarkPickListAsPrinted(docEntry);
					return;
			}

			string query = string.Format("UPDATE {0} SET Printed='Y' WHERE DocEntry = {1}", table, docEntry);
            DataLayer.ExecuteCommand(query);
		}

		public static void MarkPickListAsPrinted(int absEntry)
		{
			string query = string.Format("UPDATE {0} SET Printed='Y' WHERE AbsEntry = {1}", "OPKL", absEntry);
            DataLayer.ExecuteCommand(query);
		}
	}
}
