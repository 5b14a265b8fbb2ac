using System;
using System.Runtime.InteropServices;
using RecurringInvoices.Model;
using SBO.Businesslogic;
using SBO.DataAccess;
using SBO.DI;
using SBO.Logging;

namespace RecurringInvoices.Controller
{
    /// <summary>
    /// Performs controls that the SAP Business One criterias are met before posting
    /// 
    /// - Ensures that exchange rates exists
    /// </summary>
    public static class ExchangeRateController
    {
        /// <summary>
        /// Check if any invoice template has a currency that does not have an exchange rate 
        /// registered on the invoice date in spite of the submitted due date wizard parameters
        /// </summary>
        /// <param name="invoiceDate"></param>
        /// <param name="invoiceTemplateMonth">Used to decide on which fields to compare in DB</param>
        /// <param name="invoiceTemplateDay">Used as search criteria</param>
        public static void CheckForMissingExchangeRates(DateTime invoiceDate, int invoiceTemplateMonth, int invoiceTemplateDay)
        {
            // Selects the same due templates as DueInvoiceTemplatesSql (month flag, day, active)
            // but ignores the optional wizard filters and the date range, so it may check more
            // templates than get invoiced.
            string sql =
            "SELECT DocEntry, U_BOY_CUR " +
            "FROM [@BOY_ABON] T0 " +

            //Filter by month due - see MonthSqlCondition() for further info
            "WHERE " + DueInvoiceController.MonthSqlCondition(invoiceTemplateMonth) + " AND " +
            "T0.U_BOY_DAG='" + invoiceTemplateDay + "' AND " +
            "T0.U_BOY_AKT='Y' " +

            "ORDER BY T0.U_BOY_FP";

            IDataLayerReader headerRecords = DataLayer.GetRecords(sql);
            try
            {
                B1CompanyInfo cpyinfo = B1CompanyInfo.GetCompanyInfo();
                
                B1BOB bob = new B1BOB();
                
                // Stops at the first missing rate: header currency, then line currencies, then
                // system currency. Only the first failing currency is reported.
                foreach (IDataLayerReaderRow reader in headerRecords.Rows)
                {
                    int docEntry = reader.GetValueAsInteger("DocEntry");

                    //HEADER LEVEL    
                    string currency = reader.GetValueAsString("U_BOY_CUR");
                    // Empty currency or the local currency needs no exchange rate, so it is
                    // skipped.
                    if (currency != string.Empty && currency != cpyinfo.LocalCurrency)
                    {
                        try
                        {
                            bob.GetCurrencyRate(currency, invoiceDate);
                        }
                        catch (COMException exc)
                        {
                            //if an exception occurs in the COM interface, the currency was not found. Notify the user
                            Log.WriteDefaultLogEntry(string.Format("RecurringInvoice - Error in Header Level Currency check: Currency='{0}' DocEntry='{1}' ({2})", currency, docEntry, exc), LogEntryType.Error);
                            throw new MissingExchangeRatesException(currency);
                        }
                    }

                    //LINE LEVEL
                    IDataLayerReader lineRecords = DataLayer.GetRecords("SELECT U_BOY_CUR FROM [@BOY_ABON_LINES] WHERE DocEntry='" + docEntry + "'");
                    try
                    {
                        foreach (IDataLayerReaderRow lineReader in lineRecords.Rows)
                        {
                            string lineCurrency = lineReader.GetValueAsString("U_BOY_CUR");
                            if (lineCurrency != string.Empty && lineCurrency != cpyinfo.LocalCurrency)
                            {
                                try
                                {
                                    bob.GetCurrencyRate(lineCurrency, invoiceDate);
                                }
                                catch (COMException exc)
                                {
                                    //if an exception occurs in the COM interface, the currency was not found. Notify the user
                                    Log.WriteDefaultLogEntry(string.Format("RecurringInvoice - Error in Line Level Currency check: Currency='{0}' DocEntry='{1}' ({2})", lineCurrency, docEntry, exc), LogEntryType.Error);
                                    throw new MissingExchangeRatesException(lineCurrency);
                                }
                            }
                        }
                    }
                    finally
                    {
                        // Each line reader is closed per template, even when a missing rate throws
                        // out of the loop.
                        lineRecords.Close();
                    }
                }

                //SYSTEM CURRENCY
                if (cpyinfo.LocalCurrency != cpyinfo.SystemCurrency)
                {
                    try
                    {
                        bob.GetCurrencyRate(cpyinfo.SystemCurrency, invoiceDate);
                    }
                    catch (COMException)
                    {
                        throw new MissingExchangeRatesException(cpyinfo.SystemCurrency);
                    }
                }
            }
            finally
            {
                headerRecords.Close();
            }
        }
    }
}
