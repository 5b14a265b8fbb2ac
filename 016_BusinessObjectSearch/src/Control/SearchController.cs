/*
 * Turns a set of search options into one SQL query per requested business-object type, runs each
 * query and gathers the rows into a flat list of search results. Search walks the requested
 * objects, raises a progress notification for each recognised type and hands the object to a
 * per-type builder. Each builder appends clauses to a query string in a fixed order: a keyword
 * variable, the OR-joined conditional filters inside WHERE, the AND-joined strict and advanced
 * filters, an optional date range, an optional current-user restriction and an optional status
 * restriction. It then reads every row into a SearchResult and always closes the reader.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Elderix.Utilities.EventHelper;
using BusinessObjectSearch.Model;
using SBO.DataAccess;
using SBO.Enviroment;

namespace BusinessObjectSearch.Control
{
	/// <summary>
	/// Holds one set of search options and answers Search calls against it; the per-type builders
	/// are private and only reachable through Search.
	/// </summary>
	public class SearchController
	{
		/// <summary>
		/// Read by every builder for the shared search term, the per-query row limit, the date
		/// range and the progress text, so all object types in one Search use the same values.
		/// </summary>
		private readonly SearchOptions _searchOptions;
		/// <summary>
		/// Raised once per recognised object type before its query runs; when no handler is
		/// attached, no notification is sent.
		/// </summary>
		public event NotificationDelegate Notify;

		/// <summary>
		/// Keeps the options only; no query runs until Search is called.
		/// </summary>
		public SearchController( SearchOptions searchOptions )
		{
			_searchOptions = searchOptions;
		}

		/// <summary>
		/// Returns results grouped in the order of SearchOptions.SearchObjects. The row limit
		/// applies to each query separately, so three object types with a limit of 50 can return up
		/// to 150 results in total.
		/// </summary>
		public IEnumerable<SearchResult> Search()
		{
			// Passed by reference so NotifyProgress can advance it. Numbering starts at 1 so the
			// first message reads (1/n).
			int progressCounter = 1;
			// Counts every search object, including any whose ObjectType matches no case below.
			int progressTotal = _searchOptions.SearchObjects.Count;
			List<SearchResult> searchResults = new List<SearchResult>();
			
			// Each object runs its own query to completion before the next starts, so a failing
			// query ends the whole search and discards results already gathered.
			foreach( SearchObjects searchObject in _searchOptions.SearchObjects )
			{
				// An ObjectType with no matching case is skipped silently: no notification, no
				// query and no results.
				switch( searchObject.ObjectType )
				{
					// Every case notifies before it queries, so a handler sees the step number
					// before that step's work starts.
					case "33":
						NotifyProgress( ref progressCounter, progressTotal );
						searchResults.AddRange( AddActivities( searchObject ) );
						break;

					case "2":
						NotifyProgress( ref progressCounter, progressTotal );
						searchResults.AddRange( AddBusinessPartners( searchObject ) );
						break;

					case "4":
						NotifyProgress( ref progressCounter, progressTotal );
						searchResults.AddRange( AddItems( searchObject ) );
						break;

					case "97":
						NotifyProgress( ref progressCounter, progressTotal );
						searchResults.AddRange( AddSalesOpportunities( searchObject ) );
						break;

					case "24":
						NotifyProgress( ref progressCounter, progressTotal );
						searchResults.AddRange( AddIncomingPayments( searchObject ) );
						break;

					case "46":
						NotifyProgress( ref progressCounter, progressTotal );
						searchResults.AddRange( AddOutgoingPayments( searchObject ) );
						break;

					case "202":
						NotifyProgress( ref progressCounter, progressTotal );
						searchResults.AddRange( AddProductionOrders( searchObject ) );
						break;

					case "191":
						NotifyProgress( ref progressCounter, progressTotal );
						searchResults.AddRange( AddServiceCalls( searchObject ) );
						break;

					case "171":
						NotifyProgress( ref progressCounter, progressTotal );
						searchResults.AddRange( AddEmployees( searchObject ) );
						break;

					// From here on, the cases share one builder. It takes a short code that
					// AddSalesPurchaseDocument expands into header and line table names.
					case "14":
						NotifyProgress( ref progressCounter, progressTotal );
						searchResults.AddRange( AddSalesPurchaseDocument( "RIN", searchObject ) );
						break;

					case "15":
						NotifyProgress( ref progressCounter, progressTotal );
						searchResults.AddRange( AddSalesPurchaseDocument( "DLN", searchObject ) );
						break;

					case "203":
						NotifyProgress( ref progressCounter, progressTotal );
						searchResults.AddRange( AddSalesPurchaseDocument( "DPI", searchObject ) );
						break;

					case "13":
						NotifyProgress( ref progressCounter, progressTotal );
						searchResults.AddRange( AddSalesPurchaseDocument( "INV", searchObject ) );
						break;

					case "17":
						NotifyProgress( ref progressCounter, progressTotal );
						searchResults.AddRange( AddSalesPurchaseDocument( "RDR", searchObject ) );
						break;

					case "23":
						NotifyProgress( ref progressCounter, progressTotal );
						searchResults.AddRange( AddSalesPurchaseDocument( "QUT", searchObject ) );
						break;

					case "16":
						NotifyProgress( ref progressCounter, progressTotal );
						searchResults.AddRange( AddSalesPurchaseDocument( "RDN", searchObject ) );
						break;

					case "19":
						NotifyProgress( ref progressCounter, progressTotal );
						searchResults.AddRange( AddSalesPurchaseDocument( "RPC", searchObject ) );
						break;

					case "204":
						NotifyProgress( ref progressCounter, progressTotal );
						searchResults.AddRange( AddSalesPurchaseDocument( "DPO", searchObject ) );
						break;

					case "20":
						NotifyProgress( ref progressCounter, progressTotal );
						searchResults.AddRange( AddSalesPurchaseDocument( "PDN", searchObject ) );
						break;

					case "18":
						NotifyProgress( ref progressCounter, progressTotal );
						searchResults.AddRange( AddSalesPurchaseDocument( "PCH", searchObject ) );
						break;

					case "540000006":
						NotifyProgress( ref progressCounter, progressTotal );
						searchResults.AddRange( AddSalesPurchaseDocument( "PQT", searchObject ) );
						break;

					case "22":
						NotifyProgress( ref progressCounter, progressTotal );
						searchResults.AddRange( AddSalesPurchaseDocument( "POR", searchObject ) );
						break;

					case "21":
						NotifyProgress( ref progressCounter, progressTotal );
						searchResults.AddRange( AddSalesPurchaseDocument( "RPD", searchObject ) );
						break;
				}
			}

			// A search with no recognised objects returns an empty list, never null.
			return searchResults;
		}

		/// <summary>
		/// Builds and runs the query over OOPR. Each result uses OpprId both as the entry and as
		/// the number, and shows Name and CardName joined by a dash.
		/// </summary>
		private IEnumerable<SearchResult> AddSalesOpportunities( SearchObjects searchObject )
		{
			List<SearchResult> searchResults = new List<SearchResult>();

			string conditionalFilters = GetMatchCondition( searchObject.ConditionalFilter, MatchOperator.Or );
			string strictFilter = GetMatchCondition( searchObject.StrictFilter, MatchOperator.And );
			string advancedFilter = GetAdvancedMatchCondition( searchObject.AdvancedFilter, MatchOperator.And );

			// Stamped on every result this method returns; it matches the case in Search that
			// calls this method.
			const string objectType = "97";
			const string tableName = "OOPR";
			const string docEntryField = "OpprId";
			const string cardNameField = "CardName";
			const string docDateField = "OpenDate";

			// The term is quote-doubled and wrapped in % signs into @keyword, which filters with
			// an empty Value refer to. Every query must therefore start with this DECLARE before
			// any filter text is appended. The LEFT JOINs to OCPR, OSLP and OHEM add no selected
			// columns; they let filter fields reference those tables, and DISTINCT folds any rows
			// the joins repeat.
			string sql = @"DECLARE @keyword AS NVARCHAR(100) SET @keyword = '%'+N'" + EscapeSqlString( _searchOptions.SearchTerm ) + @"'+'%'  
						SELECT DISTINCT TOP " + _searchOptions.SearchResultLimit + @"
						OOPR.Name,
						OOPR.CardName,
						OOPR.WtSumLoc,
						OOPR.OpprId,
						" + tableName + @"." + docDateField + @"
						FROM OOPR 
						LEFT JOIN OCPR ON " + tableName + @".CprCode = OCPR.CntctCode 
						LEFT JOIN OSLP ON " + tableName + @".SlpCode = OSLP.SlpCode 
						LEFT JOIN OHEM ON " + tableName + @".Owner = OHEM.empID " +
						"WHERE (" + conditionalFilters + ") ";

			// Must come after the WHERE clause, since each helper only appends AND terms to an
			// existing condition.
			sql = AddStrictAndAdvancedMatchCondition( strictFilter, advancedFilter, sql );
			sql = AddDateCondition( tableName + @"." + docDateField, sql );

			// Appended after the date range. Each appended fragment carries its own leading AND
			// and a separating space.
			if( searchObject.CurrentUserDataOnly )
			{
				sql += UserCondition( tableName );
			}

			// When closed data is excluded, only rows with Status 'O' remain.
			if( !searchObject.IncludeClosedAndFrozenData )
			{
				sql += "AND OOPR.Status = 'O' ";
			}

			IDataLayerReader reader = DataLayer.GetRecords( sql );

			try
			{
				foreach( IDataLayerReaderRow row in reader.Rows )
				{
					string docEntry = row.GetValueAsString( docEntryField );
					// With Name "Deal" and CardName "Acme", the shown text is "Deal - Acme".
					string cardName = row.GetValueAsString( @"Name" ) + @" - " + row.GetValueAsString( cardNameField );
					DateTime docDate = row.GetValueAsDateTime( docDateField );

					searchResults.Add( new SearchResult( objectType, docEntry, docEntry, cardName, docDate ) );
				}
			}
			finally
			{
				// Runs even when a row read throws, so the reader is released before the exception
				// leaves the method.
				reader.Close();
			}

			return searchResults;
		}

		/// <summary>
		/// Builds and runs the query over ORCT. Each result keeps DocEntry and DocNum as separate
		/// values, so the shown number can differ from the key.
		/// </summary>
		private IEnumerable<SearchResult> AddIncomingPayments( SearchObjects searchObject )
		{
			List<SearchResult> searchResults = new List<SearchResult>();

			string conditionalFilters = GetMatchCondition( searchObject.ConditionalFilter, MatchOperator.Or );
			string strictFilter = GetMatchCondition( searchObject.StrictFilter, MatchOperator.And );
			string advancedFilter = GetAdvancedMatchCondition( searchObject.AdvancedFilter, MatchOperator.And );

			const string objectType = "24";
			const string tableName = "ORCT";
			const string docNumberField = "DocNum";
			const string docEntryField = "DocEntry";
			const string cardNameField = "CardName";
			const string docDateField = "DocDate";

			string sql = @"DECLARE @keyword AS NVARCHAR(100) SET @keyword = '%'+N'" + EscapeSqlString( _searchOptions.SearchTerm ) + @"'+'%' 
						SELECT DISTINCT TOP " + _searchOptions.SearchResultLimit + @" 
						" + tableName + @".CardName, 
						" + tableName + @".DocDate, 
						" + tableName + @".DocEntry, 
						" + tableName + @".DocNum 
						FROM ORCT 
						LEFT JOIN OCPR ON " + tableName + @".CntctCode = OCPR.CntctCode 
						LEFT JOIN OPRJ ON " + tableName + @".PrjCode = OPRJ.PrjCode 
						WHERE (" + conditionalFilters + ") ";

			sql = AddStrictAndAdvancedMatchCondition( strictFilter, advancedFilter, sql );
			// The range filters on TaxDate, while the date shown in each result is read from
			// DocDate.
			sql = AddDateCondition( tableName + @".TaxDate", sql );

			if( searchObject.CurrentUserDataOnly )
			{
				sql += UserCondition( tableName );
			}

			if( !searchObject.IncludeClosedAndFrozenData )
			{
				// When closed data is excluded, rows whose Canceled flag is 'Y' are dropped; any
				// other value passes.
				sql += "AND ORCT.Canceled != 'Y' ";
			}

			IDataLayerReader reader = DataLayer.GetRecords( sql );

			try
			{
				foreach( IDataLayerReaderRow row in reader.Rows )
				{
					string docEntry = row.GetValueAsString( docEntryField );
					string cardName = row.GetValueAsString( cardNameField );
					string docNum = row.GetValueAsString( docNumberField );
					DateTime docDate = row.GetValueAsDateTime( docDateField );

					// The entry and the shown number differ here: DocEntry is the key and DocNum
					// is the displayed number.
					searchResults.Add( new SearchResult( objectType, docEntry, docNum, cardName, docDate ) );
				}
			}
			finally
			{
				reader.Close();
			}

			return searchResults;
		}

		private IEnumerable<SearchResult> AddOutgoingPayments( SearchObjects searchObject )
		{
			List<SearchResult> searchResults = new List<SearchResult>();

			string conditionalFilters = GetMatchCondition( searchObject.ConditionalFilter, MatchOperator.Or );
			string strictFilter = GetMatchCondition( searchObject.StrictFilter, MatchOperator.And );
			string advancedFilter = GetAdvancedMatchCondition( searchObject.AdvancedFilter, MatchOperator.And );

			const string objectType = "46";
			const string tableName = "OVPM";
			const string docNumberField = "DocNum";
			const string docEntryField = "DocEntry";
			const string cardNameField = "CardName";
			const string docDateField = "DocDate";

			string sql = @"DECLARE @keyword AS NVARCHAR(100) SET @keyword = '%'+N'" + EscapeSqlString( _searchOptions.SearchTerm ) + @"'+'%' 
						SELECT DISTINCT TOP " + _searchOptions.SearchResultLimit + @" 
						" + tableName + @".CardName,
						" + tableName + @".DocDate,
						" + tableName + @".DocEntry,
						" + tableName + @".DocNum 
						FROM OVPM
						LEFT JOIN OCPR ON " + tableName + @".CntctCode = OCPR.CntctCode 
						LEFT JOIN OPRJ ON " + tableName + @".PrjCode = OPRJ.PrjCode 
						WHERE (" + conditionalFilters + ") ";

			sql = AddStrictAndAdvancedMatchCondition( strictFilter, advancedFilter, sql );
			// As with ORCT, the filter runs on TaxDate while each result shows DocDate.
			sql = AddDateCondition( tableName + @".TaxDate", sql );

			if( searchObject.CurrentUserDataOnly )
			{
				sql += UserCondition( tableName );
			}

			if( !searchObject.IncludeClosedAndFrozenData )
			{
				sql += "AND OVPM.Canceled != \'Y\' ";
			}

			IDataLayerReader reader = DataLayer.GetRecords( sql );

			try
			{
				foreach( IDataLayerReaderRow row in reader.Rows )
				{
					string docEntry = row.GetValueAsString( docEntryField );
					DateTime docDate = row.GetValueAsDateTime( docDateField );
					string docNum = row.GetValueAsString( docNumberField );
					string cardName = row.GetValueAsString( cardNameField );

					searchResults.Add( new SearchResult( objectType, docEntry, docNum, cardName, docDate ) );
				}
			}
			finally
			{
				reader.Close();
			}

			return searchResults;
		}

		/// <summary>
		/// Builds and runs the query over OWOR. The item name comes from a LEFT JOIN to OITM on
		/// ItemCode, and PostDate serves both as the filter date and as the shown date.
		/// </summary>
		private IEnumerable<SearchResult> AddProductionOrders( SearchObjects searchObject )
		{
			List<SearchResult> searchResults = new List<SearchResult>();

			string conditionalFilters = GetMatchCondition( searchObject.ConditionalFilter, MatchOperator.Or );
			string strictFilter = GetMatchCondition( searchObject.StrictFilter, MatchOperator.And );
			string advancedFilter = GetAdvancedMatchCondition( searchObject.AdvancedFilter, MatchOperator.And );

			const string objectType = "202";
			const string tableName = "OWOR";
			const string docNumberField = "DocNum";
			const string docEntryField = "DocEntry";
			const string cardNameField = "ItemCode";
			const string cardName2Field = "ItemName";
			const string docDateField = "PostDate";

			// OITM is joined both for the selected ItemName and for filter fields that refer to
			// it.
			string sql = @"DECLARE @keyword AS NVARCHAR(100) SET @keyword = '%'+N'" + EscapeSqlString( _searchOptions.SearchTerm ) + @"'+'%'  
						SELECT DISTINCT TOP " + _searchOptions.SearchResultLimit + @" 
						" + tableName + @".DocEntry, " + tableName + @".DocNum, " + tableName + @".ItemCode, " + tableName + @".PostDate, OITM.ItemName 
						FROM OWOR 
						LEFT JOIN OITM ON " + tableName + @".ItemCode = OITM.ItemCode 
						WHERE (" + conditionalFilters + ") ";

			sql = AddStrictAndAdvancedMatchCondition( strictFilter, advancedFilter, sql );
			sql = AddDateCondition( tableName + @".PostDate", sql );

			if( searchObject.CurrentUserDataOnly )
			{
				sql += UserCondition( tableName );
			}

			if( !searchObject.IncludeClosedAndFrozenData )
			{
				// Excluding closed data keeps only the two Status values 'P' and 'R'; every other
				// status is dropped.
				sql += @"AND (" + tableName + @".Status = 'P' OR " + tableName + @".Status = 'R') ";
			}

			IDataLayerReader reader = DataLayer.GetRecords( sql );

			try
			{
				foreach( IDataLayerReaderRow row in reader.Rows )
				{
					string docEntry = row.GetValueAsString( docEntryField );
					string docNum = row.GetValueAsString( docNumberField );
					// With ItemCode "A100" and ItemName "Bolt", the shown text is "A100 - Bolt".
					string cardName = row.GetValueAsString( cardNameField ) + @" - " + row.GetValueAsString( cardName2Field );
					DateTime docDate = row.GetValueAsDateTime( docDateField );

					searchResults.Add( new SearchResult( objectType, docEntry, docNum, cardName, docDate ) );
				}
			}
			finally
			{
				reader.Close();
			}

			return searchResults;
		}

		/// <summary>
		/// Builds and runs the query over OSCL. callID serves as both entry and number, and the
		/// text shows subject before customer name.
		/// </summary>
		private IEnumerable<SearchResult> AddServiceCalls( SearchObjects searchObject )
		{
			List<SearchResult> searchResults = new List<SearchResult>();

			string conditionalFilters = GetMatchCondition( searchObject.ConditionalFilter, MatchOperator.Or );
			string strictFilter = GetMatchCondition( searchObject.StrictFilter, MatchOperator.And );
			string advancedFilter = GetAdvancedMatchCondition( searchObject.AdvancedFilter, MatchOperator.And );

			const string objectType = "191";
			const string tableName = "OSCL";
			const string docEntryField = "callID";
			const string cardNameField = "custmrName";
			const string cardName2Field = "subject";
			const string docDateField = "createDate";

			// The LEFT JOINs to OCPR and OCRD add no selected columns; they make those tables
			// available to the filter expressions.
			string sql = @"DECLARE @keyword AS NVARCHAR(100) SET @keyword = '%'+N'" + EscapeSqlString( _searchOptions.SearchTerm ) + @"'+'%' 
						SELECT DISTINCT TOP " + _searchOptions.SearchResultLimit + @"
						OSCL.custmrName,
						OSCL.subject,
						OSCL.callID,
						" + tableName + @".createDate 
						FROM OSCL
						LEFT JOIN OCPR ON " + tableName + @".contctCode = OCPR.CntctCode 
						LEFT JOIN OCRD ON " + tableName + @".customer=OCRD.CardCode 
						WHERE (" + conditionalFilters + ") ";

			sql = AddStrictAndAdvancedMatchCondition( strictFilter, advancedFilter, sql );
			sql = AddDateCondition( tableName + @"." + docDateField, sql );

			if( searchObject.CurrentUserDataOnly )
			{
				sql += UserCondition( tableName );
			}

			if( !searchObject.IncludeClosedAndFrozenData )
			{
				// When closed data is excluded, only rows whose status is not '-1' are kept.
				sql += "AND OSCL.status != '-1' ";
			}

			IDataLayerReader reader = DataLayer.GetRecords( sql );

			try
			{
				foreach( IDataLayerReaderRow row in reader.Rows )
				{
					string docEntry = row.GetValueAsString( docEntryField );
					// Order is subject first, then customer: a subject "No power" for customer
					// "Acme" shows as "No power - Acme".
					string cardName = row.GetValueAsString( cardName2Field ) + @" - " + row.GetValueAsString( cardNameField );
					DateTime docDate = row.GetValueAsDateTime( docDateField );

					searchResults.Add( new SearchResult( objectType, docEntry, docEntry, cardName, docDate ) );
				}
			}
			finally
			{
				reader.Close();
			}

			return searchResults;
		}

		/// <summary>
		/// Builds and runs a single-table query over OHEM, with empID serving as both entry and
		/// number. There are no joins, so the selected columns and the date field are left
		/// unqualified.
		/// </summary>
		private IEnumerable<SearchResult> AddEmployees( SearchObjects searchObject )
		{
			List<SearchResult> searchResults = new List<SearchResult>();

			string conditionalFilters = GetMatchCondition( searchObject.ConditionalFilter, MatchOperator.Or );
			string strictFilter = GetMatchCondition( searchObject.StrictFilter, MatchOperator.And );
			string advancedFilter = GetAdvancedMatchCondition( searchObject.AdvancedFilter, MatchOperator.And );

			const string objectType = "171";
			const string tableName = "OHEM";
			const string docNumberField = "empID";
			const string docEntryField = "empID";
			const string firstNameField = "firstName";
			const string middleNameField = "middleName";
			const string lastNameField = "lastName";
			const string docDateField = "startDate";

			string sql = @"DECLARE @keyword AS NVARCHAR(100) SET @keyword = '%'+N'" + EscapeSqlString( _searchOptions.SearchTerm ) + @"'+'%' 
						SELECT DISTINCT TOP " + _searchOptions.SearchResultLimit + @"
						" + docNumberField + ", " + firstNameField + ", " + middleNameField + ", " + lastNameField + ", " + docDateField + " " +
						"FROM " + tableName + " WHERE (" + conditionalFilters + ") ";

			sql = AddStrictAndAdvancedMatchCondition( strictFilter, advancedFilter, sql );
			// Uses the bare column name startDate, which works only because the FROM clause holds
			// a single table.
			sql = AddDateCondition( docDateField, sql );

			// At the moment Employees has no concept of user signs, so the CurrentUserDataOnly must be ignored

			if( !searchObject.IncludeClosedAndFrozenData )
			{
				// Excluding closed data keeps only employees with no termDate.
				sql += "AND termDate IS NULL ";
			}

			IDataLayerReader reader = DataLayer.GetRecords( sql );

			try
			{
				foreach( IDataLayerReaderRow row in reader.Rows )
				{
					string docEntry = row.GetValueAsString( docEntryField );
					string middleName = row.GetValueAsString( middleNameField );
					// Adds the trailing space only when a middle name exists, so the full name
					// never holds a double space.
					middleName = middleName != String.Empty ? middleName + " " : String.Empty;

					// First "Ann", middle "B" and last "Lee" give "Ann B Lee"; with an empty
					// middle name the result is "Ann Lee".
					string cardName = row.GetValueAsString( firstNameField ) + " " + middleName + row.GetValueAsString( lastNameField );
					DateTime docDate = row.GetValueAsDateTime( docDateField );
					string docNum = row.GetValueAsString( docNumberField );

					searchResults.Add( new SearchResult( objectType, docEntry, docNum, cardName, docDate ) );
				}
			}
			finally
			{
				reader.Close();
			}

			return searchResults;
		}

		/// <summary>
		/// Builds and runs the query over OITM. ItemCode serves as both entry and number, and
		/// CreateDate is both the filter date and the shown date.
		/// </summary>
		private IEnumerable<SearchResult> AddItems( SearchObjects searchObject )
		{
			List<SearchResult> searchResults = new List<SearchResult>();

			string conditionalFilters = GetMatchCondition( searchObject.ConditionalFilter, MatchOperator.Or );
			string strictFilter = GetMatchCondition( searchObject.StrictFilter, MatchOperator.And );
			string advancedFilter = GetAdvancedMatchCondition( searchObject.AdvancedFilter, MatchOperator.And );

			const string objectType = "4";
			const string tableName = "OITM";
			const string docEntryField = "ItemCode";
			const string cardNameField = "ItemName";
			const string docDateField = "CreateDate";

			// Also declares @today from GETDATE(). FrozenAndValidCondition refers to it, so any
			// query that appends that condition must declare @today here.
			string sql = @"DECLARE @keyword AS NVARCHAR(100) DECLARE @today AS VARCHAR(100) SET @keyword = '%'+N'" + EscapeSqlString( _searchOptions.SearchTerm ) + @"'+'%' SET @today = GETDATE() 
											SELECT DISTINCT TOP " + _searchOptions.SearchResultLimit + @" 
											" + tableName + @".ItemCode, 
											" + tableName + @".ItemName, 
											" + tableName + @".CreateDate 
											FROM " + tableName + @" 
											WHERE (" + conditionalFilters + ") ";

			sql = AddStrictAndAdvancedMatchCondition( strictFilter, advancedFilter, sql );
			sql = AddDateCondition( tableName + @".CreateDate", sql );

			if( searchObject.CurrentUserDataOnly )
			{
				sql += UserCondition( tableName );
			}

			if( !searchObject.IncludeClosedAndFrozenData )
			{
				// Unlike the document builders, status here is judged by the frozen and valid
				// flags and their date ranges rather than a single status column.
				sql += FrozenAndValidCondition( tableName );
			}

			IDataLayerReader reader = DataLayer.GetRecords( sql );

			try
			{
				foreach( IDataLayerReaderRow row in reader.Rows )
				{
					string cardCode = row.GetValueAsString( docEntryField );
					string cardName = row.GetValueAsString( cardNameField );
					DateTime createDate = row.GetValueAsDateTime( docDateField );

					// The item code is passed as both the entry and the shown number.
					searchResults.Add( new SearchResult( objectType, cardCode, cardCode, cardName, createDate ) );
				}
			}
			finally
			{
				reader.Close();
			}

			return searchResults;
		}

		private IEnumerable<SearchResult> AddBusinessPartners( SearchObjects searchObject )
		{
			List<SearchResult> searchResults = new List<SearchResult>();

			string conditionalFilters = GetMatchCondition( searchObject.ConditionalFilter, MatchOperator.Or );
			string strictFilter = GetMatchCondition( searchObject.StrictFilter, MatchOperator.And );
			string advancedFilter = GetAdvancedMatchCondition( searchObject.AdvancedFilter, MatchOperator.And );

			const string objectType = "2";
			const string tableName = "OCRD";
			const string docEntryField = "CardCode";
			const string cardNameField = "CardName";
			const string docDateField = "CreateDate";

			// CRD1 and OCPR can hold several rows per CardCode, so the joins may repeat a partner.
			// DISTINCT on the three selected columns folds those repeats into one result.
			string sql = @"DECLARE @keyword AS NVARCHAR(100) DECLARE @today AS VARCHAR(100) SET @keyword = '%'+N'" + EscapeSqlString( _searchOptions.SearchTerm ) + @"'+'%' SET @today = GETDATE() 
											SELECT DISTINCT TOP " + _searchOptions.SearchResultLimit + @" 
											" + tableName + @"." + docEntryField + @", 
											" + tableName + @"." + cardNameField + @", 
											" + tableName + @"." + docDateField + @" 
											FROM OCRD 
											LEFT JOIN OCPR ON " + tableName + @".CardCode = OCPR.CardCode 
											LEFT JOIN CRD1 ON " + tableName + @".CardCode = CRD1.CardCode 
											LEFT JOIN OSLP ON " + tableName + @".SlpCode = OSLP.SlpCode 
											WHERE (" + conditionalFilters + ") ";

			sql = AddStrictAndAdvancedMatchCondition( strictFilter, advancedFilter, sql );
			sql = AddDateCondition( tableName + @"." + docDateField, sql );

			if( searchObject.CurrentUserDataOnly )
			{
				sql += UserCondition( tableName );
			}

			if( !searchObject.IncludeClosedAndFrozenData )
			{
				sql += FrozenAndValidCondition( tableName );
			}

			IDataLayerReader reader = DataLayer.GetRecords( sql );

			try
			{
				foreach( IDataLayerReaderRow row in reader.Rows )
				{
					string cardCode = row.GetValueAsString( docEntryField );
					string cardName = row.GetValueAsString( cardNameField );
					DateTime createDate = row.GetValueAsDateTime( docDateField );

					searchResults.Add( new SearchResult( objectType, cardCode, cardCode, cardName, createDate ) );
				}
			}
			finally
			{
				reader.Close();
			}

			return searchResults;
		}

		/// <summary>
		/// Builds and runs the query over OCLG. The partner name comes from a LEFT JOIN to OCRD,
		/// and ClgCode serves as both entry and number.
		/// </summary>
		private IEnumerable<SearchResult> AddActivities( SearchObjects searchObject )
		{
			List<SearchResult> searchResults = new List<SearchResult>();

			string conditionalFilters = GetMatchCondition( searchObject.ConditionalFilter, MatchOperator.Or );
			string strictFilter = GetMatchCondition( searchObject.StrictFilter, MatchOperator.And );
			string advancedFilter = GetAdvancedMatchCondition( searchObject.AdvancedFilter, MatchOperator.And );

			const string objectType = "33";
			const string tableName = "OCLG";
			const string docEntryField = "ClgCode";
			const string cardNameField = "CardName"; // CardName and Details
			const string cardName2Field = "Details";
			const string docDateField = "CntctDate";
			// The only selected column that does not come from OCLG is CardName, which is taken
			// from this joined table.
			const string tableJoinName = "OCRD";

			string sql = @"DECLARE @keyword AS NVARCHAR(100) SET @keyword = '%'+N'" + EscapeSqlString( _searchOptions.SearchTerm ) + @"'+'%' 
						SELECT DISTINCT TOP " + _searchOptions.SearchResultLimit + @" 
						" + tableJoinName + @"." + cardNameField + @", 
						" + tableName + @"." + docEntryField + @", 
						" + tableName + @"." + cardName2Field + @", 
						" + tableName + @"." + docDateField + @" 
						FROM " + tableName + @" 
						LEFT JOIN " + tableJoinName + @" ON " + tableName + @".CardCode = " + tableJoinName + @".CardCode 
						LEFT JOIN OCPR ON " + tableName + @".CntctCode = OCPR.CntctCode 
						WHERE (" + conditionalFilters + ") ";

			sql = AddStrictAndAdvancedMatchCondition( strictFilter, advancedFilter, sql );
			sql = AddDateCondition( tableName + @"." + docDateField, sql );

			if( searchObject.CurrentUserDataOnly )
			{
				sql += UserCondition( tableName );
			}

			if( !searchObject.IncludeClosedAndFrozenData )
			{
				// Excluding closed data keeps rows whose Closed flag is anything other than 'Y'.
				sql += "AND OCLG.Closed != 'Y' ";
			}

			IDataLayerReader reader = DataLayer.GetRecords( sql );

			try
			{
				foreach( IDataLayerReaderRow row in reader.Rows )
				{
					string docNum = row.GetValueAsString( docEntryField );
					// With CardName "Acme" and Details "Call back", the shown text is "Acme - Call
					// back".
					string cardName = row.GetValueAsString( cardNameField ) + @" - " + row.GetValueAsString( cardName2Field );
					DateTime docDate = row.GetValueAsDateTime( docDateField );

					searchResults.Add( new SearchResult( objectType, docNum, docNum, cardName, docDate ) );
				}
			}
			finally
			{
				reader.Close();
			}

			return searchResults;
		}

		/// <summary>
		/// Serves every document type through one short code. For "INV", the header table is OINV,
		/// the lines are INV1 and the third joined table is INV10. Results carry the caller's
		/// ObjectType rather than a constant.
		/// </summary>
		private IEnumerable<SearchResult> AddSalesPurchaseDocument( string table, SearchObjects searchObject )
		{
			List<SearchResult> searchResults = new List<SearchResult>();

			// The code passed in must follow this naming pattern. A code whose tables do not exist
			// makes the query fail when it runs.
			string tableName = "O" + table;
			string tableNameLine = table + "1";
			string tableNameOfferLine = table + "10";

			string conditionalFilters = GetMatchCondition( searchObject.ConditionalFilter, MatchOperator.Or );
			string strictFilter = GetMatchCondition( searchObject.StrictFilter, MatchOperator.And );
			string advancedFilter = GetAdvancedMatchCondition( searchObject.AdvancedFilter, MatchOperator.And );

			string sql = @"DECLARE @keyword AS NVARCHAR(100) SET @keyword = '%'+N'" + EscapeSqlString( _searchOptions.SearchTerm ) + @"'+'%' 
						SELECT DISTINCT TOP " + _searchOptions.SearchResultLimit + @" " +
				tableName + ".DocNum, " +
				tableName + ".CardName, " +
				tableName + ".DocEntry, " +
				tableName + ".DocDate, " +
				tableName + ".Comments, " +
				tableName + ".NumAtCard " +
				"FROM  " + tableName + " LEFT JOIN OCPR ON " + tableName + ".CntctCode = OCPR.CntctCode " +
				"LEFT JOIN OPRJ ON " + tableName + ".Project = OPRJ.PrjCode " +
				"LEFT JOIN OSLP ON " + tableName + ".SlpCode = OSLP.SlpCode " +
				"LEFT JOIN OHEM ON " + tableName + ".OwnerCode = OHEM.empID ";

			// Line tables are joined only on request, because each header can repeat once per
			// matching line row. Otherwise, filters on line fields would have no table to refer
			// to.
			if( searchObject.IncludeLines )
			{
				// The header join already uses the name OPRJ, so the line-level project join needs
				// the alias OPRJ_LINE to reference the same table a second time.
				sql += "LEFT JOIN " + tableNameLine + " ON " + tableName + ".DocEntry = " + tableNameLine + ".DocEntry " +
				"LEFT JOIN OOCR ON " + tableNameLine + ".OcrCode = OOCR.OcrCode " +
				"LEFT JOIN OPRJ AS OPRJ_LINE ON " + tableNameLine + ".Project = OPRJ_LINE.PrjCode " +
				"LEFT JOIN " + tableNameOfferLine + " ON " + tableName + ".DocEntry = " + tableNameOfferLine + ".DocEntry ";
			}

			// Added after the optional line joins, because in SQL every JOIN must come before
			// WHERE.
			sql += "WHERE (" + conditionalFilters + ") ";

			sql = AddStrictAndAdvancedMatchCondition( strictFilter, advancedFilter, sql );
			// The range filters on TaxDate, while each result shows DocDate.
			sql = AddDateCondition( tableName + ".TaxDate", sql );

			if( searchObject.CurrentUserDataOnly )
			{
				sql += UserCondition( tableName );
			}

			if( !searchObject.IncludeClosedAndFrozenData )
			{
				// Excluding closed data drops rows whose DocStatus is 'C'.
				sql += "AND " + tableName + ".DocStatus != 'C' ";
			}

			IDataLayerReader reader = DataLayer.GetRecords( sql );

			try
			{
				foreach( IDataLayerReaderRow row in reader.Rows )
				{
					string docEntry = row.GetValueAsString( "DocEntry" );
					string docNum = row.GetValueAsString( "DocNum" );
					string refNum = row.GetValueAsString( "NumAtCard" );
					string comments = row.GetValueAsString( "Comments" );
					string cardName = row.GetValueAsString( "CardName" );

					// Non-empty parts are appended in order, each with its own separator. CardName
					// "Acme", NumAtCard "R7" and Comments "urgent" give "Acme - R7 (urgent)"; with
					// no reference number, the result is "Acme (urgent)".
					if( !String.IsNullOrEmpty( refNum ) )
					{
						cardName += " - " + refNum;
					}

					if( !String.IsNullOrEmpty( comments ) )
					{
						cardName += " (" + comments + ")";
					}

					DateTime docDate = row.GetValueAsDateTime( "DocDate" );

					// Uses the caller's ObjectType, so every result carries the same type code
					// that Search switched on.
					searchResults.Add( new SearchResult( searchObject.ObjectType, docEntry, docNum, cardName, docDate ) );
				}
			}
			finally
			{
				reader.Close();
			}

			return searchResults;
		}

		/// <summary>
		/// Treats DateTime.MinValue as "no bound". Dates are written as yyyyMMdd literals, which
		/// SQL Server parses the same way under any language setting.
		/// </summary>
		private string AddDateCondition( string dateField, string sql )
		{
			// With both bounds set, BETWEEN includes both ends. With one bound, the comparison is
			// >= or <=. With neither, the query is returned unchanged.
			if( _searchOptions.FromDate != DateTime.MinValue && _searchOptions.ToDate != DateTime.MinValue )
			{
				// The leading space separates this fragment from the text before it, since the
				// preceding WHERE may or may not end with a space.
				sql += string.Format( " AND ({0} BETWEEN '{1}' AND '{2}')", dateField, _searchOptions.FromDate.ToString( "yyyyMMdd" ),
								  _searchOptions.ToDate.ToString( "yyyyMMdd" ) );
			}
			else if( _searchOptions.FromDate != DateTime.MinValue )
			{
				sql += string.Format( " AND ({0} >= '{1}')", dateField, _searchOptions.FromDate.ToString( "yyyyMMdd" ) );
			}
			else if( _searchOptions.ToDate != DateTime.MinValue )
			{
				sql += string.Format( " AND ({0} <= '{1}')", dateField, _searchOptions.ToDate.ToString( "yyyyMMdd" ) );
			}

			return sql;
		}

		/// <summary>
		/// Each non-empty part is wrapped in its own parentheses before AND. This keeps any OR
		/// inside a filter from mixing with the surrounding conditions. An empty part adds nothing.
		/// </summary>
		private static string AddStrictAndAdvancedMatchCondition( string strictMatchCondition, string advancedConditions, string sql )
		{
			if( !String.IsNullOrEmpty( strictMatchCondition ) )
			{
				sql += string.Format( " AND ({0})", strictMatchCondition );
			}

			if( !String.IsNullOrEmpty( advancedConditions ) )
			{
				sql += string.Format( " AND ({0})", advancedConditions );
			}

			return sql;
		}

		/// <summary>
		/// Joins ready-made condition strings with the given operator. Each string must already be
		/// a complete SQL condition, because it is appended as is, without the quote doubling that
		/// EscapeSqlString applies. A null list gives an empty string.
		/// </summary>
		private static string GetAdvancedMatchCondition( IList<string> objectFilters, MatchOperator matchOperator )
		{
			if( objectFilters == null )
			{
				return String.Empty;
			}

			StringBuilder sb = new StringBuilder();
			string op;
			switch( matchOperator )
			{
				case MatchOperator.And:
					op = " AND ";
					break;

				case MatchOperator.Or:
					op = " OR ";
					break;

				default:
					throw new ArgumentOutOfRangeException( "matchOperator" );
			}

			// The operator goes only between items, so a single item comes back unchanged and an
			// empty list gives an empty string.
			for( int i = 0; i < objectFilters.Count; i++ )
			{
				if( i > 0 )
				{
					sb.Append( op );
				}

				string filter = objectFilters[i];
				sb.Append( filter );
			}

			return sb.ToString();
		}

		private static string GetMatchCondition( IList<SearchObjectFilter> objectFilters, MatchOperator matchOperator)
		{
			if( objectFilters == null )
			{
				return String.Empty;
			}

			StringBuilder sb = new StringBuilder();
			string op;
			switch( matchOperator )
			{
				case MatchOperator.And:
					op = " AND ";
					break;

				case MatchOperator.Or:
					op = " OR ";
					break;

				default:
					throw new ArgumentOutOfRangeException( "matchOperator" );
			}

			for( int i = 0; i < objectFilters.Count; i++ )
			{
				if( i > 0 )
				{
					sb.Append( op );
				}

				SearchObjectFilter objectFilter = objectFilters[i];
				// The field name goes in without quoting or escaping, so it must be a valid column
				// reference in the query it joins, such as OCPR.Name.
				sb.Append( objectFilter.Field );

				string compareOperator;
				switch( objectFilter.SearchOperation )
				{
					case SearchOperation.Equal:
						// An empty Value means "match the search term itself". It falls back to
						// @keyword, which the query text declares ahead of the filters. Because
						// @keyword already carries % signs, an Equal test against it compares with
						// those literal characters.
						if( String.IsNullOrEmpty( objectFilter.Value ) )
						{
							compareOperator = " = @keyword";
						}
						else
						{
							compareOperator = " = '" + EscapeSqlString( objectFilter.Value ) + "'";
						}
						break;

					case SearchOperation.Like:
						if( String.IsNullOrEmpty( objectFilter.Value ) )
						{
							compareOperator = " LIKE @keyword";
						}
						else
						{
							// Wraps a filter's own value in % signs the same way @keyword wraps
							// the search term, and uses an N prefix so non-ASCII text survives.
							compareOperator = " LIKE '%'+N'" + EscapeSqlString( objectFilter.Value ) + "'+'%'";
						}
						break;

					default:
						throw new ArgumentOutOfRangeException();
				}

				sb.Append( compareOperator );
			}

			return sb.ToString();
		}

		/// <summary>
		/// Doubles each single quote so the value stays inside its SQL string literal: it's becomes
		/// it''s. A null value returns null, which string concatenation then treats as empty text.
		/// </summary>
		private static string EscapeSqlString( string value )
		{
			return value == null ? null : value.Replace( "'", "''" );
		}

		/// <summary>
		/// Limits rows to those whose UserSign matches the internal key of the signed-in user,
		/// compared as a quoted literal.
		/// </summary>
		private static string UserCondition( string tablePrefix )
		{
			return "AND (" + tablePrefix + ".UserSign = '" + UserInformation.CurrentUser.InternalKey + "') ";
		}

		/// <summary>
		/// Posts the current count and then increments it. With three objects, the messages end in
		/// (1/3), (2/3) and (3/3). The increment happens inside the handler check, so the counter
		/// advances only while a handler is attached.
		/// </summary>
		private void NotifyProgress( ref int counter, int total )
		{
			if( Notify != null )
			{
				// The message is the configured notification text followed by the step and the
				// total, such as "Searching (2/5)".
				Notify( this, new NotifyEventArgs( String.Format( "{0} ({1}/{2})", _searchOptions.NotificationDuringSearch, counter++, total ), NotificationType.Information ) );
			}
		}

		private static string FrozenAndValidCondition( string tablePrefix )
		{
			return String.Format( "AND ({0}.FrozenFor = 'N' OR ({0}.FrozenFor = 'Y' AND ((@today NOT BETWEEN {0}.FrozenFrom AND {0}.FrozenTo) AND ({0}.FrozenFrom IS NOT NULL AND {0}.FrozenTo IS NOT NULL) OR ({0}.FrozenFrom IS NULL AND {0}.FrozenTo < @today) OR ({0}.FrozenTo IS NULL AND {0}.FrozenFrom > @today)))) AND ({0}.ValidFor = 'N' OR ({0}.ValidFor = 'Y' AND ((@today BETWEEN {0}.ValidFrom AND {0}.ValidTo) OR ({0}.ValidFrom IS NULL AND {0}.ValidTo IS NULL) OR ({0}.ValidFrom IS NULL AND {0}.ValidTo >= @today) OR ({0}.ValidTo IS NULL AND {0}.ValidFrom <= @today)))) ", tablePrefix );
		}

		/// <summary>
		/// Handlers receive the raising controller as the sender, along with the message and its
		/// notification type.
		/// </summary>
		public delegate void NotificationDelegate( object sender, NotifyEventArgs e );
	}
}
