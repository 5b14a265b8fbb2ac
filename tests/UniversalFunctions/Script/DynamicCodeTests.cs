/*
 * Runs dynamic code functions on an opened form. It covers inline C# that reads a form value
 * through a placeholder and the event data, code loaded from a file through codefromfile, and a
 * compile error, which is shown with the generated class and never runs.
 */
using SBO.UI;
using Xunit;

namespace Tests.UniversalFunctions.Script
{
    [Collection("UF script")]
    public class DynamicCodeTests
    {
        private readonly ScriptFixture _addon;

        public DynamicCodeTests(ScriptFixture addon)
        {
            _addon = addon;
        }

        [Fact]
        public void DynamicCodeCompilesAndRunsCSharpOnTheEventForm()
        {
            _addon.Run("menu 2561");
            _addon.Run("set 134 5 K-7");
            var code = _addon.Add(8, c => c.DynamicCode.Code = "eventForm.Items[\"7\"].ItemValue = \"$[$5.0.0] on \" + form.TypeEx + \" row \" + eventData.TargetRow;");

            _addon.Activate(B1Form.ActiveForm, code);

            // Traced: $[$5.0.0] gives the K-7 typed into item 5, form.TypeEx gives 134, and
            // eventData.TargetRow is -1 for this activation.
            Assert.Equal("K-7 on 134 row -1", B1Form.ActiveForm.Items["7"].ItemValue);
        }

        [Fact]
        public void CodeCanComeFromAFileAndCompileErrorsAreShownWithTheCode()
        {
            var file = System.IO.Path.Combine(_addon.Folder, "code.cs");
            System.IO.File.WriteAllText(file, "eventForm.Items[\"7\"].ItemValue = \"from file\";");
            _addon.Run("menu 2561");
            _addon.Activate(B1Form.ActiveForm, _addon.Add(8, c => c.DynamicCode.Code = "codefromfile(\"" + file + "\")"));
            Assert.Equal("from file", B1Form.ActiveForm.Items["7"].ItemValue);

            // Assigning an int to a string property fails to compile.
            var shown = _addon.Activate(B1Form.ActiveForm, _addon.Add(8, c => c.DynamicCode.Code = "eventForm.Items[\"7\"].ItemValue = 12;"));

            Assert.Contains("1 Errors:", shown);
            Assert.Contains("public class B1UPCLASS", shown);
            // The value from the first run is unchanged, so the failed code ran nothing.
            Assert.Equal("from file", B1Form.ActiveForm.Items["7"].ItemValue);
        }
    }
}
