/*
 * Exercises the data-access library directly rather than through client commands. It covers raw
 * B1Recordset SQL, partner existence checks, posting periods, B1UserTable rows, user table and
 * field metadata with their caches, mapping of attributed classes through DataLayer, picker
 * comboboxes, copying a document and week arithmetic. The constructor makes sure @BOY_DIT and its
 * two fields exist before every test. Tests that create or remove tables use names built from
 * NewCode, so repeated runs against the same database do not collide.
 */
using System;
using System.IO;
using System.Linq;
using SAPbobsCOM;
using SBO;
using SBO.Businesslogic;
using SBO.Businesslogic.DocumentsHandler.Control;
using SBO.DataAccess;
using SBO.DataAccess.DI;
using SBO.DI;
using SBO.DI.Metadata;
using Xunit;

namespace Tests.SboDi
{
    /// <summary>
    /// The B1Field attributes map properties to columns whose names differ from the property names,
    /// such as Text to U_BOY_TXT and Number to U_BOY_NUM.
    /// </summary>
    [B1Table("@BOY_DIT")]
    public class DiTestRow : IB1Object
    {
        [B1Field("Code")] public string Code { get; set; }
        [B1Field("Name")] public string Name { get; set; }
        [B1Field("U_BOY_TXT")] public string Text { get; set; }
        [B1Field("U_BOY_NUM")] public int Number { get; set; }
    }

    /// <summary>Recordset commands, user tables, metadata and the data layer against the DI stand-in.</summary>
    [Collection("Addon")]
    public class DiTests
    {
        /// <summary>
        /// xUnit constructs the class once per test, so this runs before each one; as the metadata
        /// test shows, Add reports no change when the table and fields already exist, so the result
        /// in changed is ignored.
        /// </summary>
        public DiTests()
        {
            var changed = false;
            UserDefinedTables.Add("BOY_DIT", "DI tests", BoUTBTableType.bott_NoObject, ref changed);
            UserDefinedFields.AddAlphaRegular("BOY_DIT", "BOY_TXT", "Text", 50, ref changed);
            UserDefinedFields.AddNumeric("BOY_DIT", "BOY_NUM", "Number", 11, ref changed);
        }

        private static string NewCode()
        {
            // This gives eight upper-case hex characters from a fresh GUID, which keeps codes and
            // table names unique across tests and runs.
            return Guid.NewGuid().ToString("N").Substring(0, 8).ToUpperInvariant();
        }

        [Fact]
        public void RecordsetCommandParametersReachTheDatabaseAsValues()
        {
            // The card code starts with a quote, so the raw INSERT has to double it, while the
            // Exist calls below receive it unescaped.
            var cardCode = "C'" + NewCode();
            B1Recordset.DoQuery("INSERT INTO OCRD (CardCode, CardName, CardType) VALUES (N'" + cardCode.Replace("'", "''") + "', N'Quote', 'C')");

            // Exist finds the quoted code, and the classic "OR '1'='1" string at the end matches
            // nothing. This is what the test name means by values reaching the database as values.
            Assert.True(B1BusinessObjects.BusinessPartners.Exist(cardCode));
            Assert.True(B1BusinessObjects.BusinessPartners.Exist(cardCode, BoCardTypes.cCustomer));
            Assert.False(B1BusinessObjects.BusinessPartners.Exist(cardCode, BoCardTypes.cSupplier));
            Assert.False(B1BusinessObjects.BusinessPartners.Exist("x' OR '1'='1"));

            // Deleting first lets the fixed AbsEntry 9001 be inserted again on a rerun.
            B1Recordset.DoQuery("DELETE FROM OFPR WHERE AbsEntry = 9001");
            B1Recordset.DoQuery("INSERT INTO OFPR (AbsEntry, F_RefDate, T_RefDate, PeriodStat) VALUES (9001, '20310101', '20310131', 'S')");
            // 15 January lies in the 1–31 January period, so 9001 is returned. 31 January still
            // counts, because the end date is inclusive, and status 'S' reads as
            // UnlockedExceptSales. 1 February has no period and gives 0.
            Assert.Equal(9001, PostingPeriodHelper.GetPostingPeriodFromDate(new DateTime(2031, 1, 15)));
            Assert.Equal(PostingPeriodStatus.UnlockedExceptSales, PostingPeriodHelper.GetPostingPeriodStatus(new DateTime(2031, 1, 31)));
            Assert.Equal(0, PostingPeriodHelper.GetPostingPeriodFromDate(new DateTime(2031, 2, 1)));
        }

        [Fact]
        public void UserTableRowIsAddedAndReadBack()
        {
            var code = NewCode();
            var table = new B1UserTable("BOY_DIT");
            table.Code = code;
            table.Name = "Row";
            // The apostrophe checks that text values pass through Add and GetByKey unchanged.
            table["U_BOY_TXT"].ValueAsString = "It's text";
            table["U_BOY_NUM"].ValueAsInteger = 42;
            Assert.True(table.Add());

            var read = new B1UserTable("BOY_DIT");
            Assert.True(read.GetByKey(code));
            Assert.Equal("It's text", read["U_BOY_TXT"].ValueAsString);
            Assert.Equal(42, read["U_BOY_NUM"].ValueAsInteger);
            // An unknown key makes GetByKey return false rather than throw.
            Assert.False(new B1UserTable("BOY_DIT").GetByKey(NewCode()));
        }

        [Fact]
        public void TableAndFieldCreatedThroughMetadataAreSeenByTheExistenceChecks()
        {
            var tableName = "BOY_M" + NewCode();
            var changed = false;
            UserDefinedTables.Add(tableName, "Metadata test", BoUTBTableType.bott_NoObject, ref changed);
            UserDefinedFields.AddAlphaRegular(tableName, "BOY_F", "Field", 20, ref changed);
            // changed is true here because this fresh table and its field were both created.
            Assert.True(changed);

            // The caches are cleared so that the existence checks read the metadata again instead
            // of earlier results.
            UserDefinedTables.ClearCache();
            UserDefinedFields.ClearCache();
            Assert.True(UserDefinedTables.ExistTable(tableName));
            Assert.True(UserDefinedFields.ExistField(tableName, "BOY_F"));
            Assert.False(UserDefinedFields.ExistField(tableName, "BOY_G"));

            // A second start-up finds them and reports no change.
            changed = false;
            UserDefinedTables.Add(tableName, "Metadata test", BoUTBTableType.bott_NoObject, ref changed);
            UserDefinedFields.AddAlphaRegular(tableName, "BOY_F", "Field", 20, ref changed);
            Assert.False(changed);
        }

        [Fact]
        public void AutoCodeWithNamesFollowsTheNumericCodesWhenNoNameIsNumeric()
        {
            var tableName = "BOY_N" + NewCode();
            var changed = false;
            UserDefinedTables.Add(tableName, "Auto code test", BoUTBTableType.bott_NoObject, ref changed);
            var first = new B1UserTable(tableName);
            // The only row has the numeric code 7 and a name that is not numeric;
            // AddWithAutoCode(true, …) is expected to continue from the codes, giving 7 + 1 at the
            // same eight-digit width: "00000008".
            first.Code = "00000007";
            first.Name = "First row";
            Assert.True(first.Add());

            string code;
            Assert.True(new B1UserTable(tableName).AddWithAutoCode(true, out code));
            Assert.Equal("00000008", code);
        }

        [Fact]
        public void FieldOfAUserTableNamedWithoutItsPrefixIsRemoved()
        {
            var tableName = "BOY_F" + NewCode();
            var changed = false;
            UserDefinedTables.Add(tableName, "Remove test", BoUTBTableType.bott_NoObject, ref changed);
            UserDefinedFields.AddAlphaRegular(tableName, "BOY_F", "Field", 20, ref changed);

            changed = false;
            // The field is passed as "BOY_F", without the U_ prefix that its column carries.
            UserDefinedFields.Remove(tableName, "BOY_F", ref changed);
            Assert.True(changed);
            UserDefinedFields.ClearCache();
            Assert.False(UserDefinedFields.ExistField(tableName, "BOY_F"));
        }

        [Fact]
        public void RemovedTableIsCreatedAgainInTheSameSession()
        {
            var tableName = "BOY_R" + NewCode();
            var changed = false;
            UserDefinedTables.Add(tableName, "Remove test", BoUTBTableType.bott_NoObject, ref changed);

            changed = false;
            // ExistTable is asked right after Remove without clearing the cache, so the removal
            // must already show in what the check reads.
            UserDefinedTables.Remove(tableName, ref changed);
            Assert.True(changed);
            Assert.False(UserDefinedTables.ExistTable(tableName));

            changed = false;
            // Re-adding reports a change, and the added row shows that the recreated table can be
            // used.
            UserDefinedTables.Add(tableName, "Remove test", BoUTBTableType.bott_NoObject, ref changed);
            Assert.True(changed);
            var row = new B1UserTable(tableName);
            row.Code = "A";
            row.Name = "Again";
            Assert.True(row.Add());
        }

        [Fact]
        public void RecordsetRowsEnumeratedTwiceYieldTheSameRows()
        {
            var tableName = "BOY_E" + NewCode();
            var changed = false;
            UserDefinedTables.Add(tableName, "Enumerator test", BoUTBTableType.bott_NoObject, ref changed);
            foreach (var code in new[] { "A", "B", "C" })
            {
                var row = new B1UserTable(tableName);
                row.Code = code;
                row.Name = "Row " + code;
                Assert.True(row.Add());
            }

            var rs = new B1Recordset("SELECT Code FROM [@" + tableName + "] ORDER BY Code");
            // The same Rows sequence is enumerated twice; the second pass must start again from
            // the first row and not come back empty.
            var first = rs.Rows.Select(r => r.GetValueAsString("Code")).ToList();
            var second = rs.Rows.Select(r => r.GetValueAsString("Code")).ToList();
            Assert.Equal(new[] { "A", "B", "C" }, first);
            Assert.Equal(first, second);
        }

        [Fact]
        public void DataLayerMapsAnAttributedClassAndReadsTypedCommands()
        {
            var code = NewCode();
            // AddRecord writes the object through its B1Field mapping, and the quote in Text must
            // survive the round trip.
            B1UserTable.AddRecord(new DiTestRow { Code = code, Name = "Generated", Text = "a'b", Number = 7 });

            // GetRecords appends the given WHERE text to its query; the code from NewCode contains
            // no quotes.
            var row = DataLayer.ObjectGenerator<DiTestRow>.GetRecords(" WHERE Code = '" + code + "'").Single();
            Assert.Equal(new[] { "Generated", "a'b" }, new[] { row.Name, row.Text });
            Assert.Equal(7, row.Number);

            // Named parameters carry the quoted text and the integer; the reader is closed after
            // its rows have been read.
            var command = new DataLayerCommand("SELECT Code, U_BOY_NUM FROM [@BOY_DIT] WHERE U_BOY_TXT = @Text AND U_BOY_NUM = @Number");
            command.AddParameter("@Text", "a'b");
            command.AddParameter("@Number", 7);
            var reader = DataLayer.GetRecords(command);
            var codes = reader.Rows.Select(r => r.GetValueAsString("Code")).ToList();
            reader.Close();
            Assert.Contains(code, codes);
        }

        [Fact]
        public void PickersFilledFromTheDatabaseGiveTheTextOfTheirKeys()
        {
            var code = NewCode();
            // The currency code is "Z" plus two characters of the new code, and the name holds the
            // whole code so that the expected text is this run's own.
            B1Recordset.DoQuery("INSERT INTO OCRN (CurrCode, CurrName) VALUES ('Z" + code.Substring(0, 2) + "', 'Zloty " + code + "')");
            var currency = new SBO.DI.External.Combobox.Currency();
            currency.Fill(false);
            Assert.Equal("Zloty " + code, currency.GetTextFromKey("Z" + code.Substring(0, 2)));

            B1Recordset.DoQuery("INSERT INTO OCYC (Code, Name) VALUES ('917', 'Cycle " + code + "')");
            // Two pickers of the same type are filled separately; clearing one must leave the
            // other able to resolve key 917, which is looked up as an integer although it was
            // inserted as '917'.
            var cleared = new SBO.DI.External.Combobox.ItemPlanningOrderInterval();
            var shown = new SBO.DI.External.Combobox.ItemPlanningOrderInterval();
            cleared.Fill(true);
            shown.Fill(true);
            cleared.Clear();
            Assert.StartsWith("Cycle ", shown.GetTextFromKey(917));
        }

        [Fact]
        public void CopiedDocumentLineKeepsItsTaxLiabilityApartFromItsWithholdingTax()
        {
            var cardCode = "C" + NewCode();
            B1Recordset.DoQuery("INSERT INTO OCRD (CardCode, CardName, CardType) VALUES ('" + cardCode + "', 'Tax', 'C')");
            // The source invoice 9101 has a single line that is tax liable ('Y') and not liable to
            // withholding tax ('N').
            B1Recordset.DoQuery("INSERT INTO OINV (DocEntry, DocNum, ObjType, CardCode, DocDate, DocDueDate, TaxDate) VALUES (9101, 9101, '13', '" + cardCode + "', '20310101', '20310101', '20310101')");
            B1Recordset.DoQuery("INSERT INTO INV1 (DocEntry, LineNum, Dscription, Quantity, Price, TaxStatus, WtLiable) VALUES (9101, 0, 'Taxed', 1, 10, 'Y', 'N')");

            var document = DocumentsController.GetDocument(BoObjectTypes.oInvoices, 9101);
            // CreateSboDocument adds a new invoice built from the loaded one. The query below
            // picks the newest invoice of this card other than 9101, joins the two flags with the
            // || operator and expects them in their original order, not swapped or merged.
            DocumentsController.CreateSboDocument(document);

            Assert.Equal("Y|N", DataLayer.GetValueAsString("SELECT TaxStatus || '|' || WtLiable FROM INV1 WHERE DocEntry = (SELECT MAX(DocEntry) FROM OINV WHERE CardCode = '" + cardCode + "') AND DocEntry <> 9101"));
        }

        [Fact]
        public void FirstFullWeekOfAMonthIsTheWeekOfItsFirstMonday()
        {
            // The first Monday of March 2023 is 6 March, expected as week 10; 1 May 2023 is itself
            // a Monday, expected as week 18.
            Assert.Equal(10, DateFunctions.GetFirstFullWeekOfMonth(3, 2023));
            Assert.Equal(18, DateFunctions.GetFirstFullWeekOfMonth(5, 2023));
            // The one-argument GetFirstFullWeekOfMonth is paired with the current year in
            // GetFirstDayOfWeek, and the Monday it gives must fall in that month's first seven
            // days.
            for (var month = 1; month <= 12; month++)
            {
                var monday = DateFunctions.GetFirstDayOfWeek(DateFunctions.GetFirstFullWeekOfMonth(month), DateTime.Now.Year);
                Assert.Equal(month, monday.Month);
                Assert.True(monday.Day <= 7);
            }
        }
    }
}
