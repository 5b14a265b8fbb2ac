/*
 * A single form item's entry in a template: UID, description, stored value, item type and pane
 * level; only the description can change after construction, so labels can fill it in later.
 */
namespace TemplateSystem.Model
{
	public class Line
	{
		public  Line(string itemUid, string itemDescription, string itemValue, string type, int panelevel)
		{
			ItemUid = itemUid;
			ItemDescription = itemDescription;
			ItemValue = itemValue;
			Type = type;
			Panelevel = panelevel;
		}

		public string ItemUid { get; private set; }
		public string ItemDescription { get; set; }
		public string ItemValue { get; private set; }
		public string Type { get; private set; }
		public int Panelevel { get; private set; }

	}
}
