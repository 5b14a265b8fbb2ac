/*
 * Shows a small picture on sales and purchase document forms only while the document's Header or
 * Footer field has text, and clicking it activates menu 5943 when that menu is enabled. Form load
 * adds the picture hidden; successful data loads, menus 5907, 1284, 1286 and 1287, and unloading
 * form 60072 call CheckRemarksField, which reads both fields from the form's table data source and
 * shows or hides the picture. Pressing item 1 in add mode and menus 1281 and 1282 hide it. Every
 * handler is gated by UseOpenCloseRemarks, and SetupEventFilter registers the events only when
 * that setting is on.
 */
namespace Toolbox.Functions
{
    using System;
    using System.Linq;

    using SAPbouiCOM;

    using SBO.QuariFen;
    using SBO.ID;
    using SBO.UI;
    using SBO.UI.Events;
    using SBO.UI.FormItems;
    using SBO.UI.FormItems.Xml;

    using Toolbox.Model;

    public class RemarksIcon : IFunction, IFunctionItemEvent, IFunctionFormDataEvent, IFunctionMenuEvent
    {
        /// <summary>
        /// ID of the added picture item; DesignForm creates it, and SetPicture and the click check
        /// look it up by this ID, so all three must agree.
        /// </summary>
        private struct PictureBox
        {
            public const string Remark = "BOY_REMARK";
        }

        public void HandleItemEvent(B1ItemEvent pVal, B1Form eventForm, AddonData addonData, Config config)
        {
            if (config.Documents.UseOpenCloseRemarks)
            {
                // Form 60072 is matched by type alone; when it unloads, UpdateParent rechecks
                // every open enabled form rather than one particular form.
                if (pVal.FormTypeEx == "60072")
                {
                    if (pVal.IsFormClosed())
                    {
                        UpdateParent();
                    }
                }
                else
                {
                    if (EnabledFormType(pVal.FormTypeEx))
                    {
                        // The picture is added in the before phase of the load, so it exists when
                        // later data load and menu events call SetPicture.
                        if (pVal.IsFormLoading(EventState.Before))
                        {
                            OpenForm(eventForm);
                        }
                        else if (pVal.IsItemPressed("1", BoFormMode.fm_ADD_MODE, EventState.After))
                        {
                            // After item 1 is pressed in add mode the icon is hidden.
                            SetPicture(RemarksTypeIcon.Blank, eventForm);
                        }
                        else if (pVal.IsItemPressed(PictureBox.Remark, EventState.After))
                        {
                            HandleRemarksIconClick();
                        }
                    }
                }
            }
        }

        private static void HandleRemarksIconClick()
        {
            // When the menu is disabled, the click does nothing.
            if (B1MenuItem.GetMenuItem("5943").Enabled)
            {
                B1MenuItem.ActivateMenuItem("5943");
            }
        }

        private static void OpenForm(B1Form eventForm)
        {
            DesignForm(eventForm);
        }

        private static void DesignForm(B1Form eventForm)
        {
            // Any failure while adding the picture is swallowed; the form then opens without the
            // icon, and later SetPicture calls fail silently on the missing item.
            try
            {
                var xmlActivity = new XmlGuiGenerator();

                // A 14 by 14 picture for panes 1 to 4, placed right of item 3 with offset 5,
                // created hidden with no image; it is hidden again after Apply.
                var picture = new XmlPicture(PictureBox.Remark)
                                  {
                                      Picture = string.Empty,
                                      Width = 14,
                                      Height = 14,
                                      FromPane = 1,
                                      ToPane = 4,
                                      Visible = false,
                                  };
                picture.PlaceRightTo(eventForm, "3", 5);

                xmlActivity.AddItem(picture);

                xmlActivity.Apply(eventForm.UniqueID);

                eventForm.PictureBoxes[PictureBox.Remark].Visible = false;
            }
            catch (Exception)
            {
            }
        }

        private static void UpdateParent()
        {
            var forms = B1Form.GetOpenForms();
            foreach (var form in forms.Where(form => EnabledFormType(form.TypeEx)))
            {
                CheckRemarksField(form);
            }
        }

        public void HandleFormDataEvent(B1FormDataEvent pVal, B1Form eventForm, AddonData addonData, Config config)
        {
            // Only successful data loads are checked; a failed load leaves the icon as it was.
            if (config.Documents.UseOpenCloseRemarks && EnabledFormType(pVal.FormTypeEx) && pVal.ActionSuccess && pVal.IsDataLoad())
            {
                CheckRemarksField(eventForm);
            }
        }

        public void HandleMenuEvent(B1MenuEvent pVal, B1Form eventForm, AddonData addonData, Config config)
        {
            if (config.Documents.UseOpenCloseRemarks && pVal.BeforeAction == false && EnabledFormType(eventForm.TypeEx))
            {
                // 1281 and 1282 hide the icon after they run; the four menus below recheck it from
                // the loaded data instead.
                if (pVal.MenuUID == "1282" || pVal.MenuUID == "1281")
                {
                    SetPicture(RemarksTypeIcon.Blank, eventForm);
                }

                switch (pVal.MenuUID)
                {
                    case "5907":
                    case "1284":
                    case "1287":
                    case "1286":
                        CheckRemarksField(eventForm);
                        break;
                }
            }
        }

        private static void CheckRemarksField(B1Form eventForm)
        {
            // Table.GetFromFormType picks the form's table data source. If Header and Footer are
            // both null or empty the icon is hidden, and text in either shows it: for example, an
            // empty Header with Footer "x" shows it.
            var table = Table.GetFromFormType(eventForm.TypeEx);

            var dbds = eventForm.DBDatasources[table];

            var remarks = dbds.GetValueAsString("Header");
            var apRemarks = dbds.GetValueAsString("Footer");

            if (string.IsNullOrEmpty(remarks) && string.IsNullOrEmpty(apRemarks))
            {
                SetPicture(RemarksTypeIcon.Blank, eventForm);
            }
            else
            {
                SetPicture(RemarksTypeIcon.Remark, eventForm);
            }
        }

        private static void SetPicture(RemarksTypeIcon remarksTypeIcon, B1Form eventForm)
        {
            switch (remarksTypeIcon)
            {
                case RemarksTypeIcon.Blank:
                    try
                    {
                        eventForm.PictureBoxes[PictureBox.Remark].Visible = false;
                    }
                    catch
                    {
                    }

                    break;
                case RemarksTypeIcon.Remark:
                    try
                    {
                        var picture = eventForm.PictureBoxes[PictureBox.Remark];
                        // The image path is built on each show from the add-on resource folder
                        // plus remark.bmp; any exception while setting it is swallowed and the
                        // icon stays as it was.
                        picture.Picture = (Addon.AddonData.GetAddonResourceFolder()) + @"\remark.bmp";
                        picture.Visible = true;
                        picture.Enabled = true;
                    }
                    catch
                    {
                    }

                    break;
            }
        }

        /// <summary>
        /// Decides which forms get the icon; the event filter lists below must cover the same
        /// types, or their events never arrive.
        /// </summary>
        private static bool EnabledFormType(string formType)
        {
            return FormType.IsSalesOrPurchaseDocument(formType);
        }

        public void SetupEventFilter(AddonEventFilter eventFilter, Config config)
        {
            if (!config.Documents.UseOpenCloseRemarks)
            {
                return;
            }

            eventFilter.Add(BoEventTypes.et_ITEM_PRESSED, new[] { "149", "60091", "65300", "65308", "140", "139", "180", "179", "133", "60090", "60092", "65309", "65301", "141", "540000988", "142", "181", "182", "143" });
            eventFilter.Add(BoEventTypes.et_FORM_DATA_LOAD, new[] { "149", "60091", "65300", "65308", "140", "139", "180", "179", "133", "60090", "60092", "65309", "65301", "141", "540000988", "142", "181", "182", "143" });
            eventFilter.Add(BoEventTypes.et_FORM_LOAD, new[] { "149", "60091", "65300", "65308", "140", "139", "180", "179", "133", "60090", "60092", "65309", "65301", "141", "540000988", "142", "181", "182", "143" });
            // Form 60072 needs only its unload event, which triggers UpdateParent.
            eventFilter.Add(BoEventTypes.et_FORM_UNLOAD, new[] { "60072" });
        }
    }
}
