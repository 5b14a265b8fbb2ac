/*
 * Applies item defaults to an item master form and arranges automatic confirmation of the popup an
 * item group change can raise. Apply freezes the form, writes each configured value through
 * FormItemSetter, and restores focus before unfreezing. Before selecting the item group, Apply
 * adds an entry to the shared static queue. Each later HandlePopupEvent call takes one entry and,
 * if that entry is no older than five seconds, clicks item "1" on the form it is given. An entry
 * that has timed out is still dequeued, so it cannot confirm a later popup.
 */
using System;
using System.Collections.Generic;
using DefaultData.Model;
using SBO.UI;
using SBO.UI.FormItems;

namespace DefaultData.Control
{
    public static class ItemController
    {
        /// <summary>
        /// Shared by all forms and calls, first in first out, holding one entry per popup expected
        /// to be confirmed.
        /// </summary>
        private static readonly Queue<PressNextPopup> Queue = new Queue<PressNextPopup>();

        public static void Apply(B1Form eventForm)
        {
            try
            {
                var config = ConfigController.GetConfiguration().Item;
                var itemSetter = new FormItemSetter(eventForm);

                eventForm.Freeze();
                // Type uses the null sentinel, so an empty type string is still written.
                itemSetter.SetComboBoxValue("214", config.Type);

                // The four item kind check boxes are written only for type "I", and left as the
                // form has them otherwise.
                if (config.Type == "I") //Inventory
                {
                    itemSetter.SetCheckBoxValue("42", config.FixedAssetItem);
                    itemSetter.SetCheckBoxValue("14", config.InventoryItem);
                    itemSetter.SetCheckBoxValue("13", config.SalesItem);
                    itemSetter.SetCheckBoxValue("12", config.PurchaseItem);
                }
                // -1 means no item group, and then no popup entry is queued either.
                if (config.ItemGroup != -1)
                {
                    if (config.ItemGroupAutoPressPopup)
                    {
                        // Queued before the group is selected, so an entry is already waiting if
                        // the selection raises the popup.
                        Queue.Enqueue(new PressNextPopup());
                    }
                    itemSetter.SetComboBoxValue("39", config.ItemGroup, -1);
                }
                itemSetter.SetCheckBoxValue("172", config.PhantomItem);
                itemSetter.SetComboBoxValue("249", config.IssueMethod);
                itemSetter.SetComboBoxValue("114", config.Manufacturer, -1);
                itemSetter.SetComboBoxValue("35", config.ShipmentType, 0);
                itemSetter.SetEditTextValue("16", config.DefaultVendor, string.Empty);
                itemSetter.SetEditTextValue("20", config.PurchaseUnit, string.Empty);
                itemSetter.SetEditTextValue("151", config.PackagePurchaseUnit, string.Empty);
                // A purchase package quantity of 1 or less is not written, while the sales
                // quantity below is written for any value above 0.
                if (config.PackagePurchaseQuantity > 1)
                {
                    itemSetter.SetEditTextValue("153", config.PackagePurchaseQuantity, 0);
                }
                itemSetter.SetComboBoxValue("117", config.CustomsGroup, -1);
                // Blank means no purchase tax. The combo is written directly without a pane switch,
                // and only while it is visible.
                if (!string.IsNullOrEmpty(config.PurchaseTax))
                {
                    var purchaseTaxCombo = eventForm.ComboBoxes["149"];
                    if (purchaseTaxCombo.Visible)
                    {
                        purchaseTaxCombo.SelectByValue(config.PurchaseTax);
                    }
                }

                itemSetter.SetEditTextValue("55", config.SalesUnit, string.Empty);
                itemSetter.SetEditTextValue("155", config.PackageSalesUnit, string.Empty);
                if (config.PackageSalesQuantity > 0)
                {
                    itemSetter.SetEditTextValue("157", config.PackageSalesQuantity, 0);
                }
                if (!string.IsNullOrEmpty(config.SalesTax))
                {
                    var salesTaxCombo = eventForm.ComboBoxes["69"];
                    if (salesTaxCombo.Visible)
                    {
                        salesTaxCombo.SelectByValue(config.SalesTax);
                    }
                }
                itemSetter.SetEditTextValue("251", config.WarehouseUnit, string.Empty);

                // Raw version numbers are compared as integers, so a raw value of 881305 or higher
                // skips the check box.
                if (SBO.Enviroment.SboVersion.Raw < 881305)
                {
                    //Manage inventory by warehouse is removed in v88 PL06 and higher
                    itemSetter.SetCheckBoxValue("83", config.ManageByWarehouse);
                }

                //Only set values if manage by warehouse is false, otherwise the warehouse can't be set
                if (!config.ManageByWarehouse)
                {
                    // Only positive stock levels are written; 0 or a negative value leaves the
                    // form's value.
                    if (config.RequiredStock > 0)
                    {
                        itemSetter.SetEditTextValue("88", config.RequiredStock, 0);
                    }
                    if (config.MinimumStock > 0)
                    {
                        itemSetter.SetEditTextValue("90", config.MinimumStock, 0);
                    }
                    if (config.MaximumStock > 0)
                    {
                        itemSetter.SetEditTextValue("213", config.MaximumStock, 0);
                    }
                }

                // Set Focus
                eventForm.Folders["163"].Focus();
                eventForm.UnFreeze();
            }
            catch (Exception)
            {
                eventForm.UnFreeze();
                throw;
            }
        }

        public static void HandlePopupEvent(B1Form eventForm)
        {
            // With an empty queue the event is ignored, so a popup nobody queued for is left to
            // the user.
            if (Queue.Count > 0)
            {
                var popup = Queue.Dequeue();
                // For example, an entry queued at 10:00:00 and handled at 10:00:06 is dropped
                // without clicking.
                if (!popup.IsTimedOut)
                {
                    eventForm.Items["1"].Click();
                }
            }
        }

        /// <summary>
        /// Records its creation time so a queued confirmation expires after a fixed timeout.
        /// </summary>
        private class PressNextPopup
        {
            private readonly DateTime _timestamp;
            private int TimeoutInSeconds { get; set; }

            public PressNextPopup()
            {
                _timestamp = DateTime.Now;
                TimeoutInSeconds = 5;
            }

            public bool IsTimedOut
            {
                get
                {
                    // Strictly greater than: 5.2 seconds is timed out, while exactly 5 seconds
                    // still clicks.
                    return ((DateTime.Now - _timestamp).TotalSeconds) > TimeoutInSeconds;
                }
            }
        }
    }
}
