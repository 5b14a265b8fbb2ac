/*
 * Maps one row of table BOY_DT1 to display settings for a single report column: link type and
 * function, editable, sum, right-justified and caption. IsUsed tells whether any setting differs
 * from its default, and ColumnNoDescription marks such columns with a translated suffix. ToString
 * packs the set options into text of the form number[part|part];.
 */
using System;
using System.Linq;
using System.Text;
using SBO;
using SBO.DataAccess;

namespace UniversalFunctions.Functions.SqlReport.Model
{
    [B1Data("BOY_DT1")]
    public class FormatEntry : IB1Object
    {
        [B1DataColumn("BOY_DT1a")]
        public int ColumnNo { get; set; }

        /// <summary>
        /// Example: a used column 4 gives "4 (" plus the translated text plus ")"; an unused one
        /// gives just "4".
        /// </summary>
        public string ColumnNoDescription
        {
            get
            {
                if (IsUsed())
                {
                    return ColumnNo + " (" + LRF.Translation.Formatted + ")";
                }
                else
                {
                    return ColumnNo.ToString();
                }
            }
        }

        [B1DataColumn("BOY_DT1b")]
        public string GoldenArrowType { get; set; }

        [B1DataColumn("BOY_DT1c")]
        public string GoldenArrowUniversalFunction { get; set; }

        [B1DataColumn("BOY_DT1e")]
        public bool Editable { get; set; }

        [B1DataColumn("BOY_DT1d")]
        public bool Sum { get; set; }

        [B1DataColumn("BOY_DT1f")]
        public bool RightJustified { get; set; }

        [B1DataColumn("BOY_DT1h")]
        public string Caption { get; set; }

        public FormatEntry(int column, string goldenArrowType, string goldenArrowUniversalFunction, bool editable, bool sum, bool rightJustified, string caption)
        {
            ColumnNo = column;
            GoldenArrowType = goldenArrowType;
            GoldenArrowUniversalFunction = goldenArrowUniversalFunction;
            Editable = editable;
            Sum = sum;
            RightJustified = rightJustified;
            Caption = caption;
        }

        public FormatEntry()
        {
        }

        /// <summary>
        /// A column counts as used when it has a link type, a caption or any of the three flags;
        /// ColumnNo and the link function alone do not count.
        /// </summary>
        public bool IsUsed()
        {
            bool ga = !string.IsNullOrEmpty(GoldenArrowType);
            bool cap = !string.IsNullOrEmpty(Caption);
            return ga || Editable || Sum || RightJustified || cap;
        }

        /// <summary>
        /// Parts appear in the fixed order type, SUM, EDIT, RIGHT, CAP, joined by |. Example:
        /// column 3 with type LB:, function X1, Sum and caption A|B gives "3[LB:X1|SUM|CAP:A_B];".
        /// A column with nothing set gives "3[];".
        /// </summary>
        public override string ToString()
        {
            StringBuilder txt = new StringBuilder();
            txt.Append(ColumnNo + "[");

            bool first = true;
            if (!string.IsNullOrEmpty(GoldenArrowType))
            {
                first = false;
                // The type is compared in any case but written as upper-case LB: followed by the
                // function; other types are written as stored.
                if (GoldenArrowType.ToUpperInvariant() == "LB:")
                {
                    txt.Append("LB:" + GoldenArrowUniversalFunction);
                }
                else
                {
                    txt.Append(GoldenArrowType);
                }
            }

            if (Sum)
            {
                if (!first)
                {
                    txt.Append("|");
                }
                first = false;
                txt.Append("SUM");
            }
            if (Editable)
            {
                if (!first)
                {
                    txt.Append("|");
                }
                first = false;
                txt.Append("EDIT");
            }

            if (RightJustified)
            {
                if (!first)
                {
                    txt.Append("|");
                }
                first = false;
                txt.Append("RIGHT");
            }

            if (!string.IsNullOrEmpty(Caption))
            {
                if (!first)
                {
                    txt.Append("|");
                }
                first = false;
                // Any | in the caption becomes _, so the caption adds no extra separator.
                txt.Append("CAP:" + Caption.Replace("|", "_"));
            }

            txt.Append("];");

            return txt.ToString();
        }

        /// <summary>
        /// True only for an LB: type, in any case, that has no function name; a null type never
        /// counts as missing.
        /// </summary>
        public bool IsUniversalFunctionMissing()
        {
            return GoldenArrowType != null && GoldenArrowType.ToUpperInvariant() == "LB:" && string.IsNullOrEmpty(GoldenArrowUniversalFunction);
        }
    }
}
