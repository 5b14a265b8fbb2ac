using System.Collections.Generic;
using Microsoft.Office.Interop.Word;

namespace LetterMerge.Control
{
	public static partial class WordController
	{
		/// <summary>
		/// Joins the documents Merge opened (one per batch of 25 recipients, in the order they were
		/// opened) into the first one, each after a page break, closes the others unsaved and
		/// returns the first.
		/// </summary>
		private static _Document JoinDocumentsToFinalDocument(_Application appWord)
		{
			var documents = new List<Document>();
			foreach (Document document in appWord.Documents)
				documents.Add(document);

			object missing = System.Type.Missing;
			object saveChanges = false;
			Document finalDocument = documents[0];
			for (int i = 1; i < documents.Count; i++)
			{
				documents[i].Select();
				appWord.Selection.Copy();
				finalDocument.Activate();
				GotoLastLine(appWord);
				InsertPageBreak(appWord);
				appWord.Selection.Paste();
				documents[i].Close(ref saveChanges, ref missing, ref missing);
			}
			finalDocument.Activate();
			return finalDocument;
		}
	}
}
