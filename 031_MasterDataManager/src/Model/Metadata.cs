/*
 * Bundles user tables, user fields and user objects as three lists, which are stored as passed
 * rather than copied.
 */
using System.Collections.Generic;

namespace MasterDataManager.Model
{
    public class Metadata
    {
        public Metadata(List<UdfTable> udfTables, List<UdfField> udfFields, List<Udo> udos)
        {
            UdfTables = udfTables;
            UdfFields = udfFields;
            Udos = udos;
        }

        public List<UdfTable> UdfTables { get; private set; }

        public List<UdfField> UdfFields { get; private set; }

        public List<Udo> Udos { get; private set; }
    }
}
