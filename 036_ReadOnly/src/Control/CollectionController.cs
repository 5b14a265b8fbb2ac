/*
 * Collects the items of a form that can be set read-only, each with a readable description. Items
 * come from XmlItemController and are kept by type, visibility and enabled state, or whenever a
 * config for this form type already names them. Static texts are never returned, but their
 * captions become descriptions for the items they link to. The form is frozen during the scan and
 * unfrozen in the finally block even if collection throws.
 */
using System.Collections.Generic;
using System.Linq;
using ReadOnly.Model;
using SAPbouiCOM;
using SBO.UI;
using SBO.UI.Events;
using Shared.Control;
using Shared.Model;

namespace ReadOnly.Control
{
    public static class CollectionController
    {
        public static IEnumerable<XmlItemInfo> GetPossibleReadOnlyEntries(B1Form eventForm, List<Config> configs)
        {
            try
            {
                eventForm.Freeze();
                var descriptions = new Dictionary<string, string>(); 
                var items = new List<XmlItemInfo>();
                foreach (var xmlItem in XmlItemController.GetAllItems(eventForm))
                {
                    var isReadOnlyCandidate = false;
                    switch (xmlItem.Type)
                    {
                        case BoFormItemTypes.it_BUTTON:
                        case BoFormItemTypes.it_FOLDER:
                        case BoFormItemTypes.it_CHECK_BOX:
                        case BoFormItemTypes.it_OPTION_BUTTON:
                        case BoFormItemTypes.it_BUTTON_COMBO:
                            xmlItem.Description = xmlItem.Caption;
                            isReadOnlyCandidate = true;
                            break;
                        case BoFormItemTypes.it_EDIT:
                        case BoFormItemTypes.it_COMBO_BOX:
                        case BoFormItemTypes.it_EXTEDIT:
                            isReadOnlyCandidate = true;
                            break;
                        case BoFormItemTypes.it_STATIC:
                            // Only the first static text linked to an item is used; later labels
                            // for the same item are skipped so Add does not throw on the duplicate
                            // key.
                            if (xmlItem.LinkTo != string.Empty && !descriptions.ContainsKey(xmlItem.LinkTo))
                            {
                                descriptions.Add(xmlItem.LinkTo, xmlItem.Caption);
                            }
                            break;
                    }

                    // A configured item passes here even when hidden, disabled or of a type not
                    // listed above, so it still appears in the list.
                    if ((isReadOnlyCandidate && xmlItem.Visible && xmlItem.Enabled )|| configs.Any(config => config.ItemUid == xmlItem.UniqueId && config.FormType == eventForm.TypeEx))
                    {
                        items.Add(xmlItem);
                    }
                }

                // Runs after the scan because a label may come before or after its item; a
                // description already taken from a caption is kept, so only items with an empty
                // caption get the label text.
                foreach (var xmlItem in items.Where(item => descriptions.ContainsKey(item.UniqueId) && string.IsNullOrEmpty(item.Description)))
                {
                    xmlItem.Description = descriptions[xmlItem.UniqueId];
                }

                return items;
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }
    }
}
