using System.Xml;
using SBO.UI;

namespace UniversalFunctions.Control
{
    /// <summary>
    /// Writes the batch shown in the batch configuration form to an XML file and reads such a file
    /// back into the form, one element per column of @BOY_41_UFBATCHES.
    /// </summary>
    internal class UniversalFunctionBatchImportExportController
    {
        private const string Root = "BOY_UNIVERSALFUNCTIONBATCH";
        private const string Table = "@BOY_41_UFBATCHES";
        private static readonly string[] Fields = { "Code", "Name", "U_BOY_REMARK", "U_BOY_UNI", "U_BOY_ACTIVE", "U_BOY_SHOWIF", "U_BOY_LOGGING", "U_BOY_SQL", "U_BOY_USERS", "U_BOY_USETTINGS" };

        /// <summary>
        /// A file that cannot be read as XML is not a batch file.
        /// </summary>
        public static bool IsUFBatchXmlFile(string path)
        {
            var xmlDoc = new XmlDocument { XmlResolver = null };
            try
            {
                xmlDoc.Load(path);
                return xmlDoc.GetElementsByTagName(Root).Count != 0;
            }
            catch
            {
                return false;
            }
        }

        public static void Export(B1Form eventForm, string path)
        {
            var dbDataSource = eventForm.DBDatasources[Table];
            var xmlOut = new XmlTextWriter(path, System.Text.Encoding.UTF8) { Formatting = Formatting.Indented };
            xmlOut.WriteStartDocument();
            xmlOut.WriteStartElement(Root);
            foreach (var field in Fields)
            {
                xmlOut.WriteElementString(field, dbDataSource.GetValueAsString(field));
            }
            xmlOut.WriteEndDocument();
            xmlOut.Close();
        }

        /// <summary>
        /// Fills the form (in add mode) with the batch of the file; fields missing in the file keep
        /// their value.
        /// </summary>
        public static void Import(string path, B1Form eventForm)
        {
            var xmlDoc = new XmlDocument { XmlResolver = null };
            xmlDoc.Load(path);
            var root = xmlDoc.GetElementsByTagName(Root)[0];
            var dbDataSource = eventForm.DBDatasources[Table];
            foreach (XmlNode node in root.ChildNodes)
            {
                if (System.Array.IndexOf(Fields, node.Name) >= 0)
                {
                    dbDataSource.SetValue(node.Name, node.InnerText);
                }
            }
        }
    }
}
