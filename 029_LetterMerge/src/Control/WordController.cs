/*
 * Fills a Word template once per business-partner recipient and gathers the letters into one
 * visible Word document. Merge copies the template content to the clipboard, then for each
 * recipient pastes a copy after a page break and replaces its placeholders with SearchReplace.
 * Every 25 recipients it starts a new template document instead, and those batches go to
 * JoinDocumentsToFinalDocument. All steps act on Word's shared selection, which the cursor helpers
 * move.
 */
using System;
using System.Collections.Generic;
using LetterMerge.Model;
using Microsoft.Office.Interop.Word;
using SBO;
using SBO.Logging;
using SBO.UI;
using Application = Microsoft.Office.Interop.Word.Application;

namespace LetterMerge.Control
{
	public static partial class WordController
	{
		/// <summary>
		/// Word's Find and Replace rejects replacement text longer than 255 characters, so
		/// SearchReplace splits longer values into pieces no longer than this.
		/// </summary>
		private const int MAX_WORD_LENGTH = 255;

		public static void Merge(IList<BusinessPartnerRecipient> recipients, string sourceFilePath, string targetFilePath, AttachmentType attachmentType)
		{
			// Set once a second batch document exists, so the result must come from
			// JoinDocumentsToFinalDocument instead of the last active document.
			bool additionalTables = false;
			// Keys that matched nothing for the first recipient; later recipients skip them to
			// save Find calls.
			List<String> wordsWithoutMatch = new List<string>();
			// Starts as a plain object so the catch block's type check shows whether Word was
			// launched.
			Object wordApp = new object();
			try
			{
				wordApp = new Application();
				Microsoft.Office.Interop.Word._Application appWord = (Microsoft.Office.Interop.Word._Application)wordApp;
				Microsoft.Office.Interop.Word._Document activeDocument = GetDocumentFromFile(appWord, sourceFilePath);

				activeDocument.Select();
				appWord.Selection.Copy();				
				for (int i = 0; i < recipients.Count; i++)
				{
					// Recipients 25, 50, ... start a new document from the template, which already
					// holds one unfilled copy, so nothing is pasted there.
					if (i != 0 && i % 25 == 0)
					{
						additionalTables = true;
						GotoFirstLine(appWord);
						activeDocument = GetDocumentFromFile(appWord, sourceFilePath);						
					}
					else if (i != 0  && i != recipients.Count) 
					{
						// Earlier copies already had their placeholders replaced, so after pasting
						// at the end and reselecting everything, replace-all works on the new
						// copy's placeholders.
						GotoLastLine(appWord);
						InsertPageBreak(appWord);
						appWord.Selection.Paste();
						activeDocument.Select();						
					}
						                    
					BusinessPartnerRecipient  recipient = recipients[i];
					foreach (WordToReplace wordToReplace in recipient.WordsToReplace)
					{
						Object findObject = wordToReplace.Key;
					   Object replaceObject = wordToReplace.Value;	
					   if (!wordsWithoutMatch.Contains(wordToReplace.Key))
					   {
					       var replaced = SearchReplace(appWord, findObject, replaceObject);
					       if (i == 0 && !replaced)
					           wordsWithoutMatch.Add(wordToReplace.Key);
					   }
					}

					if (i%25 == 0)
						Notification.StatusbarWarning("Merging BP (" + (i + 1) + "/" + recipients.Count + ")", new object[]{});
				}				

				Microsoft.Office.Interop.Word._Document resultDocument = activeDocument;
				if(additionalTables)
					resultDocument = JoinDocumentsToFinalDocument(appWord);

				GotoFirstLine(appWord);
				appWord.Visible = true;

				if (attachmentType == AttachmentType.MergedDocument)
				{
					Object missing = Type.Missing;
					Object targetFile = targetFilePath;
					resultDocument.SaveAs(ref targetFile, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing);
				}
				
				Module.FeedbackNumberOfMerges++;
				
			}
			catch (Exception exc)
			{
				Notification.MessageBox(exc.Message, new object[0]);
				Log.DefaultLog.WriteEntry("Error in Letter Merge: " + exc, LogEntryType.Error);
				object saveChanges = false;
				// Quits Word without saving so a failed merge does not leave the hidden instance
				// open. The error is not rethrown, so the status bar is still cleared.
				if (wordApp is Microsoft.Office.Interop.Word._Application)
				{
					object missing = Type.Missing;
					((Microsoft.Office.Interop.Word._Application)wordApp).Quit(ref saveChanges, ref missing, ref missing);
				}
			}
			Notification.StatusbarClear();
		}
		
		private static bool SearchReplace(Microsoft.Office.Interop.Word._Application app, object find, object replace)
		{
			// A caret starts a special code in Word's Find and Replace, so carets in the value
			// become underscores.
			replace = replace.ToString().Replace("^", "_");
				
			object matchCase = false;
			object forward = true;
			object replaceAll = 2;
			List<object> objects = new List<object>();

			int length = replace.ToString().Length;
			// Each piece but the last ends with the placeholder, so the placeholder survives for
			// the next replace. Example: an 8-character placeholder and a 600-character value give
			// pieces of 247+8, 247+8 and 106 characters, which take three Find calls.
			if (length > MAX_WORD_LENGTH) {
				string d = replace.ToString();
				string find1 = find.ToString();
				while (d.Length > MAX_WORD_LENGTH) {
					int indexOfSegment = MAX_WORD_LENGTH - find1.Length;
					string stringSegment = d.Substring(0, indexOfSegment);
					objects.Add(stringSegment+find1);
					d = d.Substring(indexOfSegment);
				}
				objects.Add(d);
			}
			else
			{
				objects.Add(replace);
			}

			var matchFound = false;
			object missing = Type.Missing;
			for (int i = 0; i < objects.Count; i++) {
				var replacesegment = objects[i];
				matchFound = app.Selection.Find.Execute(ref find, ref matchCase, ref matchCase, ref matchCase, ref matchCase, ref matchCase, ref forward, ref missing, ref matchCase, ref replacesegment, ref replaceAll, ref matchCase, ref matchCase, ref matchCase, ref matchCase);
			}
			// Only the last Find call's result is returned.
			return matchFound;
		}

		private static Document GetDocumentFromFile(Microsoft.Office.Interop.Word._Application app, string fileName)
		{
			if (!MergeController.IsValidFileExtension(fileName))
				throw new Exception("Unsupported file");

			Object missing = Type.Missing;
			Object mergeFile = fileName;
			// Opens the file as a template, so a new unsaved document is created and the source
			// file is left unedited.
			return app.Documents.Add(ref mergeFile, ref missing, ref missing, ref missing);
		}

		private static void GotoFirstLine(Microsoft.Office.Interop.Word._Application app)
		{
			Object missing = Type.Missing;

			Object pages = WdGoToItem.wdGoToLine;
			Object next = WdGoToDirection.wdGoToFirst;
			Object count = 1;
			app.Selection.GoTo(ref pages, ref next, ref count, ref missing);
		}

		private static void GotoLastLine(Microsoft.Office.Interop.Word._Application appWord)
		{
			Object missing = Type.Missing;
			Object pages = WdGoToItem.wdGoToLine;
			Object next = WdGoToDirection.wdGoToLast;
			Object count = 1;
			appWord.Selection.GoTo(ref pages, ref next, ref count, ref missing);

			Object unitLine = WdUnits.wdLine;
			Object countLine = 1;
			// Extends to the end of the last line, then moves forward by the selection's character
			// count, leaving the insertion point after the content.
			appWord.Selection.MoveEnd(ref unitLine, ref countLine);
			Object unit = WdUnits.wdCharacter;
			Object charcarterCount = appWord.Selection.Characters.Count;
			appWord.Selection.Move(ref unit, ref charcarterCount);
		}

		private static void InsertPageBreak(Microsoft.Office.Interop.Word._Application app)
		{
			Object pageBreak = WdBreakType.wdPageBreak;
			app.Selection.InsertBreak(ref pageBreak);
		}
	}
}
