/*
 * Builds item-to-field mappings for one form and table, then saves them as that form type's
 * dynamic syntax entries, replacing earlier ones. System forms take each item's alias from the
 * application's form resource data. User forms are read from their XML, and only data-bound items
 * on the given table are kept. In both paths only the first entry per item UID is kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using B1Print.LRF;
using B1Print.Model;
using SBO.Businesslogic;
using SBO.UI;
using Shared.Control;

namespace B1Print.Control
{
    internal class UiInformationFromFieldMapperController
    {
        public static void MapForm(B1Form eventForm, string table)
        {
            Notification.StatusbarWarning(Translation.StartingMapping);
            var formType = eventForm.TypeEx;
            var dynamicSyntaxEntries = new List<DynamicSyntaxEntry>();

            // In this branch items are not filtered by table; every item with an alias is recorded
            // against the given table.
            if (eventForm.IsSystem)
            {
                var systemForm = Connection.SboApplication.ResourceData.GetFormInfo(formType);
                var formItems = eventForm.Items;
                for (int i = 0; i < formItems.Count; i++)
                {
                    // A failure on one item is swallowed so that mapping continues with the rest.
                    try
                    {
                        var uniqueId = formItems[i].UniqueID;
                        var currentAlias = systemForm.GetItemInfo(uniqueId).Alias;
                        if (string.IsNullOrEmpty(currentAlias))
                        {
                            continue;
                        }

                        if (dynamicSyntaxEntries.Any(x => x.ItemUid == uniqueId) == false)
                        {
                            dynamicSyntaxEntries.Add(new DynamicSyntaxEntry(string.Empty, string.Empty, formType, uniqueId, currentAlias, table));
                        }
                    }
                    catch (Exception)
                    {

                    }
                }
            }
            else
            {
                eventForm.Freeze();
                try
                {
                    // Brackets are stripped and the match ignores case, so "[OINV]" matches an
                    // item bound to "oinv". The entry still stores the table exactly as passed.
                    var tableName = table.Replace("[", string.Empty).Replace("]", string.Empty);

                    foreach (var item in XmlItemController.GetAllItems(eventForm))
                    {
                        if (item.DataBound == false || item.DataTable.ToUpperInvariant() != tableName.ToUpperInvariant())
                        {
                            continue;
                        }

                        if (dynamicSyntaxEntries.Any(x => x.ItemUid == item.UniqueId) == false)
                        {
                            dynamicSyntaxEntries.Add(new DynamicSyntaxEntry(string.Empty, string.Empty, formType, item.UniqueId, item.DataAlias, table));
                        }
                    }
                }
                finally
                {
                    eventForm.UnFreeze();
                }
            }

            Notification.StatusbarSuccess(string.Format(Translation.MappingDone, dynamicSyntaxEntries.Count));
            // An empty result writes nothing, leaving the stored entries unchanged.
            UiInformationFromFieldController.AddEntries(dynamicSyntaxEntries);
        }
    }
}
