/*
 * Drives the business partner mass-update form through the shared add-on client's text commands,
 * then checks both the result report and the database rows. Each test enters a WHERE clause into
 * BOY_6 and clicks BOY_5 through Find. It then sets options and queues "answer 1" ahead of the
 * click that asks for confirmation. ResultAndClose waits for the result form BOY_81_UR, captures
 * its text and closes both windows, so the next test starts with no form open. Seed rows come from
 * the MasterDataManagerData class fixture. The "Addon" collection keeps these tests from running
 * in parallel with other tests of that collection.
 */
using Xunit;

namespace Tests.MasterDataManager
{
    [Collection("Addon")]
    public class BusinessPartnerManagerTests : IClassFixture<MasterDataManagerData>
    {
        /// <summary>
        /// Form type id that every command in this class is addressed to; the result report is a
        /// separate form, BOY_81_UR.
        /// </summary>
        private const string Form = "BOY_81_BPMDM";
        /// <summary>
        /// Shared client supplied by the "Addon" collection; all commands go through its Run, which
        /// returns what the command printed.
        /// </summary>
        private readonly AddonFixture _addon;

        public BusinessPartnerManagerTests(AddonFixture addon)
        {
            _addon = addon;
        }

        /// <summary>Opens the form and lists the partners the condition finds (all ticked).</summary>
        private string Find(string condition)
        {
            _addon.Run("menu " + Form);
            // The condition is wrapped in double quotes so its leading space and inner spaces
            // reach the form as one argument.
            _addon.Run("set " + Form + " BOY_6 \"" + condition + "\"");
            _addon.Run("click " + Form + " BOY_5");
            return _addon.Run("show " + Form);
        }

        private string ResultAndClose()
        {
            // The report form is read only after WaitForResult(Form) returns.
            MasterDataManagerData.WaitForResult(Form);
            string result = _addon.Run("show BOY_81_UR");
            // The report is closed before the main form, and both are closed so later tests can
            // open them again.
            _addon.Run("close BOY_81_UR");
            _addon.Run("close " + Form);
            return result;
        }

        [Fact]
        public void ExecuteUpdatesTheFoundPartners()
        {
            Find(" WHERE OCRD.CardCode LIKE 'U%' AND OCRD.CardType = 'C'");
            _addon.Run("click " + Form + " BOY_18_3");
            _addon.Run("set " + Form + " BOY_57 1500");
            _addon.Run("click " + Form + " BOY_118");
            // Queued before the BOY_14 click, so the confirmation that click raises is answered
            // with 1 as soon as it appears.
            _addon.Run("answer 1");
            _addon.Run("click " + Form + " BOY_14");

            Assert.Contains("U2 | Beta | Executed successful", ResultAndClose());
            // Only partners matched by both parts of the condition get 1500; U3 is expected to
            // keep 0.
            Assert.Equal(new[] { "U1|1500", "U2|1500", "U3|0" }, AddonFixture.Rows("SELECT CardCode, CreditLine FROM OCRD WHERE CardCode LIKE 'U%' ORDER BY CardCode"));
        }

        [Fact]
        public void DeleteRemovesTheFoundPartners()
        {
            Find(" WHERE OCRD.CardCode LIKE 'X%'");
            _addon.Run("click " + Form + " BOY_18_8");
            _addon.Run("answer 1");
            _addon.Run("click " + Form + " BOY_130");

            Assert.Contains("X2 | Epsilon | Executed successful", ResultAndClose());
            Assert.Equal("0", AddonFixture.Value("SELECT COUNT(*) FROM OCRD WHERE CardCode LIKE 'X%'"));
        }

        [Fact]
        public void WithTransactionsOnePartnerNotFoundRollsBackTheOthers()
        {
            Find(" WHERE OCRD.CardCode LIKE 'T%'");
            // Clicking BOY_15 is the step that differs from the plain execute test, and the
            // rollback wording expected below depends on it.
            _addon.Run("click " + Form + " BOY_15");
            _addon.Run("click " + Form + " BOY_18_3");
            _addon.Run("set " + Form + " BOY_57 900");
            _addon.Run("click " + Form + " BOY_118");
            // T2 is renamed after the partners were listed but before execution, so the run meets
            // a code that no longer exists.
            AddonFixture.Sql("UPDATE OCRD SET CardCode = 'T9' WHERE CardCode = 'T2'");
            _addon.Run("answer 1");
            _addon.Run("click " + Form + " BOY_14");

            string result = ResultAndClose();
            Assert.Contains("T1 | Zeta | Executed successful (Rollback due to transaction)", result);
            // The name column is empty because the partner could not be read.
            Assert.Contains("T2 |  | Business partner not found", result);
            // T1 was reported as executed, yet its credit line is still 0 because the failure of
            // T2 rolled it back.
            Assert.Equal("0", AddonFixture.Value("SELECT CreditLine FROM OCRD WHERE CardCode = 'T1'"));
        }

        [Fact]
        public void ConditionsAreSavedLoadedUpdatedAndDeleted()
        {
            _addon.Run("menu " + Form);
            _addon.Run("select " + Form + " BOY_8 \"All suppliers\"");
            // Picking a saved condition by name copies its text into the BOY_6 edit.
            Assert.Contains("BOY_6 edit = \" WHERE OCRD.CardType='S' \"", _addon.Run("show " + Form));

            _addon.Run("set " + Form + " BOY_7 Mine");
            _addon.Run("click " + Form + " BOY_3");
            // The code of the new row is read from the user table so that the row can be selected
            // again through BOY_8.
            string code = AddonFixture.Value("SELECT Code FROM [@BOY_81_CONDITION] WHERE U_BOY_NAME = 'Mine' AND U_BOY_TYPE = '2'");
            _addon.Run("select " + Form + " BOY_8 " + code);
            _addon.Run("set " + Form + " BOY_6 \" WHERE OCRD.CardCode = 'U3'\"");
            // Saving with an existing condition selected overwrites that row; the assertion reads
            // the same code back with the new text.
            _addon.Run("click " + Form + " BOY_3");
            Assert.Equal(" WHERE OCRD.CardCode = 'U3'", AddonFixture.Value("SELECT U_BOY_CONDITION FROM [@BOY_81_CONDITION] WHERE Code = '" + code + "'"));

            _addon.Run("answer 1");
            // The deletion asks first; the queued answer accepts it, and afterwards no row named
            // Mine remains.
            _addon.Run("click " + Form + " BOY_4");
            _addon.Run("close " + Form);
            Assert.Equal("0", AddonFixture.Value("SELECT COUNT(*) FROM [@BOY_81_CONDITION] WHERE U_BOY_NAME = 'Mine'"));
        }

        [Fact]
        public void AWrongConditionOrNoSelectionStopsBeforeAnyChange()
        {
            // An invalid column produces a count of zero rather than an error, and executing with
            // nothing listed is stopped with a message.
            Assert.Contains("Business partners shown: 0", Find(" WHERE NoSuchColumn = 1"));
            Assert.Contains("No business partners selected", _addon.Run("click " + Form + " BOY_14"));
            _addon.Run("close " + Form);
        }
    }
}
