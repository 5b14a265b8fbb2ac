/*
 * Checks the mandatory fields module. Its configuration form and its right-click entry write
 * [@BOY_MANDATORY] headers and [@BOY_MANDATORY_LINES] lines per form type. The module then blocks
 * or warns when a form is saved with item 1 while a configured field is empty. Most tests call
 * Mandatory.Configure with lines written as colon-separated parts, open the form, and check both
 * the printed message and whether the document reached its table. An "answer" command queues the
 * reply to the next message box before the click that raises it.
 */
using System;
using SAPbouiCOM;
using Xunit;

namespace Tests.MandatoryFields
{
    [Collection("Addon")]
    public class MandatoryFieldsTests
    {
        private readonly AddonFixture _addon;

        public MandatoryFieldsTests(AddonFixture addon)
        {
            _addon = addon;
        }

        /// <summary>
        /// Looks the item up on whichever form is active at the time of the call.
        /// </summary>
        private static Item ActiveItem(string uid) => Client.Application.Forms.ActiveForm.Items.Item(uid);

        [Fact]
        public void ConfigurationFormSavesAConfiguration()
        {
            // The header saved for form type 139 must get the description "Sales Order" and a
            // nonzero colour from choosing Red, and its line must keep the UID 4 set in matrix row
            // 1.
            _addon.Run("menu BOY_MANDATORY_CONFIG");
            _addon.Run("menu 1282");
            _addon.Run("set BOY_MANDATORY_CONFIG BOY_55 139");
            _addon.Run("click BOY_MANDATORY_CONFIG BOY_5");
            _addon.Run("set BOY_MANDATORY_CONFIG BOY_11 1 BOY_11b 4");
            _addon.Run("select BOY_MANDATORY_CONFIG BOY_60 Red");
            _addon.Run("click BOY_MANDATORY_CONFIG 1");
            _addon.Run("close BOY_MANDATORY_CONFIG");

            Assert.Equal("Sales Order", AddonFixture.Value("SELECT U_BOY_DESC FROM [@BOY_MANDATORY] WHERE U_BOY_FTEX = '139' AND U_BOY_COL <> 0"));
            Assert.Equal("4", AddonFixture.Value("SELECT U_BOY_UID FROM [@BOY_MANDATORY_LINES] l JOIN [@BOY_MANDATORY] h ON h.Code = l.Code WHERE h.U_BOY_FTEX = '139' AND U_BOY_UID <> ''"));
        }

        [Fact]
        public void RightClickMakesAFieldMandatoryOnTheFly()
        {
            _addon.Run("open 60100");
            // Item 1 gets no BOY_MANDATORY_ADD entry. Item 38 does, and choosing it opens the
            // configuration form with form type 60100 filled in and a placeholder description on
            // the new line.
            Assert.Contains("[no entry BOY_MANDATORY_ADD]", AddonFixture.RightClickAndChoose("1", "BOY_MANDATORY_ADD"));
            AddonFixture.RightClickAndChoose("38", "BOY_MANDATORY_ADD");
            var shown = _addon.Run("show BOY_MANDATORY_CONFIG");
            _addon.Run("click BOY_MANDATORY_CONFIG 1");
            _addon.Run("close BOY_MANDATORY_CONFIG");
            _addon.Run("close 60100");

            Assert.Contains("BOY_55 edit = \"60100\"", shown);
            Assert.Equal("38|<Please provide a description>", AddonFixture.Rows("SELECT U_BOY_UID, l.U_BOY_DESC FROM [@BOY_MANDATORY_LINES] l JOIN [@BOY_MANDATORY] h ON h.Code = l.Code WHERE h.U_BOY_FTEX = '60100' AND U_BOY_UID <> ''")[0]);
        }

        [Fact]
        public void SavingIsBlockedWhileAMandatoryFieldIsEmpty()
        {
            Mandatory.Configure("134", lines: new[] { "7:Name" });
            _addon.Run("open 134");
            _addon.Run("set 134 5 C1");

            // The blocked save writes no OCRD row. Once item 7 is filled in, the same click saves
            // the partner.
            Assert.Contains("The following fields are mandatory | Name", _addon.Run("click 134 1"));
            Assert.Equal("0", AddonFixture.Value("SELECT COUNT(*) FROM OCRD WHERE CardCode = 'C1'"));
            _addon.Run("set 134 7 Customer");
            _addon.Run("click 134 1");
            _addon.Run("close 134");
            Assert.Equal("Customer", AddonFixture.Value("SELECT CardName FROM OCRD WHERE CardCode = 'C1'"));
        }

        [Fact]
        public void TypedInvoiceWithAnEmptyMandatoryLineColumnIsRefused()
        {
            // In "38:Project::31" the last part names the column, so each typed matrix row with an
            // empty Project cell blocks the invoice, and no OINV row is written.
            Mandatory.Configure("133", lines: new[] { "38:Project::31" });
            _addon.Run("open 133");
            _addon.Run("set 133 38 1 1 I1");
            _addon.Run("set 133 38 2 1 I2");

            Assert.Contains("The following fields are mandatory | Project", _addon.Run("click 133 1"));
            _addon.Run("close 133");
            Assert.Equal("0", AddonFixture.Value("SELECT COUNT(*) FROM OINV"));
        }

        [Fact]
        public void MandatoryFieldsAreMarkedWithTheirColour()
        {
            Mandatory.Configure("150", color: 255, lines: new[] { "7:Name" });
            _addon.Run("open 150");

            // Only the configured item takes colour 255, while item 5 keeps -1.
            Assert.Equal(255, ActiveItem("7").BackColor);
            Assert.Equal(-1, ActiveItem("5").BackColor);
            _addon.Run("close 150");
        }

        [Fact]
        public void UpgradeTo52CopiesTheFormTypeFromTheCode()
        {
            AddonFixture.Sql("INSERT INTO [@BOY_MANDATORY] (Code, Name) VALUES ('142', '142')");
            var metadataChanges = false;
            var module = new global::MandatoryFields.Module(SBO.QuariFen.Addon.AddonData);

            // Upgrading from 5.2 copies nothing, so U_BOY_FTEX stays empty. Upgrading from 5.1 to
            // 5.2 copies the Code, 142, into U_BOY_FTEX.
            module.EventUpgrade(new Version(5, 2, 0, 0), new Version(5, 3, 0, 0), ref metadataChanges);
            Assert.Equal("", AddonFixture.Value("SELECT IFNULL(U_BOY_FTEX, '') FROM [@BOY_MANDATORY] WHERE Code = '142'"));
            module.EventUpgrade(new Version(5, 1, 0, 0), new Version(5, 2, 0, 0), ref metadataChanges);
            Assert.Equal("142", AddonFixture.Value("SELECT U_BOY_FTEX FROM [@BOY_MANDATORY] WHERE Code = '142'"));
        }

        [Fact]
        public void WarningOnlyAsksWhetherToSaveAnyway()
        {
            Mandatory.Configure("392", warn: "Y", lines: new[] { "10:Memo" });
            _addon.Run("open 392");
            // With warn set to Y the module asks instead of blocking. Reply 2 leaves OJDT empty,
            // and reply 1 saves the one entry.
            _addon.Run("answer 2");
            Assert.Contains("The following was not set:  Memo", _addon.Run("click 392 1"));
            Assert.Equal("0", AddonFixture.Value("SELECT COUNT(*) FROM OJDT"));
            _addon.Run("answer 1");
            _addon.Run("click 392 1");
            _addon.Run("close 392");
            Assert.Equal("1", AddonFixture.Value("SELECT COUNT(*) FROM OJDT"));
        }

        [Fact]
        public void OnlyActiveConfigurationsOfTheUserWithCheckInAddModeBlock()
        {
            // A configuration for another user, an inactive one, and one with add set to N must
            // each let the form save.
            Mandatory.Configure("170", users: "anna", lines: new[] { "5:Customer" });
            Mandatory.Configure("426", active: "N", lines: new[] { "5:Customer" });
            Mandatory.Configure("141", add: "N", lines: new[] { "4:Customer" });
            foreach (var formType in new[] { "170", "426", "141" })
            {
                _addon.Run("open " + formType);
                Assert.Contains("Operation completed successfully", _addon.Run("click " + formType + " 1"));
                _addon.Run("close " + formType);
            }
        }

        [Fact]
        public void EmptyValuesCountAsMissingAndAnUnknownItemAsksToGoOn()
        {
            // In "14:Reference:-;0" the third part lists values that count as empty, so "-" still
            // blocks the save. Item 99 does not exist on form 143, so the check reports an error
            // and asks; reply 2 leaves OPDN empty.
            Mandatory.Configure("181", lines: new[] { "14:Reference:-;0" });
            Mandatory.Configure("143", lines: new[] { "99:Nothing" });
            _addon.Run("open 181");
            _addon.Run("set 181 14 -");
            Assert.Contains("mandatory | Reference", _addon.Run("click 181 1"));
            _addon.Run("close 181");

            _addon.Run("open 143");
            _addon.Run("answer 2");
            var output = _addon.Run("click 143 1");
            _addon.Run("close 143");
            Assert.Contains("Error during check of Nothing (Item: 99 - Col: )", output);
            Assert.Equal("0", AddonFixture.Value("SELECT COUNT(*) FROM OPDN"));
        }
    }
}
