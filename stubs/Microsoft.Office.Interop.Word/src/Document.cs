// Stands in for Word's documents: each document is its text (lines end in "\n", a page break is "\f") and its
// selection. Files are read as .docx (zip) or plain text and saved as .docx or plain text by extension.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace Microsoft.Office.Interop.Word
{
    public interface _Document
    {
        void Select();
        void Activate();
        void SaveAs(ref object FileName, ref object FileFormat, ref object LockComments, ref object Password, ref object AddToRecentFiles,
            ref object WritePassword, ref object ReadOnlyRecommended, ref object EmbedTrueTypeFonts, ref object SaveNativePictureFormat,
            ref object SaveFormsData, ref object SaveAsAOCELetter, ref object Encoding, ref object InsertLineBreaks, ref object AllowSubstitutions,
            ref object LineEnding, ref object AddBiDiMarks);
        void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument);
    }

    public class Document : _Document
    {
        internal Document(Application application, string text)
        {
            Application = application;
            Text = new StringBuilder(text);
            Selection = new Selection(this);
        }

        internal Application Application { get; private set; }
        internal StringBuilder Text { get; private set; }
        internal Selection Selection { get; private set; }

        /// <summary>Makes this the active document and selects all of its text.</summary>
        public void Select()
        {
            Activate();
            Selection.Start = 0;
            Selection.End = Text.Length;
        }

        public void Activate()
        {
            Application.ActiveDocument = this;
        }

        public void SaveAs(ref object FileName, ref object FileFormat, ref object LockComments, ref object Password, ref object AddToRecentFiles,
            ref object WritePassword, ref object ReadOnlyRecommended, ref object EmbedTrueTypeFonts, ref object SaveNativePictureFormat,
            ref object SaveFormsData, ref object SaveAsAOCELetter, ref object Encoding, ref object InsertLineBreaks, ref object AllowSubstitutions,
            ref object LineEnding, ref object AddBiDiMarks)
        {
            // This stub ignores every argument but FileName, including FileFormat and Password.
            // Word writes the format that FileFormat asks for and protects the file with Password.
            WordFile.Write((string)FileName, Text.ToString());
        }

        /// <summary>Closes the document without saving it.</summary>
        public void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
        {
            Application.Documents.Remove(this);
            if (Application.ActiveDocument == this)
                Application.ActiveDocument = Application.Documents.Count > 0 ? Application.Documents[Application.Documents.Count - 1] : null;
        }
    }

    public class Documents : IEnumerable<Document>
    {
        private readonly Application _application;
        private readonly List<Document> _documents = new List<Document>();

        internal Documents(Application application)
        {
            _application = application;
        }

        public int Count
        {
            get { return _documents.Count; }
        }

        internal Document this[int index]
        {
            get { return _documents[index]; }
        }

        /// <summary>Adds a new, unsaved document holding the text of Template (empty when missing) and makes it active.</summary>
        public Document Add(ref object Template, ref object NewTemplate, ref object DocumentType, ref object Visible)
        {
            string text = string.Empty;
            var template = Template as string;
            if (template != null)
            {
                // A Windows-style path: on Unix a backslash is then a separator.
                string path = File.Exists(template) ? template : template.Replace('\\', Path.DirectorySeparatorChar);
                if (!File.Exists(path))
                    throw new COMException("This file could not be found: " + template);
                text = WordFile.Read(path);
            }
            // NewTemplate, DocumentType and Visible are ignored in this stub. In Word, NewTemplate
            // set to true makes a template, and Visible set to false opens the document hidden.
            var document = new Document(_application, text);
            _documents.Add(document);
            document.Activate();
            return document;
        }

        internal void Remove(Document document)
        {
            _documents.Remove(document);
        }

        internal void Clear()
        {
            _documents.Clear();
        }

        public IEnumerator<Document> GetEnumerator()
        {
            return _documents.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
