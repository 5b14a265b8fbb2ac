/*
 * Copies the first row of the address matrix (item 178) into a shared store and later writes it
 * back into the address matrix of the form the import runs on. A right-click on item 69 of form
 * 134, with the address copy option on, adds an export and an import entry to the Edit menu in the
 * before phase and removes them in the after phase. Choosing export fills Module.AddressData with
 * each column's row-1 value keyed by column ID; choosing import writes those values back.
 * SetupEventFilter must register right-click for form 134, or HandleRightClick never sees the
 * click.
 */
namespace Toolbox.Functions
{
    using SAPbouiCOM;

    using SBO.QuariFen;
    using SBO.UI;
    using SBO.UI.Events;

    using Toolbox.Control;
    using Toolbox.LRF;
    using Toolbox.Model;

    public class AddressCopySystem : IFunction, IFunctionMenuEvent, IFunctionRightClick
    {
        public void HandleMenuEvent(B1MenuEvent pVal, B1Form eventForm, AddonData addonData, Config config)
        {
            switch (pVal.MenuUID)
            {
                case "BOY_TOOLBOX_ADSE":
                    if (pVal.BeforeAction)
                    {
                        var matrix = eventForm.Matrixes["178"];
                        // Clearing first means an import only ever uses the most recent export.
                        Module.AddressData.Clear();
                        // Counts columns on the inner matrix but reads through the wrapper, and
                        // only row 1.
                        for (var i = 0; i < matrix.InnerMatrix.Columns.Count; i++)
                        {
                            var key = matrix.Columns[i].UniqueID;
                            var value = matrix.Columns[i].GetValueAsString(1);
                            Module.AddressData.Add(key, value);
                        }

                        Notification.StatusbarSuccess(Translation.AddressExportSuccessfull);
                    }

                    break;
                case "BOY_TOOLBOX_ADSI":
                    if (pVal.BeforeAction)
                    {
                        eventForm.Freeze();
                        try
                        {
                            var matrix = eventForm.Matrixes["178"];
                            foreach (var key in Module.AddressData.Keys)
                            {
                                // Column 7 is skipped here and written after all other columns, so
                                // its exported value is the last one applied.
                                if (key != "7")
                                {
                                    var column = matrix.Columns[key];
                                    // Hidden or read-only columns keep their current value; a
                                    // failing SetValue on one column is swallowed so the remaining
                                    // columns are still copied.
                                    if (column.Visible && column.Editable)
                                    {
                                        try
                                        {
                                            column.SetValue(1, Module.AddressData[key]);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                            }

                            // Skipped when nothing was exported or the export had no column 7.
                            if (Module.AddressData.ContainsKey("7"))
                            {
                                var column = matrix.Columns["7"];
                                if (column.Visible && column.Editable)
                                {
                                    try
                                    {
                                        column.SetValue(1, Module.AddressData["7"]);
                                    }
                                    catch
                                    {
                                    }
                                }
                            }

                            eventForm.UnFreeze();
                        }
                        catch
                        {
                            eventForm.UnFreeze();
                        }

                        eventForm.Update();
                        Notification.StatusbarSuccess(Translation.AddressImportSuccessful);
                    }

                    break;
            }
        }

        public void HandleRightClick(B1RightClickEvent pVal, B1Form eventForm, AddonData addonData, Config config)
        {
            switch (eventForm.TypeEx)
            {
                case "134":
                    // Acts only for item 69 with the option on; the entries exist only between the
                    // before and after phases of that click.
                    if (config.BusinessPartner.UseAddressCopySystem && pVal.ItemUid == "69")
                    {
                        if (pVal.BeforeAction)
                        {
                            B1MenuItem.TopmenuSections.Edit.AddMenuItem("BOY_TOOLBOX_ADSE", Translation.ExportAddress);
                            B1MenuItem.TopmenuSections.Edit.AddMenuItem("BOY_TOOLBOX_ADSI", Translation.ImportAddress);
                        }
                        else
                        {
                            B1MenuItem.RemoveMenuItem("BOY_TOOLBOX_ADSE");
                            B1MenuItem.RemoveMenuItem("BOY_TOOLBOX_ADSI");
                        }
                    }

                    break;
            }
        }

        public void SetupEventFilter(AddonEventFilter eventFilter, Config config)
        {
            if (config.BusinessPartner.UseAddressCopySystem)
            {
                // Nothing is registered when the option is off, so right-clicks never reach this
                // class.
                eventFilter.Add(BoEventTypes.et_RIGHT_CLICK, new[] { "134" });
            }
        }
    }
}
