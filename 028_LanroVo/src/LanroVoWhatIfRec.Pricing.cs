/*
 * Looks up item pricing data from the company database through SAPbobsCOM recordsets: a partner's
 * discount on a price list, a dated period discount, a quantity-tiered discount and a
 * partner-specific substitute item code. Each method builds a SQL string with single quotes
 * doubled, runs it and reads only the first row. On no match or an exception it returns false, -1
 * or an empty string, and exceptions go to the common handler. The LineNum returned by the period
 * lookup is the value the volume lookup filters SPP2.SPP1LNum on. Each recordset is released in
 * finally.
 */
using SAPbouiCOM;
using System;
using System.Reflection;
using Microsoft.VisualBasic;
using BraleVex;


namespace LanroVo
{
	public partial class LanroVoWhatIfRec
	{
		#region Support functions

		/// <summary>
		/// Returns true and sets discount only when a row matches card, item and price list;
		/// otherwise discount keeps the caller's value.
		/// </summary>
		private bool CheckBpSpecialPricing( string cardCode, string itemCode, int listNum, ref double discount )
		{
			bool retValue = false;
			SAPbobsCOM.Recordset rsSpec = null;

			try
			{
				rsSpec = (SAPbobsCOM.Recordset) _sboCompany.GetBusinessObject( SAPbobsCOM.BoObjectTypes.BoRecordset );
				// Doubling quotes stops a code containing an apostrophe from closing the SQL
				// literal; listNum is an int, so it needs no quoting.
				string sqlStr = "SELECT Discount FROM OSPP (nolock) WHERE CardCode = '" + cardCode.Replace( "'", "''" )
					+ "' AND ItemCode = '" + itemCode.Replace( "'", "''" ) + "' AND ListNum = " + Convert.ToString( listNum );

				rsSpec.DoQuery( sqlStr );

				if ( rsSpec.EoF )
				{
					retValue = false;
				}
				else
				{
					discount = Double.Parse( rsSpec.Fields.Item( "Discount" ).Value.ToString() );
					retValue = true;
				}
			}
			catch ( Exception ex )
			{
				_calralorCommon.HandleException( string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex );
				retValue = false;
			}
			finally
			{
				// Release recordset
				object rsObject = rsSpec;
				_calralorCommon.ReleaseComObject( ref rsObject, true );
			}

			return retValue;
		}

		/// <summary>
		/// Returns the matched row's LineNum, or -1 when nothing matches or the query throws;
		/// discount is written only on a match.
		/// </summary>
		private int CheckItemSpPricingPeriodDiscount( string ItemCode, int ListNum, string DocDate, string CardCode, ref double discount )
		{
			int retValue = -1;
			SAPbobsCOM.Recordset rsSpec = null;

			try
			{
				rsSpec = (SAPbobsCOM.Recordset) _sboCompany.GetBusinessObject( SAPbobsCOM.BoObjectTypes.BoRecordset );
				// A null date becomes an empty string so Replace cannot throw. The date is
				// compared as a string literal, so the caller must pass a format the server can
				// read as a date.
				string safeDocDate = ( DocDate ?? "" ).Replace( "'", "''" );
				// A missing ToDate is treated as 20991231, so a period with no end date stays
				// open.
				string sqlStr = "SELECT TOP 1 LineNum, Discount FROM SPP1 (nolock) WHERE ItemCode = '" + ItemCode.Replace( "'", "''" ) +
					"' AND ListNum = " + Convert.ToString( ListNum ) +
					" AND FromDate <= '" + safeDocDate +
					"' AND isnull(ToDate,'20991231') >= '" + safeDocDate + "' ";
				// With no card code, only rows whose CardCode starts with '*' qualify.
				if ( string.IsNullOrEmpty( CardCode ) )
				{
					sqlStr += "AND substring(CardCode,1,1) = '*' ";
				}
				else
				{
					sqlStr += "AND CardCode = '" + CardCode.Replace( "'", "''" ) + "' ";
				}
				// With TOP 1, this ordering picks the earliest-starting period that covers the
				// date.
				sqlStr += "ORDER BY FromDate ";

				rsSpec.DoQuery( sqlStr );

				if ( rsSpec.EoF )
				{
					retValue = -1;
				}
				else
				{
					discount = Double.Parse( rsSpec.Fields.Item( "Discount" ).Value.ToString() );
					retValue = int.Parse( rsSpec.Fields.Item( "LineNum" ).Value.ToString() );
				}
			}
			catch ( Exception ex )
			{
				_calralorCommon.HandleException( string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex );
				retValue = -1;
			}
			finally
			{
				// Release recordset
				object rsObject = rsSpec;
				_calralorCommon.ReleaseComObject( ref rsObject, true );
			}

			return retValue;
		}

		/// <summary>
		/// Returns true with the discount of the highest quantity tier reached under the given
		/// period line.
		/// </summary>
		private bool CheckItemVolumeDiscount( string itemCode, int lineNum, decimal quantity, string CardCode, ref double discount )
		{
			bool retValue = false;
			SAPbobsCOM.Recordset rsVol = null;

			try
			{
				rsVol = (SAPbobsCOM.Recordset) _sboCompany.GetBusinessObject( SAPbobsCOM.BoObjectTypes.BoRecordset );
				string sqlStr = "SELECT TOP 1 Discount FROM SPP2 (nolock) WHERE ItemCode = '" + itemCode.Replace( "'", "''" ) +
					"' AND SPP1LNum = " + Convert.ToString( lineNum ) +
					" AND Amount <= " + Convert.ToString( quantity, System.Globalization.CultureInfo.InvariantCulture ) + " ";
				if ( string.IsNullOrEmpty( CardCode ) )
				{
					sqlStr += "AND substring(CardCode,1,1) = '*' ";
				}
				else
				{
					sqlStr += "AND CardCode = '" + CardCode.Replace( "'", "''" ) + "' ";
				}
				// For tiers at 10 and 50 and a quantity of 30, only the 10 row passes Amount <=
				// 30, so its discount is used.
				sqlStr += "ORDER BY Amount DESC";

				rsVol.DoQuery( sqlStr );

				if ( rsVol.EoF )
				{
					retValue = false;
				}
				else
				{
					discount = double.Parse( rsVol.Fields.Item( "Discount" ).Value.ToString() );
					retValue = true;
				}
			}
			catch ( Exception ex )
			{
				_calralorCommon.HandleException( string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex );
				retValue = false;
			}
			finally
			{
				// Release recordset
				object rsObject = rsVol;
				_calralorCommon.ReleaseComObject( ref rsObject, true );
			}

			return retValue;
		}

		/// <summary>
		/// Returns the alphabetically first substitute code for this partner and item, or an empty
		/// string when there is none or the query fails.
		/// </summary>
		private string GetBpCatalogNum( string cardCode, string itemCode )
		{
			string retValue = "";
			SAPbobsCOM.Recordset rsCat = null;

			try
			{
				// Check if there is a special BP catalog number
				rsCat = (SAPbobsCOM.Recordset) _sboCompany.GetBusinessObject( SAPbobsCOM.BoObjectTypes.BoRecordset );
				string sqlStr = "SELECT TOP 1 OSCN.Substitute FROM OSCN (nolock) WHERE OSCN.ItemCode = '" + itemCode.Replace( "'", "''" ) +
					"' AND OSCN.CardCode = '" + cardCode.Replace( "'", "''" ) + "' ORDER BY Substitute ";
				rsCat.DoQuery( sqlStr );

				if ( rsCat.EoF )
				{
					retValue = "";
				}
				else
				{
					retValue = rsCat.Fields.Item( "Substitute" ).Value.ToString();
				}
			}
			catch ( Exception ex )
			{
				_calralorCommon.HandleException( string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex );
				retValue = "";
			}
			finally
			{
				// Release recordset
				object rsObject = rsCat;
				_calralorCommon.ReleaseComObject( ref rsObject, true );
			}

			return retValue;
		}

		#endregion
	}
}
