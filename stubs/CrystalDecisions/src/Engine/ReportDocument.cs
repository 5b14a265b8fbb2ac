// Stands in for the Crystal Reports engine's report. A stand-in report file (.rpt) is plain XML:
//   <Report Name="Budget" Server="srv" Database="db">
//     <Parameter Name="Budget"/>            one per parameter the report asks for
//     <Table Name="OBGT"/>                  tables read by the report (logon per table)
//     <Link>http://$b1$/link?table=OCRD&amp;key=C1</Link>   hyperlinks shown in the viewer
//   </Report>
// Export and print write a plain text file with the report's name, connection, parameters and links.
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using CrystalDecisions.Shared;

namespace CrystalDecisions.CrystalReports.Engine
{
    public class ReportDocument : IDisposable
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        private bool _loaded;

        public ReportDocument()
        {
            ParameterFields = new ParameterFieldDefinitions();
            DataSourceConnections = new List<ConnectionInfo>();
            Database = new Database();
            Links = new List<string>();
        }

        internal string Name { get; private set; }
        internal string FileName { get; private set; }
        public ParameterFieldDefinitions ParameterFields { get; private set; }
        public IList<ConnectionInfo> DataSourceConnections { get; private set; }
        public Database Database { get; private set; }
        internal IList<string> Links { get; private set; }

        public void Load(string fileName)
        {
            // The report file may be named Windows-style; on Unix a backslash is then a separator.
            string path = File.Exists(fileName) ? fileName : fileName.Replace('\\', Path.DirectorySeparatorChar);
            if (!File.Exists(path))
                throw new CrystalReportsException("Load report failed: file not found: " + fileName);
            XElement root;
            try
            {
                root = XDocument.Load(path).Root;
            }
            catch (Exception ex)
            {
                throw new CrystalReportsException("Load report failed: not a report file: " + fileName + " (" + ex.Message + ")");
            }
            if (root == null || root.Name.LocalName != "Report")
                throw new CrystalReportsException("Load report failed: not a report file: " + fileName);

            FileName = fileName;
            Name = (string)root.Attribute("Name") ?? Path.GetFileNameWithoutExtension(path);
            string server = (string)root.Attribute("Server"), database = (string)root.Attribute("Database");
            DataSourceConnections.Add(new ConnectionInfo { ServerName = server, DatabaseName = database });
            foreach (XElement element in root.Elements())
            {
                string name = (string)element.Attribute("Name");
                switch (element.Name.LocalName)
                {
                    case "Parameter":
                        ParameterFields.Add(new ParameterFieldDefinition(name));
                        break;
                    case "Table":
                        Database.Tables.Add(new Table(name, new ConnectionInfo { ServerName = server, DatabaseName = database }));
                        break;
                    case "Link":
                        Links.Add(element.Value);
                        break;
                }
            }
            _loaded = true;
        }

        public void SetParameterValue(string name, object value)
        {
            CheckLoaded();
            if (ParameterFields[name] == null)
                throw new CrystalReportsException("Invalid parameter field name: " + name);
            _values[name] = value;
        }

        public void ExportToDisk(ExportFormatType formatType, string fileName)
        {
            // formatType only becomes the first line of the text, while Crystal Reports renders
            // the report in that format (PDF, Excel and so on).
            File.WriteAllText(fileName, "Format: " + formatType + Environment.NewLine + GetText(true));
        }

        /// <summary>Prints into the folder named by CRYSTAL_PRINT_DIR (default: a temp folder), one file per print.</summary>
        public void PrintToPrinter(PrinterSettings printerSettings, PageSettings pageSettings, bool collated)
        {
            // pageSettings and collated are ignored, and nothing reaches a printer; only
            // PrinterName and Copies are written into the file. Crystal Reports instead sends the
            // rendered pages to that printer.
            string text = GetText(true);
            string folder = Environment.GetEnvironmentVariable("CRYSTAL_PRINT_DIR");
            if (string.IsNullOrEmpty(folder))
                folder = Path.Combine(Path.GetTempPath(), "crystal-print");
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, DateTime.Now.ToString("yyyyMMddHHmmssfff") + "-" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".txt");
            File.WriteAllText(file, string.Format("Printer: {0}{1}Copies: {2}{1}{3}", printerSettings.PrinterName, Environment.NewLine, printerSettings.Copies, text));
        }

        /// <summary>The report as plain text; with requireValues a parameter without a value fails as in the runtime.</summary>
        internal string GetText(bool requireValues)
        {
            CheckLoaded();
            var text = new StringBuilder();
            text.AppendLine("Report: " + Name);
            text.AppendLine("File: " + FileName);
            text.AppendLine("Connection: " + DataSourceConnections[0]);
            foreach (Table table in Database.Tables)
                text.AppendLine("Table " + table.Name + ": " + table.LogOnInfo);
            for (int i = 0; i < ParameterFields.Count; i++)
            {
                string name = ParameterFields[i].Name;
                object value;
                if (!_values.TryGetValue(name, out value) && requireValues)
                    throw new CrystalReportsException("Missing parameter values: " + name);
                text.AppendLine("Parameter " + name + ": " + (value == null ? string.Empty : Convert.ToString(value, CultureInfo.InvariantCulture)));
            }
            foreach (string link in Links)
                text.AppendLine("Link: " + link);
            return text.ToString();
        }

        public void Close()
        {
            // Only marks the report as unloaded and keeps its parameters, tables, links and
            // values, whereas the engine's Close releases the loaded report.
            _loaded = false;
        }

        public void Dispose()
        {
            Close();
        }

        private void CheckLoaded()
        {
            if (!_loaded)
                throw new CrystalReportsException("The report is not loaded.");
        }
    }
}
