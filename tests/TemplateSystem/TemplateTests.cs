/*
 * Tests saving the values of a form as a named template and loading them back into another form of
 * the same type, through the Save and Load helpers of TemplateData. Going by the results, the
 * trailing numbers given to Save pick the rows ticked on the save form. Saved templates are
 * checked in @BOY_TEMPLATE and its lines table, and loaded values are checked through the
 * fixture's text dump of a form.
 */
using SAPbouiCOM;
using SBO.UI;
using Xunit;

namespace Tests.TemplateSystem
{
    [Collection("Addon")]
    public class TemplateTests : IClassFixture<TemplateData>
    {
        private readonly AddonFixture _addon;

        /// <summary>
        /// data is not kept; taking it as a constructor argument only makes xUnit create one
        /// TemplateData for the whole class before its tests run.
        /// </summary>
        public TemplateTests(AddonFixture addon, TemplateData data)
        {
            _addon = addon;
        }

        /// <summary>
        /// Returns uid|value|type for each saved line of the form-134 template with this name,
        /// ordered by uid and joined with semicolons, so a template with no lines gives an empty
        /// string.
        /// </summary>
        private static string Lines(string name)
        {
            return string.Join(";", AddonFixture.Rows("SELECT T1.U_BOY_UID, T1.U_BOY_VAL, T1.U_BOY_TYPE FROM [@BOY_TEMPLATE] T0 JOIN [@BOY_TEMPLATE_LINES] T1 ON T1.U_BOY_FK = T0.Code " +
                                                      "WHERE T0.U_BOY_NAME = '" + name + "' AND T0.U_BOY_TYPE = '134' ORDER BY T1.U_BOY_UID"));
        }

        [Fact]
        public void CreateTemplateSavesTheTickedLinesOfTheForm()
        {
            _addon.Run("open 134 C1");
            var output = TemplateData.Save(_addon, "134", "Alfa lines", 2, 3);

            Assert.Contains("[status Success] Template saved", output);
            Assert.Contains("[form] BOY_TEMP_SAVE closed", output);
            // Ticking rows 2 and 3 stores items 40 and 43 with their values and item types, and no
            // other line.
            Assert.Equal("40|C|COMBO_BOX;43|555|EDIT", Lines("Alfa lines"));
        }

        [Fact]
        public void GetTemplatePutsItsValuesIntoAFormOfTheSameType()
        {
            _addon.Run("open 134 C1");
            TemplateData.Save(_addon, "134", "Phone", 3);
            // A second form of type 134 is opened, so the value must come from the template and
            // not from the form it was saved on.
            _addon.Run("open 134 C2");

            Assert.Contains("[form] BOY_TEMP_LOAD closed", TemplateData.Load(_addon, "134", "Phone"));
            Assert.Contains("43 edit = \"555\"", _addon.Run("show 134"));
        }

        [Fact]
        public void TemplateNeedsANameAndATickedLine()
        {
            _addon.Run("open 134 C1");
            // An empty name is refused and the save form stays open, which lets the next steps
            // untick row 1 and retry under a name.
            Assert.Contains("[status Error] The template does not have a name", TemplateData.Save(_addon, "134", "", 1));
            _addon.Run("set BOY_TEMP_SAVE BOY_9 1 U_BOY_CHK N");
            _addon.Run("set BOY_TEMP_SAVE BOY_7 Unticked");
            Assert.Contains("[status Error] No lines selected please select at least one line before saving", _addon.Run("click BOY_TEMP_SAVE BOY_3"));
            _addon.Run("close BOY_TEMP_SAVE");

            // Neither refused save may leave a template row behind.
            Assert.Equal("0", AddonFixture.Value("SELECT COUNT(*) FROM [@BOY_TEMPLATE] WHERE U_BOY_NAME = 'Unticked'"));
        }

        [Fact]
        public void FormsOfATypeWithoutTemplatesGetNone()
        {
            _addon.Run("open 426");
            // With no templates for form type 426, the load entry reports an error and the load
            // form must not open.
            Assert.Contains("[status Error] No templates exist for this form", AddonFixture.RightClickAndChoose("", "BOY_TEMPLATE_LOAD", "426"));
            Assert.False(B1Form.IsAnyFormOfTypeOpen("BOY_TEMP_LOAD"));
        }

        [Fact]
        public void ExcludedFormsGetNoTemplateEntries()
        {
            // The right-click menu of F_0 must lack the save entry altogether.
            Assert.Contains("[no entry BOY_TEMPLATE_SAVE]", AddonFixture.RightClickAndChoose("", "BOY_TEMPLATE_SAVE", "F_0"));
        }

        [Fact]
        public void DeletedTemplateLeavesTheListAndTheTables()
        {
            _addon.Run("open 134 C1");
            TemplateData.Save(_addon, "134", "Old", 0);
            // Load is told to press BOY_5 on the chosen template, and the checks below expect that
            // to remove it from the list, the header table and the lines table.
            TemplateData.Load(_addon, "134", "Old", "BOY_5");

            Assert.DoesNotContain("Old", _addon.Run("show BOY_TEMP_LOAD"));
            _addon.Run("close BOY_TEMP_LOAD");
            Assert.Equal("", Lines("Old"));
            Assert.Equal("0", AddonFixture.Value("SELECT COUNT(*) FROM [@BOY_TEMPLATE] WHERE U_BOY_NAME = 'Old'"));
        }

        [Fact]
        public void CheckBoxesAndComboBoxesAreSavedAndSetByTheirValues()
        {
            // A form built in code, with a check box and a combo box bound to one-character user
            // data sources, so a template holds the bound values: the combo's key B, not its
            // caption Second.
            var form = new B1Form("Options", "BOY_TEST_OPTIONS", BoFormBorderStyle.fbs_Fixed, 300, 200);
            form.UserDatasources.Add("U_1", BoDataType.dt_SHORT_TEXT, 1);
            form.UserDatasources.Add("U_2", BoDataType.dt_SHORT_TEXT, 1);
            form.CheckBoxes.Add("CHK", "Active", "U_1");
            form.ComboBoxes.Add("CMB", true, "U_2").SetValidValues(new System.Collections.Generic.Dictionary<string, string> { { "A", "First" }, { "B", "Second" } });
            form.Visible = true;
            _addon.Run("click BOY_TEST_OPTIONS CHK");
            _addon.Run("select BOY_TEST_OPTIONS CMB B");
            TemplateData.Save(_addon, "BOY_TEST_OPTIONS", "Options", 0, 1);
            // Both controls are changed away from their saved state, so the load must restore the
            // tick and B.
            _addon.Run("click BOY_TEST_OPTIONS CHK");
            _addon.Run("select BOY_TEST_OPTIONS CMB A");

            TemplateData.Load(_addon, "BOY_TEST_OPTIONS", "Options");
            var shown = _addon.Run("show BOY_TEST_OPTIONS");
            Assert.Contains("CHK checkbox \"Active\" [x]", shown);
            Assert.Contains("CMB combobox = \"B\"", shown);
        }
    }
}
