/*
 * Reads contacts joined to their business partners from the database and turns each row into a
 * Model.SapContact that carries the bounce and unsubscribe user fields. GetSapContacts builds one
 * SQL string, runs it through DataLayer.GetRecords, closes the record set in every case, and
 * filters rows on whether they have an email. The whereCondition argument decides both the tail of
 * the query and how a failure reaches the caller.
 */
using System;
using B1MailChimp.Control;
using SBO.QuariFen.Model;
using SBO.UI;
using SBO.UI.Events;
using System.Collections.Generic;
using System.Text;
using B1MailChimp.LRF;

namespace B1MailChimp.Control
{
    public class ContactsController
    {
        public static IEnumerable<Model.SapContact> GetSapContacts(bool includeEmptyEmail, string whereCondition)
        {
            var result = new List<Model.SapContact>();
            var sb = new StringBuilder();
            sb.AppendFormat("SELECT ");
            sb.AppendFormat("T1.CardName, ");
            sb.AppendFormat("T0.Name, ");
            sb.AppendFormat("T0.CntctCode, ");
            sb.AppendFormat("T0.E_MailL, ");
            sb.AppendFormat("T1.CardType, ");
            sb.AppendFormat("T1.GroupCode, ");
            sb.AppendFormat("T0.U_{0}, ", "BOY_18_BOUNCE");
            sb.AppendFormat("T0.U_{0}, ", "BOY_18_UNSUB");
            sb.AppendFormat("T1.CardCode ");

            sb.AppendFormat("FROM {0} T0 JOIN {1} T1 ON T0.CardCode = T1.CardCode ", "OCPR", "OCRD");
            // With no condition, the frozen filter is appended right after the ON clause, so it
            // becomes part of the join condition, and rows come back sorted by partner name. A
            // supplied condition is appended verbatim and must carry its own WHERE or ORDER BY.
            if (String.IsNullOrEmpty(whereCondition)) sb.AppendFormat(" AND frozenFor = 'N' ORDER BY T1.CardName");
            else sb.AppendFormat(whereCondition);

            try
            {
                var records = SBO.DataAccess.DataLayer.GetRecords(sb.ToString());
                try
                {
                    foreach (var row in records.Rows)
                    {
                        var cardName = row.GetValueAsString("CardName");
                        var cardCode = row.GetValueAsString("CardCode");
                        var cntctCode = row.GetValueAsInteger("CntctCode");
                        var name = row.GetValueAsString("Name");
                        var email = row.GetValueAsString("E_MailL");
                        var cardType = row.GetValueAsString("CardType");
                        var groupCode = row.GetValueAsString("GroupCode");
                        var bounce = row.GetValueAsBoolean(string.Format("U_{0}", "BOY_18_BOUNCE"));
                        var unSubscribed = row.GetValueAsBoolean(string.Format("U_{0}", "BOY_18_UNSUB"));
                        // Rows with an email are always kept. Rows with a null or empty email are
                        // kept only when includeEmptyEmail is true, and both branches build the
                        // same contact.
                        if (!String.IsNullOrEmpty(email))
                        {
                            result.Add(new Model.SapContact(cntctCode, name, email, bounce, cardName, cardCode, unSubscribed, cardType, groupCode));
                        }
                        else if (includeEmptyEmail)
                        {
                            result.Add(new Model.SapContact(cntctCode, name, email, bounce, cardName, cardCode, unSubscribed, cardType, groupCode));
                        }
                    }
                }
                finally
                {
                    records.Close();
                }
            }
            catch ( Exception exc )
            {
                // If a caller-supplied condition fails, the SQL text is shown in an error form and
                // an empty list is returned. If the default query fails, the exception is rethrown
                // to the caller.
                if (!string.IsNullOrEmpty(whereCondition))
                {
                    SBO.QuariFen.View.SqlErrorForm.OpenForm(new SqlErrorException(Translation.CouldNotExecuteSQL, sb.ToString(), exc));
                    return new List<Model.SapContact>();
                }
                else
                {
                    throw;
                }
            }
            return result;
        }
    }
}
