/*
 * Fills in missing Krak numbers for all business partners in one batch. Menu BOY_24_02 shows a
 * small form whose button starts GetKrakNumbers, which walks every partner with an empty
 * U_BOY_24_1, searches Krak for each and writes the UID on a unique match. Partners without a
 * unique match are collected and shown in NoKrakNumbersBpForm. A failed update stops the run with
 * a status-bar error, and SOAP faults are reported through Module's shared messages.
 */
using System;
using System.Collections;
using KrakIntegration.Control;
using KrakIntegration.Model;
using SAPbobsCOM;
using SBO.QuariFen;
using SBO.DI;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using System.Web.Services.Protocols;

namespace KrakIntegration.View
{
    public class KrakNumbersForm : ModuleFormAdapter
    {

        private struct StaticText
        {
            public const string Text1 = "BOY_24_02";
            public const string Text2 = "BOY_24_03";
        }

        private struct Button
        {
            public const string HentFp = "BOY_24_01";
        }

        public KrakNumbersForm(AddonData addonData) : base(addonData)
        {

        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx == FormType && pVal.IsItemPressed(Button.HentFp))
            {
                GetKrakNumbers();
            }
        }

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            switch (pVal.MenuUID)
            {
                case "BOY_24_02":
                    // Unlike the configuration menu, this opens on the before-action event.
                    if (pVal.BeforeAction)
                        OpenForm();
                    break;

            }
        }

        public const string FormType = "BOY_24_03";

        private static void OpenForm()
        {
            DesignForm();
        }

        private static void DesignForm()
        {
            // Builds and saves the form only when GetFromXml yields null; a reused form is not
            // otherwise touched here.
            var frmPane = B1Form.GetFromXml(FormType);
            if (frmPane == null)
            {
                frmPane = new B1Form("Hent krak-numre", FormType, SAPbouiCOM.BoFormBorderStyle.fbs_Fixed, 250, 135, false);
                B1StaticText text1 = frmPane.StaticTexts.Add(StaticText.Text1, "Her har du mulighed for at hente krak-numre", 230);
                B1StaticText text2 = frmPane.StaticTexts.Add(StaticText.Text2, "for forretningspartnere og eget firma.",230);

                B1Button btnFp = frmPane.Buttons.Add(Button.HentFp, "Hent for forretningspartnere", 210);

                text1.Move(15, 5);
                text2.PlaceBelow(text1);

                btnFp.PlaceBelow(text2, 10);

                frmPane.SaveToXML();
            }
        }

        private static void GetKrakNumbers()
        {
            B1Progressbar progressbar = null;
            try
            {
                var searchController = new KrakSearchController();
                var notFoundBps = new Hashtable();
                var foundBps = new Hashtable();

                BusinessPartners bp = B1BusinessObjects.BusinessPartners.TemplateObject;
                // Points the partner object's browser at the codes whose Krak number is null or
                // empty, so each MoveNext loads the next such partner into bp.
                bp.Browser.Recordset = new B1Recordset(@"SELECT CardCode FROM OCRD WHERE U_BOY_24_1 IS NULL OR U_BOY_24_1 = ''").InnerRecordset;

                // Sized to the partner count, so one step per partner reaches the end.
                progressbar = new B1Progressbar("Henter krak-numre for forretningspartnere", bp.Browser.RecordCount, false);

                bool errorOccured = false;
                string errorMessage = string.Empty;

                // Stops at the end of the list or at the first failed update; partners after that
                // one are left for a later run.
                while (!bp.Browser.EoF && errorOccured == false)
                {
                    KrakBusinesspartner kBp = KrakBusinessPartnerController.GetKrakBusinessPartner(bp);
                    KrakBpSearchResult result = searchController.GetKrakBusinessPartners(kBp);

                    if (result.IsUniqueMatch())
                    {
                        bp.UserFields.Fields.Item("U_BOY_24_1").Value = result.UniqueMatch.KrakUid;
                        // A nonzero return means the update failed, and the message captures the
                        // partner code and GetLastError's description before the loop ends.
                        if (bp.Update() != 0)
                        {
                            errorOccured = true;
                            errorMessage =
                                "Fejl ved forsøg på at opdatere krak-nummer på forretningspartner med kode : '" + bp.CardCode +
                                "'. Hentning af krak-numre afbrudt. Detaljeret fejlbesked: " +
                                GetLastError.ErrorDescription;
                        }
                    }
                    else
                    {
                        // Both tables are keyed by CardCode: one holds the partner data that was
                        // searched, the other the search result, and both go to the follow-up
                        // form.
                        notFoundBps.Add(bp.CardCode, kBp);
                        foundBps.Add(bp.CardCode, result);
                    }

                    bp.Browser.MoveNext();
                    progressbar.Value += 1;
                }

                progressbar.Stop();

                if (errorOccured)
                {
                    Notification.StatusbarError(errorMessage);
                }
                else if (notFoundBps.Count > 0)
                    NoKrakNumbersBpForm.OpenForm(notFoundBps, foundBps);
                else
                {
                    Notification.StatusbarSuccess("Alle forretningspartnere har et krak-nummer.");
                }
            }
            catch (SoapException ex)
            {
                // A fault whose message contains "adgangskode" gets the fixed credentials message;
                // any other SOAP fault shows its own message.
                if (ex.Message.Contains("adgangskode"))
                {
                    Module.ShowKrakConnectionCredentialsErrorMessage();
                }
                else
                {
                    Module.ShowKrakConnectionGeneralErrorMessage(ex);
                }
            }
            finally
            {
                // Stops the bar again if an exception cut the run short; errors from this second
                // Stop are discarded so they don't replace the original exception.
                if (progressbar != null)
                {
                    try
                    {
                        progressbar.Stop();
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }
    }
}
