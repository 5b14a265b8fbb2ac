/*
 * Reads the current state of an SAP Business One form and turns each supported input (check box,
 * combo box, edit field, option button) into a template Line carrying its value, type and pane.
 * Static labels are not returned themselves; their captions are gathered and later used as
 * descriptions for the items they are linked to. The form is frozen and moved to each item's pane
 * while reading, and the finally block unfreezes it and restores the original pane even when
 * reading fails.
 */
using System.Collections.Generic;
using System.Linq;
using Shared.Control;
using SBO.DI;
using SBO.UI;
using SBO.UI.FormItems;
using SAPbouiCOM;
using TemplateSystem.Model;

namespace TemplateSystem.Control
{
	public static class CollectionController
	{
		public static IEnumerable<Line> GetPossibleTemplateEntries(B1Form eventForm)
		{
			int originalPaneLevel = eventForm.PaneLevel;
			B1UserTable table;

			try
			{
				table = new B1UserTable("BOY_TEMPLATE_LINES");
				// Size of the lines table's UID column; items with longer UIDs could not be stored
				// and are skipped below, e.g. with size 20 a 25-character UID is left out.
				var lengthUid = table["U_BOY_UID"].Size;

				System.GC.Collect();

				eventForm.Freeze();

				var items = new List<Line>();
				var descriptions = new Dictionary<string, string>();

				foreach(var xmlItem in XmlItemController.GetAllItems(eventForm))
				{
					if(xmlItem.UniqueId.Length <= lengthUid)
					{
						bool itemIsSupported = false;

						string description = string.Empty;
						string value = string.Empty;
						string itemType = string.Empty;

						// Each item is read with the form set to that item's own pane; the
						// original pane is put back in the finally block.
						eventForm.PaneLevel = xmlItem.FromPane;

						switch(xmlItem.Type)
						{
							case BoFormItemTypes.it_STATIC:
								// The first label linked to a given item supplies its caption;
								// later labels for the same item are ignored, avoiding a
								// duplicate-key Add.
								if(xmlItem.LinkTo != string.Empty && !descriptions.ContainsKey(xmlItem.LinkTo))
								{
									descriptions.Add(xmlItem.LinkTo, xmlItem.Caption);
								}
								break;
							case BoFormItemTypes.it_CHECK_BOX:
								var checkbox = eventForm.CheckBoxes[xmlItem.UniqueId];
								// The stored value is the check box's own on or off value text,
								// not a boolean.
								value = (checkbox.Checked) ? checkbox.ValOn : checkbox.ValOff;

								description = xmlItem.Caption;
								itemType = "CHECK_BOX";
								itemIsSupported = true;

								break;
							case BoFormItemTypes.it_COMBO_BOX:
								value = eventForm.Items[xmlItem.UniqueId].ItemValue;
								itemType = "COMBO_BOX";
								itemIsSupported = true;
								break;
							case BoFormItemTypes.it_EDIT:
							case BoFormItemTypes.it_EXTEDIT:
								value = eventForm.Items[xmlItem.UniqueId].ItemValue;
								// Edit values are cut to 250 characters, the size of the value
								// field; a 300-character text keeps its first 250.
								if (value.Length > 250){value = value.Substring(0, 250); }
								itemType = "EDIT";
								itemIsSupported = true;
								break;
							case BoFormItemTypes.it_OPTION_BUTTON:
								var optionbtn = eventForm.OptionBtns[xmlItem.UniqueId];
								value = (optionbtn.Selected) ? optionbtn.ValOn : optionbtn.ValOff;

								description = xmlItem.Caption;
								itemType = "OPTION_BUTTON";
								itemIsSupported = true;
								break;
						}

						if(itemIsSupported)
						{
							// Supported items that are hidden or disabled are still skipped.
							if(xmlItem.Visible && xmlItem.Enabled)
							{
								items.Add(new Line(xmlItem.UniqueId, description.Replace("&", string.Empty), value, itemType, xmlItem.FromPane));
							}
						}
					}
				}

				// Runs after the loop because a label may come after the item it describes; only
				// lines with an empty description (combo boxes and edits, or captionless ones) get
				// the label caption.
				foreach(var lineWithDescription in items.Where(item => descriptions.ContainsKey(item.ItemUid) && string.IsNullOrEmpty(item.ItemDescription)))
				{
					lineWithDescription.ItemDescription = descriptions[lineWithDescription.ItemUid];
				}

				return items;
			}
			finally
			{
				eventForm.UnFreeze();
				eventForm.PaneLevel = originalPaneLevel;
			}
		}
	}
}
