/*
 * Exercises the module object directly instead of through the client. The upgrade tests build the
 * old one-row table with ten button slots of ten columns each, register it as a user table and
 * clear the metadata cache so the module sees it. EventUpgrade must then copy every slot into a
 * line under a new header exactly once, marking the old row as converted. The feedback test reads
 * the module's non-public entry collection by reflection, and the help test clicks the
 * configuration form's help button.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using Xunit;
using static Tests.FunctionButtons.FunctionButtonsData;

namespace Tests.FunctionButtons
{
    /// <summary>The module's upgrade of old settings (EventUpgrade), usage counts reported as feedback, help texts.</summary>
    [Collection("Addon")]
    public class ModuleTests : IClassFixture<FunctionButtonsData>
    {
        [Fact]
        public void UpgradeConvertsTheOldColumnLayoutOnce()
        {
            // The old table: one row per form type, up to ten buttons in columns U_BOY_K1..K10.
            var slots = string.Concat(Enumerable.Range(1, 10).SelectMany(i => new[] { "", "O", "T", "S", "F", "G", "C", "I", "M", "U" }.Select(s => $", U_BOY_K{i}{s} NVARCHAR")));
            AddonFixture.Sql("CREATE TABLE [@BOY_BUTTONS] (Code NVARCHAR, Name NVARCHAR, U_BOY_FTEX NVARCHAR, U_BOY_WDT INT, U_BOY_HGT INT, U_BOY_BWDT INT, U_BOY_ISAC NVARCHAR, U_BOY_USR NVARCHAR, U_BOY_USRS INT, U_BOY_DCR NVARCHAR" + slots + ")");
            AddonFixture.Sql("INSERT INTO OUTB (TableName, Descr, TblNum, ObjectType) VALUES ('BOY_BUTTONS', 'Buttons', 99, 0)");
            // Only slot 1 is filled, and the form type column is empty; the converted header still
            // gets 150, the row's code, as its form type.
            AddonFixture.Sql("INSERT INTO [@BOY_BUTTONS] (Code, Name, U_BOY_FTEX, U_BOY_ISAC, U_BOY_USR, U_BOY_USRS, U_BOY_DCR, U_BOY_K1, U_BOY_K1O, U_BOY_K1T, U_BOY_K1S, U_BOY_K1F) " +
                             "VALUES ('150', '150', '', 'Y', '', 1, '', 'Invoice', 'Y', 'N', 'Y', '004')");
            SBO.DI.Metadata.UserDefinedTables.ClearCache();
            var module = new global::FunctionButtons.Module(SBO.QuariFen.Addon.AddonData);
            var changed = false;

            // The second call, from 5.9 to 6.0, must find the row already converted and add
            // nothing, which the count of ten lines below checks.
            module.EventUpgrade(new Version(5, 0, 0, 0), new Version(6, 0, 0, 0), ref changed);
            module.EventUpgrade(new Version(5, 9, 0, 0), new Version(6, 0, 0, 0), ref changed);

            Assert.Equal("150|Y|Invoice|004|Y|N|Y", string.Join("|", AddonFixture.Rows(
                "SELECT T0.U_BOY_FTEX, T0.U_BOY_ISAC, T1.U_BOY_K, T1.U_BOY_KF, T1.U_BOY_KO, T1.U_BOY_KT, T1.U_BOY_KS FROM [@BOY_BUTTONS_EX] T0 JOIN [@BOY_BUTTONSL] T1 ON T1.Code = T0.Code WHERE T0.U_BOY_FTEX = '150' AND T1.U_KUID = 'BOY_99_1'")));
            // Every slot becomes a line, once: the old row is tagged as converted.
            Assert.Equal("10", AddonFixture.Value("SELECT COUNT(*) FROM [@BOY_BUTTONSL] T1 JOIN [@BOY_BUTTONS_EX] T0 ON T0.Code = T1.Code WHERE T0.U_BOY_FTEX = '150'"));
            Assert.Equal("B1UP6000_CONVERTED_TO_NEW_STYLE", AddonFixture.Value("SELECT U_BOY_DCR FROM [@BOY_BUTTONS] WHERE Code = '150'"));
        }

        [Fact]
        public void UpgradeConvertsAnOldRowWithoutCreationDate()
        {
            var slots = string.Concat(Enumerable.Range(1, 10).SelectMany(i => new[] { "", "O", "T", "S", "F", "G", "C", "I", "M", "U" }.Select(s => $", U_BOY_K{i}{s} NVARCHAR")));
            // An earlier test may have left the old table behind, so it is dropped and
            // unregistered before being built again.
            if (AddonFixture.Value("SELECT COUNT(*) FROM sqlite_master WHERE name = '@BOY_BUTTONS'") != "0") AddonFixture.Sql("DROP TABLE [@BOY_BUTTONS]");
            AddonFixture.Sql("DELETE FROM OUTB WHERE TableName = 'BOY_BUTTONS'");
            AddonFixture.Sql("CREATE TABLE [@BOY_BUTTONS] (Code NVARCHAR, Name NVARCHAR, U_BOY_FTEX NVARCHAR, U_BOY_WDT INT, U_BOY_HGT INT, U_BOY_BWDT INT, U_BOY_ISAC NVARCHAR, U_BOY_USR NVARCHAR, U_BOY_USRS INT, U_BOY_DCR NVARCHAR" + slots + ")");
            AddonFixture.Sql("INSERT INTO OUTB (TableName, Descr, TblNum, ObjectType) VALUES ('BOY_BUTTONS', 'Buttons', 99, 0)");
            try
            {
                // U_BOY_DCR is NULL here rather than an empty string, and the conversion must
                // still take place.
                AddonFixture.Sql("INSERT INTO [@BOY_BUTTONS] (Code, Name, U_BOY_FTEX, U_BOY_ISAC, U_BOY_USR, U_BOY_USRS, U_BOY_DCR, U_BOY_K1, U_BOY_K1F) " +
                                 "VALUES ('151', '151', '151', 'Y', '', 1, NULL, 'Order', '002')");
                SBO.DI.Metadata.UserDefinedTables.ClearCache();
                var changed = false;

                new global::FunctionButtons.Module(SBO.QuariFen.Addon.AddonData).EventUpgrade(new Version(5, 9, 0, 0), new Version(6, 0, 0, 0), ref changed);

                Assert.Equal("Order|002", string.Join("|", AddonFixture.Rows(
                    "SELECT T1.U_BOY_K, T1.U_BOY_KF FROM [@BOY_BUTTONS_EX] T0 JOIN [@BOY_BUTTONSL] T1 ON T1.Code = T0.Code WHERE T0.U_BOY_FTEX = '151' AND T1.U_KUID = 'BOY_99_1'")));
            }
            finally
            {
                // The old table and its registration are removed afterwards and the cache is
                // cleared, so that later upgrades do not see them.
                if (AddonFixture.Value("SELECT COUNT(*) FROM sqlite_master WHERE name = '@BOY_BUTTONS'") != "0") AddonFixture.Sql("DROP TABLE [@BOY_BUTTONS]");
                AddonFixture.Sql("DELETE FROM OUTB WHERE TableName = 'BOY_BUTTONS'");
                SBO.DI.Metadata.UserDefinedTables.ClearCache();
            }
        }

        [Fact]
        public void FeedbackCountsTheButtonsOfEachFunction()
        {
            Configure("65", "", "1", "Activity|041", "Call|039", "Activity 2|041");

            var feedback = new global::FunctionButtons.Module(SBO.QuariFen.Addon.AddonData).ReportFeedback();

            // EntryCollection is not public and is read by reflection, so renaming it breaks this
            // test.
            var entries = (IDictionary)feedback.GetType().GetProperty("EntryCollection", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(feedback);
            Func<string, object> count = key => ((SBO.Feedback.Model.ModuleEntry)entries[key]).Value;
            // Entries are keyed by function, not by caption: the two 041 lines count 2 under
            // Activity, and the one 039 line, captioned Call, counts 1 under Service Call.
            Assert.Equal(2, count("Activity"));
            Assert.Equal(1, count("Service Call"));
        }

        [Fact]
        public void HelpButtonOfTheConfigurationOpensItsHelp()
        {
            CloseAll("BOY_BUTTON_CONFIG");
            Run("menu BOY_BUTTONS_CONFIG");

            // BOY_HE_0 stands beside the button width (BOY_21).
            Assert.Contains("BOY_B1UP_HELP opened", Run("click BOY_BUTTON_CONFIG BOY_HE_0"));
            CloseAll("BOY_B1UP_HELP");
            CloseAll("BOY_BUTTON_CONFIG");
        }
    }
}
