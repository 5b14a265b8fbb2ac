/*
 * Builds one PDF of account statements, one page group per business partner, from SAP Business One
 * journal lines, and then opens it. GenerateReport first checks the three dates. It selects the
 * partners with GetFromToAsRecordset and, for each one, loads its period lines with
 * GetTransactionDetails and its opening balance with CalculatePrimo (through GetPrimoBalance). It
 * renders address, header, lines and totals, and can add aging amounts from HentIkkeforfalden and
 * HentForfaldsbeløb and a giro slip with a computed check digit. One Document and PdfWriter are
 * created on the first partner that has data and are shared until they are closed at the end. The
 * SQL builders share the version test and the open-item condition, so the selected debit/credit
 * columns must stay in step across them.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using AccountBalance.IXVONIX;
using AccountBalance.Model;
using SBO.Enviroment;
using Elderix;
using Elderix.Pdf;
using BusinessPartners = SAPbobsCOM.BusinessPartners;
using SAPbouiCOM;
using SAPbobsCOM;
using SBO.UI;
using SBO.DI;
using SBO.Businesslogic;
using SBO.QuariFen.LRF;
using StringHelper=Elderix.Utilities.StringHelper;
using static AccountBalance.Control.ConfigurationController;

#region iTextSharp
using iTextSharp.text;
using iTextSharp.text.pdf;
#endregion iTextSharp

namespace AccountBalance.Control
{	
	/// <summary>
	/// Stateless entry point: every call builds its own queries, PDF and progress bar, and writes
	/// to one fixed temp file path.
	/// </summary>
	public static class ReportGenerator
	{
		/// <summary>
		/// The string forms of the period dates are checked for emptiness, while the DateTime forms
		/// go into queries and printed headings. Empty strings stop the run before any query, so
		/// the open-ended date branches in GetTransactionDetails are never reached from here.
		/// </summary>
		public static void GenerateReport(DateTime periodStart
			, string periodStartAsString
			, DateTime periodEnd
			, string periodEndAsString
			, string bpFrom
			, string bpTo
			, DateTime dueDate
			, bool showBpsWithoutTransactionsButPrimo 
			, bool excludeDocThatAreNotYetDue
			, int bpGroupCode
			, bool addToInvoiceTable  
			, string properties
            , string andOr
            , string ignoreProperties
			, BoCardTypes bpType
			, bool openOnlyTransactions
			, bool showFik
			, int numberOfLinesPerPage 
			, bool showDueDateAmount
			, bool onlyFikNumber 
			, bool showAmountDate
		)
		{
			// User table that receives one row per statement line when addToInvoiceTable and
			// showFik are both set.
			var userTable = new B1UserTable("BOY_ACCOUNT_BANK");

			// Decides, together with endFloat, whether a finished PDF exists to close and open at
			// the end.
			var processedAtLeastOneRecordSquccesfully = false;
			if (!periodStartAsString.Equals(string.Empty))
			{
				if (!periodEndAsString.Equals(string.Empty))
				{
					// DateTime.MinValue is treated as "no due date chosen".
					if (dueDate != DateTime.MinValue)
					{
						try
						{
							
							// Company data supplies the fallback bank details, the sender address
							// and the pay-in form type and number for the giro slip.
							var customer = B1CompanyInfo.GetCompanyInfo();
							
						
							// Partner selection by code range, card type, group and property
							// flags.
							var bpRecordset = GetFromToAsRecordset(
							  bpFrom
							, bpTo
							, bpType
							, bpGroupCode
							, properties
							, andOr
							, ignoreProperties
							);
							int bpRecordCount = bpRecordset.RecordCount;

							// The progress bar below rejects a total of zero, so it may only be
							// built once at least one partner exists.
							if (bpRecordCount != 0)
							{
								var config = ConfigurationController.GetConfig();

								var statusbarProgressBar = new StatusBarProgressBar(Translation.GeneratingData, bpRecordCount);
								
								Document document = null;
								PdfWriter writer = null;

								// Makes the document and writer be created lazily, on the first
								// partner that actually prints. A run where every partner is
								// skipped never creates the file.
								bool doOnce = true;

								B1Recordset rc;

								

								// Becomes true once any statement is written, and is part of the
								// final check before closing the document.
								var endFloat = false;		

								Font lineFont = Elderix.Pdf.ITextSharp.MakeFont(config.EdiLinierStr, config.CmbLiner, config.ChkLinierFed, config.ChkLinierKursiv);

								// Fixed file name in the temp folder, overwritten on each run. If
								// a viewer still holds it open, the FileStream throws an
								// IOException, which the catch near the end turns into a status
								// bar message.
								string pdfFile = string.Format("{0}\\Account Balance.pdf", Path.GetTempPath());

								while (!bpRecordset.EoF)
								{
									statusbarProgressBar.Increment();

									// Full business partner object, needed for bank, address and
									// card fields that the selection query does not return.
									BusinessPartners bp = (BusinessPartners)B1BusinessObjects.BusinessPartners.GetByKey(bpRecordset.GetValueAsString("CardCode"));

                                    if (addToInvoiceTable)
                                    {
                                        // Deletes this partner's earlier rows in the user table
                                        // before the lines of this run are collected and, with
                                        // showFik, written again.
                                        RemoveCustomerFromInvoiceTable(bp);
                                    }

									// The line amounts come back as Debit and Credit columns,
									// either the posted amounts or the open balances depending on
									// openOnlyTransactions and the version.
									rc = GetTransactionDetails(
									  bp.CardCode
									, periodStart //fromDate
									, periodStartAsString
									, periodEnd //toDate
									, periodEndAsString //toDateString
									, dueDate
									, openOnlyTransactions
									, excludeDocThatAreNotYetDue
									);

					

									//Has transactions in term or shows a primo that is not zero
									if (rc.RecordCount > 0 || (showBpsWithoutTransactionsButPrimo && CalculatePrimo(openOnlyTransactions, ref periodStart, bp, new List<InvoiceLine>()) != 0))
									{
										// First printing partner: creates the A4 document and
										// opens the output file. Later partners reuse both.
										if (doOnce)
										{								
											document = new Document(PageSize.A4);
											writer = PdfWriter.GetInstance(document, new FileStream(pdfFile, FileMode.Create));
											doOnce = false;
										}

                                        // Collects the opening-balance lines and the period lines
                                        // of this partner for the user table rows written in the
                                        // giro section.
                                        var arrInvoices = new List<InvoiceLine>();                                 
										endFloat = true;
										// Called for every printed partner, before any content is
										// added for it.
										document.Open();

										string bankText = bp.HouseBank;
										string bankAccount = bp.HouseBankAccount;
										string bankBranch = bp.HouseBankBranch;

										// If the partner has no house bank account, all three bank
										// fields switch to the company bank, so a partial mix of
										// both is never shown.
										if (bankAccount == string.Empty)
										{
											bankText = customer.Bank.Name;
											bankAccount = customer.Bank.Account;
											bankBranch = customer.Bank.Branch;
										}

										//Empty Line
										PdfPTable table = Elderix.Pdf.ITextSharp.GetTemplateTable(2, 0);
										table.DefaultCell.PaddingBottom = 5f;
										// Leading spacer rows: the count comes from configuration,
										// and each iteration fills both cells of one row of the
										// two-column table.
										for (int i = 0; i < config.EdiAntalLinierFraTop; i++) //Loop empty lines
										{
											table.AddCell(new Phrase(string.Empty, Elderix.Pdf.ITextSharp.Helvetica10Normal));
											table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
											table.AddCell(new Phrase(string.Empty, Elderix.Pdf.ITextSharp.Helvetica10Normal));
										}
										document.Add(table);

										Font fontAdresse = Elderix.Pdf.ITextSharp.MakeFont(
											config.EdiAdresseStr
											, config.CmbAdresse
											, config.ChkAdresseFed
											, config.ChkAdresseKursiv
											);
										Font fontOverskrift = Elderix.Pdf.ITextSharp.MakeFont(
											config.EdiOverskriftStr	
											, config.CmbOverskrift	
											, config.ChkOverskriftFed
											, config.ChkOverskriftKursiv
											);



										//Address
										table = Elderix.Pdf.ITextSharp.GetTemplateTable(4, 0, 80);
										// Absolute widths for the four address-block columns:
										// partner address, heading, an empty gap and the sender
										// block.
										table.SetTotalWidth(new[] { 150F, 100F, 50F, 100F });

										// The country and state names feed the description tokens
										// of the address format. A missing state gives an empty
										// name rather than null.
										string countryName = CountryHelper.GetNameFromCode(((IBusinessPartners)bp).Country);
										State state = StateHelper.GetState(((IBusinessPartners)bp).Country, ((IBusinessPartners)bp).BillToState);
										string stateName = (state == null) ? string.Empty : state.Name;
										
										/* Sets the BP address format */
										string addressFormat = AddressFunctions.GetFormatByBusinessPartner(((IBusinessPartners)bp).CardCode);

										/* Replaces all the "new line" operators from the format of the address. */
										for (int i = 0; i < 100; i++)
										{
											// Strips the line-break tokens with indexes 0 to 99,
											// so the address runs on without them except where $N
											// is used.
											addressFormat = addressFormat.Replace("$L[" + i + "]", string.Empty); //Removes all the linebreakers 
										}

										/* Sets the BP address format 1_P (Address). The update of prefix.*/
										addressFormat = addressFormat.Replace("$1[P]", StringHelper.ToFirstCase(((IBusinessPartners)bp).Address));
										addressFormat = addressFormat.Replace("$1[U]", ((IBusinessPartners)bp).Address.ToUpperInvariant());
										addressFormat = addressFormat.Replace("$1[O]", ((IBusinessPartners)bp).Address.ToLowerInvariant());

										/* Sets the BP address format 1(Address). The update of general data */
										addressFormat = addressFormat.Replace("$1", ((IBusinessPartners)bp).Address);

										/* Sets the BP address format 2_P (City). The update of prefix.*/
										addressFormat = addressFormat.Replace("$2[P]", StringHelper.ToFirstCase(((IBusinessPartners)bp).City));
										addressFormat = addressFormat.Replace("$2[U]", ((IBusinessPartners)bp).City.ToUpperInvariant());
										addressFormat = addressFormat.Replace("$2[O]", ((IBusinessPartners)bp).City.ToLowerInvariant());

										/* Sets the BP address format 2 (City). The update of general data */
										addressFormat = addressFormat.Replace("$2", ((IBusinessPartners)bp).City);

										/* Sets the BP address format 3_P (Zip code). The update of prefix.*/
										addressFormat = addressFormat.Replace("$3[P]", StringHelper.ToFirstCase(((IBusinessPartners)bp).ZipCode));
										addressFormat = addressFormat.Replace("$3[U]", ((IBusinessPartners)bp).ZipCode.ToUpperInvariant());
										addressFormat = addressFormat.Replace("$3[O]", ((IBusinessPartners)bp).ZipCode.ToLowerInvariant());
								
										/* Sets the BP address format 3 (Zip code). The update of general data */
										addressFormat = addressFormat.Replace("$3", ((IBusinessPartners)bp).ZipCode);

										/* Sets the BP address format 4_P (County). The update of prefix.*/
										addressFormat = addressFormat.Replace("$4[P]", StringHelper.ToFirstCase(((IBusinessPartners)bp).County));
										addressFormat = addressFormat.Replace("$4[U]", ((IBusinessPartners)bp).County.ToUpperInvariant());
										addressFormat = addressFormat.Replace("$4[O]", ((IBusinessPartners)bp).County.ToLowerInvariant());
									
										/* Sets the BP address format 4 (County). The update of general data */
										addressFormat = addressFormat.Replace("$4", ((IBusinessPartners)bp).County);

										/* Sets the BP address format 7_P (Block). The update of prefix.*/
										addressFormat = addressFormat.Replace("$7[P]", StringHelper.ToFirstCase(((IBusinessPartners)bp).Block));
										addressFormat = addressFormat.Replace("$7[U]", ((IBusinessPartners)bp).Block.ToUpperInvariant());
										addressFormat = addressFormat.Replace("$7[O]", ((IBusinessPartners)bp).Block.ToLowerInvariant());
								
										/* Sets the BP address format 7 (Block). The update of general data */
										addressFormat = addressFormat.Replace("$7", ((IBusinessPartners)bp).Block);

										/* Sets the BP address format 5_P (State). The update of prefix.*/
										addressFormat = addressFormat.Replace("$5[P]", StringHelper.ToFirstCase(((IBusinessPartners)bp).BillToState));
										addressFormat = addressFormat.Replace("$5[U]", ((IBusinessPartners)bp).BillToState.ToUpperInvariant());
										addressFormat = addressFormat.Replace("$5[O]", ((IBusinessPartners)bp).BillToState.ToLowerInvariant());
										// For the state, the description variants use the
										// looked-up state name, while the plain variants use the
										// stored state code.
										addressFormat = addressFormat.Replace("$5[PD]", StringHelper.ToFirstCase(stateName));
										addressFormat = addressFormat.Replace("$5[UD]", stateName.ToUpperInvariant());
										addressFormat = addressFormat.Replace("$5[OD]", stateName.ToLowerInvariant());

										/* Sets the BP address format 6 (State - description). The update of general data */
										addressFormat = addressFormat.Replace("$5[D]", stateName);
										// The bare "$5" goes last, after every bracketed form, for
										// the same prefix reason as the other fields.
										addressFormat = addressFormat.Replace("$5", ((IBusinessPartners)bp).BillToState);

										/* Sets the BP address format 6_P (Country). The update of prefix.*/
										addressFormat = addressFormat.Replace("$6[P]", StringHelper.ToFirstCase(((IBusinessPartners)bp).Country));
										addressFormat = addressFormat.Replace("$6[U]", ((IBusinessPartners)bp).Country.ToUpperInvariant());
										addressFormat = addressFormat.Replace("$6[O]", ((IBusinessPartners)bp).Country.ToLowerInvariant());
										// Country description tokens use the name resolved from
										// the country code, such as the name for a code in the
										// address format.
										addressFormat = addressFormat.Replace("$6[PD]", StringHelper.ToFirstCase(countryName));
										addressFormat = addressFormat.Replace("$6[UD]", countryName.ToUpperInvariant());
										addressFormat = addressFormat.Replace("$6[OD]", countryName.ToLowerInvariant());

										/* Sets the BP address format 6 (Country - description). The update of general data */
										addressFormat = addressFormat.Replace("$6[D]", countryName);
										addressFormat = addressFormat.Replace("$6", ((IBusinessPartners)bp).Country);
                                        /* Sets the BP address as address <CardName><NewLine><Address> */
										addressFormat = addressFormat.Replace("$N", Environment.NewLine + "       ");
                                        // Final block: indented card name on the first line and
                                        // the filled-in format after it.
                                        var address = "       " + ((IBusinessPartners)bp).CardName + Environment.NewLine + "       " + addressFormat;
                                        /* END - Set address format */




										table.AddCell(new Phrase(address, fontAdresse));
										table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
										// The report heading text is only printed when the
										// configuration enables it. The four line breaks push it
										// down in its cell.
										string overskrift = config.ChkVisOverskrift ? Translation.AccountBalanceReport : string.Empty;									
										table.AddCell(new Phrase(Environment.NewLine 
                                            + Environment.NewLine 
                                            + Environment.NewLine 
                                            + Environment.NewLine 
                                            + overskrift, fontOverskrift));
										table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
										table.AddCell(new Phrase(string.Empty, Elderix.Pdf.ITextSharp.Helvetica10Normal));
										table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
										// The four combinations of "show company address" and
										// "show bank details" fill the sender cell. The bank-only
										// case adds four blank lines so the bank text sits at the
										// height it would have under the address.
										if (config.ChkVisFirmaAdresse && config.ChkVisBankOplysninger)
										{
											table.AddCell(new Phrase(customer.Name + Environment.NewLine
											+ customer.Address.Street + Environment.NewLine
											+ customer.Address.ZipCode + " "
											+ customer.Address.City + Environment.NewLine
											+ Environment.NewLine
											+ bankText + Environment.NewLine
											+ Translation.RegNo + ": " + bankBranch + Environment.NewLine
											+ SboTranslation.Account + ": " + bankAccount, fontAdresse));
										}
										else if (config.ChkVisFirmaAdresse && !config.ChkVisBankOplysninger)
										{
											table.AddCell(new Phrase(customer.Name + Environment.NewLine
											+ customer.Address.Street + Environment.NewLine
											+ customer.Address.ZipCode + " "
											+ customer.Address.City, fontAdresse));
										}
										else if (!config.ChkVisFirmaAdresse && config.ChkVisBankOplysninger)
										{
											table.AddCell(new Phrase(Environment.NewLine
											+ Environment.NewLine
											+ Environment.NewLine
											+ Environment.NewLine
											+ bankText + Environment.NewLine
											+ Translation.RegNo + ": " + bankBranch 
											+ Environment.NewLine + SboTranslation.Account
											+ ": " + bankAccount, fontAdresse));
										}
										else if (!config.ChkVisFirmaAdresse && !config.ChkVisBankOplysninger)
										{
											table.AddCell(new Phrase(string.Empty, fontAdresse));
										}

										document.Add(table);
										// A blank line separates the address block from the header
										// info row.
										document.Add(new Phrase(string.Empty + Environment.NewLine, Elderix.Pdf.ITextSharp.Helvetica10Normal));
										//END - Address

                                        
										//Header Info
										Font fontHeaderInfo = Elderix.Pdf.ITextSharp.MakeFont(
										config.EdiHeaderInfoStr
										, config.CmbHeaderInfo
										, config.ChkHeaderInfoFed
										, config.ChkHeaderInfoKursiv
										);

										// Header info row: customer number, print date, period
										// start and period end, followed by a row of four empty
										// cells as spacing.
										table = Elderix.Pdf.ITextSharp.GetTemplateTable(4, 0, 12);
										table.SetTotalWidth(new[] { 50F, 50F, 50F, 50F });										
										table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
										table.AddCell(new Phrase(Translation.CustomerNo + " " + ((IBusinessPartners)bp).CardCode, fontHeaderInfo));
										table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
										table.AddCell(new Phrase(Translation.Printed + ": " + DateTime.Today.ToShortDateString(), fontHeaderInfo));
										table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
										table.AddCell(new Phrase(Translation.TermFrom + ": " + periodStart.ToShortDateString(), fontHeaderInfo));
										table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
										table.AddCell(new Phrase(Translation.TermTo + ": " + periodEnd.ToShortDateString(), fontHeaderInfo));

										table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
										table.AddCell(new Phrase(string.Empty, Elderix.Pdf.ITextSharp.Helvetica10Normal));
										table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
										table.AddCell(new Phrase(string.Empty, Elderix.Pdf.ITextSharp.Helvetica10Normal));
										table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
										table.AddCell(new Phrase(string.Empty, Elderix.Pdf.ITextSharp.Helvetica10Normal));
										table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
										table.AddCell(new Phrase(string.Empty, Elderix.Pdf.ITextSharp.Helvetica10Normal));

										document.Add(table);
										//END - Header Info



										//Header
										Font fontHeader = Elderix.Pdf.ITextSharp.MakeFont(
										config.EdiLinieHeaderStr
										, config.CmbLinieHeader
										, config.ChkLinieHeaderFed
										, config.ChkLinieHeaderKursiv
										);

										// Column header row. The relative widths
										// 27,25,70,30,30,30,30 are repeated for the
										// opening-balance, line and later-page header tables so
										// the columns line up.
										table = Elderix.Pdf.ITextSharp.GetTemplateTable(7, 2, 10, 10);
										table.SetWidths(new[] { 27, 25, 70, 30, 30,  30, 30 });

										table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
														
										table.AddCell(new Phrase(SboTranslation.Date, fontHeader));
										table.AddCell(new Phrase(Translation.Reference, fontHeader));
										table.AddCell(new Phrase(Translation.Text, fontHeader));
										table.AddCell(new Phrase(SboTranslation.DueDate, fontHeader));
										table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
										table.AddCell(new Phrase(Translation.Debit, fontHeader));
										table.AddCell(new Phrase(Translation.Credit, fontHeader));
										table.AddCell(new Phrase(Translation.Balance, fontHeader));
										document.Add(table);
										

										//Show Primo
										table = Elderix.Pdf.ITextSharp.GetTemplateTable(7, 0, 10, 10);
										table.SetWidths(new[] { 27, 25, 70, 30, 30, 30, 30 });
										table.AddCell(new Phrase(periodStart.ToShortDateString(), lineFont));
										table.AddCell(new Phrase(string.Empty, lineFont));
										table.AddCell(new Phrase(Translation.OpeningBalance, lineFont));
										table.AddCell(new Phrase(string.Empty, lineFont));
										table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
										table.AddCell(new Phrase(string.Empty, lineFont));
										table.AddCell(new Phrase(string.Empty, lineFont));

										//Calculate Primo
										double udBalance = CalculatePrimo(openOnlyTransactions, ref periodStart, bp, arrInvoices);

										// The "N" format prints group separators and the current
										// culture's decimals, e.g. 1234.5 becomes 1,234.50 in
										// en-US.
										table.AddCell(new Phrase(udBalance.ToString("N"), lineFont));
										document.Add(table);
										//END - Header

				

										table = Elderix.Pdf.ITextSharp.GetTemplateTable(7, 0);
										table.SetWidths(new[] { 27, 25, 70, 30, 30, 30, 30 });
										table.DefaultCell.BorderColor = Color.GRAY;

										// The running balance starts from the opening balance and
										// changes with every printed line.
										double runningTotal = udBalance;
										var debitTotal = 0d;
										var creditTotal = 0d;

										// The first page breaks after the caller's
										// numberOfLinesPerPage rows.
										var currentPageLinesCounter = numberOfLinesPerPage;

										while (!rc.EoF)
										{
											

											string date = rc.GetValueAsDateTime("Refdate").ToShortDateString();
											string reference = rc.GetValueAsString("Baseref");
											string text1 = rc.GetValueAsString("LineMemo");
											string forfaldsdato = rc.GetValueAsDateTime("DueDate").ToShortDateString();
											int transType = rc.GetValueAsInteger("TransType");

											double credit = rc.GetValueAsDouble("Credit");
											double debit = rc.GetValueAsDouble("Debit");

											// Reference must be numeric: Convert.ToInt32 throws on
											// any other Baseref, and that exception leaves
											// GenerateReport through the rethrowing catch at the
											// bottom. The amounts are stored as invariant-culture
											// strings.
											InvoiceLine currInvoice = new InvoiceLine { DocNum = Convert.ToInt32(reference), DocType = transType, CardCode = bp.CardCode, Debit = debit.ToString(CultureInfo.InvariantCulture), Credit = credit.ToString(CultureInfo.InvariantCulture)};

											arrInvoices.Add(currInvoice);

											table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
											table.AddCell(new Phrase(date, lineFont));
											table.AddCell(new Phrase(reference, lineFont));
											table.AddCell(new Phrase(text1, lineFont));
											table.AddCell(new Phrase(forfaldsdato, lineFont));
											table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
								
											// Sign handling: positive debit adds to the balance
											// and the debit total. A negative debit is turned into
											// a credit of its absolute value, replacing the
											// fetched credit. A negative credit raises the balance
											// and is shown as a debit.
											if (debit > 0)
											{							
												runningTotal += debit;
												debitTotal += debit;
											}
										
											if (debit < 0)
											{
												// Removing the first character drops the minus sign.
												// E.g. debit -50 becomes credit 50 and debit 0, and
												// the credit branch below then lowers the balance by
												// 50.
												credit = System.Convert.ToDouble(debit.ToString().Remove(0, 1));
												debit = 0;
											}

											if (credit > 0)
											{					
												runningTotal -= credit;
												creditTotal += credit;
											}

											if (credit < 0)
											{
												// Subtracting a negative credit adds to the balance.
												// E.g. credit -20 adds 20 to runningTotal and
												// debitTotal and is printed as debit 20.
												runningTotal -= credit;
												debitTotal -= credit;
												debit = System.Convert.ToDouble(credit.ToString().Remove(0, 1));
												credit = 0;
											}

									
											table.AddCell(new Phrase(debit.ToString("N"), lineFont));
										
											table.AddCell(new Phrase(credit.ToString("N"), lineFont));

											// The balance column shows the running total after
											// this line.
											table.AddCell(new Phrase(runningTotal.ToString("N"), lineFont));
											
											//Lines Per Page Counter
											currentPageLinesCounter--;
											// When the page quota is used up, the rows so far are
											// flushed, a new page is started, and a spacer and
											// repeated column header are written before rows
											// continue in a fresh table.
											if (currentPageLinesCounter == 0)
											{
												
												document.Add(table);

												document.NewPage();

												// Later pages use the configured lines-per-page
												// value, not the parameter. E.g. parameter 20 and
												// config 40 break after row 20, then after every
												// further 40 rows.
												currentPageLinesCounter = config.EdiAntalLinierPrSide;

												table = Elderix.Pdf.ITextSharp.GetTemplateTable(7, 0);
												table.SetWidths(new[] { 27, 25, 70, 25, 30, 30, 30 });
												table.DefaultCell.BorderColor = Color.GRAY;

												//Empty Line
												PdfPTable table2 = Elderix.Pdf.ITextSharp.GetTemplateTable(2, 0);
												table2.DefaultCell.PaddingBottom = 5f;
												table2.AddCell(new Phrase(string.Empty + Environment.NewLine + Environment.NewLine + Environment.NewLine + Environment.NewLine, Elderix.Pdf.ITextSharp.Helvetica10Normal));
												table2.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
												for (int i = 0; i < 10; i++) //Loop empty lines
												{
													table2.AddCell(new Phrase(string.Empty, Elderix.Pdf.ITextSharp.Helvetica10Normal));
												}
												document.Add(table2);

												//Header
												Font fontHeader2 = Elderix.Pdf.ITextSharp.MakeFont(
												config.EdiLinieHeaderStr
												, config.CmbLinieHeader
												, config.ChkLinieHeaderFed
												, config.ChkLinieHeaderKursiv
												);

												table2 = Elderix.Pdf.ITextSharp.GetTemplateTable(7, 2, 10, 10);
												table2.SetWidths(new[] { 27, 25, 70, 30, 30, 30, 30 });

												table2.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

												table2.AddCell(new Phrase(SboTranslation.Date, fontHeader2));
												table2.AddCell(new Phrase(Translation.Reference, fontHeader2));
												table2.AddCell(new Phrase(Translation.Text, fontHeader2));
												table2.AddCell(new Phrase(SboTranslation.DueDate, fontHeader2));
												table2.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
												table2.AddCell(new Phrase(Translation.Debit, fontHeader2));
												table2.AddCell(new Phrase(Translation.Credit, fontHeader2));
												table2.AddCell(new Phrase(Translation.Balance, fontHeader2));
												document.Add(table2);
											}


											rc.MoveNext();
										}

										GC.Collect();

										// Flushes the rows left after the last page break, or all
										// rows if no break happened.
										document.Add(table);
										document.Add(new Phrase(string.Empty + Environment.NewLine, Elderix.Pdf.ITextSharp.Helvetica10Normal));


										// Totals row with top and bottom borders, dated at period
										// end: debit total, credit total and closing balance.
										table = Elderix.Pdf.ITextSharp.GetTemplateTable(7, 0, 3, 5);
										((Rectangle)table.DefaultCell).BorderWidthTop = 1F;
										((Rectangle)table.DefaultCell).BorderWidthBottom = 1F;
										table.SetWidths(new[] { 27, 25, 70, 25, 30, 30, 30 });
									
										table.AddCell(new Phrase(periodEnd.ToShortDateString(), lineFont));
										table.AddCell(new Phrase(string.Empty, lineFont));
										table.AddCell(new Phrase(Translation.TotalTransactions + ":", lineFont));
										table.AddCell(new Phrase(string.Empty, lineFont));
										table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
								
										table.AddCell(new Phrase(debitTotal.ToString("N"), lineFont));
										table.AddCell(new Phrase(creditTotal.ToString("N"), lineFont));
										table.AddCell(new Phrase(runningTotal.ToString("N"), lineFont));

										document.Add(table);

										string tekst = config.Tekst;
										// Underscores in the configured text become spaces. An
										// empty text prints just a blank line instead.
										string tekstMedLinieskift = tekst.Replace("_", " ");

										if (tekstMedLinieskift != string.Empty)
										{
											Font fontTekst = Elderix.Pdf.ITextSharp.MakeFont(
											config.EdiTekstStr
											, config.CmbTekst
											, config.ChkTekstFed
											, config.ChkTekstKursiv
											);
											document.Add(new Phrase(tekstMedLinieskift, fontTekst));
										}
										else
										{
											document.Add(new Phrase(string.Empty + Environment.NewLine, Elderix.Pdf.ITextSharp.Helvetica10Normal));
										}


										// The aging block is skipped when not-yet-due documents
										// are excluded, since its not-due column would then
										// conflict with the line selection.
										if (showDueDateAmount && !excludeDocThatAreNotYetDue)
										{
											Font fontForfaldsbeløb = Elderix.Pdf.ITextSharp.MakeFont(
											config.EdiForfaldsbeløbStr
											, config.CmbForfaldsbeløb
											, config.ChkForfaldsbeløbFed
											, config.ChkForfaldsbeløbKursiv
											);

											// Amount due after dueDate, then three buckets of
											// amounts due on or before it, all for the same
											// partner and open/all choice.
											var ikkeForfalden = HentIkkeforfalden(bp.CardCode, dueDate, openOnlyTransactions);
											double[] ieAppendix = HentForfaldsbeløb(bp.CardCode, dueDate, openOnlyTransactions);

											table = Elderix.Pdf.ITextSharp.GetTemplateTable(6, 0);
											table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
											table.AddCell(new Phrase(SboTranslation.DueDate + Environment.NewLine + dueDate.ToShortDateString(),
											fontForfaldsbeløb));
											// On these versions the second cell shows the debit
											// total, on others the closing running balance.
											if (SboVersion.Major == SboVersionMajor.Sbo90 || SboVersion.Major == SboVersionMajor.Sbo2005B || SboVersion.Major == SboVersionMajor.Sbo2007B)
											{
												table.AddCell(new Phrase(Translation.TermBuy + Environment.NewLine + debitTotal.ToString("N"),
												fontForfaldsbeløb));
											}
											else
											{
												table.AddCell(new Phrase(Translation.TermBuy + Environment.NewLine + runningTotal.ToString("N"),
												fontForfaldsbeløb));
											}
											table.AddCell(new Phrase(Translation.NotDue + Environment.NewLine + ikkeForfalden.ToString("N"), fontForfaldsbeløb));
											table.AddCell(new Phrase(Translation.Interval0To30Days + Environment.NewLine + ieAppendix[0].ToString("N"), fontForfaldsbeløb));
											table.AddCell(new Phrase(Translation.Interval31To60Days + Environment.NewLine + ieAppendix[1].ToString("N"),
											fontForfaldsbeløb));
											table.AddCell(new Phrase(Translation.Interval61PlusDays + Environment.NewLine + ieAppendix[2].ToString("N"),
											fontForfaldsbeløb));

											document.Add(table);
										}

										if (showFik)
										{

											#region "Calculate FIK"

											// Builds the numeric code for the giro line from the
											// card code: padded to 14 characters, then one check
											// digit appended.
											var cardCode = bp.CardCode;
										
											try
											{
												var i = 0;

												// A code of 15 or more characters is replaced by 14
												// zeros. Shorter codes get zeros appended up to 14
												// characters, e.g. "123" becomes "123" followed by
												// 11 zeros, and a 14-character code is left as it
												// is.
												if (cardCode.Length >= 15)
												{
													cardCode = "00000000000000";
												}
												else
												{
													for (i = (cardCode.Length + 1); i <= 14; i++)
													{
														cardCode = cardCode + "0";
													}
												}
															
												var charset = cardCode.ToCharArray();
												// Weights alternate 1 and 2, starting with 1 on the
												// first character.
												var pattern = new int[] { 1, 2, 1, 2, 1, 2, 1, 2, 1, 2, 1, 2, 1, 2 };
												var res = new int[14];
												var sum = 0;

												for (i = 0; i < charset.Length; i++)
												{
													// A non-digit character throws here. The catch below
													// closes the PDF, shows a message and returns from
													// GenerateReport, so no PDF is opened for the run.
													var temp1 = System.Convert.ToInt32(charset[i].ToString());
													var temp2 = temp1 * pattern[i];

													// A weighted value above 9 (at most 18) is replaced
													// by the sum of its two digits, e.g. 7 × 2 = 14
													// gives 1 + 4 = 5.
													if (temp2 > 9)
													{
														var iTempA = System.Convert.ToInt32(temp2.ToString().Substring(0, 1));
														var iTempB = System.Convert.ToInt32(temp2.ToString().Substring(1, 1));
														temp2 = iTempA + iTempB;
													}

													res[i] = temp2;
													sum = sum + res[i];
												}

												// Check digit is what brings the sum up to a
												// multiple of 10. For "123" padded: 1×1 + 2×2 + 3×1
												// = 8, so the digit is 10 − 8 = 2 and the code ends
												// in 2.
												var test = sum % 10;
												int last;
															
												if (test == 0)
												{
													last = 0;
												}
												else
												{
													last = 10 - test;
												}

												// The code now has 15 characters: the 14 padded
												// characters plus the check digit.
												cardCode = cardCode + last;
											}
											catch
											{
												document.Close();
												Notification.MessageBox(Translation.PayInFormWithBpAlphaNumericNumbersNotSupported);
												return;
											}

											#endregion "Calculate FIK"

											//Insert to Invoice Table
											if (addToInvoiceTable)
											{
                                                // Every collected line, opening-balance lines
                                                // included, gets its own row carrying the same
                                                // computed code. The rows are added with automatic
                                                // codes.
                                                foreach (var invoice in arrInvoices)
                                                {
                                                    userTable["U_BOY_FIK"].ValueAsString = cardCode;
                                                    userTable["U_BOY_BINR"].ValueAsInteger = invoice.DocNum;
                                                    userTable["U_BOY_BITY"].ValueAsInteger = invoice.DocType;
                                                    userTable["U_BOY_CUS"].ValueAsString = invoice.CardCode;
                                                    userTable["U_BOY_DEB"].ValueAsString = invoice.Debit;
                                                    userTable["U_BOY_CRE"].ValueAsString = invoice.Credit;
                                                    userTable.AddWithAutoCode(true);
                                                }
											}
															
											//Checks if the user has OCR-B font installed, if not it uses the configured FIK number font.
											string winDir = Environment.GetFolderPath(Environment.SpecialFolder.System);
											winDir = winDir.Replace("system32", string.Empty); //On Vista the system folder is called "System32", so replace it with empty so it just points to the Windows folder.
											// Uses this font file from the Windows Fonts folder
											// when it exists, and otherwise the configured giro
											// number font.
											var ocrFontAsText = winDir + "\\Fonts\\TT0646Z0.TTF";
                                            Font ocrFont;
											
                                            Font fontGiroFIKnr = Elderix.Pdf.ITextSharp.MakeFont(
                                            config.EdiGiroFikNrStr
                                            , config.CmbGiroFikNr
                                            , config.ChkGiroFikNrFed
                                            , config.ChkGiroFikNrKursiv
                                            );

											if (File.Exists(ocrFontAsText))
											{
												// Built in 12 pt with CP1252 encoding, and not
												// embedded in the PDF.
												BaseFont bf = BaseFont.CreateFont(ocrFontAsText, BaseFont.CP1252, false);
												ocrFont = new Font(bf, 12);
											}
											else
											{
												ocrFont = fontGiroFIKnr;						
											}
										


											// Short form: a heading and the code line in the text
											// flow, without the address and amount boxes of the
											// full slip.
											if (onlyFikNumber)
											{
												//only giro nr
												PdfPTable ga = Elderix.Pdf.ITextSharp.GetTemplateTable(1, 0, 100);
												ga.SetTotalWidth(new float[] { 300 });
										
												document.Add(new Phrase(string.Empty + Environment.NewLine, Elderix.Pdf.ITextSharp.Helvetica10Normal));

												document.Add(new Phrase(Translation.Payment, Elderix.Pdf.ITextSharp.Helvetica10Normal));
											
												document.Add(new Phrase(string.Empty + Environment.NewLine, Elderix.Pdf.ITextSharp.Helvetica10Normal));
											
												// The pay-in type can equal only one of these
												// values, so at most one code line is added; any
												// other type adds none. Type "73" puts a fixed run
												// of spaces where the others put the computed code.
												if (customer.PayInForm.Type.Equals("71"))
												{
													document.Add(new Phrase("+" + customer.PayInForm.Type + "<" + cardCode + " +" + customer.PayInForm.Number + "<"
													, ocrFont));
												} if (customer.PayInForm.Type.Equals("73"))
												{
													document.Add(new Phrase("+" + customer.PayInForm.Type + "<                  +" + customer.PayInForm.Number + "<"
													, ocrFont));
												} if (customer.PayInForm.Type.Equals("75"))
												{
													document.Add(new Phrase("+" + customer.PayInForm.Type + "<" + cardCode + " +" + customer.PayInForm.Number + "<"
													, ocrFont));
												}
												// Writes the empty one-column table at absolute page
												// coordinates, measured in points from the
												// bottom-left corner.
												ga.WriteSelectedRows(0, -1, 15, 20, writer.DirectContent);


											}											
											else //If not only giroNr then print everything
											{

												//Kunde-addresses
												Font fontGiroAdresser = Elderix.Pdf.ITextSharp.MakeFont(
												config.EdiGiroAdresserStr
												, config.CmbGiroAdresser
												, config.ChkGiroAdresserFed
												, config.ChkGiroAdresserKursiv
												);

												// Full slip: each box is a one-column table placed
												// with WriteSelectedRows at fixed x/y positions near
												// the page bottom, independent of the text flow
												// above.
												PdfPTable ga = Elderix.Pdf.ITextSharp.GetTemplateTable(1, 0, 100);
												ga.SetTotalWidth(new float[] { 250 });
											
												ga.AddCell(new Phrase(((IBusinessPartners)bp).CardName + Environment.NewLine 
                                                    + ((IBusinessPartners)bp).Address + Environment.NewLine 
                                                    + ((IBusinessPartners)bp).ZipCode + " " 
                                                    + ((IBusinessPartners)bp).City, fontGiroAdresser));

												// Partner name and address box on the left side of
												// the slip.
												ga.WriteSelectedRows(0, -1, 15, 220, writer.DirectContent);


												//Kreditor nr
												Font fontKreditorNrIPdf = Elderix.Pdf.ITextSharp.MakeFont(
												config.EdiGiroKreditoNrStr
												, config.CmbGiroKreditoNr
												, config.ChkGiroKreditorNrFed
												, config.ChkGiroKreditorNrKursiv
												);

												ga = Elderix.Pdf.ITextSharp.GetTemplateTable(1, 0, 100);
												ga.SetTotalWidth(new float[] { 50 });
												ga.AddCell(new Phrase(Environment.NewLine + Environment.NewLine 
                                                    + customer.PayInForm.Number, fontKreditorNrIPdf));
												// The pay-in form number goes into two boxes, at x
												// 365 and x 550, in the same font.
												ga.WriteSelectedRows(0, -1, 365, 240, writer.DirectContent);


												//FIK Nummer
												ga = Elderix.Pdf.ITextSharp.GetTemplateTable(1, 0, 100);
												ga.SetTotalWidth(new float[] { 50 });
												ga.AddCell(new Phrase(Environment.NewLine + Environment.NewLine 
                                                    + customer.PayInForm.Number, fontKreditorNrIPdf));
												ga.WriteSelectedRows(0, -1, 550, 240, writer.DirectContent);

												//"Til" girokort

												ga = Elderix.Pdf.ITextSharp.GetTemplateTable(1, 0, 100);
												ga.SetTotalWidth(new float[] { 250 });
													
												// Left recipient box: the company address when giro
												// addresses are enabled, otherwise blank lines that
												// keep the box height.
												if (!config.ChkVisGiroAdresser)
												{
													ga.AddCell(new Phrase(Environment.NewLine + Environment.NewLine 
                                                        + Environment.NewLine + Environment.NewLine + " ", fontGiroAdresser));
												}
												else
												{
													ga.AddCell(new Phrase(Environment.NewLine + Environment.NewLine 
                                                        + customer.Name + Environment.NewLine 
                                                        + customer.Address.Street + Environment.NewLine 
                                                        + customer.Address.ZipCode + " " 
                                                        + customer.Address.City, fontGiroAdresser));
												}
												ga.WriteSelectedRows(0, -1, 250, 220, writer.DirectContent);


												ga = Elderix.Pdf.ITextSharp.GetTemplateTable(1, 0, 100);
												ga.SetTotalWidth(new float[] { 250 });
												// Same choice for the right recipient box, at x 435.
												if (config.ChkVisGiroAdresser)
												{
													ga.AddCell(new Phrase(Environment.NewLine + Environment.NewLine 
                                                        + customer.Name + Environment.NewLine 
                                                        + customer.Address.Street + Environment.NewLine 
                                                        + customer.Address.ZipCode + " " 
                                                        + customer.Address.City, fontGiroAdresser));
												}
												else
												{
													ga.AddCell(new Phrase(Environment.NewLine + Environment.NewLine 
                                                        + Environment.NewLine + Environment.NewLine + " "	, fontGiroAdresser));
												}
												ga.WriteSelectedRows(0, -1, 435, 220, writer.DirectContent);

												if (showAmountDate)
												{
													// The closing balance, not the debit total, is the
													// amount printed on the slip.
													string tempStr = runningTotal.ToString("N");
													// The amount is split into whole and decimal parts
													// at the current culture's decimal separator, e.g.
													// 1.234,50 gives "1.234" and "50".
													string[] splittedValue = tempStr.Split(new[] { CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator }, StringSplitOptions.None);

													// Both parts are printed twice, at x 50/105 and x
													// 515/570. The whole part is right-aligned and the
													// decimal part left-aligned, so they meet at the
													// split point.
													string firstPart = splittedValue[0];
													string secondPart = splittedValue[1];

													Font fontGiroBeløb = Elderix.Pdf.ITextSharp.MakeFont(
													config.EdiGiroBeløbStr
													, config.CmbGiroBeløb
													, config.ChkGiroBeløbFed
													, config.ChkGiroBeløbKursiv
													);

													ga = Elderix.Pdf.ITextSharp.GetTemplateTable(1, 0, 100);
													ga.SetTotalWidth(new float[] { 50 });
													ga.DefaultCell.HorizontalAlignment = 2;
													ga.AddCell(new Phrase(firstPart, fontGiroBeløb));
													ga.WriteSelectedRows(0, -1, 50, 70, writer.DirectContent);


													ga = Elderix.Pdf.ITextSharp.GetTemplateTable(1, 0, 100);
													ga.SetTotalWidth(new float[] { 50 });
													ga.DefaultCell.HorizontalAlignment = 0;
													ga.AddCell(new Phrase(secondPart, fontGiroBeløb));
													ga.WriteSelectedRows(0, -1, 105, 70, writer.DirectContent);


													ga = Elderix.Pdf.ITextSharp.GetTemplateTable(1, 0, 100);
													ga.SetTotalWidth(new float[] { 100 });
													// The due date uses a fixed day.month.year pattern
													// here, whatever the current culture is.
													ga.AddCell(new Phrase(dueDate.ToString("dd.MM.yyyy"), fontGiroBeløb));
													ga.WriteSelectedRows(0, -1, 250, 70, writer.DirectContent);
																								
													ga = Elderix.Pdf.ITextSharp.GetTemplateTable(1, 0, 100);
													ga.SetTotalWidth(new float[] { 50 });
													ga.DefaultCell.HorizontalAlignment = 2;
													ga.AddCell(new Phrase(firstPart, fontGiroBeløb));
													ga.WriteSelectedRows(0, -1, 515, 70, writer.DirectContent);
													
													ga = Elderix.Pdf.ITextSharp.GetTemplateTable(1, 0, 100);
													ga.SetTotalWidth(new float[] { 50 });
													ga.DefaultCell.HorizontalAlignment = 0;
													ga.AddCell(new Phrase(secondPart, fontGiroBeløb));
													ga.WriteSelectedRows(0, -1, 570, 70, writer.DirectContent);
												}

												//FIK Nr nederst
												ga = Elderix.Pdf.ITextSharp.GetTemplateTable(1, 0, 100);
												ga.SetTotalWidth(new float[] { 300 });
											
												// Same code line as the short form, but placed in a
												// box at the bottom of the page instead of the text
												// flow.
												if (customer.PayInForm.Type.Equals("71"))
												{
													ga.AddCell(new Phrase("+" + customer.PayInForm.Type + "<" + cardCode + " +" + customer.PayInForm.Number + "<"
													, ocrFont));
												} if (customer.PayInForm.Type.Equals("73"))
												{
													ga.AddCell(new Phrase("+" + customer.PayInForm.Type + "<                  +" + customer.PayInForm.Number + "<"
													, ocrFont));
												} if (customer.PayInForm.Type.Equals("75"))
												{
													ga.AddCell(new Phrase("+" + customer.PayInForm.Type + "<" + cardCode + " +" + customer.PayInForm.Number + "<"
													, ocrFont));
												}
												ga.WriteSelectedRows(0, -1, 15, 20, writer.DirectContent);
											}
										}


										// Advances to the next partner and starts a new page, so
										// each statement begins on its own page.
										bpRecordset.MoveNext();
										document.NewPage();
										processedAtLeastOneRecordSquccesfully = true;
									}
									else
									{
										// Skipped partner: nothing is written. With exactly one
										// partner selected this makes the flag false. With more,
										// it is set true even when skipped, so endFloat decides
										// whether a PDF exists.
										bpRecordset.MoveNext();
										processedAtLeastOneRecordSquccesfully = (bpRecordCount != 1);
									}

								}

								GC.Collect();

								// Only closes and opens the file when at least one statement was
								// written. Otherwise the run ends with a "no data" warning.
								if (bpRecordCount > 0 && processedAtLeastOneRecordSquccesfully && endFloat)
								{
									document.Close();
									
									try
									{											
										// Opens the finished file with ExternalLauncher. A failure
										// is reported together with the exception text and does
										// not affect the saved file.
										ExternalLauncher.Run(pdfFile);
				
									}
									catch (Exception ee)
									{
										
										Notification.MessageBox(Translation.AssociatedProgramNotFoundAcrobatReader + "\n" + ee.Message);
									}
								}
								else
								{
									Notification.StatusbarWarning(SboTranslation.NoData);
								}

							}
							else
							{
								Notification.StatusbarWarning(SboTranslation.NoData);
							}
						}
						catch (IOException ee)
						{
							GC.Collect();
							Notification.StatusbarError(Translation.ThereIsAlreadyAnAccountBalanceOpenCloseItAndTryAgain + " (" + ee.Message + ")");
						}
						catch
						{
							GC.Collect();
							throw;
						}

					
		
					}
					else
					{						
						Notification.StatusbarError(Translation.NoDueDateChosen);
					}
				}
				else
				{						
					Notification.StatusbarError(Translation.NoTermFinishDateChosen);
				}
			}
			else
			{					
				Notification.StatusbarError(Translation.NoTermStartDateChosen);
			}
		}

		private static void RemoveCustomerFromInvoiceTable(BusinessPartners bp)
		{
            // Removes all rows of this partner's card code from the user table. The code is passed
            // through PrepareAsSqlValue and placed in an N'' literal.
            B1Recordset.DoQuery("DELETE FROM [@BOY_ACCOUNT_BANK] WHERE U_BOY_CUS = N'" + StringHelper.PrepareAsSqlValue(((IBusinessPartners)bp).CardCode) + "'");
		}

		/// <summary>
		/// Sums debit minus credit over GetPrimoBalance's rows and appends one InvoiceLine per row
		/// to arrInvoices. Both branches differ only in the open-only flag passed to the query, and
		/// no rows gives 0. The method does not assign periodStart.
		/// </summary>
		private static double CalculatePrimo(bool openOnlyTransactions, ref DateTime periodStart, IBusinessPartners bp, List<InvoiceLine> arrInvoices)
		{
			double udBalance;
			B1Recordset rcPrimoDate;
			if (openOnlyTransactions == true)
			{
				rcPrimoDate = GetPrimoBalance(bp.CardCode, periodStart, true);
				if (rcPrimoDate.RecordCount > 0)
				{
					double tmpCrebit = 0; 
					double tmpDebit = 0;

					while (!rcPrimoDate.EoF)
					{
						tmpCrebit += rcPrimoDate.GetValueAsDouble("credit");
						tmpDebit += rcPrimoDate.GetValueAsDouble("debit");

                        // DocNum is read from BaseRef as an integer, and the amounts are kept as
                        // the recordset's string form.
                        var currInvoice = new InvoiceLine {DocNum = rcPrimoDate.GetValueAsInteger("BaseRef"), DocType = rcPrimoDate.GetValueAsInteger("TransType"), CardCode = bp.CardCode, Debit = rcPrimoDate.GetValueAsString("Debit"), Credit = rcPrimoDate.GetValueAsString("Credit")};                                                                                                                                            
                        arrInvoices.Add(currInvoice);

						rcPrimoDate.MoveNext();
					}

					udBalance = tmpDebit - tmpCrebit;
				}
				else
				{
					udBalance = 0;
				}
			}
			else
			{                
                rcPrimoDate = GetPrimoBalance(bp.CardCode, periodStart, false);
				if (rcPrimoDate.RecordCount > 0)
				{                   
					var tmpCrebit = 0d; 
					var tmpDebit = 0d;

					while (!rcPrimoDate.EoF)
					{
						tmpCrebit += rcPrimoDate.GetValueAsDouble("credit");
						tmpDebit += rcPrimoDate.GetValueAsDouble("debit");

                        var currInvoice = new InvoiceLine { DocNum = rcPrimoDate.GetValueAsInteger("BaseRef"), DocType = rcPrimoDate.GetValueAsInteger("TransType"), CardCode = bp.CardCode, Debit = rcPrimoDate.GetValueAsString("Debit"), Credit = rcPrimoDate.GetValueAsString("Credit") };
                        arrInvoices.Add(currInvoice);
                        
						rcPrimoDate.MoveNext();
					}
					udBalance = tmpDebit - tmpCrebit;
				}
				else
				{
					udBalance = 0;
				}
			}
			return udBalance;
		}

		/// <summary>
		/// Builds and runs the period line query for one partner. Rows come from JDT1 filtered by
		/// shortname and date, and are ordered so the caller's running balance follows posting
		/// order.
		/// </summary>
		private static B1Recordset GetTransactionDetails(string bp
		, DateTime fromDate
		, string fromDateString
		, DateTime toDate
		, string toDateString
		, DateTime selectedDueDate
		, bool onlyOpenTransactions
		, bool excludeDocThatAreNotYetDue
		)
		{

			string debitSelectString;
			string creditSelectString;
			// Open-only mode reads the balance-due columns instead of the posted amounts, aliased
			// back to Debit and Credit so callers read the same names.
			if (!onlyOpenTransactions)
			{
				debitSelectString = "Debit";
				creditSelectString = "Credit";
			}
			else
			{
				debitSelectString = "BalDueDeb";
				creditSelectString = "BalDueCred";
			}

			string sql;

			// On these versions the posted Debit and Credit are selected whatever
			// onlyOpenTransactions is. Only the open-item condition below then differs.
			if (SboVersion.Major == SboVersionMajor.Sbo90 || SboVersion.Major == SboVersionMajor.Sbo2005B || SboVersion.Major == SboVersionMajor.Sbo2007B)
			{
				sql = "SELECT T0.shortname, T0.Debit, T0.Credit, T0.TransId, T0.TransType, T0.RefDate, " +
				"T0.DueDate, T0.Baseref, T0.Ref1, T0.Ref2, T0.LineMemo FROM JDT1 T0";
			}
			else
			{
				sql = "SELECT T0.shortname, T0." + debitSelectString + " AS Debit, T0." + creditSelectString + " AS Credit, " +
				"T0.TransId, T0.TransType, T0.RefDate, T0.DueDate, T0.Baseref, T0.Ref1, T0.Ref2, T0.LineMemo FROM JDT1 T0";
			}
			// Date filter by which date strings are empty: none, a single day when both strings
			// are equal, upper bound only, lower bound only, or both bounds inclusive. Dates are
			// written as yyyyMMdd literals.
			if (fromDateString.Length == 0 && toDateString.Length == 0)
			{
				sql = sql + " WHERE T0.shortname = N'" + StringHelper.PrepareAsSqlValue(bp) + "'";
		
			}
			else if (fromDateString.Equals(toDateString))
			{
				sql = sql + " WHERE T0.shortname = N'" + StringHelper.PrepareAsSqlValue(bp) + "' AND T0.RefDate = '" + fromDate.ToString("yyyyMMdd") + "'";
			}
			else if (fromDateString.Length == 0 && toDateString.Length > 0)
			{
				sql = sql + " WHERE T0.shortname = N'" + StringHelper.PrepareAsSqlValue(bp) + "' AND T0.RefDate <= '" + toDate.ToString("yyyyMMdd") + "'";
			}
			else if (fromDateString.Length > 0 && toDateString.Length == 0)
			{
				sql = sql + " WHERE T0.shortname = N'" + StringHelper.PrepareAsSqlValue(bp) + "' AND T0.RefDate >= '" + fromDate.ToString("yyyyMMdd") + "'";
			}
			else
			{
				sql = sql + " WHERE T0.shortname = N'" + StringHelper.PrepareAsSqlValue(bp) + "' AND T0.RefDate <= '" + toDate.ToString("yyyyMMdd") + "' AND T0.RefDate >= '" + fromDate.ToString("yyyyMMdd") + "'";
			}


			if (excludeDocThatAreNotYetDue == true)
			{
				// Drops lines due after the selected due date, e.g. due date 20240131 keeps lines
				// due on or before 31 January.
				sql = sql + " AND T0.DueDate<='" + selectedDueDate.ToString("yyyyMMdd") + "' ";
			}

			if (onlyOpenTransactions)
			{
				// The open-item condition must come before ORDER BY because it adds more AND terms
				// to the WHERE clause.
				sql = sql + GetSbo2007AndFutureOpenTransactionCondition() + " ORDER BY T0.RefDate, T0.TransId";
			}
			else
			{
				sql = sql + " ORDER BY T0.RefDate, T0.TransId";
			}

			return new B1Recordset(sql);
		}


		/// <summary>
		/// Sums debit minus credit over the partner's lines due strictly after dueDate. The column
		/// choice and version branch follow the same scheme as GetTransactionDetails.
		/// </summary>
		private static double HentIkkeforfalden(string bp, DateTime dueDate, bool onlyOpenTransactions)
		{
			string debitSelectString;
			string creditSelectString;
			if (!onlyOpenTransactions)
			{
				debitSelectString = "Debit";
				creditSelectString = "Credit";
			}
			else
			{
				debitSelectString = "BalDueDeb";
				creditSelectString = "BalDueCred";
			}

			string tempSelect;
			if (SboVersion.Major == SboVersionMajor.Sbo90 || SboVersion.Major == SboVersionMajor.Sbo2005B || SboVersion.Major == SboVersionMajor.Sbo2007B)
			{
				tempSelect = "SELECT T0.Credit, T0.Debit FROM JDT1 T0 WHERE T0.shortname = N'" + StringHelper.PrepareAsSqlValue(bp) +
				"' AND T0.DueDate > '" + dueDate.ToString("yyyyMMdd") + "'";
			}
			else
			{
				tempSelect = "SELECT T0." + creditSelectString + " AS Credit, T0." + debitSelectString + " AS Debit FROM JDT1 T0 WHERE T0.shortname = N'" + StringHelper.PrepareAsSqlValue(bp) +
				"' AND T0.DueDate > '" + dueDate.ToString("yyyyMMdd") + "'";
			}

			if (onlyOpenTransactions)
			{
				tempSelect = tempSelect + GetSbo2007AndFutureOpenTransactionCondition();
			}

			B1Recordset rc = new B1Recordset(tempSelect);

			var temRV = 0d;

			while (!rc.EoF)
			{
				double tempDebet = rc.GetValueAsDouble("Debit");
				double tempKredit = rc.GetValueAsDouble("Credit");
				temRV += tempDebet - tempKredit;
				rc.MoveNext();
			}

			GC.Collect();

			return temRV;
		}


		/// <summary>
		/// Returns three aging amounts (debit minus credit) by due date: index 0 from dueDate−30 to
		/// dueDate inclusive, index 1 from dueDate−60 up to but excluding dueDate−30, and index 2
		/// before dueDate−60.
		/// </summary>
		private static double[] HentForfaldsbeløb(string bp,DateTime dueDate,bool open)
		{
			string debitSelectString;
			string creditSelectString;
			if (!open)
			{
				debitSelectString = "Debit";
				creditSelectString = "Credit";
			}
			else
			{
				debitSelectString = "BalDueDeb";
				creditSelectString = "BalDueCred";
			}

			string tempSelect;
			string tempSelect2;
			string tempSelect3;	
			double[] tempRV = new double[3];
			// E.g. due date 31 March in a non-leap year gives 1 March for dueDate1 and 30 January
			// for dueDate2.
			DateTime dueDate1 = dueDate.AddDays(-30);
			DateTime dueDate2 = dueDate1.AddDays(-30);
		
			// Records which alias set was used, so the reads below ask for sumDebet on these
			// versions and sumBalDueDeb on others.
			bool sboVersion90 = false;
			if (SboVersion.Major == SboVersionMajor.Sbo90 || SboVersion.Major == SboVersionMajor.Sbo2005B || SboVersion.Major == SboVersionMajor.Sbo2007B)
			{
				tempSelect = "SELECT SUM(T0.Debit) as sumDebet, SUM(T0.Credit) as sumCredit FROM JDT1 T0 WHERE T0.shortname = N'" + StringHelper.PrepareAsSqlValue(bp) + "' AND T0.DueDate <= '" + dueDate.ToString("yyyyMMdd") +
				"' AND T0.DueDate >= '" + dueDate1.ToString("yyyyMMdd") + "'";

				tempSelect2 = "SELECT SUM(T0.Debit) as sumDebet, SUM(T0.Credit) as sumCredit FROM JDT1 T0 WHERE T0.shortname = N'" + StringHelper.PrepareAsSqlValue(bp) + "' AND T0.DueDate < '" + dueDate1.ToString("yyyyMMdd") +
				"' AND T0.DueDate >= '" + dueDate2.ToString("yyyyMMdd") + "'";

				tempSelect3 = "SELECT SUM(T0.Debit) as sumDebet, SUM(T0.Credit) as sumCredit FROM JDT1 T0 WHERE T0.shortname = N'" + StringHelper.PrepareAsSqlValue(bp) + "' AND T0.DueDate < '" + dueDate2.ToString("yyyyMMdd") +
				"'";

				sboVersion90 = true;
			}
			else
			{
				tempSelect = "SELECT SUM(T0." + debitSelectString + ") as sumBalDueDeb, SUM(T0." + creditSelectString + ") as sumCredit FROM JDT1 T0 WHERE T0.shortname = N'" + StringHelper.PrepareAsSqlValue(bp) + "' AND T0.DueDate <= '" + dueDate.ToString("yyyyMMdd") +
				"' AND T0.DueDate >= '" + dueDate1.ToString("yyyyMMdd") + "'";

				tempSelect2 = "SELECT SUM(T0." + debitSelectString + ") as sumBalDueDeb, SUM(T0." + creditSelectString + ") as sumCredit FROM JDT1 T0 WHERE T0.shortname = N'" + StringHelper.PrepareAsSqlValue(bp) + "' AND T0.DueDate < '" + dueDate1.ToString("yyyyMMdd") +
				"' AND T0.DueDate >= '" + dueDate2.ToString("yyyyMMdd") + "'";

				tempSelect3 = "SELECT SUM(T0." + debitSelectString + ") as sumBalDueDeb, SUM(T0." + creditSelectString + ") as sumCredit FROM JDT1 T0 WHERE T0.shortname = N'" + StringHelper.PrepareAsSqlValue(bp) + "' AND T0.DueDate < '" + dueDate2.ToString("yyyyMMdd") +
				"'";
			}
			if (open == true)
			{
				tempSelect = tempSelect + GetSbo2007AndFutureOpenTransactionCondition();
				tempSelect2 = tempSelect2 + GetSbo2007AndFutureOpenTransactionCondition();
				tempSelect3 = tempSelect3 + GetSbo2007AndFutureOpenTransactionCondition();
			}

			if (sboVersion90)
			{			
				// Each SUM query returns one row, which is read directly without moving through
				// the recordset.
				B1Recordset rc = new B1Recordset(tempSelect);
				double kredit = rc.GetValueAsDouble("sumCredit");
				double debet = rc.GetValueAsDouble("sumDebet");
				tempRV[0] = debet - kredit;
				GC.Collect();

				B1Recordset rc2 = new B1Recordset(tempSelect2);
				double kredit2 = rc2.GetValueAsDouble("sumCredit");
				double debet2 = rc2.GetValueAsDouble("sumDebet");
				tempRV[1] = debet2 - kredit2;
				GC.Collect();

			
				B1Recordset rc3 = new B1Recordset(tempSelect3);
				double kredit3 = rc3.GetValueAsDouble("sumCredit");
				double debet3 = rc3.GetValueAsDouble("sumDebet");
				tempRV[2] = debet3 - kredit3;
				GC.Collect();
			}
			else
			{		
				B1Recordset rc = new B1Recordset(tempSelect);
				double kredit = rc.GetValueAsDouble("sumCredit");
				double debet = rc.GetValueAsDouble("sumBalDueDeb");
				tempRV[0] = debet - kredit;
				GC.Collect();

			
				B1Recordset rc2 = new B1Recordset(tempSelect2);
				double kredit2 = rc2.GetValueAsDouble("sumCredit");
				double debet2 = rc2.GetValueAsDouble("sumBalDueDeb");
				tempRV[1] = debet2 - kredit2;
				GC.Collect();

			
				B1Recordset rc3 = new B1Recordset(tempSelect3);
				double kredit3 = rc3.GetValueAsDouble("sumCredit");
				double debet3 = rc3.GetValueAsDouble("sumBalDueDeb");
				tempRV[2] = debet3 - kredit3;
				GC.Collect();
			}
			return tempRV;
		}

		/// <summary>
		/// Builds the partner selection on OCRD: an optional code range, property flags, card type
		/// and group. The card-type term is always joined to what is already there, so the start of
		/// the query must already hold a WHERE clause or be followed by one.
		/// </summary>
		private static B1Recordset GetFromToAsRecordset(
		 string fromCardCode
		, string toCardCode
		, BoCardTypes type
		, int bpGroupCode
		, string properties
        , string andOr
        , string ignoreProperties
		)
		{

			// -1 stands for "all groups", so no group filter is added.
			var hasGroupBpGroup = (bpGroupCode != -1);

			string sql;
			bool sqlAllreadyContainsWhere = false;
			if (fromCardCode.Length == 0 && toCardCode.Length == 0)
			{
				sql = "SELECT cardCode, CardName, CardType FROM OCRD";
                // Properties are only applied when ignoreProperties is "N". In this no-range case
                // AddPropertiesToSqlString always adds a WHERE, with "1 = 1" if no flag is set, so
                // the card type can be joined with AND.
                if (ignoreProperties == "N") {
                    sql = AddPropertiesToSqlString(properties, andOr, sql);
                } else {
                    // Ignoring properties leaves this query without a WHERE, so the flag makes the
                    // card type start one.
                    sqlAllreadyContainsWhere = true;
                }
                
			}
			else if (fromCardCode.Equals(toCardCode))
			{
				// Equal from and to codes select that single partner.
				sql = "SELECT cardCode, CardName, CardType FROM OCRD WHERE cardCode = N'" + StringHelper.PrepareAsSqlValue(fromCardCode) + "'";
                if (ignoreProperties == "N") {
                    sql = AddPropertiesToSqlString(properties, andOr, sql);
                }
			}
			else if (fromCardCode.Length == 0 && toCardCode.Length > 0)
			{
				sql = "SELECT cardCode, CardName, CardType FROM OCRD WHERE cardCode <= N'" + StringHelper.PrepareAsSqlValue(toCardCode) + "'";
                if (ignoreProperties == "N") {
                    sql = AddPropertiesToSqlString(properties, andOr, sql);
                }
			}
			else if (fromCardCode.Length > 0 && toCardCode.Length == 0)
			{
				sql = "SELECT cardCode, CardName, CardType FROM OCRD WHERE cardCode >= N'" + StringHelper.PrepareAsSqlValue(fromCardCode) + "'";
                if (ignoreProperties == "N") {
                    sql = AddPropertiesToSqlString(properties, andOr, sql);
                }
			}
			else
			{
				sql = "SELECT cardCode, CardName, CardType FROM OCRD WHERE cardCode >= N'" + StringHelper.PrepareAsSqlValue(fromCardCode) + "' AND cardCode <= N'" + StringHelper.PrepareAsSqlValue(toCardCode) + "'";
                if (ignoreProperties == "N") {
                    sql = AddPropertiesToSqlString(properties, andOr, sql);
                }
			}
			

		    if (sqlAllreadyContainsWhere) {
                sql = sql + " WHERE ";
            } else {               
                sql = sql + " AND ";
            }


			// Card type letters: C for customer, L for the lead type, S for supplier.
			switch (type)
			{
				case BoCardTypes.cCustomer:
					sql = sql + "CardType = 'C'";
					break;
				case BoCardTypes.cLid:
					sql = sql + "CardType = 'L'";
					break;
				case BoCardTypes.cSupplier:
					sql = sql + "CardType = 'S'";
					break;
			}

			if (hasGroupBpGroup)
			{
				// The group code is written as a quoted literal, e.g. GroupCode ='100'.
				sql = sql + " AND GroupCode ='" + bpGroupCode + "'";
			}

			return new B1Recordset(sql);
		}

		/// <summary>
		/// Selects the partner's lines dated strictly before toDate, the period start, which is
		/// what the opening balance is made from. Columns and the open-item condition follow the
		/// same scheme as the other queries.
		/// </summary>
		private static B1Recordset GetPrimoBalance(string bpCode, DateTime toDate, bool onlyOpen)
		{
			string debitSelectString;
			string creditSelectString;
			if (!onlyOpen)
			{
				debitSelectString = "Debit";
				creditSelectString = "Credit";
			}
			else
			{
				debitSelectString = "BalDueDeb";
				creditSelectString = "BalDueCred";
			}

			string sql;
			if (SboVersion.Major == SboVersionMajor.Sbo90 || SboVersion.Major == SboVersionMajor.Sbo2005B || SboVersion.Major == SboVersionMajor.Sbo2007B)
			{
				sql = "SELECT T0.ShortName, T0.TransType, T0.BaseRef, T0.Debit, T0.Credit FROM JDT1 " +
				"T0 WHERE T0.shortname = N'" + StringHelper.PrepareAsSqlValue(bpCode) + "' AND T0.RefDate < '" + toDate.ToString("yyyyMMdd") + "'";
			}
			else
			{
				sql = "SELECT T0.ShortName, T0.TransType, T0.BaseRef, T0." + debitSelectString + " AS Debit, T0." + creditSelectString + " AS Credit FROM JDT1 " +
				"T0 WHERE T0.shortname = N'" + StringHelper.PrepareAsSqlValue(bpCode) + "' AND T0.RefDate < '" + toDate.ToString("yyyyMMdd") + "'";
			}
			if (onlyOpen)
			{
				sql = sql + GetSbo2007AndFutureOpenTransactionCondition();
			}

			return new B1Recordset(sql);
		}

		/// <summary>
		/// Returns extra AND terms for open items. A line must have a nonzero local or foreign
		/// balance due, and either no reconciliation rows in ITR1 or a reconciled sum that differs
		/// from its net amount on the debit or credit side.
		/// </summary>
		private static string GetSbo2007AndFutureOpenTransactionCondition()
		{
			return " AND (T0.BalDueDeb!=0 OR T0.BalDueCred!=0 OR T0.BalFcDeb!=0 OR T0.BAlFcCred!=0) " +
			" AND ( (SELECT  SUM(TS0.ReconSum) " +
			" FROM ITR1 TS0 " +
			" WHERE TS0.TransId = T0.TransId " +
			" AND TS0.TransRowId=T0.Line_ID " +
			" AND TS0.IsCredit = 'D') != T0.Debit-T0.Credit" +
			" OR (SELECT  SUM(TS0.ReconSum) " +
			" FROM ITR1 TS0 " +
			" WHERE TS0.TransId = T0.TransId " +
			" AND TS0.TransRowId=T0.Line_ID " +
			" AND TS0.IsCredit = 'C') != T0.Credit-T0.Debit" +
			" OR (SELECT  SUM(TS0.ReconSum) " +
			" FROM ITR1 TS0 " +
			" WHERE TS0.TransId = T0.TransId " +
			" AND TS0.TransRowId=T0.Line_ID)" +
			" IS NULL" +
			" )";

		}


		/// <summary>
		/// properties holds one Y/N character per property, and position i maps to column
		/// QryGroup(i+1). andOr "A" joins the terms with AND, and any other value with OR inside
		/// parentheses.
		/// </summary>
		private static string AddPropertiesToSqlString(string properties, string andOr, string sql)
		{
			var operation = andOr == "A" ? "AND" : "OR";

			// No property ticked gives no term, so no property filter.
			if (properties.IndexOf('Y') < 0)
				return sql.Contains("WHERE") ? sql : sql + " WHERE 1 = 1";

			// Starts a WHERE clause or extends the existing one, depending on whether the query
			// already has one.
			if (!sql.Contains("WHERE"))
			{
				sql += " WHERE ";
			}
			else
			{
				sql += " AND ";
			}


			if (operation == "OR")
			{
				sql += "(";
			}

			for (int i = 0; i < properties.Length; i++)
			{
				if (properties[i] == 'Y')
				{
					//'Building the select
					sql += "QryGroup" + (i + 1) + " = '" + properties[i] + "'";

					//'Adding right hand operator
					sql += " " + operation + " ";
				}
			}

			// Cuts the trailing operator but leaves one space. E.g. "NYNY" with OR ends as
			// "(QryGroup2 = 'Y' OR QryGroup4 = 'Y' )".
			sql = (operation == "AND") ? sql.Substring(0, sql.Length - 4) : sql.Substring(0, sql.Length - 3);

			if (operation == "OR")
			{
				sql += ")";
			}

			return sql;
		}

		/// <summary>
		/// Counts processed partners and shows "[n/total] message..." on the status bar after each
		/// step.
		/// </summary>
		private class StatusBarProgressBar
		{
			private readonly string _message;
			private readonly int _totalWork;
			private int _progress;

			public StatusBarProgressBar(string message, int totalWork)
			{
			    if (message == null) throw new ArgumentNullException("message");
			    // A total of zero or less is rejected, so the caller builds this only after
			    // finding at least one partner.
			    if (totalWork <= 0) throw new ArgumentException("Must be greater than zero", "totalWork");

				_message = message;
				_totalWork = totalWork;

				_progress = 0;
			}
		

			public void Increment()
			{
				Increment(1);
			}

			private void Increment(int progress)
			{
				_progress += progress;
				ShowProgress();
			}

			private void ShowProgress()
			{
				var temp = "[" + _progress + "/" + _totalWork + "] " + _message + "...";
				// Shown as a warning while work remains. Once progress reaches the total, it is
				// shown as a success with " [OK]" appended.
				if (_progress < _totalWork)
				{                    
					Notification.StatusbarWarning(temp, BoMessageTime.bmt_Medium);
				}
				else
				{
					temp += " [OK]";
                    Notification.StatusbarSuccess(temp, BoMessageTime.bmt_Medium);
				}
			}
		}

	}
}
