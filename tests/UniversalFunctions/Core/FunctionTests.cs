/*
 * Runs each function type the way a triggering event would. A test stores a configuration through
 * the fixture's Add, which returns the function's code. Execute then hands that code to the module
 * together with the current client form, and reads back both the event's bubble flag and the text
 * the client printed meanwhile. BusinessPartnerForm gives most tests a new partner form with a
 * name typed in, which placeholders such as $[$7.0.0] read back. The auto-refresh test swaps in
 * its own synchronization context so that posted work waits until the test runs it.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using SBO.UI;
using Tests.UniversalFunctions.Script;
using UniversalFunctions.Model;
using Xunit;
using UfModule = UniversalFunctions.Module;

namespace Tests.UniversalFunctions
{
    /// <summary>
    /// Each function type stored through the module's UDO code and run through its public run API
    /// on a client form.
    /// </summary>
    [Collection("UF script")]
    public class FunctionTests
    {
        private readonly ScriptFixture _addon;

        public FunctionTests(ScriptFixture addon)
        {
            _addon = addon;
        }

        /// <summary>Runs the function on the form as a triggering event would; returns what the client showed.</summary>
        private string Execute(B1Form form, string code, out bool bubbleEvent)
        {
            // The console keeps everything printed since the fixture started, so remembering its
            // length here lets the return cut out only what this run printed.
            int start = _addon.Console.GetStringBuilder().Length;
            // The arguments carry the add-on's data, a common event built for the form's type, and
            // the form itself. BubbleEvent is read from that same event object after the call.
            var args = new FunctionActivationArguments(code)
            {
                AddOnData = _addon.AddonData,
                CommonEvent = new CommonEventObject(true, -1, -1, form.TypeEx, null),
                CurrentForm = form
            };
            UfModule.ExecuteUniversalFunction(code, args);
            bubbleEvent = args.CommonEvent.BubbleEvent;
            // For example, with 120 characters printed before and 160 after, the 40 characters
            // from position 120 are returned.
            return _addon.Console.GetStringBuilder().ToString(start, _addon.Console.GetStringBuilder().Length - start);
        }

        private B1Form BusinessPartnerForm(string name)
        {
            // The partner form is the one menu 2561 opens. The name goes into item 7 of form type
            // 134, and the active form is returned as the one just opened.
            _addon.Run("menu 2561");
            _addon.Run("set 134 7 \"" + name + "\"");
            return B1Form.ActiveForm;
        }

        [Fact]
        public void MustHaveValueBlocksAnEmptyField()
        {
            // Item 5 is never filled on the new form, so the check fails and names the field by
            // its description "BP code".
            var code = _addon.Add(1, c => c.MustHaveSpecificValue.Lines.Add(new ConfigurationMustHaveSpecificValueLine("5", "", "BP code", false, "", "", SBO.Businesslogic.DynamicItemDataFormatType.String)));
            bool bubbleEvent;
            var shown = Execute(BusinessPartnerForm("Nordic"), code, out bubbleEvent);
            Assert.False(bubbleEvent, shown);
            Assert.Contains("[status Error] The following fields must have values:  BP code", shown);
        }

        [Fact]
        public void MessageShowsItsTextAndBlocks()
        {
            var code = _addon.Add(2, c => c.Message = new ConfigurationMessage("Check the name", "MSG", true));
            bool bubbleEvent;
            var shown = Execute(BusinessPartnerForm("Nordic"), code, out bubbleEvent);
            Assert.Contains("[message] Check the name", shown);
            Assert.False(bubbleEvent);
        }

        [Fact]
        public void PromptAnsweredNoBlocks()
        {
            var code = _addon.Add(2, c => c.Message = new ConfigurationMessage("Save anyway?", "PR", false));
            // The answer is set before Execute, so the prompt raised during the run is answered
            // with its second button, and the test expects that to block the event.
            _addon.Run("answer 2");
            bool bubbleEvent;
            var shown = Execute(BusinessPartnerForm("Nordic"), code, out bubbleEvent);
            Assert.Contains("Save anyway?", shown);
            Assert.False(bubbleEvent);
        }

        [Fact]
        public void SqlReportShowsTheRows()
        {
            _addon.Value("INSERT INTO OCRD (CardCode, CardName, CardType) VALUES ('SR1', 'Report Customer', 'C')");
            var code = _addon.Add(3, c => c.SqlReport.Sql = "SELECT CardCode, CardName FROM OCRD WHERE CardCode = 'SR1'");
            bool bubbleEvent;
            Execute(BusinessPartnerForm("Nordic"), code, out bubbleEvent);
            var shown = _addon.Run("show BOY_41_SQLREPORT");
            Assert.Contains("Report Customer", shown);
        }

        /// <summary>Keeps what is posted to it until the test runs it, as the UI thread's message loop does.</summary>
        private sealed class UiThreadContext : SynchronizationContext
        {
            /// <summary>
            /// The queue is concurrent because posts arrive from the refresh timer's thread while
            /// the test thread drains it.
            /// </summary>
            private readonly ConcurrentQueue<Action> _posted = new ConcurrentQueue<Action>();

            public override void Post(SendOrPostCallback d, object state)
            {
                _posted.Enqueue(() => d(state));
            }

            /// <summary>
            /// Runs until the queue is empty, so any work posted by a callback during the drain
            /// runs too.
            /// </summary>
            public void RunPosted()
            {
                Action action;
                while (_posted.TryDequeue(out action)) action();
            }
        }

        [Fact]
        public void SqlReportAutoRefreshRunsOnTheThreadThatOpenedTheReport()
        {
            _addon.Sql("INSERT INTO OCRD (CardCode, CardName, CardType) VALUES ('SR2', 'Before Refresh', 'C')");
            var code = _addon.Add(3, c =>
            {
                // LIKE 'SR2%' matches both SR2 and the SR2B row that is inserted after the report
                // opens.
                c.SqlReport.Sql = "SELECT CardCode, CardName FROM OCRD WHERE CardCode LIKE 'SR2%'";
                c.SqlReport.AutoRefreshSeconds = 1;
            });
            // The report is expected to post its refreshes to the context current when it opens,
            // so installing this one first makes every refresh wait for RunPosted. The finally
            // block puts the previous context back, so later tests on this thread are unaffected.
            var previous = SynchronizationContext.Current;
            var ui = new UiThreadContext();
            SynchronizationContext.SetSynchronizationContext(ui);
            try
            {
                bool bubbleEvent;
                Execute(BusinessPartnerForm("Nordic"), code, out bubbleEvent);
                _addon.Sql("INSERT INTO OCRD (CardCode, CardName, CardType) VALUES ('SR2B', 'After Refresh', 'C')");
                // Waiting 2.5 seconds gives the one-second timer at least two ticks. Their
                // refreshes are only queued, so the report still shows the old rows until
                // RunPosted drains them on the test thread.
                Thread.Sleep(2500);
                Assert.DoesNotContain("After Refresh", _addon.Run("show BOY_41_SQLREPORT"));
                ui.RunPosted();
                Assert.Contains("After Refresh", _addon.Run("show BOY_41_SQLREPORT"));
                // The next tick finds the report closed and drops its timer.
                _addon.Run("close BOY_41_SQLREPORT");
                // Sleeping past one more tick lets the timer post again, and draining then runs
                // that tick against the closed report.
                Thread.Sleep(1500);
                ui.RunPosted();
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        [Fact]
        public void ContentCreatorAddsAnItem()
        {
            var code = _addon.Add(4, c =>
            {
                var line = ConfigurationContentCreatorLine.CreateEmptyInstance();
                line.ItemUid = "UF_CC1";
                line.Type = global::UniversalFunctions.Functions.ContentCreator.Model.ItemType.EditText;
                line.DescriptionAndCaption = "Extra";
                c.ContentCreator.Lines.Add(line);
            });
            bool bubbleEvent;
            var form = BusinessPartnerForm("Nordic");
            var shown = Execute(form, code, out bubbleEvent);
            Assert.Contains("UF_CC1", _addon.Run("show " + form.UniqueID));
        }

        [Fact]
        public void ExternalLauncherStartsTheProgram()
        {
            var file = Path.Combine(_addon.Folder, "launched.txt");
            var code = _addon.Add(5, c =>
            {
                // The shell echoes item 7 of the partner form, the typed name, into launched.txt.
                // With WorkDir set to the test folder, the relative file name lands at the path
                // checked below.
                c.ExternalLauncher.File = "/bin/sh";
                c.ExternalLauncher.Arguments = "-c \"echo $[$7.0.0] > launched.txt\"";
                c.ExternalLauncher.WorkDir = _addon.Folder;
            });
            bool bubbleEvent;
            var shown = Execute(BusinessPartnerForm("Launch Corp"), code, out bubbleEvent);
            // The program runs apart from the test, so the test polls for the file up to 50 times
            // at 100 ms, five seconds in all, before asserting.
            for (int i = 0; i < 50 && !File.Exists(file); i++) System.Threading.Thread.Sleep(100);
            Assert.True(File.Exists(file), shown);
            Assert.Equal("Launch Corp", File.ReadAllText(file).Trim());
        }

        [Fact]
        public void CrystalReportIsSavedWithItsParameters()
        {
            var report = Path.Combine(_addon.Folder, "Customer.rpt");
            // The report file only names the report, its server and database, and one parameter,
            // Customer.
            File.WriteAllText(report, "<Report Name=\"Customer\" Server=\"s\" Database=\"d\"><Parameter Name=\"Customer\"/></Report>");
            var saved = Path.Combine(_addon.Folder, "customer.pdf");
            var code = _addon.Add(7, c =>
            {
                c.CrystalReport.File = report;
                c.CrystalReport.ActionOpenReport = false;
                c.CrystalReport.ActionSaveReport = true;
                c.CrystalReport.SaveFilePath = saved;
                // The Customer parameter takes its value from item 7, so the saved file is
                // expected to hold the typed name "Crystal Corp" as well as the PDF export format
                // name.
                c.CrystalReport.Parameters.Add(new ConfigurationCrystalReportParameter("Customer", "$[$7.0.0]"));
            });
            bool bubbleEvent;
            var shown = Execute(BusinessPartnerForm("Crystal Corp"), code, out bubbleEvent);
            Assert.True(File.Exists(saved), shown);
            Assert.Contains("Crystal Corp", File.ReadAllText(saved));
            Assert.Contains("PortableDocFormat", File.ReadAllText(saved));
        }

        [Fact]
        public void LineLoopSumsTheLinesAndRunsTheFinalFunction()
        {
            // This function is added first so its code can be given to the line loop as the
            // function its final result runs. $[LLRESULT.NUMBER] is replaced by the loop's result.
            var message = _addon.Add(2, c => c.Message = new ConfigurationMessage("Total $[LLRESULT.NUMBER]", "MSG", false));
            var code = _addon.Add(9, c =>
            {
                c.LineLoop.LineItemUid = "38";
                c.LineLoop.IgnoreLastLine = false;
                // With no condition, every line gets this action, which adds column 11 of matrix
                // 38, read as a number, to a running sum. IgnoreLastLine false keeps the last row
                // in the loop.
                c.LineLoop.NoCondition.LineLoopAction.FinalResult.Value = "$[$38.11.NUMBER]";
                c.LineLoop.NoCondition.LineLoopAction.FinalResult.Type = ConfigurationLineLoopActionFinalResultType.Sum;
                c.LineLoop.FinalResults.Add(new ConfigurationLineLoopFinalResult(ConfigurationLineLoopFinalResultCondition.AlwaysExecute, "", ConfigurationLineLoopFinalResultCompareType.Equal, ConfigurationLineLoopFinalResultCompareValueType.String, message));
            });
            _addon.Run("menu 2050");
            ((SAPbouiCOM.Matrix)B1Form.ActiveForm.InnerForm.Items.Item("38").Specific).AddRow(2);
            _addon.Run("set 139 38 1 1 A1");
            _addon.Run("set 139 38 1 11 2");
            _addon.Run("set 139 38 2 1 A2");
            _addon.Run("set 139 38 2 11 3");
            bool bubbleEvent;
            var shown = Execute(B1Form.ActiveForm, code, out bubbleEvent);
            Assert.Contains("[message] Total 5", shown);
        }

        [Fact]
        public void MustHaveValueChecksANumberAgainstItsRange()
        {
            // The range 1-10 makes 12 fail and block the event, while the later value 7 lets it
            // pass.
            var code = _addon.Add(1, c => c.MustHaveSpecificValue.Lines.Add(new ConfigurationMustHaveSpecificValueLine("43", "", "Phone", false, "1-10", "", SBO.Businesslogic.DynamicItemDataFormatType.Number)));
            var form = BusinessPartnerForm("Range Corp");
            _addon.Run("set 134 43 12");
            bool bubbleEvent;
            var shown = Execute(form, code, out bubbleEvent);
            Assert.False(bubbleEvent, shown);
            _addon.Run("set 134 43 7");
            Execute(form, code, out bubbleEvent);
            Assert.True(bubbleEvent);
        }

        [Fact]
        public void MustHaveValueBlocksWhenItsConfiguredEmptyValueCannotBeRead()
        {
            // The value "none" given for the empty case cannot be read as a number, so the check
            // reports an error for Phone (43) and blocks, even though the field holds 7.
            var code = _addon.Add(1, c => c.MustHaveSpecificValue.Lines.Add(new ConfigurationMustHaveSpecificValueLine("43", "", "Phone", false, "", "none", SBO.Businesslogic.DynamicItemDataFormatType.Number)));
            var form = BusinessPartnerForm("Unread Corp");
            _addon.Run("set 134 43 7");
            bool bubbleEvent;
            var shown = Execute(form, code, out bubbleEvent);
            Assert.Contains("[status Error] Error during check of Phone (43)", shown);
            Assert.False(bubbleEvent, shown);
        }

        [Fact]
        public void MustHaveValueBlocksAnEmptyDate()
        {
            // Item 12 of the form that menu 2050 opens is left empty, and a date check treats that
            // as missing.
            var code = _addon.Add(1, c => c.MustHaveSpecificValue.Lines.Add(new ConfigurationMustHaveSpecificValueLine("12", "", "Due date", false, "", "", SBO.Businesslogic.DynamicItemDataFormatType.Date)));
            _addon.Run("menu 2050");
            bool bubbleEvent;
            var shown = Execute(B1Form.ActiveForm, code, out bubbleEvent);
            Assert.False(bubbleEvent, shown);
            Assert.Contains("[status Error] The following fields must have values:  Due date", shown);
        }

        [Fact]
        public void MustHaveValueChecksTheTypedLinesOfADocument()
        {
            // The check runs over column 31 of matrix 38 for each typed line. Lines A1 and A2
            // leave the project empty, so the event is blocked.
            var code = _addon.Add(1, c => c.MustHaveSpecificValue.Lines.Add(new ConfigurationMustHaveSpecificValueLine("38", "31", "Project", true, "", "", SBO.Businesslogic.DynamicItemDataFormatType.String)));
            _addon.Run("open 133");
            _addon.Run("set 133 38 1 1 A1");
            _addon.Run("set 133 38 2 1 A2");
            bool bubbleEvent;
            var shown = Execute(B1Form.ActiveForm, code, out bubbleEvent);
            _addon.Run("close 133");
            Assert.False(bubbleEvent, shown);
            Assert.Contains("[status Error] The following fields must have values:  Project", shown);
        }

        [Fact]
        public void LineLoopSqlConditionPicksTheActionPerLine()
        {
            var message = _addon.Add(2, c => c.Message = new ConfigurationMessage("Big lines $[LLRESULT.NUMBER]", "MSG", false));
            var code = _addon.Add(9, c =>
            {
                c.LineLoop.LineItemUid = "38";
                c.LineLoop.IgnoreLastLine = false;
                c.LineLoop.ConditionType = ConfigurationLineLoopConditionType.SqlCondition;
                // The SQL condition yields BIG or SMALL per line. Only BIG has an action, and it
                // counts each such line by adding 1.
                c.LineLoop.SqlCondition.Sql = "SELECT CASE WHEN $[$38.11.NUMBER] > 2 THEN 'BIG' ELSE 'SMALL' END";
                c.LineLoop.SqlCondition.LineActions.Add(new ConfigurationLineLoopAction("BIG", false, ConfigurationLineLoopActionUniversalFunction.CreateEmptyInstance(),
                    new ConfigurationLineLoopActionFinalResult("1", ConfigurationLineLoopActionFinalResultType.Count)));
                c.LineLoop.FinalResults.Add(new ConfigurationLineLoopFinalResult(ConfigurationLineLoopFinalResultCondition.AlwaysExecute, "", ConfigurationLineLoopFinalResultCompareType.Equal, ConfigurationLineLoopFinalResultCompareValueType.String, message));
            });
            _addon.Run("menu 2050");
            ((SAPbouiCOM.Matrix)B1Form.ActiveForm.InnerForm.Items.Item("38").Specific).AddRow(3);
            for (int row = 1; row <= 3; row++)
            {
                _addon.Run("set 139 38 " + row + " 1 A" + row);
                // Row 1 gets quantity 2 and later rows get row+1, so the quantities are 2, 3 and
                // 4. Only rows 2 and 3 exceed 2, so the count reported is 2.
                _addon.Run("set 139 38 " + row + " 11 " + (row == 1 ? 2 : row + 1));
            }
            bool bubbleEvent;
            Assert.Contains("[message] Big lines 2", Execute(B1Form.ActiveForm, code, out bubbleEvent));
        }
    }
}
