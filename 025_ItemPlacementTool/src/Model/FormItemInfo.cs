/*
 * Holds the captured layout of one form item, with -1 in every integer field meaning not set, and
 * maps the item type to a short type code.
 */
#region

using SAPbouiCOM;

#endregion

namespace ItemPlacementTool.Model
{
    public class FormItemInfo
    {
        private string _description;

        public FormItemInfo()
        {
            Type = BoFormItemTypes.it_EDIT;
            FromPane = -1;
            Height = -1;
            LabelWidth = -1;
            Left = -1;
            Top = -1;
            ToPane = -1;
            Width = -1;
        }
        public string Uid { get; set; }
        /// <summary>
        /// Type can be set from outside but is read only by GetIptType; it defaults to edit.
        /// </summary>
        public BoFormItemTypes Type { private get; set; }

        public string Description
        {
            get { return _description; }
            // Values longer than 50 characters keep their first 50, and a null value throws.
            set { _description = value.Length > 50 ? value.Substring(0, 50) : value; }
        }

        public string Table { get; set; }
        public string Field { get; set; }
        public int Left { get; set; }
        public int Top { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public bool Hide { get; set; }
        public int FromPane { get; set; }
        public int ToPane { get; set; }
        public int LabelWidth { get; set; }

        /// <summary>
        /// Returns Uid cut to its first 10 characters; Uid must not be null.
        /// </summary>
        public string GetLenghtSameUid()
        {
            if (Uid.Length <= 10) return Uid;
            return Uid.Substring(0, 10);
        }

        public string GetIptType()
        {
            switch(Type)
            {
                case BoFormItemTypes.it_COMBO_BOX:
                    return "CB";
                case BoFormItemTypes.it_PICTURE:
                    return "PI";
                case BoFormItemTypes.it_CHECK_BOX:
                    return "CK";
            }
            // Every other type, including the default edit, maps to ET.
            return "ET";
        }
    }
}
