/*
 * Builds a PDF of the chart of accounts in the temp folder and opens it, replacing the default
 * action of menus 519 and 520 on forms 804 and 806. HandleMenuEvent picks the segmented or the
 * plain account list. InitiatePrint creates the document and walks the top-level accounts in code
 * order. AddSub recurses through child accounts so each title account is followed by its children,
 * indented five more spaces per level. Every row is exactly six cells to match the six-column
 * table from BeginPdfContent.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;

using iTextSharp.text;
using iTextSharp.text.pdf;

using SBO.QuariFen;
using SBO.Businesslogic;
using SBO.UI;
using SBO.UI.Events;

using Elderix.Pdf;

using Toolbox.Control;
using Toolbox.LRF;
using Toolbox.Model;

namespace Toolbox.Functions
{
    public class ChartOfAccountPrint : IFunction, IFunctionMenuEvent
    {
        /// <summary>
        /// Accounts are read once, and every lookup below scans that same sequence in full, for
        /// each main account and for each child query.
        /// </summary>
        private static void InitiatePrint(bool segmentedCoA)
        {
            Notification.StatusbarWarning(Translation.PleaseWaitWhilePdfIsBeingGenerated);
            IEnumerable<Account> accounts = ChartOfAccountController.GetAccounts(segmentedCoA);

            Document document = new Document(PageSize.A4);
            document.SetMargins(20, 20, 40, 40);

            // The fixed file name means each print overwrites the previous file.
            string filePath = string.Format(@"{0}\ChartOfAccount.pdf", Path.GetTempPath());
            // Any exception while creating the file stream or writer is reported as an already
            // open chart of account. The method then returns before the document is opened.
            try
            {
                PdfWriter.GetInstance(document, new FileStream(filePath, FileMode.Create));
            }
            catch
            {
                Notification.StatusbarError(Translation.AChartOfAccountIsAlreadyOpenPleaseCloseItBeforePrintingANew);
                return;
            }

            // Header and footer are set up before document.Open, so they are in place when the
            // first page starts.
            ITextSharp.AddHeader(ref document, Translation.ChartOfAccount, true, Connection.SboApplication.Company.Name);
            ITextSharp.AddFooter(ref document, Translation.ChartOfAccount + " - " + DateTime.Now.ToLongDateString() + " - " + SBO.QuariFen.LRF.SboTranslation.Page + ": ", true);
            document.Open();

            PdfPTable table = BeginPdfContent();

            // Main accounts are taken one at a time in ascending code order. Each gets a bold name
            // row padded with five empty cells to fill the six columns, followed by its subtree.
            Account account = GetNextMainAccount(null, accounts);
            while (account != null)
            {
                Font rowFont = ITextSharp.Font12Bold;
                table.AddCell(new Phrase(account.Name, rowFont));
                table.AddCell(new Phrase(string.Empty, rowFont));
                table.AddCell(new Phrase(string.Empty, rowFont));
                table.AddCell(new Phrase(string.Empty, rowFont));
                table.AddCell(new Phrase(string.Empty, rowFont));
                table.AddCell(new Phrase(string.Empty, rowFont));
                AddSub(account, "     ", table, accounts);
                account = GetNextMainAccount(account, accounts);
            }

            // The table is added in one piece after all rows are built. The document is then
            // closed and the file handed to ExternalLauncher to open.
            document.Add(table);
            document.Close();

            ExternalLauncher.Run(filePath);
            Notification.StatusbarClear();
        }

        /// <summary>
        /// Depth-first walk over the children of parent, in the order they appear in accounts. A
        /// title account is written and then its own children follow one indent deeper; any other
        /// account is a single leaf row.
        /// </summary>
        private static void AddSub(Account parent, string indent, PdfPTable table, IEnumerable<Account> accounts)
        {
            List<Account> subAccounts = GetChieldAccounts(accounts, parent.Code);

            for (var i = 0; i < subAccounts.Count; i++)
            {
                Account account = subAccounts[i];

                if (account.IsTitle)
                {
                    AddToTable(indent, table, subAccounts, i);
                    AddSub(account, indent + "     ", table, accounts);
                }
                else
                {
                    AddToTable(indent, table, subAccounts, i);
                }
            }
        }

        /// <summary>
        /// Writes one six-cell row for subAccounts[i]: code and name, flags, currency, VAT, profit
        /// centre and project, with the last four left blank for title accounts. The light grey
        /// bottom border applies to these cells only. Because it is reset to 0 at the end, rows
        /// added elsewhere, such as main account rows after the first subtree, have no border.
        /// </summary>
        private static void AddToTable(string indent, PdfPTable table, List<Account> subAccounts, int i)
        {
            table.DefaultCell.Border = Rectangle.BOTTOM_BORDER;
            table.DefaultCell.BorderColor = new Color(230, 230, 230);

            Account account = subAccounts[i];

            Font rowFont = account.IsTitle ? ITextSharp.Font8Bold : ITextSharp.Font8Normal;

            string flags = string.Empty;

            // Flags apply only to non-title accounts. Example: a cash account of type E builds
            // "[CashAccountShort] [TypeEShort]", and the step below prefixes a space.
            if (!account.IsTitle)
            {
                if (account.CashAccount)
                {
                    flags += "[" + Translation.CashAccountShort + "] ";
                }
                if (account.ControlAccount)
                {
                    flags += "[" + Translation.ControlAccountShort + "] ";
                }
                switch (account.Type)
                {
                    case "I":
                        flags += "[" + Translation.TypeIShort + "]";
                        break;
                    case "E":
                        flags += "[" + Translation.TypeEShort + "]";
                        break;
                    case "N":
                        flags += "[" + Translation.TypeNShort + "]";
                        break;
                }

                if (flags.Length > 0)
                {
                    flags = " " + flags;
                }
            }

            // When code and name are equal, only the code is shown, rather than "X - X".
            table.AddCell(account.Code == account.Name
                              ? new Phrase(indent + account.Code, rowFont)
                              : new Phrase(indent + account.Code + " - " + account.Name, rowFont));
            table.AddCell(new Phrase(flags, rowFont));

            // Title accounts leave the currency blank, and currency "##" is printed as the
            // translated Multi text.
            table.AddCell(account.IsTitle
                              ? new Phrase(string.Empty, rowFont)
                              : account.Currency == "##"
                                    ? new Phrase(Translation.Multi, rowFont)
                                    : new Phrase(account.Currency, rowFont));
            table.AddCell(account.IsTitle
                              ? new Phrase(string.Empty, rowFont)
                              : new Phrase(account.DefaultVat, rowFont));
            table.AddCell(account.IsTitle
                              ? new Phrase(string.Empty, rowFont)
                              : new Phrase(account.ProfitCenter, rowFont));
            table.AddCell(account.IsTitle
                              ? new Phrase(string.Empty, rowFont)
                              : new Phrase(account.Project, rowFont));

            table.DefaultCell.Border = 0;
        }


        /// <summary>
        /// Returns the top-level account (Parent equal to the empty string) with the smallest code
        /// strictly greater than previousMainAccount's code. When previousMainAccount is null it
        /// returns the smallest code overall, and it returns null once none is left. Codes compare
        /// as strings, so codes 1, 2 and 10 come out as 1, 10, 2. Two main accounts sharing a code
        /// yield only the first one found.
        /// </summary>
        private static Account GetNextMainAccount(Account previousMainAccount, IEnumerable<Account> accounts)
        {
            Account result = null;

            foreach (Account currentAccount in accounts.Where(currentAccount => currentAccount.Parent == string.Empty && (previousMainAccount == null || currentAccount.Code.CompareTo(previousMainAccount.Code) > 0)))
            {
                if (result == null)
                {
                    result = currentAccount;
                }
                else if (currentAccount.Code.CompareTo(result.Code) < 0)
                {
                    result = currentAccount;
                }
            }

            return result;
        }

        /// <summary>
        /// Builds the header row and column widths: 35 for the account column, 7 for flags, and 5
        /// for each of the remaining four.
        /// </summary>
        private static PdfPTable BeginPdfContent()
        {
            Font rowFont = ITextSharp.Font8Bold;

            PdfPTable table = ITextSharp.GetTemplateTable(6, 0, 1, 1);

            var widths = new float[6];
            widths[0] = 35;
            widths[1] = 7;
            for (int i = 2; i < widths.Length; i++)
            {
                widths[i] = 5;
            }

            table.SetTotalWidth(widths);

            table.AddCell(new Phrase(string.Empty, rowFont));
            table.AddCell(new Phrase(SBO.QuariFen.LRF.SboTranslation.Details, rowFont));
            table.AddCell(new Phrase(SBO.QuariFen.LRF.SboTranslation.Currency, rowFont));
            table.AddCell(new Phrase(Translation.Vat, rowFont));
            table.AddCell(new Phrase(Translation.ProfitcenterShort, rowFont));
            table.AddCell(new Phrase(SBO.QuariFen.LRF.SboTranslation.Project, rowFont));

            return table;
        }

        /// <summary>
        /// Exact match on parent code. An account whose parent matches no listed code is never
        /// reached by the walk.
        /// </summary>
        private static List<Account> GetChieldAccounts(IEnumerable<Account> accounts, string code)
        {
            return accounts.Where(account => account.Parent == code).ToList();
        }

        /// <summary>
        /// Acts only when the chart of account print switch is on. Form 804 prints the plain list
        /// and 806 the segmented one. BubbleEvent is set to false so the default menu action does
        /// not also run. Other forms are left to the default action.
        /// </summary>
        public void HandleMenuEvent(B1MenuEvent pVal, B1Form eventForm, AddonData addonData, Config config)
        {
            if (!config.Financials.UseChartOfAccountPrint) return;
            switch (pVal.MenuUID)
            {
                case "519":
                case "520":
                    switch (eventForm.TypeEx)
                    {
                        case "804":
                            InitiatePrint(false);
                            pVal.BubbleEvent = false;
                            break;
                        case "806":
                            InitiatePrint(true);
                            pVal.BubbleEvent = false;
                            break;
                    }
                    break;
            }
        }

        public void SetupEventFilter(AddonEventFilter eventFilter, Config config)
        {
        }
    }
}
