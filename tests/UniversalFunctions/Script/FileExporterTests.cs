/*
 * Runs the File Exporter's batch entry directly against configurations stored by the fixture and
 * checks the file it writes. It covers number and date formatting, XML escaping, header and footer
 * joining, and C# data sources compiled from user code. It also covers code saved through the
 * configuration form's editors, and failures that must leave files and documents as they were.
 * Every exporter writes to export-Dockey@.txt in the fixture folder, so a key K yields
 * export-K.txt.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UniversalFunctions.Model;
using Xunit;

namespace Tests.UniversalFunctions.Script
{
    [Collection("UF script")]
    public class FileExporterTests
    {
        private readonly ScriptFixture _addon;

        public FileExporterTests(ScriptFixture addon)
        {
            _addon = addon;
        }

        /// <summary>
        /// One source text holds a class for each exporter interface and is given as the body
        /// source, the line source and the mark-as-handled source. Header adds "key &lt;Key&gt;",
        /// and Lines adds two rows with No = 1.5 and 3.0. Handled writes the key to handled-Dockey@
        /// under FOLDER, which is replaced with the fixture folder before use; the assertions show
        /// Dockey@ becomes the key there too.
        /// </summary>
        private const string UserCode =
            "using System.Collections.Generic;\nusing UniversalFunctions.Public.FileExporter;\n" +
            "public class Header : IHeaderSourceData { public void CreateHeaderSourceData(HeaderSourceDataParameters p) { p.SourceData.Add(\"Name\", \"key \" + p.Key); } }\n" +
            "public class Lines : ILineSourceData { public void CreateLineSourceData(LineSourceDataParameters p) {\n" +
            "  for (int i = 1; i <= 2; i++) { var c = new SourceDataCollection(); c.Add(\"No\", i * 1.5); p.SourceData.Add(new Dictionary<string, SourceDataCollection> { { \"line\", c } }); } } }\n" +
            "public class Handled : IMarkAsHandled { public void MarkAsHandled(MarkAsHandledParameters p) { System.IO.File.WriteAllText(@\"FOLDER/handled-Dockey@\", p.Key); } }\n";

        /// <summary>
        /// Calls the batch entry with the given keys; the assertions show one status per written
        /// file, so a Batch exporter given two keys still returns a single status.
        /// </summary>
        private List<UniversalFunctionGenerationStatus> Export(string code, params string[] keys)
        {
            return new global::UniversalFunctions.Functions.FileExporter.Function().ActivateFunctionForBatch(new List<string>(keys), code, false);
        }

        /// <summary>
        /// Stores an exporter function (type 10) with a Custom file type, the per-key path and
        /// UTF-8. Fill runs last, so it can override any of these, as the first test does with the
        /// file type.
        /// </summary>
        private string Exporter(string template, ConfigurationFileExporterType type, System.Action<ConfigurationFileExporter> fill)
        {
            return _addon.Add(10, c =>
            {
                var fe = c.FileExporter;
                fe.BodyTemplate = template;
                fe.ExporterType = type;
                fe.SaveFileType = ConfigurationFileExporterFileType.Custom;
                fe.SaveFilePath = Path.Combine(_addon.Folder, "export-Dockey@.txt");
                fe.FileEncoding = "utf-8";
                fill(fe);
            });
        }

        [Fact]
        public void FileExporterWritesAnOrderThroughItsTemplate()
        {
            // The card code holds < and >, which the Xml file type must escape.
            _addon.Sql("INSERT INTO ORDR (DocEntry, DocNum, CardCode, DocTotal) VALUES (501, 501, 'C<1>', 1234.5)");
            _addon.Sql("INSERT INTO RDR1 (DocEntry, LineNum, ItemCode, Quantity) VALUES (501, 0, 'A1', 2), (501, 1, 'B2', 3.5)");
            var code = Exporter("<order card=\"@Get('CARDCODE')\" total=\"@DOCTOTAL\">\r#foreach (@L in @LINES)\r#BEGIN\r<line item=\"@L.Get('ITEMCODE')\" qty=\"@L.Get('QUANTITY')\"/>\r#END\r</order>",
                ConfigurationFileExporterType.Single, fe =>
            {
                fe.BodyDataSql = "SELECT CardCode, DocTotal FROM ORDR WHERE DocEntry = Dockey@";
                fe.BodyLines.Add(new ConfigurationFileExporterBodyLines("Lines", "SELECT ItemCode, Quantity FROM RDR1 WHERE DocEntry = Dockey@ ORDER BY LineNum", ConfigurationFileExporterDataTypes.SQL));
                // With group separator BLANK and a decimal comma, DocTotal 1234.5 is written as
                // 1234,50 and Quantity 2 as 2,00; two decimals are written when
                // NumberDecimalDigits is not set.
                fe.NumberGroupSeparator = "BLANK";
                fe.NumberDecimalSeparator = ",";
                fe.SaveFileType = ConfigurationFileExporterFileType.Xml;
                fe.MarkAsHandledSql = "UPDATE ORDR SET Comments = 'Exported' WHERE DocEntry = Dockey@";
            });

            // The batch runner's call; the run from a form logs, and its log (Public/Log) cannot be written under Mono.
            var status = Assert.Single(Export(code, "501"));

            Assert.True(status.Success, status.Message);
            // Each \r in the template becomes a \n line ending in the file, and #foreach repeats
            // its line once per row of Lines, in LineNum order.
            Assert.Equal("<order card=\"C&lt;1&gt;\" total=\"1234,50\">\n<line item=\"A1\" qty=\"2,00\"/>\n<line item=\"B2\" qty=\"3,50\"/>\n</order>\n", File.ReadAllText(Path.Combine(_addon.Folder, "export-501.txt")));
            Assert.Equal("Exported", _addon.Value("SELECT Comments FROM ORDR WHERE DocEntry = 501"));
        }

        [Fact]
        public void BatchExportJoinsHeaderBodiesAndFooterInOneFileAndMarksEachKey()
        {
            _addon.Sql("INSERT INTO ORDR (DocEntry, DocNum, DocDate) VALUES (601, 71, '2024-02-01'), (602, 72, '2024-03-09')");
            var code = Exporter("@DOCNUM;@DOCDATE", ConfigurationFileExporterType.Batch, fe =>
            {
                fe.HeaderDataSql = "SELECT 'Orders' AS Title";
                // @TITLE takes the header query's column, and @@ writes a single @, so this line
                // becomes "Orders by mail@shop".
                fe.HeaderTemplate = "@TITLE by mail@@shop";
                fe.BodyDataSql = "SELECT DocNum, DocDate FROM ORDR WHERE DocEntry = Dockey@";
                fe.FooterTemplate = "END";
                // Each DocDate is written day.month.year, as the expected text below shows.
                fe.DateTimeFormat = "dd.MM.yyyy";
                fe.MarkAsHandledSql = "UPDATE ORDR SET Comments = 'Batch' WHERE DocEntry = Dockey@";
            });

            var status = Assert.Single(Export(code, "601", "602"));

            Assert.True(status.Success, status.Message);
            // Both keys share one file named after the first key, 601: the header once, a body
            // line per key, the footer once. Both orders are marked.
            Assert.Equal("Orders by mail@shop\n71;01.02.2024\n72;09.03.2024\nEND\n", File.ReadAllText(Path.Combine(_addon.Folder, "export-601.txt")));
            Assert.Equal("2", _addon.Value("SELECT COUNT(*) FROM ORDR WHERE Comments = 'Batch'"));
        }

        [Fact]
        public void CSharpSourcesFillTheTemplateAndMarkTheKeyAsHandled()
        {
            var userCode = UserCode.Replace("FOLDER", _addon.Folder);
            var code = Exporter("@NAME\r#foreach (@L in @LINES)\r#BEGIN\rline @L.Get('NO')\r#END", ConfigurationFileExporterType.Single, fe =>
            {
                fe.BodyDataCSharp = userCode;
                fe.BodyLines.Add(new ConfigurationFileExporterBodyLines("Lines", userCode, ConfigurationFileExporterDataTypes.CSharp));
                fe.MarkAsHandledCSharp = userCode;
                // The references are separated by semicolons; the UniversalFunctions assembly is
                // listed because the user code implements its public interfaces.
                fe.CodeReferences = "System.dll;" + _addon.Dll("UniversalFunctions");
                fe.NumberDecimalSeparator = ".";
                fe.NumberGroupSeparator = ",";
                // One decimal with a point: 1 * 1.5 writes 1.5 and 2 * 1.5 writes 3.0.
                fe.NumberDecimalDigits = 1;
            });

            Assert.True(Export(code, "77").Single().Success);

            // key 77 comes from the Header class, and each line from one row built by Lines.
            Assert.Equal("key 77\nline 1.5\nline 3.0\n", File.ReadAllText(Path.Combine(_addon.Folder, "export-77.txt")));
            Assert.Equal("77", File.ReadAllText(Path.Combine(_addon.Folder, "handled-77")));
        }

        /// <summary>
        /// The step that opens the body code editor from the configuration form.
        /// </summary>
        private static readonly string[] BodyEditor = { "click BOY_41_Config BOY_231" };

        /// <summary>An exporter with this template, opened in the form, whose code is typed in the editor these steps open, saved with the steps back and the form's button.</summary>
        private string ExporterWithCodeFromAnEditor(string template, string[] toTheEditor, System.Func<string, string> fill, params string[] backToTheForm)
        {
            var code = Exporter(template, ConfigurationFileExporterType.Single, fe => fe.LogFolder = _addon.Folder);
            _addon.Run("menu BOY_41_FUNCTIONS");
            _addon.Run("menu 1281");
            // After menu 1281, the stored function is found by the name "Script test " plus its
            // code.
            _addon.Run("set BOY_41_Config BOY_6 \"Script test " + code + "\"");
            _addon.Run("click BOY_41_Config 1");

            // the record shown is in OK mode: only the code changes, in the editor
            foreach (var step in toTheEditor) _addon.Run(step);
            // Fill turns the code the editor offers into the code typed in.
            ConfigurationFormTests.Edit(fill);
            foreach (var step in backToTheForm) _addon.Run(step);
            // The code is checked in the table only after this button is clicked.
            _addon.Run("click BOY_41_Config 1");
            _addon.Run("close BOY_41_Config");
            return code;
        }

        [Fact]
        public void BodyCodeSavedFromItsEditorIsStoredByTheFormsButton()
        {
            var code = ExporterWithCodeFromAnEditor("@NAME", BodyEditor, offered => "// the body's data");

            Assert.Equal("// the body's data", _addon.Value("SELECT U_BOY_FE_BODYDATAC FROM [@BOY_41_FUNCTIONS] WHERE Code = '" + code + "'"));
        }

        [Fact]
        public void BodyTemplateOfferedByTheEditorRunsWithTheReferencesItOffers()
        {
            // Inserts a statement after the template's opening "      {", so the offered method
            // adds Code = "K" + key; for key 88, @CODE writes K88.
            var code = ExporterWithCodeFromAnEditor("@CODE", BodyEditor, offered => offered.Replace("      {", "      { paramters.SourceData.Add(\"Code\", \"K\" + paramters.Key);"));

            var status = Export(code, "88").Single();
            Assert.True(status.Success, status.Message);
            Assert.Equal("K88\n", File.ReadAllText(Path.Combine(_addon.Folder, "export-88.txt")));
        }

        [Fact]
        public void LineTemplateOfferedByTheEditorRunsWithTheReferencesItOffers()
        {
            // Opens the line sources form and adds row 0 named Lines. It then sets that row's
            // BOY_8 to choice 2 and double-clicks BOY_7 to open the row's code editor; BOY_10 on
            // that form goes back.
            var code = ExporterWithCodeFromAnEditor("#foreach (@L in @LINES)\r#BEGIN\rline @L.Get('NO')\r#END",
                new[] { "click BOY_41_Config BOY_195", "click BOY_41_FE_LSF BOY_2", "set BOY_41_FE_LSF BOY_11 0 BOY_6 Lines",
                        "select BOY_41_FE_LSF BOY_11 0 BOY_8 2", "doubleclick BOY_41_FE_LSF BOY_11 0 BOY_7" },
                offered => offered.Replace("      {", "      { for (int i = 1; i <= 2; i++) { var c = new SourceDataCollection(); c.Add(\"No\", paramters.Key + i); paramters.SourceData.Add(new Dictionary<string, SourceDataCollection> { { \"line\", c } }); }"),
                "click BOY_41_FE_LSF BOY_10");

            var status = Export(code, "88").Single();
            Assert.True(status.Success, status.Message);
            // paramters.Key is a string, so Key + i concatenates: key 88 gives 881 and 882.
            Assert.Equal("line 881\nline 882\n", File.ReadAllText(Path.Combine(_addon.Folder, "export-88.txt")));
        }

        [Fact]
        public void AFailedBatchRunKeepsTheFileOfAnEarlierRun()
        {
            _addon.Sql("INSERT INTO ORDR (DocEntry, DocNum) VALUES (801, 91)");
            // This is a Batch exporter, so a run over two keys writes one file named after the
            // first key.
            var code = Exporter("@DOCNUM", ConfigurationFileExporterType.Batch, fe => fe.BodyDataSql = "SELECT DocNum FROM ORDR WHERE DocEntry = Dockey@");
            Assert.True(Export(code, "801").Single().Success);

            // the second run's key has no order, so its template fails
            Assert.False(Export(code, "801", "802").Single().Success);

            // The file still holds the first run's text, so the failed run wrote nothing over it.
            Assert.Equal("91\n", File.ReadAllText(Path.Combine(_addon.Folder, "export-801.txt")));
        }

        [Fact]
        public void AnUnknownTemplateKeyFailsTheExportBeforeAnythingIsWritten()
        {
            _addon.Sql("INSERT INTO ORDR (DocEntry, DocNum) VALUES (701, 81)");
            // @MISSING matches no column of the body query.
            var code = Exporter("@DOCNUM @MISSING", ConfigurationFileExporterType.Single, fe =>
            {
                fe.BodyDataSql = "SELECT DocNum FROM ORDR WHERE DocEntry = Dockey@";
                fe.MarkAsHandledSql = "UPDATE ORDR SET Comments = 'Marked' WHERE DocEntry = Dockey@";
            });

            var status = Export(code, "701").Single();

            // The failure comes before the file is written and before the mark-as-handled update
            // runs.
            Assert.False(status.Success);
            Assert.Contains("The key: @MISSING could not be found", status.Message);
            Assert.False(File.Exists(Path.Combine(_addon.Folder, "export-701.txt")));
            // Comments stays null, which IFNULL reads here as an empty string.
            Assert.Equal("", _addon.Value("SELECT IFNULL(Comments, '') FROM ORDR WHERE DocEntry = 701"));
        }
    }
}
