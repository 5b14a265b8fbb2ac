/*
 * Holds one grid row of the configuration form for saving. Its table and column ids equal the
 * form's data table constants, except the description column, which has no property and is not
 * read back.
 */
using SBO;
using Shared.Model;

namespace ReadOnly.Model
{
    [B1Data("BOY_A2_01")]
    public class ConfigViewModel : IB1Object
    {
        [B1DataColumn("BOY_A2_01a")]
        public string ItemUid { get; private set; }
        [B1DataColumn("BOY_A2_01c")]
        public bool AddMode { get; private set; }
        [B1DataColumn("BOY_A2_01d")]
        public bool OkMode { get; private set; }
        [B1DataColumn("BOY_A2_01e")] 
        public bool FindMode { get; private set; }
        [B1DataColumn("BOY_A2_01f")]   
        public string Users { get; private set; }
        [B1DataColumn("BOY_A2_01g")]   
        public UserSetting UserSetting { get; private set; }
        [B1DataColumn("BOY_A2_01h")] 
        public string Category { get; private set; }
    }
}
