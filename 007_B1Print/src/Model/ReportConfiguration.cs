/*
 * Describes one report configuration: its entry, type, description and lines, plus flags for
 * default, active and shown on right click. Everything except Lines is fixed at construction; the
 * lines list is held by reference and can be replaced.
 */
using System.Collections.Generic;

namespace B1Print.Model
{
	public class ReportConfiguration
	{
		public ReportConfiguration(int docEntry, ReportConfigurationType type, string description,
			List<ReportConfigurationLine> lines, bool @default, bool active, bool showOnRightClick)
		{
			DocEntry = docEntry;
			Active = active;
			ShowOnRightClick = showOnRightClick;
			Default = @default;
			Description = description;
			Lines = lines;
			Type = type;
		}

		public bool Default { get; private set; }
		public int DocEntry { get; private set; }
		public string Description { get; private set; }
		public List<ReportConfigurationLine> Lines { get; set; }
		public ReportConfigurationType Type { get; private set; }
		public bool Active { get; private set; }
		public bool ShowOnRightClick { get; private set; }
	}
}
