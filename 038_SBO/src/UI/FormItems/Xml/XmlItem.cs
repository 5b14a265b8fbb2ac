using System.Drawing;
using System.Linq;
using System.Text;
using SAPbouiCOM;

namespace SBO.UI.FormItems.Xml
{
    #region Using Directives
    #endregion

    /// <summary>
    /// Base class for all XmlItems. 
    /// This class describes the basics of a form item that make up the XML payload for the 
    /// Application.LoadSerializedXML call
    /// </summary>
    public abstract class XmlItem
    {
        #region Fields

        private const int DefaultRightToHorizontalSpacing = 15;
        private const int DefaultLeftToHorizontalSpacing = 3;
        private const int DefaultAboveVerticalSpacing = 1;
        private const int DefaultBelowVerticalSpacing = 1;

        #endregion

        #region Methods

        public abstract string GetAsXml();


        /// <summary>
        /// Initializes a new instance of the XmlItem.
        /// </summary>
        protected XmlItem(BoFormItemTypes type, string uniqueId)
        {
            this.Type = type;
            this.UniqueId = uniqueId;
            this.AffectsFormMode = true;
            this.BackColor = Color.Empty;
            this.Description = string.Empty;
            this.DisplayDesc = true;
            this.Enabled = true;
            // -1 means the font size is not set when the runtime XML is loaded.
            this.FontSize = -1; // -1 default does not set the property when loading runtime XML
            this.ForeColor = Color.Empty;
            this.FromPane = 0; // 0 is the default with no actual impact
            this.Height = 14;
            this.Left = 0;
            this.LinkTo = string.Empty;
            this.RightJustified = false;
            this.TextStyle = BoTextStyle.bts_Regular;
            this.Top = 0;
            this.ToPane = 0; // 0 is the default with no actual impact
            this.Visible = true;
            this.Width = 100;
            // Null means the mode is not set, so no per-mode attribute is written unless a setter
            // assigns one of these.
            this.VisibleInAddMode = null;
            this.VisibleInFindMode = null;
            this.VisibleInOkMode = null;
            this.EditableInAddMode = null;
            this.EditableInFindMode = null;
            this.EditableInOkMode = null;
        }

        public bool? VisibleInFindMode { get; set; }
        public bool? VisibleInAddMode { get; set; }
        public bool? VisibleInOkMode { get; set; }
        
        public bool? EditableInFindMode { get; set; }
        public bool? EditableInAddMode { get; set; }
        public bool? EditableInOkMode { get; set; }

        /// <summary>
        /// Gets or sets whether this item affect form's mode.
        /// </summary>
        public bool AffectsFormMode { get; set; }
        /// <summary>
        /// Gets or sets the back color of the item.
        /// </summary>
        public Color BackColor { get; set; }
        /// <summary>
        /// Gets or sets the description of the item.
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// Gets or sets whether to display the description of the item.
        /// </summary>
        public bool DisplayDesc { get; set; }
        /// <summary>
        /// Gets or sets whether the item is enabled.
        /// </summary>
        public bool Enabled { get; set; }
        /// <summary>
        /// Gets or sets the font size of the item.
        /// </summary>
        public int FontSize { get; set; }
        /// <summary>
        /// Gets or sets the fore color of the item.
        /// </summary>
        public Color ForeColor { get; set; }
        /// <summary>
        /// Gets or sets the pane from which the item is to be displayed.
        /// </summary>
        public int FromPane { get; set; }
        /// <summary>
        /// Gets or sets the height of the item.
        /// </summary>
        public int Height { get; set; }
        /// <summary>
        /// Gets or sets the left of the item.
        /// </summary>
        public int Left { get; set; }
        /// <summary>
        /// Gets or sets the unique id of the item which the item is linked to.
        /// </summary>
        public string LinkTo { get; set; }
        /// <summary>
        /// Gets or sets whether the item is right-justified.
        /// </summary>
        public bool RightJustified { get; set; }
        /// <summary>
        /// Gets or sets the text style of the item.
        /// </summary>
        public BoTextStyle TextStyle { get; set; }
        /// <summary>
        /// Gets or sets the top of the item.
        /// </summary>
        public int Top { get; set; }
        /// <summary>
        /// Gets or sets the pane to which the item is to be displayed.
        /// </summary>
        public int ToPane { get; set; }
        /// <summary>
        /// Gets or sets the type of the item.
        /// </summary>
        public BoFormItemTypes Type { get; set; }
        /// <summary>
        /// Gets or sets the unique id of the item.
        /// </summary>
        public string UniqueId { get; set; }
        /// <summary>
        /// Gets or sets whether the item is visible to the user.
        /// </summary>
        public bool Visible { get; set; }
        /// <summary>
        /// Gets or sets the width of the item.
        /// </summary>
        public int Width { get; set; }

        public string GetBaseXml()
        {
            StringBuilder xml = new StringBuilder();

            xml.Append("<item ");
            xml.AppendFormat("uid=\"{0}\" ", this.UniqueId);
            xml.AppendFormat("type=\"{0}\" ", (int)this.Type);
            xml.AppendFormat("left=\"{0}\" ", this.Left);
            // Every item gets the same tab order, whatever the caller sets.
            xml.AppendFormat("tab_order=\"{0}\" ", 999); // The tab order is important when the mode changes. We need to make sure soft codes are first, so fixing it for now.
            xml.AppendFormat("width=\"{0}\" ", this.Width);
            xml.AppendFormat("top=\"{0}\" ", this.Top);
            xml.AppendFormat("height=\"{0}\" ", this.Height);
            xml.AppendFormat("visible=\"{0}\" ", this.Visible ? 1 : 0);
            xml.AppendFormat("enabled=\"{0}\" ", this.Enabled ? 1 : 0);
            xml.AppendFormat("from_pane=\"{0}\" ", this.FromPane);
            xml.AppendFormat("to_pane=\"{0}\" ", this.ToPane);
            xml.AppendFormat("disp_desc=\"{0}\" ", this.DisplayDesc ? 1 : 0);
            xml.AppendFormat("right_just=\"{0}\" ", this.RightJustified ? 1 : 0);
            // Only description is escaped; uid and linkto are written as given, so they must not
            // hold quotes or angle brackets.
            xml.AppendFormat("description=\"{0}\" ", this.TransformIllegalXmlChars(this.Description));
            xml.AppendFormat("linkto=\"{0}\" ", this.LinkTo);
            // An empty fore color is written as 0 and an empty back color as -1, so the two
            // defaults differ.
            xml.AppendFormat("forecolor=\"{0}\" ", this.ForeColor.IsEmpty ? 0 : ColorTranslator.ToOle(this.ForeColor));
            xml.AppendFormat("backcolor=\"{0}\" ", this.BackColor.IsEmpty ? -1 : ColorTranslator.ToOle(this.BackColor));
            xml.AppendFormat("text_style=\"{0}\" ", (int)this.TextStyle);
            xml.AppendFormat("font_size=\"{0}\" ", this.FontSize);
            xml.AppendFormat("supp_zeros=\"{0}\" ", 0);
            // Closes the opening item tag, so every attribute must be appended before this line.
            xml.AppendFormat("AffectsFormMode = \"{0}\" > ", this.AffectsFormMode ? 1 : 0);
            xml.Append("<AutoManagedAttribute>");

            // The attribute is written only when at least one mode is set, so an item with all
            // three left null keeps the form's own per-mode handling.
            if (this.VisibleInAddMode != null || this.VisibleInFindMode != null || this.VisibleInOkMode != null)
            {
                // A null mode flag counts as visible (2), so leaving one mode unset while setting
                // another still emits that mode as visible; false gives 0.
                var visibleInAdd = (this.VisibleInAddMode == null || this.VisibleInAddMode.Value) ? 2 : 0;
                var visibleInFind = (this.VisibleInFindMode == null || this.VisibleInFindMode.Value) ? 2 : 0;
                var visibleInOk = (this.VisibleInOkMode == null || this.VisibleInOkMode.Value) ? 2 : 0;
               
                xml.AppendFormat(
                    "<Attribute id=\"1\" description=\"visible\" modeAdd=\"" + visibleInAdd + "\" modeFind=\"" + visibleInFind + "\" modeOk=\"" + visibleInOk + "\"/>");
            }

            if (this.EditableInAddMode != null || this.EditableInFindMode != null || this.EditableInOkMode != null)
            {
                // Same mapping as visibility: null or true gives 2, false gives 0, so setting only
                // EditableInFindMode = false yields modeAdd="2" modeFind="0" modeOk="2".
                var editableInAdd = (this.EditableInAddMode == null || this.EditableInAddMode.Value) ? 2 : 0;
                var editableInFind = (this.EditableInFindMode == null || this.EditableInFindMode.Value) ? 2 : 0;
                var editableInOk = (this.EditableInOkMode == null || this.EditableInOkMode.Value) ? 2 : 0;
               
                xml.AppendFormat(
                    "<Attribute id=\"2\" description=\"editable\" modeAdd=\"" + editableInAdd + "\" modeFind=\"" + editableInFind + "\" modeOk=\"" + editableInOk + "\"/>");
            }

            xml.Append("</AutoManagedAttribute>");

            // Placeholder that each subclass replaces with its own specific element in GetAsXml;
            // the marker must stay inside item and after AutoManagedAttribute.
            xml.Append("$SPECIFIC$");

            xml.Append("</item>");

            return xml.ToString();
        }

        protected string TransformIllegalXmlChars(string data)
        {
            // The ampersand is replaced after the other characters, and the other entities are
            // first written with a marker instead of "&", so their own ampersands are not escaped
            // twice. Any "$AND$" already in the input also ends up as "&".
            return data
                .Replace("<", "$AND$lt;")
                .Replace(">", "$AND$gt;")
                .Replace("'", "$AND$apos;")
                .Replace("\"", "$AND$quot;")
                .Replace("&", "$AND$amp;")
                .Replace("$AND$", "&"); // Have to protect the ampersand too, so put it back here .. dangerous though if you had pre-existing $AND$ strings, they would be changed.
        }

        #region Layout Functions

        public void PlaceBelow(B1Form eventForm, string baseItemUid, int spacing)
        {
            // The base item is read from the live form, so it must already exist there.
            var baseItem = eventForm.GetItem(baseItemUid);
            this.Left = baseItem.Left;
            // The base item's height is used, so the result does not depend on this item's size;
            // top 20, height 14 and spacing 1 give 35.
            this.Top = baseItem.Top + baseItem.Height + spacing;
        }

        public void PlaceBelow(B1Form eventForm, string baseItemUid)
        {
            var baseItem = eventForm.GetItem(baseItemUid);
            this.Left = baseItem.Left;
            this.Top = baseItem.Top + baseItem.Height + DefaultBelowVerticalSpacing;
        }

        public void PlaceBelow(XmlItem baseItem, int spacing)
        {
            this.Left = baseItem.Left;
            this.Top = baseItem.Top + baseItem.Height + spacing;
        }

        public void PlaceBelow(XmlItem baseItem)
        {
            this.Left = baseItem.Left;
            this.Top = baseItem.Top + baseItem.Height + DefaultBelowVerticalSpacing;
        }



        public void PlaceAbove(B1Form eventForm, string baseItemUid, int spacing)
        {
            var baseItem = eventForm.GetItem(baseItemUid);
            this.Left = baseItem.Left;
            // Uses this item's own Height, so set Height before calling; with the default height
            // 14, base top 100 and spacing 1, Top becomes 85.
            this.Top = baseItem.Top - Height - spacing;
        }

        public void PlaceAbove(B1Form eventForm, string baseItemUid)
        {
            var baseItem = eventForm.GetItem(baseItemUid);
            this.Left = baseItem.Left;
            this.Top = baseItem.Top - Height - DefaultAboveVerticalSpacing;
        }

        public void PlaceAbove(XmlItem baseItem, int spacing)
        {
            this.Left = baseItem.Left;
            this.Top = baseItem.Top - Height - spacing;
        }

        public void PlaceAbove(XmlItem baseItem)
        {
            this.Left = baseItem.Left;
            this.Top = baseItem.Top - Height - DefaultAboveVerticalSpacing;
        }


        public void PlaceRightTo(B1Form eventForm, string baseItemUid, int spacing)
        {
            var baseItem = eventForm.GetItem(baseItemUid);
            // The base item's width is added, so a base at left 10 with width 100 and the default
            // spacing 15 gives Left 125.
            this.Left = baseItem.Left + baseItem.Width + spacing;
            this.Top = baseItem.Top;
        }

        public void PlaceRightTo(B1Form eventForm, string baseItemUid)
        {
            var baseItem = eventForm.GetItem(baseItemUid);
            this.Left = baseItem.Left + baseItem.Width + DefaultRightToHorizontalSpacing;
            this.Top = baseItem.Top;
        }

        public void PlaceRightTo(XmlItem baseItem, int spacing)
        {
            this.Left = baseItem.Left + baseItem.Width + spacing;
            this.Top = baseItem.Top;
        }

        public void PlaceRightTo(XmlItem baseItem)
        {
            this.Left = baseItem.Left + baseItem.Width + DefaultRightToHorizontalSpacing;
            this.Top = baseItem.Top;
        }



        public void PlaceLeftTo(B1Form eventForm, string baseItemUid, int spacing)
        {
            var baseItem = eventForm.GetItem(baseItemUid);
            // Uses this item's own Width, so set Width first; with the default width 100, base
            // left 200 and the default spacing 3, Left becomes 97.
            this.Left = baseItem.Left - Width - spacing;
            this.Top = baseItem.Top;
        }

        public void PlaceLeftTo(B1Form eventForm, string baseItemUid)
        {
            var baseItem = eventForm.GetItem(baseItemUid);
            this.Left = baseItem.Left - Width - DefaultLeftToHorizontalSpacing;
            this.Top = baseItem.Top;
        }

        public void PlaceLeftTo(XmlItem baseItem, int spacing)
        {
            this.Left = baseItem.Left - Width - spacing;
            this.Top = baseItem.Top;
        }

        public void PlaceLeftTo(XmlItem baseItem)
        {
            this.Left = baseItem.Left - Width - DefaultLeftToHorizontalSpacing;
            this.Top = baseItem.Top;
        }

        #endregion Layout Functions

        #endregion
    }
}
