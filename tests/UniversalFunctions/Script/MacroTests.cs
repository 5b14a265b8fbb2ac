/*
 * Runs macro functions (type 6) on a new business partner form and checks the scripter's
 * expressions, branches, loops and form commands, its parse errors and a failing command. Values
 * assigned to @STOREn are read back through DataStore.GetValue, and RunOnForm returns what the
 * client showed.
 */
using System.Linq;
using SBO.UI;
using UniversalFunctions.Functions.Macro.Scripter.Control;
using Xunit;

namespace Tests.UniversalFunctions.Script
{
    [Collection("UF script")]
    public class MacroTests
    {
        private readonly ScriptFixture _addon;

        public MacroTests(ScriptFixture addon)
        {
            _addon = addon;
        }

        private string Macro(string script)
        {
            // Scripts are written here with \n and stored with \r line breaks.
            return _addon.Add(6, c => c.Macro.Macro = script.Replace("\n", "\r"));
        }

        /// <summary>Runs a macro on a new business partner form; returns what the client showed.</summary>
        private string RunOnForm(string script)
        {
            _addon.Run("menu 2561");
            _addon.Run("menu 1282");
            return _addon.Activate(B1Form.ActiveForm, Macro(script));
        }

        [Fact]
        public void MacroFillsSavesAndLeavesABusinessPartnerForm()
        {
            // Traced: 'c' + (10 * 2 + 1) gives c21, which has length 3, so the If branch sets item
            // 5 to c21. UpperCase makes it C21, FirstCase makes item 7 Nordic Trading, Blank
            // empties item 43, and Click on item 1 saves the partner. Transfer then copies c21
            // into item 4 of the form open after Activate(2050).
            RunOnForm(
                "@STORE1 = 'c' + (10 * 2 + 1);\n" +
                "If LEN(@STORE1) = 3 AND @STORE1 <> 'x'\nBEGIN\nSet($[$5.0.0]|@STORE1);\nEND\n" +
                "Else\nBEGIN\nSet($[$5.0.0]|wrong);\nEND\n" +
                "Set($[$7.0.0]|nordic TRADING);\nFirstCase($[$7.0.0]);\nUpperCase($[$5.0.0]);\nSet($[$43.0.0]|555);\nBlank($[$43.0.0]);\n" +
                "Click($[$1.0.0]);\nActivate(2050);\nTransfer(@STORE1|$[$4.0.0]);");

            Assert.Equal("Nordic Trading|", _addon.Value("SELECT CardName || '|' || IFNULL(Phone1, '') FROM OCRD WHERE CardCode = 'C21'"));
            Assert.Equal("139", B1Form.ActiveForm.TypeEx);
            Assert.Equal("c21", B1Form.ActiveForm.Items["4"].ItemValue);
        }

        [Fact]
        public void ExpressionsFollowPrecedenceAndLoopsRepeatTheirCommands()
        {
            RunOnForm(
                "@STORE2 = 2 + 3 * 4 - -2;\n@STORE3 = 8 / 4 / 2 + 7 / 2;\n@STORE4 = 2 + 7 % 4;\n@STORE5 = (1 + 0.5) * 3 / 2;\n" +
                "Set($[$5.0.0]|K9);\n@STORE6 = $[$5.0.0] + 1 + 2;\n@STORE7 = LEN('abcd') + SQL('SELECT 40');\n" +
                "@STORE8 = 0;\nWhile @STORE8 < 5\nBEGIN\n@STORE8 = @STORE8 + 2;\nStatusBar(pass @STORE8);\nEND");

            // Traced: 2 + 12 + 2 = 16. 8 / 4 / 2 = 1 and 7 / 2 = 3 in whole numbers, giving 4. (2
            // + 7) % 4 = 1, so % is applied after +. 1.5 * 3 / 2 = 2.25. K9, then 1, then 2 join
            // as text to K912. 4 + 40 = 44. The loop stops once @STORE8 reaches 6.
            Assert.Equal(new[] { "16", "4", "1", "2.25", "K912", "44", "6" },
                new[] { "STORE2", "STORE3", "STORE4", "STORE5", "STORE6", "STORE7", "STORE8" }.Select(DataStore.GetValue));
            Assert.Contains("pass 6", _addon.Console.ToString());
        }

        [Fact]
        public void ConditionsRunTheFirstMatchingBranchOnly()
        {
            // With @STORE9 = 'a' the If matches 'A', so comparison ignores case; 'B' matches the
            // Else If, and 'c' falls to Else. The // line and the -- tail are skipped as comments.
            const string branches =
                "// a comment line\nIf 1 = 2 AND 1 = 1 OR @STORE9 = 'A'\nBEGIN\n@STORE10 = 'if';\nEND\n" +
                "Else If @STORE9 = 'b' -- any case\nBEGIN\n@STORE10 = 'elseif';\nEND\nElse\nBEGIN\n@STORE10 = 'else';\nEND";

            RunOnForm("@STORE9 = 'a';\n" + branches);
            Assert.Equal("if", DataStore.GetValue("STORE10"));
            RunOnForm("@STORE9 = 'B';\n" + branches);
            Assert.Equal("elseif", DataStore.GetValue("STORE10"));
            RunOnForm("@STORE9 = 'c';\n" + branches);
            Assert.Equal("else", DataStore.GetValue("STORE10"));
        }

        [Fact]
        public void ParseErrorsAreReportedAndNoCommandRuns()
        {
            Assert.Contains("Expected BEGIN found Set", RunOnForm("Set($[$7.0.0]|x);\nIf 1 = 1\nSet($[$7.0.0]|y);\nEND"));
            Assert.Contains("Variable nowhere on line 1 has not been declared", RunOnForm("Set($[$7.0.0]|x);\n@STORE1 = @nowhere;"));
            Assert.Contains("Unkown symbol: abc", RunOnForm("@STORE1 = abc + 1;"));
            // Each script has a Set before its error, and item 7 stays empty, so parsing ends
            // before any command runs.
            Assert.Equal("", B1Form.ActiveForm.Items["7"].ItemValue);
        }

        [Fact]
        public void AFailingCommandStopsTheMacroAndIsNamed()
        {
            var shown = RunOnForm("Set($[$7.0.0]|first);\nPanelevel(x);\nSet($[$7.0.0]|second);");

            Assert.Contains("[Macro Command: Panelevel(x)]", shown);
            // The first Set ran and the second did not.
            Assert.Equal("first", B1Form.ActiveForm.Items["7"].ItemValue);
        }

        [Fact]
        public void AFailingCommandAfterFreezeLeavesTheFormUnfrozen()
        {
            var shown = RunOnForm("Freeze();\nPanelevel(x);\nUnFreeze();");

            Assert.Contains("[Macro Command: Panelevel(x)]", shown);
            // The form is no longer frozen, even though the UnFreeze line never ran.
            Assert.False(((SAPbouiCOM.Form)B1Form.ActiveForm.InnerForm).Frozen);
        }
    }
}
