/*
 * Maps a multi-button configuration onto IB1Object through attributes: the header goes to table
 * @BOY_99_MBC and its lines to the @BOY_99_MBCL subtable, which the B1SubTable attribute ties to
 * the header by Code.
 */
using System.Collections.Generic;
using SBO;

namespace FunctionButtons.Model
{
    [B1Table("@BOY_99_MBC")]
    public class MultiButtonConfiguration : IB1Object
    {
	    [B1Field("DocEntry")]
	    public int DocEntry { get; set; }
	    
        [B1Field("Code")]
	    public string Code { get; set; }
	    
        [B1Field("Name")]
	    public string Name { get; set; }
	    
        [B1SubTable("@BOY_99_MBCL", "Code")]
    	public List<MultiButtonConfigurationLine> Lines { get; set; }


        #region ctor

        public MultiButtonConfiguration()
	    {
	
	    }

		public MultiButtonConfiguration(int docEntry, string code, string name, List<MultiButtonConfigurationLine> lines)
        {
            DocEntry = docEntry;
            Code = code;
            Name = name;
	        Lines = lines;
        }

        /// <summary>
        /// Returns a placeholder whose DocEntry is -1, with empty Code and Name and an empty but
        /// non-null Lines list, so callers can loop over Lines without a null check.
        /// </summary>
        public static MultiButtonConfiguration CreateEmptyConfiguration()
        {
            return new MultiButtonConfiguration(-1, string.Empty, string.Empty, new List<MultiButtonConfigurationLine>());
        }

        #endregion ctor
    }
}
