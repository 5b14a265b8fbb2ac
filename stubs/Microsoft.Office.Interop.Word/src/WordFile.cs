// Stands in for Word's file formats: a .docx is read and written as its paragraphs' text (word/document.xml);
// any other file is plain text.
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace Microsoft.Office.Interop.Word
{
    internal static class WordFile
    {
        private static readonly XNamespace W = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";

        internal static string Read(string path)
        {
            byte[] bytes = File.ReadAllBytes(path);
            // Anything not starting with the zip signature, a binary .doc included, is read as
            // UTF-8 text, where Word would parse the file's own format.
            if (bytes.Length < 2 || bytes[0] != 'P' || bytes[1] != 'K')
                return Encoding.UTF8.GetString(bytes);
            using (var zip = new ZipArchive(new MemoryStream(bytes)))
            using (Stream stream = zip.GetEntry("word/document.xml").Open())
            {
                return string.Join("\n", XDocument.Load(stream).Descendants(W + "p").Select(paragraph =>
                    string.Concat(paragraph.Descendants().Select(node =>
                        node.Name == W + "t" ? node.Value : node.Name == W + "tab" ? "\t" : node.Name == W + "br" ? ((string)node.Attribute(W + "type") == "page" ? "\f" : "\n") : string.Empty))));
            }
        }

        internal static void Write(string path, string text)
        {
            if (!path.EndsWith(".docx", System.StringComparison.OrdinalIgnoreCase))
            {
                File.WriteAllText(path, text);
                return;
            }
            // Each '\n' becomes a paragraph and each '\f' a page break, and nothing else is
            // written, so styles, tables and other formatting Word would save are lost.
            var body = new XElement(W + "body", text.Split('\n').Select(line => new XElement(W + "p", line.Split('\f').Select((part, i) =>
                new XElement(W + "r", i > 0 ? new XElement(W + "br", new XAttribute(W + "type", "page")) : null,
                    new XElement(W + "t", new XAttribute(XNamespace.Xml + "space", "preserve"), part))))));
            using (var zip = new ZipArchive(File.Create(path), ZipArchiveMode.Create))
            {
                Add(zip, "[Content_Types].xml", "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\">" +
                    "<Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/>" +
                    "<Override PartName=\"/word/document.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml\"/></Types>");
                Add(zip, "_rels/.rels", "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">" +
                    "<Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"word/document.xml\"/></Relationships>");
                Add(zip, "word/document.xml", new XDocument(new XElement(W + "document", new XAttribute(XNamespace.Xmlns + "w", W), body)).ToString(SaveOptions.DisableFormatting));
            }
        }

        private static void Add(ZipArchive zip, string name, string content)
        {
            using (var writer = new StreamWriter(zip.CreateEntry(name).Open()))
            {
                writer.Write(content);
            }
        }
    }
}
