/*
 * Exercises the item placement module end to end. Configurations are stored through the fixture's
 * Save, then read back by SQL that joins [@BOY_IPT] to [@BOY_IPT_SYS] on Code. Client windows are
 * driven by text commands such as open, rightclick, menu and click. Many tests change an open
 * window through the module's BOY_IPT_CONFIG form and then close both windows. Results are checked
 * in three ways: through stored rows, through the geometry of items on an open form, and through
 * text the client prints.
 */
using System;
using System.IO;
using System.Linq;
using SAPbouiCOM;
using Xunit;
using ImportExport = ItemPlacementTool.Control.ImportExportController;

namespace Tests.ItemPlacementTool
{
    /// <summary>Each job of the module through its menus, right-click entries, events and forms.</summary>
    [Collection("Addon")]
    public class JobTests
    {
        /// <summary>
        /// The collection's fixture is handed in by xUnit through the constructor and is shared by
        /// every test class in the Addon collection.
        /// </summary>
        private readonly AddonFixture _addon;

        public JobTests(AddonFixture addon)
        {
            _addon = addon;
        }

        [Fact]
        public void SetupCreatesTheTablesAndTheObject()
        {
            // Installation is judged by what it leaves behind: the object registered under
            // BOY_IPT, no system row hidden with the pane values -1 and 0, and the BOY_TYPE field
            // defaulting to ET.
            Assert.Equal("BOY_IPT", AddonFixture.Value("SELECT TableName FROM OUDO WHERE Code = 'BOY_IPT'"));
            Assert.Equal("0", AddonFixture.Value("SELECT COUNT(*) FROM [@BOY_IPT_SYS] WHERE U_BOY_HID = 'Y' AND U_BOY_PAN2 = -1 AND U_BOY_FC = 0"));
            Assert.Equal("ET", AddonFixture.Value("SELECT Dflt FROM CUFD WHERE TableID = '@BOY_IPT_UDF' AND AliasID = 'BOY_TYPE'"));
        }

        [Fact]
        public void TheConfigurationIsSaved()
        {
            // Each "cell=value" string fills a cell of one configuration line. The values come
            // back as U_BOY_UID 38, U_BOY_X 300 and U_BOY_Y 40, so column b holds the item, d
            // holds X and e holds Y. The description and the active flag are not passed in; they
            // are filled in for form type 60110.
            Assert.Contains("Operation completed successfully", _addon.Save("60110", null, new[] { "BOY_11b=38", "BOY_11d=300", "BOY_11e=40" }));

            Assert.Equal("Service Call|Y|38|300|40", AddonFixture.Rows("SELECT h.U_BOY_DESC, U_BOY_ISAC, U_BOY_UID, U_BOY_X, U_BOY_Y FROM [@BOY_IPT] h JOIN [@BOY_IPT_SYS] l ON l.Code = h.Code WHERE U_BOY_FTEX = '60110'").Single());
        }

        [Fact]
        public void TheLayoutIsAppliedWhenTheFormOpens()
        {
            // Two lines are stored: item 7 gets a position and a width, and item 39 gets
            // BOY_11n=Y, which must leave it invisible.
            _addon.Save("150", null, new[] { "BOY_11b=7", "BOY_11d=300", "BOY_11e=200", "BOY_11i=150" }, new[] { "BOY_11b=39", "BOY_11n=Y" });
            _addon.Run("open 150");
            // Both values are read while form 150 is still open, because the item objects belong
            // to that open form.
            var name = Ipt.Item("150", "7");
            var hidden = Ipt.Item("150", "39").Visible;
            _addon.Run("close 150");

            // 300, 200 and 150 are the BOY_11d, BOY_11e and BOY_11i values, so column i holds the
            // width.
            Assert.Equal("300|200|150|False", $"{name.Left}|{name.Top}|{name.Width}|{hidden}");
        }

        [Fact]
        public void AnItemIsHiddenOnTheFly()
        {
            _addon.Run("open 134");
            // Right-clicking item 7 makes it the target of the module's hide entry. Button 1 of
            // the configuration form then saves the result.
            _addon.Run("rightclick 134 7");
            _addon.Run("menu BOY_IPT_HIDE");
            _addon.Run("click BOY_IPT_CONFIG 1");
            _addon.Run("close BOY_IPT_CONFIG");
            _addon.Run("close 134");

            // Hiding from the form stores 999 in both pane columns. Single() also requires that
            // form 134 ends up with exactly one line.
            Assert.Equal("7|Y|999|999", AddonFixture.Rows("SELECT U_BOY_UID, U_BOY_HID, U_BOY_PANE, U_BOY_PAN2 FROM [@BOY_IPT] h JOIN [@BOY_IPT_SYS] l ON l.Code = h.Code WHERE U_BOY_FTEX = '134'").Single());
        }

        [Fact]
        public void AnItemIsHiddenOnTheFlyInTheStoredConfiguration()
        {
            _addon.Save("149", null, new[] { "BOY_11b=14", "BOY_11d=300" });
            _addon.Run("open 149");
            _addon.Run("rightclick 149 16");
            _addon.Run("menu BOY_IPT_HIDE");
            _addon.Run("click BOY_IPT_CONFIG 1");
            _addon.Run("close BOY_IPT_CONFIG");
            _addon.Run("close 149");

            Assert.Equal(new[] { "14|N|300", "16|Y|" }, AddonFixture.Rows("SELECT U_BOY_UID, U_BOY_HID, U_BOY_X FROM [@BOY_IPT] h JOIN [@BOY_IPT_SYS] l ON l.Code = h.Code WHERE U_BOY_FTEX = '149' ORDER BY U_BOY_UID"));
        }

        [Fact]
        public void AnItemIsMovedBelowALabelOnTheFly()
        {
            _addon.Run("open 134");
            _addon.Run("answer 1");
            _addon.Run("rightclick 134 43");
            _addon.Run("menu BOY_IPT_MOVE");
            // After the move entry, clicking label 210000436 picks the place below which item 43
            // goes. The configuration form then shows a row for 43.
            _addon.Run("click 134 210000436");
            var config = _addon.Run("show BOY_IPT_CONFIG");
            _addon.Run("close BOY_IPT_CONFIG");
            _addon.Run("close 134");

            Assert.Contains("| 43 |", config);
        }

        [Fact]
        public void DebugModeShowsTheClickedItem()
        {
            // The second argument of Save runs on the configuration form before it is saved.
            // Clicking BOY_13 there makes each later click on form 60100 print its form type, pane
            // level and item UID.
            _addon.Save("60100", "click BOY_IPT_CONFIG BOY_13");
            _addon.Run("open 60100");
            var output = _addon.Run("click 60100 38");
            _addon.Run("close 60100");

            Assert.Contains("| Formtype: 60100 | Panelevel: 0 | UID: 38 |", output);
        }

        [Fact]
        public void AllConfigurationsAreExportedAndImported()
        {
            _addon.Save("142", null, new[] { "BOY_11b=14", "BOY_11d=20" });
            var folder = Path.Combine(AddonFixture.Folder, "ipt-export");
            Directory.CreateDirectory(folder);
            // What the export form's Export button runs for the ticked configurations.
            ImportExport.ExportAll(folder, global::ItemPlacementTool.Control.ConfigurationController.GetConfigurations().Where(c => c.FormType == "142").ToList());
            // The stored line for item 14 is deleted, so only the exported package can bring X =
            // 20 back when it is imported.
            AddonFixture.Sql("DELETE FROM [@BOY_IPT_SYS] WHERE U_BOY_UID = '14'");

            // The mass import of a configuration package (017) reads the folder back.
            ImportExport.ImportAll(ImportExport.GetConfigurationsFromFolder(folder));

            Assert.Equal("20", AddonFixture.Value("SELECT U_BOY_X FROM [@BOY_IPT_SYS] WHERE U_BOY_UID = '14'"));
        }

        [Fact]
        public void UpgradeTo52CopiesTheFormTypeFromTheCode()
        {
            AddonFixture.Sql("INSERT INTO [@BOY_IPT] (Code, Name) VALUES ('181', '181')");
            var metadataChanges = false;
            // The module is built directly on the add-on's data, so EventUpgrade can be called
            // with any pair of versions.
            var module = new global::ItemPlacementTool.Module(SBO.QuariFen.Addon.AddonData);

            // The copy runs only for an upgrade that reaches 5.2. Going from 5.2 to 5.3 leaves
            // U_BOY_FTEX null, and IFNULL turns that null into the empty string being compared.
            module.EventUpgrade(new Version(5, 2, 0, 0), new Version(5, 3, 0, 0), ref metadataChanges);
            Assert.Equal("", AddonFixture.Value("SELECT IFNULL(U_BOY_FTEX, '') FROM [@BOY_IPT] WHERE Code = '181'"));
            module.EventUpgrade(new Version(5, 1, 0, 0), new Version(5, 2, 0, 0), ref metadataChanges);
            Assert.Equal("181", AddonFixture.Value("SELECT U_BOY_FTEX FROM [@BOY_IPT] WHERE Code = '181'"));
        }

        [Fact]
        public void DefineNewOpensTheLinkedTablesWindow()
        {
            var changed = false;
            // A user table with no object and a field on ORDR linked to it are created, so that a
            // placed item on form 139 can be bound to a field with a linked table.
            SBO.DI.Metadata.UserDefinedTables.Add("BOY_SIZES", "Sizes", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref changed);
            var field = (SAPbobsCOM.UserFieldsMD)SBO.DI.Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oUserFields);
            field.TableName = "ORDR";
            field.Name = "BOY_SIZE";
            field.Description = "Size";
            field.LinkedTable = "BOY_SIZES";
            field.Add();
            _addon.Run("menu BOY_IPT_CONFIG");
            _addon.Run("menu 1282");
            _addon.Run("set BOY_IPT_CONFIG BOY_55 139");
            // The three cells set the new item's UID, the table it binds to and the field alias on
            // the first grid row.
            foreach (var cell in new[] { "BOY_12b BOY_SZ", "BOY_12h ORDR", "BOY_12r U_BOY_SIZE" })
            {
                _addon.Run("set BOY_IPT_CONFIG BOY_12 1 " + cell);
            }

            _addon.Run("select BOY_IPT_CONFIG BOY_12 1 BOY_12g CB");
            _addon.Run("click BOY_IPT_CONFIG 1");
            _addon.Run("close BOY_IPT_CONFIG");

            // "Define new" opens the table's window; the code saved there is chosen back on the order.
            _addon.Run("open 139");
            // Choosing -DefNew- in the combo opens the table's window, UDT_BOY_SIZES. There, row 1
            // gets the code XL and button 1 saves it.
            _addon.Run("select 139 BOY_SZ -DefNew-");
            _addon.Run("set UDT_BOY_SIZES 3 1 Code XL");
            _addon.Run("click UDT_BOY_SIZES 1");
            // The selection is read before the windows close. It must equal the newly saved code,
            // proving that the code is chosen back on the order.
            var chosen = Ipt.Item("139", "BOY_SZ").Specific.Selected.Value;
            _addon.Run("close UDT_BOY_SIZES");
            _addon.Run("close 139");

            Assert.Equal("XL|XL", AddonFixture.Value("SELECT Code FROM [@BOY_SIZES]") + "|" + chosen);
        }

        [Fact]
        public void APlacedUserFieldIsReadOnlyInOkMode()
        {
            var field = (SAPbobsCOM.UserFieldsMD)SBO.DI.Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oUserFields);
            field.TableName = "OCRD";
            field.Name = "BOY_RATING";
            field.Description = "Rating";
            field.Add();
            // A partner inserted directly gives the window a record to open, so the item is first
            // seen in OK mode.
            AddonFixture.Sql("INSERT INTO OCRD (CardCode, CardName, CardType) VALUES ('IPT1', 'Placed', 'C')");
            _addon.Run("menu BOY_IPT_CONFIG");
            _addon.Run("menu 1282");
            _addon.Run("set BOY_IPT_CONFIG BOY_55 134");
            // the field is not editable in OK mode (BOY_12u)
            foreach (var cell in new[] { "BOY_12b BOY_RATE", "BOY_12h OCRD", "BOY_12r U_BOY_RATING" })
            {
                _addon.Run("set BOY_IPT_CONFIG BOY_12 1 " + cell);
            }

            _addon.Run("click BOY_IPT_CONFIG BOY_12 1 BOY_12u");
            _addon.Run("click BOY_IPT_CONFIG 1");
            _addon.Run("close BOY_IPT_CONFIG");

            _addon.Run("open 134 IPT1");
            // The set command returns the client's error text instead of failing, so the check can
            // run after the window has closed.
            var inOk = _addon.Run("set 134 BOY_RATE 5");
            _addon.Run("menu 1282");
            // After menu 1282 the same item must be enabled again, which shows that the lock is
            // bound to the mode.
            var inAdd = Ipt.Item("134", "BOY_RATE").Enabled;
            _addon.Run("close 134");

            Assert.Contains("[error] Item BOY_RATE is not enabled", inOk);
            Assert.True(inAdd);
        }

        [Fact]
        public void TheUniversalFunctionChooserOffersNew()
        {
            _addon.Run("menu BOY_IPT_CONFIG");
            // An unknown function name in BOY_20 leaves nothing to match, so the client's
            // choose-from-list window is expected next.
            _addon.Run("set BOY_IPT_CONFIG BOY_20 NOSUCH");
            // The client opens its choose-from-list window (form type 9999) here; the module adds its New button.
            _addon.Run("open 9999");
            _addon.Run("click 9999 BOY_IPT_1");
            var functions = Client.Application.Forms.ActiveForm;
            // The function form's BOY_91 source must name the item BOY_20, and no form of type
            // 9999 may remain open.
            var result = functions.DataSources.UserDataSources.Item("BOY_91").ValueEx + "|" + Client.Application.Forms.Cast<Form>().Any(f => f.TypeEx == "9999");
            _addon.Run("close " + functions.UniqueID);
            _addon.Run("close BOY_IPT_CONFIG");

            // The list window is closed, the function form waits for a new function for the item.
            Assert.Equal("BOY_20|False", result);
        }
    }
}
