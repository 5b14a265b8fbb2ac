/*
 * Seeds partners, invoices and an opportunity into the company database, then runs
 * SearchController and checks its hits and progress messages. The Type helper builds one object
 * type that matches the term with Like on a single field, plus any strict filters. The Search
 * helper flattens each hit to "type|key|id|details" so that a whole result compares as one list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using global::BusinessObjectSearch.Control;
using global::BusinessObjectSearch.Model;
using Xunit;

namespace Tests.BusinessObjectSearch
{
    /// <summary>Customers (two of them frozen), invoices and a sales opportunity, once per process.</summary>
    public sealed class BusinessObjectSearchData
    {
        /// <summary>
        /// Static so that the rows go in once per process, even if another class uses this fixture;
        /// inserting the same keys twice would duplicate them.
        /// </summary>
        private static bool _filled;

        public BusinessObjectSearchData()
        {
            if (_filled)
            {
                return;
            }
            // Set before the inserts, so a failing insert is not retried by later constructions.
            _filled = true;
            // The doubled quote stores the name O'Neil, which the quote test searches for.
            AddonFixture.Sql("INSERT INTO OCRD (CardCode, CardName, CardType, frozenFor, validFor) VALUES ('C1', 'Alfa', 'C', 'N', 'N'), ('C10', 'Alfa North', 'C', 'N', 'N'), ('C2', 'O''Neil', 'C', 'N', 'N')");
            // Both invoices say "Wheels": 7 is open and dated March, 8 is closed and dated June,
            // so the status and each date bound can be told apart.
            AddonFixture.Sql("INSERT INTO OINV (DocEntry, DocNum, CardCode, CardName, DocDate, TaxDate, DocStatus, Comments) VALUES (7, 1007, 'C1', 'Alfa', '2024-03-01', '2024-03-01', 'O', 'Wheels'), (8, 1008, 'C2', 'O''Neil', '2024-06-01', '2024-06-01', 'C', 'Wheels')");
            AddonFixture.Sql("INSERT INTO OOPR (OpprId, Name, CardCode, CardName, OpenDate, Status) VALUES (3, 'Alfa fleet', 'C1', 'Alfa', '2024-02-01', 'O')");
            // F1's frozen range spans today, while F2's ended in 2000.
            AddonFixture.Sql("INSERT INTO OCRD (CardCode, CardName, CardType, frozenFor, frozenFrom, frozenTo, validFor) VALUES ('F1', 'Frost now', 'C', 'Y', '2000-01-01', '2999-12-31', 'N'), ('F2', 'Frost past', 'C', 'Y', '2000-01-01', '2000-12-31', 'N')");
        }
    }

    [Collection("Addon")]
    public class SearchTests : IClassFixture<BusinessObjectSearchData>
    {
        private static SearchObjects Type(string objectType, string field, List<SearchObjectFilter> strict = null, bool includeClosed = false)
        {
            // A null strict list becomes an empty one, so only the term's Like filter applies.
            return new SearchObjects(objectType, strict ?? new List<SearchObjectFilter>(), new List<SearchObjectFilter> { new SearchObjectFilter(field, SearchOperation.Like) }, null, false, false, includeClosed);
        }

        private static List<string> Search(string term, DateTime from, DateTime to, params SearchObjects[] types)
        {
            var controller = new SearchController(new SearchOptions(term, types.ToList(), from, to, 100, "Searching"));
            return controller.Search().Select(r => r.ObjectType + "|" + r.ObjectKey + "|" + r.Id + "|" + r.Details).ToList();
        }

        [Fact]
        public void SearchGivesTheHitsOfEachTypeAndReportsProgress()
        {
            var progress = new List<string>();
            var controller = new SearchController(new SearchOptions("fleet", new List<SearchObjects> { Type("13", "OINV.Comments"), Type("97", "OOPR.Name") }, DateTime.MinValue, DateTime.MinValue, 100, "Searching"));
            controller.Notify += (sender, e) => progress.Add(e.Type + " " + e.Message);

            // No invoice comment contains "fleet", so the only hit is the opportunity.
            var hits = controller.Search().Select(r => r.ObjectType + "|" + r.ObjectKey + "|" + r.Id + "|" + r.Details + "|" + r.Date.ToString("yyyyMMdd")).ToList();

            // The opportunity is opened by its own number.
            Assert.Equal(new[] { "97|3|3|Alfa fleet - Alfa|20240201" }, hits);
            // One Information message is sent per object type, counted against the total.
            Assert.Equal(new[] { "Information Searching (1/2)", "Information Searching (2/2)" }, progress);
        }

        [Fact]
        public void OperationsMatchTheTermOrTheirOwnValue()
        {
            // Like on "C1" matches C1 and C10 but not C2; the hits are sorted because their order
            // is not part of the check.
            Assert.Equal(new[] { "2|C1|C1|Alfa", "2|C10|C10|Alfa North" }, Search("C1", DateTime.MinValue, DateTime.MinValue, Type("2", "OCRD.CardCode")).OrderBy(h => h).ToList());
            // Filters with a value of their own: all of the strict ones must hold.
            var equal = new List<SearchObjectFilter> { new SearchObjectFilter("OCRD.CardCode", SearchOperation.Equal, "C1") };
            Assert.Equal(new[] { "2|C1|C1|Alfa" }, Search("C1", DateTime.MinValue, DateTime.MinValue, Type("2", "OCRD.CardCode", strict: equal)));
            var like = new List<SearchObjectFilter> { new SearchObjectFilter("OCRD.CardName", SearchOperation.Like, "North"), new SearchObjectFilter("OCRD.CardCode", SearchOperation.Like, "1") };
            // Only C10 has "North" in its name and "1" in its code.
            Assert.Equal(new[] { "2|C10|C10|Alfa North" }, Search("C1", DateTime.MinValue, DateTime.MinValue, Type("2", "OCRD.CardCode", strict: like)));
            // A term with a quote is searched as written.
            Assert.Equal(new[] { "2|C2|C2|O'Neil" }, Search("O'Neil", DateTime.MinValue, DateTime.MinValue, Type("2", "OCRD.CardName")));
        }

        [Fact]
        public void DatesAndClosedDocumentsLimitTheHits()
        {
            // Invoice 8 is closed, so it is left out unless closed documents are included.
            Assert.Equal(new[] { "13|7|1007|Alfa (Wheels)" }, Search("wheel", DateTime.MinValue, DateTime.MinValue, Type("13", "OINV.Comments")));
            Assert.Equal(2, Search("wheel", DateTime.MinValue, DateTime.MinValue, Type("13", "OINV.Comments", includeClosed: true)).Count);
            // DateTime.MinValue leaves a bound open; from 1 April keeps only the June invoice.
            Assert.Equal(new[] { "13|8|1008|O'Neil (Wheels)" }, Search("wheel", new DateTime(2024, 4, 1), DateTime.MinValue, Type("13", "OINV.Comments", includeClosed: true)));
            Assert.Equal(new[] { "13|7|1007|Alfa (Wheels)" }, Search("wheel", DateTime.MinValue, new DateTime(2024, 4, 1), Type("13", "OINV.Comments", includeClosed: true)));
            // The range from 2 March to 31 May lies between the two invoice dates, so neither
            // falls inside it.
            Assert.Empty(Search("wheel", new DateTime(2024, 3, 2), new DateTime(2024, 5, 31), Type("13", "OINV.Comments", includeClosed: true)));
        }

        [Fact]
        public void PartnersFrozenTodayAreLeftOutUnlessFrozenDataIsIncluded()
        {
            // F1 is frozen today, so it drops out; F2's freeze has ended, so it stays.
            Assert.Equal(new[] { "2|F2|F2|Frost past" }, Search("Frost", DateTime.MinValue, DateTime.MinValue, Type("2", "OCRD.CardName")));
            Assert.Equal(2, Search("Frost", DateTime.MinValue, DateTime.MinValue, Type("2", "OCRD.CardName", includeClosed: true)).Count);
        }
    }
}
