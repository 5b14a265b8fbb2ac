/*
 * Tests the metadata manager's export and import of user tables, fields, objects and keys through
 * XML files in a folder made per test instance. It also calls MetadataManagerController directly,
 * checking its cached lists by flag and that a failed load is not cached. Menu BOY_81_MDM opens
 * the export form BOY_81_MDMFE after "answer 2" or the import form BOY_81_MDMFI after "answer 1".
 * Folder dialogs are answered through AddonFixture.AnswerDialog with the test folder. Export
 * assertions look for exact XML fragments, so the files are read with normalized line ends.
 */
using System;
using System.IO;
using System.Linq;
using MasterDataManager.Control;
using SAPbobsCOM;
using SBO.DI.Metadata;
using Xunit;

namespace Tests.MasterDataManager
{
    [Collection("Addon")]
    public class MetadataManagerTests : IClassFixture<MasterDataManagerData>
    {
        private readonly AddonFixture _addon;
        private readonly string _folder = Directory.CreateDirectory(Path.Combine(AddonFixture.Folder, Guid.NewGuid().ToString("N"))).FullName;

        public MetadataManagerTests(AddonFixture addon)
        {
            _addon = addon;
        }

        private string File(string name)
        {
            // Turning CRLF into LF lets the multi-line key assertions hold whichever line ends the
            // export writes.
            return System.IO.File.ReadAllText(Path.Combine(_folder, name)).Replace("\r\n", "\n");
        }

        [Fact]
        public void ExportWritesTheTickedTablesFieldsObjectsAndTheirKeys()
        {
            // The reply is given before the menu so the choice shown on opening picks option 2,
            // the export form.
            _addon.Run("answer 2");
            _addon.Run("menu BOY_81_MDM");
            foreach (var click in new[] { "BOY_81_01 0 BOY_18_04a", "BOY_81_01 1 BOY_18_04a", "BOY_1_2", "BOY_81_02 0 BOY_18_05a", "BOY_81_02 2 BOY_18_05a", "BOY_1_3", "BOY_81_03 0 BOY_18_06a" })
            {
                _addon.Run("click BOY_81_MDMFE " + click);
            }
            // The click opens a folder dialog, which AnswerDialog fills with the test folder
            // before the result is checked.
            Assert.Contains("Export done", AddonFixture.AnswerDialog("click BOY_81_MDMFE BOY_18_07", _folder));
            _addon.Run("close BOY_81_MDMFE");

            Assert.Contains("<UdfTable TableName=\"MDM_PLAN\" Description=\"Plans\" Type=\"1\"", File("UdfTables.xml"));
            Assert.Contains("<UdfField TableId=\"@MDM_PLAN\" FieldId=\"0\" AliasId=\"KIND\"", File("UdfFields.xml"));
            Assert.Contains("<ValidValue Value=\"A\" Description=\"Annual\" />", File("UdfFields.xml"));
            Assert.Contains("AliasId=\"MDM_REGION\"", File("UdfFields.xml"));
            Assert.Contains("<SearchField Alias=\"Code\" Description=\"Code\" />", File("Udos.xml"));
            // Each key keeps only its own columns, though both tables number their first key 1.
            Assert.Contains("KeyName=\"KIND\" UniqueKey=\"N\">\n    <ColAlias>KIND</ColAlias>\n  </UdfKey>", File("UdfKeys.xml"));
            Assert.Contains("KeyName=\"ZONE\" UniqueKey=\"Y\">\n    <ColAlias>ZONE</ColAlias>\n  </UdfKey>", File("UdfKeys.xml"));
        }

        [Fact]
        public void ImportCreatesWhatTheFilesDescribeAndReportsEachElement()
        {
            // MDM_NEW is new, while MDM_PLAN already exists from the fixture and so is reported N
            // below.
            System.IO.File.WriteAllText(Path.Combine(_folder, "UdfTables.xml"), "<UdfTables><UdfTable TableName=\"MDM_NEW\" Description=\"New\" Type=\"3\" /><UdfTable TableName=\"MDM_PLAN\" Description=\"Plans\" Type=\"1\" /></UdfTables>");
            // The second field targets @MDM_NONE, a table neither existing nor in the file, so it
            // must fail without stopping the rest.
            System.IO.File.WriteAllText(Path.Combine(_folder, "UdfFields.xml"), "<UdfFields><UdfField TableId=\"@MDM_NEW\" FieldId=\"0\" AliasId=\"QTY\" Description=\"Quantity\" TypeId=\"N\" EditType=\"\" EditSize=\"11\" /><UdfField TableId=\"@MDM_NONE\" FieldId=\"0\" AliasId=\"X\" Description=\"X\" TypeId=\"A\" EditSize=\"5\" /></UdfFields>");
            System.IO.File.WriteAllText(Path.Combine(_folder, "Udos.xml"), "<Udos><Udo Code=\"MDM_NEW\" Name=\"New\" TableName=\"MDM_NEW\" Type=\"3\" CanDelete=\"Y\" CanClose=\"Y\"><SearchField Alias=\"DocEntry\" Description=\"Entry\" /></Udo></Udos>");
            System.IO.File.WriteAllText(Path.Combine(_folder, "UdfKeys.xml"), "<UdfKeys><UdfKey TableName=\"@MDM_NEW\" KeyName=\"QTY\" UniqueKey=\"Y\"><ColAlias>QTY</ColAlias></UdfKey></UdfKeys>");

            _addon.Run("answer 1");
            _addon.Run("menu BOY_81_MDM");
            AddonFixture.AnswerDialog("click BOY_81_MDMFI BOY_01", _folder);
            // Each result line reads "created flag | kind | element |", as the four checks below
            // expect.
            string result = _addon.Run("show BOY_81_MDMFIR");
            _addon.Run("close BOY_81_MDMFIR");

            Assert.Contains("Y | Table | MDM_NEW - New |", result);
            Assert.Contains("N | Table | MDM_PLAN - Plans |", result);
            Assert.Contains("N | Field | @MDM_NONE.U_X - X | ", result);
            Assert.Contains("Y | Key | @MDM_NEW.QTY (QTY) |", result);
            Assert.Equal("3", AddonFixture.Value("SELECT ObjectType FROM OUTB WHERE TableName = 'MDM_NEW'"));
            // TypeId N and EditSize 11 from the file are stored on the new field as given.
            Assert.Equal("N|11", AddonFixture.Rows("SELECT TypeID, EditSize FROM CUFD WHERE TableID = '@MDM_NEW' AND AliasID = 'QTY'")[0]);
            // Joining UDO2 checks the search field DocEntry was created along with the object's
            // type and flags.
            Assert.Equal("3|Y|Y|DocEntry", AddonFixture.Rows("SELECT TYPE, CanDelete, CanClose, ColAlias FROM OUDO JOIN UDO2 ON UDO2.Code = OUDO.Code WHERE OUDO.Code = 'MDM_NEW'")[0]);
            Assert.Equal("Y", AddonFixture.Value("SELECT UniqueKey FROM OUKD WHERE KeyName = 'QTY'"));
        }

        [Fact]
        public void ImportNeedsAllFourFiles()
        {
            // Only one of the four import files is written, which must stop the import before any
            // element is read.
            System.IO.File.WriteAllText(Path.Combine(_folder, "UdfTables.xml"), "<UdfTables />");
            _addon.Run("answer 1");
            _addon.Run("menu BOY_81_MDM");

            Assert.Contains("Could not find all the files needed to import metadata", AddonFixture.AnswerDialog("click BOY_81_MDMFI BOY_01", _folder));
            // The two outputs are joined so the assertion holds whichever of the two commands
            // prints "Cancel".
            Assert.Contains("Cancel", _addon.Run("answer 3") + _addon.Run("menu BOY_81_MDM"));
            // A substring check, so it also excludes BOY_81_MDMFE and BOY_81_MDMFI from the open
            // forms.
            Assert.DoesNotContain("BOY_81_MDM", _addon.Run("forms"));
        }

        [Fact]
        public void ExportFormNamesTheAutoIncrementTableType()
        {
            bool changes = false;
            UserDefinedTables.Add("MDM_SEQ", "Sequence", BoUTBTableType.bott_NoObjectAutoIncrement, ref changes);
            _addon.Run("answer 2");
            _addon.Run("menu BOY_81_MDM");
            string shown = _addon.Run("show BOY_81_MDMFE");
            _addon.Run("close BOY_81_MDMFE");

            Assert.Contains("MDM_SEQ | Sequence | No Object with Auto. Increment", shown);
        }

        [Fact]
        public void EachIncludeElderixFlagGetsTheTablesAndObjectsOfThatFlag()
        {
            bool changes = false;
            UserDefinedTables.Add("BOY_MDM_TEST", "Own test", BoUTBTableType.bott_MasterData, ref changes);
            UserDefinedObjects.AddMasterDataUdo("BOY_MDM_TEST", "Own test", "BOY_MDM_TEST", false, true, false, new UserDefinedObjectsSearchFields { { "Code", "Code" } }, ref changes);
            // The cache is cleared so the lists are reloaded and include the table and object just
            // added.
            MetadataManagerController.ResetCache();

            Assert.DoesNotContain(MetadataManagerController.GetAllUdfTables(false), table => table.TableName == "BOY_MDM_TEST");
            Assert.Contains(MetadataManagerController.GetAllUdfTables(true), table => table.TableName == "BOY_MDM_TEST");
            // Asking with false again after true must still hide the BOY_ table, so one flag's
            // result is not served for the other.
            Assert.DoesNotContain(MetadataManagerController.GetAllUdfTables(false), table => table.TableName == "BOY_MDM_TEST");
            Assert.DoesNotContain(MetadataManagerController.GetAllUdos(false), udo => udo.Code == "BOY_MDM_TEST");
            Assert.Contains(MetadataManagerController.GetAllUdos(true), udo => udo.Code == "BOY_MDM_TEST");
            Assert.DoesNotContain(MetadataManagerController.GetAllUdos(false), udo => udo.Code == "BOY_MDM_TEST");
        }

        [Fact]
        public void AFailedFirstLoadIsNotKeptForLaterCalls()
        {
            var loads = new (string Table, Func<bool> HasPlan)[]
            {
                ("OUTB", () => MetadataManagerController.GetAllUdfTables(false).Any(table => table.TableName == "MDM_PLAN")),
                ("UDO2", () => MetadataManagerController.GetAllUdos(false).Any(udo => udo.Code == "MDM_PLAN")),
                ("UKD1", () => MetadataManagerController.GetAllUdfKeys().Any(key => key.TableName.TrimStart('@') == "MDM_PLAN")),
            };
            foreach (var load in loads)
            {
                // Each table is broken on a cleared cache, so the load really hits the database.
                MetadataManagerController.ResetCache();
                AddonFixture.Sql("ALTER TABLE " + load.Table + " RENAME TO MDM_GONE");
                try
                {
                    Assert.ThrowsAny<Exception>(() => load.HasPlan());
                }
                finally
                {
                    // Restored in finally so a failed assertion does not leave a renamed system
                    // table for later tests.
                    AddonFixture.Sql("ALTER TABLE MDM_GONE RENAME TO " + load.Table);
                }

                // The same call must now find MDM_PLAN, so the thrown first load left nothing in
                // the cache.
                Assert.True(load.HasPlan(), load.Table);
            }
        }
    }
}
