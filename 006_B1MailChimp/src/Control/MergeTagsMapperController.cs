/*
 * Maps merge tags to database fields and produces the merge values for one email address.
 * GetMergeTags loads every stored map once into a static cache. GetMergeTagsByList filters that
 * cache by list. GetMergeTagsForEmail turns one list's maps into a single SELECT over aliases T0
 * to T3 and reads each field back under its merge tag. UpdateMergeTags replaces a list's stored
 * rows inside a transaction and then clears the cache, so the next read reloads from the database.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using B1MailChimp.Model;
using SBO.DataAccess;
using SBO.DI;

namespace B1MailChimp.Control
{
	public static class MergeTagsMapperController
	{
	    /// <summary>
	    /// Null means not loaded yet. GetMergeTags fills it and ResetCache clears it. Every caller
	    /// gets this same list instance, so the MergeTagMap objects handed out are the cached ones.
	    /// </summary>
	    private static List<MergeTagMap> _cachedMergeTags;

        /// <summary>
        /// Queries the database only while the cache is null. An empty table gives an empty,
        /// non-null list, and that list stays cached until ResetCache runs.
        /// </summary>
        public static List<MergeTagMap> GetMergeTags()
	    {       
	        if (_cachedMergeTags == null)
	        {
	            _cachedMergeTags = GetFromDatabase();
	        }
            return _cachedMergeTags;
	    }

		/// <summary>
		/// Uses exact, case-sensitive string equality on List. It builds a new list on each call,
		/// but the elements in it are the cached objects.
		/// </summary>
		public static List<MergeTagMap> GetMergeTagsByList(string list)
		{
			return GetMergeTags().Where(x => x.List == list).ToList();
		}

		/// <summary>
		/// Each map adds one column, aliased as prefix plus field; for example, a BusinessPartner
		/// map with Field X adds " T0.X AS 'T0.X'". The values are read back under those same
		/// aliases and keyed by MergeTag. If one list has two maps with the same MergeTag, the
		/// later map's value wins.
		/// </summary>
		public static Dictionary<string, object> GetMergeTagsForEmail(string list, string email)
		{
			var maps = GetMergeTagsByList(list);
            // With no maps the column list would be empty and the query would read "SELECT TOP 1
            // FROM ...", so the method returns an empty dictionary before building it.
            if (maps.Count == 0)
            {
                return new Dictionary<string, object>();
            }
			var queryStringBuilder = new System.Text.StringBuilder();
			queryStringBuilder.AppendFormat("SELECT TOP 1 ");

			for (var i = 0; i < maps.Count; i++)
			{
				var mergeTagMap = maps[i];
				// Every map except the last is written with a trailing comma, so FROM follows the
				// last column directly. For two maps the result is "SELECT TOP 1  T0.A AS 'T0.A',
				// T1.B AS 'T1.B' ".
				if (i != maps.Count - 1)
				{
					switch (mergeTagMap.Table)
					{
						case MergeTagMap.TableType.BusinessPartner:
							queryStringBuilder.AppendFormat(" T0.{0} AS 'T0.{0}', ", mergeTagMap.Field);
							break;
						case MergeTagMap.TableType.ContactPerson:
							queryStringBuilder.AppendFormat(" T1.{0} AS 'T1.{0}', ", mergeTagMap.Field);
							break;
						case MergeTagMap.TableType.AddressBillTo:
							queryStringBuilder.AppendFormat(" T2.{0} AS 'T2.{0}', ", mergeTagMap.Field);
							break;
						case MergeTagMap.TableType.AddressShipTo:
							queryStringBuilder.AppendFormat(" T3.{0} AS 'T3.{0}', ", mergeTagMap.Field);
							break;
					}
					continue;
				}
				switch (mergeTagMap.Table)
				{
					case MergeTagMap.TableType.BusinessPartner:
						queryStringBuilder.AppendFormat(" T0.{0} AS 'T0.{0}'", mergeTagMap.Field);
						break;
					case MergeTagMap.TableType.ContactPerson:
						queryStringBuilder.AppendFormat(" T1.{0} AS 'T1.{0}' ", mergeTagMap.Field);
						break;
					case MergeTagMap.TableType.AddressBillTo:
						queryStringBuilder.AppendFormat(" T2.{0} AS 'T2.{0}' ", mergeTagMap.Field);
						break;
					case MergeTagMap.TableType.AddressShipTo:
						queryStringBuilder.AppendFormat(" T3.{0} AS 'T3.{0}' ", mergeTagMap.Field);
						break;
				}
			}
			queryStringBuilder.AppendFormat(" FROM {0} T0", "OCRD");
			// The inner join means a row is returned only when a T1 row matches the email. The two
			// left joins keep that row when the default bill-to or ship-to address is missing, and
			// the T2 and T3 columns then read as null.
			queryStringBuilder.AppendFormat(" JOIN {0} T1 ON T0.CardCode = T1.CardCode", "OCPR");
			queryStringBuilder.AppendFormat(" LEFT JOIN {0} T2 ON T0.CardCode = T2.CardCode AND T2.AdresType = 'B' AND T2.Address = T0.BilltoDef", "CRD1");
			queryStringBuilder.AppendFormat(" LEFT JOIN {0} T3 ON T0.CardCode = T3.CardCode AND T3.AdresType = 'S' AND T3.Address = T0.ShipToDef", "CRD1");
			queryStringBuilder.AppendFormat(" WHERE");
			// The email is passed as a parameter. The query has no ORDER BY, so if several
			// contacts share the email, SQL does not fix which row TOP 1 returns.
			queryStringBuilder.AppendFormat(" T1.E_MailL = @Email");
            
			var mergeTags = new Dictionary<string, object>();

			var command = new DataLayerCommand(queryStringBuilder.ToString());
            command.AddParameter("@Email", email, 254);
			
			IDataLayerReader records = DataLayer.GetRecords(command);
			try
			{
				// TOP 1 limits this to at most one row. If no contact matches, the loop body never
				// runs and the method returns an empty dictionary.
				foreach (IDataLayerReaderRow row in records.Rows)
				{
					foreach (MergeTagMap map in maps)
					{
						switch (map.Table)
						{
							case MergeTagMap.TableType.BusinessPartner:
								var tag1 = row.GetValueAsString(string.Format("T0.{0}", map.Field));
								if (!mergeTags.ContainsKey(map.MergeTag))
								{
									mergeTags.Add(map.MergeTag, tag1);
								}
								else
								{
									mergeTags[map.MergeTag] = tag1;
								}
								break;
							case MergeTagMap.TableType.ContactPerson:
								var tag2 = row.GetValueAsString(string.Format("T1.{0}", map.Field));
								if (!mergeTags.ContainsKey(map.MergeTag))
								{
									mergeTags.Add(map.MergeTag, tag2);
								}
								else
								{
									mergeTags[map.MergeTag] = tag2;
								}
								break;
							case MergeTagMap.TableType.AddressBillTo:
								var tag3 = row.GetValueAsString(string.Format("T2.{0}", map.Field));
								if (!mergeTags.ContainsKey(map.MergeTag))
								{
									mergeTags.Add(map.MergeTag, tag3);
								}
								else
								{
									mergeTags[map.MergeTag] = tag3;
								}
								break;
							case MergeTagMap.TableType.AddressShipTo:
								var tag4 = row.GetValueAsString(string.Format("T3.{0}", map.Field));
								if (!mergeTags.ContainsKey(map.MergeTag))
								{
									mergeTags.Add(map.MergeTag, tag4);
								}
								else
								{
									mergeTags[map.MergeTag] = tag4;
								}
								break;
						}

					}
				}
			}
			finally
			{
				// The reader is closed even when reading a value throws.
				records.Close();
			}
			return mergeTags;
		}
	    
        public static void ResetCache()
	    {
	        _cachedMergeTags = null;
	    }

        /// <summary>
        /// Deletes every stored row for the list, then adds each given map, all in one transaction.
        /// Single quotes in the list value are doubled so it stays one SQL literal, and a null list
        /// becomes an empty string. If any step fails, the transaction is rolled back, the
        /// exception is rethrown and the cache is left as it was. The cache is cleared only after a
        /// commit.
        /// </summary>
        public static void UpdateMergeTags(List<MergeTagMap> mergeTags, string list)
		{
			Transactions.Start();
			try
			{
				DataLayer.ExecuteCommand(string.Format("DELETE FROM [@{0}] WHERE U_{1} = '{2}'",
				                          "BOY_18_MERGETAGS", "BOY_18_LIST", (list ?? string.Empty).Replace("'", "''")));
				GC.Collect();
				foreach (var mergeTag in mergeTags)
				{
					AddMergeTag(mergeTag);
				}
				Transactions.EndAndCommit();
                ResetCache();
			}
			catch
			{
				Transactions.EndAndRollback();
				throw;
			}
		}
		/// <summary>
		/// Writes one row with an automatically generated code. The Table enum is stored as its
		/// integer, formatted with the invariant culture, which GetFromDatabase reads back with
		/// GetValueAsInteger and casts to the enum.
		/// </summary>
		private static void AddMergeTag(MergeTagMap mergeTag)
		{
			var table = new B1UserTable("BOY_18_MERGETAGS");
			table["U_BOY_18_LIST"].ValueAsString = mergeTag.List;
			table["U_BOY_18_FIELD"].ValueAsString = mergeTag.Field;
			table["U_BOY_18_MERGETAG"].ValueAsString = mergeTag.MergeTag;
			table["U_BOY_18_TABLE"].ValueAsString = Convert.ToInt32(mergeTag.Table).ToString(CultureInfo.InvariantCulture);
			table.AddWithAutoCode(true);
			GC.Collect();
		}
		/// <summary>
		/// Reads every stored row regardless of list. The constructor receives list, merge tag,
		/// table and field, an order that differs from the column order in the query.
		/// </summary>
		private static List<MergeTagMap> GetFromDatabase()
		{
			var mergeTags = new List<MergeTagMap>();

			var queryStringBuilder = new System.Text.StringBuilder();
			queryStringBuilder.AppendFormat("SELECT ");
			queryStringBuilder.AppendFormat("[U_{0}], ", "BOY_18_LIST");
			queryStringBuilder.AppendFormat("[U_{0}], ", "BOY_18_FIELD");
			queryStringBuilder.AppendFormat("[U_{0}], ", "BOY_18_MERGETAG");
			queryStringBuilder.AppendFormat("[U_{0}]", "BOY_18_TABLE");
			queryStringBuilder.AppendFormat("FROM [@{0}]", "BOY_18_MERGETAGS");

			IDataLayerReader records = DataLayer.GetRecords(queryStringBuilder.ToString());
			try
			{
				foreach (IDataLayerReaderRow row in records.Rows)
				{
					mergeTags.Add(new MergeTagMap(
									row.GetValueAsString("U_BOY_18_LIST"),
									row.GetValueAsString("U_BOY_18_MERGETAG"),
									(MergeTagMap.TableType)row.GetValueAsInteger("U_BOY_18_TABLE"),
									row.GetValueAsString("U_BOY_18_FIELD")));
				}
			}
			finally
			{
				records.Close();
			}
			return mergeTags;
		}
	}
}
