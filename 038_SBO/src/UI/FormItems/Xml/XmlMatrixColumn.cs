/*
 * Holds the settings of one matrix column for form XML. Only the UID and the item type are fixed
 * at construction; everything else is set afterwards.
 */
using System.Collections.Generic;
using SAPbouiCOM;

namespace SBO.UI.FormItems.Xml
{
    public class XmlMatrixColumn
    {
        public XmlMatrixColumn(string uid, BoFormItemTypes type)
        {
            Uid = uid;
            Type = type;
            // Starts unbound, with an empty table and alias, and with an empty valid-values map,
            // so neither is null. The bool flags default to false and Width to 0.
            DataBind = new XmlMatrixColumnDataBind(false, string.Empty, string.Empty);
            ValidValues = new Dictionary<string, string>();
        }

        public string Uid { get; private set; }
        public BoFormItemTypes Type { get; private set; }
        public string Title { get; set; }
        public string Description { get; set; }

        public bool Visible { get; set; }
        public bool AffectsFormMode { get; set; }
        public int Width { get; set; }

        public bool DisplayDesc { get; set; }
        public bool Editable { get; set; }
        public bool RightJustified { get; set; }

        public string ValOn { get; set; }
        public string ValOff { get; set; }
        public XmlMatrixColumnDataBind DataBind { get; set; }
        public BoLinkedObject LinkedObject { get; set; }
        public Dictionary<string, string> ValidValues { get; set; }
    }
}
