/*
 * Checks small usability options of the add-on on several client forms. These cover opening on a
 * chosen folder, resizing query generator items, moving a message box's default button with arrow
 * keys, editing text in a separate Windows Forms editor, and adding an update button. Each test
 * configures, opens a form through AddonFixture, asserts on item state and closes the form, with
 * Tool.Seed run first.
 */
using System;
using System.Linq;
using System.Threading;
using SAPbouiCOM;
using Xunit;

namespace Tests.Toolbox
{
    [Collection("Addon")]
    public class UsabilityTests
    {
        private readonly AddonFixture _addon;

        public UsabilityTests(AddonFixture addon)
        {
            Tool.Seed();
            _addon = addon;
        }

        [Fact]
        public void FormSettingsOpenOnTheConfiguredFolder()
        {
            // Configure clicks folder BOY_13_7 on the settings form and selects R in combo BOY_40,
            // which makes form 998 open with folder item 5 selected.
            _addon.Configure("click FORM BOY_13_7", "select FORM BOY_40 R");
            var form = _addon.Open("998");
            Assert.True(((Folder)form.Items.Item("5").Specific).Selected);
            _addon.Close("998");
        }

        [Fact]
        public void QueryGeneratorTextGrowsByButton()
        {
            _addon.Configure("7:BOY_70");
            var form = _addon.Open("110");
            _addon.Do("click 110 BOY_UP_MB");
            // BOY_UP_MB grows item 3 to 64 and item 7 to 150; BOY_UP_MS brings item 3 back to 14.
            Assert.Equal(64, form.Items.Item("3").Height);
            Assert.Equal(150, form.Items.Item("7").Height);
            _addon.Do("click 110 BOY_UP_MS");
            Assert.Equal(14, form.Items.Item("3").Height);
            _addon.Close("110");
        }

        [Fact]
        public void ArrowKeysMoveTheDefaultButtonOfAMessage()
        {
            var form = _addon.Open("0");
            form.DefButton = "1";
            // The arrow keys 39 (right) and 37 (left) are sent as form key-down events. Right
            // moves the default button from 1 to 2, and left moves it back.
            Tool.Key("0", "", 39, BoEventTypes.et_FORM_KEY_DOWN);
            Assert.Equal("2", form.DefButton);
            Tool.Key("0", "", 37, BoEventTypes.et_FORM_KEY_DOWN);
            Assert.Equal("1", form.DefButton);
            _addon.Close("0");
        }

        [Fact]
        public void AdvancedEditorWritesTheTextBack()
        {
            _addon.Configure("7:BOY_82");
            var form = _addon.Open("65088");
            _addon.Do("set 65088 5 plain", "click 65088 BOY_EDI_1");
            // The editor opens as a Windows Forms window, so the test polls up to 100 times, 100
            // ms apart, until a visible form titled HTML Editor appears.
            System.Windows.Forms.Form editor = null;
            for (int i = 0; i < 100 && editor == null; i++, Thread.Sleep(100))
                editor = System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().FirstOrDefault(f => f.Text == "HTML Editor" && f.Visible);
            // The controls are touched through Invoke because they belong to the editor's UI
            // thread. The single text box must show the item's text, and clicking Save writes the
            // new text back into item 5.
            editor.Invoke(new Action(() =>
            {
                Assert.Equal("plain", editor.Controls.OfType<System.Windows.Forms.TextBox>().Single().Text);
                editor.Controls.OfType<System.Windows.Forms.TextBox>().Single().Text = "<b>bold</b>";
                editor.Controls.OfType<System.Windows.Forms.FlowLayoutPanel>().Single().Controls.OfType<System.Windows.Forms.Button>().First(b => b.Text == "Save").PerformClick();
            }));
            Assert.Equal("<b>bold</b>", ((EditText)form.Items.Item("5").Specific).Value);
            _addon.Close("65088");
        }

        [Fact]
        public void OpenItemsListGetsAnUpdateButton()
        {
            _addon.Configure("3:BOY_4");
            var form = _addon.Open("152");
            // Combo 3 is set to 2 before BOY_UP_1 is clicked, and that selection must survive the
            // update.
            _addon.Do("select 152 3 2", "click 152 BOY_UP_1");
            Assert.Equal("Update", ((Button)form.Items.Item("BOY_UP_1").Specific).Caption);
            Assert.Equal("2", ((ComboBox)form.Items.Item("3").Specific).Selected.Value);
            _addon.Close("152");
        }
    }
}
