/*
 * Shows bounce and unsubscribe reports for SAP contacts in a grid form. A menu event calls
 * OpenForm, which checks the API key, gets or builds the form, and then loads the chosen report
 * and formats the grid while the form is frozen. Each loader reads SAP contacts, asks MailChimp
 * per email which lists hold them, and writes a Y flag to the matching contact's user field before
 * filling the data table. The grid and column UIDs in the private DataTable and Grid structs tie
 * loading, formatting and the linked-button handlers together.
 */
using System;
using System.Linq;
using B1MailChimp.Control;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.Model;
using SBO.QuariFen.View;
using SBO.DataAccess;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using B1MailChimp.LRF;

namespace B1MailChimp.View
{
    public class ReportForm : ModuleFormAdapter
    {
        public const string FormType = "BOY_18_REPORT";

        public ReportForm(AddonData addonData) : base(addonData) { }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            // Only events from this form type are handled, and the first matching linked button
            // handles the event and returns.
            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsColumnLinkedButtonPressed(Grid.Report, DataTable.Column.Company))
                {
                    ActivateCompanyLinkedButton(pVal, eventForm);
                    return;
                }
                if (pVal.IsColumnLinkedButtonPressed(Grid.Report, DataTable.Column.Name))
                {
                    ActivateEmailLinkedButton(pVal, eventForm);
                    return;
                }
            }
        }

        #region Private Methods

        private static void ActivateEmailLinkedButton(B1ItemEvent pVal, B1Form eventForm)
        {
            // pVal.Row is the grid row, and GetDataTableRowIndex maps it to the data table row
            // that the email and name are read from.
            var grid = eventForm.Grids[Grid.Report];
            var row = grid.GetDataTableRowIndex(pVal.Row);
            var contactEmail = grid.DataTable.GetValueAsString(DataTable.Column.Email, row);
            var contactName = grid.DataTable.GetValueAsString(DataTable.Column.Name, row);
            PropertiesForm.OpenForm(contactEmail, contactName);
            // Setting BubbleEvent to false stops further handling of the click once the properties
            // form has been opened.
            pVal.BubbleEvent = false;
        }

        private static void ActivateCompanyLinkedButton(B1ItemEvent pVal, B1Form eventForm)
        {
            var grid = eventForm.Grids[Grid.Report];
            var row = grid.GetDataTableRowIndex(pVal.Row);
            // The card code comes from the hidden CardCode column, which both loaders fill.
            var cardCode = grid.DataTable.GetValueAsString(DataTable.Column.CardCode, row);
            eventForm.ActivateUniversalLinkButton("2", cardCode);
            pVal.BubbleEvent = false;
        }

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);
            switch (pVal.MenuUID)
            {
                case "BOY_18_BOUNCR":
                    // Both menus open their report only in the before-action pass, so each click
                    // opens it once.
                    if (pVal.BeforeAction) OpenForm(ReportType.Bounce);
                    break;

                case "BOY_18_UNSUBR":
                    if (pVal.BeforeAction) OpenForm(ReportType.Unsubscribed);
                    break;
            }
        }

        public enum ReportType
        {
            Bounce = 1,
            Unsubscribed = 2
        }

        public void OpenForm(ReportType reportType)
        {
            // An empty API key stops here with a status bar error, before the open count is raised
            // or a form is built.
            if (string.IsNullOrEmpty(ConfigurationController.GetConfiguration().ApiKey))
            {
                Notification.StatusbarError(Translation.InvalidConfigurationPleaseMakeSureTheAPIKeyIsCorrect);
                return;
            }

            Module.ReportFormOpenCount++;
            
            var form = DesignForm();

            try
            {
                // Freezing holds off redraw while the table is rebuilt. The finally block
                // unfreezes the form even when a loader throws or the report type is unknown.
                form.Freeze();

                Notification.StatusbarWarning(Translation.PleaseWaitWhileGeneratingReport);
                var dt = form.DataTables[DataTable.Uid];
                // Clearing resets the table left by an earlier report before the chosen loader
                // fills it.
                dt.Clear();
                switch (reportType)
                {
                    case ReportType.Bounce:
                        LoadBounce(dt, form);
                        break;

                    case ReportType.Unsubscribed:
                        LoadUnsubscribed(form, dt);
                        break;

                    default:
                        throw new ArgumentOutOfRangeException("reportType");
                }
                FormatGrid(form, reportType);
                Notification.StatusbarWarning(Translation.Ready);
            }
            finally
            {
                form.UnFreeze();
            }
        }

        /// <summary>
        /// A contact is reported only if its email is unsubscribed in at least one MailChimp list
        /// and subscribed in none, compared case-insensitively. Example: unsubscribed from list A
        /// but still subscribed to list B leaves the contact out, while unsubscribed from A and
        /// absent from B puts it in. Each reported member flags the first SAP contact with that
        /// email, and the grid shows only the members found in this run.
        /// </summary>
        private static void LoadUnsubscribed(B1Form f, B1DataTable dt)
        {
            Notification.StatusbarWarning(Translation.CollectingDataFromMailChimp);
            var sapContacts = ContactsController.GetSapContacts(false, string.Empty);
            var list = new { members = new System.Collections.Generic.List<Model.ListMember>() };

            foreach (var sapContact in sapContacts)
            {
                var lists = MemberInfoController.FindListByEmail(sapContact.Email);

                Model.ListMember memberUnSubscribed = null;
                Model.ListMember memberSubscribed = null;

                foreach (var l in lists)
                {
                    var unSubscribeds = MemberController.MembersUnSubscribed(l);
                    var memberInfo = unSubscribeds.FirstOrDefault(x => x.Email.ToUpperInvariant() == sapContact.Email.ToUpperInvariant());

                    // Across several lists only the last match is kept, so the reason shown comes
                    // from the last list that has the contact as unsubscribed.
                    if (memberInfo != null) memberUnSubscribed = memberInfo;

                    var subscribeds = MemberController.MembersSubscribed(l);

                    var memberSubscribe = subscribeds.FirstOrDefault(x => x.Email.ToUpperInvariant() == sapContact.Email.ToUpperInvariant());
                    if (memberSubscribe != null) memberSubscribed = memberSubscribe;
                }

                if (memberUnSubscribed != null && memberSubscribed == null) list.members.Add(memberUnSubscribed);
            }

            Notification.StatusbarWarning(Translation.UpdatingSAPStatus);
            foreach (var listMember in list.members)
            {
                var result = sapContacts.FirstOrDefault(s => s.Email.ToUpperInvariant() == listMember.Email.ToUpperInvariant());
                if (result != null)
                {
                    SBO.DataAccess.DataLayer.ExecuteCommand(String.Format("UPDATE {0} SET U_{1} = 'Y' WHERE CntctCode = {2} ", "OCPR", "BOY_18_UNSUB", result.CntctCode));
                }
            }

            dt.Columns.Add(DataTable.Column.Company, BoFieldsType.ft_AlphaNumeric, 250);
            dt.Columns.Add(DataTable.Column.Name, BoFieldsType.ft_AlphaNumeric, 250);
            dt.Columns.Add(DataTable.Column.Email, BoFieldsType.ft_AlphaNumeric, 250);
            dt.Columns.Add(DataTable.Column.Text, BoFieldsType.ft_AlphaNumeric, 250);
            dt.Columns.Add(DataTable.Column.CardCode, BoFieldsType.ft_AlphaNumeric, 250);
            // Rows are added in one call for the whole count and then filled by index. A count of
            // zero leaves an empty grid with its columns in place.
            dt.Rows.Add(list.members.Count);
            for (int i = 0; i < list.members.Count; i++)
            {
                // Every member was found through a contact's email, so this lookup finds a
                // contact. The reason and the reason text are joined with a space.
                var result2 = sapContacts.FirstOrDefault(s => s.Email.ToUpperInvariant() == list.members[i].Email.ToUpperInvariant());
                dt.SetValue(DataTable.Column.Company, i, result2.CardName);
                dt.SetValue(DataTable.Column.Name, i, result2.Name);
                dt.SetValue(DataTable.Column.Email, i, result2.Email);
                dt.SetValue(DataTable.Column.Text, i, list.members[i].Reason + " " + list.members[i].ReasonText);
                dt.SetValue(DataTable.Column.CardCode, i, result2.CardCode);
            }

            f.Title = Translation.UnsubscribeReport;
        }

        /// <summary>
        /// Flags every SAP contact whose email is a hard bounce in any of its MailChimp lists. It
        /// then fills the grid by querying all contacts whose bounce flag is Y, so contacts flagged
        /// by earlier runs are listed as well.
        /// </summary>
        private static void LoadBounce(B1DataTable dt, B1Form f)
        {
            Notification.StatusbarWarning(Translation.CollectingDataFromMailChimp);
            var sapContacts = ContactsController.GetSapContacts(false, string.Empty);

            var bounces = new System.Collections.Generic.List<Model.ListMember>();
            foreach (var sapContact in sapContacts)
            {
                var lists = MemberInfoController.FindListByEmail(sapContact.Email);

                Model.ListMember b = null;
                foreach (var list in lists)
                {
                    var bounce = MemberController.MembersHardBounce(list).FirstOrDefault(x => x.Email.ToUpperInvariant() == sapContact.Email.ToUpperInvariant());
                    if (bounce != null) b = bounce;
                }
                if (b != null) bounces.Add(b);
            }
            Notification.StatusbarWarning(Translation.UpdatingSAPStatus);
            foreach (var bounce in bounces)
            {
                var result = sapContacts.FirstOrDefault(s => s.Email.ToUpperInvariant() == bounce.Email.ToUpperInvariant());
                if (result == null)
                    continue;
                SBO.DataAccess.DataLayer.ExecuteCommand(string.Format("UPDATE {0} SET U_{1} = 'Y' WHERE CntctCode = {2} ", "OCPR", "BOY_18_BOUNCE", result.CntctCode));
            }

            var sb = new System.Text.StringBuilder();

            sb.AppendFormat("SELECT ");
            sb.AppendFormat("T1.CardName AS {0}, ", DataTable.Column.Company);
            sb.AppendFormat("T0.Name AS {0}, ", DataTable.Column.Name);
            sb.AppendFormat("T0.E_MailL as {0}, ", DataTable.Column.Email);
            sb.AppendFormat("T0.U_BOY_18_BOUNCE AS {0}, ", DataTable.Column.Text);
            sb.AppendFormat("T1.CardCode AS {0} ", DataTable.Column.CardCode);
            // Columns are aliased to the data table column UIDs so that FormatGrid can find them
            // by name. The flag value goes into the Text column, which FormatGrid hides for this
            // report.
            sb.AppendFormat("FROM {0} T0 JOIN {1} T1 ON T0.CardCode = T1.CardCode WHERE T0.U_{2} = 'Y' ", "OCPR", "OCRD", "BOY_18_BOUNCE");
            dt.ExecuteQuery(sb.ToString());

            f.Title = Translation.BounceReport;
        }

        private static B1Form DesignForm()
        {
            // A form saved earlier is reloaded from XML. Only on the first open is the form built,
            // given its table and grid, and saved for later opens.
            var form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                form = new B1Form(string.Empty, FormType, BoFormBorderStyle.fbs_Fixed, 680, 570, true);
                form.AddUniversalLinkButton();
              
                var dt = form.DataTables.Add(DataTable.Uid);
                var grid = form.Grids.Add(Grid.Report, dt, 650, 500, BoMatrixSelect.ms_None);
                grid.Move(5, 5);
                form.AddSupportForHebrewLanguage();
                form.SaveToXML();
            }

            return form;
        }
        
        private static void FormatGrid(B1Form form, ReportType reportType)
        {
            try
            {
                // This freeze nests inside the one OpenForm already holds, and each freeze is
                // paired with its own unfreeze in a finally block.
                form.Freeze();

                var grid = form.Grids[Grid.Report];
                switch (reportType)
                {
                    case ReportType.Bounce:
                        // In the bounce report the Text column holds only the Y flag, so it is
                        // hidden. In the unsubscribe report it holds the reason and gets a
                        // caption.
                        var textColumn = grid.EditTextColumns[DataTable.Column.Text];
                        textColumn.Visible = false;
                        textColumn.Editable = false;
                        textColumn.TitleObject.Sortable = true;
                        break;

                    case ReportType.Unsubscribed:
                        var unsubscribedColumn = grid.EditTextColumns[DataTable.Column.Text];
                        unsubscribedColumn.TitleObject.Caption = Translation.Reason;
                        unsubscribedColumn.Editable = false;
                        unsubscribedColumn.TitleObject.Sortable = true;
                        break;

                    default:
                        throw new ArgumentOutOfRangeException("reportType");
                }

                var companyColumn = grid.EditTextColumns[DataTable.Column.Company];
                companyColumn.TitleObject.Caption = Translation.Company;
                // Setting a linked object type gives the Company and Name columns their linked
                // buttons, and EventItem handles clicks on those buttons.
                companyColumn.LinkedObjectType = "143";
                companyColumn.TitleObject.Sortable = true;
                companyColumn.Editable = false;

                var contactNameColumn = grid.EditTextColumns[DataTable.Column.Name];
                contactNameColumn.TitleObject.Caption = SBO.QuariFen.LRF.SboTranslation.Name;
                contactNameColumn.LinkedObjectType = "143";
                contactNameColumn.TitleObject.Sortable = true;
                contactNameColumn.Editable = false;

                var emailColumn = grid.EditTextColumns[DataTable.Column.Email];
                emailColumn.TitleObject.Caption = SBO.QuariFen.LRF.SboTranslation.Email;
                emailColumn.TitleObject.Sortable = true;
                emailColumn.Editable = false;

                var cardCodeColumn = grid.EditTextColumns[DataTable.Column.CardCode];
                // CardCode stays hidden but is still read by ActivateCompanyLinkedButton.
                cardCodeColumn.Visible = false;

                grid.AutoResizeColumns();
            }
            finally
            {
                form.UnFreeze();
            }
        }

        /// <summary>
        /// These UIDs are shared by the loaders, FormatGrid and the event handlers, so a rename
        /// must be matched in all of them.
        /// </summary>
        private struct DataTable
        {
            public const string Uid = "BOY_18_01";

            public struct Column
            {
                public const string Company = "BOY_18_01a";
                public const string Name = "BOY_18_01b";
                public const string Email = "BOY_18_01c";
                public const string Text = "BOY_18_01d";
                public const string CardCode = "BOY_18_01e";
            }
        }

        private struct Grid
        {
            public const string Report = "BOY_18_02";
        }

        #endregion
    }
}
