/*
 * Builds the form XML for a matrix item. Both constructors set selection mode to none, normal
 * layout and tab order 0. GetAsXml writes these values and every column into a specific element
 * and substitutes that text for the "$SPECIFIC$" token in the XML returned by GetBaseXml.
 * XmlDBDataSource only records a table name given at construction.
 */
using System;
using System.Linq;
using System.Text;
using SBO.UI.Collections;

namespace SBO.UI.FormItems.Xml
{
    public class XmlMatrix : XmlItem
    {
        /// <summary>
        /// The obsolete constructor accepts any item type. The one below always passes it_MATRIX.
        /// </summary>
        [Obsolete("Use the version that does not ask for a type (Incorrect design to ask for it)")]
        public XmlMatrix(SAPbouiCOM.BoFormItemTypes type, string uniqueId)
            : base(type, uniqueId)
        {
            SelectionMode = SAPbouiCOM.BoMatrixSelect.ms_None;
            Layout = SAPbouiCOM.BoMatrixLayoutType.mlt_Normal;
            TabOrder = 0;
        }

        public XmlMatrix(string uniqueId)
            : base(SAPbouiCOM.BoFormItemTypes.it_MATRIX, uniqueId)
        {
            SelectionMode = SAPbouiCOM.BoMatrixSelect.ms_None;
            Layout = SAPbouiCOM.BoMatrixLayoutType.mlt_Normal;
            TabOrder = 0;
        }
        public SAPbouiCOM.BoMatrixSelect SelectionMode { get; set; }
        public SAPbouiCOM.BoMatrixLayoutType Layout { get; set; }
        public int TabOrder { get; set; }
        /// <summary>
        /// Neither constructor assigns Columns, so it must be set before GetAsXml, which iterates
        /// Columns.MatrixColumnCollection.
        /// </summary>
        public XmlMatrixColumnCollection Columns { get; set; }

        public override string GetAsXml()
        {
            var output = new StringBuilder();
            output.Append("<specific ");
            // Enum values are written as their integer values, not their names.
            output.AppendFormat("SelectionMode=\"{0}\" ", Convert.ToInt32(SelectionMode));
            output.AppendFormat("layout=\"{0}\" ", Convert.ToInt32(Layout));
            output.AppendFormat("TabOrder=\"{0}\" ", TabOrder);
            output.Append(">");

            // Columns
            output.AppendFormat("<columns>");
            output.AppendFormat("<action type=\"add\">");
            foreach (var matrixColumn in Columns.MatrixColumnCollection)
            {
                output.AppendFormat("<column ");
                output.AppendFormat("uid=\"{0}\" ", matrixColumn.Uid);
                output.AppendFormat("type=\"{0}\" ", Convert.ToInt32(matrixColumn.Type));
                output.AppendFormat("title=\"{0}\" ", matrixColumn.Title);
                output.AppendFormat("description=\"{0}\" ", matrixColumn.Description);
                // Boolean column settings are written as "1" or "0".
                output.AppendFormat("visible=\"{0}\" ", (matrixColumn.Visible ? "1" : "0"));
                output.AppendFormat("AffectsFormMode=\"{0}\" ", (matrixColumn.AffectsFormMode ? "1" : "0"));
                output.AppendFormat("width=\"{0}\" ", matrixColumn.Width);
                output.AppendFormat("disp_desc=\"{0}\" ", (matrixColumn.DisplayDesc ? "1" : "0"));
                output.AppendFormat("editable=\"{0}\" ", (matrixColumn.Editable ? "1" : "0"));
                output.AppendFormat("right_just=\"{0}\" ", (matrixColumn.RightJustified ? "1" : "0"));
                output.AppendFormat("val_on=\"{0}\" ", matrixColumn.ValOn);
                output.AppendFormat("val_off=\"{0}\" ", matrixColumn.ValOff);
                output.AppendFormat("> ");

                // Column DataBind
                output.AppendFormat("<databind databound=\"{0}\" table=\"{1}\" alias=\"{2}\"/> ", matrixColumn.DataBind.DataBound ? "1" : "0", matrixColumn.DataBind.TableName, matrixColumn.DataBind.Field);

                // Column ValidValues
                if (matrixColumn.ValidValues.Count > 0)
                {
                    output.AppendFormat("<ValidValues>");
                    output.AppendFormat("<action type=\"add\">");
                    foreach (var validValue in matrixColumn.ValidValues)
                    {
                        output.AppendFormat("<ValidValue value=\"{0}\" description=\"{1}\"/>", validValue.Key, validValue.Value);
                    }
                    output.AppendFormat("</action>");
                    output.AppendFormat("</ValidValues>");
                }

                // Column ExtendedObject
                output.AppendFormat("<ExtendedObject linkedObject=\"{0}\" LinkedObjectType=\"-1\"/> ", Convert.ToInt32(matrixColumn.LinkedObject));

                output.AppendFormat("</column>");
            }
            output.AppendFormat("</action>");
            output.AppendFormat("</columns>");
            output.Append("</specific>");
            var xml = GetBaseXml();
            // Replace substitutes every occurrence of the placeholder in the base XML.
            xml = xml.Replace("$SPECIFIC$", output.ToString());
            return xml;
        }
    }

    /// <summary>
    /// Stores only a table name, which is fixed at construction because the setter is private.
    /// </summary>
    public class XmlDBDataSource
    {
        public XmlDBDataSource(string tableName)
        {
            TableName = tableName;
        }
        public string TableName { get; private set; }
    }
}
