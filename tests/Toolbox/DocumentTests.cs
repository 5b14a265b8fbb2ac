/*
 * Exercises the toolbox's document features. Each test ticks its feature on a configuration pane
 * through Configure, opens a client form on a new or inserted record, drives it with client
 * commands, and then checks either the rows the add-on wrote or the state of the form's items.
 * Most tests untick their feature and close the form at the end, so the shared add-on starts the
 * next test without it.
 */
using System.Collections.Generic;
using SAPbouiCOM;
using Xunit;

namespace Tests.Toolbox
{
    [Collection("Addon")]
    public class DocumentTests
    {
        private readonly AddonFixture _addon;

        public DocumentTests(AddonFixture addon)
        {
            // Seeding runs once per test process however many of these objects are built, so every
            // test here shares the partners, items and accounts it inserts.
            Tool.Seed();
            _addon = addon;
        }

        [Fact]
        public void JournalRemarkIsWrittenFromTheTemplateAndCutTo50()
        {
            _addon.Configure("3:BOY_43", "set FORM BOY_45 \"[CardCode] [CardName] [DocNum] and some more text to make it long\"");
            _addon.Open("133");
            _addon.Do("set 133 4 10001", "click 133 1");
            // Ordering by DocEntry descending picks the invoice just added for this partner rather
            // than an older one.
            var memo = AddonFixture.Value("SELECT JrnlMemo FROM OINV WHERE CardCode = '10001' ORDER BY DocEntry DESC LIMIT 1");
            var docNum = AddonFixture.Value("SELECT DocNum FROM OINV WHERE CardCode = '10001' ORDER BY DocEntry DESC LIMIT 1");
            // The placeholders are filled from partner 10001 and the new invoice. With a one-digit
            // DocNum the full text is 51 characters long, so the stored memo is expected without
            // its final letter.
            Assert.Equal(("10001 Alfa A/S " + docNum + " and some more text to make it long").Substring(0, 50), memo);
            _addon.Configure("3:!BOY_43");
            _addon.Close("133");
        }

        [Fact]
        public void JournalRemarkIsWrittenOnADownPayment()
        {
            _addon.Configure("3:BOY_43", "set FORM BOY_45 \"[CardCode] [DocNum]\"");
            _addon.Open("65300");
            _addon.Do("set 65300 4 10001", "click 65300 1");
            var docNum = AddonFixture.Value("SELECT DocNum FROM ODPI WHERE CardCode = '10001' ORDER BY DocEntry DESC LIMIT 1");
            Assert.Equal("10001 " + docNum, AddonFixture.Value("SELECT JrnlMemo FROM ODPI WHERE CardCode = '10001' ORDER BY DocEntry DESC LIMIT 1"));
            _addon.Configure("3:!BOY_43");
            _addon.Close("65300");
        }

        [Fact]
        public void LineSearchFindsTheLineAndEnterGoesToTheLastLine()
        {
            AddonFixture.Sql("INSERT INTO OINV (DocEntry, DocNum, CardCode, DocType) VALUES (71, 71, '10001', 'I')");
            // Positions are one-based. LineNum 1, the only line whose description holds "table",
            // is reported as position 2, so the search also ignores case.
            AddonFixture.Sql("INSERT INTO INV1 (DocEntry, LineNum, ItemCode, Dscription, Quantity) VALUES (71, 0, '1001', 'Chair', 4), (71, 1, '1002', 'Table', 1), (71, 2, '1001', 'Chair', 2)");
            _addon.Configure("3:BOY_34", "3:BOY_24");
            _addon.Open("133", "71");
            Assert.Contains("Line found on position: 2", _addon.Do("set 133 BOY_97_4 table", "click 133 BOY_97_2"));
            Assert.Contains("No line containing found", _addon.Do("set 133 BOY_97_4 sofa", "click 133 BOY_97_2"));

            // Enter (character 13) is pressed in item 4. The add-on cancels the key, so Key
            // returns false, and it selects menu 5902 while handling it.
            var menus = Tool.Menus(() => Assert.False(Tool.Key("133", "4", 13)));
            Assert.Contains("5902", menus);
            _addon.Close("133");
        }

        [Fact]
        public void LineSearchOnAServiceDocumentSearchesTheDescriptions()
        {
            _addon.Configure("3:BOY_34");
            _addon.Open("133");
            // On a service document (type S) the lines carry only descriptions, so the search
            // matches "travel" against the second line's "Travel".
            _addon.Do("select 133 3 S", "set 133 4 10001", "set 133 39 1 1 Consulting", "set 133 39 2 1 Travel", "click 133 1", "menu 1291");
            Assert.Contains("Line found on position: 2", _addon.Do("set 133 BOY_97_4 travel", "click 133 BOY_97_2"));
            _addon.Close("133");
        }

        [Fact]
        public void GoToNewShowsTheAddedSalesOrder()
        {
            _addon.Configure("3:BOY_69");
            _addon.Open("139");
            _addon.Do("set 139 4 10001", "click 139 1");
            // The highest DocNum belongs to the order just added. After adding, the form must stay
            // on that order in OK mode.
            var docNum = AddonFixture.Value("SELECT MAX(DocNum) FROM ORDR");
            Assert.Equal(BoFormMode.fm_OK_MODE, Tool.Form("139").Mode);
            Assert.Equal(docNum, ((EditText)Tool.Form("139").Items.Item("8").Specific).Value);
            _addon.Configure("3:!BOY_69");
            _addon.Close("139");
        }

        [Fact]
        public void DocumentShowsRemarksIconAndCountryFlag()
        {
            // Partner 70001 is seeded with country DE, which selects the German flag, and the
            // Header text is what the remark icon reflects.
            AddonFixture.Sql("INSERT INTO OINV (DocEntry, DocNum, CardCode, DocType, Header) VALUES (72, 72, '70001', 'I', 'Call before delivery')");
            _addon.Configure("3:BOY_79", "3:BOY_42");
            var form = _addon.Open("133", "72");
            Assert.EndsWith(@"\remark.bmp", ((PictureBox)form.Items.Item("BOY_REMARK").Specific).Picture);
            Assert.True(form.Items.Item("BOY_REMARK").Visible);
            Assert.EndsWith(@"\flags\DE.bmp", ((PictureBox)form.Items.Item("BOY_FLAG").Specific).Picture);
            Assert.Contains("5943", Tool.Menus(() => _addon.Do("click 133 BOY_REMARK")));

            _addon.Do("menu 1282");
            Assert.False(form.Items.Item("BOY_REMARK").Visible);
            Assert.False(form.Items.Item("BOY_FLAG").Visible);
            _addon.Close("133");
        }
    
        [Fact]
        public void FormsStartInTheNameField()
        {
            _addon.Configure("1:BOY_52", "2:BOY_53", "3:BOY_51");
            Assert.Equal("7", _addon.Open("134").ActiveItem);
            Assert.Equal("7", _addon.Open("150").ActiveItem);
            Assert.Equal("54", _addon.Open("133").ActiveItem);
            _addon.Close("134", "150", "133");
        }
    }
}
