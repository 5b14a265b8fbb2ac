/*
 * Holds the inputs for creating a new tab on a parent window: its name, the parent's window data,
 * the chosen user-defined fields in their order, and pane and position numbers taken from the
 * parent form; all are fixed by the constructor.
 */
using System.Collections.Generic;
using SBO.Businesslogic;

namespace ValidationSystem.Model
{
    public class AddTab
    {
        public string Name { get; private set; }
        public WindowData WindowData { get; private set; }
        public List<UdfHelper.Udf> Udfs { get; private set; }
        public int ParentMaxPane { get; private set; }
        public int PlacementOfLeftTab { get; private set; }
        public int TopPlacmentOfItems { get; private set; }

        public AddTab(string name, WindowData windowData, List<UdfHelper.Udf> udfs, int parentMaxPane, int placementOfLeftTab, int topPlacmentOfItems)
        {
            Name = name;
            WindowData = windowData;
            Udfs = udfs;
            ParentMaxPane = parentMaxPane;
            PlacementOfLeftTab = placementOfLeftTab;
            TopPlacmentOfItems = topPlacmentOfItems;
        }
    }
}
