/*
 * Maps a row of the @BOY_B1UP_DOTNETCODE table to an object through B1Table and B1Field
 * attributes. It holds a code, source text to run, its language, references and using imports, and
 * offers both a parameterless and a full constructor.
 */
using SBO;

namespace Shared.Model
{
    [B1Table("@BOY_B1UP_DOTNETCODE")]
    public class DotNetCode : IB1Object
    {
        [B1Field("Code")]
        public string Code { get; set; }

        /// <summary>
        /// The Description property is bound to the table's Name column.
        /// </summary>
        [B1Field("Name")]
        public string Description { get; set; }

        [B1Field("U_BOY_DOTDYCO")]
        public string CodeToRun { get; set; }

        [B1Field("U_BOY_DOTDYCOL")]
        public DotNetProgrammingLanauge Language { get; set; }

        [B1Field("U_BOY_DOTDYCOR")]
        public string References { get; set; }

        [B1Field("U_BOY_DOTDYCOU")]
        public string UsingImports { get; set; }

        public DotNetCode(string code, string description, string codeToRun, DotNetProgrammingLanauge language, string references, string usingImports)
        {
            Code = code;
            Description = description;
            CodeToRun = codeToRun;
            Language = language;
            References = references;
            UsingImports = usingImports;
        }

        public DotNetCode()
        {
        }
    }
}
