/*
 * Tests validation rules end to end. Each test registers a rule with Validation.Rule, drives a
 * form through the fixture's text commands (open, set, key, click, close) and checks the returned
 * client output for the message the rule's function shows. All tests share one fixture through the
 * "Addon" collection. Only the broken-rule test removes its entry and refreshes the configuration
 * afterwards. Each form must be opened before set or key and closed after.
 */
using SAPbouiCOM;
using SBO.Businesslogic;
using ValidationSystem.Model;
using Xunit;

namespace Tests.ValidationSystem
{
    /// <summary>The checks and conditions a rule passes before its function runs, and their errors.</summary>
    [Collection("Addon")]
    public class RuleTests
    {
        /// <summary>
        /// Supplied by xUnit from the "Addon" collection fixture, so every test in the collection
        /// uses this one instance.
        /// </summary>
        private readonly AddonFixture _addon;

        public RuleTests(AddonFixture addon)
        {
            _addon = addon;
        }

        /// <summary>Types a first name on a new employee and returns what the client showed.</summary>
        private string FirstName(string name)
        {
            _addon.Run("open 60100");
            // Only the output of the set call is returned, so anything shown while opening or
            // closing the form is not checked.
            var output = _addon.Run("set 60100 38 " + name);
            _addon.Run("close 60100");
            return output;
        }

        [Fact]
        public void ASimpleConditionRunsItsFunctionOnlyWhenTheValueMatches()
        {
            Validation.Rule("Only Anna", "60100", BoEventTypes.et_VALIDATE, "38", "", r =>
            {
                r.ConditionType = ValidationConditionType.Simple;
                r.SimpleCondition.ItemUid = "38";
                r.SimpleCondition.Value = "Anna";
                r.SimpleCondition.UniversalFunction = AddonFixture.MessageFunction("Hello Anna");
            });

            // "Bo" does not match the condition value, so the function must stay silent; the same
            // form and item with "Anna" must then show the message.
            Assert.DoesNotContain("Hello Anna", FirstName("Bo"));
            Assert.Contains("Hello Anna", FirstName("Anna"));
        }

        [Fact]
        public void AnSqlConditionRunsTheFunctionOfTheResultItReturns()
        {
            var first = AddonFixture.MessageFunction("First result");
            var second = AddonFixture.MessageFunction("Second result");
            Validation.Rule("By SQL", "60100", BoEventTypes.et_VALIDATE, "38", "", r =>
            {
                r.ConditionType = ValidationConditionType.Advanced;
                // The query returns 'one' or 'two', and the result line with that text chooses the
                // function. The test expects "Carl" to give 'one', so only the first message may
                // appear.
                r.SqlCondition.Sql = "SELECT CASE WHEN $[$38.0.0] = 'Carl' THEN 'one' ELSE 'two' END";
                r.SqlCondition.ConditionResults.Add(new ValidationConfigLine("one", first));
                r.SqlCondition.ConditionResults.Add(new ValidationConfigLine("two", second));
            });

            var output = FirstName("Carl");
            Assert.Contains("First result", output);
            Assert.DoesNotContain("Second result", output);
        }

        [Fact]
        public void AFailingConditionNamesTheRuleThatFailed()
        {
            // The entry returned here is the rule's id, which the expected error text below
            // includes.
            var entry = Validation.Rule("Broken compare", "60100", BoEventTypes.et_VALIDATE, "38", "", r =>
            {
                r.ConditionType = ValidationConditionType.Simple;
                r.SimpleCondition.ItemUid = "38";
                r.SimpleCondition.ConditionComparer = ValidationComparer.Contains;
                r.SimpleCondition.ValueType = DynamicItemDataFormatType.Number;
                r.SimpleCondition.UniversalFunction = AddonFixture.MessageFunction("Never");
            });

            // A Number value type with the Contains comparer is rejected when the rule runs, and
            // the error names the rule by this id.
            Assert.Contains(" ID=" + entry + " : Integer type can't use compare type 'Contains'", FirstName("7"));
            // Deleting the rule and reloading the configuration keeps it from raising the same
            // error in the other tests.
            global::ValidationSystem.Control.UdoController.RemoveUdo(new[] { entry });
            global::ValidationSystem.Control.ConfigurationController.Refresh();
        }

        [Fact]
        public void RulesOfAnotherFormModeOrForOtherUsersDoNotRun()
        {
            var uf = AddonFixture.MessageFunction("Should not run");
            // The same function serves both rules, so one absent message shows that neither ran.
            Validation.Rule("In OK mode only", "60100", BoEventTypes.et_VALIDATE, "37", uf, r => r.Trigger.FormMode = ValidationFormMode.Ok);
            Validation.Rule("Not for the manager", "60100", BoEventTypes.et_VALIDATE, "37", uf, r =>
            {
                r.Users = "manager";
                r.UserSetting = global::Shared.Model.UserSetting.Exclude;
            });

            _addon.Run("open 60100");
            // The test expects a newly opened form not to be in OK mode, and the current user to
            // be excluded by the second rule.
            Assert.DoesNotContain("Should not run", _addon.Run("set 60100 37 Holm"));
            _addon.Run("close 60100");
        }

        [Fact]
        public void AKeyRuleWithAModifierRunsOnlyWithItHeld()
        {
            Validation.Rule("Ctrl+Enter", "60100", BoEventTypes.et_KEY_DOWN, "38", AddonFixture.MessageFunction("Ctrl and Enter"), r =>
            {
                r.Trigger.CharPressed = 13;
                r.Trigger.CharPressedModifiers = BoModifiersEnum.mt_CTRL;
            });

            _addon.Run("open 60100");
            // Enter without Ctrl must not fire; the same key with ctrl must.
            Assert.DoesNotContain("Ctrl and Enter", _addon.Run("key 60100 38 13"));
            Assert.Contains("Ctrl and Enter", _addon.Run("key 60100 38 13 ctrl"));
            _addon.Run("close 60100");
        }

        [Fact]
        public void StartupRulesRunOnceTheAddOnHasLoaded()
        {
            Validation.Rule("At startup", "169", (BoEventTypes)999, "", AddonFixture.MessageFunction("Good morning"));
            var output = new System.IO.StringWriter();
            var console = System.Console.Out;
            // Status messages from PostStartup are read from the console, so console output is
            // captured here.
            System.Console.SetOut(output);
            try
            {
                new global::ValidationSystem.Module(SBO.QuariFen.Addon.AddonData).PostStartup();
            }
            finally
            {
                // Restoring in finally keeps a throwing PostStartup from leaving the console
                // redirected for later tests.
                System.Console.SetOut(console);
            }

            Assert.Contains("[status Success] Good morning", output.ToString());
        }

        [Fact]
        public void TheEditorRefusesARuleWithoutAName()
        {
            _addon.Run("menu BOY_40_CONFIG");
            // Form 139 is entered with no name, so saving with button 1 must fail.
            _addon.Run("set BOY_40_CONFIG BOY_16 139");
            var output = _addon.Run("click BOY_40_CONFIG 1");
            _addon.Run("close BOY_40_CONFIG");

            Assert.Contains("[status Error] Name or Sort number is missing", output);
            // The count confirms the refused rule was not stored.
            Assert.Equal("0", AddonFixture.Value("SELECT COUNT(*) FROM [@BOY_40_CONFIG] WHERE U_BOY_FORM = '139' AND IFNULL(U_BOY_NAME, '') = ''"));
        }
    }
}
