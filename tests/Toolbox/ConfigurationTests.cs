/*
 * Checks the toolbox configuration form. Values entered on its tabs must land in the single Setup
 * row of @BOY_TOOLBOX_CONFIG, and export and import must round-trip through an XML file. A
 * right-click entry must open the form on its tab, and invalid values must block the save.
 */
using System.IO;
using Xunit;

namespace Tests.Toolbox
{
    [Collection("Addon")]
    public class ConfigurationTests
    {
        private readonly AddonFixture _addon;

        public ConfigurationTests(AddonFixture addon)
        {
            Tool.Seed();
            _addon = addon;
        }

        /// <summary>
        /// Returns the given column or expression over the Setup row. Callers join several columns
        /// with || and a '|' separator so one string can be compared.
        /// </summary>
        private static string Stored(string fields)
        {
            return AddonFixture.Value("SELECT " + fields + " FROM [@BOY_TOOLBOX_CONFIG] WHERE Code = 'Setup'");
        }

        [Fact]
        public void ConfigurationIsSavedFromTheForm()
        {
            _addon.Configure("2:BOY_22", "1:BOY_23", "set FORM BOY_30 12", "3:BOY_43", "set FORM BOY_45 \"[DocNum] [CardName]\"");
            // Ticked boxes are stored as Y, and the length and the remark template are stored
            // exactly as typed.
            Assert.Equal("Y|Y|12|Y|[DocNum] [CardName]", Stored("U_BOY_STP || '|' || U_BOY_PW || '|' || U_BOY_PWL || '|' || U_BOY_JR || '|' || U_BOY_JRS"));
        }

        [Fact]
        public void ExportedConfigurationComesBackByImport()
        {
            var file = Path.Combine(AddonFixture.Folder, "toolbox.xml");
            _addon.Configure("1:BOY_23", "set FORM BOY_30 12");
            _addon.Do("menu BOY_TOOLBOX_CONFIG");
            Assert.Contains("Export complete", AddonFixture.AnswerDialog("click BOY_TOOLBOX_CONFIG BOY_66", "toolbox.xml"));
            // The exported file is edited so the import must bring back 20 instead of the saved
            // 12. The element name is matched exactly as the file spells it.
            File.WriteAllText(file, File.ReadAllText(file).Replace("<BpPasswordLenght>12<", "<BpPasswordLenght>20<"));

            Assert.Contains("Import complete", AddonFixture.AnswerDialog("click BOY_TOOLBOX_CONFIG BOY_65", "toolbox.xml"));
            // The imported value is saved by clicking item 1 before the table is read.
            _addon.Do("click BOY_TOOLBOX_CONFIG 1");
            _addon.Close("BOY_TOOLBOX_CONFIG");
            Assert.Equal("20", Stored("U_BOY_PWL"));

            // A file of another kind changes nothing.
            File.WriteAllText(file, "<OTHER><BpPasswordLenght>30</BpPasswordLenght></OTHER>");
            _addon.Do("menu BOY_TOOLBOX_CONFIG");
            Assert.Contains("does not appear to be a valid", AddonFixture.AnswerDialog("click BOY_TOOLBOX_CONFIG BOY_65", "toolbox.xml"));
            // The form's data source still holds 20, so the rejected file left the loaded values
            // untouched.
            Assert.Equal("20", Tool.Form("BOY_TOOLBOX_CONFIG").DataSources.DBDataSources.Item("@BOY_TOOLBOX_CONFIG").GetValue("U_BOY_PWL", 0));
            _addon.Close("BOY_TOOLBOX_CONFIG");
        }

        [Fact]
        public void RightClickOpensTheConfigurationOnItsTab()
        {
            _addon.Open("150");
            _addon.RightClickAndPick("150", "5", "BOY_TOOLBOX_CONFIG_ITM");
            // Picking the entry from item 5 of form 150 opens the configuration on pane 2.
            Assert.Equal(2, Tool.Form("BOY_TOOLBOX_CONFIG").PaneLevel);
            _addon.Close("BOY_TOOLBOX_CONFIG", "150");
        }

        [Fact]
        public void InvalidValuesStopTheSave()
        {
            var output = _addon.Configure("1:BOY_23", "set FORM BOY_30 40", "5:BOY_5", "set FORM BOY_18 9999");
            Assert.Contains("The defined lenght of passwords is invalid chars", output);
            Assert.Contains("Gl account defined for incoming payment transfers was not found", output);
            // Length 40 and account 9999 are both reported from one save, and the stored length is
            // not 40 afterwards.
            Assert.NotEqual("40", Stored("U_BOY_PWL"));

            output = _addon.Configure("3:BOY_43", "set FORM BOY_45 \"\"", "answer 2");
            Assert.Contains("No journal remark was filled out are you sure you want to continue", output);
            // An empty remark template only asks, and declining keeps the stored template from
            // becoming empty.
            Assert.NotEqual("", Stored("U_BOY_JRS"));
        }
    }
}
