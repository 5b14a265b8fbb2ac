/*
 * Lists the partners whose bulk fetch gave no unique directory hit, one grid row per card code
 * sorted by code, together with the number of hits for each. OpenForm registers the search results
 * in a static dictionary under the new form's UID, so the results must be in place before any row
 * is double-clicked. A double click looks up the row's hits in that dictionary and opens
 * KrakSelectForm with the form UID and the row index, and the chosen hit is written back onto that
 * row through UpdateFromKrakNumbers. Pressing OK writes every chosen number into the partner's
 * user field. Unloading the form removes its dictionary entry.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using KrakIntegration.Model;
using SAPbobsCOM;
using SAPbouiCOM;
using SBO.DI;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;

namespace KrakIntegration.View
{
    /// <summary>
    /// The partners for which the bulk fetch found no unique directory hit: a partner with several
    /// hits gets its Krak number chosen in the select list (double click on its row), and OK stores
    /// the chosen numbers.
    /// </summary>
    public class NoKrakNumbersBpForm : ModuleFormAdapter
    {
        public const string FormType = "BOY_24_04";

        /// <summary>The directory hits of each open form's partners (form UID -> card code -> KrakBpSearchResult).</summary>
        private static readonly Dictionary<string, Hashtable> SearchResults = new Dictionary<string, Hashtable>();

        private struct Grid
        {
            public const string BusinessPartners = "BOY_24_01";
        }

        private struct DataTable
        {
            public const string Uid = "BOY_24_02";

            public struct Column
            {
                public const string CardCode = "BOY_24_03";
                public const string CardName = "BOY_24_05";
                public const string Matches = "BOY_24_06";
                public const string KrakUid = "BOY_24_07";
                public const string KrakName = "BOY_24_08";
            }
        }

        public NoKrakNumbersBpForm(AddonData addonData) : base(addonData)
        {
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // Events of other form types get only the base handling.
            if (pVal.FormTypeEx == FormType)
            {
                // Handled before the action and only for rows at zero or above, so only data rows
                // open the select list.
                if (pVal.EventType == BoEventTypes.et_DOUBLE_CLICK && pVal.BeforeAction && pVal.ItemUID == Grid.BusinessPartners && pVal.Row >= 0)
                {
                    OpenKrakSelectForm(eventForm, pVal.Row);
                }

                // Item "1" is the form's OK button.
                if (pVal.IsItemPressed("1"))
                {
                    SaveKrakNumbers(eventForm);
                }

                // Dropping the entry once the form is gone keeps the static dictionary from
                // holding the results of closed forms.
                if (pVal.EventType == BoEventTypes.et_FORM_UNLOAD && !pVal.BeforeAction)
                {
                    SearchResults.Remove(pVal.FormUID);
                }
            }
        }

        /// <param name="notFoundBps">card code -> the partner (KrakBusinesspartner)</param>
        /// <param name="foundBps">card code -> its directory hits (KrakBpSearchResult)</param>
        public static void OpenForm(Hashtable notFoundBps, Hashtable foundBps)
        {
            // The results are registered before any row exists, under the UID that later events
            // report as eventForm.UniqueID.
            var f = DesignForm();
            SearchResults[f.UniqueID] = foundBps;

            var dt = f.DataTables[DataTable.Uid];
            int row = 0;

            try
            {
                // The form stays frozen while rows are added; finally unfreezes it even when a
                // cast or lookup throws part way through.
                f.Freeze();

                // Sorting fixes the row order, and the row index is the only link back to the row
                // once the select list returns. Every card code here must also be a key of
                // foundBps, because its hit count is read without a check.
                foreach (string cardCode in notFoundBps.Keys.Cast<string>().OrderBy(code => code))
                {
                    dt.Rows.Add();
                    dt.SetValue(DataTable.Column.CardCode, row, cardCode);
                    dt.SetValue(DataTable.Column.CardName, row, ((KrakBusinesspartner)notFoundBps[cardCode]).BusinesspartnerName);
                    // The count is stored as invariant text in the alphanumeric column, for
                    // example "3".
                    dt.SetValue(DataTable.Column.Matches, row, ((KrakBpSearchResult)foundBps[cardCode]).KrakBusinessPartners.Count.ToString(CultureInfo.InvariantCulture));
                    row++;
                }

                f.Grids[Grid.BusinessPartners].AutoResizeColumns();
            }
            finally
            {
                f.UnFreeze();
            }
        }

        /// <summary>Puts the directory hit chosen in the select list on the partner's row.</summary>
        public static void UpdateFromKrakNumbers(B1Form noKrakNumbersForm, int row, KrakBusinesspartner kbp)
        {
            // Only the two directory columns are written, so choosing again for the same row
            // replaces the earlier choice.
            var dt = noKrakNumbersForm.DataTables[DataTable.Uid];
            dt.SetValue(DataTable.Column.KrakUid, row, kbp.KrakUid);
            dt.SetValue(DataTable.Column.KrakName, row, kbp.BusinesspartnerName);
        }

        private static void OpenKrakSelectForm(B1Form eventForm, int row)
        {
            // The card code is read from the row and then used with the form UID to find that
            // partner's hits.
            var cardCode = eventForm.DataTables[DataTable.Uid].GetValueAsString(DataTable.Column.CardCode, row);
            var result = (KrakBpSearchResult)SearchResults[eventForm.UniqueID][cardCode];

            // A partner with no hits has nothing to choose from. Any non-zero count opens the
            // list.
            if (result.KrakBusinessPartners.Count == 0)
            {
                Notification.StatusbarWarning("Ingen match i Krak for forretningspartner '" + cardCode + "'.");
            }
            else
            {
                // The row index travels as invariant text so the chosen hit can be placed back on
                // this row.
                KrakSelectForm.OpenForm(eventForm.UniqueID, row.ToString(CultureInfo.InvariantCulture), result);
            }
        }

        private static void SaveKrakNumbers(B1Form eventForm)
        {
            var dt = eventForm.DataTables[DataTable.Uid];
            // One template object is reused for every row. GetByKey reloads it for each card code.
            BusinessPartners bp = B1BusinessObjects.BusinessPartners.TemplateObject;
            int saved = 0;

            for (int row = 0; row < dt.Rows.Count; row++)
            {
                var krakUid = dt.GetValueAsString(DataTable.Column.KrakUid, row);
                var cardCode = dt.GetValueAsString(DataTable.Column.CardCode, row);

                // Rows without a chosen number are skipped, and so are card codes that GetByKey
                // can no longer find.
                if (!string.IsNullOrEmpty(krakUid) && bp.GetByKey(cardCode))
                {
                    bp.UserFields.Fields.Item("U_BOY_24_1").Value = krakUid;

                    // The first failed update stops the loop with an error and no success message.
                    // Partners updated before it keep their new number. For example, with three
                    // chosen rows and a failure on the second, only the first is stored.
                    if (bp.Update() != 0)
                    {
                        Notification.StatusbarError("Fejl ved forsøg på at opdatere krak-nummer på forretningspartner med kode : '" + cardCode + "'. Detaljeret fejlbesked: " + GetLastError.ErrorDescription);
                        return;
                    }

                    saved++;
                }
            }

            // Counts only the updates that succeeded, so skipped rows are not included.
            Notification.StatusbarSuccess(saved + " krak-numre gemt.");
        }

        private static B1Form DesignForm()
        {
            // A design that was already saved is reused. Only when none exists is the form built
            // below and then saved.
            var f = B1Form.GetFromXml(FormType);
            if (f != null)
                return f;

            f = new B1Form("Forretningspartnere uden krak-nummer", FormType, BoFormBorderStyle.fbs_Fixed, 600, 400, true);

            var dt = f.DataTables.Add(DataTable.Uid);
            dt.Columns.Add(DataTable.Column.CardCode, BoFieldsType.ft_AlphaNumeric, 15);
            dt.Columns.Add(DataTable.Column.CardName, BoFieldsType.ft_AlphaNumeric, 100);
            dt.Columns.Add(DataTable.Column.Matches, BoFieldsType.ft_AlphaNumeric, 10);
            dt.Columns.Add(DataTable.Column.KrakUid, BoFieldsType.ft_AlphaNumeric, 50);
            dt.Columns.Add(DataTable.Column.KrakName, BoFieldsType.ft_AlphaNumeric, 100);

            // Single selection: one row at a time.
            var grid = f.Grids.Add(Grid.BusinessPartners, dt, 575, 330, BoMatrixSelect.ms_Single);
            grid.Columns[DataTable.Column.CardCode].Title = "Kode";
            grid.Columns[DataTable.Column.CardName].Title = "Navn";
            grid.Columns[DataTable.Column.Matches].Title = "Antal match";
            grid.Columns[DataTable.Column.KrakUid].Title = "Krak-nummer";
            grid.Columns[DataTable.Column.KrakName].Title = "Navn i Krak";
            // Every column is read-only, so the directory columns change only through the select
            // list.
            grid.Columns[DataTable.Column.CardCode].Editable = false;
            grid.Columns[DataTable.Column.CardName].Editable = false;
            grid.Columns[DataTable.Column.Matches].Editable = false;
            grid.Columns[DataTable.Column.KrakUid].Editable = false;
            grid.Columns[DataTable.Column.KrakName].Editable = false;
            grid.Move(5, 5);

            f.SupportedModes = BoAutoFormMode.afm_Ok;
            // Saving the design lets the next DesignForm call load it instead of building it
            // again.
            f.SaveToXML();

            return f;
        }
    }
}
