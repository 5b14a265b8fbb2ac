/*
 * Maps one line of the @BOY_99_MBCL table to an object. The line carries Code and LineId fields
 * plus a caption, a function type and a universal function name, all read from user fields through
 * the B1Field attributes.
 */
using SBO;

namespace FunctionButtons.Model
{
    [B1Table("@BOY_99_MBCL")]
    public class MultiButtonConfigurationLine : IB1Object
    {
        [B1Field("Code")]
        public string Code { get; set; }

        [B1Field("LineId")]
        public int LineId { get; set; }

        [B1Field("U_BOY_CAP")]
        public string Caption { get; set; }

        [B1Field("U_BOY_TYPE")]
        public string Function { get; set; }

        [B1Field("U_BOY_UF")]
        public string UniversalFunction { get; set; }

        public MultiButtonConfigurationLine()
        {
        }

        public MultiButtonConfigurationLine(string code, int lineId, string caption, string function, string universalFunction) 
        {
            Code = code;
            LineId = lineId;
            Caption = caption;
            Function = function;
            UniversalFunction = universalFunction;
        }

        /// <summary>
        /// Returns a line whose strings are all empty and whose LineId is -1; any real line number
        /// must be set separately.
        /// </summary>
        public static MultiButtonConfigurationLine CreateEmpty()
        {
            string code = string.Empty;
            const int lineId = -1;
            string caption = string.Empty;
            string function = string.Empty;
            string universalFunction = string.Empty;

            return new MultiButtonConfigurationLine(code, lineId, caption, function, universalFunction);
        }
    }
}
