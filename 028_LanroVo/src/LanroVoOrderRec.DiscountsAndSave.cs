/*
 * Looks up special-price discounts for an item and saves edited order-recommendation rows.
 * CheckItemSpPricingPeriodDiscount searches SPP1 for a period that covers the document date for a
 * price list, matching either a specific card code or generic '*' entries, and returns that row's
 * LineNum and discount. CheckItemVolumeDiscount filters SPP2 on the same line number through
 * SPP1LNum to find the quantity break that applies. UpdateRecords writes every flagged matrix row
 * to the user table in one transaction, and each query method releases its recordset in finally.
 */
using System;
using SAPbouiCOM;
using SAPbobsCOM;
using BraleVex;

namespace LanroVo
{
    public partial class LanroVoOrderRec
    {
        /// <returns>>0 - the LineNum of the lowest FromDate record 
        /// -1 - no record was found or an error occured</returns>
        private int CheckItemSpPricingPeriodDiscount(string ItemCode, int ListNum, string DocDate, string CardCode, ref double discount)
        {
            Recordset oRs = null;

            try
            {
                string strSql = "";
                int iRetVal = -1;

                oRs = (Recordset)_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);

                // Every string value has its quotes doubled so it stays inside the SQL literal,
                // and a null DocDate becomes an empty string. A period with a null ToDate is
                // treated as open until a far-future end, so it matches any later document date.
                strSql = "SELECT TOP 1 LineNum, Discount FROM SPP1 (nolock) " +
                         "WHERE ItemCode = '" + ItemCode.Replace("'", "''") + "' " +
                         "AND ListNum = " + ListNum + " " +
                         "AND FromDate <= '" + (DocDate ?? "").Replace("'", "''") + "' AND isnull(ToDate,'20991231') >= '" + (DocDate ?? "").Replace("'", "''") + "' ";

                // An empty CardCode matches only generic entries whose CardCode starts with '*',
                // not rows for a specific business partner.
                if (CardCode == "")
                    strSql += "AND substring(CardCode,1,1) = '*' ";
                else
                    strSql += "AND CardCode = '" + CardCode.Replace("'", "''") + "' ";
                    
                // Ascending FromDate combined with TOP 1 picks the covering period that started
                // earliest.
                strSql += "ORDER BY FromDate ";

                oRs.DoQuery(strSql);

                if (oRs.EoF)
                {
                    iRetVal = -1;
                }
                else
                {
                    // The discount is written only when a row is found, so on -1 the caller's ref
                    // value is left unchanged.
                    discount = double.Parse(oRs.Fields.Item("Discount").Value.ToString());
                    iRetVal = int.Parse(oRs.Fields.Item("LineNum").Value.ToString());
                }
                return iRetVal;
            }
            catch (Exception Ex)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), Ex);
                // An error returns the same -1 as "not found", so callers cannot tell the two
                // apart.
                return -1;
            }
            finally
            {
                // The recordset is released here even when the query throws.
                object releaseObj = oRs;
                _calralorCommon.ReleaseComObject(ref releaseObj, true);
            }
        }

        /// <summary>
        /// Returns true and sets discount from the highest Amount threshold not above quantity. For
        /// example, with breaks at 10 and 50, a quantity of 30 keeps only the 10 row, and a
        /// quantity of 5 finds nothing and returns false.
        /// </summary>
        private bool CheckItemVolumeDiscount(string itemCode, int lineNum, decimal quantity, string CardCode, ref double discount)
        {
            Recordset oRs = null;

            try
            {                
                string strSql = "";

                oRs = (Recordset)_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);

                // The quantity is formatted with the invariant culture so the SQL receives 12.5
                // rather than 12,5.
                strSql = "SELECT TOP 1 Discount FROM SPP2 (nolock) WHERE ItemCode = '" + itemCode.Replace("'", "''") + "' " +
                         "AND SPP1LNum = " + lineNum.ToString() + " AND Amount <= " + quantity.ToString(System.Globalization.CultureInfo.InvariantCulture) + " ";

                if (CardCode == "")
                    strSql += "AND substring(CardCode,1,1) = '*' ";
                else
                    strSql += "AND CardCode = '" + CardCode.Replace("'", "''") + "' ";
                
                // Descending Amount with TOP 1 selects the largest qualifying break.
                strSql += "ORDER BY Amount DESC";

                oRs.DoQuery(strSql);

                if (oRs.EoF)
                    return false;

                discount = double.Parse(oRs.Fields.Item("Discount").Value.ToString());

                return true;
            }
            catch (Exception Ex)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), Ex);
                return false;
            }
            finally
            {
                object releaseObj = oRs;
                _calralorCommon.ReleaseComObject(ref releaseObj, true);
            }
        }

        private bool PromptForLoseChanges()
        {
            int ret;
            try
            {
                // MessageBox returns the 1-based index of the clicked button, so 1 means "Yes".
                ret = _sboApplication.MessageBox("Changes will cause the data to be deleted. Continue?", 1, "Yes", "No");
                if (ret == 1)
                    return true;
                else
                    return false;
            }
            catch (Exception Ex)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), Ex);
                // A failure counts as the user declining, so the change is not made.
                return false;
            }
        }


        private void UpdateRecords()
        {
            int itm;
            string strSQL;

            SAPbobsCOM.Recordset rs = null;
            Matrix objMatrix = null;
            int retval = 0;
            string docCode;
            string mode = "Update";

            try
            {
                // The transaction opens before the loop so that all row updates commit or roll
                // back together.
                _sboCompany.StartTransaction();
                rs = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
                objMatrix = (Matrix)_form.Items.Item("mtxOrdRec").Specific;
                // Matrix rows are 1-based and run up to VisualRowCount.
                for (itm = 1; itm <= objMatrix.VisualRowCount; itm++)
                {
                    // Only rows with a non-empty clUpdFlg are written, and all other rows are
                    // skipped.
                    if (((EditText)objMatrix.Columns.Item("clUpdFlg").Cells.Item(itm).Specific).Value.ToString() != "")
                    {
                        // Code is left-padded with zeros to eight characters to match the stored
                        // key, so 42 becomes 00000042.
                        docCode = ((EditText)objMatrix.Columns.Item("Code").Cells.Item(itm).Specific).Value.ToString().PadLeft(8, '0');

                        SAPbouiCOM.ComboBox cbSupType = (SAPbouiCOM.ComboBox)objMatrix.Columns.Item("clSupType").Cells.Item(itm).Specific;
                        // A combo box with nothing selected gives null, which becomes an empty
                        // string in the SQL.
                        string clSupType = cbSupType.Selected != null ? cbSupType.Selected.Value : null;
                        SAPbouiCOM.ComboBox cbSupWhs = (SAPbouiCOM.ComboBox)objMatrix.Columns.Item("clSupWhs").Cells.Item(itm).Specific;
                        string clSupWhs = cbSupWhs.Selected != null ? cbSupWhs.Selected.Value : null;
                        string clDueDate = ((EditText)objMatrix.Columns.Item("clDueDate").Cells.Item(itm).Specific).Value;
                        string clQty = ((EditText)objMatrix.Columns.Item("clQty").Cells.Item(itm).Specific).Value;
                        string clCardCode = ((EditText)objMatrix.Columns.Item("clCardCd").Cells.Item(itm).Specific).Value;

                        strSQL = "UPDATE [@LBSIPEGO] SET " +
                            "U_SupType = '{0}', " +
                            "U_SupWhs = '{1}', " +
                            "U_QtyReq = '{2}', " +
                            "U_DueDate = '{3}', " +
                            "U_CardCode = '{4}' " +
                            "WHERE Code = '{5}'";
                        // Each value has its single quotes doubled before it is placed in the
                        // quoted UPDATE literals.
                        strSQL = string.Format(strSQL, (clSupType ?? "").Replace("'", "''"), (clSupWhs ?? "").Replace("'", "''"), (clQty ?? "").Replace("'", "''"), (clDueDate ?? "").Replace("'", "''"), clCardCode.Replace("'", "''"), docCode.Replace("'", "''"));
                        rs.DoQuery(strSQL);
                    }
                }
                // The commit is reached only if every flagged row's query succeeded.
                _sboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                if (retval == 0)
                {
                    _calralorCommon.UpdateStatus("Order Recommendation records updated successfully.", BoStatusBarMessageType.smt_Success);
                    // After a successful save the form returns to OK mode, so it no longer shows
                    // pending edits.
                    _form.Mode = BoFormMode.fm_OK_MODE;
                }
            }
            catch (System.Exception ex)
            {
                _calralorCommon.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
                // The rollback runs only while the transaction is still open, for example when a
                // row update throws inside the loop.
                if (_sboCompany.InTransaction)
                {
                    _sboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                }
            }
            finally
            {
                // The matrix and the recordset are both released here on every path.
                object releaseObj = objMatrix;
                _calralorCommon.ReleaseComObject(ref releaseObj, false);
                releaseObj = rs;
                _calralorCommon.ReleaseComObject(ref releaseObj, true);
            }
        }
    }
}
